/*
 * Base form for on-screen keyboards: a borderless, non-activating, topmost popup that turns clicks
 * on its keys into input for DestinationControl. Every child added to the form is wired, with its
 * existing children, to KeyClicked. KeyClicked handles increment and negate keys itself for six
 * known control types, sending the new values through KeyboardSingleton.NotifyBackgroundWorker,
 * and passes every other key to the virtual SendKey. An idle BackgroundWorker stays alive while
 * doWork is true, so its ReportProgress acts as a message channel to the UI thread, where
 * backgroundWorker_ProgressChanged closes the form, sets the cursor or places the window. The
 * window is parked off-screen when created and moved beside the destination once a
 * KeyboardLocation message arrives.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo.PropertyGridEx;

namespace IxroRo
{
    /// <summary>
    /// Derived keyboards override SendKey and may override KeyClicked or DestinationControl.
    /// </summary>
    public class KeyboardBase : Form
    {
        private IContainer components;
        /// <summary>
        /// When false, OnControlAdded wires no click handlers, and a derived class must connect its
        /// keys itself.
        /// </summary>
        protected bool addDefaultControlListener = true;
        protected BackgroundWorker backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Loop flag for the worker thread; cleared in OnHandleDestroyed, after which DoWork
        /// returns within about 100 ms.
        /// </summary>
        protected bool doWork = true;

        public KeyboardBase()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.backgroundWorker = new BackgroundWorker();
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, so this must be set before any NotifyBackgroundWorker call.
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // Called before RunWorkerAsync because the worker captures the current
            // SynchronizationContext when it starts and raises ProgressChanged through it.
            ThreadSynchronizationContext.InstallOnMono();
            this.backgroundWorker.RunWorkerAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KeyboardBase
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 264);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "KeyboardBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // NOACTIVATE keeps focus on the edited control so that SendKeys reaches it and not
                // this window. TOPMOST keeps the keyboard above the application. Mono leaves a
                // POPUP without caption to itself, so no window manager activates it either.
                const int WS_EX_NOACTIVATE = 0x08000000;
                const int WS_EX_TOPMOST = 0x00000008;
                // unchecked is needed because 0x80000000 is larger than int.MaxValue.
                const int WS_POPUP = unchecked((int)0x80000000);

                CreateParams createParams = base.CreateParams;
                // The bits are OR-ed into the base values, so the styles set by Form are kept.
                createParams.ExStyle |= WS_EX_NOACTIVATE | WS_EX_TOPMOST;
                createParams.Style |= WS_POPUP;

                return createParams;
            }
        }

        /// <summary>
        /// The control that receives the keys; when it is null or of an unlisted type, KeyClicked
        /// passes every key to SendKey.
        /// </summary>
        public virtual Control DestinationControl { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // In the designer the window is neither parked nor placed.
            if (this.DesignMode)
            {
                return;
            }
            // Parks the window beyond the bottom-right corner of the primary monitor so nothing
            // shows until a KeyboardLocation message sets the real bounds. It keeps its size: Mono
            // frames a form without icon, and a 1x1 window there has no client area to paint.
            this.Bounds = new Rectangle(new Point(SystemInformation.PrimaryMonitorSize.Width, SystemInformation.PrimaryMonitorSize.Height), this.Size);
            // Turning AutoSize off keeps the size from changing on its own; the placement code
            // later sets the size explicitly from GetPreferredSize.
            this.AutoSize = false;
            
            // Asks for placement; the KeyboardLocation case in backgroundWorker_ProgressChanged
            // expects a Rectangle as its state.
            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.KeyboardLocation, null);      
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Mono focuses a form, or its first selectable control, once it has been shown,
            // whatever NOACTIVATE asks; disabled until then, the keyboard leaves the focus alone.
            this.Enabled = false;
            // BeginInvoke runs the re-enable only after the messages already queued, including the
            // focus change, have been handled.
            this.BeginInvoke((MethodInvoker)(() => this.Enabled = true));
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Stops the worker loop and closes the keyboard through the singleton when the window
            // handle goes away.
            this.doWork = false;
            KeyboardSingleton.CloseKeyboard();
            base.OnHandleDestroyed(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (this.addDefaultControlListener)
            {
                this.AddClickListener(e.Control);
            }
        }

        /// <summary>
        /// Wires the control's existing children first, then the control itself; controls added to
        /// a child later are not wired.
        /// </summary>
        private void AddClickListener(Control control)
        {
            foreach (Control child in control.Controls)
                AddClickListener(child);

            RepeatButton repeatButton = control as RepeatButton;
            if (repeatButton != null)
                repeatButton.RepeatClickEvent += new RepeatButton.RepeatClickDelgate(repeat_RepeatClickEvent);
            else
                control.Click += new EventHandler(control_Click);
        }

        private void repeat_RepeatClickEvent(object sender, RepeatClickEventArgs e)
        {
            // Senders that are not KeyButtons, such as containers, arrive as null and are ignored
            // by KeyClicked.
            this.KeyClicked(sender as KeyButton);
        }

        private void control_Click(object sender, EventArgs e)
        {
            this.KeyClicked(sender as KeyButton);
        }

        /// <summary>
        /// Only IncrementUp, IncrementDown and Negate are handled here, and only for the six listed
        /// destination types; each branch checks drop-down, up-down and slider in a fixed order.
        /// </summary>
        protected virtual void KeyClicked(KeyButton key)
        {
            if (key == null)
            {
                return;
            }
            Control destination = this.DestinationControl;

            SliderControl slider = destination as SliderControl;
            NumericUpDown numericUpDown = destination as NumericUpDown;
            ComboBox comboBox = destination as ComboBox;
            TextBox textBox = destination as TextBox;
            PropertyGridEx.PropertyGridEx propPropertyGridEx = destination as PropertyGridEx.PropertyGridEx;
            DropDownMenuNumeric dropDownMenuNumeric = destination as DropDownMenuNumeric;

            if (comboBox != null || textBox != null || propPropertyGridEx != null || dropDownMenuNumeric != null ||
                numericUpDown != null || slider != null)
            {
                switch (key.Function)
                {
                    case KeyButtonFunction.IncrementUp:
                        if (dropDownMenuNumeric != null)
                        {
                            try
                            {
                                // Text "7" posts 8; text that does not parse, such as "", throws
                                // inside the try and posts the control's Minimum.
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, Convert.ToInt32(dropDownMenuNumeric.Text) + 1);
                            }
                            catch
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, dropDownMenuNumeric.Minimum);
                            }
                        }
                        else if (numericUpDown != null)
                        {
                            // NumericUpDown receives the key function itself rather than a
                            // computed value.
                            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericUpDown, key.Function);
                        }
                        else if (slider != null)
                        {
                            try
                            {
                                // ValueText is parsed with the current culture, e.g. "2.5" with
                                // SmallChange 0.1 posts 2.6; a parse failure posts slider.Reset.
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, Convert.ToDouble(slider.ValueText) + slider.SmallChange);
                            }
                            catch
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, slider.Reset);
                            }
                        }
                        break;

                    case KeyButtonFunction.IncrementDown:
                        if (dropDownMenuNumeric != null)
                        {
                            try
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, Convert.ToInt32(dropDownMenuNumeric.Text) - 1);
                            }
                            catch
                            {
                                // Failed decrements also fall back to Minimum.
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, dropDownMenuNumeric.Minimum);
                            }
                        }
                        else if (numericUpDown != null)
                        {
                            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericUpDown, key.Function);
                        }
                        else if (slider != null)
                        {
                            try
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, Convert.ToDouble(slider.ValueText) - slider.SmallChange);
                            }
                            catch
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, slider.Reset);
                            }
                        }
                        break;

                    case KeyButtonFunction.Negate:
                        if (comboBox != null)
                        {
                            // The sign of the text is flipped without parsing it.
                            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.ComboBox, Helper.GetNegatedvalue(comboBox.Text));
                        }
                        else if (textBox != null)
                        {
                            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.TextBox, Helper.GetNegatedvalue(textBox.Text));
                        }
                        else if (dropDownMenuNumeric != null)
                        {
                            try
                            {
                                // The negated text must still parse as an integer, e.g. "5"
                                // becomes -5, otherwise Minimum is posted.
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, Convert.ToInt32(Helper.GetNegatedvalue(dropDownMenuNumeric.Text)));
                            }
                            catch
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, dropDownMenuNumeric.Minimum);
                            }
                        }
                        else if (numericUpDown != null)
                        {
                            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericUpDown, key.Function);
                        }
                        else if (propPropertyGridEx != null)
                        {
                            // Property grid input is negated only while its edit TextBox exists;
                            // otherwise the key does nothing.
                            if (propPropertyGridEx.TextBox != null)
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.PropertyGrid, Helper.GetNegatedvalue(propPropertyGridEx.TextBox.Text));
                            }
                        }
                        else if (slider != null)
                        {
                            try
                            {
                                // Unlike increment and decrement, a negated slider value is posted
                                // as SliderControl rather than SliderControlDelayed.
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, Convert.ToDouble(Helper.GetNegatedvalue(slider.ValueText)));
                            }
                            catch
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, slider.Reset);
                            }
                        }
                        break;

                    default:
                        // Any other function, even for a supported destination, is typed through
                        // SendKey.
                        this.SendKey(key);
                        break;
                }
            }
            else
            {
                this.SendKey(key);
            }
        }

        /// <summary>
        /// Base handling: navigation and edit keys become SendKeys codes such as "{ENTER}", and
        /// functions without a case are ignored.
        /// </summary>
        protected virtual void SendKey(KeyButton key)
        {
            switch (key.Function)
            {
                case KeyButtonFunction.Left:
                case KeyButtonFunction.Right:
                case KeyButtonFunction.Up:
                case KeyButtonFunction.Down:
                case KeyButtonFunction.Enter:
                case KeyButtonFunction.BackSpace:
                    SendKeys.SendWait("{" + key.Function.ToString().ToUpper() + "}");
                    break;

                case KeyButtonFunction.Alpha:
                case KeyButtonFunction.Cancel:
                    // Alpha text is typed literally. Cancel text is passed unescaped, so SendKeys
                    // special characters in it act as modifiers or groups.
                    SendKeys.SendWait(key.Function == KeyButtonFunction.Alpha ? EscapeSendKeysText(key.Text) : key.Text);
                    break;

                case KeyButtonFunction.Ok:
                    SliderControl s = this.DestinationControl as SliderControl;
                    if (s != null)
                        try
                        {
                            // A blank or unparsable slider value commits slider.Reset instead of a
                            // number.
                            if (s.ValueText.Trim().Length > 0)
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, Convert.ToDouble(s.ValueText));
                            }
                            else
                            {
                                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, s.Reset);
                            }
                        }
                        catch
                        {
                            KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, s.Reset);
                        }

                    // Closes the keyboard for every destination type, after any slider value has
                    // been posted.
                    KeyboardSingleton.CloseKeyboard();
                    break;
            }
        }

        /// <summary>
        /// Wraps each SendKeys special character in braces, e.g. "a+b" becomes "a{+}b"; null is
        /// returned as null and "" as "".
        /// </summary>
        private static string EscapeSendKeysText(string text)
        {
            if (text == null)
                return text;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in text)
            {
                if ("+^%~(){}[]".IndexOf(c) >= 0)
                    sb.Append('{').Append(c).Append('}');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The AsyncEnum value travels as the progress percentage and the payload as UserState;
        /// failures are logged instead of thrown.
        /// </summary>
        public void NotifyBackgroundWorker(AsyncEnum progress, object userState)
        {
            try
            {
                if (this.backgroundWorker != null)
                    this.backgroundWorker.ReportProgress((int)progress, userState);
            }
            catch (Exception e)
            {
                Helper.LogError(e);
            }
        }

        /// <summary>
        /// Only sleeps, in 100 ms steps, so that the worker stays running and ReportProgress keeps
        /// working until doWork is cleared.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (this.doWork)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                switch ((AsyncEnum)e.ProgressPercentage)
                {
                    case AsyncEnum.CloseKeyboard:
                        // Mono ignores a close while the form is disabled, as it is just after being
                        // shown (OnShown); the close then waits until the form is enabled again.
                        if (!this.Enabled)
                        {
                            // Defers the close with BeginInvoke instead of closing at once.
                            this.BeginInvoke((MethodInvoker)this.Close);
                            break;
                        }
                        this.Close();
                        break;

                    case AsyncEnum.Busy:
                        // The payload must be a Cursor, or the cast throws and the error is
                        // logged.
                        this.Cursor = (Cursor)e.UserState;
                        break;

                    case AsyncEnum.KeyboardLocation:
                        Rectangle r = (Rectangle)e.UserState;
                        // The size is computed from GetPreferredSize because AutoSize was switched
                        // off in OnCreateControl.
                        Size CorrectSize = this.GetPreferredSize(this.Size);
                        Point p = new Point(r.X, r.Y);
                        Screen screen = Screen.FromControl(this.DestinationControl);

                        // A NumericKeyboard for a slider is right-aligned with the target; others
                        // are centred, e.g. r.X 100, width 200, keyboard 300 gives 100 + 100 - 150
                        // = 50.
                        if ((this is NumericKeyboard) && (DestinationControl is SliderControl))
                            p.X = p.X + r.Width - CorrectSize.Width;
                        else
                            p.X = p.X + r.Width / 2 - CorrectSize.Width / 2;

                        // Clamps the window to 10 px inside the working area, e.g. with right edge
                        // 1920 and width 300, X is at most 1610.
                        p.X = Math.Max(screen.WorkingArea.Left + 10, p.X);
                        p.X = Math.Min(screen.WorkingArea.Right - CorrectSize.Width - 10, p.X);

                        // Goes below the target with a 10 px gap unless it would cross the
                        // working-area bottom, e.g. r.Y 500, height 30, keyboard 100 gives Y 540;
                        // r.Y 950 on a 1040 bottom gives 950 - 110 = 840.
                        if (r.Bottom + CorrectSize.Height + 10 > screen.WorkingArea.Bottom)
                            p.Y -= CorrectSize.Height + 10;
                        else
                            p.Y += r.Height + 10;

                        this.Bounds = new Rectangle(p, CorrectSize);
                        this.Refresh();
                        // Under Mono the keys paint only once the move has been handled.
                        Timer repaint = new Timer { Interval = 1 };
                        // The timer disposes itself on its first tick, so it refreshes exactly
                        // once.
                        repaint.Tick += (o, a) => { repaint.Dispose(); this.Refresh(); };
                        repaint.Start();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a payload of the wrong type, is logged and the message is
                // dropped.
                Helper.LogError(ex);
            }
        }
    }
}
