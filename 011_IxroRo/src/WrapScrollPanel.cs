/*
 * Hosts a WrapPanel inside a holder panel and scrolls it vertically by moving the panel to a
 * negative top offset equal to the scroll bar's value. LayoutControls is the central pass. Resize,
 * font, scroll bar visibility and the wrap panel's client size changes all lead to it. It sizes
 * the holder, decides whether the bar shows, sets the bar's range, then places the touch-mode
 * buttons. The mouse wheel, the repeat buttons and expanding FlowHeaderPanel descendants all
 * change the scroll bar's value, and ScrollBar_ValueChanged turns each change into a move of the
 * panel plus a ScrollEvent. While AppMode.InitalizingUI is set, LayoutControls does nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxroRo {
	public class WrapScrollPanel : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize {
		#region Designer stuff

		private WrapPanel MainPanel;
		private ScrollBarSimple ScrollBar;
		private RepeatButtonShaped ScrollButtonUp;
		private RepeatButtonShaped ScrollButtonDown;
		private PanelSimple MainPanelHolder;

		#endregion

		#region Designer stuff

		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		private void InitializeComponent() {
			this.MainPanelHolder = new IxroRo.PanelSimple();
			this.MainPanel = new IxroRo.WrapPanel();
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
			this.MainPanel.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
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
		#endregion

		public event System.Windows.Forms.ScrollEventHandler ScrollEvent;

		/// <summary>
		/// When false, SetScrollButtons pads the wrap panel so content clears the touch buttons
		/// instead of sitting under them.
		/// </summary>
		private bool scrollButtonsOverlap = true;

		#region Constructor

		public WrapScrollPanel() {
			InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// The wrap panel's client size changes whenever it reflows, and each change reruns
			// LayoutControls to update the scroll range.
			this.MainPanel.ClientSizeChanged += new EventHandler(MainPanel_ClientSizeChanged);
			
			if (this.DesignMode) {
				this.MainPanel.Move += new System.EventHandler(MainPanel_Move);
			}			
		
			this.ScrollBar.ValueChanged += new System.EventHandler(ScrollBar_ValueChanged);
			this.ScrollBar.VisibleChanged += new System.EventHandler(ScrollBar_VisibleChanged);

			ScrollButtonUp.BackgroundImageLayout = ImageLayout.Stretch;
			ScrollButtonUp.BackgroundImage = IxroRo.Properties.Resources.ScrollButtonBackground;
			ScrollButtonUp.BackgroundImageUp = IxroRo.Properties.Resources.doubleStripesUp_Off;
			ScrollButtonUp.BackgroundImageDown = IxroRo.Properties.Resources.doubleStripesUp_On;
			ScrollButtonDown.BackgroundImageLayout = ImageLayout.Stretch;
			ScrollButtonDown.BackgroundImage = IxroRo.Properties.Resources.ScrollButtonBackground;
			ScrollButtonDown.BackgroundImageUp = IxroRo.Properties.Resources.doubleStripesDown_Off;
			ScrollButtonDown.BackgroundImageDown = IxroRo.Properties.Resources.doubleStripesDown_On;
		}

		#endregion

		#region ISupportInitialize Members

		public void BeginInit() {
		}

		/// <summary>
		/// Header listeners are attached only here, across the whole tree under MainPanel; header
		/// panels added later are not hooked by this class.
		/// </summary>
		public void EndInit() {
			if (this.DesignMode) {
				LayoutControls();
			}
			AddFlowHeaderPanelSizeChangedListener(MainPanel);
		}

		#endregion

		#region Public Methods

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WrapPanel PanelMain {
			get { return this.MainPanel; }
			set { this.MainPanel = value; }
		}

		/// <summary>
		/// Reads always return true, whatever was assigned.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize {
			get {
				return true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AutoSizeMode AutoSizeMode {
			get {
				return AutoSizeMode.GrowAndShrink;
			}
		}

		/// <summary>
		/// Returns 0 in design mode; otherwise it returns the number of pixels by which the wrap
		/// panel is shifted up.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollValue {
			get {
				if (!DesignMode) {
					return ScrollBar.Value;
				}
				return 0;
			}
		}
		
		public Color ScrollButtonUpBackColor {
			set { this.ScrollButtonUp.BackColor = value; }
			get { return this.ScrollButtonUp.BackColor; }
		}
		public Color ScrollButtonDownBackColor {
			set { this.ScrollButtonDown.BackColor = value; }
			get { return this.ScrollButtonDown.BackColor; }
		}

		[DefaultValue(true)]
		public bool ScrollButtonsOverlap {
			set { scrollButtonsOverlap = value; }
			get { return scrollButtonsOverlap; }
		}

		/// <summary>
		/// Inset of the holder panel: Top and Left position it, the vertical total shrinks its
		/// height, and Top also feeds the scroll range.
		/// </summary>
		private Padding mainPanelHolderPadding = new Padding(0);
		public Padding ScrollPanelPadding {
			set { mainPanelHolderPadding = value; }
			get { return mainPanelHolderPadding; }
		}

		#endregion
		#region Layout events

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// Reflowing the wrap panel here changes its client size, which in turn triggers
			// LayoutControls through MainPanel_ClientSizeChanged.
			PanelMain.PerformLayout();
		}

		private void MainPanel_ClientSizeChanged(object sender, EventArgs e) {
			LayoutControls();
		}

		protected override void OnSizeChanged(EventArgs e) {
			LayoutControls();
			base.OnSizeChanged(e);
		}
		/// <summary>
		/// Left empty so the base layout never positions children; LayoutControls sets all bounds
		/// by hand.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e) {
		}

		/// <summary>
		/// Reentrancy guard: setting ScrollBar.Visible raises VisibleChanged, and resizing panels
		/// raises ClientSizeChanged; both call back into LayoutControls.
		/// </summary>
		private bool doingLayout;
        public void LayoutControls()
        {
            if (AppMode.InitalizingUI)
            {
                return;
            }
			if (doingLayout) {
				return;
			}
			doingLayout = true;
			MainPanelHolder.Height =  Math.Max(0, this.Height - mainPanelHolderPadding.Size.Height);
			MainPanelHolder.Location = new Point(mainPanelHolderPadding.Left, mainPanelHolderPadding.Top);

			// The wrap panel must reflow first so its Height is current before it is compared with
			// the holder's height.
			MainPanel.PerformLayout();
			// In touch mode or in the designer, the bar always counts as visible, even when the
			// content fits.
			ScrollBar.Visible = (MainPanel.Height > MainPanelHolder.Height) || this.DesignMode || AppMode.TouchMode;			
			SetScrollbar();
			// Set after SetScrollbar because the bar's width comes from that call; in touch mode
			// that width is 0, so the holder takes the full width.
			MainPanelHolder.Width = this.Width - (ScrollBar.Visible ? ScrollBar.Width : 0);	
			SetScrollButtons();
			doingLayout = false;
		}

		protected override void OnMouseWheel(MouseEventArgs e) {
			// With Control held, nothing scrolls and the event is not passed on.
			if ((ModifierKeys & Keys.Control) != Keys.None) return;
			// Wheel down (negative delta) moves the content up by one SmallChange, which is a
			// tenth of the control height; for a 148-pixel control that is 14 pixels.
			if (e.Delta < 0) {
				SetScrollBarValue(ScrollBar.Value + ScrollBar.SmallChange);
			} else {
				SetScrollBarValue(ScrollBar.Value - ScrollBar.SmallChange);
			}
			HandledMouseEventArgs handledMouseEventArgs = e as HandledMouseEventArgs;
			handledMouseEventArgs.Handled = true;
			base.OnMouseWheel(handledMouseEventArgs);
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			// Reset to the top before relayout, because a new font changes the wrap panel's height
			// and the old offset may no longer fit.
			this.ScrollBar.Value = 0;
			LayoutControls();
		}

		/// <summary>
		/// Clamps into Minimum through Maximum - LargeChange so the last page ends at the content
		/// bottom; negative input or a hidden bar resets the value to 0. Example: Maximum 503,
		/// LargeChange 148 and a request of 400 give 355.
		/// </summary>
		private void SetScrollBarValue(int value) {
			if (value < 0 || !ScrollBar.Visible) {
				ScrollBar.Value = 0;
				return;
			}
			int scrollValue = Math.Min(value, this.ScrollBar.Maximum - this.ScrollBar.LargeChange);
			scrollValue = Math.Max(this.ScrollBar.Minimum, scrollValue);
			scrollValue = Math.Min(this.ScrollBar.Maximum, scrollValue);
			ScrollBar.Value = scrollValue;
		}

		private void SetScrollbar() {
			if (ScrollBar.Visible) {
				// Right padding reserves the bar's width on this control.
				this.Padding = new Padding(0, 0, ScrollBar.Width, 0);
				// Placed 1 pixel in from the right edge; in touch mode it gets zero width and only
				// holds the scroll state.
				ScrollBar.Bounds = new Rectangle(this.Width - ScrollBar.Width - 1, 0,
					AppMode.TouchMode ? 0 : 17, this.Height);		
				// The range covers the wrap panel's height plus the holder's top inset and 3
				// pixels, and one page equals this control's height.
				ScrollBar.Maximum = MainPanel.Height + mainPanelHolderPadding.Top + 3;
				ScrollBar.LargeChange = this.Height;
				ScrollBar.SmallChange = ScrollBar.LargeChange / 10;
				// When the content is shorter than the control, scroll to the top. Otherwise,
				// since MainPanel.Top is -Value, Bottom + Top equals the panel height minus twice
				// the value: height 500 and value 200 give 100, and a 148-pixel control then sets
				// the value to 100.
				if (this.Height > MainPanel.Height) {
					SetScrollBarValue(0);
				} else if (this.Height > MainPanel.Bottom + MainPanel.Top){
					SetScrollBarValue(MainPanel.Bottom + MainPanel.Top);
				}
			} else {
				Padding = new Padding(0);
				SetScrollBarValue(0);
			}
		}

		#endregion
		#region Button events

		private void ScrollBar_ValueChanged(object sender, EventArgs e) {
			
			// A negative top shifts the panel up inside the holder, which clips it; a value of 0
			// shows the top.
			MainPanel.Location = new Point(0, -ScrollBar.Value);

			// Touch buttons are disabled at either end of the range, using the same Maximum -
			// LargeChange limit as SetScrollBarValue.
			if (AppMode.TouchMode && (MainPanel.Height > this.Height)){
				ScrollButtonUp.Enabled = ScrollBar.Value > ScrollBar.Minimum;
				ScrollButtonDown.Enabled = ScrollBar.Value < (ScrollBar.Maximum - ScrollBar.LargeChange);
			}

			// Every value change is reported as EndScroll with the new value.
			ScrollEventHandler handle = this.ScrollEvent;
			if (handle != null) {
				handle(this, new ScrollEventArgs(ScrollEventType.EndScroll, ScrollBar.Value));
			}
		}

		private void ScrollBar_VisibleChanged(object sender, EventArgs e) {
			LayoutControls();
		}

		#endregion
	    #region Header panel events

		/// <summary>
		/// Walks the whole subtree depth-first and hooks each FlowHeaderPanel at any depth.
		/// </summary>
		private void AddFlowHeaderPanelSizeChangedListener(Control control) {
			foreach (Control c in control.Controls) {
				if (c is FlowHeaderPanel) {
					c.ClientSizeChanged += new EventHandler(control_ClientSizeChanged);
				}
				AddFlowHeaderPanelSizeChangedListener(c);
			}
		}

		void control_ClientSizeChanged(object sender, EventArgs e) {
			FlowHeaderPanel c = sender as FlowHeaderPanel;
			// Only an expanding header is considered; collapsing does not scroll.
			if (c != null && c.IsExpanding) {
				Rectangle hRect = c.RectangleToScreen(c.ClientRectangle);
				Rectangle sRect = this.RectangleToScreen(this.ClientRectangle);
				// Compared in screen coordinates because the header can be nested at any depth. If
				// its bottom passes this control's bottom, scroll by the overshoot plus 3: value
				// 50, header bottom 620 and control bottom 600 give 73.
				if (ScrollBar.Visible && hRect.Bottom + 1 > sRect.Bottom) {
					int newScvalue = ScrollBar.Value + hRect.Bottom + 3 - sRect.Bottom;
					SetScrollBarValue(newScvalue);
				}
			}
		}

		#endregion
		#region Show Methods

		private void MainPanel_Move(object sender, EventArgs e) {
			// Hooked only in design mode; moving the panel reparents it to this control and relays
			// out.
			MainPanel.Parent = this;
			LayoutControls();
		}

		#endregion
		#region Up and Down

		public void ScrollUpLargeChange() {
			// Steps by a fifth of LargeChange, that is of the control height: 29 pixels for 148.
			// The value is assigned directly, without going through SetScrollBarValue.
			ScrollBar.Value -= (ScrollBar.LargeChange / 5);
		}

		public void ScrollDownLargeChange() {
			ScrollBar.Value += (ScrollBar.LargeChange / 5);
		}

		private void SetScrollButtons() {
			// Buttons appear only in touch mode when the content is taller than the control; they
			// are 45 by 33, centered over the holder at the top and bottom edges.
			if (AppMode.TouchMode && (MainPanel.Height > this.Height)) {
				int buttonWidth = 45;
				int buttonHeight = 33;
				int cornerRadius = 10;

				Size buttonSize = new Size(buttonWidth, buttonHeight);
				ScrollButtonUp.Bounds = new Rectangle(new Point( MainPanelHolder.Width / 2 - (buttonWidth / 2), 0 ),  buttonSize );
				ScrollButtonDown.Bounds = new Rectangle(new Point(MainPanelHolder.Width / 2 - (buttonWidth / 2), this.Height - buttonHeight), buttonSize);

				// Point types follow PathPointType: 0 starts the figure, 1 is a line, each run of
				// three 3s is a Bezier curve forming a corner of radius 10, and 129 is a line that
				// closes the figure. The up button rounds its two bottom corners.
				ScrollButtonUp.Path = new System.Drawing.Drawing2D.GraphicsPath(
					new Point[] {
						new Point( 0, 0 ),
						new Point(0, buttonHeight-cornerRadius),
						new Point(0, buttonHeight-cornerRadius/2),
						new Point(cornerRadius/2,buttonHeight),
						new Point(cornerRadius, buttonHeight),
						new Point(buttonWidth-cornerRadius,buttonHeight),
						new Point(buttonWidth-cornerRadius/2,buttonHeight),
						new Point(buttonWidth, buttonHeight-cornerRadius/2),
						new Point(buttonWidth, buttonHeight-cornerRadius-cornerRadius/2),
						new Point(buttonWidth, 0)
					},
					new byte[] {0,1,3,3,3,1,3,3,3,129});

				// Mirror image of the up button: the down button rounds its two top corners.
				ScrollButtonDown.Path = new System.Drawing.Drawing2D.GraphicsPath(
					new Point[] {
						new Point( 0, buttonHeight),
						new Point(0, cornerRadius),
						new Point(0, cornerRadius/2),
						new Point(cornerRadius/2, 0),
						new Point(cornerRadius, 0),
						new Point(buttonWidth-cornerRadius,0),
						new Point(buttonWidth-cornerRadius/2,0),
						new Point(buttonWidth, cornerRadius/2),
						new Point(buttonWidth, cornerRadius+cornerRadius/2),
						new Point(buttonWidth, buttonHeight)
					},
					new byte[] {0,1,3,3,3,1,3,3,3,129});

				ScrollButtonUp.Visible = true;
				ScrollButtonDown.Visible = true;
				ScrollButtonUp.Enabled = ScrollBar.Value > ScrollBar.Minimum;
				ScrollButtonDown.Enabled = ScrollBar.Value < (ScrollBar.Maximum - ScrollBar.LargeChange);
				// Added and brought to the front so they draw over the holder; they are removed
				// again when not needed.
				this.Controls.Add(ScrollButtonUp);
				this.Controls.Add(ScrollButtonDown);	
				ScrollButtonUp.BringToFront();
				ScrollButtonDown.BringToFront();
			} else {
				ScrollButtonUp.Visible = false;
				ScrollButtonDown.Visible = false;
				this.Controls.Remove(ScrollButtonUp);
				this.Controls.Remove(ScrollButtonDown);	
			}

			// Without overlap, the wrap panel's top and bottom padding make room for the buttons,
			// minus the holder's own insets, plus 4 pixels at the bottom.
			if (!scrollButtonsOverlap && ScrollButtonUp.Visible) {
				MainPanel.Padding = new Padding(
					1,
					this.ScrollButtonUp.Height - mainPanelHolderPadding.Top, 
					1,
					this.ScrollButtonDown.Height - mainPanelHolderPadding.Bottom + 4);
			} else {
				MainPanel.Padding = new Padding(1);
			}

		}

		private void ScrollButtonUp_RepeatClickEvent(object sender, RepeatClickEventArgs e) {
			ScrollUpLargeChange();
		}

		private void ScrollButtonDown_RepeatClickEvent(object sender, RepeatClickEventArgs e) {
			ScrollDownLargeChange();
		}

		#endregion

	}
}
