using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Singleton class used to load a Keyboard
    /// </summary>
    public class KeyboardSingleton
    {
        private static KeyboardSingleton singleton;
        private KeyboardBase keyboard;
        private KeyboardType keyboardType;
        private CultureInfo keyboardCulture;

        private KeyboardSingleton()
        {

        }

        #region Properties
        public static CultureInfo KeyboardCulture
        {
            get
            {
                // Created lazily on every public entry, so any static call works without prior
                // setup.
                if (singleton == null) singleton = new KeyboardSingleton();

                if (singleton.keyboardCulture == null)
                {
                    // With no culture set, the getter follows the caller's UI culture and does not
                    // store it.
                    return Thread.CurrentThread.CurrentUICulture;
                }

                return singleton.keyboardCulture;
            }
            set
            {
                if (singleton == null) singleton = new KeyboardSingleton();
                try
                {
                    singleton.keyboardCulture = value;
                }
                catch
                {
                    singleton.keyboardCulture = new CultureInfo("en-US");
                }
            }
        }
      
        /// <summary>
        /// Returns the true if the kind of keyboard is of the specified type
        /// </summary>
        /// <param name="type">Type to check</param>
        /// <returns></returns>
        public static bool TypeOf(KeyboardType type)
        {
            // False before any keyboard has been shown, since singleton is still null.
            return singleton != null && singleton.keyboardType == type;
        }

        /// <summary>
        /// Show a keyboard pertiential to current cursor location
        /// </summary>
        /// <param name="type"></param>
        /// <param name="destination"></param>
        public static void ShowAtCurrentLocation(KeyboardType type, Control destination)
        {
            ShowAtCurrentLocation(type, destination, NumericButtons.None);
        }

        public static void ShowAtCurrentLocation(KeyboardType type, Control destination, NumericButtons numericButtons)
        {
            ShowAtCurrentLocation(type, destination, numericButtons, KeyboardCulture);
        }

        /// <summary>
        /// Show a keyboard pertiential to current cursor location
        /// </summary>
        /// <param name="type"></param>
        /// <param name="destination"></param>
        public static void ShowAtCurrentLocation(KeyboardType type, Control destination, NumericButtons numericButtons, CultureInfo cultureInfo)
        {
            try
            {
                if (singleton == null) singleton = new KeyboardSingleton();

                if (singleton.keyboard != null)
                {
                    // Asking again for the same type on the same control acts as a toggle: the
                    // open keyboard closes and no new one opens.
                    bool isSpecific = (destination == singleton.keyboard.DestinationControl && singleton.keyboardType == type);

                    // Closing only posts a request; the old worker finishes later, so the new
                    // request is kept and launched once the old worker has completed.
                    CloseKeyboard();

                    if (isSpecific) return;
                    pendingLaunch = new object[] { type, destination, numericButtons, cultureInfo };
                    return;
                }

                // Steal event bewteen keyboards
                parentForm = Form.ActiveForm;
                if (parentForm != null)
                {
                    parentForm.LocationChanged += new EventHandler(parentForm_BoundsChanged);
                    parentForm.SizeChanged += new EventHandler(parentForm_BoundsChanged);
                }

                singleton.keyboardType = type;

                // Each keyboard gets its own worker thread with a message loop; ProgressChanged
                // runs on the creating UI thread, which is how typed values reach the target
                // control.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                // The array order, destination then buttons then culture, must match the indexes
                // read in DoWork.
                backgroundWorker.RunWorkerAsync(new object[] { destination, numericButtons, cultureInfo });
            }
            catch (Exception e)
            {
                Helper.LogError(e);
            }
        }
        
        #endregion

        #region BackgroundWorker
        private static void parentForm_BoundsChanged(object sender, EventArgs e)
        {
            CloseKeyboard();
        }
        static void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            singleton.DoWork(e.Argument);
        }

        protected void DoWork(Object launchParams)
        {
            try
            {
                // The lock keeps setup from overlapping RunWorkerCompleted, which clears keyboard
                // under the same lock.
                lock (keyboardLock)
                {
                    object[] data = (object[])launchParams;
                    Control destination = data[0] as Control;
                    // Set on the worker thread so the keyboard form is built in the requested
                    // culture.
                    Thread.CurrentThread.CurrentUICulture = data[2] as CultureInfo;

                    // A keyboard still alive from an earlier request, or a non-control
                    // destination, stops this launch.
                    if (keyboard != null || destination == null) return;

                    switch (keyboardType)
                    {
                        case KeyboardType.Alpha:
                            keyboard = new AlphaKeyboard();
                            break;

                        case KeyboardType.Numeric:
                            keyboard = new NumericKeyboard();
                            ((NumericKeyboard)keyboard).ShowButtons = (NumericButtons)data[1];
                            break;

                        case KeyboardType.Slider:
                            keyboard = new SliderKeyboard();
                            break;

                        default:
                            // An unknown type leaves keyboard null, so Application.Run below gets
                            // a null form.
                            return;
                    }

                    keyboard.DestinationControl = destination;
                }
                // Runs outside the lock and blocks this worker thread until the keyboard form
                // closes; only then does the worker complete.
                Application.Run(keyboard);
            }
            catch (Exception e)
            {
                Helper.LogError(e);
            }
        }

        static void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage is used to carry an AsyncEnum value, and UserState carries the
            // payload whose type depends on that value.
            AsyncEnum progress = (AsyncEnum)e.ProgressPercentage;

            switch (progress)
            {
                case AsyncEnum.ComboBox:
                    {
                        ComboBox comboBox = singleton.keyboard.DestinationControl as ComboBox;
                        if (comboBox != null)
                        {
                            comboBox.Text = (string)e.UserState;
                            // Caret moves to the end so the next typed character is appended.
                            comboBox.SelectionStart = comboBox.Text.Length;
                        }
                    }
                    break;
                case AsyncEnum.TextBox:
                    {
                        TextBox textBox = singleton.keyboard.DestinationControl as TextBox;
                        if (textBox != null)
                        {
                            textBox.Text = (string)e.UserState;
                            textBox.SelectionStart = textBox.Text.Length;
                        }
                    }
                    break;
                case AsyncEnum.PropertyGrid:
                    {
                        PropertyGridEx.PropertyGridEx propertyGrid = singleton.keyboard.DestinationControl as PropertyGridEx.PropertyGridEx;
                        if (propertyGrid != null && propertyGrid.TextBox != null)
                        {
                            propertyGrid.TextBox.Text = (string)e.UserState;
                            propertyGrid.TextBox.SelectionStart = propertyGrid.TextBox.Text.Length;
                        }
                    }
                    break;
                case AsyncEnum.SliderControl:
                    {
                        SliderControl sliderControl = singleton.keyboard.DestinationControl as SliderControl;
                        if (sliderControl != null)
                        {
                            sliderControl.Value = (Double)e.UserState;
                            // The slider raises its change notice right away here, and in delayed
                            // form in the next case.
                            sliderControl.OnValueChanged();
                        }
                    }
                    break;
                case AsyncEnum.SliderControlDelayed:
                    {
                        SliderControl sliderControl = singleton.keyboard.DestinationControl as SliderControl;
                        if (sliderControl != null)
                        {
                            sliderControl.Value = (Double)e.UserState;
                            sliderControl.DelayedOnValueChanged();
                        }
                    }
                    break;
                case AsyncEnum.NumericUpDown:
                    {
                        NumericUpDown numericUpDown = singleton.keyboard.DestinationControl as NumericUpDown;
                        if (numericUpDown != null)
                        {
                            KeyButtonFunction function = (KeyButtonFunction)e.UserState;

                            switch (function)
                            {
                                case KeyButtonFunction.Negate:
                                    // Negation works on the displayed text; text that is not a
                                    // number makes Convert.ToDecimal throw.
                                    try { numericUpDown.Value = Convert.ToDecimal(Helper.GetNegatedvalue(numericUpDown.Text)); }
                                    catch (Exception ex) { Helper.LogError(ex); }
                                    break;
                                case KeyButtonFunction.IncrementUp:
                                    numericUpDown.UpButton();
                                    break;
                                case KeyButtonFunction.IncrementDown:
                                    numericUpDown.DownButton();
                                    break;
                            }
                        }
                    }
                    break;
                case AsyncEnum.NumericDropDownMenu:
                    {
                        DropDownMenuNumeric dropDownMenuNumeric = singleton.keyboard.DestinationControl as DropDownMenuNumeric;
                        if (dropDownMenuNumeric != null)
                        {
                            Int32 value = (Int32)e.UserState;
                            dropDownMenuNumeric.Value = value;
                            dropDownMenuNumeric.DoValidate();
                        }
                    }
                    break;
                case AsyncEnum.KeyboardLocation:
                    {
                        // The keyboard may already be closing when this message arrives, so it is
                        // checked again here.
                        if (singleton == null || singleton.keyboard == null || singleton.keyboard.IsDisposed || singleton.keyboard.Disposing) return;
                        // The target's screen rectangle is worked out on the UI thread and handed
                        // back to the keyboard for placement.
                        singleton.keyboard.NotifyBackgroundWorker(AsyncEnum.KeyboardLocation, singleton.GetDestinationRectangle());
                    }
                    break;
                case AsyncEnum.CloseKeyboard:
                    break;
                case AsyncEnum.Busy:
                    break;
                default:
                    break;
            }
        }

        static void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            singleton.RunWorkerCompleted();
        }

        /// <summary>
        /// Runs on the UI thread once the keyboard form has closed; it resets all state so the next
        /// show starts clean.
        /// </summary>
        private void RunWorkerCompleted()
        {
            // Release steal event
            if (parentForm != null)
            {
                // Removing a freshly created delegate works because delegates to the same static
                // method compare equal.
                parentForm.LocationChanged -= new EventHandler(parentForm_BoundsChanged);
                parentForm.SizeChanged -= new EventHandler(parentForm_BoundsChanged);
                parentForm = null;
            }

            lock (keyboardLock)
            {
                busy = false;
                keyboard = null;
                if (backgroundWorker != null)
                {
                    backgroundWorker.DoWork -= new DoWorkEventHandler(backgroundWorker_DoWork);
                    backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
                    backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                }
                backgroundWorker = null;
            }

            if (pendingLaunch != null)
            {
                object[] launch = pendingLaunch;
                pendingLaunch = null;
                ShowAtCurrentLocation((KeyboardType)launch[0], (Control)launch[1], (NumericButtons)launch[2], (CultureInfo)launch[3]);
            }
        }
        #endregion

        #region CallBack

        /// <summary>
        /// This is the trick :- used to avoid cross thread exceptions
        /// </summary>
        public static void NotifyBackgroundWorker(AsyncEnum progress, object value)
        {
            // Without a live worker the message is dropped.
            if (backgroundWorker != null) backgroundWorker.ReportProgress((int)progress, value);
        }

        /// <summary>
        /// This is the trick :- used to avoid cross thread exceptions
        /// </summary>
        public static void CloseKeyboard()
        {
            // Does nothing when no keyboard is open or it is already closing.
            if (singleton == null || singleton.keyboard == null || singleton.keyboard.IsDisposed || singleton.keyboard.Disposing) return;
            singleton.keyboard.NotifyBackgroundWorker(AsyncEnum.CloseKeyboard, null);
        }

        public static bool Busy
        {
            get
            {
                return busy;
            }
            set
            {
                // The flag is stored even with no keyboard; the cursor is only pushed to a
                // keyboard that is open.
                busy = value;
                if (singleton == null || singleton.keyboard == null || singleton.keyboard.IsDisposed || singleton.keyboard.Disposing) return;
                singleton.keyboard.NotifyBackgroundWorker(AsyncEnum.Busy, busy ? Cursors.WaitCursor : Cursors.Default);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Return the rectangle of the current destination control
        /// </summary>
        /// <returns></returns>
        private Rectangle GetDestinationRectangle()
        {
            if (singleton == null || singleton.keyboard == null || singleton.keyboard.IsDisposed || singleton.keyboard.Disposing) return new Rectangle();
            // For a property grid the position of its inner editing box is used instead of the
            // grid itself.
            Control destinationControl = singleton.keyboard.DestinationControl as PropertyGridEx.PropertyGridEx;
            destinationControl = destinationControl == null ? singleton.keyboard.DestinationControl : ((PropertyGridEx.PropertyGridEx)destinationControl).TextBox;
            if (destinationControl == null) return new Rectangle();
            // Location is relative to the parent, so the parent converts it to screen coordinates;
            // a control with no parent throws here.
            Rectangle screenCoordinates = new Rectangle(destinationControl.Parent.PointToScreen(destinationControl.Location), destinationControl.Size);
            return screenCoordinates;
        }

        #endregion

        #region Fields
        private static BackgroundWorker backgroundWorker = null;
        private static Form parentForm = null;
        private static bool busy = false;
        private static Object keyboardLock = new object();
        private static object[] pendingLaunch = null;
        #endregion
    }
}
