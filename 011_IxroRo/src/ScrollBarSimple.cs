/*
 * A vertical scroll control. In AppMode.TouchMode it shows only a ScrollIndicator covering its
 * whole area; otherwise it shows a VScrollBar framed by separate up and down buttons. The inner
 * scroll bar holds the real Minimum, Maximum, SmallChange, LargeChange and Value, and the Value
 * setter clamps the value and copies it to the indicator as well. The buttons step Value by
 * SmallChange through that setter, and each ValueChanged of the inner scroll bar is passed on as
 * this control's ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class ScrollBarSimple : UserControl
    {
        /// <summary>
        /// Equals the control's width after layout, which makes each button a square.
        /// </summary>
        private int buttonHeight = 0;
        private System.ComponentModel.IContainer components = null;

        private Button UpButton = new Button();
        private Button DownButton = new Button();
        private VScrollBar ScrollBar = new VScrollBar();
        private ScrollIndicator TouchScrollIndicator = new ScrollIndicator();

        public ScrollBarSimple()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            Controls.Add(UpButton);
            Controls.Add(DownButton);
            Controls.Add(ScrollBar);
            Controls.Add(TouchScrollIndicator);

            BackColor = SystemColors.Control;
            UpButton.Click += new EventHandler(UpButton_Click);
            DownButton.Click += new EventHandler(DownButton_Click);
            ScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);
        }

        public event EventHandler ValueChanged;

        public int Value
        {
            get { return ScrollBar.Value; }
            set 
            {
                // Values past Maximum - LargeChange are pinned to Maximum - LargeChange + 1, but
                // not below Minimum. For example, with Minimum 0, Maximum 100 and LargeChange 10,
                // 95 becomes 91, 90 stays 90, and -5 becomes 0.
                if (value > ScrollBar.Maximum - ScrollBar.LargeChange)
                    value = Math.Max(ScrollBar.Minimum, ScrollBar.Maximum - ScrollBar.LargeChange + 1);
                else
                {
                    value = Math.Max(value, ScrollBar.Minimum);
                    value = Math.Min(value, ScrollBar.Maximum);
                }
                // The indicator is updated first, so it already holds the new value when setting
                // the scroll bar raises ValueChanged.
                TouchScrollIndicator.Value = value;
                ScrollBar.Value = value; 
            }
        }

        public int SmallChange
        {
            get { return ScrollBar.SmallChange; }
            set { ScrollBar.SmallChange = value; }
        }

        public int LargeChange
        {
            get { return ScrollBar.LargeChange; }
            set { ScrollBar.LargeChange = value; }
        }

        public int Maximum
        {
            get { return ScrollBar.Maximum; }
            set 
            { 
                ScrollBar.Maximum = value;
                TouchScrollIndicator.Maximum = value;
            }
        }

        public int Minimum
        {
            get { return ScrollBar.Minimum; }
            set { ScrollBar.Minimum = value; }
        }

        private void UpButton_Click(object sender, EventArgs e)
        {
            // Goes through the clamping Value setter, so repeated clicks stop at the limits
            // instead of setting an out-of-range scroll bar value.
            Value -= ScrollBar.SmallChange;
        }

        private void DownButton_Click(object sender, EventArgs e)
        {
            Value += ScrollBar.SmallChange;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (AppMode.TouchMode)
            {
                // Touch mode gives the whole area to the indicator and hides the
                // button-and-scroll-bar layout.
                TouchScrollIndicator.Bounds = new Rectangle(new Point(0, 0), new Size(Width, Height));
                TouchScrollIndicator.Visible = true;
                UpButton.Visible = false;
                DownButton.Visible = false;
                ScrollBar.Visible = false;
                return;
            }

            buttonHeight = Width;
            // At 17 px wide or less there is no room for separate buttons, so only the scroll bar
            // is shown, filling the control.
            bool wideEnough = Width > 17;

            if (wideEnough)
            {
                UpButton.Bounds = new Rectangle(new Point(0, 0), new Size(Width, buttonHeight));
                DownButton.Bounds = new Rectangle(new Point(0, Height - buttonHeight), new Size(Width, buttonHeight));
                // The scroll bar starts 17 px above the up button's lower edge and ends 17 px
                // below the down button's upper edge, so its ends sit under the buttons, which
                // were added to Controls first and so lie above it. For example, at 20 x 200 the
                // buttons are at y 0 and 180, and the scroll bar starts at y 3 with height 194.
                ScrollBar.Bounds = new Rectangle(new Point(0, buttonHeight - 17), 
                    new Size(Width, Height - 2 * buttonHeight + 34));
            }
            else
            {
                ScrollBar.Bounds = new Rectangle(new Point(0, 0), new Size(Width, Height));
            }
            ScrollBar.Visible = true;
            UpButton.Visible = wideEnough;
            DownButton.Visible = wideEnough;
            TouchScrollIndicator.Visible = false;
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new CollapseEventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ScrollBarSimple";
            this.Size = new System.Drawing.Size(17, 200);
            this.ResumeLayout(false);
        }
    }
}
