// Stand-in for the native engine's COM interop (CTXTASKENGINECOMPLib): the image data manager and
// image data providers the native engine hands out. The native ones need the engine's COM server;
// these are plain managed objects holding the page image, implementing 001's ICtxDataManager.
// Only the page itself is served: the per-view members belong to the image viewer.
namespace CTXTASKENGINECOMPLib
{
    using System;
    using System.Drawing;

    using CTXDATAMANAGERCOMPLib;
    using CTXPROPERTYINTERFACESCOMPLib;

    /// <summary>The latest page of one stage of a task (scanner, file in, file out, ...).</summary>
    internal class ImageDataProvider
    {
        internal Bitmap Page;
    }

    internal class DataManager : ICtxDataManager
    {
        private readonly object sync = new object();
        private Bitmap page;

        internal Bitmap Page
        {
            get { lock (sync) return page; }
            set { lock (sync) page = value; }
        }

        public void SetImageDataProvider(object pUnknown) { Page = ((ImageDataProvider)pUnknown).Page; }

        public void RemoveImageDataProvider() { Page = null; }

        public void EmptyDataManager() { Page = null; }

        public void GetDataSize(out int plWidth, out int plHeight)
        {
            var current = Page;
            plWidth = current == null ? 0 : current.Width;
            plHeight = current == null ? 0 : current.Height;
        }

        public void GetDataDpi(out int plDpiX, out int plDpiY)
        {
            var current = Page;
            plDpiX = current == null ? 0 : (int)current.HorizontalResolution;
            plDpiY = current == null ? 0 : (int)current.VerticalResolution;
        }

        // The per-view members serve the native image viewer (006/008), which cannot run here.
        private static Exception NoViewer()
        {
            return HResult.Fail(HResult.E_NOTIMPL, "The stand-in data manager serves no image viewer");
        }

        public double get_Rotation(int nID) { throw NoViewer(); }

        public void set_Rotation(int nID, double pVal) { throw NoViewer(); }

        public double get_Scale(int nID) { throw NoViewer(); }

        public void set_Scale(int nID, double pVal) { throw NoViewer(); }

        public int get_HorizontalFlip(int nID) { throw NoViewer(); }

        public void set_HorizontalFlip(int nID, int pVal) { throw NoViewer(); }

        public int get_RecommendedBlockSize(int nID) { throw NoViewer(); }

        public void set_RecommendedBlockSize(int nID, int pVal) { throw NoViewer(); }

        public void GetImageSize(out double pdWidth, out double pdHeight, int nID) { throw NoViewer(); }

        public void RequestData(double dLeft, double dTop, double dRight, double dBottom, int nID) { throw NoViewer(); }

        public void GetUniqueEnquiryId(string bstrID, out int pnId) { throw NoViewer(); }

        public void MapDataPoint(double xdata, double ydata, out double pximage, out double pyimage, int nID) { throw NoViewer(); }

        public void MapImagePoint(double ximage, double yimage, out double pxdata, out double pydata, int nID) { throw NoViewer(); }
    }
}
