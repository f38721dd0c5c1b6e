using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxroRo
{
    /// <summary>
    /// Control that provides a shaped, image-based button that accepts repeat click (mouse timer) events.
    /// Supports transparent backgrounds.
    /// </summary>
    public class RepeatButtonShaped : Control
    {
        /// <summary>
        /// Delegate that handles the mouse timer elapsed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The event args</param>
        public delegate void RepeatClickDelgate(object sender, RepeatClickEventArgs e);

        /// <summary>
        /// Both delegate fields are read into a local before invoking, so a handler removed during
        /// the call does not null the field under the invoker.
        /// </summary>
        private RepeatClickDelgate mRepeatClickEventHandlers;
        private RepeatClickDelgate mRepeatClickDoneEventHandlers;

        /// <summary>
        /// Event that fires while the mouse is down and a repeat duration has ellapsed
        /// </summary>
        public event RepeatClickDelgate RepeatClickEvent
        {
            add
            {
                // Lock-free add: combine onto a snapshot and publish it only if the field still
                // holds that snapshot. Otherwise retry against the value another thread stored, so
                // no concurrent subscription is lost.
                RepeatClickDelgate priorHandler;
                RepeatClickDelgate currentHandler = this.mRepeatClickEventHandlers;
                do
                {
                    priorHandler = currentHandler;
                    RepeatClickDelgate newHandler = (RepeatClickDelgate)Delegate.Combine(priorHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RepeatClickDelgate>(ref this.mRepeatClickEventHandlers, newHandler, priorHandler);
                } while (currentHandler != priorHandler);
            }
            remove
            {
                // Same compare-and-swap retry as add, using Delegate.Remove. Removing a handler
                // that is not subscribed leaves the list unchanged.
                RepeatClickDelgate priorHandler;
                RepeatClickDelgate currentHandler = this.mRepeatClickEventHandlers;
                do
                {
                    priorHandler = currentHandler;
                    RepeatClickDelgate newHandler = (RepeatClickDelgate)Delegate.Remove(priorHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RepeatClickDelgate>(ref this.mRepeatClickEventHandlers, newHandler, priorHandler);
                } while (currentHandler != priorHandler);
            }
        }

        /// <summary>
        /// Event that fires when the mouse is up after a RepeatClickEvent
        /// </summary>
        public event RepeatClickDelgate RepeatClickDoneEvent
        {
            add
            {
                // Same lock-free compare-and-swap pattern as RepeatClickEvent, applied to the done
                // handlers.
                RepeatClickDelgate priorHandler;
                RepeatClickDelgate currentHandler = this.mRepeatClickDoneEventHandlers;
                do
                {
                    priorHandler = currentHandler;
                    RepeatClickDelgate newHandler = (RepeatClickDelgate)Delegate.Combine(priorHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RepeatClickDelgate>(ref this.mRepeatClickDoneEventHandlers, newHandler, priorHandler);
                } while (currentHandler != priorHandler);
            }
            remove
            {
                // Same compare-and-swap retry for removal from the done handlers.
                RepeatClickDelgate priorHandler;
                RepeatClickDelgate currentHandler = this.mRepeatClickDoneEventHandlers;
                do
                {
                    priorHandler = currentHandler;
                    RepeatClickDelgate newHandler = (RepeatClickDelgate)Delegate.Remove(priorHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RepeatClickDelgate>(ref this.mRepeatClickDoneEventHandlers, newHandler, priorHandler);
                } while (currentHandler != priorHandler);
            }
        }

        /// <summary>
        /// Number of RepeatClickEvent firings in the current press. Zero means no repeat tick has
        /// happened yet.
        /// </summary>
        protected int repeatCount;
        /// <summary>
        /// Milliseconds before the first repeat. Both timings are overwritten on each fresh press
        /// while useSystemRepeatSettings is true.
        /// </summary>
        protected int repeatDelay = 500;
        protected int repeatInterval = 100;
        protected bool useSystemRepeatSettings = true;
        /// <summary>
        /// False during the initial delay of a press. It becomes true on the first timer tick and
        /// stays true until the next fresh press resets it.
        /// </summary>
        protected bool repeating = true;
        protected bool mouseDown;
        protected System.Windows.Forms.Timer repeatTimer = new System.Windows.Forms.Timer();
        protected bool enabled = true;

        protected Image backgroundImageCurrent;
        protected Image backgroundImageUp;
        protected Image backgroundImageDown;
        protected GraphicsPath path;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepeatButtonShaped()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            repeatTimer.Tick += new EventHandler(repeatTimer_Tick);
        }

        /// <summary>
        /// True if using system settings for repeat delay and interval (default = true)
        /// </summary>
        [DefaultValue(true)]
        public bool UseSystemRepeatSettings
        {
            get
            {
                return useSystemRepeatSettings;
            }

            set
            {
                useSystemRepeatSettings = value;
            }
        }

        /// <summary>
        /// Repeat delay value
        /// </summary>
        [DefaultValue(500)]
        public int RepeatDelay
        {
            get
            {
                return repeatDelay;
            }

            set
            {
                repeatDelay = value;
            }
        }

        /// <summary>
        /// Repeat interval value
        /// </summary>
        [DefaultValue(100)]
        public int RepeatInterval
        {
            get
            {
                return repeatInterval;
            }

            set
            {
                repeatInterval = value;
            }
        }

        /// <summary>
        /// Image displayed when the button is not pushed
        /// </summary>
        [DefaultValue(null)]
        public Image BackgroundImageUp
        {
            get
            {
                return backgroundImageUp;
            }

            set
            {
                backgroundImageUp = value;
            }
        }

        /// <summary>
        /// Image displayed when the button is pushed
        /// </summary>
        [DefaultValue(null)]
        public Image BackgroundImageDown
        {
            get
            {
                return backgroundImageDown;
            }

            set
            {
                backgroundImageDown = value;
            }
        }

        /// <summary>
        /// Mouse-sensitive region
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GraphicsPath Path
        {
            get
            {
                return path;
            }

            set
            {
                // Setting the path also clips the control's Region to it, so only the shape
                // receives mouse input and gets painted.
                this.path = value;
                this.Region = new Region(path);
            }
        }

        /// <summary>
        /// True if button responds to mouse events
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                this.enabled = value;
                if (!enabled)
                {
                    // Disabling stops a running repeat timer and fires RepeatClickDoneEvent if a
                    // repeat was in progress.
                    RepeatClickDone();
                }

                Invalidate();
            }
        }


        /// <summary>
        /// On Control creation, set the background image
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SetBackgroundImage();
        }

        /// <summary>
        /// Handle the mouse down events
        /// </summary>
        /// <param name="mevent">Mouse Event Args</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (!Enabled)
            {
                return;
            }

            base.OnMouseDown(mevent);

            // A press while the timer is still running ends the previous press first; the new
            // press then starts fresh below.
            if (repeatTimer.Enabled)
            {
                RepeatClickDone();
            }

            // use the system setting for repeat delay and repeat interval if requested
            {
                if (useSystemRepeatSettings)
                {
                    int intVal = 0;
                    // SPI_GETKEYBOARDDELAY yields 0..3. The value (n+1)*250 maps this to 250..1000
                    // ms, so 0 gives 250 and 3 gives 1000.
                    if (HelperClassesWin.SystemParametersInfo((uint)HelperClassesWin.SPI.SPI_GETKEYBOARDDELAY, 0, ref intVal, (uint)HelperClassesWin.SPIF.None))
                    {
                        repeatDelay = (intVal + 1) * 250;
                    }

                    // The same local is reused. If this call fails, repeatInterval keeps its
                    // previous value.
                    if (HelperClassesWin.SystemParametersInfo((uint)HelperClassesWin.SPI.SPI_GETKEYBOARDSPEED, 0, ref intVal, (uint)HelperClassesWin.SPIF.None))
                    {
                        // SPI_GETKEYBOARDSPEED yields 0..31, mapped linearly to about 2.5..30
                        // repeats per second and then to milliseconds. For example, 0 gives
                        // 1000/2.5 = 400 ms and 31 gives 1000/30 = 33 ms.
                        repeatInterval = Convert.ToInt32(1000 / (2.5 + (((double)intVal / 31.0) * 27.5)));
                    }
                }

                repeatCount = 0;
                repeating = false;
                // The first tick waits the full delay. repeatTimer_Tick then switches the interval
                // to repeatInterval.
                repeatTimer.Interval = repeatDelay;
            }

            repeatTimer.Enabled = true;
            this.mouseDown = true;
            SetBackgroundImage();
        }

        /// <summary>
        /// Handle the mouse up event
        /// </summary>
        /// <param name="mevent">Mouse Event Args</param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            // A release before the first tick fires one RepeatClickEvent with count 1 and leaves
            // the timer running. The next tick then sees count 1 while not repeating, stops the
            // timer and fires RepeatClickDoneEvent.
            if (repeating)
            {
                RepeatClickDone();
            }
            else
            {
                RepeatClickIncrement();
            }

            this.mouseDown = false;
            SetBackgroundImage();
        }

        /// <summary>
        /// Handle the mouse leave event
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the control ends a repeat as if the button were released, but fires no final
            // increment.
            RepeatClickDone();
            this.mouseDown = false;
            SetBackgroundImage();
        }

        /// <summary>
        /// Handle the repeat timer tick
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Args</param>
        private void repeatTimer_Tick(object sender, EventArgs e)
        {
            // Only the first tick of a press reaches this with count 0. A tick after a short click
            // arrives with count 1 and goes to RepeatClickDone.
            if (repeatCount == 0)
            {
                repeating = true;
            }

            if (repeating)
            {
                repeatTimer.Interval = repeatInterval;
                RepeatClickIncrement();
            }
            else
            {
                RepeatClickDone();
            }
        }

        /// <summary>
        /// Fire the repeat click increment event
        /// </summary>
        private void RepeatClickIncrement()
        {
            // Incremented before dispatch, so handlers see 1 for the first click of a press.
            repeatCount++;

            RepeatClickDelgate repeatClickEventHandlers = this.mRepeatClickEventHandlers;
            if (repeatClickEventHandlers != null)
            {
                repeatClickEventHandlers(this, new RepeatClickEventArgs(repeatCount));
            }
        }

        /// <summary>
        /// Fire the repeat click done event
        /// </summary>
        private void RepeatClickDone()
        {
            // Guarded by the timer state, so the done event fires at most once per press even
            // though mouse up, mouse leave, Enabled and the tick can all call this.
            if (repeatTimer.Enabled)
            {
                repeatTimer.Enabled = false;

                RepeatClickDelgate repeatClickDoneEventHandlers = this.mRepeatClickDoneEventHandlers;
                if (repeatClickDoneEventHandlers != null)
                {
                    repeatClickDoneEventHandlers(this, new RepeatClickEventArgs(repeatCount));
                }
            }
        }

        /// <summary>
        /// Set the background image (in case up/down images are available)
        /// </summary>
        protected virtual void SetBackgroundImage()
        {
            // While pressed with no down image, the current image stays as it was, which is
            // normally the up image.
            if (mouseDown)
            {
                if (backgroundImageDown != null)
                {
                    this.backgroundImageCurrent = backgroundImageDown;
                }
            }
            else
            {
                backgroundImageCurrent = backgroundImageUp;
            }

            Invalidate();
        }

        /// <summary>
        /// Handle the control size changed event
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Without an explicit Path, the control becomes an ellipse fitted to its first
            // non-empty-size layout. That path is kept and not rebuilt on later resizes.
            if (path == null && DisplayRectangle.Width > 0 && DisplayRectangle.Height > 0)
            {
                path = new GraphicsPath();
                path.AddEllipse(new Rectangle(DisplayRectangle.Location, DisplayRectangle.Size));
            }

            if (path != null)
            {
                Region = new Region(path);
            }
        }

        /// <summary>
        /// Handle the paint event
        /// </summary>
        /// <param name="e">Paint Event args</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The image is drawn unscaled and centred, then shifted by padding. For example, width
            // 100, image 60 and padding left 4 right 0 give x = 20 + 4 = 24.
            if (backgroundImageCurrent != null)
            {
				// Draw the background (normal or pressed button image)
				e.Graphics.DrawImageUnscaled(
					backgroundImageCurrent,
					(((this.DisplayRectangle.Width - backgroundImageCurrent.Width) / 2) + Padding.Left - Padding.Right),
					(((this.DisplayRectangle.Height - backgroundImageCurrent.Height) / 2) + Padding.Top - Padding.Bottom));
            }
        }
    }
}
