using System;
using System.Threading;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Keyboards and drop-down menus run message loops on worker threads, and their
    /// BackgroundWorkers report to the thread that started them. Mono's
    /// WindowsFormsSynchronizationContext sends every post to the first UI thread instead, so under
    /// Mono such a thread installs this context, which posts to the thread itself.
    /// </summary>
    internal class ThreadSynchronizationContext : SynchronizationContext
    {
        [ThreadStatic]
        private static Control threadControl;
        private readonly Control control;

        private ThreadSynchronizationContext(Control control)
        {
            this.control = control;
        }

        public static void InstallOnMono()
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            if (threadControl == null)
            {
                threadControl = new Control();
                threadControl.CreateControl();
            }
            SetSynchronizationContext(new ThreadSynchronizationContext(threadControl));
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            control.BeginInvoke(d, state);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            control.Invoke(d, state);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
