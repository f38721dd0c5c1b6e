namespace EvveTec {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The viewer's properties, which stand only in the AxHost wrapper's calls. Their DispIds are the
    /// wrapper's.
    /// </summary>
    public partial interface IGalretiaNextImageViewerControl {
        [DispId(1000)]
        uint colorBackgroundWindow { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1001)]
        uint colorBackgroundImage { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1002)]
        double Zoom { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1003)]
        double Rotation { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1004)]
        bool FlipHorizontal { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1005)]
        bool AutoZoomExtents { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1006)]
        bool AutoCenterImage { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1007)]
        int ImageFullWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1008)]
        int ImageFullHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1013)]
        int ImageID { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1014)]
        int LeftClickCenterTool { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1015)]
        int ActiveTool { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1016)]
        int LastActiveFrameTool { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1017)]
        bool AutoCursorUpdate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1018)]
        eGalretiaNextImageViewer_Cursor CurrentCursor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1019)]
        int ViewerWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1020)]
        int ViewerHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1021)]
        double SampleZoomLow { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1022)]
        double SampleZoomHigh { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1023)]
        eGalretiaNextImageViewer_ToolImageMode ToolImageMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1024)]
        uint ColorBackground { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1025)]
        uint ColorFrame { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1026)]
        int ColorFrameAlpha { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1027)]
        bool TouchMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1028)]
        uint ColorActiveFrameOuter { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1029)]
        uint ColorActiveFrameInner { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-503)]
        uint BorderColor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-505)]
        int BorderWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-514)]
        bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-519)]
        bool BorderVisible { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    /// <summary>
    /// The coclass interface of GalretiaNextImageViewerControlClass: its default interface and its
    /// event interface.
    /// </summary>
    [ComImport, Guid("C95765E7-F399-49D1-942C-401B99EA14E1"), CoClass(typeof(GalretiaNextImageViewerControlClass))]
    public interface GalretiaNextImageViewerControl : IGalretiaNextImageViewerControl, _IGalretiaNextImageViewerControlEvents_Event {
    }

    /// <summary>
    /// The events of _IGalretiaNextImageViewerControlEvents; the event provider connects them.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IGalretiaNextImageViewerControlEvents), typeof(_IGalretiaNextImageViewerControlEvents_EventProvider))]
    public interface _IGalretiaNextImageViewerControlEvents_Event {
        event _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler OnLButtonDown;
        event _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler OnLButtonUp;
        event _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler OnMouseMove;
        event _IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler OnZoomChanged;
        event _IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler OnRotationChanged;
        event _IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler OnFlipHorizontalChanged;
        event _IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler OnScrollChanged;
        event _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler OnActiveToolChanged;
        event _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler OnLastActiveFrameToolChanged;
    }

    public partial class GalretiaNextImageViewerControlClass {
        [DispId(1000)]
        public virtual extern uint colorBackgroundWindow { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1001)]
        public virtual extern uint colorBackgroundImage { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1002)]
        public virtual extern double Zoom { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1003)]
        public virtual extern double Rotation { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1004)]
        public virtual extern bool FlipHorizontal { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1005)]
        public virtual extern bool AutoZoomExtents { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1006)]
        public virtual extern bool AutoCenterImage { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1007)]
        public virtual extern int ImageFullWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1008)]
        public virtual extern int ImageFullHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1013)]
        public virtual extern int ImageID { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1014)]
        public virtual extern int LeftClickCenterTool { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1015)]
        public virtual extern int ActiveTool { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1016)]
        public virtual extern int LastActiveFrameTool { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1017)]
        public virtual extern bool AutoCursorUpdate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1018)]
        public virtual extern eGalretiaNextImageViewer_Cursor CurrentCursor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1019)]
        public virtual extern int ViewerWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1020)]
        public virtual extern int ViewerHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1021)]
        public virtual extern double SampleZoomLow { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1022)]
        public virtual extern double SampleZoomHigh { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1023)]
        public virtual extern eGalretiaNextImageViewer_ToolImageMode ToolImageMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1024)]
        public virtual extern uint ColorBackground { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1025)]
        public virtual extern uint ColorFrame { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1026)]
        public virtual extern int ColorFrameAlpha { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1027)]
        public virtual extern bool TouchMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1028)]
        public virtual extern uint ColorActiveFrameOuter { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1029)]
        public virtual extern uint ColorActiveFrameInner { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-503)]
        public virtual extern uint BorderColor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-505)]
        public virtual extern int BorderWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-514)]
        public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(-519)]
        public virtual extern bool BorderVisible { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler OnLButtonDown;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler OnLButtonUp;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler OnMouseMove;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler OnZoomChanged;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler OnRotationChanged;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler OnFlipHorizontalChanged;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler OnScrollChanged;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler OnActiveToolChanged;
        public virtual extern event _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler OnLastActiveFrameToolChanged;
    }

    internal sealed partial class _IGalretiaNextImageViewerControlEvents_EventProvider {
        event _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnLButtonDown { add { add_OnLButtonDown(value); } remove { remove_OnLButtonDown(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnLButtonUp { add { add_OnLButtonUp(value); } remove { remove_OnLButtonUp(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnMouseMove { add { add_OnMouseMove(value); } remove { remove_OnMouseMove(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnZoomChanged { add { add_OnZoomChanged(value); } remove { remove_OnZoomChanged(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnRotationChanged { add { add_OnRotationChanged(value); } remove { remove_OnRotationChanged(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnFlipHorizontalChanged { add { add_OnFlipHorizontalChanged(value); } remove { remove_OnFlipHorizontalChanged(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnScrollChanged { add { add_OnScrollChanged(value); } remove { remove_OnScrollChanged(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnActiveToolChanged { add { add_OnActiveToolChanged(value); } remove { remove_OnActiveToolChanged(value); } }
        event _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler _IGalretiaNextImageViewerControlEvents_Event.OnLastActiveFrameToolChanged { add { add_OnLastActiveFrameToolChanged(value); } remove { remove_OnLastActiveFrameToolChanged(value); } }

        /// <summary>
        /// Cuts every subscription still held and releases the connection point.
        /// </summary>
        public void Finalize() {
            lock (this) {
                if (m_ConnectionPoint != null) {
                    foreach (_IGalretiaNextImageViewerControlEvents_SinkHelper sinkHelper in m_aEventSinkHelpers) {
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
