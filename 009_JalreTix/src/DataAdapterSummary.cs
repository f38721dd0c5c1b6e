/*
 * Keeps one in-memory tree of usage counters and high-water marks, loads it from and saves it to
 * an XML file in a chosen folder, and updates it from usage events. The expected order is
 * SetOutputPath, then ReadData to load or start fresh, then any number of SetUsageData calls, then
 * WriteData to persist. Each SetUsageData overload picks counters by the event's type and fields,
 * and for action events the private Set...Operations helpers add the per-scan, per-print and
 * per-file details. The public methods that read or change the tree lock on it first, and the
 * private helpers run only inside those locks.
 */
using System;
using System.IO;
using System.Management;
using System.Linq;
using System.Threading;
using Galretia.Errors;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.Primitives.IO;

namespace JalreTix
{
    class DataAdapterSummary : IDataAdapter
    {
        /// <summary>
        /// Only stores the folder. The folder is created when ReadData or WriteData builds the file
        /// name. Always returns true.
        /// </summary>
        public bool SetOutputPath(string outputPath)
        {
            this.outputPath = outputPath;
            
            return true;
        }

        /// <summary>
        /// Replaces the in-memory tree with the contents of CUS.xml in the output folder. A missing
        /// file, a logged read or parse exception, or a null result from the deserializer all end
        /// with a fresh default tree. In that tree every counter is zero and FileCreationDate is
        /// the current time. Always returns true.
        /// </summary>
        public bool ReadData()
        {
            lock (summaryData)
            {
                try
                {
                    string fileName = GetOutputFileName();

                    if (File.Exists(fileName))
                    {
                        StreamReader sr = new StreamReader(fileName);
                        string dataStr = sr.ReadToEnd();
                        sr.Close();

                        summaryData = (DataAdapterSummaryData)Helpers.DeserializeObject(dataStr, typeof(DataAdapterSummaryData));
                    }
                    else
                    {
                        summaryData = null;
                    }
                }
                catch (Exception e)
                {
                    Helpers.LogError(e);
                    summaryData = null;
                }

                // After this check summaryData is never null, and the locks and field accesses in
                // every other method depend on that.
                if (summaryData == null)
                {
                    summaryData = new DataAdapterSummaryData();
                }

                return true;
            }
        }

