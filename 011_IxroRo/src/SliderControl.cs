using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using DalneRio;

namespace IxroRo
{
	/// <summary>
	/// Summary description for SliderControl.
	/// </summary>
	public class SliderControl: Control
	{
		public delegate void SliderResetHandler();
		public event EventHandler ValueChanged;
		private SliderControlAppearance appearance = new SliderControlAppearance();
		ContextMenuStrip SliderContextMenu = new ContextMenuStrip();
		Rectangle titleRectangle = new Rectangle();
		Rectangle sliderRectangle = new Rectangle();
		Rectangle sliderImageRectangle = new Rectangle();
		Timer timer1 = new Timer();
		Timer timer2 = new Timer();
		SliderResetHandler sliderResetHandler;
		TextBox SliderTextBox;
		DropDownButtonSimple SliderDropDownButton;
		double sliderValue;
		double minimumValue;
		double maximumValue = 10;
		double reset;
		double smallChange = 1;
		double largeChange = 2;
		double tickFrequency = 5;
		string title;
		int sliderPos;
		string numericFormat = "F0";
		int timer2Duration;
		int titleWidth = 90;
		bool timer2Running;
		bool sliderMoved = false;
		bool sliderEnabled = true;
		bool highLight;
		bool mouseDownOnHighLight;
		bool autoTics;
		bool autoValidation = true;
		bool initialized;
		bool delayedValueChangedEvent;
		int validationDelay = 2000;
		int delayedValueChangedEventDelay = 800;
		private MouseEventArgs mouseDownEventArgs;
		private DateTime mouseDownTime;
		private KeyboardBase keyboard;

		#region Public Members

		public SliderControl()
		{

			SliderTextBox = new TextBox();
			SliderTextBox.TextAlign = HorizontalAlignment.Center;
			SliderTextBox.TabStop = false;
			SliderTextBox.BorderStyle = BorderStyle.None;
			SliderDropDownButton = new DropDownButtonSimple();
			SliderDropDownButton.MenuItemsAdd(appearance.MenuItemResetText, false, new System.EventHandler(ResetToolStripMenuItem_Click));

			this.Controls.Add(SliderTextBox);
			this.Controls.Add(SliderDropDownButton);

			this.Name = "SliderControl";

			this.TabStop = true;
			this.Padding = new Padding(0);
			this.ContextMenuStrip = SliderContextMenu;
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.Value = sliderValue;
			SliderTextBox.Leave += new System.EventHandler(this.SliderTextBox_Leave);
			SliderTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SliderTextBox_KeyPress);
			SliderTextBox.Click += new System.EventHandler(this.SliderTextBox_Click);
			SliderTextBox.LostFocus += new System.EventHandler(this.SliderTextBox_LostFocus);
			SliderDropDownButton.Click += new System.EventHandler(this.SliderDropDownButton_Click);
			timer1.Tick += new System.EventHandler(this.timer1_Tick);
			timer1.Interval = 2000;
			timer2.Tick += new System.EventHandler(this.timer2_Tick);
			timer2.Interval = 100;
			Validated += new System.EventHandler(this.SliderControl_Validated);

		}

		protected override void OnCreateControl()
		{
			// The Appearance handler is attached here; the Appearance setter moves it to a
			// SliderControlAppearance assigned after creation.
			base.OnCreateControl();
			if (this.appearance != null)
			{
				this.appearance.PropertyChanged += new System.EventHandler(Appearance_PropertyChanged);
			}
			initialized = true;
			OnFontChanged(new EventArgs());
			Invalidate();
		}


		#region Appearance Properties

		/// <summary>
		/// Dialog control appearance properties.
		/// </summary>
		public SliderControlAppearance Appearance
		{
			get { return appearance; }
			set
			{
				if (initialized && appearance != null)
					appearance.PropertyChanged -= new System.EventHandler(Appearance_PropertyChanged);
				appearance = value;
				if (initialized && appearance != null)
					appearance.PropertyChanged += new System.EventHandler(Appearance_PropertyChanged);
			}
		}

		/// <summary>
		/// Delay in milliseconds between a key press event and auto validation.
		/// </summary>		
		/// <remarks>		
		/// When <see cref="AutoValidation"/> is true, a timer is started with each
		/// key press in the <see cref="SliderControl"/> text box.  If another key press occurs before the 
		/// timer expires, the timer is stopped and then restarted with the key press event.
		///
		/// If the timer expires a validation is forced which will update the current value
		/// based on the contents of the numeric text box.
		/// </remarks>
		public int ValidationDelay
		{
			get { return this.validationDelay; }
			set
			{
				this.validationDelay = value;
				timer1.Interval = validationDelay;
			}
		}

