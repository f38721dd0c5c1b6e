using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxroRo
{
    public static class GraphicsHelper
    {
        public static void DrawRoundedRect(Graphics g, Rectangle rect, int radius, Color color)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = ControlHelper.GetRoundedRectPath(rect, radius, radius))
            using (Pen pen = new Pen(color))
            {
                g.DrawPath(pen, path);
            }
        }

        public static void FillRoundedRect(Graphics g, Rectangle rect, int radius, Brush brush)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = ControlHelper.GetRoundedRectPath(rect, radius, radius))
            {
                g.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Fills with a vertical shade from a lighter tone down to color, and outlines it darker.
        /// </summary>
        public static void FillRoundShadedRect(Graphics g, Rectangle rect, int radius, Color color)
        {
            if (rect.Width <= 1 || rect.Height <= 1)
                return;
            rect = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            using (Brush brush = new LinearGradientBrush(rect, ColorHelper.Lighten(color, 30), color, LinearGradientMode.Vertical))
            {
                FillRoundedRect(g, rect, radius, brush);
            }
            DrawRoundedRect(g, rect, radius, ColorHelper.Darken(color, 60));
        }

        /// <summary>
        /// Draws a white frame with a grey shadow to its lower right and returns the area inside the
        /// frame, where the caller draws the image.
        /// </summary>
        public static Rectangle DrawRoundShadedRect(Graphics g, Rectangle rect, int radius)
        {
            Rectangle shadow = rect;
            shadow.Offset(3, 3);
            using (Brush brush = new SolidBrush(Color.FromArgb(80, Color.Black)))
            {
                FillRoundedRect(g, shadow, radius, brush);
            }
            FillRoundedRect(g, rect, radius, Brushes.White);
            DrawRoundedRect(g, rect, radius, Color.DarkGray);
            rect.Inflate(-2, -2);
            return rect;
        }
    }
}
