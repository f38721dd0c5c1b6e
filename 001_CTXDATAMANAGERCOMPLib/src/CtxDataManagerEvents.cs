/*
 * Connects managed event handlers to COM connection points for the image-sink and data-manager
 * event interfaces. A provider is built from the COM object's IConnectionPointContainer and finds
 * its connection point lazily, on the first add. Each add then creates a sink helper, advises it
 * and keeps it with its cookie in a list. When COM calls a sink method, the helper forwards the
 * call to its delegate if one is set. Removing a handler unadvises its helper by cookie, and
 * removing the last helper releases the connection point, so the next add starts over.
 */
namespace CTXDATAMANAGERCOMPLib {
    
    
    /// <summary>
    ///  Code for support for ICtxImageSink.SinkHelper.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class ICtxImageSink_SinkHelper : MiroNex.IGalretiaImageSink {
        
        /// <summary>
        /// Each helper is created for one handler, so an add method sets exactly one of these four
        /// fields and the other three stay null.
        /// </summary>
        public ICtxImageSink_ImageTransferOpenEventHandler m_ImageTransferOpenDelegate;
        
        public ICtxImageSink_ImageTransferEventHandler m_ImageTransferDelegate;
        
        public ICtxImageSink_ImageTransferFlushEventHandler m_ImageTransferFlushDelegate;
        
        public ICtxImageSink_ImageTransferCloseEventHandler m_ImageTransferCloseDelegate;
        
        /// <summary>
        /// The cookie returned by Advise. The matching remove passes it to Unadvise, which detaches
        /// exactly this helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Every advised helper receives all four sink calls, whichever event it was added for. The
        /// null check turns calls for the other events into no-ops.
        /// </summary>
        public void ImageTransferOpen(MiroNex.GalretiaImageHeader pImgHdr) {
            if ((this.m_ImageTransferOpenDelegate != null)) {
                this.m_ImageTransferOpenDelegate(pImgHdr);
            }
        }
        
        /// <summary>
        /// pBuf is the first byte of a buffer whose length lBufSize gives, passed by reference rather
        /// than as an array. The handler receives that same reference.
        /// </summary>
        public void ImageTransfer(int lBufSize, ref byte pBuf, string Id) {
            // With no handler set, the buffer is ignored and control returns to the COM source at
            // once.
            if ((this.m_ImageTransferDelegate != null)) {
                this.m_ImageTransferDelegate(lBufSize, ref pBuf, Id);
            }
        }
        
        public void ImageTransferFlush(string Id) {
            if ((this.m_ImageTransferFlushDelegate != null)) {
                this.m_ImageTransferFlushDelegate(Id);
            }
        }
        
        public void ImageTransferClose(string Id) {
            if ((this.m_ImageTransferCloseDelegate != null)) {
                this.m_ImageTransferCloseDelegate(Id);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly creates helpers. Fields start at zero and null
        /// until an add stores the cookie and one delegate.
        /// </summary>
        internal ICtxImageSink_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ImageTransferOpenDelegate = null;
            this.m_ImageTransferDelegate = null;
            this.m_ImageTransferFlushDelegate = null;
            this.m_ImageTransferCloseDelegate = null;
        }
    }
    
    /// <summary>
    ///  Wrapper class which implements ICtxImageSink_Event.
    /// </summary>
    internal sealed partial class ICtxImageSink_EventProvider : ICtxImageSink_Event, System.IDisposable {
        
