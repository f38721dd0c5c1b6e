/*
 * Declares the managed face of a COM data-manager component: the creatable class
 * CtxDataManagerClass, its dual interface ICtxDataManager, and the delegate types for
 * image-transfer events. Each class member is extern with InternalCall, so the runtime supplies
 * the body and routes every call to the underlying COM object instead of running managed code. The
 * class also implements the image consumer and image sink interfaces explicitly.
 * ComSourceInterfaces names two outgoing interfaces, and their events reach managed handlers
 * through the event providers and sink helpers. Many members take an int nID argument, while
 * GetDataSize, GetDataDpi and EmptyDataManager do not.
 */
namespace CTXDATAMANAGERCOMPLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;
    
    
        /// <summary>
        /// ComVisible(false) keeps this handler type out of what COM sees. The ref byte parameter
        /// stands for the start of a buffer lBufSize bytes long, in place of an array.
        /// </summary>
        [ComVisible(false)]
        public delegate void ICtxImageSink_ImageTransferEventHandler([In()] int lBufSize, [In()] ref byte pBuf, [In()] [MarshalAs(UnmanagedType.BStr)] string Id);
        
        [ComImport()]
        [Guid("0401DB93-F5BF-4145-BFCD-749164F27DB1")]
        [TypeLibType(((short)(2)))]
        [ComSourceInterfaces(("CTXDATAMANAGERCOMPLib._ICtxDataManagerEvents\0" +
            "MiroNex.IGalretiaImageSink, Interop.MiroNex, Versio" +
            "n=1.0.0.0, Culture=neutral, PublicKeyToken=null\0\0"))]
        [ClassInterface(ClassInterfaceType.None)]
        public partial class CtxDataManagerClass : ICtxDataManager, CtxDataManager, _ICtxDataManagerEvents_Event, MiroNex.IGalretiaImageConsumer, MiroNex.IGalretiaImageSink, ICtxImageSink_Event {
            
            /// <summary>
            /// Method order and DispIds follow ICtxDataManager. Each get_/set_ pair shares one
            /// DispId because the two are the read and write halves of one indexed property. Bodies
            /// come from the runtime, which forwards each call to the COM object.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            public virtual extern void SetImageDataProvider([In()] [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            public virtual extern void RemoveImageDataProvider();
            
            /// <summary>
            /// R8 marshals the value as an 8-byte floating-point number. nID comes before the value
            /// in both accessors.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.R8)]
            public virtual extern double get_Rotation([In()] int nID);

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            public virtual extern void set_Rotation([In()] int nID, [In()] [MarshalAs(UnmanagedType.R8)] double pVal);

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.R8)]
            public virtual extern double get_Scale([In()] int nID);

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            public virtual extern void set_Scale([In()] int nID, [In()] [MarshalAs(UnmanagedType.R8)] double pVal);

            /// <summary>
            /// Width and height come back through out parameters, and nID comes last here, unlike
            /// the property accessors where it comes first.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            public virtual extern void GetImageSize(out double pdWidth, out double pdHeight, [In()] int nID);
            
            /// <summary>
            /// Takes a rectangle as four doubles in the order left, top, right, bottom, followed by
            /// nID.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(7)]
            public virtual extern void RequestData([In()] double dLeft, [In()] double dTop, [In()] double dRight, [In()] double dBottom, [In()] int nID);

            /// <summary>
            /// I4 marshals the size as a 4-byte integer, in both directions.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(8)]
            [return: MarshalAs(UnmanagedType.I4)]
            public virtual extern int get_RecommendedBlockSize([In()] int nID);

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(8)]
            public virtual extern void set_RecommendedBlockSize([In()] int nID, [In()] [MarshalAs(UnmanagedType.I4)] int pVal);
            
            /// <summary>
            /// Takes a string and hands back an int through pnId instead of as a return value.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(9)]
            public virtual extern void GetUniqueEnquiryId([In()] [MarshalAs(UnmanagedType.BStr)] string bstrID, out int pnId);
            
            /// <summary>
            /// MapDataPoint and MapImagePoint mirror each other. This one takes an x,y pair named
            /// for data space and returns one named for image space; the other goes the reverse
            /// way. Both take nID last.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(10)]
            public virtual extern void MapDataPoint([In()] double xdata, [In()] double ydata, out double pximage, out double pyimage, [In()] int nID);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(11)]
            public virtual extern void MapImagePoint([In()] double ximage, [In()] double yimage, out double pxdata, out double pydata, [In()] int nID);
            
            /// <summary>
            /// Takes no nID, so it reports a single width and height pair for the whole manager, as
            /// two ints through out parameters; GetDataDpi follows the same pattern.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            public virtual extern void GetDataSize(out int plWidth, out int plHeight);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(13)]
            public virtual extern void EmptyDataManager();
            
            /// <summary>
            /// Typed as a 4-byte int rather than a bool, so callers read and write an integer.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(15)]
            [return: MarshalAs(UnmanagedType.I4)]
            public virtual extern int get_HorizontalFlip([In()] int nID);

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(15)]
            public virtual extern void set_HorizontalFlip([In()] int nID, [In()] [MarshalAs(UnmanagedType.I4)] int pVal);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(16)]
            public virtual extern void GetDataDpi(out int plDpiX, out int plDpiY);
            
            /// <summary>
            /// An explicit implementation, reachable only through a cast to the consumer interface.
            /// It still reaches the COM object, just as the public SetImageDataProvider does.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            extern void MiroNex.IGalretiaImageConsumer.SetImageDataProvider([In()] [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            extern void MiroNex.IGalretiaImageConsumer.RemoveImageDataProvider();
            
            /// <summary>
            /// These members implement ICtxImageSink on the class itself. They are distinct from
            /// the notifications the sink helpers receive through the connection point, which the
            /// class's public events of the same names carry.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            extern void MiroNex.IGalretiaImageSink.ImageTransferOpen([In()] [MarshalAs(UnmanagedType.Interface)] MiroNex.GalretiaImageHeader pImgHdr);
            
            /// <summary>
            /// The buffer arrives as a reference to its first byte plus the length lBufSize, and Id
            /// arrives as a BSTR.
            /// </summary>
            [MethodImpl(MethodImplOptions.InternalCall)]
            extern void MiroNex.IGalretiaImageSink.ImageTransfer([In()] int lBufSize, [In()] ref byte pBuf, [In()] [MarshalAs(UnmanagedType.BStr)] string Id);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            extern void MiroNex.IGalretiaImageSink.ImageTransferFlush([In()] [MarshalAs(UnmanagedType.BStr)] string Id);
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            extern void MiroNex.IGalretiaImageSink.ImageTransferClose([In()] [MarshalAs(UnmanagedType.BStr)] string Id);
        }
        
        /// <summary>
        /// TypeLibType 4160 combines FDual and FDispatchable, so clients can call this interface
        /// through its vtable or through IDispatch. For a ComImport interface the declaration order
        /// sets the vtable slots, so reordering or inserting members would send calls to the wrong
        /// native method.
        /// </summary>
        [ComImport()]
        [Guid("190B8E53-FAD2-4DC1-84A0-EF6C06D7B196")]
        [TypeLibType(((short)(4160)))]
        public interface ICtxDataManager {
            
            [DispId(1)]
            void SetImageDataProvider([In()] [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
            
            [DispId(2)]
            void RemoveImageDataProvider();
            
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.R8)]
            double get_Rotation([In()] int nID);

            [DispId(4)]
            void set_Rotation([In()] int nID, [In()] [MarshalAs(UnmanagedType.R8)] double pVal);

            [DispId(5)]
            [return: MarshalAs(UnmanagedType.R8)]
            double get_Scale([In()] int nID);

            [DispId(5)]
            void set_Scale([In()] int nID, [In()] [MarshalAs(UnmanagedType.R8)] double pVal);
            
            [DispId(6)]
            void GetImageSize(out double pdWidth, out double pdHeight, [In()] int nID);
            
            [DispId(7)]
            void RequestData([In()] double dLeft, [In()] double dTop, [In()] double dRight, [In()] double dBottom, [In()] int nID);
            
            [DispId(8)]
            [return: MarshalAs(UnmanagedType.I4)]
            int get_RecommendedBlockSize([In()] int nID);

            [DispId(8)]
            void set_RecommendedBlockSize([In()] int nID, [In()] [MarshalAs(UnmanagedType.I4)] int pVal);
            
            [DispId(9)]
            void GetUniqueEnquiryId([In()] [MarshalAs(UnmanagedType.BStr)] string bstrID, out int pnId);
            
            [DispId(10)]
            void MapDataPoint([In()] double xdata, [In()] double ydata, out double pximage, out double pyimage, [In()] int nID);
            
            [DispId(11)]
            void MapImagePoint([In()] double ximage, [In()] double yimage, out double pxdata, out double pydata, [In()] int nID);
            
            [DispId(12)]
            void GetDataSize(out int plWidth, out int plHeight);
            
            [DispId(13)]
            void EmptyDataManager();
            
            [DispId(15)]
            [return: MarshalAs(UnmanagedType.I4)]
            int get_HorizontalFlip([In()] int nID);

            [DispId(15)]
            void set_HorizontalFlip([In()] int nID, [In()] [MarshalAs(UnmanagedType.I4)] int pVal);
            
            [DispId(16)]
            void GetDataDpi(out int plDpiX, out int plDpiY);
        }
        
        /// <summary>
        /// Handler type for ImageTransferOpen. The header arrives as a COM interface pointer.
        /// </summary>
        [ComVisible(false)]
        public delegate void ICtxImageSink_ImageTransferOpenEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] MiroNex.GalretiaImageHeader pImgHdr);

        /// <summary>
        /// The Close and Flush handler types have the same shape, taking only the transfer Id as a
        /// BSTR.
        /// </summary>
        [ComVisible(false)]
        public delegate void ICtxImageSink_ImageTransferCloseEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Id);

        [ComVisible(false)]
        public delegate void ICtxImageSink_ImageTransferFlushEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Id);
}
