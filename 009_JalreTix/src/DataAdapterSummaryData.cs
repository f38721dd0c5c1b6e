/*
 * Defines the usage-statistics tree as nested classes of public fields, each with an initializer,
 * so a newly constructed root already holds every branch with all counters at zero. The root
 * groups five branches: system facts and high-water marks, action totals, scan property buckets,
 * feature counters and error counters. XMLSerializerCUS writes each public field as an element
 * named after the field. It treats a field as a branch to recurse into when the field's type
 * carries one XmlRoot attribute. When reading, it fills the existing branch objects in place, so
 * these initializers give it an object to write into.
 */
using System;
using System.Xml.Serialization;

namespace JalreTix
{

    [XmlRoot(ElementName = "UsageStatistics", IsNullable = false)]
    public class DataAdapterSummaryData
    {
        /// <summary>
        /// XMLSerializerCUS only checks whether a field's type carries XmlRoot and names the
        /// element after the field. So the ElementName given here, and in the other nested classes,
        /// does not decide the names it writes.
        /// </summary>
        [XmlRoot(ElementName = "System", IsNullable = false)]
        public class DataAdapterSummaryDataSystem
        {
            /// <summary>
            /// Strings start empty; a null field is written as an empty element.
            /// </summary>
            public string CUSFileVersion = "";
            /// <summary>
            /// Set at construction. When a loaded document has this element, XMLSerializerCUS
            /// replaces the value with the stored one, and GetDataAge measures from it.
            /// </summary>
            public DateTime FileCreationDate = DateTime.UtcNow;
            public DateTime LastUpdateDate = new DateTime(0);
            /// <summary>
            /// DateTime(0) is earlier than any real date, so the first recorded action always
            /// counts as a new active day.
            /// </summary>
            public DateTime LastActiveDate = new DateTime(0);
            public int TotalActiveWorkingDays = 0;
            public int MaxNumberOfScanners = 0;
            public string CountryCodeApplication = "";
            public string CountryCodePlatform = "";
            public string ApplicationInfo = "";
            public string CurrentScannerModel = "";
            public string CurrentPrinterModel = "";
            public string CurrentOS = "";
            /// <summary>
            /// High-water marks that rise only when a larger scan height or file size is reported.
            /// </summary>
            public double LongestScanOrCopyMadeInches = 0.0;
            public long LargestFileOpenedUnpackedMB = 0;
            /// <summary>
            /// Holds 64 or 32 once system data has been reported, and 0 before that.
            /// </summary>
            public long CurrentOSBitDepth = 0;
        }

        [XmlRoot(ElementName = "Actions", IsNullable = false)]
        public class DataAdapterSummaryDataActions
        {
            /// <summary>
            /// Totals for whole actions. A Scan2Print raises Copies, not Scans, and cancellations
            /// are counted apart from completed actions.
            /// </summary>
            [XmlRoot(ElementName = "ImageType", IsNullable = false)]
            public class DataAdapterSummaryDataActionsTotalCount
            {
                public int Scans = 0;
                public int Copies = 0;
                public int Prints = 0;
                public int Saves = 0;
                public int PreviewScans = 0;

                public int FilesOpened = 0;
                public int MultipageFilesOpened = 0;

                public int CancelledScan = 0;
                public int CancelledPreviewAndDetailScans = 0;


                public int OneTouch = 0;
                public int EditSave = 0;
                public int EditPrint = 0;
                public int EditTwain = 0;
            }

            public DataAdapterSummaryDataActionsTotalCount TotalCount = new DataAdapterSummaryDataActionsTotalCount();
        }

        [XmlRoot(ElementName = "PrimaryProperties", IsNullable = false)]
        public class DataAdapterSummaryDataPrimaryProperties
        {
            [XmlRoot(ElementName = "ImageType", IsNullable = false)]
            public class DataAdapterSummaryDataPrimaryPropertiesTotalCount
            {
                /// <summary>
                /// Each scan, copy or preview raises one ImageType counter when its type is one of
                /// the five. It always raises exactly one Width counter and exactly one Resolution
                /// counter, so the Width and Resolution totals stay equal.
                /// </summary>
                [XmlRoot(ElementName = "ImageType", IsNullable = false)]
                public class DataAdapterSummaryDataPrimaryPropertiesImageType
                {
                    public int Threshold = 0;
                    public int Adaptive = 0;
                    public int GrayScale = 0;
                    public int IndexedColor = 0;
                    public int Color = 0;
                }
                public DataAdapterSummaryDataPrimaryPropertiesImageType ImageType = new DataAdapterSummaryDataPrimaryPropertiesImageType();

