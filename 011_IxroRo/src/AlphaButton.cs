using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxroRo.Properties;

namespace IxroRo
{
    /// <summary>
    /// Defines the alphabetic button.
    /// </summary>
    public class AlphaButton : KeyButton
    {
        #region Declarations

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Defines the logic behind this <see cref="AlphaButton"/>
        /// </summary>
        protected AlphaButtonLogic logic;
        /// <summary>
        /// Defines the current <see cref="AlphaModifier"/> used by this button.
        /// </summary>
        protected AlphaModifier currentModifier;
        /// <summary>
        /// Defines the current <see cref="KeyState"/> of this <see cref="AlphaButton"/>.
        /// </summary>
        protected KeyState state;

        #endregion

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
        /// <summary>
        /// Initializes a new instance of the <see cref="AlphaButton"/> class.
        /// </summary>
        public AlphaButton()
            : base()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets the <see cref="AlphaButtonLogic"/>, which defines the behaviour of this <see cref="AlphaButton"/>.
        /// <para>Defines the caption and unicode values for each <see cref="AlphaModifier "/>.</para>
        /// <para>Defines the functions this <see cref="AlphaButton"/> performs.</para>
        /// </summary>
        /// <value>The logic.</value>
        /// <see cref="AlphaButtonLogic"/>
        /// <see cref="AlphaModifier"/>
        /// <see cref="KeyButtonFunction"/>
        public AlphaButtonLogic Logic
        {
            get
            {
                return logic;
            }

            set
            {
                logic = value;
                // Reading ButtonFunction here means a null Logic value throws.
                switch (logic.ButtonFunction)
                {
                    case KeyButtonFunction.BackSpace:
                        this.BackgroundImage = Resources.backKey_Off;
                        this.BackgroundImageDown = Resources.backKey_On;
                        break;
                    case KeyButtonFunction.Space:
                        // ButtonWidth picks the space bar image: above 8 the wide image, 5 to 8
                        // the medium one, otherwise a normal key.
                        if (logic.ButtonWidth > 8)
                        {
                            this.BackgroundImage = Resources.spaceBar_Off;
                            this.BackgroundImageDown = Resources.spaceBar_On;
                        }
                        else if (logic.ButtonWidth > 4)
                        {
                            this.BackgroundImage = Resources.spaceBar_4_Off;
                            this.BackgroundImageDown = Resources.spaceBar_4_On;
                        }
                        else
                        {
                            this.BackgroundImage = Resources.key_Off;
                            this.BackgroundImageDown = Resources.key_On;
                        }
                        break;
                    case KeyButtonFunction.Shift:
                        this.BackgroundImage = Resources.shiftKey_Off;
                        // Shift and AltGr also set the released image directly, because their
                        // SetBackgroundImage override never swaps images and CurrentModifier uses
                        // this field.
                        this.backgroundImageUp = Resources.shiftKey_Off;
                        this.BackgroundImageDown = Resources.shiftKey_On;
                        break;
                    case KeyButtonFunction.Left:
                        this.BackgroundImage = Resources.arrowKeyLeft_Off;
                        this.BackgroundImageDown = Resources.arrowKeyLeft_On;
                        break;
                    case KeyButtonFunction.Right:
                        this.BackgroundImage = Resources.arrowKeyRight_Off;
                        this.BackgroundImageDown = Resources.arrowKeyRight_On;
                        break;
                    case KeyButtonFunction.Enter:
                        this.BackgroundImage = Resources.enterButton_Off;
                        this.BackgroundImageDown = Resources.enterButton_On;
                        break;
                    case KeyButtonFunction.AltGr:
                        this.BackgroundImage = Resources.key_Off;
                        this.backgroundImageUp = Resources.key_Off;
                        this.BackgroundImageDown = Resources.key_On_Alt;
                        break;
                    case KeyButtonFunction.Up:
                        this.BackgroundImage = Resources.arrowKeyUp_Off;
                        this.BackgroundImageDown = Resources.arrowKeyUp_On;
                        break;
                    case KeyButtonFunction.Down:
                        this.BackgroundImage = Resources.arrowKeyDown_Off;
                        this.BackgroundImageDown = Resources.arrowKeyDown_On;
                        break;                    
                    default:
                        this.BackgroundImage = Resources.key_Off;
                        this.BackgroundImageDown = Resources.key_On;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the function.
        /// </summary>
        /// <value>The function.</value>
        [DefaultValue(KeyButtonFunction.Alpha)]
        public override KeyButtonFunction Function
        {
            get { if (logic == null) return KeyButtonFunction.Alpha; return logic.ButtonFunction; }
            // Without logic the value is discarded, and the getter then reports Alpha.
            set { if (logic != null) logic.ButtonFunction = value; }
        }

        /// <summary>
        /// Gets or sets the state.
        /// <para>KeyState None</para>
        /// <para>KeyState Highlight</para>
        /// <para>KeyState Guess</para>
        /// <para>KeyState Guess | Highlight</para>
        /// <para>KeyState Silent</para>
        /// </summary>
        /// <value>The state.</value>
        /// <see cref="KeyState"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KeyState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Gets the key code.
        /// </summary>
        /// <value>The key code.</value>
        public string KeyCode
        {
            get
            {
                // A non-zero unicode value for the current modifier wins over the stored caption;
                // with neither, the key code is empty. The modifier is used as an array index, so
                // both arrays need an entry for every modifier.
                if (logic != null && logic.ButtonUniCode[(int)currentModifier] != 0)
                    return Helper.UnicodeToString(logic.ButtonUniCode[(int)currentModifier]);
                else if (logic != null && logic.ButtonText[(int)currentModifier] != null)
                    return logic.ButtonText[(int)currentModifier];
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the current modifier.
        /// </summary>
        /// <value>The current modifier.</value>
        public AlphaModifier CurrentModifier
        {
            get { return currentModifier; }
            set
            {
                currentModifier = value;
                if (logic == null) return;

                // The caption prefers the stored text and falls back to the unicode value.
                this.Text = logic.ButtonText[(int)value] != null ? logic.ButtonText[(int)value] : Helper.UnicodeToString(logic.ButtonUniCode[(int)value]);
                //Escape the "&" character for the AutoEllipsis feature to render correctly.
                if (this.Text == "&")
                {
                    // A single ampersand would be taken as a mnemonic prefix and not drawn, so it
                    // is doubled.
                    this.Text = "&&";
                }
                if (this.Function == KeyButtonFunction.Shift)
                {
                    // The Shift key looks pressed while either shift modifier is active, whatever
                    // the mouse is doing.
                    this.BackgroundImage = (currentModifier == AlphaModifier.Shift || currentModifier == AlphaModifier.ShiftAltGr) ? backgroundImageDown : backgroundImageUp;
                }
                else if (this.Function == KeyButtonFunction.AltGr)
                {
                    this.BackgroundImage = (currentModifier == AlphaModifier.AltGr || currentModifier == AlphaModifier.ShiftAltGr) ? backgroundImageDown : backgroundImageUp;

                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            if (Function == KeyButtonFunction.SwitchEnglish)
            {
                // Top outlines the upper half of the key and Bottom the lower half; Top wins
                // if both flags are set. Each box is inset 7 pixels on the sides.
                if ((State & KeyState.Top) > 0)
                {
                    Rectangle rect = new Rectangle(this.DisplayRectangle.X + 7, this.DisplayRectangle.Y + 5,
                        this.DisplayRectangle.Width - 14, (this.DisplayRectangle.Height / 2) - 6);
                    GraphicsHelper.DrawRoundedRect(g, rect, 2, Color.Black);
                }
                else if ((State & KeyState.Bottom) > 0)
                {
                    Rectangle rect = new Rectangle(this.DisplayRectangle.X + 7, (this.DisplayRectangle.Height / 2) + 1, 
                        this.DisplayRectangle.Width - 14, (this.DisplayRectangle.Height / 2) - 6);
                    GraphicsHelper.DrawRoundedRect(g, rect, 2, Color.Black);
                }
            }
        }

        /// <summary>
        /// Sets the background image.
        /// </summary>
        protected override void SetBackgroundImage()
        {
            // Shift and AltGr images follow CurrentModifier, so mouse presses do not swap them.
            if (Function != KeyButtonFunction.Shift && Function != KeyButtonFunction.AltGr)
            {
                base.SetBackgroundImage();
            }
        }
    }
}
