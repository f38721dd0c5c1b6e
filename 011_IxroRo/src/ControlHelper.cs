/*
 * Paints filled rectangles with optional rounded corners, either as a vertical color gradient or
 * over a stretched image, and supplies small WinForms utilities: alignment mapping, recursive font
 * scaling, ellipsis shortening, byte-size text, focused-control lookup and ampersand escaping.
 * Both drawing variants build their outline with GetRoundedRectPath. They shrink the rectangle by
 * one pixel on the right and bottom so the border stays inside the given bounds. ScaleFont
 * computes one point size and ScaleControl pushes it down the whole child tree.
 */
using IxroRo.PropertyGridEx;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxroRo
{
    public static class ControlHelper
    {
        public static void FillRectangleCustom(Graphics g, Rectangle rect, Color color, Color borderColor, int upperCornerRadius, int bottomCornerRadius, int colorGradient)
        {
            FillRectangleCustom(g, rect, color, borderColor, upperCornerRadius, bottomCornerRadius, upperCornerRadius, bottomCornerRadius, colorGradient);
        }

        /// <summary>
        /// The gradient runs top to bottom, from color lightened by colorGradient to color darkened
        /// by it via ColorHelper. When all radii are zero or negative, a plain rectangle is drawn.
        /// Otherwise the rounded path is filled and stroked, and a color equal to Color.Transparent
        /// skips the fill but keeps the border. The Graphics is left in antialias mode.
        /// </summary>
        public static void FillRectangleCustom(Graphics g, Rectangle rect, Color color, Color borderColor, int upperLeftCornerRadius, int bottomLeftCornerRadius, int upperRightCornerRadius, int bottomRightCornerRadius, int colorGradient)
        {
            if (rect.Height == 0 || rect.Width == 0)
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;

            Color lightColor = ColorHelper.Lighten(color, colorGradient);
            Color darkColor = ColorHelper.Darken(color, colorGradient);
            LinearGradientBrush lgBrush = new LinearGradientBrush(rect, lightColor, darkColor, LinearGradientMode.Vertical);

            if (upperLeftCornerRadius <= 0 && bottomLeftCornerRadius <= 0 && upperRightCornerRadius <= 0 && bottomRightCornerRadius <= 0)
            {
                g.FillRectangle(lgBrush, rect);
                using (Pen pen = new Pen(borderColor))
                {
                    // Width and height minus one keep the border on the last pixel column and row
                    // inside rect, since a one-pixel DrawRectangle covers width plus one pixels.
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
            else
            {
                using (GraphicsPath path = GetRoundedRectPath(new Rectangle(rect.Location.X, rect.Location.Y, rect.Width - 1, rect.Height - 1), upperLeftCornerRadius, bottomLeftCornerRadius, upperRightCornerRadius, bottomRightCornerRadius))
                {
                    if (color != Color.Transparent)
                        g.FillPath(lgBrush, path);

                    using (Pen pen = new Pen(borderColor))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }

            lgBrush.Dispose();
        }

        /// <summary>
        /// Draws backGroundImage stretched over rect. With rounded corners, it then paints
        /// backColor over the parts of rect that lie outside the rounded outline, so the image
        /// appears clipped to that shape.
        /// </summary>
        public static void FillRectangleCustom(Graphics g, Rectangle rect, Image backGroundImage, Color backColor, Color borderColor, int upperLeftCornerRadius, int bottomLeftCornerRadius, int upperRightCornerRadius, int bottomRightCornerRadius, int colorGradient)
        {
            if (rect.Height == 0 || rect.Width == 0)
                return;

            g.DrawImage(backGroundImage, rect);

            if (upperLeftCornerRadius <= 0 && bottomLeftCornerRadius <= 0 && upperRightCornerRadius <= 0 && bottomRightCornerRadius <= 0)
            {
                using (Pen pen = new Pen(borderColor))
                {
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
            else
            {
                using (GraphicsPath path = GetRoundedRectPath(new Rectangle(rect.Location.X, rect.Location.Y, rect.Width - 1, rect.Height - 1), upperLeftCornerRadius, bottomLeftCornerRadius, upperRightCornerRadius, bottomRightCornerRadius))
                {
                    using (Region reg = new Region(rect))
                    using (Brush br = new SolidBrush(backColor))
                    {
                        // The region becomes rect minus the rounded path, so only the corner
                        // slivers are painted with backColor.
                        reg.Exclude(path);
                        g.FillRegion(br, reg);
                    }

                    if (borderColor != Color.Transparent)
                    {
                        using (Pen pen = new Pen(borderColor))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }
        }

        public static GraphicsPath GetRoundedRectPath(Rectangle rect, int upperRadius, int lowerRadius)
        {
            return GetRoundedRectPath(rect, upperRadius, lowerRadius, upperRadius, lowerRadius);
        }

        /// <summary>
        /// Builds a closed outline clockwise from the upper-left corner. Each positive radius adds
        /// a quarter arc in a square box twice the radius wide, and GraphicsPath joins consecutive
        /// segments with straight lines that form the edges. A square corner adds a straight edge
        /// instead. Example: rect (0,0,99,49) with all radii 10 places 20 by 20 arc boxes at (0,0),
        /// (79,0), (79,29) and (0,29), starting at 180, 270, 0 and 90 degrees. Radii should not
        /// exceed half the shorter side, or the boxes overlap.
        /// </summary>
        public static GraphicsPath GetRoundedRectPath(Rectangle rect, int upperLeftRadius, int lowerleftRadius, int upperRightRadius, int lowerRightRadius)
        {
            GraphicsPath gp = new GraphicsPath();
            if (upperLeftRadius > 0)
            {
                gp.AddArc(new Rectangle(rect.Left, rect.Top, 2 * upperLeftRadius, 2 * upperLeftRadius), 180, 90);
            }
            else
            {
                gp.AddLine(rect.Left + upperLeftRadius, rect.Top, rect.Right - upperRightRadius, rect.Top);
            }

            if (upperRightRadius > 0)
            {
                gp.AddArc(new Rectangle(rect.Right - 2 * upperRightRadius, rect.Top, 2 * upperRightRadius, 2 * upperRightRadius), 270, 90);
            }
            else
            {
                gp.AddLine(rect.Right, rect.Top + upperRightRadius, rect.Right, rect.Bottom - lowerRightRadius);
            }

            if (lowerRightRadius > 0)
            {
                gp.AddArc(new Rectangle(rect.Right - 2 * lowerRightRadius, rect.Bottom - 2 * lowerRightRadius, 2 * lowerRightRadius, 2 * lowerRightRadius), 0, 90);
            }
            else
            {
                gp.AddLine(rect.Right - lowerRightRadius, rect.Bottom, rect.Left + lowerleftRadius, rect.Bottom);
            }

            if (lowerleftRadius > 0)
            {
                gp.AddArc(new Rectangle(rect.Left, rect.Bottom - 2 * lowerleftRadius, 2 * lowerleftRadius, 2 * lowerleftRadius), 90, 90);
            }
            // Closing returns to the starting point, which draws the left edge when the lower-left
            // corner is rounded.
            gp.CloseFigure();
            return gp;
        }


        /// <summary>
        /// TextFormatFlags.Default, Top and Left are all zero, so left and top alignments add no
        /// flag; MiddleLeft, for example, yields only VerticalCenter. Values outside the nine
        /// alignments fall back to top-left.
        /// </summary>
        public static TextFormatFlags ContentAlignmentToTextFormatFlags(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.BottomCenter:
                    {
                        return TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    }

                case ContentAlignment.BottomLeft:
                    {
                        return TextFormatFlags.Bottom;
                    }

                case ContentAlignment.BottomRight:
                    {
                        return TextFormatFlags.Bottom | TextFormatFlags.Right;
                    }

                case ContentAlignment.MiddleCenter:
                    {
                        return TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    }

                case ContentAlignment.MiddleLeft:
                    {
                        return TextFormatFlags.VerticalCenter;
                    }

                case ContentAlignment.MiddleRight:
                    {
                        return TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    }

                case ContentAlignment.TopCenter:
                    {
                        return TextFormatFlags.HorizontalCenter;
                    }

                case ContentAlignment.TopLeft:
                    {
                        return TextFormatFlags.Default;
                    }

                case ContentAlignment.TopRight:
                    {
                        return TextFormatFlags.Right;
                    }

                default:
                    {
                        return TextFormatFlags.Default;
                    }
            }
        }

        /// <summary>
        /// The point size is the base 8.25 times AppMode.CurrentFontScaleFactor. For a Form, the
        /// factor is capped so the current form size fits 90 percent of the primary screen's
        /// working area. For example, factor 1.5, form height 800 and a working-area height of 1040
        /// give min(1.5, 936/800) = 1.17, which is about 9.65 points. A null fontFamily keeps the
        /// control's own family.
        /// </summary>
        public static void ScaleFont(Control control, FontFamily fontFamily = null)
        {
            double fontScaleFactor = AppMode.CurrentFontScaleFactor;

            if (control is Form)
            {
                fontScaleFactor = Math.Min(fontScaleFactor, Screen.PrimaryScreen.WorkingArea.Height * 0.9 / control.Height);
                fontScaleFactor = Math.Min(fontScaleFactor, Screen.PrimaryScreen.WorkingArea.Width * 0.9 / control.Width);
            }

            float fontSize = (float)(8.25 * fontScaleFactor);
            ScaleControl(control, fontSize, fontFamily == null ? control.Font.FontFamily : fontFamily);
        }

        /// <summary>
        /// Replaces a font only when the size or family name differs, so repeated calls create no
        /// new Font objects and each control keeps its style. Children that inherit their parent's
        /// font already report the new one and are skipped.
        /// </summary>
        private static void ScaleControl(Control control, float emSize, FontFamily fontFamily)
        {
            if (control.Font.Size != emSize || control.Font.FontFamily.Name != fontFamily.Name)
                control.Font = new Font(fontFamily, emSize, control.Font.Style, GraphicsUnit.Point, ((byte)0));

            foreach (Control c in control.Controls)
                ScaleControl(c, emSize, fontFamily);
        }

        /// <summary>
        /// Fits orgString into maxWidth pixels minus a 10-pixel margin; text already narrower than
        /// that is returned as is. Otherwise, characters are appended one by one and the prefix
        /// plus "..." is remeasured. The loop ends after the character that reaches the limit,
        /// which is kept, or once all but the last character are used. If "..." alone is too wide,
        /// only "..." is returned; any exception returns orgString.
        /// </summary>
        public static string GetCompressedString(string orgString, Font font, int maxWidth)
        {
            try
            {
                Size size = TextRenderer.MeasureText(orgString, font);
                if (maxWidth > size.Width + 10)
                    return orgString;

                string separator = "...";
                string tempString = string.Empty;
                size = TextRenderer.MeasureText(separator, font);

                char[] chars = orgString.ToCharArray();
                int index = 0;
                while (maxWidth > size.Width + 10 && index < chars.GetUpperBound(0))
                {
                    tempString = tempString + chars[index++];
                    size = TextRenderer.MeasureText(tempString + separator, font);
                }
                return tempString + separator;
            }
            catch
            {
                return orgString;
            }
        }

        /// <summary>
        /// Chooses units on decimal thresholds but divides by 1024. Under 1000 shows bytes, under
        /// 100000 shows one-decimal KB, under 1000000 shows whole KB by integer division, under
        /// 10000000 shows one-decimal MB, and anything larger shows whole MB. Examples: 1500 gives
        /// 1.5 KB, 500000 gives 488 KB, 5000000 gives 4.8 MB. The decimal separator follows the
        /// current culture.
        /// </summary>
        public static string GetFileSizeString(long sizeInBytes)
        {
            if (sizeInBytes < 1000)
                return string.Format("{0:D} Bytes", sizeInBytes);

            if (sizeInBytes < 100000) //100 KB
                 return string.Format("{0:F1} KB", (sizeInBytes / 1024.0));

            if (sizeInBytes < 1000000)
                return string.Format("{0:D} KB", (sizeInBytes / 1024));

            if (sizeInBytes < 10000000) //10 MB
                return string.Format("{0:F1} MB", (sizeInBytes / 1024.0 / 1024.0));

            return string.Format("{0:D} MB", (sizeInBytes / 1024 / 1024));
        }

        /// <summary>
        /// Returns null when HelperClassesWin.GetFocus reports a zero handle or when
        /// Control.FromHandle finds no Control for that handle.
        /// </summary>
        public static Control GetFocusControl()
        {
            Control ctrl = null;
            IntPtr hWnd = HelperClassesWin.GetFocus();
            if (hWnd != IntPtr.Zero)
            {
                ctrl = Control.FromHandle(hWnd);
            }
            return ctrl;
        }

        /// <summary>
        /// Escapes text for WinForms labels, where a lone '&amp;' marks a mnemonic. Each single
        /// '&amp;' becomes '&amp;&amp;', while an existing '&amp;&amp;' pair is copied once rather
        /// than doubled. Example: A&amp;B gives A&amp;&amp;B, and A&amp;&amp;B stays A&amp;&amp;B.
        /// Null or empty input gives an empty string.
        /// </summary>
        public static string ConvertToDisplayName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "";

            string displayString = string.Empty;
            char[] chars = name.ToCharArray();
            for (int i = 0; i < name.Length; i++)
            {
                if (chars[i] == '&')
                {
                    displayString += chars[i].ToString();
                    // Skipping the pair's second '&' lets the append below emit it, so the pair
                    // stays two characters.
                    if (i < name.Length - 1 && chars[i + 1] == '&')
                        i++;
                }
                displayString += chars[i].ToString();
            }
            return displayString;
        }

        /// <summary>
        /// Collapses each '&amp;&amp;' to '&amp;'. Because ConvertToDisplayName leaves existing
        /// pairs alone, a name that already held '&amp;&amp;' comes back with a single '&amp;'.
        /// </summary>
        public static string ConvertFromDisplayName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "";

            return name.Replace("&&", "&");
        }
    }
}
