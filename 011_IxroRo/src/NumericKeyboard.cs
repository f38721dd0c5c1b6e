/*
 * Builds a 4x4 touch keypad whose layout comes from InitializeComponent; the constructor then
 * turns on custom, double-buffered painting and relabels the decimal key, while ShowButtons
 * toggles the optional keys by bit flags and swaps the background to match.
 */
using System.Threading;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Numeric keyboard.
    /// </summary>
    public partial class NumericKeyboard : KeyboardBase
    {   
        public NumericKeyboard()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Replaces the designer's fixed "," label with the current thread culture's separator,
            // so an en-US culture, for example, shows "." on that key.
            this.KeyButtonDecimalSeparator.Text = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        /// <summary>
        /// Show/hide increment buttons, decimal point button and negate button.
        /// </summary>
        public NumericButtons ShowButtons
        {
            get
            {
                return showButtons;
            }
            set
            {
                showButtons = value;

                // Each test masks one flag out of the combined value; both increment buttons
                // follow the same Increment bit, so they are always shown or hidden together.
                this.IncrementButtonUp.Visible = (value & NumericButtons.Increment) > 0;
                this.IncrementButtonDown.Visible = (value & NumericButtons.Increment) > 0;
                this.KeyButtonDecimalSeparator.Visible = (value & NumericButtons.DecimalSeperator) > 0;
                this.KeyButtonNegate.Visible = (value & NumericButtons.Negate) > 0;

                // Set background image resource based on increment buttons visible.
                if((value & NumericButtons.Increment) > 0)
                    this.BackgroundImage = Properties.Resources.numPad_UpDown_bg;
                else
                    this.BackgroundImage = Properties.Resources.numPad_bg;
            }
        }
        
        /// <summary>
        /// The control that the keyboard is targetting, for example a TextBox.
        /// </summary>
        public override Control DestinationControl
        {
            get
            {
                return base.DestinationControl;
            }
            set
            {
                // Only forwards to KeyboardBase; this keyboard adds no handling of its own when
                // the target changes.
                base.DestinationControl = value;
            }
        }
    }
}
