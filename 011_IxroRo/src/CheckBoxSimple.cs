/*
 * A check box that, whenever AppMode.TouchMode is on, always auto-sizes and, in the Normal
 * (non-button) appearance, draws its own box and text sized from Font.Height. When touch mode is
 * off, sizing and drawing fall back to the standard CheckBox behaviour.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IxroRo
{
    public class CheckBoxSimple : CheckBox
    {
        private System.ComponentModel.IContainer components = null;

        public CheckBoxSimple()
        {
            InitializeComponent();

            // These styles send all drawing through OnPaint with double buffering and repaint on
            // every resize, which the touch-mode drawing relies on because its box size follows
            // Font.Height.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public override bool AutoSize
        {
            get
            {
                // Touch mode forces auto-sizing on whatever value is stored. The setter still
                // stores its value, so that value takes effect again once touch mode is off.
                return AppMode.TouchMode || base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (AppMode.TouchMode)
            {
                // The box is a Font.Height square, so the width is the text width plus one font
                // height. For example, text 50 px wide with Font.Height 16 gives a 66 x 16 size.
                if (Appearance == System.Windows.Forms.Appearance.Normal)
                {
                    Size textSize = System.Windows.Forms.TextRenderer.MeasureText(Text, Font);
                    return new Size(textSize.Width + Font.Height, Font.Height);
                }
                else
                {
                    // The button appearance adds room for Image plus 15 px, and 21 px of extra
                    // height.
                    return new Size(System.Windows.Forms.TextRenderer.MeasureText(Text, Font).Width + Font.Height + 
                        (Image != null ? Image.Width + 15 : 0), Font.Height + 21);
                }
            }
            else return base.GetPreferredSize(proposedSize);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AppMode.TouchMode && Appearance ==  System.Windows.Forms.Appearance.Normal)
            {
                ButtonState checkState = Checked ? ButtonState.Checked : ButtonState.Normal;
                if (!Enabled)
                    checkState |= ButtonState.Inactive;
                e.Graphics.FillRectangle(new SolidBrush(ColorHelper.GetNonTransparentBackColor(this, BackColor)), ClientRectangle);
                System.Windows.Forms.ControlPaint.DrawCheckBox(e.Graphics, 0, 0, Font.Height, Font.Height, checkState);
                // Removes every ampersand, because DrawString would otherwise show the mnemonic
                // markers literally.
                string modText = Text.Replace("&", "");
                e.Graphics.DrawString(modText, Font, new SolidBrush(Enabled ? ForeColor : System.Drawing.Color.FromArgb(160,160,160)), new Point(Font.Height + 2, 0));
            }
            else
                base.OnPaint(e);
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
            components = new System.ComponentModel.Container();
        }
    }
}
