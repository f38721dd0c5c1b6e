// Stand-in for the native engine's COM interop (CTXIMAGEIOCOMPLib, and the printer part of
// CTXTASKENGINECOMPLib): the printer output behind the native engine drives real printers. The
// stand-in printer "Galretia File Printer" prints each page as a PNG file into the folder that
// IMG_IO_P_OutputFolder names (default: GALRETIA_PRINTER_FOLDER, else GalretiaPrinter in the temp
// folder) and keeps those jobs in its print queue until they are cancelled.
namespace CTXIMAGEIOCOMPLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;

    using CTXPROPERTYINTERFACESCOMPLib;

    public enum GalretiaPrintJobCmdType
    {
        GALRETIA_PJCT_CANCEL,
        GALRETIA_PJCT_ABORT_ALL,
        GALRETIA_PJCT_LAST,
        GALRETIA_PJCT_CALIBRATE
    }

    public interface IGalretiaPrintQueue
    {
        /// <summary>object[] of string[] { job id, user, document, status, submit time }.</summary>
        object PrintQueue { get; }

        void Command(GalretiaPrintJobCmdType command, string jobId);
    }

    internal class FilePrinter : IGalretiaPrintQueue
    {
        private class Job
        {
            internal string[] Entry;
            internal string File;
        }

        private readonly List<Job> jobs = new List<Job>();
        private int lastId;

        internal void Print(Bitmap page, string folder, string documentName)
        {
            Directory.CreateDirectory(folder);
            lock (jobs)
            {
                string file;
                do
                    file = Path.Combine(folder, "job" + ++lastId + ".png");
                while (File.Exists(file));
                page.Save(file, ImageFormat.Png);
                jobs.Add(new Job { File = file, Entry = new[] { lastId.ToString(), Environment.UserName, documentName, "Printed", DateTime.Now.ToString("s") } });
            }
        }

        public object PrintQueue
        {
            get { lock (jobs) return jobs.Select(x => (object)x.Entry.Clone()).ToArray(); }
        }

        /// <summary>Cancelling a job deletes its output. A file needs no calibration.</summary>
        public void Command(GalretiaPrintJobCmdType command, string jobId)
        {
            lock (jobs)
            {
                var chosen = command == GalretiaPrintJobCmdType.GALRETIA_PJCT_CANCEL ? jobs.Where(x => x.Entry[0] == jobId).ToList()
                    : command == GalretiaPrintJobCmdType.GALRETIA_PJCT_ABORT_ALL ? jobs.ToList()
                    : command == GalretiaPrintJobCmdType.GALRETIA_PJCT_LAST ? jobs.Skip(jobs.Count - 1).ToList()
                    : new List<Job>();
                if (command == GalretiaPrintJobCmdType.GALRETIA_PJCT_CANCEL && chosen.Count == 0)
                    throw HResult.Fail(HResult.E_INVALIDARG, "No print job " + jobId);
                foreach (var job in chosen)
                {
                    File.Delete(job.File);
                    jobs.Remove(job);
                }
            }
        }
    }
}

namespace CTXTASKENGINECOMPLib
{
    using System;
    using System.Drawing;
    using System.IO;

    using CTXIMAGEIOCOMPLib;
    using CTXPROPERTYINTERFACESCOMPLib;

    public partial class GalretiaTaskEngine
    {
        /// <summary>Environment variable naming the stand-in printer's default output folder.</summary>
        public const string PrinterFolderVariable = "GALRETIA_PRINTER_FOLDER";

        private const string Printer = "IMG_IO_P_";
        private const string FilePrinterName = "Galretia File Printer";

        private readonly FilePrinter printer = new FilePrinter();

        private void AddPrinter()
        {
            // PrinterName, PrinterMode (None, Default) and DriverNames list the printers in step.
            var printers = new object[] { "", FilePrinterName };
            var drivers = new object[] { "", FilePrinterName };
            store.Add(Printer + "PrinterName", "").Choices(printers, null).Changed = x =>
            {
                store.Put(Printer + "DriverName", drivers[Array.IndexOf(printers, x)]);
                store.Put(Printer + "DriverType", (string)x == "" ? "" : "Windows Printer Driver");
            };
            store.Add(Printer + "PrinterMode", 0, false).Choices(new object[] { 0, 2 }, null).Get =
                () => (string)store[Printer + "PrinterName"] == "" ? 0 : 2;
            store.Add(Printer + "DriverNames", "", false).Choices(drivers, null);
            store.Add(Printer + "DriverName", "", false);
            store.Add(Printer + "DriverType", "");
            store.Add(Printer + "OutputFolder", Environment.GetEnvironmentVariable(PrinterFolderVariable) ?? Path.Combine(Path.GetTempPath(), "GalretiaPrinter"));
            store.Add(Printer + "JobName", "Galretia");
            // PRINTER_STATUS_NOT_AVAILABLE while no printer is chosen, else ready.
            store.Add(Printer + "GenericPrinterStatus", 0u, false).Get =
                () => (string)store[Printer + "PrinterName"] == "" ? 0x1000u : 0u;
            store.Add(Printer + "PrintQueue", printer, false);
        }

        private Bitmap Print(Bitmap page)
        {
            if ((string)store[Printer + "PrinterName"] == "")
                throw HResult.Fail(HResult.InvalidPrinterName, "No printer chosen: IMG_IO_P_PrinterName is empty");
            printer.Print(page, (string)store[Printer + "OutputFolder"], (string)store[Printer + "JobName"]);
            return page;
        }
    }
}
