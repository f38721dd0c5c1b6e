/*
 * Hosts a fixed-size slider panel that edits a numeric value for a destination SliderControl.
 * Assigning the destination copies its range, step, tick spacing and current value into local
 * fields, and every later change goes through SliderValue, which clamps the value and moves the
 * thumb button. Clicks on the track, thumb drags and the repeat-click arrow buttons all change the
 * value, then pass it to KeyboardSingleton.NotifyBackgroundWorker. They send SliderControlDelayed
 * while input is still in progress and SliderControl once a click, drag or repeat ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
	public class SliderKeyboard : KeyboardBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SliderKeyboard()
		{
			addDefaultControlListener = false;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle( ControlStyles.UserPaint, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.ResizeRedraw, true );
			SetStyle( ControlStyles.SupportsTransparentBackColor, true );

			SliderButton.MouseDown += new MouseEventHandler( SliderButton_MouseDown );
			SliderButton.MouseUp += new MouseEventHandler( SliderButton_MouseUp );
			SliderButton.MouseMove += new MouseEventHandler( SliderButton_MouseMove );

			// Add event handlers for the buttons.
			IncrementButton.RepeatClickEvent += new RepeatButton.RepeatClickDelgate( IncrementButton_RepeatClickEvent );
			IncrementButton.RepeatClickDoneEvent += new RepeatButton.RepeatClickDelgate( IncrementButton_RepeatClickDoneEvent );
			DecrementButton.RepeatClickEvent += new RepeatButton.RepeatClickDelgate( DecrementButton_RepeatClickEvent );
			// The decrement button shares the increment button's done handler, because both only
			// send the final value.
			DecrementButton.RepeatClickDoneEvent += new RepeatButton.RepeatClickDelgate( IncrementButton_RepeatClickDoneEvent );
			KeyButtonOK.Click += new EventHandler( KeyButtonOK_Click );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Destination
		/// <summary>
		/// Gets or sets the destination control on the form associated with this keyboard.
		/// </summary>
		/// <value></value>
		public override Control DestinationControl {
			set {
				base.DestinationControl = value;
				destinationSlider = DestinationControl as SliderControl;
				// If the destination is not a SliderControl, the range, step and value fields keep
				// whatever they held before.
				if ( destinationSlider != null ) {
					smallChange = destinationSlider.SmallChange;
					minimumValue = destinationSlider.Minimum;
					maximumValue = destinationSlider.Maximum;
					tickFrequency = destinationSlider.TickFrequency;
					// Assigned last so the clamp in SliderValue uses the newly copied minimum and
					// maximum.
					SliderValue = destinationSlider.Value;
				}
			}
			get {
				return base.DestinationControl;
			}
		}

		double sliderValue;
		/// <summary>
		/// Defaults used until a SliderControl destination is assigned: range 0 to 10, step 1, a
		/// tick every 2.
		/// </summary>
		double smallChange = 1;
		double minimumValue;
		double maximumValue = 10;
		double tickFrequency = 2;
		#endregion

		#region Example Product Functions

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SliderKeyboard ) );
			this.IncrementButton = new KeyButtonIncrement();
			this.DecrementButton = new KeyButtonIncrement();
			this.sliderControlAppearance1 = new SliderControlAppearance( this.components );
			this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
			this.KeyButtonOK = new KeyButton();
			this.SliderButton = new ButtonSimple();
			this.SuspendLayout();
			// 
			// IncrementButton
			// 
			this.IncrementButton.AccessibleDescription = "";
			this.IncrementButton.Anchor = ( ( AnchorStyles )( AnchorStyles.Top | AnchorStyles.Right ) );
			this.IncrementButton.AutoSize = true;
			this.IncrementButton.BackColor = Color.Transparent;
			this.IncrementButton.BackgroundImage = ( ( System.Drawing.Image )( resources.GetObject( "IncrementButton.BackgroundImage" ) ) );
			this.IncrementButton.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("IncrementButton.BackgroundImageDown")));
			this.IncrementButton.BackgroundImageLayout = ImageLayout.Center;
			this.IncrementButton.FlatAppearance.BorderSize = 0;
			this.IncrementButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.IncrementButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.IncrementButton.FlatStyle = FlatStyle.Flat;
			this.IncrementButton.Font = new System.Drawing.Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.IncrementButton.Function = KeyButtonFunction.IncrementUp;
			this.IncrementButton.Increment = 0D;
			this.IncrementButton.Location = new Point(173, 64);
			this.IncrementButton.Margin = new Padding(0);
			this.IncrementButton.Name = "IncrementButton";
			this.IncrementButton.Size = new System.Drawing.Size( 48, 48 );
			this.IncrementButton.TabIndex = 3;
			this.IncrementButton.UseVisualStyleBackColor = false;
			// 
			// DecrementButton
			// 
			this.DecrementButton.AccessibleDescription = "";
			this.DecrementButton.BackColor = Color.Transparent;
			this.DecrementButton.BackgroundImage = ( ( System.Drawing.Image )( resources.GetObject( "DecrementButton.BackgroundImage" ) ) );
			this.DecrementButton.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("DecrementButton.BackgroundImageDown")));
			this.DecrementButton.BackgroundImageLayout = ImageLayout.Center;
			this.DecrementButton.FlatAppearance.BorderSize = 0;
			this.DecrementButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.DecrementButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.DecrementButton.FlatStyle = FlatStyle.Flat;
			this.DecrementButton.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.DecrementButton.Function = KeyButtonFunction.IncrementDown;
			this.DecrementButton.Increment = 0D;
			this.DecrementButton.Location = new Point(95, 64);
			this.DecrementButton.Margin = new Padding(0);
			this.DecrementButton.Name = "DecrementButton";
			this.DecrementButton.Size = new Size(48, 48);
			this.DecrementButton.TabIndex = 2;
			this.DecrementButton.UseVisualStyleBackColor = false;
			// 
			// sliderControlAppearance1
			// 
			this.sliderControlAppearance1.DropDownMenuMargin = new Padding(3);
			this.sliderControlAppearance1.MenuItemResetText = "Reset";
			this.sliderControlAppearance1.NumericTextBoxMargin = new Padding(10, 3, 3, 3);
			this.sliderControlAppearance1.NumericTextBoxWidth = 31;
			this.sliderControlAppearance1.NumericTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.sliderControlAppearance1.ShowDropDownMenu = false;
			this.sliderControlAppearance1.ShowFocusRect = false;
			this.sliderControlAppearance1.ShowTextBox = false;
			this.sliderControlAppearance1.ShowTextBoxBorder = false;
			this.sliderControlAppearance1.ShowTickMarks = true;
			this.sliderControlAppearance1.SliderBackgroundColor = SystemColors.ControlLight;
			this.sliderControlAppearance1.SliderButton = ( ( System.Drawing.Image )( resources.GetObject( "sliderControlAppearance1.SliderButton" ) ) );
			this.sliderControlAppearance1.SliderButton2 = ( ( System.Drawing.Image )( resources.GetObject( "sliderControlAppearance1.SliderButton2" ) ) );
			this.sliderControlAppearance1.SliderLowerBorderColor = Color.FromArgb(250, 250, 250);
			this.sliderControlAppearance1.SliderMargin = new Padding(3, 3, 22, 3);
			this.sliderControlAppearance1.SliderUpperBorderColor = Color.FromArgb(40, 40, 40);
			this.sliderControlAppearance1.TextBoxBorderColor = Color.Gray;
			this.sliderControlAppearance1.TextBoxColor = SystemColors.Window;
			this.sliderControlAppearance1.TicsMarkColor = Color.DarkGray;
			this.sliderControlAppearance1.TitleMargin = new Padding(0);
			// 
			// tableLayoutPanelSimple1
			// 
			this.tableLayoutPanelSimple1.AutoSize = true;
			this.tableLayoutPanelSimple1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelSimple1.ColumnCount = 6;
			this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelSimple1.Location = new Point(3, 3);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			this.tableLayoutPanelSimple1.RowCount = 1;
			this.tableLayoutPanelSimple1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelSimple1.Size = new Size(0, 0);
			this.tableLayoutPanelSimple1.TabIndex = 5;
			// 
			// KeyButtonOK
			// 
			this.KeyButtonOK.BackColor = Color.Transparent;
			this.KeyButtonOK.BackgroundImage = ( ( System.Drawing.Image )( resources.GetObject( "KeyButtonOK.BackgroundImage" ) ) );
			this.KeyButtonOK.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButtonOK.BackgroundImageDown")));
			this.KeyButtonOK.BackgroundImageLayout = ImageLayout.Center;
			this.KeyButtonOK.FlatAppearance.BorderSize = 0;
			this.KeyButtonOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.KeyButtonOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.KeyButtonOK.FlatStyle = FlatStyle.Flat;
			this.KeyButtonOK.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.KeyButtonOK.Function = KeyButtonFunction.Ok;
			this.KeyButtonOK.Location = new Point(316, 82);
			this.KeyButtonOK.Margin = new Padding(14, 0, 1, 1);
			this.KeyButtonOK.Name = "KeyButtonOK";
			this.KeyButtonOK.Size = new Size(37, 37);
			this.KeyButtonOK.TabIndex = 19;
			this.KeyButtonOK.UseVisualStyleBackColor = false;
			// 
			// SliderButton
			// 
			this.SliderButton.BackColor = Color.Transparent;
			this.SliderButton.BackgroundImage = global::IxroRo.Properties.Resources.sliderButton_Off;
			this.SliderButton.BackgroundImageLayout = ImageLayout.Stretch;
			this.SliderButton.FlatAppearance.BorderSize = 0;
			this.SliderButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.SliderButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.SliderButton.FlatStyle = FlatStyle.Flat;
			this.SliderButton.Location = new Point(12, 19);
			this.SliderButton.Name = "SliderButton";
			this.SliderButton.Size = new Size(40, 40);
			this.SliderButton.TabIndex = 20;
			this.SliderButton.UseVisualStyleBackColor = false;
			// 
			// SliderKeyboard
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.BackgroundImage = ( ( System.Drawing.Image )( resources.GetObject( "$this.BackgroundImage" ) ) );
			this.BackgroundImageLayout = ImageLayout.Center;
			this.ClientSize = new System.Drawing.Size( 359, 126 );
			this.Controls.Add( this.SliderButton );
			this.Controls.Add( this.KeyButtonOK );
			this.Controls.Add( this.DecrementButton );
			this.Controls.Add( this.IncrementButton );
			this.Controls.Add( this.tableLayoutPanelSimple1 );
			this.MaximumSize = new Size(359, 126);
			this.MinimumSize = new Size(359, 126);
			this.Name = "SliderKeyboard";
			this.TransparencyKey = Color.Lime;
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		/// <summary>
		/// Set the slider value from the clicked position and notify the background worker of the new value.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick( EventArgs e )
		{
			base.OnClick( e );
			Point mouse = PointToClient( MousePosition );
			// Clicks outside the track are ignored; the x offset from the track's left edge
			// becomes the new value.
			if ( sliderRectangle.Contains( mouse ) ) {
				SliderValue = SliderPositionToValue( mouse.X - sliderRectangle.Left );
				KeyboardSingleton.NotifyBackgroundWorker( AsyncEnum.SliderControl, sliderValue );
			}
		}

		/// <summary>
		/// Track area in client pixels, spanning x 33 to 283; value-to-pixel mapping scales over
		/// its 250-pixel width.
		/// </summary>
		Rectangle sliderRectangle = new Rectangle(33, 14, 250, 36);
		bool mouseDown;
		int mouseMovingOffset;
		int sliderButtonLeft;

		void SliderButton_MouseDown( object sender, MouseEventArgs e ) {
			SliderButton.BackgroundImage = Properties.Resources.sliderButton_On;
			mouseDown = true;
			// The screen x at press time is the reference that MouseMove measures the drag
			// distance from.
			mouseMovingOffset = PointToScreen( e.Location ).X;
			sliderButtonLeft = SliderButton.Left;
		}

		void SliderButton_MouseUp( object sender, MouseEventArgs e ) {
			SliderButton.BackgroundImage = Properties.Resources.sliderButton_Off;
			if ( mouseDown ) {
				// Only a drag that started with MouseDown sends a final, non-delayed notification.
				KeyboardSingleton.NotifyBackgroundWorker( AsyncEnum.SliderControl, sliderValue );
			}
			mouseDown = false;
		}

		void SliderButton_MouseMove( object sender, MouseEventArgs e ) {
			if ( !mouseDown )
				return;
			// Works from the thumb's centre plus the pointer's screen distance from the press
			// point, then clamps to the track before converting.
			int left = SliderButton.Left + SliderButton.Width / 2 + PointToScreen( e.Location ).X - mouseMovingOffset;
			left = Math.Max( left, sliderRectangle.Left );
			left = Math.Min( left, sliderRectangle.Right );
			SliderValue = SliderPositionToValue( left - sliderRectangle.Left );
			KeyboardSingleton.NotifyBackgroundWorker( AsyncEnum.SliderControlDelayed, sliderValue );
		}

		void IncrementButton_RepeatClickEvent( object sender, RepeatClickEventArgs e ) {
			SliderValue += smallChange;
			KeyboardSingleton.NotifyBackgroundWorker( AsyncEnum.SliderControlDelayed, sliderValue );
		}

		void DecrementButton_RepeatClickEvent( object sender, RepeatClickEventArgs e ) {
			SliderValue -= smallChange;
			KeyboardSingleton.NotifyBackgroundWorker( AsyncEnum.SliderControlDelayed, sliderValue );
		}

		void IncrementButton_RepeatClickDoneEvent( object sender, RepeatClickEventArgs e ) {
			KeyboardSingleton.NotifyBackgroundWorker( AsyncEnum.SliderControl, sliderValue );
		}

		void KeyButtonOK_Click( object sender, EventArgs e ) {
			KeyboardSingleton.CloseKeyboard();
		}

		public double SliderValue { 
			set { 
				// Clamping happens before storing, so the stored value always lies within
				// minimumValue..maximumValue. Example with range 0 to 10: value 4 maps to pixel
				// 100, and the 40-pixel thumb's Left becomes 100 - 20 + 33 = 113, centring it on
				// that point.
				value = Math.Max( value, minimumValue );
				value = Math.Min( value, maximumValue );
				sliderValue = value;
				SliderButton.Left = ValueToSliderPosition( sliderValue ) - SliderButton.Width / 2 + sliderRectangle.Left;
			}
			get {
				return sliderValue;
			}
		}

		protected override void OnPaint( PaintEventArgs e ) {
			base.OnPaint( e );

			// Starts at the first multiple of tickFrequency not below minimumValue. Example:
			// minimum 3 and frequency 2 give offset 1 and tickValue 2, which is raised to 4, so
			// ticks are drawn at 4, 6, 8 and 10 when the maximum is 10.
			int offset = ( int )( minimumValue / tickFrequency );
			double tickValue = offset * tickFrequency;
			if ( tickValue < minimumValue )
				tickValue += tickFrequency;
			while ( tickValue <= maximumValue ) {
				DrawTicMark( tickValue, e.Graphics );
				tickValue += tickFrequency;
			}
		}

		void DrawTicMark( double value, Graphics graphics ) {
			// Each tick is two adjacent one-pixel lines, shifted left by one so the pair sits on
			// the value's position, running from 6 to 3 pixels above the track's bottom edge.
			int ticX = sliderRectangle.X + ValueToSliderPosition( value ) - 1;
			using ( Pen tickMarkPen = new Pen( Color.LightGray ) ) {
				graphics.DrawLine( tickMarkPen, ticX, sliderRectangle.Bottom - 3, ticX, sliderRectangle.Bottom - 6 );
				graphics.DrawLine( tickMarkPen, ticX + 1, sliderRectangle.Bottom - 3, ticX + 1, sliderRectangle.Bottom - 6 );
			}
		}

		int ValueToSliderPosition( double value ) {
			// An empty or inverted range maps every value to the track's left edge.
			if ( maximumValue <= minimumValue )
				return 0;
			return ( int )Math.Round( ( value - minimumValue ) * sliderRectangle.Width / ( maximumValue - minimumValue ) );
		}

		double SliderPositionToValue( int sliderPos ) {
			// Inverse of ValueToSliderPosition, with no rounding. Example with range 0 to 10:
			// pixel 125 gives 125 * 10 / 250 = 5.
			if ( sliderRectangle.Width == 0 || maximumValue <= minimumValue )
				return 0;
			return minimumValue + sliderPos * ( maximumValue - minimumValue ) / sliderRectangle.Width;
		}

		private KeyButtonIncrement DecrementButton;
		private KeyButtonIncrement IncrementButton;
		private SliderControlAppearance sliderControlAppearance1;
		private TableLayoutPanelSimple tableLayoutPanelSimple1;
		private KeyButton KeyButtonOK;
		private ButtonSimple SliderButton;


		SliderControl destinationSlider;
		#endregion
	}
}
