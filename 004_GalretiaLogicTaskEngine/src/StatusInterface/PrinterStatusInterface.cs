/*
 * Turns a printer status bitmask into three lists of status entries: one for the printer itself,
 * one for its toner and one for its media. From those lists it picks the most severe entry of each
 * list and of all three. Update clears the cached results, reads the mask from the printer
 * property object and passes it to TranslateStatusBitmask. That method fills the lists from three
 * lookup tables keyed by single flags. The MostSevere properties are computed lazily from the
 * lists and cached until the next Update, so Update must run at least once before they are read,
 * because the lists start empty.
 */
using System;
using System.Linq;
using Galretia.Logic.TaskEngine.PropertyInterface;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Galretia.Logic.TaskEngine.Properties;

namespace Galretia.Logic.TaskEngine.StatusInterface
{
    /// <summary>
    /// Status only changes when a caller invokes Update; the lists and caches are plain instance
    /// fields shared by Update and the getters.
    /// </summary>
    public class PrinterStatusInterface
    {
        // Enumerations
        #region Enumerations
        [Flags]
        private enum PrinterStatusFlag : uint
        {
            /// <summary>
            /// Zero is contained in every mask, so HasFlag reports it on each pass. It is a key in
            /// none of the tables, so it adds nothing, and a mask of zero ends up with only the
            /// default entries added after the loop.
            /// </summary>
            PRINTER_STATUS_READY               = 0x00000000,
            PRINTER_STATUS_PAUSED              = 0x00000001,
            PRINTER_STATUS_ERROR               = 0x00000002,
            PRINTER_STATUS_PENDING_DELETION    = 0x00000004,
            PRINTER_STATUS_PAPER_JAM           = 0x00000008,
            PRINTER_STATUS_PAPER_OUT           = 0x00000010,
            PRINTER_STATUS_MANUAL_FEED         = 0x00000020,
            PRINTER_STATUS_PAPER_PROBLEM       = 0x00000040,
            PRINTER_STATUS_OFFLINE             = 0x00000080,
            PRINTER_STATUS_IO_ACTIVE           = 0x00000100,
            PRINTER_STATUS_BUSY                = 0x00000200,
            PRINTER_STATUS_PRINTING            = 0x00000400,
            PRINTER_STATUS_OUTPUT_BIN_FULL     = 0x00000800,
            PRINTER_STATUS_NOT_AVAILABLE       = 0x00001000,
            PRINTER_STATUS_WAITING             = 0x00002000,
            PRINTER_STATUS_PROCESSING          = 0x00004000,
            PRINTER_STATUS_INITIALIZING        = 0x00008000,
            PRINTER_STATUS_WARMING_UP          = 0x00010000,
            PRINTER_STATUS_TONER_LOW           = 0x00020000,
            PRINTER_STATUS_NO_TONER            = 0x00040000,
            PRINTER_STATUS_PAGE_PUNT           = 0x00080000,
            PRINTER_STATUS_USER_INTERVENTION   = 0x00100000,
            PRINTER_STATUS_OUT_OF_MEMORY       = 0x00200000,
            PRINTER_STATUS_DOOR_OPEN           = 0x00400000,
            PRINTER_STATUS_SERVER_UNKNOWN      = 0x00800000,
            /// <summary>
            /// Bits between this member and the pen flags below have no member, so the loop never
            /// tests them and they are ignored.
            /// </summary>
            PRINTER_STATUS_POWER_SAVE          = 0x01000000,
            /// <summary>
            /// Although declared after smaller values, these pen flags are visited last, because
            /// Enum.GetValues sorts members by unsigned value: design life, then cleaner error,
            /// then pen error.
            /// </summary>
            PRINTER_STATUS_PEN_ERROR           = 0x80000000,
            PRINTER_STATUS_PEN_CLEANER_ERROR   = 0x40000000,
            PRINTER_STATUS_PEN_DESIGN_LIFE     = 0x20000000,
        }
        #endregion

