using System;
using System.IO;

using Galretia.Logic.Features;
using Galretia.Logic.Features.PaperSeries;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.IO;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using Galretia.Logic.Settings.SizePolicy;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;

namespace Galretia.Logic.StateMachine
{
    /// <summary>
    /// The business logic of the application: one task engine for scanning and one for files,
    /// their devices, every settings group, the presets and the job states, built once on a
    /// settings folder by Start and closed by Stop.
    /// </summary>
    public class BusinessEngine
    {
        public static BusinessEngine Instance { get; private set; }

        public GalretiaBusinessLogicEvents Events { get; private set; }
        public StateMachine StateMachine { get; private set; }
        public GalretiaScanOperations ScanOperations { get; private set; }
        public GalretiaFileOperations FileOperations { get; private set; }
        public GalretiaGeneralOperations GeneralOperations { get; private set; }

        /// <summary>True when the task of the last state could not be started.</summary>
        public bool TaskNotStarted { get; internal set; }

        private SettingsPreferences preferences;
        private SettingsOriginal originalFile;
        private SettingsCustom custom;
        private SettingsCustomOriginal customOriginal;
        private TIInputOutputSizePolicy scanSizePolicy, fileSizePolicy;
        private GalretiaScanPresets scanPresets;
        private GalretiaFilePresets filePresets;
        private SettingsOneTouch oneTouch;

        /// <summary>
        /// Opens the engines and builds the settings on settingsFolder (created if missing),
        /// loading the current scanner's settings from it, and makes the result Instance.
        /// </summary>
        public static BusinessEngine Start(string settingsFolder)
        {
            Directory.CreateDirectory(settingsFolder);
            Instance = new BusinessEngine(settingsFolder);
            return Instance;
        }

        /// <summary>Saves the current scanner's settings and closes the engines.</summary>
        public static void Stop()
        {
            if (Instance == null)
                return;
            Instance.ScanOperations.ScannerSettings.SettingsCurrentScannerSave();
            Instance.ScanOperations.TaskEngine.Dispose();
            Instance.FileOperations.TaskEngine.Dispose();
            Instance = null;
        }

