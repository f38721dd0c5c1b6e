using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using IxroRo.Properties;

namespace IxroRo
{
    /// <summary>
    /// Defines a <see cref="Button"/> which raises the <see cref="RepeatClickEvent"/> while pressed.
    /// </summary>
    public class RepeatButton : Button
    {
        #region Declarations

        #region Private Fields

        private System.ComponentModel.IContainer components;

        #endregion

        #region Protected Fields

        protected bool useSystemRepeatSettings = true;

        protected int repeatDelay = 500;

        protected int repeatInterval = 100;

        protected bool repeating = true;

        protected int repeatCount;

        protected bool mouseDown;

        protected Timer repeatTimer = new Timer();

        protected Image backgroundImageUp;

        protected Image backgroundImageDown;

        #endregion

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
        #region Events
        #region RepeatClick

        /// <summary>
        /// Represents the method that will handle the event which is raised continously while a <see cref="RepeatButton">RepeatButton</see> is held down.
        /// </summary>
        public delegate void RepeatClickDelgate(object sender, RepeatClickEventArgs e);

        /// <summary>
        /// RepeatClick event indicates that the RepeatButton has been pressed
        /// </summary>
        public event RepeatClickDelgate RepeatClickEvent;

        /// <summary>
        /// RepeatDoneClick event indicates that the RepeatButton has been released
        /// </summary>
        public event RepeatClickDelgate RepeatClickDoneEvent;

        #endregion
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatButton" /> class.
        /// </summary>
        public RepeatButton()
            : base()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            SetBackgroundImage();
            repeatTimer.Tick += new EventHandler(repeatTimer_Tick);
        }

        /// <summary>
        /// Gets or sets a value indicating whether use system repeat settings.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if use system repeat settings is enabled; otherwise, <see langword="false"/>.
        /// </value>
        [DefaultValue(true)]
        public bool UseSystemRepeatSettings
        {
            get { return useSystemRepeatSettings; }
            set { useSystemRepeatSettings = value; }
        }

        /// <summary>
        /// Gets or sets the repeat delay.
        /// </summary>
        /// <value>The repeat delay.</value>
        [DefaultValue(500)]
        public int RepeatDelay
        {
            get { return repeatDelay; }
            set { repeatDelay = value; }
        }

        /// <summary>
        /// Gets or sets the repeat interval.
        /// </summary>
        /// <value>The repeat interval.</value>
        [DefaultValue(100)]
        public int RepeatInterval
        {
            get { return repeatInterval; }
            set { repeatInterval = value; }
        }

        /// <summary>
        /// Gets or sets the background image down.
        /// </summary>
        /// <value>The background image down.</value>
        [DefaultValue(null)]
        public Image BackgroundImageDown
        {
            get { return backgroundImageDown; }
            set { backgroundImageDown = value; }
        }

        #region Events
        #region Event Handlers

        /// <summary>
        /// Stores the current background image as the released image once the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The released image is captured here, after the designer has set BackgroundImage, so
            // later swaps can restore it.
            backgroundImageUp = this.BackgroundImage;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="mevent">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            // A press that arrives while the timer still runs ends the previous press first; the
            // new press then starts fresh below.
            if (repeatTimer.Enabled)
            {
                //patch to fix repeatbutton always firing 2 mouse clicks.
                RepeatClickDone();
            }
            {
                // check for system settings each time the user presses the button
                if (useSystemRepeatSettings == true)
                {
                    // SystemParametersInfo writes each queried setting into this one variable,
                    // which is reused for the delay and then the repeat speed.
                    int intVal = 0;

                    // update the delay 
                    if (HelperClassesWin.SystemParametersInfo((uint)HelperClassesWin.SPI.SPI_GETKEYBOARDDELAY, 0, ref intVal, (uint)HelperClassesWin.SPIF.None))
                    {
                        // set keyboard delay property
                        repeatDelay = (intVal + 1) * 250;
                    }

                    // update the key repeat setting
                    if (HelperClassesWin.SystemParametersInfo((uint)HelperClassesWin.SPI.SPI_GETKEYBOARDSPEED, 0, ref intVal, (uint)HelperClassesWin.SPIF.None))
                    {
                        // set key repeat interval property
                        repeatInterval = Convert.ToInt32(1000d /
                          (2.5 + intVal / 31d * 27.5)
                         );
                    }
                }

                // initialize the repeat counter
                repeatCount = 0;
                // Repeat mode starts on the first timer tick, so a release before the delay
                // elapses counts as a single click.
                repeating = false;
                // The first tick waits the longer delay; the tick handler then switches the
                // interval to the repeat interval.
                repeatTimer.Interval = repeatDelay;
            }
            repeatTimer.Enabled = true;
            mouseDown = true;
            SetBackgroundImage();
        }
        /// <summary>
        /// Fires the repeat click done event when a mouse button is released (Override)
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // While repeating, release only stops the timer and raises the done event; otherwise
            // the one click is raised here, on release, and the timer keeps running.
            if (repeating)
            {
                RepeatClickDone();
            }
            else
            {
                // don't do a repeat click when released from a single click event
                RepeatClickIncrement();
            }

            mouseDown = false;
            SetBackgroundImage();
        }

        /// <summary>
        /// Handles the mouse cursor leaving the control
        /// </summary>
        /// <param name="e">
        /// Event handler
        /// </param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control ends a hold the same way as a release, but never raises a single
            // click.
            RepeatClickDone();
            mouseDown = false;
            SetBackgroundImage();
        }

        /// <summary>
        /// Handles each timer tick event
        /// </summary>
        /// <param name="sender">
        /// object that is associated with this event
        /// </param>
        /// <param name="e">
        /// Event handler
        /// </param>
        private void repeatTimer_Tick(object sender, EventArgs e)
        {
            // set repeat mode for repeated clicks
            if (repeatCount == 0)
            {
                repeating = true;
            }


            if (repeating)
            {
                // there has been at least one timer click
                repeatTimer.Interval = repeatInterval;

                RepeatClickIncrement();
            }
            else
            {
                // timer was stopped so stop repeat click events
                RepeatClickDone();
            }
        }

        #endregion
        #region Event Raiser Methods
        /// <summary>
        /// Raises the repeat click increment
        /// </summary>
        private void RepeatClickIncrement()
        {
            // increment the counter
            repeatCount++;

            // Each raise passes the running count, so the first click reports 1.
            if (RepeatClickEvent != null)
            {
                // notify parent form that the button was clicked
                RepeatClickEvent(this, new RepeatClickEventArgs(repeatCount));
            }
        }
        /// <summary>
        /// Raises the click done event
        /// </summary>
        private void RepeatClickDone()
        {
            // The done event is raised only when the timer was running, so a release followed by
            // leaving the control raises it once.
            if (repeatTimer.Enabled)
            {
                // stop the timer
                repeatTimer.Enabled = false;

                if (RepeatClickDoneEvent != null)
                {
                    // notify parent form that the button was clicked
                    RepeatClickDoneEvent(this, new RepeatClickEventArgs(repeatCount));
                }
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Sets the background image.
        /// </summary>
        protected virtual void SetBackgroundImage()
        {

            // With no pressed image the current image stays while the button is held.
            if (mouseDown)
            {
                if (backgroundImageDown != null)
                {
                    this.BackgroundImage = backgroundImageDown;
                }
            }
            else
            {
                // Before OnCreateControl runs this is null, so calling this from the constructor
                // clears the background image.
                this.BackgroundImage = backgroundImageUp;
            }
        }
    }
}
