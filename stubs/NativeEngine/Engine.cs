// Stand-in for the native engine's COM interop (CTXTASKENGINECOMPLib): the scanner/printer task
// engine. The native engine is a COM server bound to devices and served by no registry; this
// plain managed engine runs the same tasks on one simulated scanner (Scanner.cs), the image file
// reader and writer (FileIO.cs), a printer that prints into a folder (Printer.cs) and the detect
// tasks on the data manager's page (Detection.cs).
namespace CTXTASKENGINECOMPLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;

    using CTXPROPERTYINTERFACESCOMPLib;

    public enum GalretiaTaskType
    {
        GALRETIA_TT_NONE,
        GALRETIA_TT_LOAD,
        GALRETIA_TT_EJECT,
        GALRETIA_TT_REJECT,
        GALRETIA_TT_UNLOAD,
        GALRETIA_TT_SCAN_DM,
        GALRETIA_TT_SCAN_FILE,
        GALRETIA_TT_SCAN_PRINTER,
        GALRETIA_TT_SCAN_FILE_PRINTER,
        GALRETIA_TT_SCAN_TWAIN,
        GALRETIA_TT_SCAN_DM_FILE,
        GALRETIA_TT_SCAN_DM_PRINTER,
        GALRETIA_TT_SCAN_DM_TWAIN,
        GALRETIA_TT_SCAN_STITCHER,
        GALRETIA_TT_STITCHER_CALCULATE_ALIGNMENT,
        GALRETIA_TT_FILE_DM,
        GALRETIA_TT_FILE_FILE,
        GALRETIA_TT_FILE_PRINTER,
        GALRETIA_TT_FASTFILE_FILE,
        GALRETIA_TT_STITCH_FILE_DM,
        GALRETIA_TT_STITCH_DM,
        GALRETIA_TT_STITCH_PRINTER_DM,
        GALRETIA_TT_DM_FILE,
        GALRETIA_TT_DM_PRINTER,
        GALRETIA_TT_DM_FILE_PRINTER,
        GALRETIA_TT_DM_TWAIN,
        GALRETIA_TT_FILELIST_FILE,
        GALRETIA_TT_FILELIST_PRINTER,
        GALRETIA_TT_DETECT_ALIGNMENT,
        GALRETIA_TT_DETECT_BW,
        GALRETIA_TT_DETECT_BWPOINT,
        GALRETIA_TT_DETECT_HISTO,
        GALRETIA_TT_DETECT_LUT,
        GALRETIA_TT_DETECT_WHITEPOINT,
        GALRETIA_TT_DETECT_BLACKPOINT,
        GALRETIA_TT_DETECT_GRAYBALANCE,
        GALRETIA_TT_SCANTOCLC,
        GALRETIA_TT_CLCTOPRINTER,
        GALRETIA_TT_CLEANUPUSBPRINTERS,
        GALRETIA_TT_CHANGEPRINTER,
        GALRETIA_TT_REINITALIZEPRINTERLIST,
        CANCEL_TASK
    }

    public enum GalretiaImageDataProviderType
    {
        IMG_SCANNER,
        IMG_FILEIN,
        IMG_FILEOUT,
        IMG_PRINTER,
        IMG_FILTER,
        IMG_PROGRESS
    }

    public partial class GalretiaTaskEngine
    {
        private PropertyStore store;
        private readonly DataManager dataManager = new DataManager();
        private readonly DataManager progressDataManager = new DataManager();
        private readonly Dictionary<GalretiaImageDataProviderType, ImageDataProvider> providers =
            Enum.GetValues(typeof(GalretiaImageDataProviderType)).Cast<GalretiaImageDataProviderType>().ToDictionary(x => x, x => new ImageDataProvider());
        private readonly object taskLock = new object();
        private readonly ManualResetEvent cancel = new ManualResetEvent(false);

        /// <summary>The IGalretiaProperties of all devices; null before Initialize.</summary>
        public object Properties
        {
            get { return store; }
        }

        public void Initialize(GalretiaTaskType task)
        {
            if (task == GalretiaTaskType.CANCEL_TASK)
                throw HResult.Fail(HResult.E_INVALIDARG, "CANCEL_TASK is no task kind");

            store = new PropertyStore();
            store.Add("TE_NamesFilter", "");
            store.Add("TE_DataManagerImageWidth", 0, false).Get = () => { int width, height; dataManager.GetDataSize(out width, out height); return width; };
            store.Add("TE_DataManagerImageLength", 0, false).Get = () => { int width, height; dataManager.GetDataSize(out width, out height); return height; };
            // No input ICC profiles are installed with the stand-in: an empty set of profile files.
            store.Add("TE_InputIccFiles", "").Choices(new object[0], null);
            AddScanner();
            AddFileReader();
            AddFileWriter();
            AddPrinter();
            AddDetection();
        }

        public void GetDataManager(out object manager)
        {
            manager = dataManager;
        }

        public void GetProgressDataManager(out object manager)
        {
            manager = progressDataManager;
        }

        public void GetImageDataProvider(GalretiaImageDataProviderType type, out object provider)
        {
            provider = providers[type];
        }

        /// <summary>
        /// Runs a task and returns when it is done; a failure throws a COMException with its
        /// HRESULT. CANCEL_TASK, from another thread, ends the running task with E_ABORT.
        /// </summary>
        public void DoTask(GalretiaTaskType task)
        {
            if (task == GalretiaTaskType.CANCEL_TASK)
            {
                cancel.Set();
                return;
            }
            if (store == null)
                throw HResult.Fail(HResult.E_FAIL, "The engine is not initialized");

            lock (taskLock)
            {
                cancel.Reset();
                try
                {
                    Run(task);
                }
                catch (Exception exception) when (!(exception is COMException))
                {
                    throw new COMException(exception.Message, exception.HResult);
                }
            }
        }

        private void Run(GalretiaTaskType task)
        {
            switch (task)
            {
                case GalretiaTaskType.GALRETIA_TT_LOAD:
                    CheckOriginal();
                    return;
                case GalretiaTaskType.GALRETIA_TT_NONE:
                case GalretiaTaskType.GALRETIA_TT_EJECT:
                case GalretiaTaskType.GALRETIA_TT_REJECT:
                case GalretiaTaskType.GALRETIA_TT_UNLOAD:
                case GalretiaTaskType.GALRETIA_TT_CLEANUPUSBPRINTERS:
                case GalretiaTaskType.GALRETIA_TT_CHANGEPRINTER:
                case GalretiaTaskType.GALRETIA_TT_REINITALIZEPRINTERLIST:
                    // The simulated devices have no paper to move and a fixed printer list.
                    return;
                case GalretiaTaskType.GALRETIA_TT_DETECT_ALIGNMENT:
                case GalretiaTaskType.GALRETIA_TT_DETECT_BW:
                case GalretiaTaskType.GALRETIA_TT_DETECT_BWPOINT:
                case GalretiaTaskType.GALRETIA_TT_DETECT_HISTO:
                case GalretiaTaskType.GALRETIA_TT_DETECT_WHITEPOINT:
                case GalretiaTaskType.GALRETIA_TT_DETECT_BLACKPOINT:
                    Detect(task);
                    return;
            }

            // The other kinds read source_sink[_sink]: SCAN_DM_FILE scans to the data manager and a file.
            var parts = task.ToString().Substring("GALRETIA_TT_".Length).Split('_');
            var sources = new[] { "SCAN", "FILE", "FASTFILE", "DM" };
            var sinks = parts.Skip(1).ToList();
            if (!sources.Contains(parts[0]) || sinks.Count == 0 || sinks.Any(x => x != "DM" && x != "FILE" && x != "PRINTER"))
                throw HResult.Fail(HResult.E_NOTIMPL, task + " is not supported by the stand-in engine");

            Bitmap page;
            if (parts[0] == "SCAN")
                page = providers[GalretiaImageDataProviderType.IMG_SCANNER].Page = Scan();
            else if (parts[0] == "DM")
                page = dataManager.Page ?? throw HResult.Fail(HResult.E_FAIL, "The data manager holds no image");
            else
                page = providers[GalretiaImageDataProviderType.IMG_FILEIN].Page = ReadPage();

            providers[GalretiaImageDataProviderType.IMG_FILTER].Page = page;
            providers[GalretiaImageDataProviderType.IMG_PROGRESS].Page = page;
            progressDataManager.Page = page;

            foreach (var sink in sinks)
            {
                Wait(TimeSpan.Zero);
                if (sink == "DM")
                    dataManager.Page = page;
                else if (sink == "FILE")
                    providers[GalretiaImageDataProviderType.IMG_FILEOUT].Page = WritePage(page);
                else
                    providers[GalretiaImageDataProviderType.IMG_PRINTER].Page = Print(page);
            }
        }

        /// <summary>Waits, or throws E_ABORT as soon as CANCEL_TASK comes.</summary>
        private void Wait(TimeSpan time)
        {
            if (cancel.WaitOne(time))
                throw HResult.Fail(HResult.E_ABORT, "The task was cancelled");
        }
    }
}
