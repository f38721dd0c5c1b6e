/*
 * A resizable tool-window form whose whole client area is a docked web browser; callers create it
 * and call Navigate to show a page in it.
 */
using System.Windows.Forms;

namespace IxroRo
{
    public class HelpViewer : Form
    {
        public HelpViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the address straight to the embedded browser, which does the loading itself.
        /// </summary>
        public void Navigate(string url)
        {
            webBrowser.Navigate(url);
        }

        #region Component Designer Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private WebBrowser webBrowser;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-held components are released only on an explicit Dispose call, not when
            // this runs from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(782, 553);
            this.webBrowser.TabIndex = 0;
            // 
            // HelpViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 553);
            this.Controls.Add(this.webBrowser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "HelpViewer";
            this.Text = "Nextimage Help";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
