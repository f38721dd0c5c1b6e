namespace CTXDATAMANAGERCOMPLib {
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// The coclass interface of CtxDataManagerClass: its default interface and its event interface.
    /// </summary>
    [ComImport()]
    [Guid("190B8E53-FAD2-4DC1-84A0-EF6C06D7B196")]
    [CoClass(typeof(CtxDataManagerClass))]
    public interface CtxDataManager : ICtxDataManager, _ICtxDataManagerEvents_Event {
    }
    
    /// <summary>
    /// The data manager's event source interface. It declares no methods.
    /// </summary>
    [ComImport()]
    [Guid("608E8ABC-4B83-4E54-8313-2800A17CD962")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ICtxDataManagerEvents {
    }
    
    /// <summary>
    /// The events of _ICtxDataManagerEvents: none, as the source interface has no methods.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_ICtxDataManagerEvents), typeof(_ICtxDataManagerEvents_EventProvider))]
    public interface _ICtxDataManagerEvents_Event {
    }
    
    /// <summary>
    /// The events of the image sink source interface; the event provider connects them.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(MiroNex.IGalretiaImageSink), typeof(ICtxImageSink_EventProvider))]
    public interface ICtxImageSink_Event {
        
        event ICtxImageSink_ImageTransferOpenEventHandler ImageTransferOpen;
        
        event ICtxImageSink_ImageTransferEventHandler ImageTransfer;
        
        event ICtxImageSink_ImageTransferFlushEventHandler ImageTransferFlush;
        
        event ICtxImageSink_ImageTransferCloseEventHandler ImageTransferClose;
    }
    
    internal sealed partial class ICtxImageSink_EventProvider {
        
        event ICtxImageSink_ImageTransferOpenEventHandler ICtxImageSink_Event.ImageTransferOpen { add { add_ImageTransferOpen(value); } remove { remove_ImageTransferOpen(value); } }
        
        event ICtxImageSink_ImageTransferEventHandler ICtxImageSink_Event.ImageTransfer { add { add_ImageTransfer(value); } remove { remove_ImageTransfer(value); } }
        
        event ICtxImageSink_ImageTransferFlushEventHandler ICtxImageSink_Event.ImageTransferFlush { add { add_ImageTransferFlush(value); } remove { remove_ImageTransferFlush(value); } }
        
        event ICtxImageSink_ImageTransferCloseEventHandler ICtxImageSink_Event.ImageTransferClose { add { add_ImageTransferClose(value); } remove { remove_ImageTransferClose(value); } }
        
        /// <summary>
        /// Cuts every subscription still held and releases the connection point.
        /// </summary>
        public void Finalize() {
            lock (this) {
                if ((this.m_ConnectionPoint != null)) {
                    foreach (ICtxImageSink_SinkHelper s in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(s.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    public partial class CtxDataManagerClass {
        
        public virtual extern event ICtxImageSink_ImageTransferOpenEventHandler ImageTransferOpen;
        
        public virtual extern event ICtxImageSink_ImageTransferEventHandler ImageTransfer;
        
        public virtual extern event ICtxImageSink_ImageTransferFlushEventHandler ImageTransferFlush;
        
        public virtual extern event ICtxImageSink_ImageTransferCloseEventHandler ImageTransferClose;
    }
    
    internal sealed partial class _ICtxDataManagerEvents_EventProvider {
        
        /// <summary>
        /// Cuts every subscription still held and releases the connection point.
        /// </summary>
        public void Finalize() {
            lock (this) {
                if ((this.m_ConnectionPoint != null)) {
                    foreach (_ICtxDataManagerEvents_SinkHelper s in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(s.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
