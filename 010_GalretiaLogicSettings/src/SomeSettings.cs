/*
 * Keeps two groups of settings and a history command for one parameter change. SettingsOriginal
 * holds the input size, offset, oversize and size-method settings. Its units, allowed values,
 * defaults, preset loading and profile save/load all depend on the mode fixed in its setup at
 * construction. SettingsCustom holds assorted values whose history is switched off on every Reset.
 * Both groups are built the same way: create and register the properties, attach handlers, then
 * Reset, which sets defaults before resetting each value. genericParamSettingsCmd<T> stores a
 * parameter's value before and after a change so the change can be applied and reverted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AMS.Profile;

using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Galretia.Logic.Settings.Properties;

using Galretia.Logic.Features;

namespace Galretia.Logic.Settings
{
    namespace Group
    {
        #region Galretia.Logic.Settings.SettingsOriginal

        /// <summary>
        /// Every mode-dependent choice reads setup.Mode. That includes the unit system, which
        /// settings persist, the allowed size methods and the defaults. Changing the mode after
        /// construction would leave the earlier choices in place.
        /// </summary>
        public class SettingsOriginal : SettingsCollectionBase
        {
            #region Data-members

            /// <summary>
            /// This is a struct, so it holds a copy of the caller's setup. SetDefaults and
            /// LoadSettings read the scanner and file-reader interfaces from it.
            /// </summary>
            SettingsOriginalSetup setup;

            /// <summary>
            /// SetDefaults gives this a default of 0 and calls SetRange with 0.0, 10.0 and 1.0.
            /// </summary>
            public SettingRange<double>     OverSize;
            /// <summary>
            /// Width, Length and both offsets are created with the unit system that Units returns
            /// for the mode. In Scan mode these are scanner units.
            /// </summary>
            public SettingUnitReadonly      Width;
            public SettingUnitReadonly      Length;
            public SettingUnitReadonly      XOffset;
            public SettingUnitReadonly      YOffset;
            public SettingEnumReadonly<SizeMethodType>    SizeMethod;
            /// <summary>
            /// The allowed values are the fixed list of five built by UpdateValidAutoSizeMethods,
            /// and the default is always Software.
            /// </summary>
            public SettingEnum<AutoSizeMethodType>        AutoSizeMethod;
            public SettingSimple<bool> OffsetLoad;

            #endregion
            #region public enums and structures

            /// <summary>
            /// This is fixed per instance through SettingsOriginalSetup. Each switch in the class
            /// branches on it.
            /// </summary>
            public enum ModeType
            {
                Scan,
                ScanEdit,
                File
            }

            /// <summary>
            /// The struct is passed by value. The interface matching the mode must be set:
            /// ScannerInterface for Scan and FileReaderInterface for File.
            /// </summary>
            public struct SettingsOriginalSetup
            {
                public ModeType Mode
                {
                    get;
                    set;
                }
                public SettingsPreferences PreferenceSettings
                {
                    get;
                    set;
                }

                public ScannerPropertyInterface ScannerInterface
                {
                    get;
                    set;
                }
                public FileReaderPropertyInterface FileReaderInterface
                {
                    get;
                    set;
                }
                
            }

            #endregion

            #region Construction

            /// <summary>
            /// setup is stored before CreateProperties because Units reads setup.Mode.
            /// UpdateValidAutoSizeMethods runs before Reset so that UpdateAutoSizeMethodsDefault
            /// checks the value against a filled list. setup.PreferenceSettings must not be null
            /// because its Units event is subscribed here.
            /// </summary>
            public SettingsOriginal(string destination, SettingsOriginalSetup setup)
                : base(destination)
            {
                this.setup = setup;
                UseHistory = true;

                CreateProperties();

                AddPropertyEventHandlers();

                UpdateValidAutoSizeMethods();

                // When the preferred units change, AutoSizeMethod is re-checked without forcing a
                // reset. It is reset only if its value has left the valid list.
                setup.PreferenceSettings.Units.ParamChanged += delegate { UpdateAutoSizeMethodsDefault(false); };

                Reset();
            }

            #endregion

            /// <summary>
            /// Maps the mode to a unit system. An out-of-range mode gives null, and
            /// CreateProperties would pass that null to the unit settings.
            /// </summary>
            GalretiaUnits Units
            {
                get
                {
                    switch (setup.Mode)
                    {
                        case ModeType.Scan: return GalretiaUnits.Scan; 
                        case ModeType.ScanEdit: return GalretiaUnits.ScanEdit; 
                        case ModeType.File: return GalretiaUnits.File; 
                        default: return null; 
                    }
                }
            }

            /// <summary>
            /// Registers all eight settings with the base collection. Then it decides per mode
            /// which of them the base save and load skip.
            /// </summary>
            void CreateProperties()
            {
                AddToAllParams(OverSize = SettingRange<double>.CreateNew(PARAMETER_ID.ORIGINAL_OVERSIZE, PARAMETER_ID.ORIGINAL_OVERSIZE_IN_PRESET, true));
                AddToAllParams(Width = SettingUnitReadonly.CreateNew(PARAMETER_ID.ORIGINAL_WIDTH, PARAMETER_ID.ORIGINAL_WIDTH_IN_PRESET, true, Units));
                AddToAllParams(Length = SettingUnitReadonly.CreateNew(PARAMETER_ID.ORIGINAL_LENGHT, PARAMETER_ID.ORIGINAL_LENGHT_IN_PRESET, true, Units));
                AddToAllParams(XOffset = SettingUnitReadonly.CreateNew(PARAMETER_ID.ORIGINAL_XOFFSET, PARAMETER_ID.ORIGINAL_XOFFSET_IN_PRESET, true, Units));
                AddToAllParams(YOffset = SettingUnitReadonly.CreateNew(PARAMETER_ID.ORIGINAL_YOFFSET, PARAMETER_ID.ORIGINAL_YOFFSET_IN_PRESET, true, Units));
                AddToAllParams(SizeMethod = SettingEnumReadonly<SizeMethodType>.CreateNew(PARAMETER_ID.ORIGINAL_SIZEMETHOD, PARAMETER_ID.ORIGINAL_SIZEMETHOD_IN_PRESET, true));
                AddToAllParams(AutoSizeMethod = SettingEnum<AutoSizeMethodType>.CreateNew(PARAMETER_ID.ORIGINAL_AUTOSIZEMETHOD, PARAMETER_ID.ORIGINAL_SIZEMETHOD_IN_PRESET, true));
                AddToAllParams(OffsetLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.ORIGINAL_OFFSETLOAD, PARAMETER_ID.ORIGINAL_OFFSETLOAD_IN_PRESET, true));

                // This lists all eight settings. LoadPresetToHistory loads the whole list in
                // ScanEdit and File modes.
                ParamsWithNullArg = new ISettingPersistance[] { OverSize, Width, Length, XOffset, YOffset, SizeMethod, AutoSizeMethod, OffsetLoad };

                switch (setup.Mode)
                {
                    // In Scan mode only the offsets are kept out of save and load. Sizes, size
                    // methods, oversize and OffsetLoad persist.
                    case ModeType.Scan:
                        ParamsNotToSaveAndLoad = new ISettingPersistance[] { XOffset, YOffset };
                        break;
                    case ModeType.ScanEdit:
                    // In ScanEdit and File modes all eight are excluded. SaveSettings and
                    // LoadSettings also skip the base calls in these modes.
                    case ModeType.File:
                        ParamsNotToSaveAndLoad = ParamsWithNullArg;
                        break;
                    default:
                        break;
                }

            }
        
            /// <summary>
            /// SizeMethod starts at SizeIsMinimumSize and Scan replaces it with KeepOriginalSize. ScanEdit sets no
            /// size or offset defaults here. File takes its sizes from the file reader.
            /// </summary>
            public void SetDefaults()
            {
                OverSize.SetDefault(0D);
                OverSize.SetRange(0.0, 10.0, 1.0);
                SizeMethod.SetDefault(SizeMethodType.SizeIsMinimumSize);
                OffsetLoad.SetDefault(false);

                switch (setup.Mode)
                {
                    case ModeType.Scan:
                        XOffset.SetDefault(0);
                        YOffset.SetDefault(0);

                        // In Scan mode both size defaults come from the scanner's MaxWidth, so
                        // ScannerInterface must be set.
                        Length.SetDefault(setup.ScannerInterface.MaxWidth);
                        Width.SetDefault(setup.ScannerInterface.MaxWidth);

                        SizeMethod.SetDefault(SizeMethodType.KeepOriginalSize);

                        break;

                    case ModeType.File:
                        XOffset.SetDefault(0);
                        YOffset.SetDefault(0);

                        // In File mode the sizes come from the file reader, so FileReaderInterface
                        // must be set.
                        Length.SetDefault(setup.FileReaderInterface.Length);
                        Width.SetDefault(setup.FileReaderInterface.Width);

                        break;
                }

                // The valid list comes from UpdateValidSizeMethods. For example, in File mode only
                // SizeIsMinimumSize is allowed, so any other current value is reset to the default
                // SizeIsMinimumSize.
                if (!SizeMethod.ValidEnums.Contains(SizeMethod.Value))
                {
                    SizeMethod.Reset();
                }

                // This re-checks AutoSizeMethod without forcing it, so a valid current choice is
                // kept.
                UpdateAutoSizeMethodsDefault(false);

            }
            
            /// <summary>
            /// Makes the rectangle the new default and then resets the four values to it. Left goes
            /// to XOffset and Top to YOffset. In ScanEdit mode SetDefaults touches no size or
            /// offset defaults, so these values survive a later Reset. In Scan and File modes a
            /// later Reset replaces them.
            /// </summary>
            public void SetImportedSize(UnitRectangle size)
            {
                XOffset.SetDefault(size.Left);
                YOffset.SetDefault(size.Top);

                Width.SetDefault(size.Width);
                Length.SetDefault(size.Length);

                XOffset.Reset();
                YOffset.Reset();
                
                Width.Reset();
                Length.Reset();
            }

            /// <summary>
            /// Puts all eight settings back to their current defaults. Reset calls it after
            /// SetDefaults so the values take the defaults that were just set.
            /// </summary>
            void ResetParams()
            {
                SizeMethod.Reset();
                OverSize.Reset();
                Length.Reset();
                Width.Reset();
                XOffset.Reset();
                YOffset.Reset();
                AutoSizeMethod.Reset();
                OffsetLoad.Reset();
            }
        
            /// <summary>
            /// Scan allows every SizeMethodType value. ScanEdit and File allow only SizeIsMinimumSize. Reset
            /// calls this before SetDefaults so that the validity check sees the right list.
            /// </summary>
            public void UpdateValidSizeMethods()
            {
                // An out-of-range mode leaves this list empty.
                List<SizeMethodType> sizeMethods = new List<SizeMethodType>();

                switch (setup.Mode)
                {
                    case ModeType.Scan:
                        // Scan mode takes every declared enum value, so newly added SizeMethodType
                        // members become allowed automatically.
                        sizeMethods = Enum.GetValues(typeof(SizeMethodType)).Cast<SizeMethodType>().ToList();
                        break;

                    case ModeType.ScanEdit:
                    case ModeType.File:
                        sizeMethods.Add(SizeMethodType.SizeIsMinimumSize);
                        break;
                }

                SizeMethod.SetValidEnumsUnfiltered(sizeMethods);
            }

            /// <summary>
            /// The default is always Software. With forceReset set, the value is reset and listeners are
            /// notified even when it did not change.
            /// </summary>
            public void UpdateAutoSizeMethodsDefault(bool forceReset)
            {
                AutoSizeMethod.SetDefault(AutoSizeMethodType.Software);

                // The default Software is always in the list from UpdateValidAutoSizeMethods, so a
                // reset here always ends on an allowed value. For example, with forceReset false
                // and the value SnapToIsoA, nothing changes.
                if (forceReset || !AutoSizeMethod.ValidEnums.Contains(AutoSizeMethod.Value))
                {
                    AutoSizeMethod.Reset();
                    // Listeners are notified explicitly only on a forced reset, because the value
                    // may already equal Software.
                    if (forceReset)
                        AutoSizeMethod.ForceNotifyValueChanged();
                }
            }

            /// <summary>
            /// Builds two parallel lists in the same order, so descriptor i describes method i. The
            /// list does not depend on the mode, and the constructor calls this once.
            /// </summary>
            public void UpdateValidAutoSizeMethods()
            {
                List<AutoSizeMethodType> autosizeMethods = new List<AutoSizeMethodType>();
                autosizeMethods.Add(AutoSizeMethodType.SnapToAnsi);
                autosizeMethods.Add(AutoSizeMethodType.SnapToArch);
                autosizeMethods.Add(AutoSizeMethodType.SnapToIsoA);
                autosizeMethods.Add(AutoSizeMethodType.SnapToIsoB);
                autosizeMethods.Add(AutoSizeMethodType.Software);

                // A value with no case in the switch would add no descriptor, and the two lists
                // would then differ in length.
                List<string> autosizeDescriptors = new List<string>();

                foreach (var autosizemethod in autosizeMethods)
                {
                    switch (autosizemethod)
                    {
                        case AutoSizeMethodType.SnapToAnsi:
                            autosizeDescriptors.Add(Resource.AutoSizeMethod_SnapToAnsi);
                            break;
                        case AutoSizeMethodType.SnapToArch:
                            autosizeDescriptors.Add(Resource.AutoSizeMethod_SnapToArch);
                            break;
                        case AutoSizeMethodType.SnapToIsoA:
                            autosizeDescriptors.Add(Resource.AutoSizeMethod_SnapToIsoA);
                            break;
                        case AutoSizeMethodType.SnapToIsoB:
                            autosizeDescriptors.Add(Resource.AutoSizeMethod_SnapToIsoB);
                            break;
                        case AutoSizeMethodType.Software:
                            autosizeDescriptors.Add(Resource.AutoSizeMethod_Software);
                            break;
                    }
                }

                AutoSizeMethod.SetValidEnumsUnfiltered(autosizeMethods, autosizeDescriptors);
            }

            /// <summary>
            /// ResetParams must run last so that each value takes the defaults set by SetDefaults.
            /// </summary>
            public override void Reset()
            {
                UpdateValidSizeMethods();

                SetDefaults();

                ResetParams();
            }

            /// <summary>
            /// Always returns true. A missing preset section adds nothing to historyActions, so the
            /// current values stay. Oversize, the two size methods and OffsetLoad are loaded in
            /// every mode.
            /// </summary>
            public bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
            {
                if (!profile.GetSectionNames().Contains(presetsection))
                {
                    return true;        //if the preset doesn't exist we just show the defaults
                }
                OverSize.LoadSettingToHistory(profile, presetsection, ref historyActions);
                SizeMethod.LoadSettingToHistory(profile, presetsection, ref historyActions);
                AutoSizeMethod.LoadSettingToHistory(profile, presetsection, ref historyActions);
                OffsetLoad.LoadSettingToHistory(profile, presetsection, ref historyActions);

                switch (setup.Mode)
                {
                    // In ScanEdit and File modes the whole ParamsWithNullArg list is also loaded.
                    // This covers sizes and offsets and requests the four settings above a second
                    // time. Scan mode never takes sizes or offsets from a preset.
                    case ModeType.ScanEdit:
                    case ModeType.File:
                        foreach (var setting in ParamsWithNullArg)
                        {
                            setting.LoadSettingToHistory(profile, presetsection, ref historyActions);
                        }

                        break;

                    default:
                        break;
                }
                return true;
            }
            /// <summary>
            /// Returns false only when CheckPresetValid fails. Otherwise it sets InputSize once any
            /// listed setting loads as non-null.
            /// </summary>
            public bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetSection, ref PresetGroups presetGroups)
            {

                if (!CheckPresetValid(ref profile, presetSection))
                {
                    return false;
                }

                // The else-if chain stops at the first setting found, so later settings are not
                // loaded once one matches. InputSize is only ever set to true here, never cleared.
                if (SizeMethod.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }
                else if (OverSize.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }
                else if (Length.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }
                else if (Width.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }
                else if (XOffset.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }
                else if (AutoSizeMethod.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }
                else if (OffsetLoad.LoadSetting(profile, presetSection) != null)
                {
                    presetGroups.InputSize = true;
                }

                return true;
            }

            /// <summary>
            /// Only Scan mode writes to the profile. ScanEdit and File modes save nothing for this
            /// group.
            /// </summary>
            public override void SaveSettings(IProfile profile)
            {
                switch (setup.Mode)
                {
                    case ModeType.Scan:
                        base.SaveSettings(profile);
                        break;
                }
            }

            /// <summary>
            /// Reads from the profile only in Scan mode. The correction of oversized Width or
            /// Length and the zeroing of XOffset run in every mode.
            /// </summary>
            public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
            {
                switch (setup.Mode)
                {
                    case ModeType.Scan:
                        {
                            base.LoadSettings(profile, bNotify);
                        }
                        break;
                }

                // maxSize is the replacement for an oversized width. It is the scanner's MaxWidth
                // in Scan mode and 10 otherwise.
                double maxSize;

                switch (setup.Mode)
                {
                    case ModeType.Scan:
                        maxSize = setup.ScannerInterface.MaxWidth;
                        break;
                    default:
                        //unknown form factor - use A4
                        maxSize = 10;
                        break;
                }

                // The limit is 10000 inches converted to the current unit. For example, if the
                // current unit were millimetres the limit would be 254000.
                var loadMax = Units.ConvertToCurrent(10000, unitType.Inch);
                if (Width.Value > loadMax)
                {
                    // The flag is saved and history switched off while ValueInternal is written,
                    // then the previous flag is restored.
                    bool bUseHistory = Width.UseHistory;
                    Width.UseHistory = false;
                    Width.ValueInternal = maxSize;
                    Width.UseHistory = bUseHistory;
                }

                if (Length.Value > loadMax)
                {
                    bool bUseHistory = Length.UseHistory;
                    Length.UseHistory = false;
                    // 1.4142 is about √2, the ISO A-series length-to-width ratio. For example,
                    // outside Scan mode an oversized Length becomes 14.142.
                    Length.ValueInternal = 1.4142 * maxSize;
                    Length.UseHistory = bUseHistory;
                }

                // XOffset is set to 0 on every load, with history switched off in the same way.
                // YOffset is left as loaded.
                bool bSaveHistory = XOffset.UseHistory;
                XOffset.UseHistory = false;
                XOffset.ValueInternal = 0;
                XOffset.UseHistory = bSaveHistory;
            }

        }
        #endregion
        #region Galretia.Logic.Settings.SettingsCustom

        /// <summary>
        /// Stored under the "CUSTOM" destination. Six of its nine settings share the
        /// CUSTOM_TOUCH_IMAGE_IN_PRESET preset ID.
        /// </summary>
        public class SettingsCustom : SettingsCollectionBase
        {
        public SettingSimple<bool>      ManualSize;                     //used to reset manual size adjustments
        public SettingSimple<int>      CurrentTypePreset;
        public SettingSimple<bool>      BatchModeEnabled;
        public SettingSimple<int>      ResolutionBackupScan;
        public SettingSimple<int>      ResolutionBackupCopy;
        public SettingSimple<string>    DestinationSettingsID;

        public SettingSimple<string>    CurrentPreset;

        public SettingSimple<bool>      MemoryResidentTwain;

            /// <summary>
            /// Kept in scan units through GalretiaUnits.Scan, with a default of 0.0.
            /// </summary>
            public SettingUnit       CurrentMediaWidth;


            #region Construction

            /// <summary>
            /// Properties must exist before the handlers are attached and before Reset sets their
            /// defaults.
            /// </summary>
            public SettingsCustom()    
            :   base("CUSTOM")
            {
                CreateProperties();

                AddPropertyEventHandlers();

                Reset();
            }
            #endregion
         

            #region Generated Methods

            void CreateProperties()
            {
                AddToAllParams(ManualSize           = SettingSimple<bool>.CreateNew(PARAMETER_ID.CUSTOM_MANUAL_SIZE, PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));

                AddToAllParams(CurrentTypePreset    = SettingSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_CURRENT_TYPE_PRESET, PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));

                AddToAllParams(ResolutionBackupScan = SettingSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_RESOLUTION_BACKUP_SCAN, PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
                AddToAllParams(BatchModeEnabled     = SettingSimple<bool>.CreateNew(PARAMETER_ID.CUSTOM_ACCEPT_BEFORE_PRINT, PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
                AddToAllParams(ResolutionBackupCopy = SettingSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_RESOLUTION_BACKUP_COPY, PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
                AddToAllParams(DestinationSettingsID= SettingSimple<string>.CreateNew(PARAMETER_ID.CUSTOM_DESTINATION_SETTINGS_ID, PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
                            
                AddToAllParams(CurrentPreset        = SettingSimple<string>.CreateNew(PARAMETER_ID.CUSTOM_CURRENT_PRESET, PARAMETER_ID.CUSTOM_CURRENT_PRESET_IN_PRESET, false));

                AddToAllParams(MemoryResidentTwain  = SettingSimple<bool>.CreateNew(PARAMETER_ID.CUSTOM_MEMORY_RESIDENT_TWAIN, PARAMETER_ID.CUSTOM_MEMORY_RESIDENT_TWAIN_IN_PRESET, false));

                AddToAllParams(CurrentMediaWidth      = SettingUnit.CreateNew(PARAMETER_ID.CUSTOM_CURRENT_MEDIA_WIDTH, PARAMETER_ID.CUSTOM_CURRENT_MEDIA_WIDTH_IN_PRESET, false, GalretiaUnits.Scan));


                ParamsWithNullArg = new ISettingPersistance[] { ManualSize, CurrentTypePreset, BatchModeEnabled, ResolutionBackupScan, ResolutionBackupCopy, DestinationSettingsID, CurrentPreset, 
                MemoryResidentTwain, CurrentMediaWidth };

            }
            /// <summary>
            /// Adds nothing to the base handlers.
            /// </summary>
            protected override void AddPropertyEventHandlers()
            {
                base.AddPropertyEventHandlers();
            }

            /// <summary>
            /// ResolutionBackupCopy defaults to 100. All other defaults are zero, false or an empty
            /// string. History is switched off for all nine settings each time Reset runs this.
            /// </summary>
            void SetDefaults()
            {
                ManualSize.SetDefault(false);
                CurrentTypePreset.SetDefault(0);
                BatchModeEnabled.SetDefault(false);
                ResolutionBackupScan.SetDefault(0);
                ResolutionBackupCopy.SetDefault(100);
                DestinationSettingsID.SetDefault("");

                CurrentPreset.SetDefault("");

                MemoryResidentTwain.SetDefault(false);

                CurrentMediaWidth.SetDefault(0.0);


                ManualSize.UseHistory = false;
                CurrentTypePreset.UseHistory = false;
                BatchModeEnabled.UseHistory = false;
                ResolutionBackupScan.UseHistory = false;
                ResolutionBackupCopy.UseHistory = false;
                DestinationSettingsID.UseHistory = false;
                CurrentPreset.UseHistory = false;
                MemoryResidentTwain.UseHistory = false;
                CurrentMediaWidth.UseHistory = false;
            }

            void ResetParams()
            {
                ManualSize.Reset();

                CurrentTypePreset.Reset();

                BatchModeEnabled.Reset();

                ResolutionBackupScan.Reset();
                ResolutionBackupCopy.Reset();
                DestinationSettingsID.Reset();

                CurrentPreset.Reset();
                MemoryResidentTwain.Reset();

                CurrentMediaWidth.Reset();
            }

            #endregion


            /// <summary>
            /// Unlike SettingsOriginal, there is no valid-value list to refresh before the defaults
            /// are set.
            /// </summary>
            public override void Reset()
            {
                SetDefaults();

                ResetParams();
            }

            /// <summary>
            /// Always returns true. When the section exists, the base LoadSettingsToHistory adds
            /// the loading of this group's settings to historyActions.
            /// </summary>
            internal virtual bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
            {
                if (!profile.GetSectionNames().Contains(presetsection))
                {
                    return true;        //if the preset doesn't exist we just show the defaults
                }

                LoadSettingsToHistory(ref profile, presetsection, ref historyActions);

                return true;
            }
        }
        #endregion
    }

    namespace Item
    {
        #region Galretia.Logic.Settings.SettingEventArgs
        /// <summary>
        /// Carries the ID of the changed parameter and whether the change was forced.
        /// </summary>
        public class SettingEventArgs : EventArgs
        {
            public SettingEventArgs(PARAMETER_ID paramId, bool bForced)
            {
                this.paramId = paramId;
                this.bForced = bForced;
            }

            public PARAMETER_ID                                 paramId { get; private set; }

            public bool                                         bForced { get; private set; }
        }
        #endregion

        #region Generics

        #region public class genericParamSettingsCmd<t>  : HistoryAction 

        /// <summary>
        /// Restores one parameter value on redo and on undo. The base ID is the parameter ID cast
        /// to int.
        /// </summary>
        public class genericParamSettingsCmd<T>  : HistoryAction
        {
            #region Member data

            T                                                   m_before;
            T                                                   m_after;

            /// <summary>
            /// The parameter that DoCmd and UndoCmd write to.
            /// </summary>
            readonly CTParameter<T>                             m_refVar;

            #endregion

            public genericParamSettingsCmd(T newValue, CTParameter<T> varRef)
            :   base((int)varRef.ID)
            {
                m_after = newValue;
                // The previous value is read when the command is built, so the command must be
                // created before the parameter changes. If it is built afterwards, the before and
                // after values match and UndoCmd has no visible effect.
                m_before = varRef.Get();
                this.m_refVar = varRef;
                // When no history type is given, it defaults to NULL.
                HistoryType = HISTORY_TYPE.NULL;
            }
            public genericParamSettingsCmd(T newValue, CTParameter<T> varRef, HISTORY_TYPE type)
                :   base((int)varRef.ID)
            {
                m_after = newValue;
                m_before = varRef.Get();
                this.m_refVar = varRef;
                HistoryType = type;
            }
            /// <summary>
            /// Returns the new value, boxed.
            /// </summary>
            public override object                              ValueObject()
            {
                return m_after;
            }
            /// <summary>
            /// Returns whatever Set reports for writing the new value.
            /// </summary>
            public override bool                                DoCmd()
            {
                return m_refVar.Set(this.m_after, true);
            }
            /// <summary>
            /// Writes the captured previous value back and ignores Set's result.
            /// </summary>
            public override void                                UndoCmd()
            {
                this.m_refVar.Set(this.m_before, true);
            }
            /// <summary>
            /// Describes the command by its parameter's text.
            /// </summary>
            public override string                              ToString()
            {
                return this.m_refVar.ToString();
            }
        }

        #endregion

        #endregion
    }
}
