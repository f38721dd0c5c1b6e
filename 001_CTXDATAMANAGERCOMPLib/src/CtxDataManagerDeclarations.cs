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
    /// The event interface of the image sink source. CtxDataManagerClass implements the sink's
    /// methods under the same names, so the events are reached through the provider's
    /// add_/remove_ methods.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(MiroNex.IGalretiaImageSink), typeof(ICtxImageSink_EventProvider))]
    public interface ICtxImageSink_Event {
    }
    
    internal sealed partial class ICtxImageSink_EventProvider {
        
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
