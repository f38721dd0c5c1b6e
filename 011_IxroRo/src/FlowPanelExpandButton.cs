/*
 * Two owner-drawn WinForms controls: a small flat button that paints a minus sign, with a vertical
 * stroke added to make a plus while collapsed, and a control that draws its text followed by a
 * horizontal rule. Both turn on user painting and double buffering, and both repaint on resize. In
 * the button, setting ButtonSize resizes the control. That raises OnSizeChanged, which recomputes
 * the stroke coordinates that OnPaint reads, and a font change forces the control back to a
 * square. The line control works everything out inside OnPaint from its client rectangle, text
 * size and margins.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxroRo
{
    /// <summary>
    /// Text is cleared and tab stop disabled so only the painted glyph shows and keyboard focus
    /// passes over the button.
    /// </summary>
    public class FlowPanelExpandButton : Button
    {
        private ExpandButtonSize buttonSize;
        private ExpandButtonState expandButtonState = ExpandButtonState.Collapsed;

        /// <summary>
        /// Pixel coordinates of the stroke ends and centre, used for both axes because the glyph
        /// assumes a square control; only OnSizeChanged updates them.
        /// </summary>
        private int left, right, middle;

        public FlowPanelExpandButton()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Text = String.Empty;
            this.FlatStyle = FlatStyle.Flat;
            this.TabStop = false;

            this.ForeColor = System.Drawing.Color.Black;
        }

        [Browsable(true)]
        public ExpandButtonState ButtonState
        {
            get { return expandButtonState; }
            set
            {
                expandButtonState = value;
                // Repaint so the switch between plus and minus shows at once.
                this.Invalidate();
            }
        }

        [Browsable(true)]
        public ExpandButtonSize ButtonSize
        {
            get { return buttonSize; }
            set
            {
                buttonSize = value;

                // Assigning Size raises OnSizeChanged, which recomputes the stroke coordinates,
                // and ResizeRedraw repaints. All four sizes are odd so a centre pixel exists. Any
                // other enum value leaves the size unchanged.
                switch (ButtonSize)
                {
                    case (ExpandButtonSize.VerySmall):
                        this.Size = new System.Drawing.Size(9, 9);
                        break;
                    case (ExpandButtonSize.Small):
                        this.Size = new System.Drawing.Size(11, 11);
                        break;
                    case (ExpandButtonSize.Medium):
                        this.Size = new System.Drawing.Size(13, 13);
                        break;
                    case (ExpandButtonSize.Large):
                        this.Size = new System.Drawing.Size(15, 15);
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Example, Width 11: left = 11/5 + 1 = 3, right = 11 - 3 - 1 = 7, middle = 5, so both
            // strokes span pixels 3 to 7 and cross at 5.
            left = ((Width / 5) + 1);
            right = (Width - left - 1);
            middle = (Width / 2);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            int quotient = 0;
            // The out value is Width modulo 2, so 1 means the width is odd.
            Math.DivRem(this.Width, 2, out quotient);

            // A non-square or even-width control is made square: an even width takes Height as the
            // side, an odd width keeps Width. For example, 13x11 becomes 13x13.
            if ((this.Width != this.Height) || (quotient != 1))
            {
                if (quotient != 1)
                {
                    this.Size = new System.Drawing.Size(this.Height, this.Height);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width, this.Width);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (System.Drawing.Pen p = new System.Drawing.Pen(this.ForeColor))
            {
                e.Graphics.DrawLine(p, left, middle, right, middle);

                // Collapsed adds the vertical stroke, turning the minus into a plus.
                if (expandButtonState == ExpandButtonState.Collapsed)
                {
                    e.Graphics.DrawLine(p, middle, left, middle, right);
                }
            }
        }
    }

    //===================================================================================================

    public class HorizontalLine : Control
    {
        private bool doubleLine = false;
        private System.Drawing.Color lineColor = System.Drawing.SystemColors.ControlLight;
        private System.Windows.Forms.Padding lineMargin = new System.Windows.Forms.Padding(0);

        public HorizontalLine()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// The setter does not invalidate, so a change shows only at the next repaint.
        /// </summary>
        public bool DoubleLine
        {
            get { return doubleLine; }
            set { doubleLine = value; }
        }

        public System.Drawing.Color LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                this.Invalidate();
            }
        }

        public System.Windows.Forms.Padding LineMargin
        {
            get { return lineMargin; }
            set
            {
                lineMargin = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The caption's measured width moves the line's start so the rule begins after the
            // text.
            System.Drawing.Size textSize = System.Windows.Forms.TextRenderer.MeasureText(pe.Graphics, this.Text, this.Font);
            float lineYValue;

            // Vertical midpoint of the client area. For example, top 0 and height 20 give 10.
            lineYValue = (this.ClientRectangle.Top + (int)(0.5 * this.ClientRectangle.Height));

            if (DoubleLine)
            {
                // The white line sits one pixel below the coloured line and is drawn first.
                using (System.Drawing.Pen whitePen = new System.Drawing.Pen(System.Drawing.Color.White))
                {
                    pe.Graphics.DrawLine(whitePen,
                        (ClientRectangle.Left + textSize.Width + lineMargin.Left), lineYValue + 1,
                        (ClientRectangle.Right - lineMargin.Right), lineYValue + 1);
                }
            }

            using (System.Drawing.Pen colorPen = new System.Drawing.Pen(LineColor))
            {
                pe.Graphics.DrawLine(colorPen,
                    (ClientRectangle.Left + textSize.Width + lineMargin.Left), lineYValue,
                    (ClientRectangle.Right - lineMargin.Right), lineYValue);
            }

            // Text is centred on the line by subtracting half the font height. For example, line y
            // 10 and Font.Height 13 give 10 - 6 = 4.
            System.Windows.Forms.TextRenderer.DrawText(pe.Graphics, this.Text, this.Font, new System.Drawing.Point(this.ClientRectangle.Left, (int)(lineYValue - (this.Font.Height / 2))), this.ForeColor);

            // Calling base last lets Paint event handlers draw over the line and text.
            base.OnPaint(pe);
        }
    }
}