        /// <summary>
        /// Serializes the whole tree and overwrites CUS.xml. It returns false only when one of
        /// these steps throws, after logging the exception.
        /// </summary>
        public bool WriteData()
        {
            lock (summaryData)
            {
                try
                {
                    string dataStr = Helpers.SerializeObject(summaryData, typeof(DataAdapterSummaryData));

                    StreamWriter sw = new StreamWriter(GetOutputFileName());
                    sw.Write(dataStr);
                    sw.Close();
                }
                catch (Exception e)
                {
                    Helpers.LogError(e);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Refreshes the system snapshot. The version, last update time, both culture names,
        /// application info, device models and OS are overwritten on every call, while
        /// MaxNumberOfScanners only ever rises.
        /// </summary>
        public bool SetUsageData(UsageDataSystem data)
        {
            lock (summaryData)
            {
                summaryData.SystemData.CUSFileVersion = "1.0";
                summaryData.SystemData.LastUpdateDate = DateTime.UtcNow;

                // The UI culture and the formatting culture are recorded separately, each as a
                // culture name such as en-US.
                summaryData.SystemData.CountryCodeApplication = Thread.CurrentThread.CurrentUICulture.ToString();
                summaryData.SystemData.CountryCodePlatform = Thread.CurrentThread.CurrentCulture.ToString();

                summaryData.SystemData.ApplicationInfo = string.Format("{0} {1} Build {2}", VelnoTia.VelnoTiaModule.NextImage.Name, VelnoTia.VelnoTiaModule.NextImage.Version, VelnoTia.VelnoTiaModule.NextImage.InstallBuild);
                
                // Scanning
                if (summaryData.SystemData.MaxNumberOfScanners < data.NoOfScanners)
                {
                    // High-water mark: with 3 stored, a report of 2 scanners leaves 3, and a
                    // report of 4 raises it to 4.
                    summaryData.SystemData.MaxNumberOfScanners = data.NoOfScanners;
                }

                summaryData.SystemData.CurrentScannerModel = data.CurrentScannerModel;
                summaryData.SystemData.CurrentPrinterModel = data.CurrentPrinterModel;

                summaryData.SystemData.CurrentOS = FriendlyOsName;
                // Reports 64 for a 64-bit operating system even when this process itself runs as
                // 32-bit.
                summaryData.SystemData.CurrentOSBitDepth = Environment.Is64BitOperatingSystem ? 64 : 32;

                return true;
            }
        }

        /// <summary>
        /// Runs a WMI query for Win32_OperatingSystem on every get and returns the Caption of the
        /// first result, or Unknown when the query is not implemented. Only NotImplementedException
        /// is caught, so other failures reach the caller, including First on an empty result.
        /// </summary>
        public string FriendlyOsName
        {
            get
            {
                //get OS friendly name from the local computer 
                string result = null;
                try
                {
                    result = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem").Get()
                        .OfType<ManagementObject>()
                        .Select(x => x.GetPropertyValue("Caption"))
                        .Cast<string>()
                        .First();
                }
                catch (NotImplementedException)
                {
                    // No WMI (Mono): the query cannot run.
                }

                return result ?? "Unknown";
            }
        }

        /// <summary>
        /// Counts one completed user action. The action type decides which total rises and which
        /// helpers run: scans add scan details, Scan2File also adds destination details, print
        /// paths add print details, and file loads track the largest file. Scan2Print counts as a
        /// copy rather than a scan. A multipage load raises both MultipageFilesOpened and
        /// FilesOpened. An action not listed changes no counter but still reaches the active-day
        /// check below.
        /// </summary>
        public bool SetUsageData(UsageDataAction data)
        {
            lock (summaryData)
            {
                switch (data.Action)
                {
                    case UsageAction.Scan2File:
                        summaryData.ActionsData.TotalCount.Scans++;
                        SetScanOperations(data);
                        SetScan2FileOperations(data);
                        break;
                    case UsageAction.Scan2Twain:
                        summaryData.ActionsData.TotalCount.Scans++;
                        summaryData.Features.ScanFeatures.Twain++;
                        SetScanOperations(data);
                        break;
                    case UsageAction.Scan2Print:
                        summaryData.ActionsData.TotalCount.Copies++;
                        SetScanOperations(data);
                        SetPrintOperations(data);
                        break;
                    case UsageAction.Scan2Preview:
                        summaryData.ActionsData.TotalCount.PreviewScans++;
                        SetScanOperations(data);
                        break;
                    case UsageAction.Edit2File:
                        summaryData.ActionsData.TotalCount.EditSave++;
                        break;
                    case UsageAction.Edit2Print:
                        summaryData.ActionsData.TotalCount.EditPrint++;
                        SetPrintOperations(data);
                        break;
                    case UsageAction.Edit2Twain:
                        summaryData.ActionsData.TotalCount.EditTwain++;
                        break;
                    case UsageAction.File2File:
                        summaryData.ActionsData.TotalCount.Saves++;
                        break;
                    case UsageAction.File2Print:
                        summaryData.ActionsData.TotalCount.Prints++;
                        SetPrintOperations(data);
                        break;
                    case UsageAction.FileLoaded:
                        summaryData.ActionsData.TotalCount.FilesOpened++;
                        SetFileLoadedOperations(data);
                        break;
                    case UsageAction.MultipageFileLoaded:
                        summaryData.ActionsData.TotalCount.MultipageFilesOpened++;
                        summaryData.ActionsData.TotalCount.FilesOpened++;
                        SetFileLoadedOperations(data);
                        break;
                }
                
                // Counts a working day once per UTC calendar date that has any action.
                // LastActiveDate starts at DateTime(0), so the first action always counts a day.
                // Later actions on the same date add nothing, and the first action after midnight
                // UTC adds the next day.
                DateTime now = DateTime.UtcNow;

                if ((now.Date > summaryData.SystemData.LastActiveDate))
                {
                    summaryData.SystemData.TotalActiveWorkingDays++;
                    summaryData.SystemData.LastActiveDate = DateTime.UtcNow.Date;
                }

                return true;
            }
        }

        /// <summary>
        /// Counts cancellations. All three scan-to-destination actions share CancelledScan,
        /// previews have their own counter, and other action types are ignored. A cancellation does
        /// not touch the active-day count.
        /// </summary>
        public bool SetUsageData(UsageDataActionCancelled data)
        {
            lock (summaryData)
            {
                switch (data.Action)
                {
                    case UsageAction.Scan2File:
                    case UsageAction.Scan2Print:
                    case UsageAction.Scan2Twain:
                        summaryData.ActionsData.TotalCount.CancelledScan++;
                       break;
                    case UsageAction.Scan2Preview:
                       summaryData.ActionsData.TotalCount.CancelledPreviewAndDetailScans++;
                       break;
                }
                    
                return true;
            }
        }

        /// <summary>
        /// Sorts an error code into one of four buckets by the Module of the GalretiaResult built
        /// from it: 50 or less is Windows, above 50 and below 100 is software, exactly 100 is
        /// scanner, and above 100 is other. For example, Module 75 raises SoftwareErrors and Module
        /// 101 raises OtherErrors.
        /// </summary>
        public bool SetUsageData(UsageDataError data)
        {
            lock(summaryData)
            {
                GalretiaResult result = new GalretiaResult(data.ErrCode);

                if (result.Module <= 50)
                {
                    summaryData.Errors.WindowsErrors++;
                }
                else if (result.Module < 100)
                {
                    summaryData.Errors.SoftwareErrors++;
                }
                else if (result.Module == 100)
                {
                    summaryData.Errors.ScannerErrors++;
                }
                else
                {
                    summaryData.Errors.OtherErrors++;
                }
            }

            return true;
        }

        /// <summary>
        /// Counts the event only when its OneTouch flag is set. A false flag leaves the data
        /// unchanged but still returns true.
        /// </summary>
        public bool SetUsageData(UsageOneTouchPressed data)
        {
            lock (summaryData)
            {
                if (data.OneTouch)
                {
                    summaryData.ActionsData.TotalCount.OneTouch++;
                }

                return true;
            }
        }

        /// <summary>
        /// Adds detail counters for one scan, copy or preview while the caller holds the lock. Each
        /// event raises one image-type counter when its type is one of the five listed. It always
        /// raises exactly one width bucket and exactly one resolution bucket, plus every feature
        /// counter whose flag is set.
        /// </summary>
        private void SetScanOperations(UsageDataAction data)
        {
            switch(data.ImageType)
            {
                case ScanModeType.BWADAPTIVE:
                    summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.Adaptive++;
                    break;
                case ScanModeType.BWTHRESHOLD:
                    summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.Threshold++;
                    break;
                case ScanModeType.COLOR24BIT:
                    summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.Color++;
                    break;
                case ScanModeType.COLORINDEXED:
                    summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.IndexedColor++;
                    break;
                case ScanModeType.GRAYTONE:
                    summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.GrayScale++;
                    break;
            }

            // Upper bounds are inclusive: 8.5 counts as UpTo8Dot5Inches, 8.6 as UpTo36Inches, 44
            // as UpTo44Inches and 44.1 as Above44Inches.
            if (data.ScanSizeWidthInches <= 8.5)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.UpTo8Dot5Inches++;
            }
            else if (data.ScanSizeWidthInches <= 36)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.UpTo36Inches++;
            }
            else if (data.ScanSizeWidthInches <= 44)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.UpTo44Inches++;
            }
            else
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.Above44Inches++;
            }