                [XmlRoot(ElementName = "Width", IsNullable = false)]
                public class DataAdapterSummaryDataPrimaryPropertiesWidth
                {
                    /// <summary>
                    /// Written and read under this element name.
                    /// </summary>
                    [XmlElement(ElementName = "UpTo8.5")]
                    public int UpTo8Dot5Inches = 0;
                    public int UpTo36Inches = 0;
                    public int UpTo44Inches = 0;
                    public int Above44Inches = 0;
                }
                public DataAdapterSummaryDataPrimaryPropertiesWidth Width = new DataAdapterSummaryDataPrimaryPropertiesWidth();

                /// <summary>
                /// Upper bounds are inclusive: 600 dpi counts in UpTo600Dpi and 601 in Above600Dpi.
                /// </summary>
                [XmlRoot(ElementName = "Resolution", IsNullable = false)]
                public class DataAdapterSummaryDataPrimaryPropertiesDpi
                {
                    public int UpTo200Dpi = 0;
                    public int UpTo300Dpi = 0;
                    public int UpTo400Dpi = 0;
                    public int UpTo600Dpi = 0;
                    public int Above600Dpi = 0;
                }
                public DataAdapterSummaryDataPrimaryPropertiesDpi Resolution = new DataAdapterSummaryDataPrimaryPropertiesDpi();

            }
            public DataAdapterSummaryDataPrimaryPropertiesTotalCount TotalCountScansAndCopies = new DataAdapterSummaryDataPrimaryPropertiesTotalCount();
        }

        [XmlRoot(ElementName = "Features", IsNullable = false)]
        public class DataAdapterSummaryDataFeatures
        {
            public int FieldsInDestination = 0;

            /// <summary>
            /// Accounting exists both here and in PrintFeatures. Reading by element name keeps them
            /// apart because lookup searches only below the current branch's element.
            /// </summary>
            [XmlRoot(ElementName = "ScanUsage", IsNullable = false)]
            public class DataAdapterSummaryDataFeaturesScan
            {
                /// <summary>
                /// AutoSize counts any size method other than minimum size. AutoEnhanceBlackWhite
                /// counts once when black or white enhancement is on, or both.
                /// </summary>
                [XmlRoot(ElementName = "Auto", IsNullable = false)]
                public class DataAdapterSummaryDataFeaturesScanAuto
                {
                    public int AutoSize = 0;
                    public int AutoEnhanceBlackWhite = 0;
                    public int AutoAlign = 0;
                    public int AutoPalette = 0;
                }

                public int OverSize = 0;
                public int Resizing = 0;
                public int Rotation = 0;
                public int Mirror = 0;
                public int AutoLoad = 0;
                public int Batch = 0;
                public int MultiFrame = 0;
                public int Twain = 0;
                public int Email = 0;
                public int MultiPage = 0;
                public int Accounting = 0;
                /// <summary>
                /// Counts raw files only for single-page Scan2File output.
                /// </summary>
                public int RawFile = 0;
                public int ImageStitching = 0;
                public int OffsetLoad = 0;

                public DataAdapterSummaryDataFeaturesScanAuto AutoFeatures = new DataAdapterSummaryDataFeaturesScanAuto();
            }
            public DataAdapterSummaryDataFeaturesScan ScanFeatures = new DataAdapterSummaryDataFeaturesScan();

            [XmlRoot(ElementName = "PrintUsage", IsNullable = false)]
            public class DataAdapterSummaryDataFeaturesPrint
            {
                public int WindowsPrinterDrivers = 0;
                public int CLC = 0;
                public int ICC = 0;
                public int MultiPrint = 0;
                public int Accounting = 0;
            }
            public DataAdapterSummaryDataFeaturesPrint PrintFeatures = new DataAdapterSummaryDataFeaturesPrint();
        }

        /// <summary>
        /// Error codes are bucketed by GalretiaResult module number: 50 or less, above 50 and below
        /// 100, exactly 100, and above 100.
        /// </summary>
        [XmlRoot(ElementName = "Errors", IsNullable = false)]
        public class DataAdapterSummaryDataErrors
        {
            public int ScannerErrors = 0;
            public int SoftwareErrors = 0;
            public int WindowsErrors = 0;
            public int OtherErrors = 0;
        }

        /// <summary>
        /// Kept parameterless so Activator.CreateInstance in XMLSerializerCUS can build an instance
        /// when given this type.
        /// </summary>
        public DataAdapterSummaryData()
        {

        }

        public DataAdapterSummaryDataSystem SystemData = new DataAdapterSummaryDataSystem();
        public DataAdapterSummaryDataActions ActionsData = new DataAdapterSummaryDataActions();
        public DataAdapterSummaryDataPrimaryProperties PrimaryProperties = new DataAdapterSummaryDataPrimaryProperties();
        public DataAdapterSummaryDataFeatures Features = new DataAdapterSummaryDataFeatures();
        public DataAdapterSummaryDataErrors Errors = new DataAdapterSummaryDataErrors();

	}
}
