/*
 * A collapsible panel: a header FlowPanel holding an expand button and a text label sits over a
 * main FlowPanel, and the control animates its own Height between the header height and maxHeight.
 * Clicks on the button, header or label, Enter on the label, and the Expand, Collapse and
 * PanelStateSwap methods all go through ExpandButton_Click. That handler sets panelState to
 * Expanding or Collapsing, raises the matching event and starts sizeTimer. Each tick then moves
 * Height by panelStep until the limit is reached, sets the final state and raises Expanded or
 * Collapsed. LayoutControls places the children and recomputes headerHeight and maxHeight, while
 * SetAppearanceValues pushes appearance settings onto the child panels.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxroRo
{
	/// <summary>
	/// Summary description for FlowHeaderPanel.
	/// </summary>
	[Designer(typeof(FlowHeaderPanelDesigner))]
	public class FlowHeaderPanel : UserControl, ISupportInitialize
	{
		/// <summary>
		/// Expanding and Collapsing are the states held while sizeTimer is animating; Expanded and
		/// Collapsed are the resting states.
		/// </summary>
		public enum PanelState
		{
			Expanded,
			Expanding,
			Collapsed,
			Collapsing
		}

		public event EventHandler<ExpandEventArgs> Expanding;
		public event EventHandler<ExpandEventArgs> Expanded;
		public event EventHandler<CollapseEventArgs> Collapsing;
		public event EventHandler<CollapseEventArgs> Collapsed;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Source of colours, sizes and margins; its PropertyChanged is hooked in the constructor
		/// and re-hooked by the Appearance setter so changes reapply through SetAppearanceValues.
		/// </summary>
		protected FlowPanelAppearance appearance = new FlowPanelAppearance();
		protected FlowHeaderPanel.PanelState panelState = FlowHeaderPanel.PanelState.Collapsed;
		protected FlowPanel HeaderPanel;
		protected FlowPanel MainPanel;
		protected HeaderTextControl HeaderLabel;
		protected FlowPanelExpandButton ButtonExpand;
		/// <summary>
		/// Drives the expand/collapse animation, one height step every 75 ms once the constructor
		/// sets Interval.
		/// </summary>
		private Timer sizeTimer = new Timer();
		/// <summary>
		/// Target height when expanded, recomputed at the end of LayoutControls as MainPanel.Height
		/// + HeaderPanel.Height - 1, e.g. 80 + 20 - 1 = 99.
		/// </summary>
		private int maxHeight = 100;
		/// <summary>
		/// Pixels added or removed per timer tick; recalculated on every toggle in
		/// ExpandButton_Click.
		/// </summary>
		private int panelStep = 40;
		private int headerHeight = 20;
		private bool collapseAllOtherPanels = true;
		private bool headerOnly;
		/// <summary>
		/// Re-entry guard for LayoutControls, since setting child bounds inside it can raise size
		/// events that call it again.
		/// </summary>
		private bool doingLayout;

		public FlowHeaderPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			appearance.PropertyChanged += new EventHandler(Appearance_PropertyChanged);
			HeaderLabel.KeyPress += new KeyPressEventHandler(HeaderLabel_KeyPress);
			// The label and the header surface toggle the panel exactly as the expand button does.
			HeaderLabel.Click += new EventHandler(ExpandButton_Click);
			HeaderPanel.Click += new EventHandler(ExpandButton_Click);
			MainPanel.ClientSizeChanged += new EventHandler(MainPanel_ClientSizeChanged);
			if (this.DesignMode)
			{
				HeaderPanel.Move += new EventHandler(HeaderPanel_Move);
				MainPanel.Move += new EventHandler(MainPanel_Move);
			}
			sizeTimer.Tick += new EventHandler(sizeTimer_Tick);
			sizeTimer.Interval = 75;
			// The panel starts collapsed, so the main area is disabled until an expand begins.
			MainPanel.Enabled = false;
		}

		#region ISupportInitialize

		public void BeginInit()
		{
		}

		/// <summary>
		/// Runs after designer initialisation: applies appearance, computes headerHeight and
		/// shrinks the control to it, so every panel starts collapsed.
		/// </summary>
		public void EndInit()
		{
			SetAppearanceValues();
			Size headerLabelSize = TextRenderer.MeasureText(HeaderLabel.Text, HeaderLabel.Font);
			// headerHeight is the configured HeaderHeight plus any text height above 13 px, e.g.
			// 20 + (16 - 13) = 23 for a taller font.
			headerHeight = appearance.HeaderHeight + Math.Max(0, headerLabelSize.Height - 13);

			this.Height = headerHeight;
			if (this.DesignMode)
			{
				LayoutControls();
			}
		}

		#endregion

		#region Public Properties

		public FlowPanelAppearance Appearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// The old appearance is unhooked before the swap so it no longer drives this
				// control.
				if (appearance != null)
				{
					appearance.PropertyChanged -= new EventHandler(Appearance_PropertyChanged);
				}
				appearance = value;
				if (appearance != null)
				{
					appearance.PropertyChanged += new EventHandler(Appearance_PropertyChanged);
				}
				SetAppearanceValues();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public FlowPanel PanelHeader
		{
			get
			{
				return HeaderPanel;
			}
			set
			{
				HeaderPanel = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public FlowPanel PanelMain
		{
			get
			{
				return MainPanel;
			}
			set
			{
				MainPanel = value;
			}
		}

		[Browsable(true)]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return HeaderLabel.Text;
			}
			set
			{
				HeaderLabel.Text = value;
			}
		}
			
		
		/// <summary>
		/// Always reports true and has no setter; the control's size comes from GetPreferredSize
		/// and the animation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get
			{
				return true;
			}
		}
				
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AutoSizeMode AutoSizeMode
		{
			get
			{
				return AutoSizeMode.GrowAndShrink;
			}
		}

		[DefaultValue(true)]
		public bool CollapseAllOtherPanels
		{
			get
			{
				return collapseAllOtherPanels;
			}
			set
			{
				collapseAllOtherPanels = value;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return (panelState == PanelState.Expanded);
			}
		}

		public bool IsExpanding
		{
			get
			{
				return (panelState == PanelState.Expanding);
			}
		}

		public bool IsCollapsed
		{
			get
			{
				return (panelState == PanelState.Collapsed);
			}
		}

		public bool IsCollapsing
		{
			get
			{
				return (panelState == PanelState.Collapsing);
			}
		}

		public void Expand()
		{
			// ExpandButton_Click toggles, so the guard makes Expand a no-op when already expanded
			// or expanding.
			if (panelState != PanelState.Expanded && panelState != PanelState.Expanding)
			{
				ExpandButton_Click(null, null);
			}
		}

		public void Collapse()
		{
			if (panelState != PanelState.Collapsed && panelState != PanelState.Collapsing)
			{
				ExpandButton_Click(null, null);
			}
		}

		/// <summary>
		/// Skips the animation. Layout runs before setting Height so maxHeight is current, and
		/// again afterwards to place children at the new size. Only Expanded is raised, not
		/// Expanding.
		/// </summary>
		public void InstantExpand()
		{
			sizeTimer.Stop();
			HeaderLabel.Focus();
			panelState = PanelState.Expanded;
			LayoutControls();
			this.Height = maxHeight;
			ButtonExpand.ButtonState = ExpandButtonState.Expanded;
			MainPanel.Enabled = true;
			LayoutControls();
			if (Expanded != null)
			{
				Expanded(this, new ExpandEventArgs());
			}
		}

		/// <summary>
		/// Jumps straight to header height; only Collapsed is raised, not Collapsing.
		/// </summary>
		public void InstantCollapse()
		{
			sizeTimer.Stop();
			HeaderLabel.Focus();
			panelState = PanelState.Collapsed;
			this.Height = headerHeight;
			MainPanel.Enabled = false;
			ButtonExpand.ButtonState = ExpandButtonState.Collapsed;
			LayoutControls();
			if (Collapsed != null)
			{
				Collapsed(this, new CollapseEventArgs());
			}
		}

		public void PanelStateSwap()
		{	 
			ExpandButton_Click(null, null);
		}

		/// <summary>
		/// When set, the button and main panel are hidden and ExpandButton_Click returns early, so
		/// the panel can no longer toggle; Height itself is not changed here.
		/// </summary>
		public bool HeaderOnly
		{
			get
			{
				return headerOnly;
			}
			set
			{
				headerOnly = value;
				ButtonExpand.Visible = !headerOnly;
				MainPanel.Visible = !headerOnly;
			}
		}

		/// <summary>
		/// Walks the whole control tree under parent recursively and instantly collapses every open
		/// FlowHeaderPanel other than panel, except those containing panel, so its own ancestors
		/// stay open.
		/// </summary>
		public void CollpaseAllButThis(Control parent, FlowHeaderPanel panel)
		{
			foreach (Control c in parent.Controls)
			{
				FlowHeaderPanel fhp = c as FlowHeaderPanel;
				if (fhp != null)
				{
					if (!fhp.IsCollapsed && !fhp.Equals(panel))
					{
						if (!fhp.Contains(panel))
						{
							fhp.InstantCollapse();
						}
					}
				}

				CollpaseAllButThis(c, panel);
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Toggles direction. An Expanding panel switches to Collapsing from its current height,
		/// and vice versa. Focus moves to the label so Enter can toggle again.
		/// </summary>
		private void ExpandButton_Click(object sender, EventArgs e)
		{
			if (this.DesignMode)
			{
				LayoutControls();
			}

			if (headerOnly)
				return;

			sizeTimer.Stop();

			HeaderLabel.Focus();
			
			if (panelState == PanelState.Expanded || panelState == PanelState.Expanding)
			{
				panelState = PanelState.Collapsing;
				if (Collapsing != null)
				{
					Collapsing(this, new CollapseEventArgs());
				}
			}
			else if (panelState == PanelState.Collapsed || panelState == PanelState.Collapsing)
			{
				panelState = PanelState.Expanding;
				if (Expanding != null)
				{
					Expanding(this, new ExpandEventArgs());
				}
				// The main area is enabled at the start of an expand but disabled only when a
				// collapse finishes.
				MainPanel.Enabled = true;
			}
			if (this.DesignMode)
			{
				panelStep = maxHeight;
			}
			else
			{
				// Step = maxHeight divided by the number of ticks in PanelExpandCollapseTime, with
				// a floor of 40, e.g. 400 / (300 / 75) = 100 px; in design mode one tick covers
				// the full height.
				panelStep = Math.Max(40, maxHeight / (appearance.PanelExpandCollapseTime / sizeTimer.Interval));
			}

			sizeTimer.Start();
		}

		/// <summary>
		/// The timer is stopped first and restarted only while the target is not reached, so a
		/// toggle between ticks simply changes direction. Example: Height 20, maxHeight 99 and step
		/// 40 give 60, then 99 after clamping, then Expanded.
		/// </summary>
		private void sizeTimer_Tick(object sender, EventArgs e)
		{	
			sizeTimer.Stop();

			if (panelState == PanelState.Expanding)
			{
				if (this.Height < maxHeight)
				{
					this.Height = Math.Min(this.Height + panelStep, maxHeight);
				}

				if (this.Height >= maxHeight)
				{
					panelState = PanelState.Expanded;
					ButtonExpand.ButtonState = ExpandButtonState.Expanded;
					if (Expanded != null)
					{
						Expanded(this, new ExpandEventArgs());
					}
				}
				else
				{
					sizeTimer.Start();
				}

			}
			else if (panelState == PanelState.Collapsing)
			{
				// Collapse stops at HeaderPanel.Height, which LayoutControls keeps equal to
				// headerHeight.
				if (this.Height > HeaderPanel.Height)
				{
					this.Height = Math.Max(this.Height - panelStep, HeaderPanel.Height);
				}

				if (this.Height <= HeaderPanel.Height)
				{
					panelState = PanelState.Collapsed;
					MainPanel.Enabled = false;
					ButtonExpand.ButtonState = ExpandButtonState.Collapsed;
					if (Collapsed != null)
					{
						Collapsed(this, new CollapseEventArgs());
					}
				}
				else
				{
					sizeTimer.Start();
				}
			}
		}

		private void Appearance_PropertyChanged(object sender, EventArgs e)
		{
			SetAppearanceValues();
		}

		/// <summary>
		/// When the main area changes size, layout is redone; an expanded panel snaps to the new
		/// maxHeight.
		/// </summary>
		private void MainPanel_ClientSizeChanged(object sender, EventArgs e)
		{
			LayoutControls();
			if (panelState == PanelState.Expanded)
			{
				this.Height = maxHeight;
			}
		}

		#endregion

		#region Overridden Methods

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			HeaderPanel.Padding = new Padding(1);
		}

		/// <summary>
		/// Children are laid out before base handling, so SizeChanged subscribers see them already
		/// positioned.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			LayoutControls();
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Left empty so no default layout runs; all positioning is done by LayoutControls.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
		}

		/// <summary>
		/// While animating, the current size is returned so auto-sizing parents do not fight the
		/// timer.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			if (panelState == PanelState.Expanded)
			{
				return new Size(this.Width, maxHeight);
			}
			else if (panelState == PanelState.Collapsed)
			{
				return new Size(this.Width, headerHeight);
			}
			return this.Size;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Does nothing while AppMode.InitalizingUI is set. The main panel is placed at
		/// headerHeight - 1 so its top border overlaps the header's bottom border.
		/// </summary>
		public void LayoutControls()
		{
			if (AppMode.InitalizingUI)
			{ return; }

			if (doingLayout)
				return;

			doingLayout = true;
			Size headerLabelSize = TextRenderer.MeasureText(HeaderLabel.Text, HeaderLabel.Font);
			headerHeight = appearance.HeaderHeight + Math.Max(0, headerLabelSize.Height - 13);

			HeaderPanel.Bounds = new Rectangle(0, 0, this.Width, headerHeight);
			if (!headerOnly)
			{
				MainPanel.Bounds = new Rectangle(0, headerHeight - 1, this.Width, MainPanel.Height);
			}

			if (appearance.ButtonAlignment == Alignment.Left)
			{
				// Vertically centred with integer division, e.g. (20 - 9) / 2 = 5.
				ButtonExpand.Location = new Point(appearance.ButtonMargin.Left, (headerHeight - ButtonExpand.Size.Height) / 2);
				HeaderLabel.Location = new Point(ButtonExpand.Location.X + ButtonExpand.Size.Width + appearance.ButtonMargin.Right + appearance.HeaderMargin.Left, (headerHeight - headerLabelSize.Height) / 2);
			}
			else
			{
				ButtonExpand.Location = new Point(this.Width - ButtonExpand.Size.Width - appearance.ButtonMargin.Right, (headerHeight - ButtonExpand.Size.Height) / 2);
				HeaderLabel.Location = new Point(appearance.HeaderMargin.Left, (headerHeight - headerLabelSize.Height) / 2);
			}

			// Other header children are stretched to the header's inner height. They are
			// top-aligned to the padding when taller than the label, otherwise bottom-aligned with
			// it. Left+Right anchored ones fill the remaining width; the rest sit after the label,
			// or against the button when it is right-aligned.
			foreach (Control c in HeaderPanel.Controls)
			{
				if (!c.Equals(HeaderLabel) && !c.Equals(ButtonExpand))
				{
					int height = HeaderPanel.Height - HeaderPanel.Padding.Size.Height - c.Margin.Size.Height;
					c.Height = height;
					int top;
					if (HeaderLabel.Height < c.Height)
					{
						top = c.Margin.Top + HeaderPanel.Padding.Top;
					}
					else
					{
						top = HeaderLabel.Bottom - c.Height;
					}
					if (appearance.ButtonAlignment == Alignment.Left)
					{
						if (c.Anchor == (AnchorStyles.Left | AnchorStyles.Right))
						{
							c.Location = new Point(HeaderLabel.Right + HeaderLabel.Margin.Right + c.Margin.Left, top);
							c.Width = this.Width - this.Margin.Right - c.Left - c.Margin.Right;
						}
						else
						{
							c.Location = new Point(HeaderLabel.Right + HeaderLabel.Margin.Right + c.Margin.Left, top);
						}
					}
					else
					{
						if (c.Anchor == (AnchorStyles.Left | AnchorStyles.Right))
						{
							c.Location = new Point(HeaderLabel.Right + HeaderLabel.Margin.Right + c.Margin.Left, top);
							c.Width = ButtonExpand.Location.X - appearance.ButtonMargin.Left - c.Left - c.Margin.Right;
						}
						else
						{
							c.Location = new Point(ButtonExpand.Location.X  - appearance.ButtonMargin.Left - c.Margin.Right - c.Width, top);
						}
					}
				}
			}
			
			// The main area is laid out only when visible and open, before maxHeight is taken from
			// its height.
			if (!headerOnly && !IsCollapsed)
			{
				MainPanel.PerformLayout();
			}
			maxHeight = MainPanel.Height + HeaderPanel.Height - 1;
			doingLayout = false;
		}

		private void SetAppearanceValues()
		{
			ButtonExpand.ForeColor = appearance.ExpandButtonForeColor;
			ButtonExpand.BackColor = appearance.ExpandButtonBackColor;
			ButtonExpand.FlatAppearance.BorderColor = appearance.ExpandButtonBorderColor;
			ButtonExpand.ButtonSize = appearance.ExpandButtonSize;
			HeaderPanel.BackColor = appearance.HeaderColor;
			HeaderPanel.BorderColor = appearance.BorderColor;
			// The header gets rounded upper corners and the main panel rounded lower ones, so
			// together they form one outline.
			HeaderPanel.RoundedRectRadiusUpper = appearance.RoundedRectRadius;
			HeaderPanel.BackgroundImage = appearance.HeaderBackgroundImage;
			MainPanel.BackColor = appearance.PanelColor;
			MainPanel.BorderColor = appearance.BorderColor;
			MainPanel.RoundedRectRadiusLower = appearance.RoundedRectRadius;
			
			// Uses the stored headerHeight without recomputing it; LayoutControls refreshes that
			// value.
			HeaderPanel.Location = new Point(0, 0);
			HeaderPanel.Height = headerHeight;
			MainPanel.Location = new Point(0, headerHeight - 1);
		}

		private void HeaderLabel_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar.Equals('\r'))
			{
				// Handled stops the Enter key from being processed further once it has toggled the
				// panel.
				e.Handled = true;
				ExpandButton_Click(null, null);
			}
		}

		public void SimulateMouseClick(Control control, int xpos, int ypos)
		{
			// Only a click on the header surface is acted on; the coordinates are ignored.
			if (control.Equals(HeaderPanel))
			{
				ExpandButton_Click(null, null);
			}
		}

		#endregion

		#region Move Handlers for Designer Support

		private void HeaderPanel_Move(object sender, EventArgs e)
		{
			// When the designer drags a child panel, it is reparented back to this control and the
			// layout is restored.
			HeaderPanel.Parent = this;
			SetAppearanceValues();
			LayoutControls();
		}

		private void MainPanel_Move(object sender, EventArgs e)
		{
			MainPanel.Parent = this;
			SetAppearanceValues();
			LayoutControls();
		}

		#endregion

		#region Control Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderPanel = new IxroRo.FlowPanel();
			this.ButtonExpand = new IxroRo.FlowPanelExpandButton();
			this.HeaderLabel = new IxroRo.HeaderTextControl();
			this.MainPanel = new IxroRo.FlowPanel();
			((System.ComponentModel.ISupportInitialize)(this.HeaderPanel)).BeginInit();
			this.HeaderPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainPanel)).BeginInit();
			this.SuspendLayout();
			this.HeaderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.HeaderPanel.BackColor = System.Drawing.SystemColors.Control;
			this.HeaderPanel.BorderColor = System.Drawing.Color.Black;
			this.HeaderPanel.BorderThickness = 1;
			this.HeaderPanel.Controls.Add(this.ButtonExpand);
			this.HeaderPanel.Controls.Add(this.HeaderLabel);
			this.HeaderPanel.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
			this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
			this.HeaderPanel.Name = "HeaderPanel";
			this.HeaderPanel.Padding = new System.Windows.Forms.Padding(1);
			this.HeaderPanel.RoundedRectRadiusLower = 0;
			this.HeaderPanel.RoundedRectRadiusUpper = 0;
			this.HeaderPanel.Size = new System.Drawing.Size(250, 20);
			this.HeaderPanel.TabIndex = 0;
			this.ButtonExpand.ButtonSize = IxroRo.ExpandButtonSize.VerySmall;
			this.ButtonExpand.ButtonState = IxroRo.ExpandButtonState.Collapsed;
			this.ButtonExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonExpand.Location = new System.Drawing.Point(236, 5);
			this.ButtonExpand.Name = "ButtonExpand";
			this.ButtonExpand.Size = new System.Drawing.Size(9, 9);
			this.ButtonExpand.TabIndex = 1;
			this.ButtonExpand.TabStop = false;
			this.ButtonExpand.UseVisualStyleBackColor = true;
			this.ButtonExpand.Click += new System.EventHandler(this.ExpandButton_Click);
			this.HeaderLabel.BackColor = System.Drawing.Color.Transparent;
			this.HeaderLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.HeaderLabel.Location = new System.Drawing.Point(4, 4);
			this.HeaderLabel.Name = "HeaderLabel";
			this.HeaderLabel.Size = new System.Drawing.Size(63, 13);
			this.HeaderLabel.TabIndex = 0;
			this.HeaderLabel.Text = "HeaderText";
			this.MainPanel.BorderColor = System.Drawing.Color.Black;
			this.MainPanel.BorderThickness = 1;
			this.MainPanel.Flow = System.Windows.Forms.FlowDirection.TopDown;
			this.MainPanel.Location = new System.Drawing.Point(0, 19);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Padding = new System.Windows.Forms.Padding(1);
			this.MainPanel.RoundedRectRadiusLower = 0;
			this.MainPanel.RoundedRectRadiusUpper = 0;
			this.MainPanel.Size = new System.Drawing.Size(250, 80);
			this.MainPanel.TabIndex = 1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.HeaderPanel);
			this.Controls.Add(this.MainPanel);
			this.Name = "FlowHeaderPanel";
			this.Size = new System.Drawing.Size(250, 100);
			((System.ComponentModel.ISupportInitialize)(this.HeaderPanel)).EndInit();
			this.HeaderPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MainPanel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

	/// <summary>
	/// Carries no data; the sender identifies the panel.
	/// </summary>
	public class CollapseEventArgs : EventArgs
	{
	}

	public class ExpandEventArgs : EventArgs
	{
	}
}
