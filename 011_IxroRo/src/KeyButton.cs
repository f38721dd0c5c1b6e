using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxroRo.Properties;

namespace IxroRo
{
    /// <summary>
    /// Defines a <see cref="RepeatButton"/> that is used as a keypad button
    /// </summary>
    public class KeyButton : RepeatButton
    {
        #region Declarations
        /// <summary>
        /// Defines the function that this key performs
        /// </summary>
        protected KeyButtonFunction function;

        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyButton"/> class.
        /// </summary>
        public KeyButton()
            : base()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // A click on a key leaves the focus on the edited control.
            SetStyle(ControlStyles.Selectable, false);

            this.Margin = new Padding(0);
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Size = new Size(48, 48);
            this.UseVisualStyleBackColor = false;

            // The font goes through the overridden Font setter, but the caption is still empty
            // here, so no shrinking happens yet.
            Font = new Font("Verdana", 18, FontStyle.Bold, GraphicsUnit.Point, (byte)(0));
        }

        /// <summary>
        /// Gets or sets the function.
        /// </summary>
        /// <value>The function.</value>
        [DefaultValue(KeyButtonFunction.None)]
        public virtual KeyButtonFunction Function
        {
            get { return function; }
            set
            {
                function = value;
                switch (function)
                {
                    case KeyButtonFunction.BackSpace:
                        this.BackgroundImage = Resources.backKey_Off;
                        this.BackgroundImageDown = Resources.backKey_On;
                        break;
                    case KeyButtonFunction.Space:
                        this.BackgroundImage = Resources.key_Off;
                        this.BackgroundImageDown = Resources.key_On;
                        break;
                    case KeyButtonFunction.Ok:
                        this.BackgroundImage = Resources.checkMarkButton_Off;
                        this.BackgroundImageDown = Resources.checkMarkButton_On;
                        break;
                    case KeyButtonFunction.IncrementUp:
                        this.BackgroundImage = Resources.NumPad_spinButtonUp_Off;
                        this.BackgroundImageDown = Resources.NumPad_spinButtonUp_On;
                        break;
                    case KeyButtonFunction.IncrementDown:
                        this.BackgroundImage = Resources.NumPad_spinButtonDown_Off;
                        this.BackgroundImageDown = Resources.NumPad_spinButtonDown_On;
                        break;
                    default:
                        //Default Key
                        this.BackgroundImage = Resources.key_Off;
                        BackgroundImageDown = Resources.key_On;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Every font assignment is shrunk to fit the current caption and size.
                base.Font = TrimFont(value);
            }
        }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Reassigning the current font reruns TrimFont so the new caption fits; a shorter
                // caption keeps the smaller font because trimming never grows it.
                this.Font = Font;
            }
        }

        /// <summary>
        /// Trims the font so that the text fits within the button.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns></returns>
        private Font TrimFont(Font font)
        {
            //If the font wont fit whithin the buttonwidth then use smaller font.
            if (font.Size < 6)
                return font;
            if (!string.IsNullOrEmpty(this.Text))
            {
                Size size = TextRenderer.MeasureText(this.Text, font);
                // The caption must leave a 4-pixel margin on each side; e.g. a 48x48 button allows
                // 40x40 pixels of text.
                if (size.Width > Width - 8 ||
                    TextRenderer.MeasureText(this.Text, font).Height > Height - 8)
                {
                    // Shrinks in half-point steps and measures again until the text fits or the
                    // size drops below 6.
                    font = TrimFont(new Font(font.FontFamily, font.Size - 0.5f, font.Style));
                }
            }
            return font;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {   
            base.OnPaint(e);
        }

        #region Component Designer generated code

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">
        /// Disposing
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required to be called from constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
