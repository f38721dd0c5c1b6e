/*
 * Lays out the swatches of a ColorSwatch collection in a centred grid whose column count comes
 * from the control width, and maps mouse positions back to collection indices with the same
 * arithmetic. GetMargins centres the grid; both GetColorIndex and OnPaint build on it, so
 * hit-tested and drawn cells line up. Clicks change the swatches' own Selected flags, using
 * lastIndex as the range anchor, then raise ColorSwatchSelect and repaint. Any change to the
 * collection clears the anchor and repaints. With AutoSize on, GetPreferredSize sets the height to
 * fit every swatch plus EmptyRows spare rows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxroRo
{
    /// <summary>
    /// Grid of square colour swatches, Font.Height px each with margin px gaps, filled row by row.
    /// Click toggles a swatch. Ctrl-click selects a range from the last anchor. Corner dots show
    /// ColorSwatch.Markings flags.
    /// </summary>
    public class PaletteControl : Control
    {
        /// <summary>
        /// Gap in pixels between swatches and around the grid; every cell step is Font.Height +
        /// margin.
        /// </summary>
        private int margin = 1;
        /// <summary>
        /// Anchor for Ctrl-click ranges, where -1 means no anchor. It is reset whenever the
        /// collection changes or is replaced, because stored indices may no longer match the
        /// swatches.
        /// </summary>
        private int lastIndex = -1;
        private CollectionImpl<ColorSwatch> colors = new CollectionImpl<ColorSwatch>();
        private int emptyRows = 1;
        /// <summary>
        /// Lower bound on the row count used for hit-testing and the preferred height, applied even
        /// when the collection is empty.
        /// </summary>
        private int minRows = 2;
        private Color emptyColor = Color.WhiteSmoke;

        public event EventHandler<ColorSwatchMouseMoveEventArgs> ColorSwatchMouseMove;
        public event EventHandler<ColorSwatchSelectEventArgs> ColorSwatchSelect;

        public PaletteControl()
            : base()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            colors.Changed += new EventHandler<ChangedEventArgs<ColorSwatch>>(colors_Changed);
            AutoSize = true;
        }

        public CollectionImpl<ColorSwatch> Colors
        {
            get { return colors; }
            set
            {
                if (colors != null)
                    colors.Changed -= new EventHandler<ChangedEventArgs<ColorSwatch>>(colors_Changed);
                colors = value;
                if (colors != null)
                    colors.Changed += new EventHandler<ChangedEventArgs<ColorSwatch>>(colors_Changed);
                lastIndex = -1;
                Invalidate();
            }
        }

        public int EmptyRows
        {
            get { return emptyRows; }
            set { emptyRows = value; Invalidate(); }
        }

        public int MinRows
        {
            get { return minRows; }
            set { minRows = value; Invalidate(); }
        }

        public Color EmptyColor
        {
            get { return emptyColor; }
            set { emptyColor = value; Invalidate(); }
        }
        
        public int NumberOfSelected
        {
            get
            {
                int count = 0;
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i].Selected)
                        count++;
                }
                return count;
            }
        }

        public int[] Selected
        {
            get
            {
                int[] selected = new int[NumberOfSelected];
                int count = 0;
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i].Selected)
                        selected[count++] = i;
                }
                return selected;
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                return new Size(100, 100);
            }
        }

        protected void colors_Changed(object sender, ChangedEventArgs<ColorSwatch> e)
        {
            // Every change type is handled the same way: the anchor is dropped and the grid is
            // repainted.
            switch (e.ChangeType)
            {
                case ChangeType.Added:
                    break;
                case ChangeType.BeforeRemoved:
                    break;
                case ChangeType.Removed:
                    break;
                case ChangeType.Replaced:
                    break;
                case ChangeType.Cleared:
                    break;
            }
            lastIndex = -1;
            Invalidate();
        }

        protected int GetNumberOfCols()
        {
            // Integer division counts whole cells. For example, Width 100, Font.Height 13 and
            // margin 1 give 99 / 14 = 7 columns. Returns 0 when the control is narrower than
            // Font.Height + 2.
            return (Width - margin) / (Font.Height + margin);
        }

        protected int GetNumberOfRows()
        {
            int numberOfCols = GetNumberOfCols();
            if (numberOfCols == 0)
                return minRows;
            // Ceiling division of Count by the column count: 15 swatches in 7 columns gives 1 + 14
            // / 7 = 3 rows. For an empty collection, -1 / 7 truncates to 0, giving 1 row before
            // the minRows floor is applied.
            int rows = 1 + (Colors.Count - 1) / numberOfCols;
            if (rows < minRows)
                rows = minRows;
            return rows;
        }

        /// <summary>
        /// Sizes the grid from the control's own width and height rather than from the swatch
        /// count, clamps it to at least one cell each way, and splits the leftover space evenly,
        /// with any odd pixel going to the right or bottom. For example, 100 x 50 with Font.Height
        /// 13 gives 7 x 3 cells and a 99 x 43 grid, so left 0, top 3, right 1, bottom 4.
        /// </summary>
        protected Padding GetMargins()
        {
            int numberOfCols = (Width - margin) / (Font.Height + margin);
            int numberOfRows = (Height - margin) / (Font.Height + margin);
            if (numberOfCols < 1)
                numberOfCols = 1;
            if (numberOfRows < 1)
                numberOfRows = 1;
            Size gridSize = new Size(margin + numberOfCols * (Font.Height + margin), margin + numberOfRows * (Font.Height + margin));
            int leftPadding = (Width - gridSize.Width) / 2;
            int topPadding = (Height - gridSize.Height) / 2;
            return new Padding(leftPadding, topPadding, Width - leftPadding - gridSize.Width, Height - topPadding - gridSize.Height);
        }

        protected int GetColorIndex(int x, int y)
        {
            Padding margins = GetMargins();
            // Each cell covers its swatch plus the margin gap in front of it, so a click on a gap
            // hits the swatch to its right or below.
            int col = (x - margins.Left) / (Font.Height + margin);
            int row = (y - margins.Top) / (Font.Height + margin);

            // The row is checked against GetNumberOfRows, which counts swatch rows (at least
            // minRows), while the painted grid can show more rows. Callers must still compare the
            // returned index with Colors.Count.
            if (row < 0 || row >= GetNumberOfRows())
                return -1;
            if (col < 0 || col >= GetNumberOfCols())
                return -1;
            return row * GetNumberOfCols() + col;
        }

        public override Size GetPreferredSize(Size constraintSize)
        {
            // For example, 3 swatch rows plus 1 empty row with Font.Height 13 gives 1 + 4 * 14 =
            // 57 px. The width is kept as it is, since the column count follows the width.
            int requiredHeight = margin + (GetNumberOfRows() + EmptyRows) * (Font.Height + margin);
            return new Size(Width, requiredHeight);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Indices past the last swatch fall on empty cells and are reported as -1, the same as
            // points outside the grid. The event fires on every move, not only when the index
            // changes.
            int index = GetColorIndex(e.X, e.Y);
            if (index >= Colors.Count)
                index = -1;
            if (ColorSwatchMouseMove != null)
            {
                ColorSwatchMouseMove(this, new ColorSwatchMouseMoveEventArgs(index));
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (ColorSwatchMouseMove != null)
            {
                ColorSwatchMouseMove(this, new ColorSwatchMouseMoveEventArgs(-1));
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            int index = GetColorIndex(e.X, e.Y);
            if (index > -1 && index < Colors.Count)
            {
                // Ctrl-click with a valid anchor makes the selection exactly the inclusive range
                // between anchor and click, in either direction. For example, anchor 5 and click 2
                // clears 0 to 1, selects 2 to 5 and clears 6 onward.
                if (lastIndex > -1 && lastIndex < Colors.Count && (ModifierKeys & Keys.Control) > 0)
                {
                    for (int i = 0; i < Math.Min(lastIndex, index); i++)
                    {
                        Colors[i].Selected = false;
                    }
                    for (int i = Math.Min(lastIndex, index); i < Math.Max(lastIndex, index) + 1; i++)
                    {
                        Colors[i].Selected = true;
                    }
                    for (int i = Math.Max(lastIndex, index) + 1; i < Colors.Count; i++)
                    {
                        Colors[i].Selected = false;
                    }
                }
                else
                {
                    // A plain click, or a Ctrl-click without a usable anchor, toggles only the
                    // clicked swatch and leaves the others unchanged.
                    Colors[index].Selected = !Colors[index].Selected;
                }
                if (ColorSwatchSelect != null)
                {
                    ColorSwatchSelect(this, new ColorSwatchSelectEventArgs(index));
                }
                // Shift leaves the anchor where it was, so a Shift-click toggles a swatch without
                // moving the start of the next Ctrl range.
                if ((ModifierKeys & Keys.Shift) == 0)
                    lastIndex = index;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Padding margins = GetMargins();

            Rectangle box = new Rectangle(margin + margins.Left, margin + margins.Top, Font.Height, Font.Height);
            // The grid area is filled black first, so the margin gaps between swatches show as
            // black lines.
            Rectangle bg = new Rectangle(margins.Left, margins.Top, Width - margins.Left - margins.Right, Height - margins.Top - margins.Bottom);
            using (Brush b = new SolidBrush(Color.Black))
            {
                e.Graphics.FillRectangle(b, bg);
            }
            foreach (ColorSwatch swatch in colors)
            {
                if (swatch.Selected)
                {
                    // A selected swatch gets a white frame with a dotted black outline, and its
                    // colour is inset by 1 px on each side. The box is shrunk and then restored so
                    // the next step keeps the full cell size.
                    e.Graphics.FillRectangle(Brushes.White, box);
                    using (Pen pen = new Pen(Color.Black))
                    {
                        pen.DashStyle = DashStyle.Dot;
                        pen.DashPattern = new float[] { 2, 2 };
                        Rectangle unselectedBox = box;
                        // DrawRectangle covers one pixel more than the rectangle's size, so
                        // shrinking it by one keeps the outline inside the cell.
                        unselectedBox.Height -= 1;
                        unselectedBox.Width -= 1;
                        e.Graphics.DrawRectangle(pen, unselectedBox);
                    }
                    box.Inflate(-1, -1);
                    using (Brush b = new SolidBrush(swatch.Color))
                    {
                        e.Graphics.FillRectangle(b, box);
                    }
                    box.Inflate(1, 1);
                }
                else
                {
                    using (Brush b = new SolidBrush(swatch.Color))
                    {
                        e.Graphics.FillRectangle(b, box);
                    }
                }
                Pen rimPen = new Pen(Brushes.DarkGray);
                // Each Markings flag set on the swatch adds a dot a third of Font.Height across,
                // in its own corner and colour. Several flags can be set at once.
                if ((swatch.Marked & ColorSwatch.Markings.NW) > 0)
                {
                    int x = box.Left + 1;
                    int y = box.Top + 1;
                    e.Graphics.FillEllipse(Brushes.Red, x, y, Font.Height / 3, Font.Height / 3);
                    e.Graphics.DrawEllipse(rimPen, x, y, Font.Height / 3, Font.Height / 3);
                }
                if ((swatch.Marked & ColorSwatch.Markings.NE) > 0)
                {
                    int x = box.Right - 6;
                    int y = box.Top + 1;
                    e.Graphics.FillEllipse(Brushes.Green, x, y, Font.Height / 3, Font.Height / 3);
                    e.Graphics.DrawEllipse(rimPen, x, y, Font.Height / 3, Font.Height / 3);
                }
                if ((swatch.Marked & ColorSwatch.Markings.SW) > 0)
                {
                    int x = box.Left + 1;
                    int y = box.Bottom - 6;
                    e.Graphics.FillEllipse(Brushes.Blue, x, y, Font.Height / 3, Font.Height / 3);
                    e.Graphics.DrawEllipse(rimPen, x, y, Font.Height / 3, Font.Height / 3);
                }
                if ((swatch.Marked & ColorSwatch.Markings.SE) > 0)
                {
                    int x = box.Right - 6;
                    int y = box.Bottom - 6;
                    e.Graphics.FillEllipse(Brushes.Yellow, x, y, Font.Height / 3, Font.Height / 3);
                    e.Graphics.DrawEllipse(rimPen, x, y, Font.Height / 3, Font.Height / 3);
                }
                rimPen.Dispose();
                // Wraps when another cell would cross the grid's right edge. With the widths from
                // GetMargins, this wraps after exactly the column count that GetColorIndex uses.
                if (box.Right + margin + Font.Height > Width - margins.Right)
                {
                    box.Offset(0, Font.Height + margin);
                    box.X = margin + margins.Left;
                }
                else
                {
                    box.Offset(Font.Height + margin, 0);
                }
            }
            // Pads the rest of the current row and further rows with EmptyColor, stopping at the
            // first cell whose bottom reaches the control's bottom edge.
            while (box.Bottom < Height)
            {
                using (Brush b = new SolidBrush(emptyColor))
                {
                    e.Graphics.FillRectangle(b, box);
                    if (box.Right + margin + Font.Height > Width - margins.Right)
                    {
                        box.Offset(0, Font.Height + margin);
                        box.X = margin + margins.Left;
                    }
                    else
                    {
                        box.Offset(Font.Height + margin, 0);
                    }
                }
            }
            base.OnPaint(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Cell size follows Font.Height, so a font change needs a full repaint.
            Invalidate();
        }
    }

}
