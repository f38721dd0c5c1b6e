using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// The letter block of the alpha keyboard, built from the layout file of the current UI
    /// culture. ButtonGridLocation counts half keys across and rows down, ButtonWidth counts half
    /// keys, so a plain key has width 2.
    /// </summary>
    public class AlphaKeyboardControl : UserControl
    {
        private const int HalfKeyWidth = 24;
        private const int RowHeight = 48;
        private AlphaModifier modifier = AlphaModifier.None;

        public AlphaKeyboardControl()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            // No layout file leaves the block empty.
            List<AlphaButtonLogic> layout = AlphaBuilder.ReadKeyboard(AlphaBuilder.KeyboardLayoutFileName);
            if (layout == null)
                return;

            SuspendLayout();
            foreach (AlphaButtonLogic logic in layout)
            {
                AlphaButton button = new AlphaButton();
                button.Logic = logic;
                button.Bounds = new Rectangle(logic.ButtonGridLocation.X * HalfKeyWidth, logic.ButtonGridLocation.Y * RowHeight,
                    logic.ButtonWidth * HalfKeyWidth, RowHeight);
                button.CurrentModifier = modifier;
                Controls.Add(button);
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// The Shift and AltGr state; every key shows its character for it.
        /// </summary>
        [DefaultValue(AlphaModifier.None)]
        public AlphaModifier Modifier
        {
            get { return modifier; }
            set
            {
                modifier = value;
                foreach (Control control in Controls)
                {
                    AlphaButton button = control as AlphaButton;
                    if (button != null)
                        button.CurrentModifier = value;
                }
            }
        }
    }
}
