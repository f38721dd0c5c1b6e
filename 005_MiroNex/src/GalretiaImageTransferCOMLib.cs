/*
 * Declares the COM interop surface for exchanging image data with an unmanaged component, and
 * bridges that component's outgoing sink calls to .NET delegates. DummyClass is the imported
 * coclass: calls to its control and consumer methods go to the COM object, and it names
 * IGalretiaImageSink as its event source. GalretiaImageHeaderClass wraps a header object whose
 * palette entries are read and written by index. For events, IGalretiaImageSink_EventProvider
 * takes the source object and finds its connection point when the first handler is added. It
 * advises one IGalretiaImageSink_SinkHelper per handler, each helper forwards incoming calls to
 * its single delegate, and removing the last helper releases the connection point so the next add
 * starts over.
 */
#pragma warning disable CS,SYSLIB

using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace MiroNex
{
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("F7203A5A-8510-43A8-A5BF-0709A1D05D98")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("MiroNex.IGalretiaImageSink\0\0")]
    [global::System.Runtime.InteropServices.ClassInterface((short)0)]
    public partial class DummyClass : IGalretiaImageControl, Dummy, IGalretiaImageSink_Event, IGalretiaImageConsumer
    {
        /// <summary>
        /// Each extern method here has no managed body; the runtime forwards the call through the
        /// COM wrapper to the matching interface method on the underlying object, and a failing
        /// HRESULT surfaces as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ImageControlOpen();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ImageControlFlush();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ImageControlClose();

        /// <summary>
        /// pUnknown is marshalled as a plain IUnknown pointer, so any COM-visible object can be
        /// passed without a specific interface type being checked on the managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetImageDataProvider([In][MarshalAs(UnmanagedType.IUnknown)] object pUnknown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveImageDataProvider();
    }

    /// <summary>
    /// InterfaceType 1 makes this an IUnknown-based interface, so callers bind by vtable slot: the
    /// four methods must keep this exact order and signature, or calls from the native source land
    /// on the wrong method.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.TypeLibType((short)256)]
    [global::System.Runtime.InteropServices.Guid("BA589EA0-AC37-4B57-8BCD-EEA3CD91324F")]
    [global::System.Runtime.InteropServices.InterfaceType(1)]
    public interface IGalretiaImageSink
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageTransferOpen([In][MarshalAs(UnmanagedType.Interface)] GalretiaImageHeader pImgHdr);

        /// <summary>
        /// pBuf is a reference to a single byte, and the buffer's length travels separately in
        /// lBufSize; a handler that needs every byte has to read lBufSize bytes starting at that
        /// reference rather than treat it as an array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageTransfer([In] int lBufSize, [In] ref byte pBuf, [In][MarshalAs(UnmanagedType.BStr)] string Id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageTransferFlush([In][MarshalAs(UnmanagedType.BStr)] string Id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageTransferClose([In][MarshalAs(UnmanagedType.BStr)] string Id);
    }

    /// <summary>
    /// These four delegates copy the sink method signatures, including the ref byte and BSTR
    /// marshalling, so a sink helper can pass its arguments straight through; ComVisible(false)
    /// keeps them out of what COM sees.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IGalretiaImageSink_ImageTransferCloseEventHandler([In][MarshalAs(UnmanagedType.BStr)] string Id);

    [global::System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IGalretiaImageSink_ImageTransferEventHandler([In] int lBufSize, [In] ref byte pBuf, [In][MarshalAs(UnmanagedType.BStr)] string Id);

    [global::System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IGalretiaImageSink_ImageTransferFlushEventHandler([In][MarshalAs(UnmanagedType.BStr)] string Id);

    [global::System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IGalretiaImageSink_ImageTransferOpenEventHandler([In][MarshalAs(UnmanagedType.Interface)] GalretiaImageHeader pImgHdr);

    /// <summary>
    /// Also IUnknown-based, so SetImageDataProvider and RemoveImageDataProvider must stay in this
    /// order; DummyClass exposes the same two methods.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.TypeLibType(256)]
    [global::System.Runtime.InteropServices.Guid("E0338FE1-13C3-11D5-B183-00105A46D416")]
    [global::System.Runtime.InteropServices.InterfaceType(1)]
    public interface IGalretiaImageConsumer
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetImageDataProvider([In][MarshalAs(UnmanagedType.IUnknown)] object pUnknown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveImageDataProvider();
    }

    /// <summary>
    /// The values are implicit, so galretiaGo = 0 and galretiaCancel = 1. Reordering or inserting
    /// members changes these numbers.
    /// </summary>
    public enum tagCTXIMAGEFLAGSTATE
    {
        galretiaGo,
        galretiaCancel
    }

    /// <summary>
    /// Implicit values run from imgfmtUnknown = 0 to imgfmt8bitIndexedColor = 5, so the declared
    /// order fixes each member's number.
    /// </summary>
    public enum tagCTXIMAGEFORMAT
    {
        imgfmtUnknown,
        imgfmt1bitBW,
        imgfmt8bitGraytone,
        imgfmt24bitColor,
        imgfmt4bitIndexedColor,
        imgfmt8bitIndexedColor
    }

    /// <summary>
    /// Same members and numbering as tagCTXIMAGEFLAGSTATE; a cast between the two keeps its meaning
    /// only while both lists stay in the same order.
    /// </summary>
    public enum GalretiaImageCancelFlagStateType
    {
        galretiaGo,
        galretiaCancel
    }

    /// <summary>
    /// Same members and numbering as tagCTXIMAGEFORMAT, for example imgfmt24bitColor is 3 in both,
    /// so the two enums can be cast into each other only while their order matches.
    /// </summary>
    public enum GalretiaImageFormatType
    {
        imgfmtUnknown,
        imgfmt1bitBW,
        imgfmt8bitGraytone,
        imgfmt24bitColor,
        imgfmt4bitIndexedColor,
        imgfmt8bitIndexedColor
    }

    /// <summary>
    /// IUnknown-based like the sink, so the open, flush, close order fixes the vtable slots that
    /// DummyClass's same-named methods map to.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.TypeLibType(256)]
    [global::System.Runtime.InteropServices.Guid("D226FBA3-3699-47B0-8F5F-1FB4D218E9E7")]
    [global::System.Runtime.InteropServices.InterfaceType(1)]
    public interface IGalretiaImageControl
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageControlOpen();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageControlFlush();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImageControlClose();
    }

    /// <summary>
    /// TypeLibType 2 marks this imported class as creatable, and ClassInterface 0 gives it no
    /// generated class interface, so its methods are reached through IGalretiaImageHeader.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("48B2FA9C-E4F3-4F5A-864E-F9B88CF88B17")]
    [global::System.Runtime.InteropServices.TypeLibType((short)2)]
    [global::System.Runtime.InteropServices.ClassInterface((short)0)]
    public class GalretiaImageHeaderClass : IGalretiaImageHeader, GalretiaImageHeader
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();

        /// <summary>
        /// lPaletteIndex is passed through unchecked, so any range check happens on the COM side;
        /// the colour comes back as three separate bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPaletteColor([In] int lPaletteIndex, out byte pRed, out byte pGreen, out byte pBlue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPaletteColor([In] int lPaletteIndex, [In] byte red, [In] byte green, [In] byte blue);

        /// <summary>
        /// The clone comes back marshalled as an interface pointer and is wrapped as
        /// GalretiaImageHeader.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern GalretiaImageHeader Clone();
    }

    /// <summary>
    /// Vtable order, Clear, GetPaletteColor, SetPaletteColor, Clone, must stay as declared;
    /// GalretiaImageHeaderClass lists the same methods in the same order.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.TypeLibType(256)]
    [global::System.Runtime.InteropServices.Guid("5326F283-4E9F-43DB-92C7-40AD40DCD09B")]
    [global::System.Runtime.InteropServices.InterfaceType(1)]
    public interface IGalretiaImageHeader
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPaletteColor([In] int lPaletteIndex, out byte pRed, out byte pGreen, out byte pBlue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPaletteColor([In] int lPaletteIndex, [In] byte red, [In] byte green, [In] byte blue);

        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        GalretiaImageHeader Clone();
    }

    /// <summary>
    /// Managed sink object handed to IConnectionPoint.Advise. The provider creates one helper per
    /// added handler and sets exactly one of the four delegate fields, so each helper reacts to one
    /// event and ignores the other three callbacks it receives. FHidden and ClassInterfaceType.None
    /// leave COM seeing only IGalretiaImageSink.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IGalretiaImageSink_SinkHelper : IGalretiaImageSink
    {
        public IGalretiaImageSink_ImageTransferCloseEventHandler m_ImageTransferCloseDelegate;

        public IGalretiaImageSink_ImageTransferEventHandler m_ImageTransferDelegate;

        public IGalretiaImageSink_ImageTransferFlushEventHandler m_ImageTransferFlushDelegate;

        public IGalretiaImageSink_ImageTransferOpenEventHandler m_ImageTransferOpenDelegate;

        /// <summary>
        /// Cookie returned by Advise; the provider passes it back to Unadvise when the handler is
        /// removed. It stays 0 until Advise succeeds.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// When no delegate is set the call just returns, so the COM source sees success whether or
        /// not this helper handles the event.
        /// </summary>
        public void ImageTransferOpen(GalretiaImageHeader pImgHdr)
        {
            if (m_ImageTransferOpenDelegate != null)
            {
                m_ImageTransferOpenDelegate(pImgHdr);
                return;
            }
        }

        public void ImageTransfer(int lBufSize, ref byte pBuf, string Id)
        {
            if (m_ImageTransferDelegate != null)
            {
                // The ref is passed straight through, so the handler reads the same byte location
                // the source supplied.
                m_ImageTransferDelegate(lBufSize, ref pBuf, Id);
                return;
            }
        }

        public void ImageTransferFlush(string Id)
        {
            if (m_ImageTransferFlushDelegate != null)
            {
                m_ImageTransferFlushDelegate(Id);
                return;
            }
        }

        public void ImageTransferClose(string Id)
        {
            if (m_ImageTransferCloseDelegate != null)
            {
                m_ImageTransferCloseDelegate(Id);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates helpers; every field starts cleared and
        /// the provider fills the cookie and one delegate after Advise returns.
        /// </summary>
        internal IGalretiaImageSink_SinkHelper()
        {
            m_dwCookie = 0;
            m_ImageTransferOpenDelegate = null;
            m_ImageTransferDelegate = null;
            m_ImageTransferFlushDelegate = null;
            m_ImageTransferCloseDelegate = null;
        }
    }

    internal sealed partial class IGalretiaImageSink_EventProvider : IGalretiaImageSink_Event, IDisposable
    {
        /// <summary>
        /// Source object cast in the constructor; used only by Init to look up the connection
        /// point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// One entry per handler currently advised, across all four events, in add order. Null
        /// until the first add and again after the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means not connected: each add calls Init when it sees null, and a remove that
        /// empties the list releases it and sets it back to null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the IID built from the 16 bytes below and starts a
        /// fresh helper list. It must only run while m_ConnectionPoint is null, because it replaces
        /// m_aEventSinkHelpers. If FindConnectionPoint throws, both fields keep their old values
        /// and the next add tries again.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            Guid guid = new Guid(new byte[16]
            {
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
                79
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Runs under a lock on this instance so the lazy Init and the list update cannot
        /// interleave with other add or remove calls. Every call makes a new helper and a new
        /// Advise, so adding the same handler twice makes the source call it twice.
        /// </summary>
        public void add_ImageTransferOpen(IGalretiaImageSink_ImageTransferOpenEventHandler handler)
        {
            IGalretiaImageSink_SinkHelper sinkHelper = null;
            int cookie = 0;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                sinkHelper = new IGalretiaImageSink_SinkHelper();
                // Advise comes before the helper is stored: if it throws, nothing is added to the
                // list and the finally still releases the lock. Until the delegate is assigned
                // below, a callback reaching this helper finds no delegate and is ignored.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ImageTransferOpenDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes at most one registration: the first helper, in add order, whose open delegate
        /// equals handler by delegate equality, meaning the same method and target. A handler added
        /// twice needs two removes; an unknown handler, or one added for a different event, leaves
        /// everything unchanged.
        /// </summary>
        public void remove_ImageTransferOpen(IGalretiaImageSink_ImageTransferOpenEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt, so count <= 1 further down means the list has
                    // just become empty. Example: with two helpers, removing one sees count 2 and
                    // the connection point stays; with one helper, count is 1 and the connection
                    // is torn down.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the loop entirely for an empty list, so index 0 is never read from it.
                    if (index < count)
                    {
                        while (true)
                        {
                            IGalretiaImageSink_SinkHelper sinkHelper = (IGalretiaImageSink_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_ImageTransferOpenDelegate != null && sinkHelper.m_ImageTransferOpenDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise uses the cookie Advise returned for this helper, so
                                // only this registration stops receiving callbacks.
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    // Releasing the wrapper and nulling both fields puts the
                                    // provider back in its first-add state; the next add calls
                                    // Init again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same add pattern as add_ImageTransferOpen, but the new helper carries only an
        /// ImageTransfer delegate.
        /// </summary>
        public void add_ImageTransfer(IGalretiaImageSink_ImageTransferEventHandler handler)
        {
            IGalretiaImageSink_SinkHelper sinkHelper = null;
            int cookie = 0;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                sinkHelper = new IGalretiaImageSink_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ImageTransferDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same search and teardown as remove_ImageTransferOpen, matching on
        /// m_ImageTransferDelegate; helpers registered for other events are skipped but still count
        /// toward the teardown check.
        /// </summary>
        public void remove_ImageTransfer(IGalretiaImageSink_ImageTransferEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (index < count)
                    {
                        while (true)
                        {
                            IGalretiaImageSink_SinkHelper sinkHelper = (IGalretiaImageSink_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_ImageTransferDelegate != null && sinkHelper.m_ImageTransferDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same add pattern as add_ImageTransferOpen, with only the flush delegate set on the new
        /// helper.
        /// </summary>
        public void add_ImageTransferFlush(IGalretiaImageSink_ImageTransferFlushEventHandler handler)
        {
            IGalretiaImageSink_SinkHelper sinkHelper = null;
            int cookie = 0;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                sinkHelper = new IGalretiaImageSink_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ImageTransferFlushDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Matches on m_ImageTransferFlushDelegate; otherwise identical to
        /// remove_ImageTransferOpen, including the count taken over helpers for all events.
        /// </summary>
        public void remove_ImageTransferFlush(IGalretiaImageSink_ImageTransferFlushEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (index < count)
                    {
                        while (true)
                        {
                            IGalretiaImageSink_SinkHelper sinkHelper = (IGalretiaImageSink_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_ImageTransferFlushDelegate != null && sinkHelper.m_ImageTransferFlushDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same add pattern as add_ImageTransferOpen, with only the close delegate set on the new
        /// helper.
        /// </summary>
        public void add_ImageTransferClose(IGalretiaImageSink_ImageTransferCloseEventHandler handler)
        {
            IGalretiaImageSink_SinkHelper sinkHelper = null;
            int cookie = 0;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                sinkHelper = new IGalretiaImageSink_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ImageTransferCloseDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Matches on m_ImageTransferCloseDelegate; otherwise identical to
        /// remove_ImageTransferOpen, so removing the last helper of any event type releases the
        /// shared connection point.
        /// </summary>
        public void remove_ImageTransferClose(IGalretiaImageSink_ImageTransferCloseEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (index < count)
                    {
                        while (true)
                        {
                            IGalretiaImageSink_SinkHelper sinkHelper = (IGalretiaImageSink_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_ImageTransferCloseDelegate != null && sinkHelper.m_ImageTransferCloseDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if source is not a connection point container; no
        /// connection point is looked up until the first handler is added.
        /// </summary>
        public IGalretiaImageSink_EventProvider(object source)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)source;
        }

        /// <summary>
        /// Runs the finalizer logic directly, then GC.SuppressFinalize stops the garbage collector
        /// from running it a second time for this object.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
