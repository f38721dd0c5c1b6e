using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MiroNex
{
    /// <summary>
    /// The coclass interface of DummyClass: its default interface and its event interface.
    /// </summary>
    [ComImport]
    [Guid("D226FBA3-3699-47B0-8F5F-1FB4D218E9E7")]
    [CoClass(typeof(DummyClass))]
    public interface Dummy : IGalretiaImageControl, IGalretiaImageSink_Event
    {
    }

    /// <summary>
    /// The coclass interface of GalretiaImageHeaderClass.
    /// </summary>
    [ComImport]
    [Guid("5326F283-4E9F-43DB-92C7-40AD40DCD09B")]
    [CoClass(typeof(GalretiaImageHeaderClass))]
    public interface GalretiaImageHeader : IGalretiaImageHeader
    {
    }

    /// <summary>
    /// The events of the IGalretiaImageSink source interface; the event provider connects them.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(IGalretiaImageSink), typeof(IGalretiaImageSink_EventProvider))]
    public interface IGalretiaImageSink_Event
    {
        event IGalretiaImageSink_ImageTransferOpenEventHandler ImageTransferOpen;

        event IGalretiaImageSink_ImageTransferEventHandler ImageTransfer;

        event IGalretiaImageSink_ImageTransferFlushEventHandler ImageTransferFlush;

        event IGalretiaImageSink_ImageTransferCloseEventHandler ImageTransferClose;
    }

    public partial class DummyClass
    {
        public virtual extern event IGalretiaImageSink_ImageTransferOpenEventHandler ImageTransferOpen;

        public virtual extern event IGalretiaImageSink_ImageTransferEventHandler ImageTransfer;

        public virtual extern event IGalretiaImageSink_ImageTransferFlushEventHandler ImageTransferFlush;

        public virtual extern event IGalretiaImageSink_ImageTransferCloseEventHandler ImageTransferClose;
    }

    internal sealed partial class IGalretiaImageSink_EventProvider
    {
        event IGalretiaImageSink_ImageTransferOpenEventHandler IGalretiaImageSink_Event.ImageTransferOpen { add { add_ImageTransferOpen(value); } remove { remove_ImageTransferOpen(value); } }

        event IGalretiaImageSink_ImageTransferEventHandler IGalretiaImageSink_Event.ImageTransfer { add { add_ImageTransfer(value); } remove { remove_ImageTransfer(value); } }

        event IGalretiaImageSink_ImageTransferFlushEventHandler IGalretiaImageSink_Event.ImageTransferFlush { add { add_ImageTransferFlush(value); } remove { remove_ImageTransferFlush(value); } }

        event IGalretiaImageSink_ImageTransferCloseEventHandler IGalretiaImageSink_Event.ImageTransferClose { add { add_ImageTransferClose(value); } remove { remove_ImageTransferClose(value); } }

        /// <summary>
        /// Cuts every subscription still held and releases the connection point.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (IGalretiaImageSink_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
