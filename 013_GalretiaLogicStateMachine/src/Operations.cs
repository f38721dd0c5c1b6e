using Galretia.Logic.Settings.Group;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;

namespace Galretia.Logic.StateMachine
{
    /// <summary>
    /// The scan side: the scan engine, its devices and the settings of a scan job.
    /// </summary>
    public class GalretiaScanOperations
    {
        public ManagedTaskEngine TaskEngine { get; internal set; }
        public ScannerPropertyInterface ScannerInterface { get; internal set; }
        public PrinterPropertyInterface PrinterInterface { get; internal set; }
        public SettingsScanner ScannerSettings { get; internal set; }
        public SettingsOriginal OriginalSettingsScan { get; internal set; }
        public SettingsDestination DestinationSettings { get; internal set; }
        public SettingsBatch BatchSettings { get; internal set; }

        /// <summary>
        /// True from a finished scan into the data manager until it has been exported to its
        /// destination; an export with nothing pending is an edit of the scan.
        /// </summary>
        public bool ExportNeeded { get; internal set; }

        public bool StitchingRequired
        {
            get { return DestinationSettings.Destination.Value == DestinationType.Stitcher; }
        }

        /// <summary>
        /// The scanner delivers 16 bit per channel (optimized for quality) and the destination
        /// writes that raw data to a duplicate file.
        /// </summary>
        public bool Enable16BitFileDuplicate()
        {
            return ScannerSettings.Enable16BitFromScannerToSws.Value == OptimizeMethodType.QUALITY && DestinationSettings.Create16BitFileDuplicate.Value;
        }
    }

    /// <summary>
    /// The file side: the file engine, its input file and the settings of a conversion.
    /// </summary>
    public class GalretiaFileOperations
    {
        public ManagedTaskEngine TaskEngine { get; internal set; }
        public FileReaderPropertyInterface FileReaderInterface { get; internal set; }
        public PrinterPropertyInterface PrinterInterface { get; internal set; }
        public SettingsFileAdjust AdjustmentSettings { get; internal set; }
        public SettingsDestination DestinationSettings { get; internal set; }
    }

    public class GalretiaGeneralOperations
    {
        public SettingsAccounting AccountingSettings { get; internal set; }
    }
}
