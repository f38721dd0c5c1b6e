/*
 * Supplies the ParamChanged event used by settings and collections, with thread-safe subscription
 * and a guarded raise. Subscribing and unsubscribing build a new delegate and swap it in
 * atomically, and FireParamChanged raises the event under one lock shared by every Observable, so
 * change notifications from all instances are serialised.
 */
using System.Threading;

namespace Galretia.Logic.Settings.Item
{
    /**
     Observer pattern..

    **/
    public abstract class Observable
    {
        private System.EventHandler<SettingEventArgs> _paramChanged;
        public event System.EventHandler<SettingEventArgs> ParamChanged
        {
            // Retries until CompareExchange confirms no other thread replaced the delegate between
            // reading it and storing the combined one; without the loop a concurrent add could be
            // lost.
            add
            {
                System.EventHandler<SettingEventArgs> handler;
                System.EventHandler<SettingEventArgs> current = _paramChanged;
                do
                {
                    handler = current;
                    System.EventHandler<SettingEventArgs> newEvent = (System.EventHandler<SettingEventArgs>)System.Delegate.Combine(handler, value);
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler<SettingEventArgs>>
                     (ref _paramChanged, newEvent, handler);
                }
                while (current != handler);
            }
            remove
            {
                System.EventHandler<SettingEventArgs> handler;
                System.EventHandler<SettingEventArgs> current = _paramChanged;
                do
                {
                    handler = current;
                    System.EventHandler<SettingEventArgs> newevent = (System.EventHandler<SettingEventArgs>)System.Delegate.Remove(handler, value);
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler<SettingEventArgs>>
                        (ref _paramChanged, newevent, handler);
                }
                while (current != handler);
            }
        }

        /// <summary>
        /// Counts nested raises across all instances; the shared lock keeps other threads out, so
        /// it only grows when a handler raises another change on the same thread. A raise proceeds
        /// while the count is at most 10: the twelfth nested raise sees 11 and is dropped silently.
        /// </summary>
        private static int nestedCallsCount = 0;
        protected static object thisLock = new object(); 
        protected virtual void FireParamChanged(PARAMETER_ID paramId, bool bForced)
        {
            lock (thisLock)
            {
                if (nestedCallsCount > 10)
                {
                    return; // dont allow to many nested change events to stall the app
                }
                ++nestedCallsCount;
                try
                {
                    if (_paramChanged != null)
                    {
                        _paramChanged(this, new SettingEventArgs(paramId, bForced));
                    }

                }
                finally
                {
                    --nestedCallsCount;
                }
            }
        }
    }
}
