using System;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// NumericUpDown that checks typed text once typing pauses for ValidationDelay.
    /// </summary>
    public class NumericUpDown : System.Windows.Forms.NumericUpDown
    {
        private Timer timer = new Timer();
        private int validationDelay = 2000;
        private bool autoValidation = true;

        public NumericUpDown()
        {
            timer.Tick += timer_Tick;
            timer.Interval = validationDelay;
        }

        public int ValidationDelay { get { return validationDelay; } set { validationDelay = value; timer.Interval = validationDelay; } }

        public bool AutoValidation { get { return autoValidation; } set { autoValidation = value; } }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Each keystroke restarts the timer.
            if (autoValidation)
            {
                timer.Stop();
                timer.Start();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            ValidateEditText();
        }
    }
}