        private BusinessEngine(string settingsFolder)
        {
            Events = new GalretiaBusinessLogicEvents();
            StateMachine = new StateMachine(this);

            ManagedTaskEngine scanEngine = Open(TaskType.ScanToDataManager);
            ManagedTaskEngine fileEngine = Open(TaskType.FileToDataManager);

            PathGroup printerPresets = Paths(settingsFolder, "PrinterPresets");
            ScannerPropertyInterface scanner = new ScannerPropertyInterface(scanEngine);
            FileReaderPropertyInterface fileReader = new FileReaderPropertyInterface(fileEngine);
            PrinterPropertyInterface scanPrinter = new PrinterPropertyInterface(scanEngine, printerPresets, "", "");
            PrinterPropertyInterface filePrinter = new PrinterPropertyInterface(fileEngine, printerPresets, "", "");
            DetectionResults scanDetection = new DetectionResults(scanEngine.Properties);
            DetectionResults fileDetection = new DetectionResults(fileEngine.Properties);

            PaperSeries paperSeries = new PaperSeries(PathGroup.Create(Path.Combine(settingsFolder, "PaperFormats", "User"),
                Path.Combine(settingsFolder, "PaperFormats", "Admin"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaperFormats")));
            preferences = new SettingsPreferences(scanner, paperSeries);
            SettingsScanner scannerSettings = new SettingsScanner(scanner, scanDetection, settingsFolder);
            SettingsFileAdjust fileAdjust = new SettingsFileAdjust(fileReader, fileDetection);
            SettingsDestination scanDestination = new SettingsDestination(new FileWriterPropertyInterface(scanEngine), scanPrinter, scanner, scannerSettings, scanEngine.Properties, "SCAN-DESTINATION", true);
            SettingsDestination fileDestination = new SettingsDestination(new FileWriterPropertyInterface(fileEngine), filePrinter, scanner, scannerSettings, fileEngine.Properties, "FILE-DESTINATION", false);
            fileDestination.InputFileSpecs = fileReader;
            SettingsOriginal originalScan = new SettingsOriginal("SCAN-ORIGINAL", new SettingsOriginal.SettingsOriginalSetup { Mode = SettingsOriginal.ModeType.Scan, PreferenceSettings = preferences, ScannerInterface = scanner, FileReaderInterface = fileReader });
            originalFile = new SettingsOriginal("FILE-ORIGINAL", new SettingsOriginal.SettingsOriginalSetup { Mode = SettingsOriginal.ModeType.File, PreferenceSettings = preferences, ScannerInterface = scanner, FileReaderInterface = fileReader });
            custom = new SettingsCustom();
            customOriginal = new SettingsCustomOriginal();
            SettingsAccounting accounting = new SettingsAccounting();

            scanSizePolicy = new TIInputOutputSizePolicy(new InputOutputSizePolicy.SizePolicySetup { FileMode = false, FileReaderInterface = fileReader, ScannerInterface = scanner,
                OriginalSettings = originalScan, DestinationSettings = scanDestination, PaperSeries = paperSeries, PreferenceSettings = preferences, DetectionResults = scanDetection, Units = GalretiaUnits.Scan });
            fileSizePolicy = new TIInputOutputSizePolicy(new InputOutputSizePolicy.SizePolicySetup { FileMode = true, FileReaderInterface = fileReader, ScannerInterface = scanner,
                OriginalSettings = originalFile, DestinationSettings = fileDestination, PaperSeries = paperSeries, PreferenceSettings = preferences, DetectionResults = fileDetection, Units = GalretiaUnits.File });

            GalretiaPresets.PresetSetup presets = new GalretiaPresets.PresetSetup { ScannerSettings = scannerSettings, FileAdjustmentSettings = fileAdjust, PreferenceSettings = preferences,
                AccountingSettings = accounting, CustomSettings = custom, CustomOriginalSettings = customOriginal, ScannerInterface = scanner };
            scanPresets = new GalretiaScanPresets(WithMode(presets, false, Paths(settingsFolder, "ScanPresets"), preferences.m_ScanCopyModePreset, originalScan, scanDestination, scanSizePolicy));
            filePresets = new GalretiaFilePresets(WithMode(presets, true, Paths(settingsFolder, "FilePresets"), preferences.m_FileModePreset, originalFile, fileDestination, fileSizePolicy));
            oneTouch = new SettingsOneTouch(scanPresets);

            ScanOperations = new GalretiaScanOperations { TaskEngine = scanEngine, ScannerInterface = scanner, PrinterInterface = scanPrinter, ScannerSettings = scannerSettings,
                OriginalSettingsScan = originalScan, DestinationSettings = scanDestination, BatchSettings = new SettingsBatch() };
            FileOperations = new GalretiaFileOperations { TaskEngine = fileEngine, FileReaderInterface = fileReader, PrinterInterface = filePrinter, AdjustmentSettings = fileAdjust,
                DestinationSettings = fileDestination };
            GeneralOperations = new GalretiaGeneralOperations { AccountingSettings = accounting };

            scannerSettings.SettingsCurrentScannerLoad(true);
        }

        private ManagedTaskEngine Open(TaskType task)
        {
            ManagedTaskEngine engine = new ManagedTaskEngine();
            engine.Error += Events.FireErrorMessage;
            engine.Open(task);
            return engine;
        }

        private static PathGroup Paths(string settingsFolder, string kind)
        {
            string folder = Path.Combine(settingsFolder, kind);
            return PathGroup.Create(Path.Combine(folder, "User"), Path.Combine(folder, "Admin"), Path.Combine(folder, "Predefined"));
        }

        private static GalretiaPresets.PresetSetup WithMode(GalretiaPresets.PresetSetup setup, bool fileMode, PathGroup paths, CTParameter<string> preset,
            SettingsOriginal original, SettingsDestination destination, InputOutputSizePolicy sizePolicy)
        {
            setup.FileMode = fileMode;
            setup.PresetPathsRoot = paths;
            setup.PresetSetting = preset;
            setup.OriginalSettings = original;
            setup.DestinationSettings = destination;
            setup.SizePolicy = sizePolicy;
            return setup;
        }
    }
}