        /// <summary>
        /// Set once by the constructor. Init asks it for the connection point each time the
        /// provider reconnects.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds the currently advised helpers. It is null before the first add and again after the
        /// last remove, in step with m_ConnectionPoint.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not connected, and the add methods use that to decide whether Init must run.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point whose IID the 16-byte array holds, then starts an empty
        /// helper list. If FindConnectionPoint throws, neither field is assigned, so the add that
        /// called Init fails and registers nothing.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid guid = new System.Guid(new byte[] {
                        160,
                        158,
                        88,
                        186,
                        55,
                        172,
                        87,
                        75,
                        139,
                        205,
                        238,
                        163,
                        205,
                        145,
                        50,
                        79});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// The order matters. Init runs before Advise, and the helper is advised before its
        /// delegate is set, so a call arriving in between finds a null delegate and is ignored.
        /// Locking on this keeps the connect check and the list update together with respect to
        /// other add and remove calls on this provider.
        /// </summary>
        public void add_ImageTransferOpen(ICtxImageSink_ImageTransferOpenEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                ICtxImageSink_SinkHelper s = new ICtxImageSink_SinkHelper();
                int cookie = 0;
                // If Advise throws, the helper never reaches the list and the handler is not
                // registered. The connection point obtained by Init stays in place for later adds.
                this.m_ConnectionPoint.Advise(s, out cookie);
                s.m_dwCookie = cookie;
                s.m_ImageTransferOpenDelegate = handler;
                this.m_aEventSinkHelpers.Add(s);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only the first helper whose delegate equals handler is removed, so each add needs its own
        /// remove. An unknown handler, or a call before any add, changes nothing.
        /// </summary>
        public void remove_ImageTransferOpen(ICtxImageSink_ImageTransferOpenEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        ICtxImageSink_SinkHelper s = ((ICtxImageSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Helpers added for other events have a null Open delegate and are
                        // skipped. Delegate Equals compares method and target, so a freshly built
                        // delegate for the same method and target still matches.
                        if (((s.m_ImageTransferOpenDelegate != null) 
                                    && s.m_ImageTransferOpenDelegate.Equals(handler))) {
                            // The loop breaks right after RemoveAt in every path, so the indices
                            // that RemoveAt shifts are never read.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(s.m_dwCookie);
                            // cnt was read before RemoveAt, so cnt > 1 means other helpers remain
                            // advised. For example, with two handlers the first remove sees cnt 2,
                            // drops one and stops. The second sees cnt 1, which leaves the list
                            // empty and releases the connection point.
                            if ((cnt > 1)) {
                                break;
                            }
                            // ReleaseComObject drops the runtime's reference to the connection
                            // point. Nulling both fields makes the next add run Init and fetch a
                            // fresh connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_ImageTransferOpen, except that the handler goes into the ImageTransfer
        /// delegate field.
        /// </summary>
        public void add_ImageTransfer(ICtxImageSink_ImageTransferEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                ICtxImageSink_SinkHelper s = new ICtxImageSink_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(s, out cookie);
                s.m_dwCookie = cookie;
                s.m_ImageTransferDelegate = handler;
                this.m_aEventSinkHelpers.Add(s);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same matching and teardown as remove_ImageTransferOpen, but checking only the
        /// ImageTransfer delegate of each helper.
        /// </summary>
        public void remove_ImageTransfer(ICtxImageSink_ImageTransferEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        ICtxImageSink_SinkHelper s = ((ICtxImageSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((s.m_ImageTransferDelegate != null) 
                                    && s.m_ImageTransferDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(s.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_ImageTransferOpen, with the handler stored in the Flush field.
        /// </summary>
        public void add_ImageTransferFlush(ICtxImageSink_ImageTransferFlushEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                ICtxImageSink_SinkHelper s = new ICtxImageSink_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(s, out cookie);
                s.m_dwCookie = cookie;
                s.m_ImageTransferFlushDelegate = handler;
                this.m_aEventSinkHelpers.Add(s);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Mirrors remove_ImageTransferOpen for the Flush delegate. When the last helper goes, the
        /// connection point is released no matter which event that helper served.
        /// </summary>
        public void remove_ImageTransferFlush(ICtxImageSink_ImageTransferFlushEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        ICtxImageSink_SinkHelper s = ((ICtxImageSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((s.m_ImageTransferFlushDelegate != null) 
                                    && s.m_ImageTransferFlushDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(s.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_ImageTransferOpen, with the handler stored in the Close field.
        /// </summary>
        public void add_ImageTransferClose(ICtxImageSink_ImageTransferCloseEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                ICtxImageSink_SinkHelper s = new ICtxImageSink_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(s, out cookie);
                s.m_dwCookie = cookie;
                s.m_ImageTransferCloseDelegate = handler;
                this.m_aEventSinkHelpers.Add(s);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Mirrors remove_ImageTransferOpen for the Close delegate.
        /// </summary>
        public void remove_ImageTransferClose(ICtxImageSink_ImageTransferCloseEventHandler handler) {
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        ICtxImageSink_SinkHelper s = ((ICtxImageSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((s.m_ImageTransferCloseDelegate != null) 
                                    && s.m_ImageTransferCloseDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(s.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Casting a COM object to IConnectionPointContainer queries it for that interface and
        /// throws InvalidCastException if the object lacks it. No connection is made until the
        /// first add.
        /// </summary>
        public ICtxImageSink_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Calls Finalize directly, then SuppressFinalize keeps the collector from calling it a
        /// second time for this object.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    ///  Code for support for _ICtxDataManagerEvents.SinkHelper.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICtxDataManagerEvents_SinkHelper : _ICtxDataManagerEvents {
        
        /// <summary>
        /// Carries only the Advise cookie. This helper holds no delegate fields of its own.
        /// </summary>
        public int m_dwCookie;
        
        internal _ICtxDataManagerEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
    }
    
    /// <summary>
    ///  Wrapper class which implements _ICtxDataManagerEvents_Event.
    /// </summary>
    internal sealed partial class _ICtxDataManagerEvents_EventProvider : _ICtxDataManagerEvents_Event, System.IDisposable {
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// The same lookup as the image-sink provider's Init, but with the IID of a different
        /// outgoing interface. It likewise starts an empty helper list.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid guid = new System.Guid(new byte[] {
                        188,
                        138,
                        142,
                        96,
                        131,
                        75,
                        84,
                        78,
                        131,
                        19,
                        40,
                        0,
                        161,
                        124,
                        217,
                        98});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Stores the container only; Init is the step that actually talks to COM.
        /// </summary>
        public _ICtxDataManagerEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// As in the image-sink provider, Finalize is called explicitly and then suppressed.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
