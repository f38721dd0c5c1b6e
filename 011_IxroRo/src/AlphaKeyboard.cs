/*
 * Implements an on-screen alphabetic keyboard that turns key presses into keystrokes for the
 * destination control. It sends them through SendKeys, or through SendInputHelper for circumflex
 * combinations that still contain a "^". KeyboardBase routes each clicked key to the overridden
 * SendKey, which types text, toggles the Shift/AltGr modifier held by the embedded
 * AlphaKeyboardControl, or switches the destination's IME mode. The UI culture captured at
 * construction decides which IME mode counts as native for Chinese, Japanese and Korean. Assigning
 * DestinationControl subscribes to its ImeModeChanged so the SwitchEnglish key keeps following the
 * IME, whoever changes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Key buttons are matched by KeyButtonFunction, and alphabetic keys are expected to be
    /// AlphaButton instances carrying a KeyCode.
    /// </summary>
    public class AlphaKeyboard : KeyboardBase
    {
        /// <summary>
        /// Static, so every AlphaKeyboard shares one layout path; it is only written through
        /// LayoutPath, which also hands it to AlphaBuilder.
        /// </summary>
        private static string layoutPath;
        /// <summary>
        /// Dead-key flag: set when a "^" key is pressed and cleared by the next typed character or
        /// by a navigation or edit key.
        /// </summary>
        private bool circumflexPressed = false;
        /// <summary>
        /// Read by ToggleEnglish, SetKeyState and SetInitialImeMode; it is assigned only in the
        /// constructor, so the culture is fixed for the keyboard's lifetime.
        /// </summary>
        private CultureInfo cultureInfo;
        private IContainer components;
        private KeyButton KeyButtonOK;
        private AlphaKeyboardControl alphaKeyboardControl1;

        public AlphaKeyboard()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Overrides the designer location so the OK key sits at the bottom-right of the key
            // area; with the designer sizes, x = 736 + 12 + 0 - 10 = 738 and y = 260 - 37 + 0 - 3
            // = 220.
            this.KeyButtonOK.Location = new Point(alphaKeyboardControl1.Right + alphaKeyboardControl1.Margin.Left + KeyButtonOK.Margin.Left - KeyButtonOK.Margin.Right, alphaKeyboardControl1.Bottom - KeyButtonOK.Height + KeyButtonOK.Margin.Top - KeyButtonOK.Margin.Bottom);
            this.cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            Helper.SetCurrentInputLanguage(this.cultureInfo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

            // Detaches the ImeModeChanged handler so the destination no longer calls SetKeyState
            // on a disposed keyboard.
            if (this.DestinationControl != null)
            {
                this.DestinationControl.ImeModeChanged -= new EventHandler(this.destinationControl_ImeModeChanged);
            }
        }

        public override Control DestinationControl
        {
            get { return base.DestinationControl; }
            set
            {
                // The old destination must be unhooked before the base value changes, or its IME
                // changes would keep updating this keyboard's keys.
                if (this.DestinationControl != null)
                {
                    this.DestinationControl.ImeModeChanged -= new EventHandler(this.destinationControl_ImeModeChanged);
                }

                base.DestinationControl = value;

                if (this.DestinationControl != null)
                {
                    this.DestinationControl.ImeModeChanged += new EventHandler(this.destinationControl_ImeModeChanged);
                    // The new destination is first forced to the culture's starting IME mode, and
                    // only then read back by SetKeyState to draw the SwitchEnglish key.
                    this.SetInitialImeMode();
                    this.SetKeyState();
                }
            }
        }

        public static string LayoutPath
        {
            get { return layoutPath; }
            set 
            {
                // Setting the path here also propagates it to AlphaBuilder, so both always hold
                // the same value.
                layoutPath = value;
                AlphaBuilder.LayoutPath = layoutPath;
            }
        }

        /// <summary>
        /// Replaces the base SendKey entirely: Cancel has no case and is ignored, and Ok only
        /// closes the keyboard without the base class's slider commit.
        /// </summary>
        protected override void SendKey(KeyButton keyButton)
        {
            if (keyButton != null)
            {
                switch (keyButton.Function)
                {
                    case KeyButtonFunction.Left:
                    case KeyButtonFunction.Right:
                    case KeyButtonFunction.Up:
                    case KeyButtonFunction.Down:
                    case KeyButtonFunction.Enter:
                    case KeyButtonFunction.BackSpace:
                        // Navigation and edit keys drop a pending circumflex; the function name is
                        // upper-cased into SendKeys syntax, e.g. Left becomes "{LEFT}".
                        this.circumflexPressed = false;
                        SendKeys.SendWait("{" + keyButton.Function.ToString().ToUpper() + "}");
                        break;

                    case KeyButtonFunction.Alpha:
                        AlphaButton alphaButton = keyButton as AlphaButton;
                        // The text typed comes from the button's KeyCode, so it reflects the
                        // current modifier layout rather than the button label.
                        this.SendKeysToKeyboard(alphaButton.KeyCode);
                        break;

                    case KeyButtonFunction.Space:
                        this.SendKeysToKeyboard(" ");
                        break;

                    case KeyButtonFunction.Shift:
                        this.ToggleShiftMode();
                        break;

                    case KeyButtonFunction.AltGr:
                        this.ToggleAltGrMode();
                        break;

                    case KeyButtonFunction.SwitchEnglish:
                        this.ToggleEnglish();
                        break;

                    case KeyButtonFunction.Ok:
                        KeyboardSingleton.CloseKeyboard();
                        break;
                }
            }
        }

        /// <summary>
        /// Expects a non-empty keyText, because the circumflex branch reads its first character.
        /// </summary>
        private void SendKeysToKeyboard(string keyText)
        {
            if (this.circumflexPressed)
            {
                // Combines the pending circumflex with the typed character. A result that still
                // contains "^" goes out as Unicode input, because SendKeys would read "^" as the
                // Ctrl modifier.
                string text = Helper.GetCircumflexString(keyText[0]);
                if (text.Contains("^"))
                {
                    SendInputHelper.SendUnicodeString(text);
                }
                else
                {
                    SendKeys.SendWait(text);
                }
                circumflexPressed = false;
            }
            else if (keyText == "^")
            {
                // A lone "^" sends nothing at that point; it only arms the dead key for the next
                // character.
                circumflexPressed = true;
            }
            else if (keyText == "+" || keyText == "%" || keyText == "~" || keyText == "(" || keyText == ")" || keyText == "{" || keyText == "}" || keyText == "[" || keyText == "]")
            {
                // These characters have special meaning to SendKeys, so they are wrapped in braces
                // to be typed literally, e.g. "+" is sent as "{+}".
                SendKeys.SendWait("{" + keyText + "}");
            }
            else
            {
                // While the destination is in Hiragana mode, the U+00A5 yen sign is sent as a
                // backslash instead.
                if (this.DestinationControlImeModeGet() == ImeMode.Hiragana && keyText == Helper.UnicodeToString(0xA5))
                {
                    keyText = "\\";
                }
                SendKeys.SendWait(keyText);
            }
        }

        /// <summary>
        /// Flips only the Shift part of the modifier and keeps AltGr as it is, e.g. AltGr becomes
        /// ShiftAltGr and ShiftAltGr becomes AltGr.
        /// </summary>
        private void ToggleShiftMode()
        {
            switch (this.alphaKeyboardControl1.Modifier)
            {
                case AlphaModifier.None:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.Shift;
                    break;

                case AlphaModifier.Shift:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.None;
                    break;

                case AlphaModifier.AltGr:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.ShiftAltGr;
                    break;

                case AlphaModifier.ShiftAltGr:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.AltGr;
                    break;
            }
        }

        /// <summary>
        /// Flips only the AltGr part and keeps Shift as it is, e.g. Shift becomes ShiftAltGr.
        /// </summary>
        private void ToggleAltGrMode()
        {
            switch (this.alphaKeyboardControl1.Modifier)
            {
                case AlphaModifier.None:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.AltGr;
                    break;

                case AlphaModifier.Shift:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.ShiftAltGr;
                    break;

                case AlphaModifier.AltGr:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.None;
                    break;

                case AlphaModifier.ShiftAltGr:
                    this.alphaKeyboardControl1.Modifier = AlphaModifier.Shift;
                    break;
            }
        }

        /// <summary>
        /// Toggles between the culture's native IME mode and its Latin mode, e.g. for JPN, Hiragana
        /// becomes Off and any other mode becomes Hiragana; other cultures leave the IME untouched.
        /// </summary>
        public void ToggleEnglish()
        {
            ImeMode destinationControlImeMode = this.DestinationControlImeModeGet();
            switch (this.cultureInfo.ThreeLetterWindowsLanguageName)
            {
                case "CHT":
                case "CHS":
                    if (destinationControlImeMode == ImeMode.On)
                    {
                        this.DestinationControlImeModeSet(ImeMode.Off);
                    }
                    else
                    {
                        this.DestinationControlImeModeSet(ImeMode.On);
                    }
                    break;

                case "JPN":
                    if (destinationControlImeMode == ImeMode.Hiragana)
                    {
                        this.DestinationControlImeModeSet(ImeMode.Off);
                    }
                    else
                    {
                        this.DestinationControlImeModeSet(ImeMode.Hiragana);
                    }
                    break;

                case "KOR":
                    if (destinationControlImeMode == ImeMode.Hangul)
                    {
                        this.DestinationControlImeModeSet(ImeMode.Alpha);
                    }
                    else
                    {
                        this.DestinationControlImeModeSet(ImeMode.Hangul);
                    }
                    break;
            }
            // Redraws the SwitchEnglish key even when the ImeModeChanged event also fires, so the
            // key matches the mode just set.
            this.SetKeyState();
        }

        /// <summary>
        /// Reads the destination's ImeMode on its UI thread via Invoke when needed; a null
        /// destination or a logged exception yields ImeMode.NoControl.
        /// </summary>
        protected ImeMode DestinationControlImeModeGet()
        {
            if (this.DestinationControl == null) return ImeMode.NoControl;
            try
            {
                if (this.DestinationControl.InvokeRequired)
                {
                    return (ImeMode)this.DestinationControl.Invoke(new InvocationHandlerGet(this.InvokeDestinationControlImeModeGet));
                }
                else
                {
                    return this.InvokeDestinationControlImeModeGet();
                }
            }
            catch (Exception e)
            {
                Helper.LogError(e);
            }
            return ImeMode.NoControl;
        }

        protected ImeMode InvokeDestinationControlImeModeGet()
        {
            if (this.DestinationControl != null)
            {
                return this.DestinationControl.ImeMode;
            }
            else
            {
                return ImeMode.NoControl;
            }
        }

        /// <summary>
        /// Writes the IME mode on the destination's UI thread; a missing destination does nothing,
        /// and exceptions are logged rather than thrown.
        /// </summary>
        protected void DestinationControlImeModeSet(ImeMode imeMode)
        {
            if (this.DestinationControl == null) return;
            try
            {
                if (this.DestinationControl.InvokeRequired)
                {
                    this.DestinationControl.Invoke(new InvocationHandlerSet(this.InvokeDestinationControlImeModeSet), new object[] { imeMode });
                }
                else
                {
                    this.InvokeDestinationControlImeModeSet(imeMode);
                }
            }
            catch (Exception e)
            {
                Helper.LogError(e);
            }
        }

        /// <summary>
        /// Typed delegates so the getter and setter can be passed to Control.Invoke, which accepts
        /// only a Delegate.
        /// </summary>
        protected delegate ImeMode InvocationHandlerGet();

        protected delegate void InvocationHandlerSet(ImeMode imeMode);

        protected void InvokeDestinationControlImeModeSet(ImeMode imeMode)
        {
            if (this.DestinationControl != null)
            {
                this.DestinationControl.ImeMode = imeMode;
            }
        }

        /// <summary>
        /// Keeps the SwitchEnglish key in step when the IME mode changes from outside this
        /// keyboard.
        /// </summary>
        private void destinationControl_ImeModeChanged(object sender, EventArgs e)
        {
            this.SetKeyState();
        }

        /// <summary>
        /// The native IME mode marks SwitchEnglish as Top and clears Bottom; any other mode does
        /// the reverse. Cultures other than CHS, CHT, JPN and KOR change no key.
        /// </summary>
        private void SetKeyState()
        {
            ImeMode destinationControlImeMode = this.DestinationControlImeModeGet();
            switch (this.cultureInfo.ThreeLetterWindowsLanguageName)
            {
                case "CHT":
                case "CHS":
                    if (destinationControlImeMode == ImeMode.On)
                    {
                        this.SetKeyState(this.alphaKeyboardControl1, KeyButtonFunction.SwitchEnglish, KeyState.Top, KeyState.Bottom);
                    }
                    else
                    {
                        this.SetKeyState(this.alphaKeyboardControl1, KeyButtonFunction.SwitchEnglish, KeyState.Bottom, KeyState.Top);
                    }
                    break;

                case "JPN":
                    if (destinationControlImeMode == ImeMode.Hiragana)
                    {
                        this.SetKeyState(this.alphaKeyboardControl1, KeyButtonFunction.SwitchEnglish, KeyState.Top, KeyState.Bottom);
                    }
                    else
                    {
                        this.SetKeyState(this.alphaKeyboardControl1, KeyButtonFunction.SwitchEnglish, KeyState.Bottom, KeyState.Top);
                    }
                    break;

                case "KOR":
                    if (destinationControlImeMode == ImeMode.Hangul)
                    {
                        this.SetKeyState(this.alphaKeyboardControl1, KeyButtonFunction.SwitchEnglish, KeyState.Top, KeyState.Bottom);
                    }
                    else
                    {
                        this.SetKeyState(this.alphaKeyboardControl1, KeyButtonFunction.SwitchEnglish, KeyState.Bottom, KeyState.Top);
                    }
                    break;
            }
        }

        /// <summary>
        /// When on, adds setState and clears Neutral; when off, adds Neutral and clears setState.
        /// </summary>
        private void SetKeyState(Control parentControl, KeyButtonFunction function, KeyState setState, Boolean on)
        {
            if (on)
            {
                SetKeyState(parentControl, function, setState, KeyState.Neutral);
            }
            else
            {
                SetKeyState(parentControl, function, KeyState.Neutral, setState);
            }
        }

        /// <summary>
        /// Walks the control tree depth-first and updates every AlphaButton with the given
        /// function; a matching button's own children are not searched.
        /// </summary>
        private void SetKeyState(Control parentControl, KeyButtonFunction function, KeyState setState, KeyState removeState)
        {
            foreach (Control control in parentControl.Controls)
            {
                AlphaButton button = control as AlphaButton;

                if (button != null && button.Function == function)
                {
                    // Flag arithmetic in which removal wins over setting, e.g. State Bottom with
                    // set Top and remove Bottom gives Top.
                    button.State = (button.State | setState) &~ removeState;
                    button.Invalidate();
                }
                else if (control.HasChildren)
                {
                    SetKeyState(control, function, setState, removeState);
                }
            }
        }

        /// <summary>
        /// CJK cultures start with native input switched off (Korean uses Alpha), and every other
        /// culture gets NoControl.
        /// </summary>
        private void SetInitialImeMode()
        {
            switch (this.cultureInfo.ThreeLetterWindowsLanguageName)
            {
                case "CHS":
                case "CHT":
                case "JPN":
                    this.DestinationControlImeModeSet(ImeMode.Off);
                    break;

                case "KOR":
                    this.DestinationControlImeModeSet(ImeMode.Alpha);
                    break;

                default:
                    this.DestinationControlImeModeSet(ImeMode.NoControl);
                    break;
            }
        }

        /// <summary>
        /// Designer layout; the OK button's Location set here is replaced in the constructor, and
        /// pixels drawn in Lime become transparent through TransparencyKey.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AlphaKeyboard));
            KeyButtonOK = new KeyButton();
            alphaKeyboardControl1 = new AlphaKeyboardControl();
            SuspendLayout();
            // 
            // KeyButtonOK
            // 
            KeyButtonOK.AutoSize = true;
            KeyButtonOK.BackgroundImage = ((Image)(resources.GetObject("KeyButtonOK.BackgroundImage")));
            KeyButtonOK.BackgroundImageDown = ((Image)(resources.GetObject("KeyButtonOK.BackgroundImageDown")));
            KeyButtonOK.BackgroundImageLayout = ImageLayout.Stretch;
            KeyButtonOK.FlatAppearance.BorderSize = 0;
            KeyButtonOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
            KeyButtonOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
            KeyButtonOK.FlatStyle = FlatStyle.Flat;
            KeyButtonOK.Font = new Font("Tahoma", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            KeyButtonOK.Function = KeyButtonFunction.Ok;
            KeyButtonOK.Location = new Point(700, 17);
            KeyButtonOK.Margin = new Padding(0, 0, 10, 3);
            KeyButtonOK.Name = "KeyButtonOK";
            KeyButtonOK.Size = new Size(37, 37);
            KeyButtonOK.TabIndex = 1;
            KeyButtonOK.UseVisualStyleBackColor = false;
            // 
            // alphaKeyboardControl1
            // 
            alphaKeyboardControl1.AutoSize = true;
            alphaKeyboardControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            alphaKeyboardControl1.BackgroundImageLayout = ImageLayout.Stretch;
            alphaKeyboardControl1.Location = new Point(12, 12);
            alphaKeyboardControl1.Margin = new Padding(12);
            alphaKeyboardControl1.Modifier = AlphaModifier.None;
            alphaKeyboardControl1.Name = "alphaKeyboardControl1";
            alphaKeyboardControl1.Size = new Size(724, 248);
            alphaKeyboardControl1.TabIndex = 0;
            // 
            // AlphaKeyboard
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.Transparent;
            BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(743, 265);
            Controls.Add(KeyButtonOK);
            Controls.Add(alphaKeyboardControl1);
            Name = "AlphaKeyboard";
            TopMost = true;
            TransparencyKey = Color.Lime;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