            // Height has no buckets and only feeds the longest-scan high-water mark.
            if (data.ScanSizeHeightInches > summaryData.SystemData.LongestScanOrCopyMadeInches)
            {
                summaryData.SystemData.LongestScanOrCopyMadeInches = data.ScanSizeHeightInches;
            }

            // Resolution uses the same inclusive bounds: 300 dpi lands in UpTo300Dpi and 301 in
            // UpTo400Dpi.
            if (data.Dpi <= 200)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo200Dpi++;
            }
            else if (data.Dpi <= 300)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo300Dpi++;
            }
            else if (data.Dpi <= 400)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo400Dpi++;
            }
            else if (data.Dpi <= 600)
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo600Dpi++;
            }
            else
            {
                summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.Above600Dpi++;
            }

            // Any size method other than SizeIsMinimumSize counts as automatic sizing.
            if (data.SizeMethod != Galretia.Logic.Primitives.SizeMethodType.SizeIsMinimumSize)
            {
                summaryData.Features.ScanFeatures.AutoFeatures.AutoSize++;
            }

            if (data.OverSize > 0)
            {
                summaryData.Features.ScanFeatures.OverSize++;
            }

            if (data.AutoEnhanceBlack || data.AutoEnhanceWhite)
            {
                summaryData.Features.ScanFeatures.AutoFeatures.AutoEnhanceBlackWhite++;
            }
            
            if (data.AutoAlign)
            {
                summaryData.Features.ScanFeatures.AutoFeatures.AutoAlign++;
            }

            if (data.AutoPalette)
            {
                summaryData.Features.ScanFeatures.AutoFeatures.AutoPalette++;
            }
            
            // The tolerance keeps floating-point noise from counting as a change. A scale of
            // 100.00005 is treated as unscaled, while 99.9 counts as resizing. Rotation below uses
            // the same tolerance around zero.
            if (Math.Abs(data.Scale - 100) > 0.0001)
            {
                summaryData.Features.ScanFeatures.Resizing++;
            }
            
            if (Math.Abs(data.Rotation - 0.0) > 0.0001)
            {
                summaryData.Features.ScanFeatures.Rotation++;
            }
            
            if (data.Mirror)
            {
                summaryData.Features.ScanFeatures.Mirror++;
            }
            
            if (data.Batch)
            {
                summaryData.Features.ScanFeatures.Batch++;
            }
            
            // A single frame is the normal case, so only two or more frames count as multi-frame.
            if (data.NoOfFrames > 1)
            {
                summaryData.Features.ScanFeatures.MultiFrame++;
            }
            
            if (data.AutoLoad)
            {
                summaryData.Features.ScanFeatures.AutoLoad++;
            }

            if (data.FileDestination == FileDestinationType.EMAIL)
            {
                summaryData.Features.ScanFeatures.Email++;
            }

            if (data.Accounting)
            {
                summaryData.Features.ScanFeatures.Accounting++;
            }
            
            if (data.ImageStitching)
            {
                summaryData.Features.ScanFeatures.ImageStitching++;
            }

            if (data.OffsetLoad)
            {
                summaryData.Features.ScanFeatures.OffsetLoad++;
            }
        }

        /// <summary>
        /// Adds file-destination details for Scan2File. A "&lt;" in the file name or the path
        /// counts once, so a name and a path that both contain one still add only 1. A raw file
        /// counts only when the output is single-page.
        /// </summary>
        private void SetScan2FileOperations(UsageDataAction data)
        {
            if (data.FileName.Contains("<") || data.FilePath.Contains("<"))
            {
                summaryData.Features.FieldsInDestination++;
            }

            if (data.MultiPage)
            {
                summaryData.Features.ScanFeatures.MultiPage++;
            }

            if (data.RawFile && !data.MultiPage)
            {
                summaryData.Features.ScanFeatures.RawFile++;
            }
        }

        /// <summary>
        /// Adds print details for any action that prints. CLC and ICC are tested against the same
        /// mode value, so one event raises at most one of them. More than one print counts as
        /// multi-print.
        /// </summary>
        private void SetPrintOperations(UsageDataAction data)
        {
            if (data.WindowsPrinterDrivers)
            {
                summaryData.Features.PrintFeatures.WindowsPrinterDrivers++;
            }

            if (data.ColorManagementMode == ColorManagementType.CLC)
            {
                summaryData.Features.PrintFeatures.CLC++;
            }

            if (data.ColorManagementMode == ColorManagementType.ICC)
            {
                summaryData.Features.PrintFeatures.ICC++;
            }

            if (data.NoOfPrints > 1)
            {
                summaryData.Features.PrintFeatures.MultiPrint++;
            }

            if (data.Accounting)
            {
                summaryData.Features.PrintFeatures.Accounting++;
            }
        }

        /// <summary>
        /// Keeps the largest unpacked file size seen, in whole megabytes. Integer division
        /// truncates: 5,000,000 bytes gives 4 MB. Anything under 1,048,576 bytes gives 0, which can
        /// never raise the stored value.
        /// </summary>
        private void SetFileLoadedOperations(UsageDataAction data)
        {
            // Convert to MB
            long fileSizeUnpackedMB = data.FileSizeUnpakced / (1024 * 1024);

            if (fileSizeUnpackedMB > summaryData.SystemData.LargestFileOpenedUnpackedMB)
            {
                summaryData.SystemData.LargestFileOpenedUnpackedMB = fileSizeUnpackedMB;
            }
        }
    
        /// <summary>
        /// Builds the path of CUS.xml inside the output folder and creates the folder first, so the
        /// following read or write has a folder to use.
        /// </summary>
        private string GetOutputFileName()
        {
            FileUtility.CreateFolder(outputPath);
            return Path.Combine(outputPath, "CUS.xml");
        }

        /// <summary>
        /// Returns whole days between today's UTC date and the date part of FileCreationDate,
        /// ignoring time of day. For example, a tree created late yesterday gives 1.
        /// </summary>
        public int GetDataAge()
        {
            lock(summaryData)
            {
                return new TimeSpan(DateTime.UtcNow.Date.Ticks - summaryData.SystemData.FileCreationDate.Date.Ticks).Days;
            }
        }

        /// <summary>
        /// Starts as a default tree so the locks and counters work even before ReadData. ReadData
        /// then replaces this instance.
        /// </summary>
        private DataAdapterSummaryData summaryData = new DataAdapterSummaryData();
        private string outputPath = "";
        private object fileLock = new object();
    }
}
