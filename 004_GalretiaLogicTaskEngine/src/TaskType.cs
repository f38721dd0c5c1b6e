namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the individual types of tasks.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Define a task to None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Define a task to Initialized.
        /// </summary>
        Initialized = 1,

        /// <summary>
        /// Define a task to Load.
        /// </summary>
        Load = 2,

        /// <summary>
        /// Define a task to Eject.
        /// </summary>
        Eject = 3,

        /// <summary>
        /// Define a task to Reject.
        /// </summary>
        Reject = 4,

        /// <summary>
        /// Define a task to Unload.
        /// </summary>
        Unload = 5,

        /// <summary>
        /// Define a task to ScanToDataManager.
        /// </summary>
        ScanToDataManager = 6,

        /// <summary>
        /// Define a task to ScanToFile.
        /// </summary>
        ScanToFile = 7,

        /// <summary>
        /// Define a task to ScanToPrinter.
        /// </summary>
        ScanToPrinter = 8,

        /// <summary>
        /// Define a task to ScanToFileAndPrinter.
        /// </summary>
        ScanToFileAndPrinter = 9,

        /// <summary>
        /// Define a task to ScanToTwain.
        /// </summary>
        ScanToTwain = 10,

        /// <summary>
        /// Define a task to ScanToDataManagerAndFile.
        /// </summary>
        ScanToDataManagerAndFile = 11,

        /// <summary>
        /// Define a task to ScanToDataManagerAndPrinter.
        /// </summary>
        ScanToDataManagerAndPrinter = 12,

        /// <summary>
        /// Define a task to ScanToDataManagerAndTwain.
        /// </summary>
        ScanToDataManagerAndTwain = 13,

        /// <summary>
        /// Define a task to ScanToStitcher.
        /// </summary>
        ScanToStitcher = 14,

        /// <summary>
        /// Define a task to StitcherCalculateAlignment.
        /// </summary>
        StitcherCalculateAlignment = 15,

        /// <summary>
        /// Define a task to FileToDataManager.
        /// </summary>
        FileToDataManager = 16,

        /// <summary>
        /// Define a task to FileToFile.
        /// </summary>
        FileToFile = 17,

        /// <summary>
        /// Define a task to FileToPrinter.
        /// </summary>
        FileToPrinter = 18,

        /// <summary>
        /// Define a task to FileToFileNoViewer.
        /// </summary>
        FileToFileNoViewer = 19,

        /// <summary>
        /// Define a task to StitchToFileAndDataManager.
        /// </summary>
        StitchToFileAndDataManager = 20,

        /// <summary>
        /// Define a task to StitchToDataManager.
        /// </summary>
        StitchToDataManager = 21,

        /// <summary>
        /// Define a task to StitchToPrinterAndDataManager.
        /// </summary>
        StitchToPrinterAndDataManager = 22,

        /// <summary>
        /// Define a task to DataManagerToFile.
        /// </summary>
        DataManagerToFile = 23,

        /// <summary>
        /// Define a task to  DataManagerToPrinter.
        /// </summary>
        DataManagerToPrinter = 24,

        /// <summary>
        /// Define a task to DataManagerToFileAndPrinter.
        /// </summary>
        DataManagerToFileAndPrinter = 25,

        /// <summary>
        /// Define a task to DataManagerToTwain.
        /// </summary>
        DataManagerToTwain = 26,

        /// <summary>
        /// Define a task to FileListToFile.
        /// </summary>
        FileListToFile = 27,

        /// <summary>
        /// Define a task to FileListToPrinter.
        /// </summary>
        FileListToPrinter = 28,

        /// <summary>
        /// Define a task to DetectAlignment.
        /// </summary>
        DetectAlignment = 29,

        /// <summary>
        /// Define a task to DetectBWLevel.
        /// </summary>
        DetectBWLevel = 30,

        /// <summary>
        /// Define a task to DetectHistogram.
        /// </summary>
        DetectHistogram = 31,

        /// <summary>
        /// Define a task to DetectLUT.
        /// </summary>
        DetectLUT = 32,

        /// <summary>
        /// Define a task to DetectWhitePoint.
        /// </summary>
        DetectWhitePoint = 33,

        /// <summary>
        /// Define a task to DetectBlackPoint.
        /// </summary>
        DetectBlackPoint = 34,

        /// <summary>
        /// Define a task to DetectGrayBalance.
        /// </summary>
        DetectGrayBalance = 35,

        /// <summary>
        /// Define a task to DetectBWPoint.
        /// </summary>
        DetectBWPoint = 36,

        /// <summary>
        /// Define a task to ScanToClc.
        /// </summary>
        ScanToClc = 37,

        /// <summary>
        /// Define a task to ClcToPrinter.
        /// </summary>
        ClcToPrinter = 38,

        /// <summary>
        /// Define a task to CleanupUsbPrinters.
        /// </summary>
        CleanupUsbPrinters = 39,

        /// <summary>
        /// Define a task to ChangePrinter.
        /// </summary>
        ChangePrinter = 40,

        /// <summary>
        /// Define a task to ReinitializePrinterList.
        /// </summary>
        ReinitializePrinterList = 41,

        /// <summary>
        /// Define a task to Export data manager image to an email message.
        /// </summary>
        DataManagerToEmail = 42,

        /// <summary>
        /// Define a task to Scan image to an email message.
        /// </summary>
        ScanToEmail = 43
    }
}
