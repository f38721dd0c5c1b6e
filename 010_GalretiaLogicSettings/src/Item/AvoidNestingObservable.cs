/*
 * Adds a per-instance re-entry guard on top of Observable's change event: while an instance is
 * raising its change, a further change raised by the same instance on that thread is dropped, and
 * an exception thrown by a handler is logged and swallowed instead of reaching the caller.
 */
using System;
using DalneRio;
using System.Globalization;

namespace Galretia.Logic.Settings.Item
{
    public abstract class AvoidNestingObservable : Observable
    {
        private bool inCall = false;
        protected override void FireParamChanged( PARAMETER_ID paramId, bool bForced )
        {
            lock (Observable.thisLock)
            {
                if (inCall)
                {
                    return;
                }
                inCall = true;
                try
                {
                    base.FireParamChanged(paramId, bForced);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture,
                        "Exception in FireParamChanged: message: {0} ", ex.Message));
                }
                finally
                {
                    inCall = false;
                }
            } //lock
        }
    }
}
