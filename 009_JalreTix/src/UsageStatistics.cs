/*
 * Records usage statistics through one process-wide instance, which Start creates and Stop clears
 * under a single lock. While it runs, a listener turns business-engine notifications into error,
 * action-performed, action-cancelled and one-touch events. Each handler builds one serializable
 * record, passes it to the data adapter with SetUsageData, then calls WriteData. WriteData adds a
 * system snapshot (printer model, scanner model, scanner count) and asks the adapter to write.
 * GetDataAge and IsRunning only read the current instance. The event handlers run without taking
 * singletonLock.
 */
using System;
using Galretia.Logic.StateMachine;
using Galretia.Logic.Settings;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Primitives;

namespace JalreTix {
    public class UsageStatistics {
        /// <summary>
        /// Guards statisticsSingleton in Start, Stop, GetDataAge and IsRunning; none of the
        /// instance event handlers lock it.
        /// </summary>
        private static Object singletonLock = new Object();
        /// <summary>
        /// Null while stopped; Start sets it only when it is null, and Stop always clears it.
        /// </summary>
        private static UsageStatistics statisticsSingleton;

        /// <summary>
        /// Its constructor subscribes to business-engine events, so creating it starts the flow of
        /// notifications toward this object.
        /// </summary>
        private UsageStatisticsListener usageHandlerListener;
        /// <summary>
        /// The concrete type is DataAdapterSummary; every record reaches it through SetUsageData
        /// followed by WriteData.
        /// </summary>
        private IDataAdapter dataAdapter;

