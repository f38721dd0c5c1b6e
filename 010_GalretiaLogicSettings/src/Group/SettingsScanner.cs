/*
 * Holds the scanner-specific scan settings. It builds one setting object per scanner parameter and
 * keeps their valid values, ranges and defaults in step with what the scanner property interface
 * reports, then saves them per scanner. Changing the scanner goes through a history action that
 * does the following in order: it saves the current scanner's settings to an XML file named after
 * that scanner, switches the device, resets to the new device's defaults and loads the new
 * scanner's file. Change handlers on the scan mode, resolution method and resolution push the mode
 * into the scanner specs, rebuild the resolution specs and keep the shared scan unit DPI equal to
 * the resolution. Presets and settings are written to profile sections, and the indexed color map
 * goes to a separate XML file beside the preset or settings file. Boolean flags stop re-entry
 * while handlers raise further change events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Threading;
using DalneRio;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using AMS.Profile;
using Galretia.Logic.Settings.Preset;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Galretia.Logic.Settings.Properties;
using Galretia.Logic.Features;
using Galretia.Errors;

namespace Galretia.Logic.Settings.Group
{
	/// <summary>
	///  Settings groups
	///  scanner specific
	///  gui visible
	/// </summary>
	public class SettingsScanner : SettingsAdjustBase
	{
        #region Constant Setting Parameters

        /// <summary>
        /// Fixed default values for advanced parameters. CreateProperties gives every connection's
        /// scan speed limit the negative default here. SetOffsetDefaults uses Top, Side and Botttom
        /// for the top, left and bottom media offsets.
        /// </summary>
        public static class AddvanceDefaul_Val
        {
            public const Int32 Top = 0;
            public const Int32 Side = 0;
            public const Int32 Botttom = 0;
            /// <summary>
            /// LoadSettings resets the current connection's limit whenever its loaded value is
            /// below zero. That makes this negative value act as "unset" until SetScanSpeedDefaults
            /// supplies a device default for that connection.
            /// </summary>
            public const double scan_limit_speed = -1;
            public const double XOffset = 0;
            public const double YOffset = 0;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Suffix appended to a preset file path to name the companion XML file holding that
        /// preset's indexed color map. DoCreatePreset writes or deletes the file,
        /// DeleteCustomPreset removes it, and LoadPresetToHistory and
        /// CheckColorAndPalettePresetGroup read it.
        /// </summary>
        private const string _sIndexColorPresetEnding = ".IndexColors.xml";
        /// <summary>
        /// Suffix appended to the per-scanner settings file path for the indexed color map saved
        /// with the regular settings, as opposed to a preset. SaveSettings writes it on every save,
        /// and LoadSettings reads it when present.
        /// </summary>
        private const string _sIndexColorSettingsEnding = ".ScanIndexColors.xml";
        /// <summary>
        /// ForceNTSCColorSpace writes this value into the spec's ColorSpace. For devices other than
        /// CIS, SetImageAdjustDefaults then picks gamma 1.0 and white point 214 instead of 2.2 and
        /// 232.
        /// </summary>
        private const int _nColorSpaceYUV422 = 3; // ScannerPropertyInterface.ColorSpace: 0 G, 1 RGB, 2 ARGB; 3 forced NTSC (YUV422)

        /// <summary>
        /// Directory holding one XML settings file per scanner. Each file is named from the scanner
        /// name with its connection part stripped and trimmed.
        /// </summary>
        private readonly string settingsPath;
        /// <summary>
        /// Capabilities and current state of the selected scanner. Every valid enum list, range and
        /// device default in this class is read from it, so ResetSpecs must run on it before Reset
        /// rereads those values for a new scanner.
        /// </summary>
        private ScannerPropertyInterface _scannerSpecs;

        /// <summary>
        /// Re-entry guard for ChangeScanMode. That method resets and force-notifies other
        /// parameters, and their handlers could raise another scan mode change.
        /// </summary>
        private bool _bInChangeScanmode;
        /// <summary>
        /// Set true for the whole of UpdateScanners, including any scanner switch it triggers. It
        /// is cleared again on both of that method's return paths.
        /// </summary>
        public bool UpdatingScannerList;
        /// <summary>
        /// Stops OnScannerChanged from raising the scanner change again while one is already being
        /// fired, for example when a listener touches the scanner parameter.
        /// </summary>
        private bool inOnScannerChanged;
        /// <summary>
        /// Guard that keeps ForceNotifyParams from running again inside a handler of one of the
        /// notifications it forces.
        /// </summary>
        private bool _bInForceNotify;

        /// <summary>
        /// Its valid values come from the spec's AvailableScanners list. ChangeScanner and
        /// UpdateScanners are the paths here that switch it.
        /// </summary>
        public SettingEnumReadonly<string> Scanner;
        public SettingEnum<ResolutionMethodType> ResolutionMethod;
        public SettingRange<int> Resolution;

        public SettingEnum<EjectMethodType> EjectMethod;
        public SettingSimple<bool> SoftLoad;
        public SettingSimple<bool> FastLoad;
        public SettingSimple<bool> ALE;
        public SettingSimple<bool> EHA;
        public SettingSimple<bool> HighQuality;
        public SettingSimple<bool> AutoPaperLoad;
        public SettingRange<double> AutoPaperLoadDelay;
        public SettingRange<double> VerticalAdjustmentFactor;
        public SettingRange<double> HorizontalAdjustmentFactor;
        public SettingUnitRange TopOffset;
        public SettingUnitRange LeftOffset;
        public SettingUnitRange BottomOffset;
        /// <summary>
        /// One speed limit per connection type, all saved and loaded. Only the entry for the
        /// scanner's current connection receives a device default and range.
        /// </summary>
        public Dictionary<ConnectionType, SettingRange<double>> ScanSpeedLimits;
        /// <summary>
        /// Seven stitch correction settings. SetStitchDefaults pairs them by index with the entries
        /// of the spec's StitchCorrections list.
        /// </summary>
        public SettingRange<int>[] StitchCorrections;
        public SettingSimple<bool> StitchThin;
        public SettingSimple<bool> StitchThick;
        public SettingEnum<OptimizeMethodType> Enable16BitFromScannerToSws;
        public SettingSimple<LightSourceType> LightSource;

        #endregion

        #region Events

        /// <summary>
        /// Callback signature for errors raised by this group: a readable message plus a numeric
        /// error code.
        /// </summary>
        public delegate void ErrorHandler(string message, UInt32 hresultErrcode);

        public event ErrorHandler OnError;

        /// <summary>
        /// Raises OnError only when a handler is attached, so an error with no subscriber is
        /// dropped. ChangeScannerHelper calls this when the new scanner's settings file cannot be
        /// read.
        /// </summary>
        internal void FireError(string message, UInt32 hresultErrcode)
        {
            if (OnError != null)
                OnError(message, hresultErrcode);
        }

        #endregion


        #region Constructor & Basic and private Functions
        /// <summary>
        /// Scanner settings group ctor.
		/// Creates the setting properties.
        /// </summary>
        public SettingsScanner(ScannerPropertyInterface scannerSpecs, DetectionResults detection, string settingsPath)
            : base("GENERAL", scannerSpecs, detection)
        {
            // The order here matters. The spec field must be set before the properties and
            // handlers are built. Handlers must exist before UpdateScanners, so that a scanner
            // switch it triggers raises notifications. The final Reset(false) derives valid
            // values, defaults and ranges from the spec while leaving offsets and stitch
            // corrections untouched.
            _scannerSpecs = scannerSpecs;
            this.settingsPath = settingsPath;

            // Turns on the base group's history use; ChangeScanner records scanner switches
            // through the history manager so they can be undone.
            UseHistory = true;

            CreateProperties();
            AddPropertyEventHandlers();

            // False skips asking the device to refresh its list; only AvailableScanners is read.
            // If the current value is not listed, the first listed scanner is selected.
            UpdateScanners(false);

            Reset(false);
        }

        /// <summary>
        /// Creates the setting properties.
        /// </summary>
        private void CreateProperties()
        {
            /*------------------------------Scanner attributes------------------------------*/
            AddToAllParams(Scanner = SettingEnumReadonly<string>.CreateNew(PARAMETER_ID.SCAN_SCANNER, PARAMETER_ID.SCAN_SCANNER_IN_PRESET, false));
            // Each setting is created with its own parameter id and a second id naming the preset
            // group it is stored under. Several settings share one such id, for example the three
            // unsharp settings all use SCAN_UNSHARP_IN_PRESET.
            AddToAllParams(ScanMode = SettingEnum<ScanModeType>.CreateNew(PARAMETER_ID.SCAN_MODE, PARAMETER_ID.SCAN_MODE_IN_PRESET, true));
            AddToAllParams(ResolutionMethod = SettingEnum<ResolutionMethodType>.CreateNew(PARAMETER_ID.SCAN_RESOLUTIONMETHOD, PARAMETER_ID.SCAN_RESOLUTION_IN_PRESET, true));
            AddToAllParams(Resolution = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_RESOLUTION, PARAMETER_ID.SCAN_RESOLUTION_IN_PRESET, true));
            AddToAllParams(Gamma = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_GAMMA, PARAMETER_ID.SCAN_GAMMA_IN_PRESET, true));
            AddToAllParams(UnsharpIntensity=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_UNSHARP_INTENSITY, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
            AddToAllParams(UnsharpRadius=SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_UNSHARP_RADIUS, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
            AddToAllParams(UnsharpThreshold=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_UNSHARP_THRESHOLD,PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
            AddToAllParams(Smoothen=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BLUR,PARAMETER_ID.SCAN_BLUR_IN_PRESET, true));
            AddToAllParams(Despeckle=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_DESPECLE,PARAMETER_ID.SCAN_DESPECLE_IN_PRESET, true));
            AddToAllParams(Holefilling=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_HOLEFILLING,PARAMETER_ID.SCAN_HOLEFILLING_IN_PRESET, true));
            AddToAllParams(BwThreshold=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_THRESHOLD,PARAMETER_ID.SCAN_THRESHOLD_IN_PRESET, true));
            AddToAllParams(BwAdaptiveLevel=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_LEVEL,PARAMETER_ID.SCAN_LEVEL_IN_PRESET, true));
            AddToAllParams(BwAdaptiveLevel2012 = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_LEVEL2012, PARAMETER_ID.SCAN_LEVEL2012_IN_PRESET, true));
            AddToAllParams(BWAMethod = SettingEnum<BwaMethodType>.CreateNew(PARAMETER_ID.SCAN_BWAMETHOD, PARAMETER_ID.SCAN_BWAMETHOD_IN_PRESET, false));
            AddToAllParams(WhitePoint=SettingRangeReadonly<int>.CreateNew(PARAMETER_ID.SCAN_WHITEPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(BlackPoint=SettingRangeReadonly<int>.CreateNew(PARAMETER_ID.SCAN_BLACKPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(AutoWhitePoint=SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_WHITEPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(AutoBlackPoint=SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_BLACKPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(Saturation=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_SATURATION,PARAMETER_ID.SCAN_SATURATION_IN_PRESET, true));
            AddToAllParams(BalanceR=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BALANCER, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
            AddToAllParams(BalanceG=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BALANCEG, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
            AddToAllParams(BalanceB=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BALANCEB,PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
            AddToAllParams(Brightness=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BRIGHTNESS, PARAMETER_ID.SCAN_BRIGHTNESS_IN_PRESET, true));
            AddToAllParams(Contrast=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_CONTRAST, PARAMETER_ID.SCAN_CONTRAST_IN_PRESET, true));
            AddToAllParams(Invert = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_INVERT, PARAMETER_ID.SCAN_INVERT_IN_PRESET, false));
            AddToAllParams(Mirror=SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_MIRROR,PARAMETER_ID.SCAN_MIRROR_IN_PRESET,false));
            AddToAllParams(EnhanceGray=SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_ENHANCE_GRAY, PARAMETER_ID.SCAN_ENHANCE_GRAY_IN_PRESET, true));
            AddToAllParams(EnhanceWhite=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_ENHANCE_WHITE, PARAMETER_ID.SCAN_ENHANCE_WHITE_IN_PRESET, true));
            AddToAllParams(EnhanceBlack=SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_ENHANCE_BLACK, PARAMETER_ID.SCAN_ENHANCE_BLACK_IN_PRESET, true));
            AddToAllParams(AutoEnhanceWhite = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE, PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE_IN_PRESET, false));
            AddToAllParams(AutoEnhanceBlack = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK, PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK_IN_PRESET, false));
            AddToAllParams(AutoAlign=SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTOALIGN,PARAMETER_ID.SCAN_AUTOALIGN_IN_PRESET, true));
            AddToAllParams(Align=SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_ALIGN,PARAMETER_ID.SCAN_ALIGN_IN_PRESET,false));
            AddToAllParams(FixedRotation=SettingEnum<double>.CreateNew(PARAMETER_ID.SCAN_FIXED_ROTATION,PARAMETER_ID.SCAN_FIXED_ROTATION_IN_PRESET, true));
            AddToAllParams(FillColor=SettingSimple<int>.CreateNew(PARAMETER_ID.SCAN_FILLCOLOR,PARAMETER_ID.SCAN_FILLCOLOR_IN_PRESET,false));
            AddToAllParams(IndexedColorMap=SettingSimple<IndexedColorMap>.CreateNew(PARAMETER_ID.SCAN_INDEXCOLOR_MAP,PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET,false));
            AddToAllParams(IndexedColorShowInViewer=SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_INDEXCOLOR_SHOW_IN_VIEWER,PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET,false));
            AddToAllParams(AutoIndexedColor = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_INDEXCOLOR, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(AutoIndexedWantedNumberOfColor = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
  
            
            /*------------------------------Advanced Scanner Parameters------------------------------*/
            AddToAllParams(EjectMethod = SettingEnum<EjectMethodType>.CreateNew(PARAMETER_ID.SCAN_EJECTMETHOD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(SoftLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_SOFTLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(FastLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_FASTLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true)); 
            AddToAllParams(ALE = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_ALE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(EHA = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_EHA, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(HighQuality = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_HIGHQUALITY, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(AutoPaperLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_AUTOPAPERLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(AutoPaperLoadDelay = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_AUTOLOADDELAY, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            // SetStitchDefaults writes into this array by the spec's list positions, from index 0
            // upward.
            StitchCorrections = new SettingRange<int>[7];
            AddToAllParams(StitchCorrections[0] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGAB, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[1] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGBC, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[2] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGCD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[3] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGDE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[4] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGEF, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[5] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGFG, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[6] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGGH, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(VerticalAdjustmentFactor = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(HorizontalAdjustmentFactor = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_HORIZONTALADJUSTMENTFACTOR, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(TopOffset = SettingUnitRange.CreateNew(PARAMETER_ID.SCAN_TOPOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));
            AddToAllParams(LeftOffset = SettingUnitRange.CreateNew(PARAMETER_ID.SCAN_LEFTOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));
            AddToAllParams(BottomOffset = SettingUnitRange.CreateNew(PARAMETER_ID.SCAN_BOTTOMOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));
            // Keyed by connection type so that SetScanSpeedDefaults and LoadSettings can address
            // just the entry for the active connection.
            ScanSpeedLimits = new Dictionary<ConnectionType, SettingRange<double>>();
            AddToAllParams(ScanSpeedLimits[ConnectionType.Usb] = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_SCANSPEEDLIMITUSB, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(ScanSpeedLimits[ConnectionType.Firewire] = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_SCANSPEEDLIMITFIREWIRE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(ScanSpeedLimits[ConnectionType.Ethernet] = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_SCANSPEEDLIMITETHERNET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            // All three limits start with the negative default before any device value is known.
            // SetScanSpeedDefaults later overrides only the current connection's entry.
            foreach (SettingRange<double> speedLimit in ScanSpeedLimits.Values)
                speedLimit.SetDefault(AddvanceDefaul_Val.scan_limit_speed);
            AddToAllParams(StitchThin = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_STITCHTHIN, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchThick = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_STITCHTHICK, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(Enable16BitFromScannerToSws = SettingEnum<OptimizeMethodType>.CreateNew(PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(LightSource = SettingSimple<LightSourceType>.CreateNew(PARAMETER_ID.SCAN_LIGHT_SOURCE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));

            /*------------------------------ISettingPersistance Lists------------------------------*/
            ParamsWithNullArg = new ISettingPersistance[] {
                    Smoothen, UnsharpIntensity, UnsharpRadius, UnsharpThreshold, Gamma, Holefilling, Despeckle,
                    BwThreshold, BwAdaptiveLevel, BwAdaptiveLevel2012, BWAMethod, WhitePoint, BlackPoint, AutoWhitePoint, AutoBlackPoint, Saturation, BalanceR, BalanceG, BalanceB, Brightness, Contrast, EnhanceGray, EnhanceWhite,
                    EnhanceBlack, AutoEnhanceWhite, AutoEnhanceBlack, AutoAlign, Align, FixedRotation, FillColor, Invert, Mirror, IndexedColorShowInViewer, AutoIndexedColor, AutoIndexedWantedNumberOfColor,
                    EjectMethod, SoftLoad, FastLoad, ALE, EHA, HighQuality,AutoPaperLoad, AutoPaperLoadDelay, StitchCorrections[0], StitchCorrections[1], StitchCorrections[2],
                    StitchCorrections[3], StitchCorrections[4], StitchCorrections[5], StitchCorrections[6], VerticalAdjustmentFactor, HorizontalAdjustmentFactor, TopOffset, LeftOffset, BottomOffset,
                    ScanSpeedLimits[ConnectionType.Usb], ScanSpeedLimits[ConnectionType.Firewire], ScanSpeedLimits[ConnectionType.Ethernet],
                    StitchThin, StitchThick, Enable16BitFromScannerToSws,LightSource
            };
            // ParamsWithNullArg, assigned above, is the list LoadPresetToHistory walks after its
            // own four settings. Scanner, ScanMode, ResolutionMethod, Resolution and
            // IndexedColorMap are not in it: this class handles them explicitly, the map through
            // its separate XML file. The list of parameters excluded from save and load is empty.
            ParamsNotToSaveAndLoad = new ISettingPersistance[] { };
        }

        /// <summary>
        /// Applies a new scan mode. The spec learns the mode before its ValidResolutionMethods is
        /// read. A resolution method no longer valid for that mode is reset to its default;
        /// otherwise the resolution specs are rebuilt directly. Afterwards the DPI is updated and
        /// listeners are force-notified.
        /// </summary>
        private void ChangeScanMode(bool bForced)
        {
            // Drops nested calls caused by the notifications below.
            if (_bInChangeScanmode)
                return;

            _bInChangeScanmode = true;

            _scannerSpecs.CurrentScanMode = ScanMode.Value;
            if (!_scannerSpecs.ValidResolutionMethods.Contains(ResolutionMethod.Value))
                ResolutionMethod.Reset();
            else
                UpdateResolutionSpecs();

            // Listeners hear of the mode change only after the resolution method and specs have
            // been brought in line with it.
            FireParamChanged(PARAMETER_ID.SCAN_MODE, false);

            // Scan unit conversions take the resolution as it stands after any range change above.
            GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
            // Forced notifications push the method, resolution and color map to listeners even
            // when their values did not change.
            ResolutionMethod.ForceNotifyValueChanged();
            Resolution.ForceNotifyValueChanged();
            IndexedColorMap.ForceNotifyValueChanged();
            
            _bInChangeScanmode = false;
        }

        /// <summary>
        /// Switches the spec's color space to the YUV422 value and recomputes the defaults. No
        /// Reset call follows here, so current values are left as they are.
        /// </summary>
        public void ForceNTSCColorSpace()
        {
            _scannerSpecs.ColorSpace = _nColorSpaceYUV422;
            SetDefaults();
        }

        /// <summary>
        /// Refreshes the scanner list. With rescan set, it first asks the device layer to refresh.
        /// If that property is not supported, it returns false without touching the list. If the
        /// current scanner is no longer listed, the first listed one is chosen through the undoable
        /// ChangeScanner. If no scanner is left, the value is cleared.
        /// </summary>
        public bool UpdateScanners(bool rescan)
        {
            UpdatingScannerList = true;

            if (rescan)
            {
                if (_scannerSpecs.IsSupported("galretiaScannerProp_propRefreshScannerList"))
                    _scannerSpecs.SetValue("galretiaScannerProp_propRefreshScannerList", true, false);
                else
                {
                    UpdatingScannerList = false;
                    return false;
                }
            }

            // The valid scanners are replaced with whatever the spec lists now, before the current
            // value is checked against them.
            Scanner.SetValidEnumsUnfiltered(_scannerSpecs.AvailableScanners);

            if (!Scanner.ValidEnums.Contains(Scanner.Value))
            {
                if (Scanner.ValidEnums.Count <= 0)
                {
                    // Written directly: there is no scanner to switch to, so no history action,
                    // settings save or settings load takes place.
                    Scanner.ValueInternal = "";
                }
                else
                {
                    // Example: the stored value is A, but the list now holds only B and C. B is
                    // selected, and ChangeScannerHelper first saves A's settings under A's file
                    // name.
                    ChangeScanner(Scanner.ValidEnums[0]);
                }
            }

            UpdatingScannerList = false;
            return true;
        }


        /// <summary>
        /// Refreshes the valid scanner list on every read. Returns true whenever the current value
        /// is anything other than the literal "Demo Scanner". Reading this property never changes
        /// the selected scanner.
        /// </summary>
        public Boolean ScannerFound
        {
            get
            {
                Scanner.SetValidEnumsUnfiltered(_scannerSpecs.AvailableScanners);
                if ((Scanner != null) && (Scanner.Value != "Demo Scanner"))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Raises the scanner change for listeners, with the guard dropping any nested call.
        /// </summary>
        private void OnScannerChanged()
        {
            if (inOnScannerChanged)
                return;
            inOnScannerChanged = true;

            FireParamChanged(PARAMETER_ID.SCAN_SCANNER, false);
            
            inOnScannerChanged = false;
        }

        /// <summary>
        /// Picking the scanner that is already selected only re-notifies listeners and records no
        /// history. Otherwise the switch is wrapped in a history action. Its do and undo steps both
        /// run ChangeScannerHelper, with the new and old names captured when the action is built,
        /// so undo restores the old scanner and reloads its saved settings.
        /// </summary>
        public void ChangeScanner(string newScanner)
        {
            string oldScanner = Scanner.Value;

            if (oldScanner == newScanner)
            {
                Scanner.ForceNotifyValueChanged();
                return;
            }

            CallbackBasedHistoryAction historyAction = new CallbackBasedHistoryAction(514);

            historyAction.DoCmdHandler += delegate() { return ChangeScannerHelper(newScanner); };
            historyAction.UndoCmdHandler += delegate() { return ChangeScannerHelper(oldScanner); };

            // Runs the do step at once as well as recording the action for undo.
            HistoryActionManager.Instance.AddAndExecuteCmd(historyAction);
        }

        /// <summary>
        /// Switches the scanner in this order: save the outgoing scanner's settings while it is
        /// still selected; select the new scanner on the device and reset the specs; Reset(false)
        /// so valid values, defaults and ranges follow the new device; set the name; load that
        /// scanner's file. It returns true in every case, and a failed load is reported through
        /// OnError instead.
        /// </summary>
        private bool ChangeScannerHelper(string scanner)
        {
            if (!string.IsNullOrEmpty(Scanner.Value))
            {
                // Saving must happen first, because the file name comes from the Scanner value,
                // which still names the outgoing scanner at this point.
                SettingsCurrentScannerSave();
               
                // Flash parameters are pushed only when the device's own current scanner matches
                // the Scanner setting. A failed push is logged and the switch continues.
                var previousScanner = (string)_scannerSpecs.GetValue("galretiaScannerProp_propScanner");
                if (previousScanner.Equals(Scanner.Value))
                {
                    if (!_scannerSpecs.UpdateChangedFlashParameters())
                    {
                        Log.WriteLine(Log.Level.Error, "UpdateChangedFlashParameters");
                    }
                }
            }
            // The spec must point at the new scanner and be reset before Reset(false) reads its
            // ranges and defaults.
            _scannerSpecs.SetValue("galretiaScannerProp_propScanner", scanner, false);
            _scannerSpecs.ResetSpecs();
            Reset(false);
            // Set after the reset, so CurrentScannerWithoutConnection names the new scanner's file
            // during the load below.
            Scanner.ValueInternal = scanner;
            bool result=SettingsCurrentScannerLoad(true);
            if (result == false)
            {
                GalretiaResult errResult = GalretiaLogicErrors.CreateGalretiaResult(GalretiaLogicErrors.GalretiaLogicErrorValue.CouldNotReadSettingsFile);
                FireError(Resource.ErrorReadingScannerSetttingsFile, errResult.Code);
            }

            return true;
        }
        #endregion


        #region Update Functions
        /// <summary>
        /// Reloads the spec's resolution data for the selected method. It then rebuilds both the
        /// list of valid methods and the resolution range from that data.
        /// </summary>
        private void UpdateResolutionSpecs()
        {
            _scannerSpecs.ResetResolutionSpecs(ResolutionMethod.Value);
            UpdateResolutionMethodRange();
            UpdateResolutionRange();
        }

        private void UpdateResolutionMethodRange()
        {
            ResolutionMethod.SetValidEnumsUnfiltered(_scannerSpecs.ValidResolutionMethods);
        }

        private void UpdateResolutionRange()
        {
            // The range uses the X axis minimum and maximum with a step of 1.
            Resolution.SetRange(_scannerSpecs.ResolutionMinX, _scannerSpecs.ResolutionMaxX, 1);
        }

        /// <summary>
        /// Registers this group's follow-up handlers before the base ones. The resolution and
        /// method handlers keep GalretiaUnits.Scan.CurrentDpi equal to Resolution; the three offset
        /// settings were created with that same unit object.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            Scanner.ParamChanged += delegate(object sender, SettingEventArgs args) { OnScannerChanged(); };
            ScanMode.ParamChanged += delegate(object sender, SettingEventArgs args) { ChangeScanMode(args.bForced); };
            IndexedColorMap.ParamChanged += delegate(object sender, SettingEventArgs args) { FireParamChanged(args.paramId, args.bForced); };
            // The specs are rebuilt before the DPI copy, so the DPI is read from Resolution after
            // its range has been refreshed for the new method.
            ResolutionMethod.ParamChanged += delegate(object sender, SettingEventArgs args)
            {
                UpdateResolutionSpecs();
                GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
                FireParamChanged(args.paramId, args.bForced);
            };
            Resolution.ParamChanged += delegate(object sender, SettingEventArgs args)
            {
                GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
                FireParamChanged(args.paramId, args.bForced);
            };

            base.AddPropertyEventHandlers();
        }
        #endregion


        #region Validate, Check, CreatePreset and Load Preset
        /// <summary>
        /// Returns the scanner name cut before its first "(", keeping any trailing space, which
        /// callers remove with Trim. Example: "Model A (USB)" becomes "Model A ". A "(" at index 0
        /// is not treated as a cut point, and an empty value yields null.
        /// </summary>
        public String CurrentScannerWithoutConnection
        {
            get
            {
                if (String.IsNullOrEmpty(Scanner.Value)) return null;

                int pos = Scanner.Value.IndexOf("(", StringComparison.OrdinalIgnoreCase);
                if (pos > 0)
                {
                    return Scanner.Value.Substring(0, pos);
                }
                else
                {
                    return Scanner.Value;
                }
            }
        }
        /// <summary>
        /// AvailableScanners and AvailableScannerHandles are parallel lists matched by index.
        /// Example: scanners [A, B] with handles [7, 9] and value B gives 9; a value not listed
        /// gives 0.
        /// </summary>
        public Int32 CurrentScannerHandle
        {
            get
            {
                int index = _scannerSpecs.AvailableScanners.IndexOf(Scanner.Value);
                if (index < 0) return 0;

                return _scannerSpecs.AvailableScannerHandles[index];
            }
            set
            {
                // Setting the handle already in use does nothing. An unknown handle is only logged
                // and leaves the scanner unchanged.
                if (CurrentScannerHandle == value) return;

                int index = _scannerSpecs.AvailableScannerHandles.IndexOf(value);
                if (index >= 0)
                {
                    ChangeScanner(_scannerSpecs.AvailableScanners[index]);
                }
                else
                {
                    Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid scanner handle ({0})", value));
                }
            }
        }
        
        /// <summary>
        /// Writes the four settings this class handles itself if their preset flags are set, then
        /// lets the base group write the rest. When the color map is not part of the preset, any
        /// existing companion map file is deleted; otherwise LoadPresetToHistory, which loads the
        /// file whenever it exists, would apply a stale map. Returns true in every case.
        /// </summary>
        public Boolean DoCreatePreset(ref IProfile profile, String sectionname, String presetfile)
        {
            Scanner.SaveSettingIfInPreset(profile, sectionname);
            ScanMode.SaveSettingIfInPreset(profile, sectionname);
            ResolutionMethod.SaveSettingIfInPreset(profile, sectionname);
            Resolution.SaveSettingIfInPreset(profile, sectionname);

            base.DoCreatePreset(ref profile, sectionname);
            
            string fullfilename = presetfile+_sIndexColorPresetEnding;
            if (IndexedColorMap.InPreset)
            {
                XmlProfileGalretiaIndexedColor.Save(fullfilename, IndexedColorMap.Value);                
            }
            else
            {
               if( File.Exists(fullfilename))
                   File.Delete(fullfilename);
            }


            return true;
        }

        /// <summary>
        /// Removes only the companion color map file for a preset; the preset profile itself is not
        /// touched here.
        /// </summary>
        public static void DeleteCustomPreset(String presetfile)
        {
            string filenameIndexColourCustomPreset = presetfile + _sIndexColorPresetEnding;
            if (File.Exists(filenameIndexColourCustomPreset))
                File.Delete(filenameIndexColourCustomPreset);
        }

        /// <summary>
        /// A missing section counts as success and adds nothing. The scanner, mode, method and
        /// resolution actions are appended first, then every entry of ParamsWithNullArg. The
        /// companion map is added whenever its file exists; IndexedColorMap's preset flag is not
        /// checked.
        /// </summary>
        public Boolean LoadPresetToHistory(ref IReadOnlyProfile profile, String presetsection, ref List<HistoryAction> historyActions, String presetfile)
        {
            IEnumerable<string> sectionNames = profile.GetSectionNames();
            if (!sectionNames.Contains(presetsection))
            {
                return true;
            }
            Scanner.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ScanMode.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ResolutionMethod.LoadSettingToHistory(profile, presetsection, ref historyActions);
            Resolution.LoadSettingToHistory(profile, presetsection, ref historyActions);

            foreach (ISettingPersistance setting in ParamsWithNullArg)
                setting.LoadSettingToHistory(profile, presetsection, ref historyActions);


            string fullfilename = presetfile + _sIndexColorPresetEnding;
            if (File.Exists(fullfilename))
            {
                XmlProfileGalretiaIndexedColor customProfile = new XmlProfileGalretiaIndexedColor(fullfilename);

                IndexedColorMap.AddValueToHistory(customProfile.IndexedColorMap, ref historyActions);               
            }     

            return true;
        }

        /// <summary>
        /// Marks which preset groups the section contains. It returns false only when
        /// CheckPresetValid rejects the stored scan mode. The helpers only ever set flags to true,
        /// so flags the caller already set stay set.
        /// </summary>
        public bool CheckPresetGroups(ref IReadOnlyProfile profile, String presetsection, ref PresetGroups presetGroupes, String presetfile)
        {
            if (!CheckPresetValid(ref profile, presetsection))
                return false;

            // Any stored scan mode, whatever its value, marks the image type group.
            object valueObject = ScanMode.LoadSetting(profile, presetsection);
            if (valueObject != null)
                presetGroupes.ImageType = true;

            presetGroupes = CheckResolutionPresetGroup(profile, presetsection, presetGroupes);

            presetGroupes = CheckSharpenBlurPresetGroup(profile, presetsection, presetGroupes);

            presetGroupes = CheckLevelsAndThresholdingPresetGroup(profile, presetsection, presetGroupes);

            presetGroupes = CheckRotationAndMirrorPresetGroup(profile, presetsection, presetGroupes);

            presetGroupes = CheckColorAndPalettePresetGroup(profile, presetsection, presetGroupes, presetfile);

            presetGroupes = CheckAdvancedPresetGroup(profile, presetsection, presetGroupes);

            // FastLoad marks its own separate flag in addition to the Option group checked below.
            if (FastLoad.LoadSetting(profile, presetsection) != null)
                presetGroupes.FastLoad = true;

            return true;
        }

        /// <summary>
        /// A non-null LoadSetting result counts as the setting being stored in the section. The
        /// chain stops at the first match, and the stitch and speed loops run only when nothing in
        /// the chain matched.
        /// </summary>
        private PresetGroups CheckAdvancedPresetGroup(IReadOnlyProfile profile, String presetsection, PresetGroups groups)
        {
            if (ALE.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (EHA.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (HighQuality.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (TopOffset.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (LeftOffset.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (BottomOffset.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (VerticalAdjustmentFactor.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (HorizontalAdjustmentFactor.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (SoftLoad.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (AutoPaperLoad.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (AutoPaperLoadDelay.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (StitchThin.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (StitchThick.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (FastLoad.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (EjectMethod.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (Enable16BitFromScannerToSws.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (LightSource.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            // Stitch corrections are checked only when none of the single settings above was
            // found.
            if (!groups.Option)
            {
                foreach (var stitchCorrection in StitchCorrections)
                {
                    if (stitchCorrection.LoadSetting(profile, presetsection) != null)
                    {
                        groups.Option = true;
                        break;
                    }
                }
            }
            // Speed limits for every connection type are checked, not just the current one.
            if (!groups.Option)
            {
                foreach (var scanSpeedLimit in ScanSpeedLimits.Values)
                {
                    if (scanSpeedLimit.LoadSetting(profile, presetsection) != null)
                    {
                        groups.Option = true;
                        break;
                    }
                }
            }

            return groups;
        }

        /// <summary>
        /// Saturation, balances, automatic index color and gray enhancement are checked first. Only
        /// when none is stored is the companion map file read, and it counts only if it yields a
        /// non-null map.
        /// </summary>
        private PresetGroups CheckColorAndPalettePresetGroup(IReadOnlyProfile profile, String presetsection, PresetGroups groups,String presetfile)
        {
            if (Saturation.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (BalanceR.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (BalanceG.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (BalanceB.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (AutoIndexedColor.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (EnhanceGray.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;           
            else
            {
                String pathIndexColor = presetfile + _sIndexColorPresetEnding;
                if (System.IO.File.Exists(pathIndexColor))
                {
                     XmlProfileGalretiaIndexedColor indexedcolorprofile = new XmlProfileGalretiaIndexedColor(pathIndexColor);
                     if(indexedcolorprofile.IndexedColorMap!=null)
                        groups.ColorAndPalette = true;           
                }

            }
            return groups;
        }

        /// <summary>
        /// Sets the rotation and mirror flag if any of alignment, fixed rotation, fill color or
        /// mirror is stored.
        /// </summary>
        private PresetGroups CheckRotationAndMirrorPresetGroup(IReadOnlyProfile profile, String presetsection, PresetGroups groups)
        {
            if (AutoAlign.LoadSetting(profile, presetsection) != null)
            {
                groups.RotationAndMirror = true;
            }
            else if (Align.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (FixedRotation.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (FillColor.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (Mirror.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            
            return groups;
        }

        /// <summary>
        /// Sets the levels and thresholding flag on the first stored setting among gamma, cleanup,
        /// enhance, threshold, white and black point, brightness, contrast, invert and adaptive
        /// level.
        /// </summary>
        private PresetGroups CheckLevelsAndThresholdingPresetGroup(IReadOnlyProfile profile, String presetsection, PresetGroups groups)
        {
            if (Gamma.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (Holefilling.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Despeckle.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (EnhanceWhite.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (EnhanceBlack.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoEnhanceWhite.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoEnhanceBlack.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BwThreshold.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (WhitePoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BlackPoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoWhitePoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoBlackPoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Brightness.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Contrast.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Invert.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BwAdaptiveLevel.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BwAdaptiveLevel2012.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BWAMethod.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;

            return groups;
        }

        /// <summary>
        /// Sets the sharpen and blur flag if smoothing or any of the three unsharp values is
        /// stored.
        /// </summary>
        private PresetGroups CheckSharpenBlurPresetGroup(IReadOnlyProfile profile, String presetsection, PresetGroups groups)
        {
            if (Smoothen.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;
            else if (UnsharpRadius.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;
            else if (UnsharpIntensity.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;
            else if (UnsharpThreshold.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;

            return groups;
        }

        /// <summary>
        /// Sets the resolution flag if either the resolution or its method is stored.
        /// </summary>
        private PresetGroups CheckResolutionPresetGroup(IReadOnlyProfile profile, String presetsection, PresetGroups groups)
        {
            if (Resolution.LoadSetting(profile, presetsection) != null)
                groups.Resolution = true;
            else if (ResolutionMethod.LoadSetting(profile, presetsection) != null)
                groups.Resolution = true;

            return groups;
        }

        /// <summary>
        /// A missing section counts as valid. An exception while reading the stored mode, or a null
        /// spec, makes the preset invalid. Example: the section holds GRAYTONE but the device lists
        /// only COLOR24BIT, so the result is false.
        /// </summary>
        public override bool CheckPresetValid(ref IReadOnlyProfile profile, string presetsection)
        {
            IEnumerable<string> sectionNames = profile.GetSectionNames();
            if (!sectionNames.Contains(presetsection))
            {
                return true;
            }


            // A missing or unreadable scan mode maps to COLOR24BIT. The preset is then valid only
            // when the device lists COLOR24BIT among its modes.
            ScanModeType scanmode = ScanModeType.COLOR24BIT;
            try
            {
                object valueObject, outObject;
                // The out argument carries the typed mode; the returned object only signals
                // whether a value was stored.
                valueObject = ScanMode.LoadSetting(profile, presetsection, out outObject);
                if ((valueObject == null))
                {
                    scanmode = ScanModeType.COLOR24BIT;
                }
                else
                {
                    scanmode = (ScanModeType)outObject;
                }
            }
            catch
            {
                return false;
            }

            if (_scannerSpecs == null) return false;

            if (!_scannerSpecs.ScanModes.Contains(scanmode)) return false;

            return true;
        }
        #endregion


        #region Reset and Default Functions
        /// <summary>
        /// Reapplies ranges after the parameters have been reset: the base image adjust ranges
        /// first, then the resolution range from the spec.
        /// </summary>
        private void SetRanges()
        {
            SetImageAdjustRanges();
            UpdateResolutionRange();


        }

        private void SetDefaults()
        {
            // A device that reports COLOR24BIT as a mode defaults to it. Every other device
            // defaults to GRAYTONE.
            if (_scannerSpecs != null && _scannerSpecs.ScanModes.Contains(ScanModeType.COLOR24BIT))
            {
                ScanMode.SetDefault(ScanModeType.COLOR24BIT);
            }
            else
            {
                ScanMode.SetDefault(ScanModeType.GRAYTONE);
            }

            // The remaining defaults are mostly taken from the spec's capability data; the eject
            // method and the 16-bit option below use fixed defaults.
            SetResolutionDefaults();
            SetImageAdjustDefaults();
            SetQualityDefaults();
            SetPaperLoadDefaults();
            SetOffsetDefaults();
            SetScanSpeedDefaults();
            SetStitchDefaults();

            EjectMethod.SetDefault(EjectMethodType.EJECTBACK);
            Enable16BitFromScannerToSws.SetDefault(OptimizeMethodType.SPEED);
        }

        /// <summary>
        /// ALE, EHA and high quality take device defaults. The vertical factor gets a default and
        /// range only when supported. The horizontal factor always gets the device default but a
        /// range only when supported. The light source is fixed at Dual.
        /// </summary>
        private void SetQualityDefaults()
        {
            ALE.SetDefault(_scannerSpecs.ALE.Default);
            EHA.SetDefault(_scannerSpecs.EHA.Default);
            HighQuality.SetDefault(_scannerSpecs.HQ.Default);


            if (_scannerSpecs.VerticalAdjustmentFactor.Supported)
            {
                VerticalAdjustmentFactor.SetDefault(_scannerSpecs.VerticalAdjustmentFactor.Default);
                VerticalAdjustmentFactor.SetRange(_scannerSpecs.VerticalAdjustmentFactor.Range);
            }

            HorizontalAdjustmentFactor.SetDefault(_scannerSpecs.HorizontalAdjustmentFactor.Default);
            if (_scannerSpecs != null && _scannerSpecs.HorizontalAdjustmentFactor.Supported)
            {
                HorizontalAdjustmentFactor.SetRange(_scannerSpecs.HorizontalAdjustmentFactor.Range);
            }
            LightSource.SetDefault(LightSourceType.Dual);
        }

        /// <summary>
        /// The resolution default is capped at 300. Example: a device maximum of 600 gives 300, a
        /// maximum of 200 gives 200, and with no spec the default is 100.
        /// </summary>
        private void SetResolutionDefaults()
        {
            ResolutionMethod.SetDefault(ResolutionMethodType.NORMAL);

            if (_scannerSpecs != null)
            {
                if (_scannerSpecs.ResolutionMaxX > 300)
                    Resolution.SetDefault(300);
                else
                    Resolution.SetDefault(_scannerSpecs.ResolutionMaxX);
            }
            else
            {
                Resolution.SetDefault(100);
            }
        }

        /// <summary>
        /// Soft load, fast load and auto paper load take device defaults. The load delay gets a
        /// default and range only when the device supports it.
        /// </summary>
        private void SetPaperLoadDefaults()
        {
            SoftLoad.SetDefault(_scannerSpecs.SoftLoad.Default);
            FastLoad.SetDefault(_scannerSpecs.FastLoad.Default);
            AutoPaperLoad.SetDefault(_scannerSpecs.AutoPaperLoad.Default);
            if (_scannerSpecs.AutoPaperLoadDelay.Supported)
            {
                AutoPaperLoadDelay.SetDefault(_scannerSpecs.AutoPaperLoadDelay.Default);
                AutoPaperLoadDelay.SetRange(_scannerSpecs.AutoPaperLoadDelay.Range);
            }
        }

        /// <summary>
        /// All three media offsets default to 0. Their ranges are set in raw units from the spec's
        /// minimum, maximum and increment for each edge.
        /// </summary>
        private void SetOffsetDefaults()
        {
            TopOffset.SetDefault(AddvanceDefaul_Val.Top);
            if (_scannerSpecs != null)
                TopOffset.SetRawRange(_scannerSpecs.TopMediaOffsetRange.Min, _scannerSpecs.TopMediaOffsetRange.Max, _scannerSpecs.TopMediaOffsetRange.Inc);

            LeftOffset.SetDefault(AddvanceDefaul_Val.Side);
            if (_scannerSpecs != null)
                LeftOffset.SetRawRange(_scannerSpecs.LeftMediaOffsetRange.Min, _scannerSpecs.LeftMediaOffsetRange.Max, _scannerSpecs.LeftMediaOffsetRange.Inc);

            BottomOffset.SetDefault(AddvanceDefaul_Val.Botttom);
            if (_scannerSpecs != null)
                BottomOffset.SetRawRange(_scannerSpecs.BottomMediaOffsetRange.Min, _scannerSpecs.BottomMediaOffsetRange.Max, _scannerSpecs.BottomMediaOffsetRange.Inc);
        }

        /// <summary>
        /// Only the current connection's entry gets a device default and range. When that
        /// connection type is not a key here, every limit keeps the negative default.
        /// </summary>
        private void SetScanSpeedDefaults()
        {
            
            if (!ScanSpeedLimits.ContainsKey(_scannerSpecs.Connection)) return;

            if (_scannerSpecs != null)
            {
                ScanSpeedLimits[_scannerSpecs.Connection].SetDefault(_scannerSpecs.ScanSpeedLimitAbs.Default);
                ScanSpeedLimits[_scannerSpecs.Connection].SetRange(_scannerSpecs.ScanSpeedLimitAbs.Range);
            }
            else
            {
                ScanSpeedLimits[_scannerSpecs.Connection].SetDefault(AddvanceDefaul_Val.scan_limit_speed);
            }
        }

        /// <summary>
        /// Spec entries are matched to this group's array by index. An unsupported entry keeps
        /// whatever default and range it had before. Thin and thick stitching always take device
        /// defaults.
        /// </summary>
        private void SetStitchDefaults()
        {
            for (int i = 0; i < _scannerSpecs.StitchCorrections.Count; i++)
            {
                if (_scannerSpecs.StitchCorrections[i].Supported)
                {
                    StitchCorrections[i].SetDefault(_scannerSpecs.StitchCorrections[i].Default);
                    StitchCorrections[i].SetRange(_scannerSpecs.StitchCorrections[i].Range);
                }
            }
            StitchThin.SetDefault(_scannerSpecs.StitchThin.Default);
            StitchThick.SetDefault(_scannerSpecs.StitchThick.Default);
        }

        /// <summary>
        /// CIS devices get one fixed set and return early, so the color space rules below do not
        /// apply to them. Other devices depend on the color space. Example: YUV422 gives gamma 1.0
        /// and white point 214, anything else gives 2.2 and 232. Unsharp intensity is 3 here versus
        /// 0 for CIS.
        /// </summary>
        protected override void SetImageAdjustDefaults()
        {
            base.SetImageAdjustDefaults();

            if (_scannerSpecs != null && _scannerSpecs.CameraTechnology == CameraTechnologyType.CIS)
            {
                Gamma.SetDefault(1.8);
                WhitePoint.SetDefault(200);
                BlackPoint.SetDefault(0);

                UnsharpRadius.SetDefault(1);
                UnsharpIntensity.SetDefault(0);
                UnsharpThreshold.SetDefault(0);
                return;
            }

            if (_scannerSpecs.ColorSpace == _nColorSpaceYUV422)
                Gamma.SetDefault(1.0);
            else
                Gamma.SetDefault(2.2);

            if (_scannerSpecs.ColorSpace == _nColorSpaceYUV422)
                WhitePoint.SetDefault(214);
            else
                WhitePoint.SetDefault(232);
            BlackPoint.SetDefault(0);

            UnsharpRadius.SetDefault(1);
            UnsharpIntensity.SetDefault(3);
            UnsharpThreshold.SetDefault(0);
        }

        private void ResetParameters(bool userReset)
        {
            // The scanner is reset only when it has no valid list yet, so a chosen scanner
            // survives a parameter reset.
            if (Scanner.ValidEnums == null)
                Scanner.Reset();

            ScanMode.Reset();
            ResolutionMethod.Reset();
            Resolution.Reset();
			

            ResetImageAdjustParameters();
            ResetAdvancedScannerParameters(userReset);
        }

        /// <summary>
        /// userReset gates the media offsets and stitch corrections; stitch corrections
        /// additionally require a software scanner. Reset(false), used during scanner switches and
        /// loads, therefore keeps them, while every other advanced setting is always reset.
        /// </summary>
        private void ResetAdvancedScannerParameters(bool userReset)
        {
            SoftLoad.Reset();
            FastLoad.Reset();
            ALE.Reset();
            EHA.Reset();
            HighQuality.Reset();
            AutoPaperLoad.Reset();
            AutoPaperLoadDelay.Reset();
            if (userReset && _scannerSpecs.IsSoftwareScanner)
                foreach (var item in StitchCorrections)
                    item.Reset();
            VerticalAdjustmentFactor.Reset();
            HorizontalAdjustmentFactor.Reset();
            if (userReset)
            {
                TopOffset.Reset();
                LeftOffset.Reset();
                BottomOffset.Reset();
            }
            EjectMethod.Reset();
            foreach (var item in ScanSpeedLimits.Values)
                item.Reset();
            StitchThin.Reset();
            StitchThick.Reset();
            Enable16BitFromScannerToSws.Reset();
            LightSource.Reset();
        }
        #endregion

        #region Additional Members
        /// <summary>
        /// Force-notifies the five settings handled here, then the base group's settings. The flag
        /// blocks re-entry from handlers of those notifications.
        /// </summary>
        public override void ForceNotifyParams()
        {
            if( _bInForceNotify)
                return;

            _bInForceNotify=true;

            Scanner.ForceNotifyValueChanged();
            ScanMode.ForceNotifyValueChanged();
            ResolutionMethod.ForceNotifyValueChanged();
            Resolution.ForceNotifyValueChanged();
            IndexedColorMap.ForceNotifyValueChanged();

            base.ForceNotifyParams();

            _bInForceNotify=false;

        }

        /// <summary>
        /// The public reset counts as a user reset, so media offsets, and stitch corrections on
        /// software scanners, are reset too.
        /// </summary>
        public override void Reset()
        {
            Reset(true);
        }

        /// <summary>
        /// Order matters. Valid enum lists are rebuilt first so defaults and resets fit the device.
        /// Defaults are set before the reset so parameters return to the new defaults. Ranges are
        /// reapplied last.
        /// </summary>
        public void Reset(bool userReset)
        {
            UpdateScanModeValidEnums();
            UpdateResolutionMethodRange();
            UpdateEjectMethodValidEnums();
            UpdateOptimizeForValidEnums();

            SetDefaults();
			
            ResetParameters(userReset);
            SetRanges();
        }

        private void UpdateEjectMethodValidEnums()
        {
            // Called with no list, unlike the scan mode, which takes the spec's modes.
            EjectMethod.SetValidEnumsUnfiltered();
        }

        private void UpdateOptimizeForValidEnums() 
        {
          Enable16BitFromScannerToSws.SetValidEnumsUnfiltered();
        }

        /// <summary>
        /// Valid scan modes come from the spec when one exists; otherwise the parameterless
        /// overload is used.
        /// </summary>
        private void UpdateScanModeValidEnums()
        {
            if (_scannerSpecs != null)
            {
                ScanMode.SetValidEnumsUnfiltered(_scannerSpecs.ScanModes);
            }
            else
            {
                ScanMode.SetValidEnumsUnfiltered();
            }
        }

        /// <summary>
        /// Loads in dependency order: the scan mode, then the spec's current mode, then the
        /// method's valid list, then the method, then the resolution range, then the resolution.
        /// Each value is loaded after the valid set it must fit has been rebuilt. The base settings
        /// follow, then the speed limit check, the companion map and the derived values.
        /// </summary>
        public void LoadSettings(IReadOnlyProfile profile, bool bNotify, string presetfile)
        {
            ScanMode.LoadSetting(profile, SectionSettings, bNotify);
            _scannerSpecs.CurrentScanMode = ScanMode.Value;

            UpdateResolutionMethodRange();
            ResolutionMethod.LoadSetting(profile, SectionSettings, bNotify);

            UpdateResolutionRange();
            Resolution.LoadSetting(profile, SectionSettings, bNotify);

            base.LoadSettings(profile, bNotify);

            if (ScanSpeedLimits.ContainsKey(_scannerSpecs.Connection) && ScanSpeedLimits[_scannerSpecs.Connection].Value < 0)
                ScanSpeedLimits[_scannerSpecs.Connection].Reset();


            // presetfile here is the settings file path, so the map file is that full path
            // followed by the settings suffix.
            String pathIndexColor = presetfile + _sIndexColorSettingsEnding;
            if (System.IO.File.Exists(pathIndexColor))
            {                
                XmlProfileGalretiaIndexedColor indexedcolorprofile = new XmlProfileGalretiaIndexedColor(pathIndexColor);                 
                IndexedColorMap.Value = indexedcolorprofile.IndexedColorMap;        
            }

		    // Stores the threshold as if not inverted. Example: with Invert on and BwThreshold
		    // 100, the stored value is 255 - 100 = 155; with Invert off it is 100.
		    bwThresholdUncorrected = !Invert.Value ? BwThreshold.Value : 255 - BwThreshold.Value;
			GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
        }

        public void SaveSettings(IProfile profile, string presetfile)
        {
            // Writes the four settings handled here, then the base settings, then the color map
            // file. The map file is written on every save, unlike presets, which write it only
            // when the map is part of the preset.
            ScanMode.SaveSetting(profile, SectionSettings);
            ResolutionMethod.SaveSetting(profile, SectionSettings);
            Resolution.SaveSetting(profile, SectionSettings);            

            base.SaveSettings(profile);

            String pathIndexColor = presetfile + _sIndexColorSettingsEnding;
            XmlProfileGalretiaIndexedColor.Save(pathIndexColor,IndexedColorMap.Value);
        }

        /// <summary>
        /// Loads settings from file according to current scanner selection.
        /// Sets default values if there are no saved settings for current 
        /// scanner selection.
        /// </summary>
        /// <param name="bNotify">Flag indicating whether or not to notify 
        /// subscribers* of parameter changes.</param>
        public bool SettingsCurrentScannerLoad(bool bNotify)
        {
            // Returns false when the settings directory is missing, when no scanner name is set,
            // or when the file fails to load. A missing file is not an error: the group resets to
            // defaults and returns true. The thread culture is switched to en-US while reading so
            // numbers parse the same way under any user locale, and it is restored in finally.
            using (LogRegion l = new LogRegion())
            {
                if (!Directory.Exists(settingsPath))
                {
                    Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Directory does not exist {0}.", settingsPath));
                    return false;
                }
               
                if (String.IsNullOrEmpty(CurrentScannerWithoutConnection))
                {
                    return false;
                }

                // Example: scanner "Model A (USB)" maps to "Model A.xml" in the settings
                // directory.
                string fname = Path.Combine(settingsPath, CurrentScannerWithoutConnection.Trim() + ".xml");

                if (!File.Exists(fname))
                {
                    Reset(false);
                    if (bNotify)
                        ForceNotifyParams();
                    return true;
                }

                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
                    IReadOnlyProfile profile = new Xml(fname);
                    Xml xmlProfile = profile as Xml;
                    xmlProfile.GetSectionNames();
                    using (xmlProfile.Buffer(true))
                    {
                        LoadSettings(profile, bNotify,fname);
                    }
                }
                catch
                {
                    // On any failure the settings file and its color map file are deleted, then
                    // defaults are restored, so the next load starts from defaults instead of
                    // failing on the same file again.
                    File.Delete(fname);

                    //////Special handling for index color
                    String pathIndexColor = fname + _sIndexColorSettingsEnding;
                    if (File.Exists(pathIndexColor))
                    {
                        File.Delete(pathIndexColor);
                    }

                    Reset(false);
                    if (bNotify)
                        ForceNotifyParams();
                    return false;
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
                return true;
            }
        }

        /// <summary>
        /// Saves the settings for the current scanner.
        /// </summary>
        public void SettingsCurrentScannerSave()
        {
            // Returns without writing when the directory is missing, which is logged, or when no
            // scanner is selected. The file name follows the same rule as loading, and the thread
            // culture is switched to en-US for the write and restored in finally.
            using (LogRegion l = new LogRegion())
            {
                if (!Directory.Exists(settingsPath))
                {
                    Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Directory does not exist {0}.", settingsPath));

                    return;
                }

                if (String.IsNullOrEmpty(CurrentScannerWithoutConnection))
                    return;

                CultureInfo culture = Thread.CurrentThread.CurrentCulture;

                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");

                    string fname = Path.Combine(settingsPath, CurrentScannerWithoutConnection.Trim() + ".xml");
                    IProfile profile = new Xml(fname);
                    using (((Xml)profile).Buffer(true))
                    {
                        SaveSettings(profile,fname);
                    }
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
        #endregion
    }
}
