/*
 * Declares the managed side of a COM image-viewer control. The dual interface lets managed code
 * drive the control. The dispinterface lists the calls the control makes to raise events, each
 * event has a matching delegate type, and the enums are used as arguments. No member has a managed
 * body: the runtime's COM interop forwards each call to the native object, binding by the GUIDs,
 * DispIds and declaration order given here. Tools are created by the ...Add methods, which hand
 * back an int ID, and the other Tool methods and several events carry an int lID. Every enum
 * appears twice, under a generated __MIDL name and an e-prefixed name, with identical members and
 * values.
 */
namespace EvveTec {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("C95765E7-F399-49D1-942C-401B99EA14E1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public partial interface IGalretiaNextImageViewerControl {
        /// <summary>
        /// For a ComImport interface, declaration order fixes the vtable slot each method binds to,
        /// and DispId fixes the member id used by late-bound IDispatch calls, so reordering or
        /// renumbering breaks calls to the control. No method uses PreserveSig, so a failing
        /// HRESULT is thrown as an exception and never reaches the void return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void RemoveImageDataProvider();
        /// <summary>
        /// lpUnknown is marshaled as IUnknown, so the control receives a COM interface pointer. A
        /// managed object passed here is exposed through a COM callable wrapper, and DataManagerAdd
        /// marshals its argument the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void SetImageDataProvider([In, MarshalAs(UnmanagedType.IUnknown)] object lpUnknown);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void DataManagerRemove();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void DataManagerAdd([In, MarshalAs(UnmanagedType.IUnknown)] object lpUnknown);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void UpdateImage();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void RedrawWindow();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void ClearImage();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void ZoomExtents();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void ZoomRect([In] int lLeft, [In] int lTop, [In] int lRight, [In] int lBottom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void ImageAreaShownGet(out int plLeft, out int plTop, out int plRight, out int plBottom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void ImageCenterSet([In] int x, [In] int y);
        /// <summary>
        /// DispIds jump from 11 to 13 here and continue in hex from 0x10. The values follow the
        /// control's type library, not a running count, so a new member needs the exact id the
        /// control assigns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void IccInputSet([In, MarshalAs(UnmanagedType.BStr)] string bstrIccName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void IccOutputSet([In, MarshalAs(UnmanagedType.BStr)] string bstrIccName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void IccRenderMethodSet([In, ComAliasName("EvveTec.eGalretiaNextImageViewer_IccRender")] eGalretiaNextImageViewer_IccRender eIccRenderMethod);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        void ImageCenterGet(out int px, out int py);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        void ClearImageDataProviderChain();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
        void ToolRemove([In] int lID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x65)]
        void ToolModeSet([In] int lID, [In, ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolMode")] eGalretiaNextImageViewer_ToolMode eToolMode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x66)]
        void ToolModeGet([In] int lID, [ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolMode")] out eGalretiaNextImageViewer_ToolMode peToolMode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x67)]
        void ToolClipToSet([In] int lID, [In, ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolClipTo")] eGalretiaNextImageViewer_ToolClipTo eToolClipTo);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68)]
        void ToolClipToGet([In] int lID, [ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolClipTo")] out eGalretiaNextImageViewer_ToolClipTo peToolClipTo);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x69)]
        void ToolRectangleFocusAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6a)]
        void ToolRectangleAntsAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6b)]
        void ToolRectangleSolidAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6c)]
        void ToolRectangleFrameAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6d)]
        void ToolRectanglePositionSet([In] int lID, [In] int lLeft, [In] int lTop, [In] int lRight, [In] int lBottom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        void ToolRectanglePositionGet([In] int lID, out int plLeft, out int plTop, out int plRight, out int plBottom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        void ToolRectangleSolidColorSet([In] int lID, [In, ComAliasName("stdole.OLE_COLOR")] uint color);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x70)]
        void ToolRectangleSolidColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x71)]
        void ToolLineAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x72)]
        void ToolRectangleAntsColorSet([In] int lID, [In, ComAliasName("stdole.OLE_COLOR")] uint color1, [In, ComAliasName("stdole.OLE_COLOR")] uint color2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x73)]
        void ToolRectangleAntsColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor1, [ComAliasName("stdole.OLE_COLOR")] out uint pColor2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x74)]
        void ToolLinePositionSet([In] int lID, [In] int lX1, [In] int lY1, [In] int lX2, [In] int lY2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x75)]
        void ToolLinePositionGet([In] int lID, out int plX1, out int plY1, out int plX2, out int plY2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x76)]
        void ToolRectangleCenterCrossRadiusSet([In] int lID, [In] int lRadius);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x77)]
        void ToolRectangleCenterCrossRadiusGet([In] int lID, out int plRadius);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(120)]
        void ToolColorPickerAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x79)]
        void ToolColorPickerColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7a)]
        void ToolRectangleTouchAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7b)]
        void ToolRectangleTouchFrameColorSet([In] int lID, [In, ComAliasName("stdole.OLE_COLOR")] uint color, [In] int lAlpha);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7c)]
        void ToolRectangleTouchFrameColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor, out int plAlpha);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7d)]
        void ToolRectangleTouchLinesColorSet([In] int lID, [In, ComAliasName("stdole.OLE_COLOR")] uint colorInner, [In, ComAliasName("stdole.OLE_COLOR")] uint colorOuter);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7e)]
        void ToolRectangleTouchLinesColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColorInner, [ComAliasName("stdole.OLE_COLOR")] out uint pColorOuter);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7f)]
        void ToolLineMeasureAdd(out int plID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x80)]
        void ToolLineAngleGet([In] int lID, out double pdAngle);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x81)]
        void ToolLineAngleDeltaGet([In] int lID, out double pdAngle);
    }

    /// <summary>
    /// InterfaceIsIDispatch means the control raises these events through IDispatch::Invoke with
    /// DispIds 1 to 9, so a sink is matched by DispId, not by method order. Zoom, rotation, flip
    /// and scroll events carry no arguments, so a handler that needs the new view must read it back
    /// from the control, e.g. through ImageAreaShownGet.
    /// </summary>
    [ComImport(), Guid("9CE3E664-EDB2-480D-9DEA-23FEB46B49F7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IGalretiaNextImageViewerControlEvents {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnLButtonDown(int lID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OnLButtonUp(int lID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OnMouseMove(int lID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OnZoomChanged();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OnRotationChanged();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void OnFlipHorizontalChanged();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void OnScrollChanged();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void OnActiveToolChanged(int lID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void OnLastActiveFrameToolChanged(int lID);
    }

    /// <summary>
    /// Each of the nine delegates matches one of the nine event methods, taking either a single int
    /// lID or nothing. ComVisible(false) keeps them out of any COM type export.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler(int lID);

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler();

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler(int lID);

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler(int lID);

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler(int lID);

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler(int lID);

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler();

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler();

    [ComVisible(false)]
    public delegate void _IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler();

    /// <summary>
    /// These __MIDL enums repeat the e-prefixed enums name for name and value for value. The
    /// interface signatures use the e-prefixed types, so casting between a pair keeps the meaning,
    /// e.g. ToolClipTo_Image is 2 in both.
    /// </summary>
    public enum __MIDL___MIDL_itf_GalretiaNextImageViewer_0000_0000_0001 {
        /// <summary>
        /// The values are single bits: 1, 2, 4, 8 and 0x10. There is no zero member, so
        /// default(eGalretiaNextImageViewer_ToolMode) is not a named mode.
        /// </summary>
        eGalretiaNextImageViewer_ToolMode_Disabled = 1,
        eGalretiaNextImageViewer_ToolMode_Static = 2,
        eGalretiaNextImageViewer_ToolMode_Change = 4,
        eGalretiaNextImageViewer_ToolMode_Draw = 8,
        eGalretiaNextImageViewer_ToolMode_Place = 0x10
    }

    /// <summary>
    /// Mirrors eGalretiaNextImageViewer_ToolClipTo, with Nothing as 0.
    /// </summary>
    public enum __MIDL___MIDL_itf_GalretiaNextImageViewer_0000_0000_0002 {
        eGalretiaNextImageViewer_ToolClipTo_Nothing = 0,
        eGalretiaNextImageViewer_ToolClipTo_Window = 1,
        eGalretiaNextImageViewer_ToolClipTo_Image = 2
    }

    /// <summary>
    /// Mirrors eGalretiaNextImageViewer_IccRender, with values 0 to 3.
    /// </summary>
    public enum __MIDL___MIDL_itf_GalretiaNextImageViewer_0000_0000_0003 {
        eGalretiaNextImageViewer_IccRender_Image = 0,
        eGalretiaNextImageViewer_IccRender_Graphics = 1,
        eGalretiaNextImageViewer_IccRender_Business = 2,
        eGalretiaNextImageViewer_IccRender_AbsoluteColorimetric = 3
    }

    /// <summary>
    /// Mirrors eGalretiaNextImageViewer_Cursor: seventeen members numbered 0 to 0x10 with no gaps.
    /// </summary>
    public enum __MIDL___MIDL_itf_GalretiaNextImageViewer_0000_0000_0004 {
        eGalretiaNextImageViewer_Cursor_WindowsArrow = 0,
        eGalretiaNextImageViewer_Cursor_WindowsIBeam = 1,
        eGalretiaNextImageViewer_Cursor_WindowsWait = 2,
        eGalretiaNextImageViewer_Cursor_WindowsCross = 3,
        eGalretiaNextImageViewer_Cursor_WindowsUpArrow = 4,
        eGalretiaNextImageViewer_Cursor_WindowsSizeAll = 5,
        eGalretiaNextImageViewer_Cursor_WindowsSizeNWSE = 6,
        eGalretiaNextImageViewer_Cursor_WindowsSizeNESW = 7,
        eGalretiaNextImageViewer_Cursor_WindowsSizeWE = 8,
        eGalretiaNextImageViewer_Cursor_WindowsSizeNS = 9,
        eGalretiaNextImageViewer_Cursor_WindowsNo = 10,
        eGalretiaNextImageViewer_Cursor_WindowsHand = 11,
        eGalretiaNextImageViewer_Cursor_WindowsAppStarting = 12,
        eGalretiaNextImageViewer_Cursor_WindowsHelp = 13,
        eGalretiaNextImageViewer_Cursor_ResourceNone = 14,
        eGalretiaNextImageViewer_Cursor_ResourceHand = 15,
        eGalretiaNextImageViewer_Cursor_ResourceColorPicker = 0x10
    }

    /// <summary>
    /// Each value is a distinct bit, so a combination such as RollViewer | RollViewer_Wrap gives 6
    /// and matches no single member.
    /// </summary>
    public enum __MIDL___MIDL_itf_GalretiaNextImageViewer_0000_0000_0005 {
        eGalretiaNextImageViewer_ToolImageMode_Regular = 1,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer = 2,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer_Wrap = 4,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer_DataPull = 0x10,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer_DataPush = 0x20
    }

    /// <summary>
    /// Values run without gaps from 0 to 16. The first fourteen are named after standard Windows
    /// cursors and the last three are named Resource.
    /// </summary>
    public enum eGalretiaNextImageViewer_Cursor {
        eGalretiaNextImageViewer_Cursor_WindowsArrow = 0,
        eGalretiaNextImageViewer_Cursor_WindowsIBeam = 1,
        eGalretiaNextImageViewer_Cursor_WindowsWait = 2,
        eGalretiaNextImageViewer_Cursor_WindowsCross = 3,
        eGalretiaNextImageViewer_Cursor_WindowsUpArrow = 4,
        eGalretiaNextImageViewer_Cursor_WindowsSizeAll = 5,
        eGalretiaNextImageViewer_Cursor_WindowsSizeNWSE = 6,
        eGalretiaNextImageViewer_Cursor_WindowsSizeNESW = 7,
        eGalretiaNextImageViewer_Cursor_WindowsSizeWE = 8,
        eGalretiaNextImageViewer_Cursor_WindowsSizeNS = 9,
        eGalretiaNextImageViewer_Cursor_WindowsNo = 10,
        eGalretiaNextImageViewer_Cursor_WindowsHand = 11,
        eGalretiaNextImageViewer_Cursor_WindowsAppStarting = 12,
        eGalretiaNextImageViewer_Cursor_WindowsHelp = 13,
        eGalretiaNextImageViewer_Cursor_ResourceNone = 14,
        eGalretiaNextImageViewer_Cursor_ResourceHand = 15,
        eGalretiaNextImageViewer_Cursor_ResourceColorPicker = 0x10
    }

    /// <summary>
    /// This is the argument type of IccRenderMethodSet, and it crosses the COM boundary as its int
    /// value.
    /// </summary>
    public enum eGalretiaNextImageViewer_IccRender {
        eGalretiaNextImageViewer_IccRender_Image = 0,
        eGalretiaNextImageViewer_IccRender_Graphics = 1,
        eGalretiaNextImageViewer_IccRender_Business = 2,
        eGalretiaNextImageViewer_IccRender_AbsoluteColorimetric = 3
    }

    /// <summary>
    /// Used by ToolClipToSet and ToolClipToGet. Nothing is 0, so an unassigned field of this type
    /// reads as Nothing.
    /// </summary>
    public enum eGalretiaNextImageViewer_ToolClipTo {
        eGalretiaNextImageViewer_ToolClipTo_Nothing = 0,
        eGalretiaNextImageViewer_ToolClipTo_Window = 1,
        eGalretiaNextImageViewer_ToolClipTo_Image = 2
    }

    /// <summary>
    /// Same members and values as the __MIDL ToolImageMode enum above, with 8 left unassigned
    /// between Wrap and DataPull.
    /// </summary>
    public enum eGalretiaNextImageViewer_ToolImageMode {
        eGalretiaNextImageViewer_ToolImageMode_Regular = 1,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer = 2,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer_Wrap = 4,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer_DataPull = 0x10,
        eGalretiaNextImageViewer_ToolImageMode_RollViewer_DataPush = 0x20
    }

    /// <summary>
    /// ToolModeSet takes this type and ToolModeGet writes it. C# does not restrict an enum to its
    /// named members, so a value outside these five still converts without error.
    /// </summary>
    public enum eGalretiaNextImageViewer_ToolMode {
        eGalretiaNextImageViewer_ToolMode_Disabled = 1,
        eGalretiaNextImageViewer_ToolMode_Static = 2,
        eGalretiaNextImageViewer_ToolMode_Change = 4,
        eGalretiaNextImageViewer_ToolMode_Draw = 8,
        eGalretiaNextImageViewer_ToolMode_Place = 0x10
    }
}