        /// <summary>
        /// Exceptions are logged and not rethrown, so Start keeps the instance even when a step
        /// here failed; any steps after the failing one are skipped.
        /// </summary>
        private UsageStatistics(string outputPath) {
            try {
                usageHandlerListener = new UsageStatisticsListener();
                dataAdapter = new DataAdapterSummary();

                // The path is set before ReadData, so the read uses the given output location;
                // reversing the two would read before any path is known.
                dataAdapter.SetOutputPath(outputPath);
                dataAdapter.ReadData();

                // Handlers are attached only after the adapter has read its data, so an event
                // raised while the listener is being built finds no subscriber and is dropped.
                usageHandlerListener.OneTouchPressedEvent += new UsageStatisticsListener.OneTouchPressedDelegate(usageHandlerListener_OneTouchPressedEvent);
                usageHandlerListener.ErrorOccuredEvent += new UsageStatisticsListener.ErrorOccuredDelgate(usageHandlerListener_ErrorOccuredEvent);
                usageHandlerListener.ActionPerformedEvent += new UsageStatisticsListener.ActionPerformedDelgate(usageHandlerListener_ActionPerformedEvent);
                usageHandlerListener.ActionCancelledEvent += new UsageStatisticsListener.ActionCancelledDelgate(usageHandlerListener_ActionCancelledEvent);
            }
            catch (Exception e) {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// A second call while running keeps the existing instance and ignores the new outputPath.
        /// The constructor catches its own exceptions, so this catch only resets the field for
        /// failures it lets through.
        /// </summary>
        public static void Start(string outputPath) {
            lock (singletonLock) {
                try {
                    if (statisticsSingleton == null) {
                        statisticsSingleton = new UsageStatistics(outputPath);
                    }
                }
                catch (Exception e) {
                    Helpers.LogError(e);

                    statisticsSingleton = null;
                }
            }
        }

        /// <summary>
        /// Writes a final system snapshot, then clears the instance even if that write threw, so a
        /// later Start builds a fresh one with a newly read adapter.
        /// </summary>
        public static void Stop() {
            lock (singletonLock) {
                try {
                    if (statisticsSingleton != null) {
                        statisticsSingleton.WriteData();
                    }
                }
                catch (Exception e) {
                    Helpers.LogError(e);
                }

                statisticsSingleton = null;
            }
        }

        /// <summary>
        /// Returns 0 both when stopped and when the adapter throws, so a caller cannot tell either
        /// case from a real age of 0.
        /// </summary>
        public static int GetDataAge() {
            lock (singletonLock) {
                try {
                    if (statisticsSingleton != null) {
                        return statisticsSingleton.dataAdapter.GetDataAge();
                    }
                }
                catch (Exception e) {
                    Helpers.LogError(e);
                }
                return 0;
            }
        }

        /// <summary>
        /// True from a Start whose constructor returned until the next Stop, even if that
        /// constructor logged a failure.
        /// </summary>
        public static bool IsRunning {
            get {
                lock (singletonLock) {
                    return statisticsSingleton != null;
                }
            }
        }

        /// <summary>
        /// Every write is preceded by a fresh system snapshot. For example, an error event hands
        /// the adapter an error record and then this system record before writing. Returns the
        /// adapter's result, which the callers in this class ignore.
        /// </summary>
        private bool WriteData() {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;
            UsageDataSystem usageDataSystem = new UsageDataSystem();

            // With no printer selected, or a printer that does not support the driver-name
            // property, the model is recorded as empty and GetValue is not called.
            if (scanOperations.PrinterInterface.NoPrinterSelected || !scanOperations.PrinterInterface.IsSupported("IMG_IO_P_DriverName")) {
                usageDataSystem.CurrentPrinterModel = "";
            }
            else {
                usageDataSystem.CurrentPrinterModel = (string)scanOperations.PrinterInterface.GetValue("IMG_IO_P_DriverName");
            }

            // With the demo scanner, CurrentScannerModel and NoOfScanners keep their field
            // defaults.
            if (scanOperations.ScannerInterface.ScannerFamily != Galretia.Logic.TaskEngine.ScannerFamilyType.DemoScanner) {
                usageDataSystem.CurrentScannerModel = scanOperations.ScannerSettings.Scanner.Value.Trim();
                usageDataSystem.NoOfScanners = scanOperations.ScannerInterface.AvailableScanners.Count;
            }

            dataAdapter.SetUsageData(usageDataSystem);

            return dataAdapter.WriteData();
        }

        /// <summary>
        /// Only the numeric code is recorded; the listener has already dropped the message text and
        /// display flag.
        /// </summary>
        private void usageHandlerListener_ErrorOccuredEvent(ErrorEventArgs e) {
            UsageDataError usageDataError = new UsageDataError();

            usageDataError.ErrCode = e.ErrCode;

            dataAdapter.SetUsageData(usageDataError);
            WriteData();
        }

        /// <summary>
        /// Derives an action code from the simple action and the current destination. It then
        /// copies either the file-operations or the scan-operations settings into one record,
        /// depending on FileMode.
        /// </summary>
        private void usageHandlerListener_ActionPerformedEvent(ActionEventArgs e) {
            GalretiaFileOperations fileOperations = BusinessEngine.Instance.FileOperations;
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // Scan actions with the demo scanner are not recorded; file actions are recorded
            // whatever scanner is set.
            if (e.FileMode == false && scanOperations.ScannerInterface.ScannerFamily == Galretia.Logic.TaskEngine.ScannerFamilyType.DemoScanner) {
                return;
            }

            UsageDataAction usageDataAction = new UsageDataAction();
            // Any combination not matched below leaves Action at UsageAction.Other. For example,
            // ExportingFile with a TWAIN destination, or ExportingScan to a DataManagerAnd
            // destination, stays Other.
            switch (e.Action) {
                case UsageActionSimple.ExportingScan:
                    // When ExportNeeded is true, the export is recorded as Other whatever the
                    // destination.
                    if (!scanOperations.ExportNeeded) {
                        switch (scanOperations.DestinationSettings.Destination.Value) {
                            case DestinationType.FILE:
                                usageDataAction.Action = UsageAction.Edit2File;
                                break;
                            case DestinationType.PRINTER:
                                usageDataAction.Action = UsageAction.Edit2Print;
                                break;
                            case DestinationType.TWAIN:
                                usageDataAction.Action = UsageAction.Edit2Twain;
                                break;
                        }
                    }
                    break;
                case UsageActionSimple.ExportingFile:
                    switch (fileOperations.DestinationSettings.Destination.Value) {
                        case DestinationType.FILE:
                            usageDataAction.Action = UsageAction.File2File;
                            break;
                        case DestinationType.PRINTER:
                            usageDataAction.Action = UsageAction.File2Print;
                            break;
                    }
                    break;
                case UsageActionSimple.ImportingScan:
                    // Each DataManagerAnd destination maps to the same code as its plain
                    // counterpart.
                    switch (scanOperations.DestinationSettings.Destination.Value) {
                        case DestinationType.FILE:
                        case DestinationType.DataManagerAndFile:
                            usageDataAction.Action = UsageAction.Scan2File;
                            break;
                        case DestinationType.PRINTER:
                        case DestinationType.DataManagerAndPrinter:
                            usageDataAction.Action = UsageAction.Scan2Print;
                            break;
                        case DestinationType.TWAIN:
                        case DestinationType.DataManagerAndTwain:
                            usageDataAction.Action = UsageAction.Scan2Twain;
                            break;
                        case DestinationType.VIEWER:
                            usageDataAction.Action = UsageAction.Scan2Preview;
                            break;
                    }
                    break;
                case UsageActionSimple.ImportingFile:
                    if (fileOperations.FileReaderInterface.IsMultipageFile) {
                        usageDataAction.Action = UsageAction.MultipageFileLoaded;
                    }
                    else {
                        usageDataAction.Action = UsageAction.FileLoaded;
                    }
                    break;
            }

            // FileMode is true only for ExportingFile and ImportingFile. The file branch never
            // sets the scan-only fields (Dpi, AutoLoad, Batch, scan size, SizeMethod, MultiPage,
            // RawFile and others), so they keep their field defaults.
            if (e.FileMode) {
                usageDataAction.AutoAlign = fileOperations.AdjustmentSettings.AutoAlign.Value;

                // The black and white enhance flags were left false in raw and auto-detect modes,
                // which 004's ScanModeType does not have: every mode records them.
                {
                    usageDataAction.AutoEnhanceBlack = fileOperations.AdjustmentSettings.AutoEnhanceBlack.Value;
                    usageDataAction.AutoEnhanceWhite = fileOperations.AdjustmentSettings.AutoEnhanceWhite.Value;
                }

                // AutoPalette is read only in BWTHRESHOLD mode; other modes leave it false.
                if (fileOperations.AdjustmentSettings.ScanMode.Value == Galretia.Logic.TaskEngine.ScanModeType.BWTHRESHOLD) {
                    usageDataAction.AutoPalette = fileOperations.AdjustmentSettings.AutoIndexedColor.Value;
                }

                // ColorManagementMode keeps its enum default unless the printer reports color.
                if (fileOperations.PrinterInterface.IsColorPrinter) {
                    usageDataAction.ColorManagementMode = fileOperations.DestinationSettings.PrintColorManagementMode.Value;
                }

                usageDataAction.FileName = fileOperations.DestinationSettings.FileNameWithoutExtension.Value;
                usageDataAction.FilePath = fileOperations.DestinationSettings.FilePath.Value;
                // Unpacked bytes are pixels times bits per pixel, divided by 8. The multiplication
                // runs first. For example, 1,000,000 pixels at 24 bits gives 24,000,000 / 8 =
                // 3,000,000.
                usageDataAction.FileSizeUnpakced = fileOperations.FileReaderInterface.Pixels * Helpers.GetBitsPerPixel(fileOperations.AdjustmentSettings.ScanMode.Value) / 8;
                usageDataAction.ImageType = fileOperations.AdjustmentSettings.ScanMode.Value;
                usageDataAction.Mirror = fileOperations.AdjustmentSettings.Mirror.Value;
                usageDataAction.NoOfPrints = BusinessEngine.Instance.FileOperations.DestinationSettings.NumPrintCopies.Value;
                usageDataAction.Rotation = BusinessEngine.Instance.FileOperations.AdjustmentSettings.FixedRotation.Value;
                usageDataAction.Scale = BusinessEngine.Instance.FileOperations.DestinationSettings.OutputScale.Value;
                // With no printer selected, GetValue is not called and the flag stays false.
                if (fileOperations.PrinterInterface.NoPrinterSelected) {
                    usageDataAction.WindowsPrinterDrivers = false;
                }
                else {
                    // Object Equals is used, so when the value is a string the flag is true only
                    // for an exact, case-sensitive match with the text "Windows Printer Driver".
                    usageDataAction.WindowsPrinterDrivers = fileOperations.PrinterInterface.GetValue("IMG_IO_P_DriverType").Equals("Windows Printer Driver");
                }

                // Accounting is true whenever a last account name is non-null and non-empty.
                usageDataAction.Accounting = !String.IsNullOrEmpty(BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value);
            }
            else {
                // The scan branch reads ScannerSettings, DestinationSettings and
                // OriginalSettingsScan from scanOperations.
                usageDataAction.AutoAlign = scanOperations.ScannerSettings.AutoAlign.Value;

                {
                    usageDataAction.AutoEnhanceBlack = scanOperations.ScannerSettings.AutoEnhanceBlack.Value;
                    usageDataAction.AutoEnhanceWhite = scanOperations.ScannerSettings.AutoEnhanceWhite.Value;
                }

                if (scanOperations.ScannerSettings.ScanMode.Value == Galretia.Logic.TaskEngine.ScanModeType.BWTHRESHOLD) {
                    usageDataAction.AutoPalette = scanOperations.ScannerSettings.AutoIndexedColor.Value;
                }
                usageDataAction.AutoLoad = scanOperations.ScannerSettings.AutoPaperLoad.Value;
                usageDataAction.Batch = scanOperations.BatchSettings.EnableBatchScan.Value;

                if (scanOperations.PrinterInterface.IsColorPrinter) {
                    usageDataAction.ColorManagementMode = scanOperations.DestinationSettings.PrintColorManagementMode.Value;
                }

                usageDataAction.FileDestination = scanOperations.DestinationSettings.FileDestination.Value;
                usageDataAction.Dpi = scanOperations.ScannerSettings.Resolution.Value;
                usageDataAction.FileName = scanOperations.DestinationSettings.FileNameWithoutExtension.Value;
                usageDataAction.FilePath = scanOperations.DestinationSettings.FilePath.Value;
                usageDataAction.ImageType = scanOperations.ScannerSettings.ScanMode.Value;
                usageDataAction.Mirror = scanOperations.ScannerSettings.Mirror.Value;
                // A scan always counts as one frame here.
                usageDataAction.NoOfFrames = 1;
                usageDataAction.NoOfPrints = scanOperations.DestinationSettings.NumPrintCopies.Value;
                usageDataAction.OverSize = scanOperations.OriginalSettingsScan.OverSize.Value;
                usageDataAction.Rotation = scanOperations.ScannerSettings.FixedRotation.Value;
                usageDataAction.Scale = scanOperations.DestinationSettings.OutputScale.Value;
                // Width and length are held in the current unit and converted to inches, so
                // records stay comparable whatever unit the user chose.
                usageDataAction.ScanSizeWidthInches = GalretiaUnits.Scan.ConvertFromCurrent(scanOperations.OriginalSettingsScan.Width.Value, unitType.Inch);
                usageDataAction.ScanSizeHeightInches = GalretiaUnits.Scan.ConvertFromCurrent(scanOperations.OriginalSettingsScan.Length.Value, unitType.Inch);
                usageDataAction.SizeMethod = scanOperations.OriginalSettingsScan.SizeMethod.Value;

                if (scanOperations.PrinterInterface.NoPrinterSelected) {
                    usageDataAction.WindowsPrinterDrivers = false;
                }
                else {
                    usageDataAction.WindowsPrinterDrivers = scanOperations.PrinterInterface.GetValue("IMG_IO_P_DriverType").Equals("Windows Printer Driver");
                }

                // MultiPage reflects only whether the chosen output format supports multiple
                // pages, not how many pages were written.
                usageDataAction.MultiPage = Galretia.Logic.TaskEngine.PropertyInterface.FileWriterPropertyInterface.IsMultipageFormat(scanOperations.DestinationSettings.FileFormat.Value);
                usageDataAction.Accounting = !String.IsNullOrEmpty(BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value);

                usageDataAction.RawFile = scanOperations.Enable16BitFileDuplicate();
                usageDataAction.ImageStitching = scanOperations.StitchingRequired;
                usageDataAction.OffsetLoad = scanOperations.OriginalSettingsScan.OffsetLoad.Value;
            }

            // WriteData then adds the system snapshot before the adapter writes.
            dataAdapter.SetUsageData(usageDataAction);
            WriteData();
        }

        /// <summary>
        /// Uses the same demo-scanner filter as the performed handler. Only ImportingScan gets a
        /// specific code; a cancelled ExportingScan is recorded as Other. The listener never raises
        /// cancellation for file actions.
        /// </summary>
        void usageHandlerListener_ActionCancelledEvent(ActionEventArgs e) {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            if (e.FileMode == false && scanOperations.ScannerInterface.ScannerFamily == Galretia.Logic.TaskEngine.ScannerFamilyType.DemoScanner) {
                return;
            }

            UsageDataActionCancelled usageDataActionCancelled = new UsageDataActionCancelled();

            if (e.Action == UsageActionSimple.ImportingScan) {
                switch (scanOperations.DestinationSettings.Destination.Value) {
                    case DestinationType.FILE:
                    case DestinationType.DataManagerAndFile:
                        usageDataActionCancelled.Action = UsageAction.Scan2File;
                        break;
                    case DestinationType.PRINTER:
                    case DestinationType.DataManagerAndPrinter:
                        usageDataActionCancelled.Action = UsageAction.Scan2Print;
                        break;
                    case DestinationType.TWAIN:
                    case DestinationType.DataManagerAndTwain:
                        usageDataActionCancelled.Action = UsageAction.Scan2Twain;
                        break;
                    case DestinationType.VIEWER:
                        usageDataActionCancelled.Action = UsageAction.Scan2Preview;
                        break;
                }
            }

            dataAdapter.SetUsageData(usageDataActionCancelled);
            WriteData();
        }

        /// <summary>
        /// Records only that the one-touch notification fired; no other data is taken.
        /// </summary>
        private void usageHandlerListener_OneTouchPressedEvent() {
            UsageOneTouchPressed usageOneTouchPressed = new UsageOneTouchPressed();

            usageOneTouchPressed.OneTouch = true;

            dataAdapter.SetUsageData(usageOneTouchPressed);
            WriteData();
        }
    }

    /// <summary>
    /// Marked Serializable like every other record type handed to SetUsageData.
    /// </summary>
    [Serializable]
    class UsageDataSystem {
        public int NoOfScanners = 0;
        public string CurrentScannerModel = "";
        public string CurrentPrinterModel = "";
    }

    [Serializable]
    class UsageDataAction {
        /// <summary>
        /// Stays Other whenever no mapping in the performed handler matches.
        /// </summary>
        public UsageAction Action = UsageAction.Other;
        public bool AutoAlign = false;
        public bool AutoEnhanceBlack = false;
        public bool AutoEnhanceWhite = false;
        public bool AutoLoad = false;
        public bool AutoPalette = false;
        public bool Batch = false;
        /// <summary>
        /// No initializer, so it holds the enum's default unless a color printer was seen.
        /// </summary>
        public Galretia.Logic.Settings.Group.ColorManagementType ColorManagementMode;
        public Galretia.Logic.Settings.Group.FileDestinationType FileDestination;
        public int Dpi = 0;
        public string FileName = "";
        public string FilePath = "";
        /// <summary>
        /// Set only for file actions, as pixels times bits per pixel over 8.
        /// </summary>
        public long FileSizeUnpakced = 0;
        public Galretia.Logic.TaskEngine.ScanModeType ImageType = Galretia.Logic.TaskEngine.ScanModeType.COLOR24BIT;
        public bool Mirror = false;
        /// <summary>
        /// Set to 1 for scans; file actions keep this default.
        /// </summary>
        public int NoOfFrames = 1;
        public int NoOfPrints = 1;
        public double OverSize = 0.0;
        public double Rotation = 0.0;
        public double Scale = 0.0;
        public double ScanSizeWidthInches = 0.0;
        public double ScanSizeHeightInches = 0.0;
        /// <summary>
        /// Enum default unless a scan action sets it.
        /// </summary>
        public SizeMethodType SizeMethod;
        public bool WindowsPrinterDrivers = false;
        public bool MultiPage = false;
        public bool Accounting = false;
        public bool RawFile = false;
        public bool ImageStitching = false;
        public bool OffsetLoad = false;
    }

    /// <summary>
    /// Cancelled actions carry only the action code; Other unless a scan import was cancelled.
    /// </summary>
    [Serializable]
    class UsageDataActionCancelled {
        public UsageAction Action = UsageAction.Other;
    }

    [Serializable]
    class UsageDataError {
        /// <summary>
        /// Holds the uint code from the engine's error notification unchanged.
        /// </summary>
        public UInt32 ErrCode = 0;
    }

    [Serializable]
    class UsageOneTouchPressed {
        public bool OneTouch = false;
    }
}