		/// <summary>
		/// If true the tic marks are calculated automatically. 
		/// When this property is true the <see cref="LargeChange"/>
		/// and <see cref="TickFrequency"/> are calculated 
		/// automatically when the <see cref="Minimum"/> and
		/// <see cref="Maximum"/> properties are set.
		/// </summary>
		public bool AutoTics
		{
			get
			{
				return autoTics;
			}
			set
			{
				autoTics = value;
				if (autoTics)
				{
					CalcAutoTics();
				}
			}
		}

		/// <summary>
		/// If true validation (update of the current value and update text box)
		/// will automatically occur after a certain amount of time when a key in the 
		/// text box is pressed.    The time is set in the property <see cref="ValidationDelay"/>
		/// which defaults to 2000 milliseconds.
		/// </summary>
		public bool AutoValidation
		{
			get
			{
				return autoValidation;
			}

			set
			{
				autoValidation = value;
			}
		}

		/// <summary>
		/// If true the <see cref="ValueChanged"/> event is not fired
		/// until the number of milliseconds set in the <see cref="DelayedValueChangedEventDelay"/>
		/// property has expired after the last value has changed.
		/// This allows for the collection of values and firing of the 
		/// <see cref="ValueChanged"/> with only the last value before expiration 
		/// of the timer.    
		/// </summary>
		public bool DelayedValueChangedEvent
		{
			get
			{
				return delayedValueChangedEvent;
			}
			set
			{
				delayedValueChangedEvent = value;
			}
		}

		/// <summary>
		/// The delay in milliseconds.    Only used when <see cref="DelayedValueChangedEvent"/>
		/// is true.   
		/// </summary>
		public int DelayedValueChangedEventDelay
		{
			get
			{
				return delayedValueChangedEventDelay;
			}
			set
			{
				delayedValueChangedEventDelay = value;
			}
		}