        // Fields
        #region Fields
        private readonly PrinterPropertyInterface printerspecs;
        /// <summary>
        /// Refilled by each TranslateStatusBitmask call; after it returns, each of the three lists
        /// holds at least one entry, because a default is added when no flag matched.
        /// </summary>
        private readonly List<StatusBase> tonerStatusList = new List<StatusBase>();
        private readonly List<StatusBase> printerStatusList = new List<StatusBase>();
        private readonly List<StatusBase> mediaStatusList = new List<StatusBase>();
        /// <summary>
        /// Cache for MostSevereStatus; null means it has not been computed since the last Update.
        /// </summary>
        private StatusBase mostSevereStatus;
        private StatusBase mostSeverePrinterStatus;
        private StatusBase mostSevereTonerStatus;
        private StatusBase mostSevereMediaStatus;

        #region Status dictionaries
        /// <summary>
        /// Maps a flag to the entry reported for the printer itself. Offline, not available,
        /// initializing, user intervention, out of memory and server unknown are also keys in the
        /// toner and media tables. One set bit of those can therefore add an entry to all three
        /// lists, each with its own severity. Flags missing here, such as paper jam or toner low,
        /// add nothing to the printer list.
        /// </summary>
        private readonly Dictionary<PrinterStatusFlag, StatusBase> printerStatusDictionary = new Dictionary<PrinterStatusFlag, StatusBase>
        {
            { PrinterStatusFlag.PRINTER_STATUS_PAUSED,              new StatusBase { SeverityLevel = StatusBase.Severity.Info,       Description = Resource.PrinterStatus_Status_Paused} },
            { PrinterStatusFlag.PRINTER_STATUS_ERROR,               new StatusBase { SeverityLevel = StatusBase.Severity.FatalError, Description = Resource.PrinterStatus_Status_Error} },
            { PrinterStatusFlag.PRINTER_STATUS_PENDING_DELETION,    new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_PendingDeletion} },
            { PrinterStatusFlag.PRINTER_STATUS_OFFLINE,             new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Offline} },
            { PrinterStatusFlag.PRINTER_STATUS_IO_ACTIVE,           new StatusBase { SeverityLevel = StatusBase.Severity.Info,       Description = Resource.PrinterStatus_Status_IoActive} },
            { PrinterStatusFlag.PRINTER_STATUS_BUSY,                new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Busy} },
            { PrinterStatusFlag.PRINTER_STATUS_PRINTING,            new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Printing} },
            { PrinterStatusFlag.PRINTER_STATUS_OUTPUT_BIN_FULL,     new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_OutputBinFull} },
            { PrinterStatusFlag.PRINTER_STATUS_NOT_AVAILABLE,       new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_NotAvailable} },
            { PrinterStatusFlag.PRINTER_STATUS_WAITING,             new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Waiting} },
            { PrinterStatusFlag.PRINTER_STATUS_PROCESSING,          new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Processing} },
            { PrinterStatusFlag.PRINTER_STATUS_INITIALIZING,        new StatusBase { SeverityLevel = StatusBase.Severity.FatalError, Description = Resource.PrinterStatus_Status_Initializing} },
            { PrinterStatusFlag.PRINTER_STATUS_WARMING_UP,          new StatusBase { SeverityLevel = StatusBase.Severity.Info,       Description = Resource.PrinterStatus_Status_WarmingUp} },
            { PrinterStatusFlag.PRINTER_STATUS_PAGE_PUNT,           new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_PagePunt} }, 
            { PrinterStatusFlag.PRINTER_STATUS_USER_INTERVENTION,   new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_UserIntervention} },
            { PrinterStatusFlag.PRINTER_STATUS_OUT_OF_MEMORY,       new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_OutOfMemory} },
            { PrinterStatusFlag.PRINTER_STATUS_DOOR_OPEN,           new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_DoorOpen} },
            { PrinterStatusFlag.PRINTER_STATUS_POWER_SAVE,          new StatusBase { SeverityLevel = StatusBase.Severity.Info,       Description = Resource.PrinterStatus_Status_PowerSave} },
            { PrinterStatusFlag.PRINTER_STATUS_SERVER_UNKNOWN,      new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_ServerUnknown} },
            { PrinterStatusFlag.PRINTER_STATUS_PEN_ERROR,           new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_PenError} },
            { PrinterStatusFlag.PRINTER_STATUS_PEN_CLEANER_ERROR,   new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_PenCleanerError} }, 
            { PrinterStatusFlag.PRINTER_STATUS_PEN_DESIGN_LIFE,     new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_PensDesignLife} }  
        };
        /// <summary>
        /// Besides the two toner flags, every key here is a flag shared with the other tables, and
        /// each of those maps to the Unknown description with its own severity.
        /// </summary>
        private readonly Dictionary<PrinterStatusFlag, StatusBase> tonerStatusDictionary = new Dictionary<PrinterStatusFlag, StatusBase>
        {
            { PrinterStatusFlag.PRINTER_STATUS_TONER_LOW,           new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_TonerLow} },
            { PrinterStatusFlag.PRINTER_STATUS_NO_TONER,            new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_NoToner} },
            { PrinterStatusFlag.PRINTER_STATUS_OFFLINE,             new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_NOT_AVAILABLE,       new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_INITIALIZING,        new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_USER_INTERVENTION,   new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_OUT_OF_MEMORY,       new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_SERVER_UNKNOWN,      new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} }
        };
        /// <summary>
        /// Manual feed is the only Info entry in this table; as with toner, the shared flags map to
        /// the Unknown description.
        /// </summary>
        private readonly Dictionary<PrinterStatusFlag, StatusBase> mediaStatusDictionary = new Dictionary<PrinterStatusFlag, StatusBase>
        {
            { PrinterStatusFlag.PRINTER_STATUS_PAPER_JAM,           new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_PaperJam} },
            { PrinterStatusFlag.PRINTER_STATUS_PAPER_OUT,           new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_PaperOut} },
            { PrinterStatusFlag.PRINTER_STATUS_MANUAL_FEED,         new StatusBase { SeverityLevel = StatusBase.Severity.Info,       Description = Resource.PrinterStatus_Status_ManualFeed} },
            { PrinterStatusFlag.PRINTER_STATUS_PAPER_PROBLEM,       new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_PaperProblem} },
            { PrinterStatusFlag.PRINTER_STATUS_OFFLINE,             new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_NOT_AVAILABLE,       new StatusBase { SeverityLevel = StatusBase.Severity.Error,      Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_INITIALIZING,        new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_USER_INTERVENTION,   new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_OUT_OF_MEMORY,       new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_SERVER_UNKNOWN,      new StatusBase { SeverityLevel = StatusBase.Severity.Warning,    Description = Resource.PrinterStatus_Status_Unknown} }
        };
        #endregion
        #endregion

        // Constructors
        #region Constructors
        public PrinterStatusInterface(PrinterPropertyInterface printerspecs)
        {
            // Used by every Update to read the raw mask, the current media name and the localized
            // media names.
            this.printerspecs = printerspecs;
        }
        #endregion

        // Properties
        #region Properties
        public ReadOnlyCollection<string> MediaNames { get; private set; }
        #region Statuses
        /// <summary>
        /// A smaller SeverityLevel counts as more severe, matching the ascending sort used by the
        /// category getters. On ties the printer entry wins, and between media and toner the media
        /// entry wins. For example, if printer and toner share the lowest level, the printer entry
        /// is returned; if only media and toner share it, the media entry is returned.
        /// </summary>
        public StatusBase MostSevereStatus
        {
            get
            {
                //Never calculated (first time accessing or MostSevereStatus was set to null by Update())
                if (mostSevereStatus == null)
                {
                    // Reading the category getters here fills their caches too: all three are
                    // evaluated whichever branch is taken.
                    if (MostSeverePrinterStatus.SeverityLevel <= MostSevereMediaStatus.SeverityLevel &&
                        MostSeverePrinterStatus.SeverityLevel <= MostSevereTonerStatus.SeverityLevel)
                    {
                        mostSevereStatus = MostSeverePrinterStatus;
                    }
                    else if (MostSevereMediaStatus.SeverityLevel <= MostSevereTonerStatus.SeverityLevel)
                    {
                        mostSevereStatus = MostSevereMediaStatus;
                    }
                    else
                    {
                        mostSevereStatus = MostSevereTonerStatus;
                    }

                }

                return mostSevereStatus;
            }
        }
        public StatusBase MostSeverePrinterStatus
        {
            get
            {
                //Never calculated (first time accessing or MostSevereStatus was set to null by Update())
                if (mostSeverePrinterStatus == null)
                {
                    // OrderBy is stable, so among entries with equal levels the one added first
                    // wins, and that follows the ascending flag order of the loop in
                    // TranslateStatusBitmask. FirstOrDefault yields null only while the list is
                    // empty, which after construction lasts until the first Update.
                    mostSeverePrinterStatus = printerStatusList.OrderBy(p => p.SeverityLevel).FirstOrDefault();
                }

                return mostSeverePrinterStatus;
            }
        }
        public StatusBase MostSevereTonerStatus
        {
            get
            {
                //Never calculated (first time accessing or MostSevereStatus was set to null by Update())
                if (mostSevereTonerStatus == null)
                {
                    // Same rule as the printer getter: lowest SeverityLevel first, and earliest
                    // added among equals.
                    mostSevereTonerStatus = tonerStatusList.OrderBy(p => p.SeverityLevel).FirstOrDefault();
                }

                return mostSevereTonerStatus;
            }
        }
        public StatusBase MostSevereMediaStatus
        {
            get
            {
                //Never calculated (first time accessing or MostSevereStatus was set to null by Update())
                if (mostSevereMediaStatus == null)
                {
                    // Same rule as the printer getter, applied to the media list.
                    mostSevereMediaStatus = mediaStatusList.OrderBy(p => p.SeverityLevel).FirstOrDefault();
                }

                return mostSevereMediaStatus;
            }
        }
        #endregion
        #region Text
        /// <summary>
        /// Static text for an offline printer; the printer table uses the same resource string for
        /// the offline flag.
        /// </summary>
        public static string OfflineText
        {
            get { return Resource.PrinterStatus_Status_Offline; }
        }
        /// <summary>
        /// Static text for an online printer; no status entry in this class uses it.
        /// </summary>
        public static string OnlineText
        {
            get { return Resource.PrinterStatus_Online; }
        }
        #endregion
        #endregion

        /// <summary>
        /// The caches are cleared first so that any getter read after this call reflects the new
        /// mask rather than the previous one.
        /// </summary>
        public void Update()
        {
            //Reset statuses
            mostSevereStatus = null;
            mostSeverePrinterStatus = null;
            mostSevereTonerStatus = null;
            mostSevereMediaStatus = null;

            //Get current printer statuses
            var printerStatus = printerspecs.StatusSimpleGet();

            //Translate bitmask
            TranslateStatusBitmask(printerStatus);
        }

        /// <summary>
        /// Example: mask 0x88 sets paper jam (0x08) and offline (0x80). The printer list gets the
        /// offline entry and the toner list gets its Unknown entry. The media list gets paper jam
        /// and then its Unknown entry. No list is empty, so no defaults are added and MediaNames is
        /// left unchanged.
        /// </summary>
        private void TranslateStatusBitmask(uint winStatus)
        {
            // All 32 bits survive the cast, including the high pen bits; bits without a member are
            // never tested below.
            var status = (PrinterStatusFlag)winStatus;

            // The lists are cleared so that entries from the previous mask do not carry over into
            // the new result.
            tonerStatusList.Clear();
            printerStatusList.Clear();
            mediaStatusList.Clear();

            //Loop each status in mask
            foreach (PrinterStatusFlag s in Enum.GetValues(typeof(PrinterStatusFlag)))
            {
                //Check for status
                if (status.HasFlag(s))
                {
                    // Each table is checked on its own, so a shared flag lands in every list whose
                    // table has it as a key.
                    if (printerStatusDictionary.ContainsKey(s)) printerStatusList.Add(printerStatusDictionary[s]);
                    if (tonerStatusDictionary.ContainsKey(s)) tonerStatusList.Add(tonerStatusDictionary[s]);
                    if (mediaStatusDictionary.ContainsKey(s)) mediaStatusList.Add(mediaStatusDictionary[s]);
                }
            }

            //Add default statuses
            if (printerStatusList.Count == 0) printerStatusList.Add(new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Resource.PrinterStatus_Status_Ready });
            // When no media flag matched, the media entry shows the current media name at Info
            // level instead of a ready text. MediaNames is refreshed only in this branch. While a
            // media or shared flag is set, MediaNames keeps its earlier value, which is null if
            // this branch has never run.
            if (mediaStatusList.Count == 0)
            {
                string mediaName = printerspecs.MediaName;
                mediaStatusList.Add(new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = mediaName}); 
                MediaNames = printerspecs.ValidMediaNamesLocalized;
            }
            // Default toner entry, added when no toner or shared flag was set, so the toner list
            // is never empty after translation.
            if (tonerStatusList.Count == 0) tonerStatusList.Add(new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Resource.PrinterStatus_Status_Ready });
        }
    }
}
