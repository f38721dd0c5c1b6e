using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public static class ColorHelper
    {
        /// <summary>
        /// Adds amount to each channel, capped at 255.
        /// </summary>
        public static Color Lighten(Color color, int amount)
        {
            return Color.FromArgb(color.A, Math.Min(255, color.R + amount), Math.Min(255, color.G + amount), Math.Min(255, color.B + amount));
        }

        /// <summary>
        /// Takes amount from each channel, floored at 0.
        /// </summary>
        public static Color Darken(Color color, int amount)
        {
            return Color.FromArgb(color.A, Math.Max(0, color.R - amount), Math.Max(0, color.G - amount), Math.Max(0, color.B - amount));
        }

        /// <summary>
        /// A transparent color is replaced by the first opaque back color up the parent chain.
        /// </summary>
        public static Color GetNonTransparentBackColor(Control control, Color color)
        {
            while (color.A < 255 && control.Parent != null)
            {
                control = control.Parent;
                color = control.BackColor;
            }
            return color.A < 255 ? SystemColors.Control : color;
        }
    }
}
