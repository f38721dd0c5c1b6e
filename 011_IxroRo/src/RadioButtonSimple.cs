/*
 * A radio button that, in touch mode, always auto-sizes and draws itself: a glyph one font height
 * square followed by the text with ampersands removed. Outside touch mode all sizing and painting
 * fall back to the default behavior.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class RadioButtonSimple : RadioButton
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public RadioButtonSimple()
        {
            InitializeComponent();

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
                // Reports true in touch mode whatever was stored, while the setter still records
                // the value for use once touch mode is off.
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
                // Width is the text width plus one font height for the glyph, and height is one
                // font height; 60-pixel text with a 16-pixel font gives 76x16.
                return new Size(TextRenderer.MeasureText(this.Text, this.Font).Width + this.Font.Height, this.Font.Height);
            }
            else
            {
                return base.GetPreferredSize(proposedSize);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AppMode.TouchMode)
            {
                ButtonState state = this.Checked ? ButtonState.Checked : ButtonState.Normal;
                if (!this.Enabled)
                {
                    // Combines with the checked or normal state, so a checked, disabled button is
                    // drawn both checked and inactive.
                    state = state | ButtonState.Inactive;
                }
                // The whole client area is filled here because OnPaintBackground skips its work in
                // touch mode.
                e.Graphics.FillRectangle(new SolidBrush(ColorHelper.GetNonTransparentBackColor(this, this.BackColor)), this.ClientRectangle);
                System.Windows.Forms.ControlPaint.DrawRadioButton(e.Graphics, 0, 0, this.Font.Height, this.Font.Height, state);
                // DrawString does not treat ampersands as mnemonic markers, so they are removed to
                // keep them from showing.
                string title = this.Text.Replace("&", "");
                e.Graphics.DrawString(title, this.Font, new SolidBrush(this.Enabled ? this.ForeColor : Color.FromArgb(160, 160, 160)), new Point(this.Font.Height + 2, 0));
            }
            else
            {
                base.OnPaint(e);
            }
}

        /// <summary>
        /// In touch mode the background is left alone, because OnPaint fills the entire client
        /// rectangle itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!AppMode.TouchMode)
            {
                base.OnPaintBackground(e);
            }
        }
    }
}
