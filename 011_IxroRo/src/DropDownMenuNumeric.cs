/*
 * Numeric variant of the drop-down text control that turns typed or picked text into a clamped
 * integer. Key presses are filtered to integer characters and restart a timer. DoValidate runs
 * when the timer fires, when the control validates or when a menu item is picked. It parses the
 * raw text, clamps it through Value and raises ValueChanged. Value writes back a display string
 * made of the number plus Description.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxroRo {
	public class DropDownMenuNumeric : DropDownTextBoxMenu {
		private int minimum;
		private int maximum = 100;
		private int value;
		private string description = "";
		private Timer timer = new Timer();
		private int validationDelay = 2000;
		private bool autoValidation = true;
		private bool unsignedInt;

		public event EventHandler ValueChanged;

		public DropDownMenuNumeric() {
			Validating += NumericDropDownMenu_Validating;
			MenuItemSelectedEvent += NumericDropDownMenu_MenuItemSelectedEvent;

			textBox.KeyPress += NumericDropDownMenu_KeyPress;

			timer.Tick += timer_Tick;
			timer.Interval = 2000;
		}

		public int ValidationDelay { get { return validationDelay; } set { validationDelay = value; timer.Interval = validationDelay; } }

		public bool AutoValidation { get { return autoValidation; } set { autoValidation = value; } }

		public int Value {
			get { return value; }
			set {
				// Clamps into [Minimum, Maximum]: with 0..100, 150 becomes 100 and -4 becomes 0.
				// The upper check runs last, so if Minimum exceeds Maximum the result is Maximum.
				if (value < minimum) {
					value = minimum;
				}

				if (value > maximum) {
					value = maximum;
				}

				if (MenuItemsContains(value.ToString())) {
					dropDownButton.SelectedText = value.ToString();
				}

				Text = value.ToString();
				textBox.SelectionStart = TextBox.Text.Length;

				this.value = value;
			}
		}

		[DefaultValue("")]
		public string Text {
			get { return text; }
			set {
				text = value;
				dropDownButton.SelectedText = value;
				// The description goes only into the shown string; the raw text field keeps just
				// the number for DoValidate to parse.
				if (!string.IsNullOrEmpty(description)) value = string.Format("{0} {1}", value.ToString(), description);
				settingDisplayText = true;
				try {
					TextBox.Text = ControlHelper.GetCompressedString(ControlHelper.ConvertToDisplayName(value), Font, TextBox.Width - 10 - (markedText ? 5: 0)) + (markedText ? "*" : "");
				} finally {
					settingDisplayText = false;
				}
			}
		}

		public int Minimum { get { return minimum; } set { minimum = value; } }

		public int Maximum { get { return maximum; } set { maximum = value; } }

		public bool UnsignedInt { get { return unsignedInt; } set { unsignedInt = value; } }

		public string Description { get { return description; } set { description = value; } }

		private void timer_Tick(object sender, EventArgs e) {
			timer.Stop();
			DoValidate();
		}

		protected override void OnValidating(CancelEventArgs e) {
			// The base call raises Validating, whose handler already validates; a pending timer is
			// stopped here so it does not validate again later.
			base.OnValidating(e);

			if (timer.Enabled) {
				timer.Stop();
				DoValidate();
			}
		}

		private void NumericDropDownMenu_KeyPress(object sender, KeyPressEventArgs e) {
			if (e.KeyChar == Convert.ToChar(13) || e.KeyChar == Convert.ToChar(13)) {
				e.Handled = true;
				return;
			}

			if (unsignedInt) {
				e.Handled = !InputCharHelper.IsUnsignedIntegerChar(e.KeyChar);
			} else {
				e.Handled = !InputCharHelper.IsIntegerChar(e.KeyChar);
			}

			

			// Restarted on every non-Enter key, accepted or not, so validation waits for
			// ValidationDelay ms without typing.
			if (autoValidation) {
				timer.Stop();
				timer.Start();
			}
		}

		public void DoValidate() {
			try {
				// Parses the raw text kept by the base class, not the display string; empty or
				// non-numeric text falls back to Minimum.
				Value = Convert.ToInt32(text);
			} catch (Exception) {
				Value = minimum;
			}

			if (ValueChanged != null) ValueChanged(this, new EventArgs());
		}

		private void NumericDropDownMenu_MenuItemSelectedEvent(object sender, MenuItemSelectedEventArgs e) {
			DoValidate();
		}

		private void NumericDropDownMenu_Validating(object sender, CancelEventArgs e) {
			DoValidate();
		}

		protected override void textBox_Click(object sender, EventArgs e) {
			if (AppMode.TouchMode && Visible && Enabled && !textBox.ReadOnly) {
				NumericButtons numericButtons = NumericButtons.Increment;
				// A negative Maximum allows only negative values, so the keypad also gets a sign
				// key: Maximum -5 gives Increment|Negate.
				if (Maximum < 0) {
					numericButtons |= NumericButtons.Negate;
				}

				KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, numericButtons);
				textBox.SelectAll();
			} else {
				KeyboardSingleton.CloseKeyboard();
			}
		}

		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);
			SetControlBounds();
			// The base layout rebuilt the display without the description; this class's own Text
			// setter puts the suffix back.
			Text = Text;
		}
	}
}
