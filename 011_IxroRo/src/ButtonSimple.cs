/*
 * A plain Button that paints itself double-buffered, repaints fully on resize and accepts a
 * transparent back color, disposing its component container with the control.
 */
using System.Windows.Forms;
using System.ComponentModel;
using IxroRo.Properties;

namespace IxroRo
{
    public class ButtonSimple : Button
    {
        /// <summary>
        /// Created in InitializeComponent; released only from Dispose(true).
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">
        /// Disposing
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required to be called from constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonSimple"/> class.
        /// </summary>
        public ButtonSimple()
            : base()
        {
            // Creates the container before any style is set.
            InitializeComponent();

            // Together with the two styles below, painting runs in WM_PAINT into an off-screen
            // buffer, which avoids flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Lets BackColor use an alpha below 255.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
