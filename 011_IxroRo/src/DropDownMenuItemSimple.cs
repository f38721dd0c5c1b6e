using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// One entry of a DropDownButtonSimple menu: a clickable text line, or a separator line.
    /// </summary>
    public class DropDownMenuItemSimple : Control
    {
        private MenuItemStyle style;
        private bool selectable = true;
        private bool selected;
        private bool mouseOver;

        public DropDownMenuItemSimple(string text, Color foreColor)
            : this(MenuItemStyle.Button, text, foreColor)
        {
        }

        public DropDownMenuItemSimple(MenuItemStyle style, string text, Color foreColor)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.style = style;
            this.Text = text;
            this.ForeColor = foreColor;
            this.BackColor = Color.Transparent;
        }

        public MenuItemStyle Style
        {
            get { return style; }
        }

        /// <summary>
        /// A non-selectable item still raises its click but does not become the selection.
        /// </summary>
        public bool Selectable
        {
            get { return selectable; }
            set { selectable = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mouseOver = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOver = false;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (style == MenuItemStyle.Separator)
            {
                using (Pen pen = new Pen(ForeColor))
                {
                    e.Graphics.DrawLine(pen, 2, Height / 2, Width - 3, Height / 2);
                }
                return;
            }

            if (selected || (mouseOver && selectable))
            {
                GraphicsHelper.FillRoundShadedRect(e.Graphics, ClientRectangle, 2, selected ? Color.FromArgb(197, 214, 240) : Color.AliceBlue);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 8, Height), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}
