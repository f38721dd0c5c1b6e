/*
 * Provides a vertically scrolling container: content lives in a FlowPanel inside a holder panel,
 * and scrolling works by moving that FlowPanel to a negative Y offset equal to the scroll bar's
 * value. Size, font, scroll bar visibility and content size changes all lead to LayoutControls,
 * which sizes the holder, decides whether the scroll bar shows, recomputes the scroll range and
 * then places the touch-mode scroll buttons. Scroll position changes from the wheel, the repeat
 * buttons or an expanding FlowHeaderPanel reach ScrollBar_ValueChanged, which moves the content
 * and raises ScrollEvent. EndInit hooks the header panels present in the content at that moment.
 */
namespace IxroRo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    [Designer(typeof(IxroRo.FlowScrollPanelDesigner))]
    public class FlowScrollPanel : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Re-entry guard for LayoutControls, needed because steps inside it raise events (scroll
        /// bar VisibleChanged, MainPanel ClientSizeChanged) that call LayoutControls again.
        /// </summary>
        private bool doingLayout;
        private IContainer components;
        private FlowPanel MainPanel;
        private ScrollBarSimple ScrollBar;
        private RepeatButtonShaped ScrollButtonUp;
        private RepeatButtonShaped ScrollButtonDown;
        /// <summary>
        /// Hosts MainPanel; MainPanel is moved up inside it by the scroll value, and the holder's
        /// bounds decide which part of the content is on screen.
        /// </summary>
        private PanelSimple MainPanelHolder;

        /// <summary>
        /// Raised after every scroll bar value change, always with EndScroll and the new value in
        /// pixels.
        /// </summary>
        public event ScrollEventHandler ScrollEvent;

        /// <summary>
        /// When false, SetScrollButtons pads MainPanel so the content clears the touch buttons
        /// instead of lying under them.
        /// </summary>
        private bool scrollButtonsOverlap = true;
        /// <summary>
        /// Inset of the holder inside this control; only its Left and Top move the holder, while
        /// Top plus Bottom shrink its height.
        /// </summary>
        private Padding mainPanelHolderPadding = new Padding(0);

        public FlowScrollPanel()
        {
            this.InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.MainPanel.ClientSizeChanged += new EventHandler(this.MainPanel_ClientSizeChanged);
            if (this.DesignMode)
            {
                // Only in design mode does moving MainPanel reparent it onto this control and
                // relayout.
                this.MainPanel.Move += new EventHandler(this.MainPanel_Move);
            }
            this.ScrollBar.ValueChanged += new EventHandler(this.ScrollBar_ValueChanged);
            this.ScrollBar.VisibleChanged += new EventHandler(this.ScrollBar_VisibleChanged);

            this.ScrollButtonUp.BackgroundImageLayout = ImageLayout.Stretch;
            this.ScrollButtonUp.BackgroundImage = IxroRo.Properties.Resources.ScrollButtonBackground;
            this.ScrollButtonUp.BackgroundImageUp = IxroRo.Properties.Resources.doubleStripesUp_Off;
            this.ScrollButtonUp.BackgroundImageDown = IxroRo.Properties.Resources.doubleStripesUp_On;

            this.ScrollButtonDown.BackgroundImageLayout = ImageLayout.Stretch;
            this.ScrollButtonDown.BackgroundImage = IxroRo.Properties.Resources.ScrollButtonBackground;
            this.ScrollButtonDown.BackgroundImageUp = IxroRo.Properties.Resources.doubleStripesDown_Off;
            this.ScrollButtonDown.BackgroundImageDown = IxroRo.Properties.Resources.doubleStripesDown_On;
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Hooks header panels in EndInit, after the initialisation block has added the content
        /// controls; controls added later are not hooked.
        /// </summary>
        public void EndInit()
        {
            if (this.DesignMode)
            {
                this.LayoutControls();
            }
            AddFlowHeaderPanelSizeChangedListener(MainPanel);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public FlowPanel PanelMain
        {
            get
            {
                return this.MainPanel;
            }
            set
            {
                this.MainPanel = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override bool AutoSize
        {
            get
            {
                // Always reports true and has no setter, so the designer cannot turn auto sizing
                // off.
                return true;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Windows.Forms.AutoSizeMode AutoSizeMode
        {
            get
            {
                return System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int ScrollValue
        {
            get
            {
                // In design mode the offset is reported as 0 whatever the scroll bar holds.
                if (!this.DesignMode)
                {
                    return this.ScrollBar.Value;
                }
                else
                {
                    return 0;
                }
            }
        }

        public Color ScrollButtonUpBackColor
        {
            get { return this.ScrollButtonUp.BackColor; }
            set { this.ScrollButtonUp.BackColor = value; }
        }

        public Color ScrollButtonDownBackColor
        {
            get { return this.ScrollButtonDown.BackColor; }
            set { this.ScrollButtonDown.BackColor = value; }
        }

        [DefaultValue(true)]
        public bool ScrollButtonsOverlap
        {
            get { return this.scrollButtonsOverlap; }
            // Takes effect on the next LayoutControls, since the setter does not relayout.
            set { this.scrollButtonsOverlap = value; }
        }

        public Padding ScrollPanelPadding
        {
            get
            {
                return this.mainPanelHolderPadding;
            }
            set
            {
                // Like ScrollButtonsOverlap, this is only read on the next LayoutControls.
                this.mainPanelHolderPadding = value;
            }
        }

        void MainPanel_ClientSizeChanged(object sender, EventArgs e)
        {
            this.LayoutControls();
        }

        /// <summary>
        /// Lays out before calling the base, so SizeChanged subscribers see children already
        /// placed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.LayoutControls();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Left empty so the base layout pass does nothing; child placement comes only from
        /// LayoutControls.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
        }


        /// <summary>
        /// Order matters: MainPanel must finish its own layout before its height decides scroll bar
        /// visibility, and the scroll bar must be settled before the holder width and the buttons,
        /// which depend on it.
        /// </summary>
        public void LayoutControls()
        {
            // Skipped while the UI is initialising; the flag is cleared for the duration of each
            // pass, so a pass left by an exception would block later layouts.
            if (AppMode.InitalizingUI)
                return;
            if (this.doingLayout)
            {
                return;
            }
            this.doingLayout = true;
            // Padding.Size.Height is Top plus Bottom, so a 150 pixel control with 5 pixel top and
            // bottom padding gives a 140 pixel holder, never below 0.
            this.MainPanelHolder.Height = Math.Max(0, this.Height - mainPanelHolderPadding.Size.Height);

            this.MainPanelHolder.Location = new Point(mainPanelHolderPadding.Left, mainPanelHolderPadding.Top);
            this.MainPanel.PerformLayout();
            // The bar shows when the content is taller than the holder, and always in design mode
            // or touch mode.
            this.ScrollBar.Visible = (this.MainPanel.Height > this.MainPanelHolder.Height) || this.DesignMode || AppMode.TouchMode;
            this.SetScrollbar();
            this.MainPanelHolder.Width = this.Width - (this.ScrollBar.Visible ? this.ScrollBar.Width : 0);
            this.SetScrollButtons();
            this.doingLayout = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Leave CTRL+MouseWheel to zooming.
            if((Control.ModifierKeys & Keys.Control) != 0)
            {
                return;
            }

            // A negative delta means the wheel turned toward the user, so the content scrolls down
            // by one SmallChange.
            if (e.Delta < 0)
            {
                this.SetScrollBarValue(this.ScrollBar.Value + this.ScrollBar.SmallChange);
            }
            else
            {
                this.SetScrollBarValue(this.ScrollBar.Value - this.ScrollBar.SmallChange);
            }
            HandledMouseEventArgs handledMouseEventArgs = e as HandledMouseEventArgs;
            if (handledMouseEventArgs != null)
            {
                // Marking the event handled keeps the wheel from also scrolling an enclosing
                // control.
                handledMouseEventArgs.Handled = true;
            }
            base.OnMouseWheel(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Scrolls back to the top before layout recomputes the scroll range for the new font.
            this.ScrollBar.Value = 0;
            this.LayoutControls();
        }

        /// <summary>
        /// Clamps a requested offset so the view never runs past the content. With Maximum 403 and
        /// LargeChange 150, a request of 300 becomes 253 and a request of -5 becomes 0. A hidden
        /// bar always resets to 0.
        /// </summary>
        private void SetScrollBarValue(int value)
        {
            if ((value < 0) || !this.ScrollBar.Visible)
            {
                this.ScrollBar.Value = 0;
            }
            else
            {
                int newValue = Math.Min(value, this.ScrollBar.Maximum - this.ScrollBar.LargeChange);
                newValue = Math.Max(this.ScrollBar.Minimum, newValue);
                newValue = Math.Min(this.ScrollBar.Maximum, newValue);
                this.ScrollBar.Value = newValue;
            }
        }

        private void SetScrollbar()
        {
            if (this.ScrollBar.Visible)
            {
                // Right padding reserves the scroll bar's width.
                this.Padding = new Padding(0, 0, this.ScrollBar.Width, 0);
                // In touch mode the bar gets zero width, so it keeps its range but takes no room.
                this.ScrollBar.Bounds = new Rectangle(this.Width - this.ScrollBar.Width - 1, 0, (AppMode.TouchMode)? 0 : 17, this.Height);
                // With a 150 pixel control, a 400 pixel MainPanel and no top padding, Maximum is
                // 403 and the clamp in SetScrollBarValue caps the value at 253, leaving the
                // content's bottom 3 pixels above the control's bottom.
                this.ScrollBar.Maximum = this.MainPanel.Height + mainPanelHolderPadding.Top + 3;
                this.ScrollBar.LargeChange = this.Height;
                // SmallChange is a tenth of the visible height, for example 15 pixels for a 150
                // pixel control; the mouse wheel steps by it.
                this.ScrollBar.SmallChange = this.ScrollBar.LargeChange / 10;
                if (this.Height > this.MainPanel.Height)
                {
                    this.SetScrollBarValue(0);
                }
                else if (this.Height > (this.MainPanel.Bottom + this.MainPanel.Top))
                {
                    this.SetScrollBarValue(this.MainPanel.Bottom + this.MainPanel.Top);
                }
            }
            else
            {
                this.Padding = new Padding(0);
                this.SetScrollBarValue(0);
            }
        }

        void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // The scroll offset becomes MainPanel's negative Y position inside the holder.
            this.MainPanel.Location = new Point(0, -this.ScrollBar.Value);
            if (AppMode.TouchMode && (this.MainPanel.Height > this.Height)) // Done here rather than in SetScrollButtons, which only runs from LayoutControls and so would leave the buttons' enabled state stale.
            {
                this.ScrollButtonUp.Enabled = (this.ScrollBar.Value > this.ScrollBar.Minimum);
                this.ScrollButtonDown.Enabled = (this.ScrollBar.Value < (this.ScrollBar.Maximum - this.ScrollBar.LargeChange));
            }
            ScrollEventHandler handler = this.ScrollEvent;
            if (handler != null)
            {
                handler(this, new ScrollEventArgs(ScrollEventType.EndScroll, this.ScrollBar.Value));
            }
            // Refresh repaints at once, so the new position shows during a held repeat button.
            this.Refresh();
        }

        void ScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            this.LayoutControls();

        }

        /// <summary>
        /// Recurses through every level, including the children of each FlowHeaderPanel, so nested
        /// header panels are hooked too.
        /// </summary>
        private void AddFlowHeaderPanelSizeChangedListener(Control control)
        {
            foreach (Control control2 in control.Controls)
            {
                if (control2 is FlowHeaderPanel)
                {
                    control2.ClientSizeChanged += new EventHandler(control_ClientSizeChanged);
                }
                AddFlowHeaderPanelSizeChangedListener(control2);
            }
        }

        void control_ClientSizeChanged(object sender, EventArgs e)
        {
            FlowHeaderPanel b = sender as FlowHeaderPanel;

            // Only a panel that is expanding pulls the view; collapsing leaves the scroll position
            // as it is.
            if (b != null && b.IsExpanding)
            {
                Rectangle p = b.RectangleToScreen(b.ClientRectangle);
                Rectangle r = this.RectangleToScreen(this.ClientRectangle);
                if (ScrollBar.Visible && (p.Bottom + 1 > r.Bottom))// put a 1 pixel buffer just so we don't get extremely marginal scrolls
                {
                    // Scrolls just far enough for the panel's bottom to show with 3 pixels to
                    // spare: value 40, panel bottom 520 and view bottom 500 on screen give 63.
                    int scrollAmount = ScrollBar.Value + p.Bottom + 3 - r.Bottom;
                    SetScrollBarValue(scrollAmount);
                }
            }
        }

        void MainPanel_Move(object sender, EventArgs e)
        {
            // Puts MainPanel directly on this control, outside the holder, then relays out.
            this.MainPanel.Parent = this;
            this.LayoutControls();
        }

        public void ScrollUpLargeChange()
        {
            // Steps by a fifth of the visible height, 30 pixels for a 150 pixel control, on each
            // repeat click of the up button.
            this.ScrollBar.Value -= this.ScrollBar.LargeChange / 5;
        }

        public void ScrollDownLargeChange()
        {
            this.ScrollBar.Value += (this.ScrollBar.LargeChange / 5);
        }

        private void SetScrollButtons()
        {
            // Touch buttons appear only in touch mode and only when the content is taller than
            // this control.
            if (AppMode.TouchMode && (this.MainPanel.Height > this.Height))
            {
                int sizeX = 45;
                int sizeY = 33;
                int dentSize = 10;
                Size buttonSize = new Size(sizeX, sizeY);
                // Centred on the holder: a 225 pixel holder puts the 45 pixel buttons at x 90, the
                // up button at the top and the down button 33 pixels above the bottom.
                this.ScrollButtonUp.Bounds = new Rectangle(new Point(MainPanelHolder.Width/2 - sizeX / 2, 0), buttonSize);
                this.ScrollButtonDown.Bounds = new Rectangle(new Point(MainPanelHolder.Width/2 - sizeX / 2, this.Height - sizeY), buttonSize);
                // Outline points leave the edge nearest the control's border straight and shape
                // the two inner corners within dentSize pixels.
                ScrollButtonUp.Path = new GraphicsPath(new Point[] { new Point(0, 0), new Point(0, sizeY - dentSize), new Point(0, sizeY - dentSize / 2), new Point(dentSize / 2, sizeY), new Point(dentSize, sizeY), new Point(sizeX - dentSize, sizeY), new Point(sizeX - dentSize / 2, sizeY), new Point(sizeX, sizeY - dentSize / 2), new Point(sizeX, sizeY - dentSize - dentSize / 2), new Point(sizeX, 0) }, new byte[]{ 0, 1, 3, 3, 3, 1, 3, 3, 3, 129 });
                ScrollButtonDown.Path = new GraphicsPath(new Point[] { new Point(0, sizeY), new Point(0, dentSize), new Point(0, dentSize / 2), new Point(dentSize / 2, 0), new Point(dentSize, 0), new Point(sizeX - dentSize, 0), new Point(sizeX - dentSize / 2,0), new Point(sizeX, dentSize / 2), new Point(sizeX, dentSize + dentSize / 2), new Point(sizeX, sizeY) }, new byte[] { 0, 1, 3, 3, 3, 1, 3, 3, 3, 129 });
                this.ScrollButtonUp.Visible = true;
                this.ScrollButtonDown.Visible = true;

                // Same enabled rules as ScrollBar_ValueChanged: up needs room above, down needs an
                // offset below Maximum minus LargeChange.
                this.ScrollButtonUp.Enabled = (this.ScrollBar.Value > this.ScrollBar.Minimum);
                this.ScrollButtonDown.Enabled = (this.ScrollBar.Value < (this.ScrollBar.Maximum - this.ScrollBar.LargeChange));
                // Added and raised on top so they sit over the holder; the else branch removes
                // them from the control entirely.
                this.Controls.Add(this.ScrollButtonUp);
                this.Controls.Add(this.ScrollButtonDown);
                this.ScrollButtonUp.BringToFront();
                this.ScrollButtonDown.BringToFront();
            }
            else
            {
                this.ScrollButtonUp.Visible = false;
                this.ScrollButtonDown.Visible = false;
                this.Controls.Remove(this.ScrollButtonUp);
                this.Controls.Remove(this.ScrollButtonDown);
                
            }
            // Without overlap and with 33 pixel buttons and a 5 pixel top and bottom padding,
            // MainPanel gets 28 pixels of top padding and 32 of bottom padding.
            if (!scrollButtonsOverlap && this.ScrollButtonUp.Visible)
            {
                //add 1 for sides, add buttonsize for top and bottom, but subrtact mainpanelholder padding.
                this.MainPanel.Padding = new Padding(1, this.ScrollButtonUp.Height - this.mainPanelHolderPadding.Top, 1, this.ScrollButtonDown.Height - this.mainPanelHolderPadding.Bottom + 4);
            }
            else
            {
                this.MainPanel.Padding = new Padding(1);
            }
        }

        private void ScrollButtonUp_RepeatClickEvent(object sender, RepeatClickEventArgs e)
        {
            ScrollUpLargeChange();
        }

        private void ScrollButtonDown_RepeatClickEvent(object sender, RepeatClickEventArgs e)
        {
            ScrollDownLargeChange();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds MainPanel nested in MainPanelHolder, the scroll bar on the right and both touch
        /// buttons hidden, and wires the buttons' repeat clicks to the scroll methods.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainPanelHolder = new IxroRo.PanelSimple();
            this.MainPanel = new IxroRo.FlowPanel();
            this.ScrollBar = new IxroRo.ScrollBarSimple();
            this.ScrollButtonUp = new IxroRo.RepeatButtonShaped();
            this.ScrollButtonDown = new IxroRo.RepeatButtonShaped();
            this.MainPanelHolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // MainPanelHolder
            // 
            this.MainPanelHolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainPanelHolder.Controls.Add(this.MainPanel);
            this.MainPanelHolder.Location = new System.Drawing.Point(0, 0);
            this.MainPanelHolder.Margin = new System.Windows.Forms.Padding(0);
            this.MainPanelHolder.Name = "MainPanelHolder";
            this.MainPanelHolder.Size = new System.Drawing.Size(225, 148);
            this.MainPanelHolder.TabIndex = 0;
            // 
            // MainPanel
            // 
            this.MainPanel.BorderColor = System.Drawing.Color.Black;
            this.MainPanel.BorderThickness = 0;
            this.MainPanel.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Padding = new System.Windows.Forms.Padding(1);
            this.MainPanel.RoundedRectRadiusLower = 0;
            this.MainPanel.RoundedRectRadiusUpper = 0;
            this.MainPanel.Size = new System.Drawing.Size(225, 80);
            this.MainPanel.TabIndex = 0;
            // 
            // ScrollBar
            // 
            this.ScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ScrollBar.BackColor = System.Drawing.SystemColors.Control;
            this.ScrollBar.LargeChange = 10;
            this.ScrollBar.Location = new System.Drawing.Point(225, 0);
            this.ScrollBar.Maximum = 100;
            this.ScrollBar.Minimum = 0;
            this.ScrollBar.Name = "ScrollBar";
            this.ScrollBar.Size = new System.Drawing.Size(17, 148);
            this.ScrollBar.SmallChange = 1;
            this.ScrollBar.TabIndex = 1;
            this.ScrollBar.Value = 0;
            // 
            // ScrollButtonUp
            // 
            this.ScrollButtonUp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.ScrollButtonUp.Location = new System.Drawing.Point(4, 4);
            this.ScrollButtonUp.Name = "ScrollButtonUp";
            this.ScrollButtonUp.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.ScrollButtonUp.Size = new System.Drawing.Size(209, 23);
            this.ScrollButtonUp.TabIndex = 0;
            this.ScrollButtonUp.Tag = "Top";
            this.ScrollButtonUp.Visible = false;
            this.ScrollButtonUp.RepeatClickEvent += new IxroRo.RepeatButtonShaped.RepeatClickDelgate(this.ScrollButtonUp_RepeatClickEvent);
            // 
            // ScrollButtonDown
            // 
            this.ScrollButtonDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.ScrollButtonDown.Location = new System.Drawing.Point(4, 33);
            this.ScrollButtonDown.Name = "ScrollButtonDown";
            this.ScrollButtonDown.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.ScrollButtonDown.Size = new System.Drawing.Size(209, 23);
            this.ScrollButtonDown.TabIndex = 1;
            this.ScrollButtonDown.Tag = "Top";
            this.ScrollButtonDown.Visible = false;
            this.ScrollButtonDown.RepeatClickEvent += new IxroRo.RepeatButtonShaped.RepeatClickDelgate(this.ScrollButtonDown_RepeatClickEvent);
            // 
            // FlowScrollPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainPanelHolder);
            this.Controls.Add(this.ScrollBar);
            this.Controls.Add(this.ScrollButtonUp);
            this.Controls.Add(this.ScrollButtonDown);
            this.Name = "FlowScrollPanel";
            this.Size = new System.Drawing.Size(242, 148);
            this.MainPanelHolder.ResumeLayout(false);
            this.MainPanelHolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainPanel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
