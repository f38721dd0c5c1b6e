/*
 * Holds the application-wide preference settings as one group saved under the "PREFERENCES"
 * section: measurement units, paper-size tolerance, cache location and memory limits, which paper
 * series are shown, and e-mail sending parameters. The constructor creates each setting and
 * registers it with the base collection. It then attaches change handlers and calls Reset, which
 * installs the selectable units, sets defaults and resets every value. Two handlers push state
 * outward: a Units change updates the global GalretiaUnits.CurrentUnits, and the four
 * ISO/ANSI/ARCH visibility flags rebuild the shared PaperSeries enabled map. LoadSettings and
 * LoadPresetToHistory feed stored profile values back into the same settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AMS.Profile;
using Galretia.Logic.Features.PaperSeries;
using Galretia.Logic.Primitives;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.TaskEngine.PropertyInterface;
using DalneRio;
using Galretia.Logic.Settings.Preset;

namespace Galretia.Logic.Settings.Group
{
    // Settings order by priority:
    // 1) Custom preset (File / Scan / etc.)
    // 2) Preset
    // Settings must be set in
    // 1) Scanner
    // 2) Utility
    // Settings for platform must be overridden by
    // 1) Preset
    // 2) Custom preset
    public class SettingsPreferences :
        SettingsCollectionBase
    {
        // To avoid ChangeUnits - ParamChanged - ChangeUnits - ParamChanged - ...
        private bool _bInChangeUnits = false;

        private ScannerPropertyInterface ScannerSpecs { get; set; }
        /// <summary>
        /// Shared paper-series catalogue. Its EnabledPaperSeries map is replaced by
        /// UpdateEnabledPaperSeries whenever a visibility flag changes or the defaults are reset.
        /// </summary>
        private PaperSeries PaperSeries { get; set; }

        /// <summary>
        /// Tolerance for matching a paper size, created in GalretiaUnits.Scan. Its default is 0.95
        /// mm converted into whatever units are current at reset.
        /// </summary>
        public SettingUnit PaperSizeMaxDeviation;
        /// <summary>
        /// The user's measurement unit. Reset limits it to inch, millimetre and centimetre, and
        /// ChangeUnits mirrors it into GalretiaUnits.CurrentUnits.
        /// </summary>
        public SettingEnum<Primitives.unitType> Units;

        public SettingSimple<string> DataManagerCacheLocation;
        /// <summary>
        /// Memory limits in megabytes for the file and scan data managers. Both default to 100 and
        /// share one in-preset id.
        /// </summary>
        public SettingSimple<uint> FileDataManagerMemoryLimitMB, ScanDataManagerMemoryLimitMB;
        // Since R13.10 -- paper series settings in new section Types (dialog Preferences|Advanced)
        public SettingSimple<bool> ShowPaperSeriesIsoA, ShowPaperSeriesIsoB, ShowPaperSeriesAnsi, ShowPaperSeriesArch;
        /// <summary>
        /// ShowPaperSeriesGeneric has no change handler and is not read by
        /// UpdateEnabledPaperSeries, which always enables the Generic series.
        /// </summary>
        public SettingSimple<bool> ShowPaperSeriesGeneric, ShowPredefinedPresets;
        /// <summary>
        /// Defaults to 9 in SetDefaults and is excluded from history like the other non-e-mail
        /// settings.
        /// </summary>
        public SettingSimple<int> AttachmentSizeWarnLimit;
        /// <summary>
        /// E-mail sending parameters; the port is held as a string, not a number, and these
        /// settings keep UseHistory on.
        /// </summary>
        public SettingSimple<string> FromAddress, DisplayName, SmtpServer, Port, UserName, Password;
        public SettingSimple<bool> EnableSsl;
        /// <summary>
        /// A plain field rather than a setting, so it is not registered with AddToAllParams and is
        /// untouched by Reset and LoadSettings.
        /// </summary>
        public bool Use2ndPass;
        /// <summary>
        /// Preset-name parameters for scan/copy and file modes. They are not added to the base
        /// collection; their changes are re-raised by this group in AddPropertyEventHandlers.
        /// </summary>
        public CTParameter<string> m_ScanCopyModePreset = new CTParameter<string>(PARAMETER_ID.SCAN_PRESET);
        public CTParameter<string> m_FileModePreset = new CTParameter<string>(PARAMETER_ID.FILE_PRESET);

        /// <summary>
        /// Builds every setting, wires its handlers, then resets. Handlers are attached before
        /// Reset, so reset values already reach GalretiaUnits and PaperSeries through them.
        /// </summary>
        public SettingsPreferences(ScannerPropertyInterface scannerSpecs, PaperSeries paperSeries):
            base("PREFERENCES")
        {
            ScannerSpecs = scannerSpecs;
            PaperSeries = paperSeries;
            // CreateProperties must run first, because the handler wiring and Reset dereference
            // every setting field it assigns.
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        private void CreateProperties()
        {
            // Each setting gets its own id plus the id of its in-preset flag, and AddToAllParams
            // registers it with the base collection, which LoadSettings and
            // base.AddPropertyEventHandlers work over.
            AddToAllParams(PaperSizeMaxDeviation = SettingUnit.CreateNew(
                PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION,
                PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION_IN_PRESET, false,
                GalretiaUnits.Scan));
            AddToAllParams(Units = SettingEnum<Primitives.unitType>.CreateNew(
                PARAMETER_ID.PREF_UNITS, PARAMETER_ID.PREF_UNITS_IN_PRESET, true));
            AddToAllParams(DataManagerCacheLocation = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION, PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION_IN_PRESET, false));
            // The file and scan memory limits share PREF_DATAMANAGER_MEMORY_LIMIT_IN_PRESET as
            // their in-preset id.
            AddToAllParams(FileDataManagerMemoryLimitMB = SettingSimple<uint>.CreateNew(
                PARAMETER_ID.PREF_FILE_DATAMANAGER_MEMORY_LIMIT_2014, PARAMETER_ID.PREF_DATAMANAGER_MEMORY_LIMIT_IN_PRESET, false));
            AddToAllParams(ScanDataManagerMemoryLimitMB = SettingSimple<uint>.CreateNew(
                PARAMETER_ID.PREF_SCAN_DATAMANAGER_MEMORY_LIMIT_2014, PARAMETER_ID.PREF_DATAMANAGER_MEMORY_LIMIT_IN_PRESET, false));
            // All five paper-series visibility settings share PREF_SHOW_PAPER_SERIES_IN_PRESET as
            // their in-preset id.
            AddToAllParams(ShowPaperSeriesIsoA = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_A, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesIsoB = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_B, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesAnsi = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ANSI, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesArch = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ARCH, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesGeneric = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_SHOW_PAPER_SERIES_GENERIC, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, false));
            AddToAllParams(ShowPredefinedPresets = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS, PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS_IN_PRESET, false));
            AddToAllParams(AttachmentSizeWarnLimit = SettingSimple<int>.CreateNew(
                PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT, PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT_IN_PRESET, false));


            AddToAllParams(FromAddress = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_FROM_ADDRESS, PARAMETER_ID.PREF_EMAIL_FROM_ADDRESS_IN_PRESET, false));
            AddToAllParams(DisplayName = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_FROM_DISPLAY_NAME, PARAMETER_ID.PREF_EMAIL_FROM_DISPLAY_NAME_IN_PRESET, false));
            AddToAllParams(SmtpServer = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_SMTP_SERVER, PARAMETER_ID.PREF_EMAIL_SMTP_SERVER_IN_PRESET, false));
            AddToAllParams(Port = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_PORT, PARAMETER_ID.PREF_EMAIL_PORT_IN_PRESET, false));
            AddToAllParams(UserName = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_USER_NAME, PARAMETER_ID.PREF_EMAIL_USER_NAME_IN_PRESET, false));
            AddToAllParams(Password = SettingSimple<string>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_PASSWORD, PARAMETER_ID.PREF_EMAIL_PASSWORD_IN_PRESET, false));
            AddToAllParams(EnableSsl = SettingSimple<bool>.CreateNew(
                PARAMETER_ID.PREF_EMAIL_ENABLE_SSL, PARAMETER_ID.PREF_EMAIL_ENABLE_SSL_IN_PRESET, false));
            // Lists the same nineteen settings registered above, in creation order; any setting
            // added to the group needs an entry here as well.
            ParamsWithNullArg = new ISettingPersistance[]
            {
                PaperSizeMaxDeviation,
                Units,
                DataManagerCacheLocation,
                FileDataManagerMemoryLimitMB,
                ScanDataManagerMemoryLimitMB,
                ShowPaperSeriesIsoA,
                ShowPaperSeriesIsoB,
                ShowPaperSeriesAnsi,
                ShowPaperSeriesArch,
                ShowPaperSeriesGeneric,
                ShowPredefinedPresets,
                AttachmentSizeWarnLimit,
                FromAddress,
                DisplayName,
                SmtpServer,
                Port,
                UserName,
                Password,
                EnableSsl
            };
        }

        /// <summary>
        /// Copies Units.Value into the process-wide GalretiaUnits.CurrentUnits, returning early
        /// when they already match so repeated change events do nothing.
        /// </summary>
        private void ChangeUnits()
        {
            // Units.ParamChanged calls here, and setting GalretiaUnits.CurrentUnits may fire
            // further changes back into Units, so a re-entrant call returns at once.
            if (_bInChangeUnits) return;
            if (GalretiaUnits.CurrentUnits == this.Units.Value) return;
            _bInChangeUnits = true;
            GalretiaUnits.CurrentUnits = this.Units.Value;
            _bInChangeUnits = false;
        }

        protected override void AddPropertyEventHandlers()
        {
            // Keeps the global GalretiaUnits in step with the Units setting whenever it changes.
            Units.ParamChanged += (a, e) => { ChangeUnits(); };
            // Base handlers are wired after the Units handler and cover the registered settings;
            // the handlers below add behaviour specific to this group.
            base.AddPropertyEventHandlers();
            // The two preset-name parameters sit outside the base collection, so their changes are
            // re-raised as this group's ParamChanged with the same id and forced flag.
            m_ScanCopyModePreset.ParamChanged += (_, a) => FireParamChanged(a.paramId, a.bForced);
            m_FileModePreset.ParamChanged += (_, a) => FireParamChanged(a.paramId, a.bForced);
            // Each of the four visibility flags rebuilds the whole enabled-series map, so the
            // order in which they change does not matter.
            ShowPaperSeriesIsoA.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
            ShowPaperSeriesIsoB.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
            ShowPaperSeriesAnsi.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
            ShowPaperSeriesArch.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
        }

        private void SetRanges()
        {
        }

        /// <summary>
        /// Sets defaults only. Reset calls it before ResetParamDefaults, so every value picks up
        /// the defaults computed here.
        /// </summary>
        private void SetDefaults()
        {
            // Default units follow whatever GalretiaUnits holds at reset time rather than a fixed
            // unit.
            Units.SetDefault(GalretiaUnits.CurrentUnits);
            // 0.95 mm expressed in the current units; the last argument is passed through to
            // GalretiaUnits.Convert unchanged.
            PaperSizeMaxDeviation.SetDefault(GalretiaUnits.Convert(0.95, Primitives.unitType.Millimeter, GalretiaUnits.CurrentUnits, 100));
            // The cache defaults to the system temporary folder, so the value differs between
            // machines and user accounts.
            DataManagerCacheLocation.SetDefault(System.IO.Path.GetTempPath());
            ShowPaperSeriesIsoA.SetDefault(true);
            ShowPaperSeriesIsoB.SetDefault(false);
            ShowPaperSeriesAnsi.SetDefault(true);
            ShowPaperSeriesArch.SetDefault(false);
            ShowPaperSeriesGeneric.SetDefault(true);
            ShowPredefinedPresets.SetDefault(true);
            AttachmentSizeWarnLimit.SetDefault(9);
            Port.SetDefault("25");

            FileDataManagerMemoryLimitMB.SetDefault(100);
            ScanDataManagerMemoryLimitMB.SetDefault(100);
            FromAddress.SetDefault("");
            SmtpServer.SetDefault("");
            Port.SetDefault("");
            UserName.SetDefault("");
            Password.SetDefault("");
            // The settings below were not filled before reset. So we don't need to fill their history items after undo/redo.
            // Exactly, there was added a reset item only if the setting was changed from reset. These settings are initially set.
            PaperSizeMaxDeviation.UseHistory = false;
            DataManagerCacheLocation.UseHistory = false;
            FileDataManagerMemoryLimitMB.UseHistory = false;
            ScanDataManagerMemoryLimitMB.UseHistory = false;
            ShowPaperSeriesIsoA.UseHistory = false;
            ShowPaperSeriesIsoB.UseHistory = false;
            ShowPaperSeriesAnsi.UseHistory = false;
            ShowPaperSeriesArch.UseHistory = false;
            ShowPaperSeriesGeneric.UseHistory = false;
            ShowPredefinedPresets.UseHistory = false;
            AttachmentSizeWarnLimit.UseHistory = false;
            Units.UseHistory = false;
            // Unlike the settings above, the seven e-mail settings keep UseHistory on.
            FromAddress.UseHistory = true;
            DisplayName.UseHistory = true;
            SmtpServer.UseHistory = true;
            Port.UseHistory = true;
            UserName.UseHistory = true;
            Password.UseHistory = true;
            EnableSsl.UseHistory = true;
        }

        /// <summary>
        /// Calls Reset on each setting in turn; through the handlers wired earlier, this also
        /// updates GalretiaUnits and PaperSeries.
        /// </summary>
        private void ResetParamDefaults()
        {
            // Units is reset after PaperSizeMaxDeviation, so its change handler updates
            // GalretiaUnits only after the deviation default has been computed.
            PaperSizeMaxDeviation.Reset();
            Units.Reset();
            DataManagerCacheLocation.Reset();
            FileDataManagerMemoryLimitMB.Reset();
            ScanDataManagerMemoryLimitMB.Reset();
            ShowPaperSeriesIsoA.Reset();
            ShowPaperSeriesIsoB.Reset();
            ShowPaperSeriesAnsi.Reset();
            ShowPaperSeriesArch.Reset();
            // Called directly after the four flags are reset, so the PaperSeries map matches the
            // reset values even if no change event was raised.
            UpdateEnabledPaperSeries();
            ShowPaperSeriesGeneric.Reset();
            ShowPredefinedPresets.Reset();
            AttachmentSizeWarnLimit.Reset();
            FromAddress.Reset();
            DisplayName.Reset();
            SmtpServer.Reset();
            Port.Reset();
            UserName.Reset();
            Password.Reset();
            EnableSsl.Reset();
        }

        /// <summary>
        /// Builds a fresh map covering every series type and assigns it as a whole instead of
        /// mutating the existing one. Generic is always true, and each landscape variant follows
        /// its portrait flag: ShowPaperSeriesIsoB false disables both ISO_B and ISO_B_landscape.
        /// </summary>
        private void UpdateEnabledPaperSeries()
        {
            var enabledPaperSeries = new Dictionary<PaperSeriesType, bool>
            {
                { PaperSeriesType.Generic, true },
                { PaperSeriesType.ISO_A, ShowPaperSeriesIsoA.Value },
                { PaperSeriesType.ISO_B, ShowPaperSeriesIsoB.Value },
                { PaperSeriesType.ANSI, ShowPaperSeriesAnsi.Value },
                { PaperSeriesType.ARCH, ShowPaperSeriesArch.Value },
                { PaperSeriesType.ISO_A_landscape, ShowPaperSeriesIsoA.Value },
                { PaperSeriesType.ISO_B_landscape, ShowPaperSeriesIsoB.Value },
                { PaperSeriesType.ANSI_landscape, ShowPaperSeriesAnsi.Value },
                { PaperSeriesType.ARCH_landscape, ShowPaperSeriesArch.Value },
            };
            PaperSeries.EnabledPaperSeries = enabledPaperSeries;
        }

        /// <summary>
        /// Installs the three selectable units and their localized labels before SetDefaults and
        /// ResetParamDefaults run.
        /// </summary>
        public override void Reset()
        {
            // The unit list and the label list are paired by position, so both must keep the same
            // order and length.
            Units.SetValidEnumsUnfiltered(
                new List<Primitives.unitType>
                {
                    Primitives.unitType.Inch,
                    Primitives.unitType.Millimeter,
                    Primitives.unitType.Centimeter
                },
                new List<string>
                {
                    Properties.Resource.Unit_inch,
                    Properties.Resource.Unit_mm,
                    Properties.Resource.Unit_cm
                });
            SetDefaults();
            ResetParamDefaults();
            SetRanges();
        }

        /// <summary>
        /// After the base loads the registered settings from the profile, ChangeUnits is called
        /// directly, so GalretiaUnits follows the loaded unit even when no ParamChanged was raised.
        /// </summary>
        public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            base.LoadSettings(profile, bNotify);
            ChangeUnits();
        }

        //*****************************************************************************
        // Preset operator's interface methods
        public bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
        {
            // The result is just CheckPresetValid's verdict; presetGroupes is passed by ref but
            // left unchanged.
            if (!CheckPresetValid(ref profile, presetsection)) return false;
            return true;
        }

        public virtual bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<Primitives.History.HistoryAction> historyActions)
        {
            // A profile without this section is not an error: nothing is loaded and true is
            // returned.
            if (!profile.GetSectionNames().Contains(presetsection)) return true;
            // The four visibility flags and Units are loaded into historyActions explicitly before
            // the base LoadSettingsToHistory call.
            ShowPaperSeriesIsoA.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ShowPaperSeriesIsoB.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ShowPaperSeriesAnsi.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ShowPaperSeriesArch.LoadSettingToHistory(profile, presetsection, ref historyActions);
            Units.LoadSettingToHistory(profile, presetsection, ref historyActions);
            LoadSettingsToHistory(ref profile, presetsection, ref historyActions);
            return true;
        }
    }
}
