/*
 * Implements a panel that, when Flow is TopDown, stacks its visible child controls vertically,
 * stretches them to its inner width, numbers their TabIndex in layout order and resizes itself to
 * fit them. OnLayout and the child ClientSizeChanged handlers hooked in EndInit both lead into
 * LayoutControlsTopBottom, and the doingLayout flag stops nested layout passes that the size
 * changes inside it can set off. GetPreferredHeight runs the same height sum without moving
 * anything. OnPaint draws an optional border, square or rounded, inside the client area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace IxroRo
{
    /// <summary>
    /// Panel that orders its controls. Keyboard TabStops respects the ordering.
    /// </summary>
    [Designer(typeof(FlowPanelDesigner))]
    public class FlowPanel : Panel, ISupportInitialize
    {
        /// <summary>
        /// None keeps the order of the Controls collection; TopToBottom orders children by their
        /// current Y position before layout and tab numbering.
        /// </summary>
        public enum ControlSortingMethodEnum
        {
            None,
            TopToBottom
        }

        /// <summary>
        /// Set for the length of a layout pass so that a non-forced layout started from inside that
        /// pass returns at once.
        /// </summary>
        private bool doingLayout = false;
        private ControlSortingMethodEnum controlSortingMethod;
        private bool manualLayout;
		
        /// <summary>
        /// Constructor
        /// </summary>
        public FlowPanel()
            : base()
        {
            // Double buffering and ResizeRedraw keep the custom border repainting cleanly when the
            // panel changes size.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BorderColor = Color.Black;
            this.BorderThickness = 1;
            this.RoundedRectRadiusLower = 0;
            this.RoundedRectRadiusUpper = 0;
            this.Flow = FlowDirection.TopDown;
            // With the default BorderThickness of 1 drawn at the client edge, a padding of 1
            // starts the children just inside the border line.
            this.Padding = new Padding(1);
            this.manualLayout = false;
        }
		
        public ControlSortingMethodEnum ControlSortingMethod
        {
            get
            {
                return controlSortingMethod;
            }
            set
            {
                controlSortingMethod = value;
            }
        }

        /// <summary>
        /// Refresh only repaints; a layout pass must still be triggered before children move back
        /// under automatic layout.
        /// </summary>
        [Description("When true, automatic layout of child controls is suspended. Meant for editing in the Designer.")]
        public bool ManualLayout
        {
            get
            {
                return manualLayout;
            }
            set
            {
                manualLayout = value;
                this.Refresh();
            }
        }

        public Color BorderColor { get; set; }

        public int BorderThickness { get; set; }

        public int RoundedRectRadiusUpper { get; set; }

        public int RoundedRectRadiusLower { get; set; }

        public FlowDirection Flow { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            // Always true, so LayoutControlsTopBottom always writes the computed height back to
            // the panel.
            get
            {
                return true;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override AutoSizeMode AutoSizeMode
        {
            get
            {
                return AutoSizeMode.GrowAndShrink;
            }
        }

        #region ISupportInitialize Members
        public void BeginInit()
        {
        }

        /// <summary>
        /// Only children already in Controls when EndInit runs are hooked, and only if Flow is
        /// TopDown at that moment; children added later do not relayout the panel when their client
        /// size changes.
        /// </summary>
        public void EndInit()
        {
            if (Flow == FlowDirection.TopDown)
            {
                foreach (Control c in this.Controls)
                {
                    c.ClientSizeChanged += 
                        new EventHandler(control_ClientSizeChanged);
                }
            }
        }
        #endregion
		
        /// <summary>
        /// Override <see cref="SetBoundsCore"/> to keep the current values of bounds that are not specified.
        /// </summary>
        /// <param name="x">The new left property value of the System.Windows.Forms.Control.</param>
        /// <param name="y">The new top property value of the System.Windows.Forms.Control.</param>
        /// <param name="width">The new width property value of the System.Windows.Forms.Control.</param>
        /// <param name="height">The new height property value of the System.Windows.Forms.Control.</param>
        /// <param name="specified">A bitwise combination of the <see cref="BoundsSpecified"/> values.</param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The base call runs first. Any bound not named in specified is then filled from the
            // current Left, Top, Width or Height, and UpdateBounds runs only when one of those
            // values differs.
            base.SetBoundsCore(x, y, width, height, specified);
		
            if (!specified.HasFlag(BoundsSpecified.X))
            {
                x = this.Left;
            }
		
            if (!specified.HasFlag(BoundsSpecified.Y))
            {
                y = this.Top;
            }
		
            if (!specified.HasFlag(BoundsSpecified.Width))
            {
                width = this.Width;
            }
		
            if (!specified.HasFlag(BoundsSpecified.Height))
            {
                height = this.Height;
            }
		
            if (x != this.Left || y != this.Top || width != this.Width || height != this.Height)
            {
                this.UpdateBounds(x, y, width, height);
            }
        }

        protected void LayoutControlsTopBottomTrue()
        {
            LayoutControlsTopBottom(true);
        }

        protected void LayoutControlsTopBottomFalse()
        {
            LayoutControlsTopBottom(false);
        }

        /// <summary>
        /// Returns the panel's resulting height. It returns the current Height unchanged while
        /// AppMode.InitalizingUI is set, when ManualLayout is on, or when a pass is already running
        /// and force is false. The force argument bypasses only that last check.
        /// </summary>
        public int LayoutControlsTopBottom(bool force)
        {
            // put controls in a vertical layout and assign their tab index in that order

            // don't attempt recursive calls
            if (AppMode.InitalizingUI)
            {
                return this.Height;
            }

            if (doingLayout && !force)
            {
                return this.Height;
            }

            if (ManualLayout)
            {
                return this.Height;
            }

            int height;
            try
            {
                doingLayout = true;

                if (this.Parent != null)
                {
                    // Matches the panel's width to the parent's width minus the parent's
                    // horizontal padding before the child widths are derived from it.
                    this.Width = this.Parent.Width - this.Parent.Padding.Size.Width;
                }

                height = this.Padding.Top;
                var w = this.Width - this.Padding.Size.Width;
                int tabIndex = 0;

                IEnumerable<Control> sortedControls = SortControls();

                foreach (var c in sortedControls)
                {
                    // Every child gets a TabIndex in sorted order, hidden ones included, so tab
                    // order stays consistent when visibility changes.
                    c.TabIndex = tabIndex++;
                    if (c.Visible)
                    {
                        // Worked example: Padding 1, panel width 200 and one visible control 20
                        // high with a margin of 3 on each side. The control gets Top 4 and Left 4,
                        // its width becomes 198 - 6 = 192, and the final height is 1 + 26 + 1 =
                        // 28.
                        c.Top = height + c.Margin.Top;
                        c.Left = this.Padding.Left + c.Margin.Left;
                        // An AutoSize child is asked for its preferred height against the panel
                        // size; other children keep their own height.
                        c.Height = c.AutoSize ? c.GetPreferredSize(this.Size).Height : c.Height;
					
                        // checkboxes keep their own width
                        if (c.GetType() != typeof(CheckBoxSimple))
                        {
                            c.Width = w - c.Margin.Size.Width;
                        }
					
                        height += c.Height + c.Margin.Size.Height;
                    }
                }
			
                height += this.Padding.Bottom;

                if (this.DesignMode)
                {
                    // A panel with no visible children would shrink to its padding alone, so in
                    // the designer it is given a height of 80 to stay visible and selectable.
                    if (height == this.Padding.Size.Height)
                    {
                        height = 80;
                    }
                }

                if (this.AutoSize)
                {
                    this.Height = height;
                }
            }
            finally
            {
                doingLayout = false;
            }

            return height;
        }

        /// <summary>
        /// Copies the children into a new list so that sorting never reorders the Controls
        /// collection itself.
        /// </summary>
        private IEnumerable<Control> SortControls()
        {
            // The items being sorted, in input order
            List<Control> list = this.Controls.OfType<Control>().ToList();
            var sortOrder = this.ControlSortingMethod;

            // Return immediately if sorting is disabled
            if (sortOrder == ControlSortingMethodEnum.None)
            {
                return list;
            }

            switch (sortOrder)
            {
                case ControlSortingMethodEnum.TopToBottom:
                    {
                        // order by vertical position
                        list.Sort((c1, c2) => { return c1.Location.Y.CompareTo(c2.Location.Y); });
                        break;
                    }
            }

            return list;
        }

        /// <summary>
        /// The proposed size is not used; the base call gets the current width together with the
        /// height summed by GetPreferredHeight.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int height = GetPreferredHeight();
            return base.GetPreferredSize(new Size(this.Width, height));
        }

        /// <summary>
        /// Follows the same height sum as LayoutControlsTopBottom, including the padding and the
        /// 80-pixel designer fallback, but moves and resizes nothing and ignores ManualLayout and
        /// sorting. Order does not matter for a sum.
        /// </summary>
        public int GetPreferredHeight()
        {
            if (AppMode.InitalizingUI)
            {
                return this.Height;
            }

            int height = this.Padding.Top;
			
            foreach (Control c in this.Controls)
            {
                if (c.Visible)
                {
                    if (c.AutoSize)
                    {
                        height += c.GetPreferredSize(this.Size).Height + c.Margin.Size.Height;
                    }
                    else
                    {
                        height += c.Height + c.Margin.Size.Height;
                    }
                }
            }
            height += this.Padding.Bottom;

            if (this.DesignMode)
            {
                if (height == this.Padding.Size.Height)
                {
                    height = 80;
                }
            }

            return height;
        }

        /// <summary>
        /// Performs a layout pass of the panel
        /// </summary>
        public void SimulateMouseClick(Control control, int xpos, int ypos)
        {
            this.PerformLayout();
        }

        protected override void OnSizeChanged(EventArgs e) {
            MethodInvoker method = null;
            // Reading Handle creates the window handle if needed, which BeginInvoke requires. The
            // base size-changed handling, and with it SizeChanged subscribers, then runs later
            // from the message queue instead of in the middle of the current resize.
            var handle = this.Handle;
            if (method == null)
                method = ( () => this.onSizeChanged(e));
            this.BeginInvoke(method);
        }

        private void onSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        private void control_ClientSizeChanged(object sender, EventArgs e)
        {
            // assumes the control is the client of this flowpanel
            if (this.Flow == FlowDirection.TopDown)
            {
                // Forced, so a child's resize during the panel's own layout pass still reflows the
                // siblings.
                LayoutControlsTopBottom(true);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Base layout is not called, so no layout runs for Flow values other than TopDown.
            if (this.Flow == FlowDirection.TopDown)
            {
                LayoutControlsTopBottom(false);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // skip if we don't have a custom border
            if (BorderColor.Equals(Color.Transparent)
                || BorderThickness < 1)
            {
                return;
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            using (var borderPen = new Pen(BorderColor, BorderThickness))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges of the pen stroke
                // inside the client area.
                var borderRectangle = new Rectangle(0, 0,
                                                    this.Width - 1,
                                                    this.Height - 1);

                if (RoundedRectRadiusUpper == 0
                    && RoundedRectRadiusLower == 0)
                {
                    e.Graphics.DrawRectangle(borderPen, borderRectangle);
                }
                else
                {
                    // Either non-zero radius switches to the rounded path; the path is disposed
                    // right after drawing.
                    using (var borderPath = ControlHelper.GetRoundedRectPath(borderRectangle,
                                                                             RoundedRectRadiusUpper,
                                                                             RoundedRectRadiusLower))
                    {
                        e.Graphics.DrawPath(borderPen, borderPath);
                    }
                }
            }
        }
    }
}
