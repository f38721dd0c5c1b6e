/*
 * Exposes a COM image viewer control to managed code as a class whose members are all extern stubs
 * with no managed logic. Constructing the class creates the COM object named by the Guid's CLSID,
 * and each call is forwarded through COM interop. The members fall into image-level calls and Tool
 * calls. Image-level calls cover data providers, zoom, image center and ICC colour settings. In
 * the Tool calls, an Add method returns an integer id that the other Tool calls take as lID.
 * Events from the source interface named in ComSourceInterfaces are reached through
 * _IGalretiaNextImageViewerControlEvents_Event; that attribute's string is a null-separated list
 * of names, ended by a double null.
 */
namespace EvveTec
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [ComSourceInterfaces("EvveTec._IGalretiaNextImageViewerControlEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9F62F998-BCA2-4F78-BC93-A062DAD54886")]
    public partial class GalretiaNextImageViewerControlClass : IGalretiaNextImageViewerControl, GalretiaNextImageViewerControl, _IGalretiaNextImageViewerControlEvents_Event
    {
        /// <summary>
        /// InternalCall with extern means there is no managed body. No member uses PreserveSig, so
        /// a failing HRESULT from the control surfaces as an exception rather than a return code.
        /// Each DispId is the dispatch id late-bound callers use and must match the control's type
        /// library, or IDispatch calls reach the wrong member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void RemoveImageDataProvider();

        /// <summary>
        /// The argument crosses as a raw IUnknown pointer, so a managed object passed here reaches
        /// the control through a COM callable wrapper, and the control decides which interface it
        /// queries that pointer for.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SetImageDataProvider([In] [MarshalAs(UnmanagedType.IUnknown)] object lpUnknown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void DataManagerRemove();

        /// <summary>
        /// Uses the same IUnknown marshaling as SetImageDataProvider.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void DataManagerAdd([In] [MarshalAs(UnmanagedType.IUnknown)] object lpUnknown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void UpdateImage();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void RedrawWindow();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void ClearImage();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void ZoomExtents();

        /// <summary>
        /// The four values are passed through unchanged in left, top, right, bottom order. For
        /// example, ZoomRect(10, 20, 110, 220) describes a 100 by 200 area when width is taken as
        /// right minus left. Whether the edges are inclusive is up to the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void ZoomRect([In] int lLeft, [In] int lTop, [In] int lRight, [In] int lBottom);

        /// <summary>
        /// Returns the area in the same left, top, right, bottom order that ZoomRect takes, so the
        /// four values can be passed straight back to ZoomRect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void ImageAreaShownGet(out int plLeft, out int plTop, out int plRight, out int plBottom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void ImageCenterSet([In] int x, [In] int y);

        /// <summary>
        /// The profile name is marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void IccInputSet([In] [MarshalAs(UnmanagedType.BStr)] string bstrIccName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void IccOutputSet([In] [MarshalAs(UnmanagedType.BStr)] string bstrIccName);

        /// <summary>
        /// ComAliasName only records the type-library alias; the enum still travels as its
        /// underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void IccRenderMethodSet([In] [ComAliasName("EvveTec.eGalretiaNextImageViewer_IccRender")] eGalretiaNextImageViewer_IccRender eIccRenderMethod);

        /// <summary>
        /// Reads the center in the same x, y order that ImageCenterSet takes. The out values are
        /// only usable when the call returns normally.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void ImageCenterGet(out int px, out int py);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void ClearImageDataProviderChain();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(100)]
        public virtual extern void ToolRemove([In] int lID);

        /// <summary>
        /// lID is the value a Tool...Add method returned through plID, and the mode travels as the
        /// enum's underlying int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(101)]
        public virtual extern void ToolModeSet([In] int lID, [In] [ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolMode")] eGalretiaNextImageViewer_ToolMode eToolMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(102)]
        public virtual extern void ToolModeGet([In] int lID, [ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolMode")] out eGalretiaNextImageViewer_ToolMode peToolMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(103)]
        public virtual extern void ToolClipToSet([In] int lID, [In] [ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolClipTo")] eGalretiaNextImageViewer_ToolClipTo eToolClipTo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(104)]
        public virtual extern void ToolClipToGet([In] int lID, [ComAliasName("EvveTec.eGalretiaNextImageViewer_ToolClipTo")] out eGalretiaNextImageViewer_ToolClipTo peToolClipTo);

        /// <summary>
        /// plID receives the new tool's id, which is the key for ToolRemove, ToolModeSet and the
        /// rectangle position and colour calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(105)]
        public virtual extern void ToolRectangleFocusAdd(out int plID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(106)]
        public virtual extern void ToolRectangleAntsAdd(out int plID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(107)]
        public virtual extern void ToolRectangleSolidAdd(out int plID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(108)]
        public virtual extern void ToolRectangleFrameAdd(out int plID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(109)]
        public virtual extern void ToolRectanglePositionSet([In] int lID, [In] int lLeft, [In] int lTop, [In] int lRight, [In] int lBottom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        public virtual extern void ToolRectanglePositionGet([In] int lID, out int plLeft, out int plTop, out int plRight, out int plBottom);

        /// <summary>
        /// OLE_COLOR is carried as a uint. In the usual 0x00BBGGRR layout, pure red is 0x000000FF
        /// and pure blue is 0x00FF0000.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(111)]
        public virtual extern void ToolRectangleSolidColorSet([In] int lID, [In] [ComAliasName("stdole.OLE_COLOR")] uint color);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(112)]
        public virtual extern void ToolRectangleSolidColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(113)]
        public virtual extern void ToolLineAdd(out int plID);

        /// <summary>
        /// Sets both colours in one call. ToolRectangleAntsColorGet returns them as a pair in the
        /// same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(114)]
        public virtual extern void ToolRectangleAntsColorSet([In] int lID, [In] [ComAliasName("stdole.OLE_COLOR")] uint color1, [In] [ComAliasName("stdole.OLE_COLOR")] uint color2);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(115)]
        public virtual extern void ToolRectangleAntsColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor1, [ComAliasName("stdole.OLE_COLOR")] out uint pColor2);

        /// <summary>
        /// Endpoints are given as x1, y1, x2, y2, not in the left, top, right, bottom order of the
        /// rectangle calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(116)]
        public virtual extern void ToolLinePositionSet([In] int lID, [In] int lX1, [In] int lY1, [In] int lX2, [In] int lY2);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(117)]
        public virtual extern void ToolLinePositionGet([In] int lID, out int plX1, out int plY1, out int plX2, out int plY2);

        /// <summary>
        /// The radius is a single int per tool id, read back by ToolRectangleCenterCrossRadiusGet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(118)]
        public virtual extern void ToolRectangleCenterCrossRadiusSet([In] int lID, [In] int lRadius);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(119)]
        public virtual extern void ToolRectangleCenterCrossRadiusGet([In] int lID, out int plRadius);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(120)]
        public virtual extern void ToolColorPickerAdd(out int plID);

        /// <summary>
        /// The picked colour comes back as an OLE_COLOR uint in the same layout as the other colour
        /// getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(121)]
        public virtual extern void ToolColorPickerColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(122)]
        public virtual extern void ToolRectangleTouchAdd(out int plID);

        /// <summary>
        /// lAlpha is a separate int next to the colour rather than packed into the uint's top byte.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(123)]
        public virtual extern void ToolRectangleTouchFrameColorSet([In] int lID, [In] [ComAliasName("stdole.OLE_COLOR")] uint color, [In] int lAlpha);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(124)]
        public virtual extern void ToolRectangleTouchFrameColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColor, out int plAlpha);

        /// <summary>
        /// The inner and outer colours are set together and returned in the same order by
        /// ToolRectangleTouchLinesColorGet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(125)]
        public virtual extern void ToolRectangleTouchLinesColorSet([In] int lID, [In] [ComAliasName("stdole.OLE_COLOR")] uint colorInner, [In] [ComAliasName("stdole.OLE_COLOR")] uint colorOuter);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(126)]
        public virtual extern void ToolRectangleTouchLinesColorGet([In] int lID, [ComAliasName("stdole.OLE_COLOR")] out uint pColorInner, [ComAliasName("stdole.OLE_COLOR")] out uint pColorOuter);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(127)]
        public virtual extern void ToolLineMeasureAdd(out int plID);

        /// <summary>
        /// Returns the angle as a double for the line tool with this id; the units and reference
        /// direction are set by the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(128)]
        public virtual extern void ToolLineAngleGet([In] int lID, out double pdAngle);

        /// <summary>
        /// Uses the same id and double out-parameter pattern as ToolLineAngleGet, but reads a delta
        /// angle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(129)]
        public virtual extern void ToolLineAngleDeltaGet([In] int lID, out double pdAngle);
    }
}