		/// <summary>
		/// If true the <see cref="SliderControl"/> will allow value adjustments.  
		/// If false the <see cref="SliderControl"/> is disabled and changes cannot be made
		/// to the value.   
		/// </summary>
		public bool SliderEnabled
		{
			get { return this.sliderEnabled && base.Enabled; }
			set
			{
				this.sliderEnabled = value;
				SliderTextBox.Enabled = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The numeric display format.   Values are:
		/// 
		/// F0 - For Whole Number Format
		/// F1 - For Decimal Format
		/// 
		/// If <see cref="SmallChange"/> is not positive it is set to 1 or 0.1
		/// based on the format selected.
		/// </summary>
		public string NumericFormat
		{
			get { return numericFormat; }
			set
			{
				numericFormat = value;
				ValidateSmallChange();
				Invalidate();
			}
		}

		/// <summary>
		/// Title of the slider.
		/// </summary>
		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Width of the title section in pixels.
		/// </summary>
		public int TitleWidth
		{
			get { return titleWidth; }
			set
			{
				titleWidth = value;
				ControlLayout();
			}
		}

		/// <summary>
		/// When a Slider Reset is fired the Value property is set to this value.
		/// </summary>
		public double Reset
		{
			get { return reset; }
			set
			{
				reset = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The minimum value of the control.
		/// </summary>
		public double Minimum
		{
			get { return minimumValue; }
			set
			{
				minimumValue = value;
				if (AutoTics)
				{
					CalcAutoTics();
				}
				sliderPos = ValueToSliderPosition(this.sliderValue);
				Invalidate();
			}
		}

		/// <summary>
		/// The maximum value of the control.
		/// </summary>
		public double Maximum
		{
			get { return maximumValue; }
			set
			{
				maximumValue = value;
				if (AutoTics)
				{
					CalcAutoTics();
				}
				// Adjust the slider position to the current value.
				sliderPos = ValueToSliderPosition(this.sliderValue);
				Invalidate();
			}
		}

		/// <summary>
		/// The change when using the PG Up/PG Down keys.
		/// </summary>
		public double LargeChange
		{
			get { return largeChange; }
			set
			{
				// While AutoTics is on, the assigned value is ignored and LargeChange is
				// recalculated from the range.
				if (AutoTics)
				{
					CalcAutoTics();
				}
				else
				{
					largeChange = value;
				}
			}
		}

		/// <summary>
		/// The change when using the Mouse Wheel and the Up/Down arrow keys.
		/// </summary>
		public double SmallChange
		{
			get { return smallChange; }
			set
			{
				smallChange = value;
				ValidateSmallChange();
			}
		}

		/// <summary>
		/// The tick marks frequency which is drawn on the <see cref="SliderControl"/>.
		/// </summary>
		public double TickFrequency
		{
			get { return tickFrequency; }
			set
			{
				// While AutoTics is on, the assigned value is ignored and TickFrequency is
				// recalculated from the range.
				if (AutoTics)
				{
					CalcAutoTics();
				}
				else
				{
					tickFrequency = value;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The value of the control which must be within the <see cref="Minimum"/> and
		/// <see cref="Maximum"/> range.
		/// </summary>
		public double Value
		{
			get { return sliderValue; }
			set
			{
				if (value > this.maximumValue)
				{
					value = this.maximumValue;
				}
				if (value < this.minimumValue)
				{
					value = this.minimumValue;
				}

				// Rounds the stored value to the display format before storing it, so Value always
				// equals what the text box shows; with "F1", 3.14 is stored as 3.1. Clamping runs
				// first, so a value outside Minimum..Maximum is pinned to the nearer bound before
				// rounding.
				this.sliderValue = Convert.ToDouble(ValueToText(value));
				SliderTextBox.Text = ValueToText(sliderValue);
				if (AppMode.TouchMode)
				{
					SliderTextBox.SelectionStart = SliderTextBox.Text.Length;
				}
				sliderPos = ValueToSliderPosition(this.sliderValue);
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public DropDownButtonSimple DropDownButton
		{
			get
			{
				return this.SliderDropDownButton;
			}
		}

		/// <summary>
		/// Defines the method to call when a <see cref="MenuStrip"/> item is picked which requests a reset.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SliderControl.SliderResetHandler SliderReset
		{
			get
			{
				return this.sliderResetHandler;
			}
			set
			{
				this.sliderResetHandler = value;
			}
		}

		#endregion

		#region Non-Appearance Properties

		/// <summary>
		/// Returns the value of the Slider as an Integer, rounded to the nearest whole number.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public int ValueInt
		{
			get { return Convert.ToInt32(this.sliderValue); }
		}

		/// <summary>
		/// Returns the text from the Slider.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public string ValueText
		{
			get { return SliderTextBox.Text; }
			set { SliderTextBox.Text = value; }
		}

		#endregion

		#endregion

		/// <summary>
		/// Sets the value to the current setting of the <see cref="Reset"/> property.
		/// </summary>
		public void ResetValue()
		{
			Value = Reset;

			if (this.sliderResetHandler != null)
			{
				sliderResetHandler();
			}

			// BeginInvoke needs a window handle; reading Handle forces one to be created when the
			// control has not been shown yet.
			if (!base.IsHandleCreated) { IntPtr h = base.Handle; }
			// ValueChanged is posted to the message queue rather than raised here, so it fires
			// after the reset handler and the current event have finished.
			MethodInvoker method = delegate
				{ OnValueChanged(); };
			this.BeginInvoke(method);
		}

		/// <summary>
		/// Measures the width of the control's text for use 
		/// by the caller when calculating the setting of the <see cref="TitleWidth"/> property.
		/// The text is set before the method is called.
		/// </summary>
		/// <returns></returns>
		public int MeasureTitleWidth()
		{
			return TextRenderer.MeasureText(base.Text, base.Font).Width;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			Validate();
			this.timer1.Stop();
		}

		/// <summary>
		/// Ticks every 100 ms and adds up the elapsed time. Once more than
		/// DelayedValueChangedEventDelay has passed since the last change, the event fires;
		/// OnValueChanged then stops the timer and resets the count.
		/// </summary>
		private void timer2_Tick(object sender, EventArgs e)
		{
			timer2Duration += timer2.Interval;
			timer2Running = true;
			if (timer2Duration > delayedValueChangedEventDelay)
			{
				OnValueChanged();
			}
		}

		private void SliderControl_Validated(object sender, EventArgs e)
		{
			if (AutoValidation)
			{
				timer1.Stop();
			}
			Validate();
		}

		private void Appearance_PropertyChanged(object sender, EventArgs e)
		{
			ControlLayout();
		}

		private void CalcAutoTics()
		{
			// The range is rounded to a whole number before bucketing. For example, Minimum 0 and
			// Maximum 1.4 gives range 1, which uses ticks every 0.1.
			int range = Convert.ToInt32(maximumValue - minimumValue);
			if (range <= 1)
			{
				tickFrequency = .1;
			}
			else if (range <= 10)
			{
				tickFrequency = 1;
			}
			else if (range <= 50)
			{
				tickFrequency = 5;
			}
			else if (range <= 100)
			{
				tickFrequency = 10;
			}
			else if (range <= 256)
			{
				tickFrequency = 25;
			}
			else if (range <= 500)
			{
				tickFrequency = 50;
			}
			else
			{
				// Ranges above 500 get ten tick intervals. For example, 0..1000 gives ticks every
				// 100.
				tickFrequency = (this.maximumValue - this.minimumValue) / 10;
			}
			// LargeChange follows the tick spacing but is never below 1, so for small ranges it
			// stays at 1 even when ticks are 0.1 apart.
			largeChange = Math.Max(1, tickFrequency);
		}

		private int TitleHeightWithMargin
		{
			get { return appearance.TitleMargin.Size.Height + Font.Height; }
		}

		private int TitleWidthWithMargin
		{
			get { return appearance.TitleMargin.Size.Width + AppMode.FontScaledValue(titleWidth); }
		}

		private int SliderHeight
		{
			get
			{
				if (appearance.ShowTickMarks)
				{
					return 3;
				}
				else
				{
					return 3;
				}
			}
		}

		private int SliderTextBoxHeightWithMargin
		{
			get
			{
				if (appearance.ShowTextBox)
				{
					return SliderTextBox.Height + appearance.NumericTextBoxMargin.Size.Height;
				}
				else
				{
					return 0;
				}
			}
		}

		private int SliderTextBoxWidthWithMargin
		{
			get
			{
				if (appearance.ShowTextBox)
				{
					return appearance.NumericTextBoxWidth + AppMode.FontScaledValue(appearance.NumericTextBoxMargin.Size.Width) ;
				}
				else
				{
					return 0;
				}
			}
		}

		private int DropDownMenuHeightWithMargin
		{
			get
			{
				Size s = this.SliderDropDownButton.Size;
				return s.Height + appearance.DropDownMenuMargin.Size.Height;
			}
		}

		private int SliderPositionRight
		{
			get
			{
				// The right end of the track leaves room for the text box, the drop-down button
				// and their margins.
				int result = Width - Padding.Right - SliderTextBoxWidthWithMargin;
				if (appearance.ShowDropDownMenu)
				{
					result -= (this.SliderDropDownButton.Size.Width + appearance.DropDownMenuMargin.Size.Width + 1);
				}

				if (!appearance.ShowTextBox)
				{
					result -= appearance.SliderMargin.Right;
				}
				return result;
			}
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			ControlLayout();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Fonts set before the control is created are applied later, when OnCreateControl
			// calls this method.
			if (!initialized) return;
			SliderContextMenu.Font = base.Font;
			SliderTextBox.Font = base.Font;
			SliderDropDownButton.Font = base.Font;
			SliderDropDownButton.Size = new Size(base.Font.Height - 2, base.Font.Height - 2);
			appearance.NumericTextFont = base.Font;
			// The text box is made wide enough for four digits in the current font.
			appearance.NumericTextBoxWidth = TextRenderer.MeasureText("9999", base.Font).Width;
			ControlLayout();

			// Reassigning Value re-formats the text and recalculates the thumb position for the
			// new layout.
			this.Value = this.Value;
		}

		private void ControlLayout()
		{
			// Layout waits until the UI has finished initializing and the control has been
			// created, because the sizes depend on fonts and margins.
			if (AppMode.InitalizingUI) return;
			if (!initialized) return;
			SliderTextBox.Font = appearance.NumericTextFont;
			SliderTextBox.Width = appearance.NumericTextBoxWidth;
			SliderTextBox.BackColor = appearance.TextBoxColor;
			SliderTextBox.Visible = appearance.ShowTextBox;
			SliderDropDownButton.Visible = appearance.ShowDropDownMenu;

			// Find the bottom of the taller of the title of input box.   Add tic mark size if applicable
			int height = Math.Max(SliderTextBoxHeightWithMargin, TitleHeightWithMargin) + ((appearance.ShowTickMarks) ? SliderHeight : 0);

			// Set slider height to the middle
			int middle = height / 2;

			// Set Title Position.
			titleRectangle.Location = new Point(Padding.Left + appearance.TitleMargin.Left, Padding.Top + (middle - TitleHeightWithMargin / 2));
			titleRectangle.Size = new Size(TitleWidthWithMargin - appearance.TitleMargin.Size.Width, TitleHeightWithMargin - appearance.TitleMargin.Size.Height);

			// Set Slider Position
			sliderRectangle.Location = new Point(Padding.Left + TitleWidthWithMargin, Padding.Top + (middle - SliderHeight/2));
			sliderRectangle.Size = new Size(SliderPositionRight - sliderRectangle.Location.X, SliderHeight);

			// Set the position of the TextBox
			if (appearance.ShowTextBox)
			{
				SliderTextBox.Location = new Point(SliderPositionRight + AppMode.FontScaledValue(appearance.NumericTextBoxMargin.Left), Padding.Top + appearance.NumericTextBoxMargin.Top + (middle - SliderTextBoxHeightWithMargin / 2));
				Point textBoxEndPos = SliderTextBox.Location;
				// The control grows if the text box extends below the slider and title row.
				height = Math.Max(textBoxEndPos.Y + SliderTextBox.Height + appearance.NumericTextBoxMargin.Bottom, height);
			}

			// Set position of the DropDownMenu if shown 
			if (appearance.ShowDropDownMenu)
			{
				SliderDropDownButton.Location = new Point(SliderPositionRight + SliderTextBoxWidthWithMargin + appearance.DropDownMenuMargin.Left, Padding.Top + appearance.DropDownMenuMargin.Top + (middle - DropDownMenuHeightWithMargin / 2));
				height = Math.Max(SliderDropDownButton.Location.Y + SliderDropDownButton.Height + appearance.DropDownMenuMargin.Bottom, height);
			}

			// Set the control height
			Height = height + Padding.Bottom;

			Invalidate();
		}

		private int ValueToSliderPosition(double value)
		{
			// Guards against division by zero when Minimum equals Maximum; the thumb then sits at
			// the left end.
			if ((maximumValue - minimumValue) == 0)
			{
				return 0;
			}
			else
			{
				// Maps the value linearly onto the track width. Example: range 0..10 on a 200 px
				// track puts the value 2.5 at pixel 50.
				return (int)Math.Round(((value - minimumValue) * sliderRectangle.Width / (maximumValue - minimumValue)));
			}

		}

		private double SliderPositionToValue(int sliderPos)
		{
			// Returns 0 before layout has given the track any width, to avoid dividing by zero.
			if (sliderRectangle.Width == 0)
			{
				return 0;
			}
			return minimumValue + (sliderPos) * (maximumValue - minimumValue) / sliderRectangle.Width;
		}

		private string ValueToText(Double val)
		{
			if (this.numericFormat == null)
			{
				return val.ToString("F0");
			}
			else
			{
				return val.ToString(this.numericFormat);
			}
		}

		private void ResetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ResetValue();
		}

		private void SliderDropDownButton_Click(object sender, EventArgs e)
		{
			KeyboardSingleton.CloseKeyboard();
		}
		
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			SliderDropDownButton.BackColor = this.BackColor;
		}
		
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (AppMode.InitalizingUI) return;
			if (this.DesignMode) return;
			if (AutoTics)
			{
				CalcAutoTics();
			}
			ControlLayout();
			sliderPos = ValueToSliderPosition(Value);
		}

		public void DelayedOnValueChanged()
		{
			if (DelayedValueChangedEvent)
			{
				// Each new change restarts the delay count. The timer is started only once, so a
				// burst of changes raises a single event after the last one.
				timer2Duration = 0;
				if (!timer2Running)
				{
					timer2.Start();
				}
			}
			else
			{
				OnValueChanged();
			}
		}

		protected void StopDelayedOnValueChanged()
		{
			timer2.Stop();
			timer2Duration = 0;
			timer2Running = false;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!SliderEnabled) return;
			// Ctrl+wheel is left to the base handler and does not change the value.
			if ((ModifierKeys & Keys.Control) != 0) return;
			HandledMouseEventArgs handledMouseEventArgs = e as HandledMouseEventArgs;
			// The cast assumes Windows Forms passes HandledMouseEventArgs for wheel events.
			// Marking it handled keeps the parent from scrolling as well.
			handledMouseEventArgs.Handled = true;
			// scroll by a fixed step based on the format if the shift-key is down
			if ((ModifierKeys & Keys.Shift) != 0)
			{
				if (this.numericFormat != null && this.numericFormat == "F1")
				{
					// Delta is integer-divided by 120 (one notch), so partial deltas from
					// high-resolution wheels add nothing.
					Value += (handledMouseEventArgs.Delta / 120) * .1;
				}
				else
				{
					Value += (handledMouseEventArgs.Delta / 120) * 1;
				}
			}
			else
			{
				Value += (handledMouseEventArgs.Delta / 120) * SmallChange;
			}
			DelayedOnValueChanged();
			CheckHighLight(e);
			base.OnMouseWheel(handledMouseEventArgs);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button != MouseButtons.Left) return;
			Focus();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button != MouseButtons.Left) return;
			if (!SliderEnabled) return;
			if (AppMode.TouchMode) return;
			mouseDownEventArgs = e;
			mouseDownTime = DateTime.Now;
			mouseDownOnHighLight = highLight;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Swipe detection only applies when the press did not start on the thumb; a drag that
			// starts on the thumb is handled by OnMouseMove.
			if (!this.mouseDownOnHighLight && this.mouseDownEventArgs != null)
			{
				// A press and release within one second (10,000,000 ticks) that moves more than 20
				// pixels is treated as a swipe. It steps one unit right or left, like an arrow
				// key, instead of jumping by LargeChange.
				if ((DateTime.Now.Ticks - this.mouseDownTime.Ticks < 10000000) && (Math.Abs(e.X - mouseDownEventArgs.X) > 20))
				{
					if (e.X > mouseDownEventArgs.X)
					{
						OnKeyDown(new KeyEventArgs(Keys.Right));
					}
					else
					{
						OnKeyDown(new KeyEventArgs(Keys.Left));
					}
					OnValueChanged();
					return;
				}
			}
			mouseDownOnHighLight = false;

			if (e.Button != MouseButtons.Left) return;
			if (!SliderEnabled) return;
			if (AppMode.TouchMode) return;
			// Ends a thumb drag. The value was already set during the moves, so the change is
			// reported once here, on release.
			if (sliderMoved)
			{
				Validate();
				OnValueChanged();
				sliderMoved = false;
				return;
			}
			// The click area covers the full control height over the track, so clicks above or
			// below the thin track still count.
			Rectangle clickArea = sliderRectangle;
			clickArea.Y = 1;
			clickArea.Height = Height - 2;
			if (clickArea.Contains(e.X, e.Y))
			{
				if (e.X > sliderRectangle.X + sliderPos)
				{
					// A click steps toward the pointer by at most LargeChange and never past the
					// clicked point. Example: with value 2, LargeChange 2 and a click at value 3,
					// the result is 3, not 4.
					Value = Math.Min(Value + LargeChange, SliderPositionToValue(e.X - sliderRectangle.X));
				}
				else
				{
					Value = Math.Max(Value - LargeChange, SliderPositionToValue(e.X - sliderRectangle.X));
				}
				OnValueChanged();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!SliderEnabled) return;
			if (AppMode.TouchMode) return;
			CheckHighLight(e);
			if (e.Button != MouseButtons.Left) return;
			// Dragging only moves the value when the left button was pressed while the pointer was
			// over the thumb image.
			if (!mouseDownOnHighLight) return;
			// Calculate the new mouse pointers X cordinate within the sliders rectangle.    Then check for
			// bounds.
			sliderPos = Math.Max(0, e.X - sliderRectangle.X);
			sliderPos = Math.Min(sliderPos, sliderRectangle.Width);
			double newValue = SliderPositionToValue(sliderPos);
			// The pixel position is clamped to the track width, so this extra check only matters
			// when SliderPositionToValue returns 0 for a zero-width track.
			if (newValue < minimumValue)
			{
				sliderPos = ValueToSliderPosition(minimumValue);
			}
			else if (newValue > maximumValue)
			{
				sliderPos = ValueToSliderPosition(maximumValue);
			}
			
			Invalidate();
			// Value rounds to the display format and then recomputes sliderPos, so the thumb snaps
			// to the nearest value that can be shown.
			this.Value = SliderPositionToValue(sliderPos);
			sliderMoved = true;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Prior:
				case Keys.Next:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
			}
			return false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!SliderEnabled) return;
			// Cancels any pending delayed event while a key is held. OnKeyUp starts it again, so
			// auto-repeat raises only one event after release.
			StopDelayedOnValueChanged();
			if (e.KeyCode == Keys.Right)
			{
				// Set the value based on the current settings.
				if (this.numericFormat != null && this.numericFormat == "F1")
				{
					Value += .1;
				}
				else
				{
					Value += 1;
				}
			}
			else if (e.KeyCode == Keys.Left)
			{
				// Set the value based on the current settings.
				if (this.numericFormat != null && this.numericFormat == "F1")
				{
					Value -= .1;
				}
				else
				{
					Value -= 1;
				}
			}
			else if (e.KeyCode == Keys.Up)
			{
				Value+=smallChange;
			}
			else if (e.KeyCode == Keys.Down)
			{
				Value-=smallChange;
			}
			else if (e.KeyCode == Keys.Prior)
			{
				Value += LargeChange;
			}
			else if (e.KeyCode == Keys.Next)
			{
				Value -= LargeChange;
			}
			else if ( (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                      (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) )
			{
				// Maps number-pad digit keys to the matching top-row keys. Key codes D0..D9 equal
				// the character codes '0'..'9', so the cast yields the digit.
				char c = (char)(e.KeyCode <= Keys.D9 ? e.KeyCode : e.KeyCode - Keys.NumPad0 + Keys.D0);
				SliderTextBox.Focus();
				// Typing a digit while the slider has focus replaces the text box content with
				// that digit and moves the caret after it, to begin typing a new number.
				SliderTextBox.Text = c.ToString();
				SliderTextBox.SelectionStart = 1;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!SliderEnabled) return;
			if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
			{
				DelayedOnValueChanged();
			}
			else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
			{
				DelayedOnValueChanged();
			}
			else if (e.KeyCode == Keys.Next)
			{
				DelayedOnValueChanged();
			}
			else if (e.KeyCode == Keys.Prior)
			{
				DelayedOnValueChanged();
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			highLight = false;
			KeyboardSingleton.CloseKeyboard();
			Invalidate();
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			var p = PointToClient(Control.MousePosition);
			if (p.X > TitleWidth && p.X < SliderPositionRight)
			{
				if (this.keyboard != null)
				{
					// A second click while the slider keypad is open closes it instead of opening
					// it again.
					var closed = KeyboardSingleton.TypeOf(KeyboardType.Slider);
					KeyboardSingleton.CloseKeyboard();
					if (closed) return;
				}
				if (AppMode.TouchMode)
				{
					if (SliderEnabled)
					{
						KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Slider, this);
					}
				}
			}
		}

		private void SliderTextBox_Click(object sender, EventArgs e)
		{
			if (this.keyboard != null)
			{
				var closed = KeyboardSingleton.TypeOf(KeyboardType.Numeric);
				KeyboardSingleton.CloseKeyboard();
				if (closed) return;
			}
			if (AppMode.TouchMode)
			{
				if (SliderEnabled)
				{
					NumericButtons buttons = NumericButtons.Increment | NumericButtons.LargeIncrement | NumericButtons.DropDown;
					if (this.NumericFormat != "F0")
					{
						buttons = buttons | NumericButtons.DecimalSeperator;
					}

					// The minus key is offered only when Minimum lies more than one SmallChange
					// below zero.
					if (this.Minimum < 0 && this.Minimum < -this.smallChange)
					{
						buttons = buttons | NumericButtons.Negate;
					}
					KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, buttons);
					// Select all values in the text box.
					SliderTextBox.SelectAll();
				}
			}
			Invalidate();
		}

		private void SliderTextBox_LostFocus(object sender, EventArgs e)
		{
			KeyboardSingleton.CloseKeyboard();
			Invalidate();
		}

		public void OnValueChanged()
		{
			StopDelayedOnValueChanged();
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}

		private void SliderTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter is swallowed so it does not beep; validation then happens on leave, on the
			// timer or on Validated.
			if ((e.KeyChar == (char)Keys.Return) || (e.KeyChar == (char)Keys.Enter))
			{
				e.Handled = true;
				return;
			}
			if (AutoValidation)
			{
				// Restarting the timer on each key press means validation runs ValidationDelay ms
				// after the last keystroke.
				this.timer1.Stop();
				this.timer1.Start();
			}
			// Allow negative number care has been taken prior to setting the slider control property Minimum < 0.
			if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar) 
				|| Convert.ToString(e.KeyChar).Equals(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NegativeSign) 
				|| Convert.ToString(e.KeyChar).Equals(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.PositiveSign))
			{
				return;
			}
			// Allow decimal if not whole number format.
			if (this.numericFormat != null 
				&& this.numericFormat != "F0" 
				&& Convert.ToString(e.KeyChar) == (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator))
			{
				return;
			}
			e.Handled = true;
		}

		private void Validate()
		{
			try
			{
				double val = 0;
				// An empty text box is read as 0, which is then clamped into Minimum..Maximum.
				if (!String.IsNullOrEmpty(SliderTextBox.Text))
				{
					val = Convert.ToDouble(SliderTextBox.Text);
				}
				// Text that matches the current value changes nothing and raises no event; this
				// stops repeated validation from firing duplicate events.
				if (val == Value) return;
				if (val >= minimumValue && val <= maximumValue)
				{
					Value = val;
				}
				else if (val < minimumValue)
				{
					Value = minimumValue;
					SliderTextBox.Text = Value.ToString();
				}
				else if (val > maximumValue)
				{
					Value = maximumValue;
					SliderTextBox.Text = Value.ToString();
				}
				// During a drag the event is left to OnMouseUp, so the change is reported only
				// once.
				if (!sliderMoved)
				{
					OnValueChanged();
				}
			}
			catch (Exception)
			{
				SliderTextBox.Text = Value.ToString();
			}
		}

		private void SliderTextBox_Leave(object sender, EventArgs e)
		{
			Validate();
		}

		private void CheckHighLight(MouseEventArgs e)
		{
			bool overThumb = sliderImageRectangle.Contains(e.X, e.Y);
			if (highLight != overThumb)
			{
				Invalidate();
			}
			highLight = overThumb;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			if (ContainsFocus || this.keyboard != null)
			{
				if (appearance.ShowFocusRect && SliderEnabled)
				{
					if (AppMode.TouchMode)
					{
						Rectangle rect = new Rectangle(0, 0, Width, Height);
						GraphicsHelper.DrawRoundedRect(pe.Graphics, rect, 2, Color.FromArgb(124, 154, 214));
						rect = new Rectangle(1, 1, Width - 2, Height - 2);
						GraphicsHelper.DrawRoundedRect(pe.Graphics, rect, 2, Color.FromArgb(124, 154, 214));
					}
					else
					{
						ControlPaint.DrawFocusRectangle(pe.Graphics, ClientRectangle);
					}
				}
			}
			TextRenderer.DrawText(pe.Graphics, 
										Text, 
										Font, 
										titleRectangle, 
										(SliderEnabled) ? ForeColor : SystemColors.GrayText, 
										TextFormatFlags.VerticalCenter);
			DrawSlider(pe);
			Point textBoxPos = SliderTextBox.Location;
			Rectangle inner = new Rectangle(textBoxPos.X - 1, SliderTextBox.Location.Y - 1, SliderTextBox.Size.Width + 1, SliderTextBox.Size.Height + 1);
			if (appearance.ShowTextBoxBorder)
			{
				if (SliderEnabled)
				{
					using (Pen borderPen = new Pen(appearance.TextBoxBorderColor))
					{
						pe.Graphics.DrawRectangle(borderPen, inner);
					}
				}
				else
				{
					using (Pen borderPen = new Pen(Color.Gray))
					{
						pe.Graphics.DrawRectangle(borderPen, inner);
					}
				}
			}
		}

		protected void DrawSlider(PaintEventArgs pe)
		{
			if (sliderRectangle.Width < 1 || sliderRectangle.Height < 1) return;
			if (!AppMode.TouchMode)
			{
				using (Brush br = new SolidBrush(appearance.SliderBackgroundColor))
				{
					pe.Graphics.FillRectangle(br, sliderRectangle);
				}
				using (Pen pen = new Pen(appearance.SliderUpperBorderColor))
				{
					pe.Graphics.DrawLine(pen, sliderRectangle.Left, sliderRectangle.Top, sliderRectangle.Right, sliderRectangle.Top);
				}
				using (Pen pen = new Pen(appearance.SliderLowerBorderColor))
				{
					pe.Graphics.DrawLine(pen, sliderRectangle.Left, sliderRectangle.Bottom - 1, sliderRectangle.Right, sliderRectangle.Bottom - 1);
					pe.Graphics.DrawLine(pen, sliderRectangle.Right, sliderRectangle.Top, sliderRectangle.Right, sliderRectangle.Bottom - 1);
				}
				using (Pen pen = new Pen(Color.DarkGray))
				{
					pe.Graphics.DrawLine(pen, sliderRectangle.Left, sliderRectangle.Top + 1, sliderRectangle.Left, sliderRectangle.Bottom - 1);
				}
			}

			if (AppMode.TouchMode)
			{
				Rectangle r = new Rectangle(sliderRectangle.X - 2, 6, sliderRectangle.Width + 4, sliderRectangle.Bottom + 2);
				ControlPaint.DrawBorder3D(pe.Graphics, r);
				using (Pen pen = new Pen(new System.Drawing.Drawing2D.LinearGradientBrush(r,
					(!SliderEnabled) ? SystemColors.GrayText : Color.Black, Color.AliceBlue,
					System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal), 3))
				{
					r = new Rectangle(sliderRectangle.X, r.Y + 2, sliderPos, r.Height - 4);
					pe.Graphics.FillRectangle(pen.Brush, r);
				}
			}
			else
			{
				Image img = (highLight) ? appearance.SliderButton2 : appearance.SliderButton;
				if (img != null)
				{
					// Scales the thumb image from its 8.25 pt design size to the current font. The
					// scaled copy is disposed after drawing, while the appearance images are left
					// alone.
					img = img.GetThumbnailImage(Convert.ToInt32(img.Width * Font.SizeInPoints / 8.25), Convert.ToInt32(img.Height * Font.SizeInPoints / 8.25), null, IntPtr.Zero);
					// Centres the thumb horizontally on sliderPos. The rectangle is stored so that
					// CheckHighLight can hit-test the thumb.
					sliderImageRectangle = new Rectangle(sliderRectangle.X + this.sliderPos - img.Width / 2, this.Height / 2 - img.Height + 5, img.Width, img.Height);
					if (SliderEnabled)
					{
						pe.Graphics.DrawImage(img, sliderImageRectangle);
					}
					else
					{
						ControlPaint.DrawImageDisabled(pe.Graphics, img, sliderImageRectangle.X, sliderImageRectangle.Y, appearance.SliderBackgroundColor);
					}
					img.Dispose();
				}
			}

			if (appearance.ShowTickMarks && !AppMode.TouchMode)
			{
				// Starts at the first multiple of tickFrequency that is not below Minimum.
				// Example: with Minimum 3 and frequency 5, ticks start at 5. This relies on
				// tickFrequency being positive; otherwise the loop never advances.
				int offset = (int)(minimumValue / tickFrequency);
				double tickValue = offset * tickFrequency;
				if (tickValue < minimumValue)
				{
					tickValue += tickFrequency;
				}
				while (tickValue <= maximumValue)
				{
					DrawTicMark(tickValue, pe.Graphics);
					tickValue += tickFrequency;
				}
			}
		}

		private void DrawTicMark(double value, Graphics graphics)
		{
			int pos = sliderRectangle.X + ValueToSliderPosition(value);
			using (Pen pen = new Pen(appearance.TicsMarkColor))
			{
				graphics.DrawLine(pen, pos, sliderRectangle.Bottom + 6, pos, sliderRectangle.Bottom + 9);
			}
		}

		private void ValidateSmallChange()
		{
			// A SmallChange of zero or less is replaced by one display step, 0.1 for "F1" and 1
			// otherwise. A null format leaves it as set.
			if (this.smallChange <= 0 && this.numericFormat != null)
			{
				if (this.numericFormat == "F1")
				{
					this.smallChange = .1;
				}
				else
				{
					this.smallChange = 1;
				}
			}
		}
	}
}
