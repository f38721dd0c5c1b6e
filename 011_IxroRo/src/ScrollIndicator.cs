/*
 * Draws a thin vertical bar that shows where a scroll position lies within a range. The owner sets
 * Maximum and Value, and each change repaints the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class ScrollIndicator : UserControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScrollIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScrollIndicator";
            this.Size = new System.Drawing.Size(12, 397);
            this.ResumeLayout(false);
        }

        #endregion

        private int scrollValue;
        private int maximum;
        public ScrollIndicator()
            : base()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public int Value
        {
            get
            {
                return scrollValue;
            }
            set
            {
                // Value is clamped to 0..Maximum with the upper bound applied last, so a negative
                // Maximum wins; changing Maximum later leaves Value as it is.
                scrollValue = Math.Max(0, value);
                scrollValue = Math.Min(maximum, scrollValue);
                Invalidate();
            }
        }

        public int Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // size is pixels per unit, capped at 1, so when Maximum is no larger than Height one
            // unit is one pixel. Example: Height 397, Maximum 1000 and Value 400 give 0.397, a bar
            // position of 159 and a bar length of 158. The length is also capped at the space left
            // below the position. The bar is drawn 6 wide at X 3 with radius 2.
            float size = Math.Min(1, this.Height / (float)this.maximum);
            int barPosition = Convert.ToInt32(size * scrollValue);
            int barSize = Math.Min(Convert.ToInt32(size * (this.Height)), Height - barPosition);
            
            GraphicsHelper.FillRoundedRect(e.Graphics, new Rectangle(3, barPosition, 6, barSize), 2, Brushes.SlateGray);
        }
    }
}
