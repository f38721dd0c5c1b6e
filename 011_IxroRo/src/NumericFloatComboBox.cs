using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxroRo
{
	public class NumericFloatComboBox : ComboBox
	{
		#region Construction
		private Timer timer = new Timer();

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="NumericFloatComboBox"/> class.
		/// </summary>
		public NumericFloatComboBox( )
		{
			// Attach the timer tick event
			timer.Tick += new EventHandler(timer_Tick);
			// Starts equal to the validationDelay default of 2000, so the timer and
			// ValidationDelay agree until the property is set.
			timer.Interval = 2000;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}

		#endregion

        /// <summary>
        /// current value
        /// </summary>
        private double floatValue;

        #region Events

        public event EventHandler ValueChanged;

        #endregion Events

        #region Public properties

        public double Value
        {
            get
            {
                return floatValue;
            }
            set
            {
                // Clamping comes before the list lookup, so with Maximum 100 an entry of 150 shows
                // and stores 100. Changing Minimum or Maximum later does not re-clamp the stored
                // value.
                if (value < minimum)
                    value = minimum;
                if (value > maximum)
                    value = maximum;

                // place in list if it exists
                if (Items.Contains(value))
                    SelectedItem = value;
                else // otherwise just set the text
                    Text = value.ToString("F1");

                floatValue = value;
            }
        }

        /// <summary>
        /// Delay in ms before updating the listbox after
        /// typing.  This prevents it from updating whilst
        /// typing values.
        /// </summary>
        private int validationDelay = 2000;
        public int ValidationDelay
        {
            get
            {
                return validationDelay;
            }
            set
            {
                validationDelay = value;
                timer.Interval = validationDelay;
            }
        }

        /// <summary>
        /// True if to automatically validate after the
        /// specified delay has passed.
        /// </summary>
        private bool autoValidation = true;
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
        /// Minimum value
        /// </summary>
        private double minimum = 0.0;
        public double Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                minimum = value;
            }
        }

        /// <summary>
        /// Maximum value
        /// </summary>
        private double maximum = 100.0;
        public double Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = value;
            }
        }

        #endregion Public properties

        #region Private methods

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // show the keyboard
            if (AppMode.TouchMode && Visible && Enabled)
            {
                // see what buttons we can show
                NumericButtons buttons = NumericButtons.DecimalSeperator;
                // The Negate key is offered only when negative values are in range.
                if (minimum < 0.0)
                    buttons |= NumericButtons.Negate;

                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, buttons);
                // With all text selected, the first keypad press replaces the whole entry.
                SelectAll();
            }
            else
            {
                KeyboardSingleton.CloseKeyboard();
            }
		}

		protected override void  OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			KeyboardSingleton.CloseKeyboard();
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			DoValidate();
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating (e);
			DoValidate();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// don't allow enter!
			if (e.KeyChar == (char)Keys.Enter || e.KeyChar == (char)Keys.Return)
			{
				// Swallowed before the base call, so KeyPress subscribers never see Enter.
				e.Handled = true;
				return;
			}

			base.OnKeyPress (e);

            // don't allow invalid chars
            e.Handled = !InputCharHelper.IsFloatChar(e.KeyChar);

            // don't do anything if the combo box is dropped down
            if (DroppedDown)
                return;

            // Restarting on every key press means validation runs ValidationDelay ms after the
            // last key, not the first.
            if (autoValidation)
            {
                timer.Stop();
                timer.Start();
            }
        }

        private void DoValidate()
        {
            try
            {
                Value = Convert.ToDouble(Text);
            }
            catch (Exception)
            {
                Value = minimum;
            }

            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so one pause in typing gives exactly one validation.
            timer.Stop();
            DoValidate();
        }

        #endregion Private methods

    }
}
