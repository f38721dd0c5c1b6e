using System;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// FlowPanel that places its controls left to right and wraps them into rows, growing to the
    /// height of the rows.
    /// </summary>
    public class WrapPanel : FlowPanel
    {
        private bool doingLayout;

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (this.Flow == FlowDirection.TopDown)
            {
                base.OnLayout(e);
                return;
            }
            if (AppMode.InitalizingUI || doingLayout || ManualLayout)
            {
                return;
            }
            doingLayout = true;
            try
            {
                if (this.Parent != null)
                {
                    this.Width = this.Parent.Width - this.Parent.Padding.Size.Width;
                }
                int right = this.Width - this.Padding.Right;
                int x = this.Padding.Left;
                int y = this.Padding.Top;
                int rowHeight = 0;
                int tabIndex = 0;
                foreach (Control c in this.Controls)
                {
                    c.TabIndex = tabIndex++;
                    if (!c.Visible)
                        continue;
                    // A control that does not fit starts a new row, unless it is first in its row.
                    if (x > this.Padding.Left && x + c.Margin.Horizontal + c.Width > right)
                    {
                        x = this.Padding.Left;
                        y += rowHeight;
                        rowHeight = 0;
                    }
                    c.Location = new System.Drawing.Point(x + c.Margin.Left, y + c.Margin.Top);
                    x += c.Width + c.Margin.Horizontal;
                    rowHeight = Math.Max(rowHeight, c.Height + c.Margin.Vertical);
                }
                this.Height = y + rowHeight + this.Padding.Bottom;
            }
            finally
            {
                doingLayout = false;
            }
        }
    }
}
