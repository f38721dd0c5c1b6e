/*
 * Holds the adjustment settings for an opened input file: the scan mode, plus image parameters
 * such as gamma, sharpening, thresholds, colour balance, rotation and an indexed colour map. The
 * constructor builds every setting, attaches change handlers and runs Reset. Reset narrows the
 * allowed scan modes to what the file's native mode permits, then sets defaults, resets values and
 * applies ranges. A scan mode change writes the new mode into the shared file reader object,
 * recomputes ranges and re-notifies all parameters, with flags guarding against re-entry. Presets
 * go through a profile section, while the colour map lives in a separate XML file next to the
 * preset file.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using Galretia.Logic.Features;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Galretia.Errors;

namespace Galretia.Logic.Settings.Group
{
    /// <summary>
    /// settings for FILE-ADJUST section
    /// </summary>
    public class SettingsFileAdjust : SettingsAdjustBase
    {
        /// <summary>
        /// Suffix appended to a preset file path to name the companion file that holds the indexed
        /// colour map. For example, preset path "Scan" gives "Scan.IndexColors.xml".
        /// </summary>
        private const string _sIndexColorPresetEnding = ".IndexColors.xml";
        /// <summary>
        /// Shared reader object. Its NativeScanMode and CanColor decide which scan modes are
        /// offered and accepted, and ChangeScanMode writes CurrentScanMode back into it.
        /// </summary>
        private FileReaderPropertyInterface _inputFileSpecs;

        /// <summary>
        /// Set while ChangeScanMode runs, so that a ScanMode change raised during its notifications
        /// returns at once instead of starting the mode change again.
        /// </summary>
        private bool _bInChangeScanMode;
        /// <summary>
        /// Set while ForceNotifyParams runs. ChangeScanMode calls ForceNotifyParams, and any
        /// notification that comes back into it returns immediately.
        /// </summary>
        private bool _bInForceNotify;

        /// <summary>
        /// The "FILE-" prefix and the reader are passed to the base group, which owns the shared
        /// image-adjust parameters.
        /// </summary>
        public SettingsFileAdjust(FileReaderPropertyInterface inputFileSpecs, DetectionResults detection):base("FILE-",inputFileSpecs,detection)
        {
            UseHistory = true;

            _inputFileSpecs = inputFileSpecs;

            // Order matters here. The settings must exist before handlers attach to ScanMode and
            // IndexedColorMap, and before Reset reads and resets them.
            CreateProperties();
            AddPropertyEventHandlers();
            // Reset reads _inputFileSpecs.NativeScanMode, so it needs the field assigned above.
            Reset();
        }

        /// <summary>
        /// Each setting gets a value id and an in-preset id and is registered with AddToAllParams.
        /// Several settings share one in-preset id: the three unsharp values, the white/black
        /// points with their auto flags, the three balance channels, and the four indexed colour
        /// settings.
        /// </summary>
        private void CreateProperties()
        {
            // create properties
            AddToAllParams(ScanMode = SettingEnum<ScanModeType>.CreateNew(PARAMETER_ID.FILE_MODE, PARAMETER_ID.FILE_MODE_IN_PRESET, true));
            AddToAllParams(Gamma = SettingRange<double>.CreateNew(PARAMETER_ID.FILE_GAMMA, PARAMETER_ID.FILE_GAMMA_IN_PRESET, true));
            AddToAllParams(UnsharpIntensity = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_UNSHARP_INTENSITY, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));
            AddToAllParams(UnsharpRadius = SettingRange<double>.CreateNew(PARAMETER_ID.FILE_UNSHARP_RADIUS, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));
            AddToAllParams(UnsharpThreshold = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_UNSHARP_THRESHOLD, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));
            AddToAllParams(Smoothen = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_BLUR, PARAMETER_ID.FILE_BLUR_IN_PRESET, true));
            AddToAllParams(Despeckle = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_DESPECLE, PARAMETER_ID.FILE_DESPECLE_IN_PRESET, true));
            AddToAllParams(Holefilling = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_HOLEFILLING, PARAMETER_ID.FILE_HOLEFILLING_IN_PRESET, true));
            AddToAllParams(BwThreshold = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_THRESHOLD, PARAMETER_ID.FILE_THRESHOLD_IN_PRESET, true));
            AddToAllParams(BwAdaptiveLevel = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_LEVEL, PARAMETER_ID.FILE_LEVEL_IN_PRESET, true));
            AddToAllParams(BwAdaptiveLevel2012 = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_LEVEL2012, PARAMETER_ID.FILE_LEVEL2012_IN_PRESET, true));
            AddToAllParams(BWAMethod = SettingEnum<BwaMethodType>.CreateNew(PARAMETER_ID.FILE_BWAMETHOD, PARAMETER_ID.FILE_BWAMETHOD_IN_PRESET, false));
            AddToAllParams(WhitePoint = SettingRangeReadonly<int>.CreateNew(PARAMETER_ID.FILE_WHITEPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            AddToAllParams(BlackPoint = SettingRangeReadonly<int>.CreateNew(PARAMETER_ID.FILE_BLACKPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            AddToAllParams(AutoWhitePoint = SettingSimpleReadonly<Boolean>.CreateNew(PARAMETER_ID.FILE_AUTO_WHITEPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, false));
            AddToAllParams(AutoBlackPoint = SettingSimpleReadonly<Boolean>.CreateNew(PARAMETER_ID.FILE_AUTO_BLACKPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, false));
            AddToAllParams(Saturation = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_SATURATION, PARAMETER_ID.FILE_SATURATION_IN_PRESET, true));
            AddToAllParams(BalanceR = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_BALANCER, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));
            AddToAllParams(BalanceG = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_BALANCEG, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));
            AddToAllParams(BalanceB = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_BALANCEB, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));
            AddToAllParams(Brightness = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_BRIGHTNESS, PARAMETER_ID.FILE_BRIGHTNESS_IN_PRESET, true));
            AddToAllParams(Contrast = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_CONTRAST, PARAMETER_ID.FILE_CONTRAST_IN_PRESET, true));
            AddToAllParams(Invert = SettingSimple<Boolean>.CreateNew(PARAMETER_ID.FILE_INVERT, PARAMETER_ID.FILE_INVERT_IN_PRESET, false));
            AddToAllParams(Mirror = SettingSimpleReadonly<Boolean>.CreateNew(PARAMETER_ID.FILE_MIRROR, PARAMETER_ID.FILE_MIRROR_IN_PRESET, false));
            AddToAllParams(EnhanceGray = SettingSimple<Boolean>.CreateNew(PARAMETER_ID.FILE_ENHANCE_GRAY, PARAMETER_ID.FILE_ENHANCE_GRAY_IN_PRESET, false));
            AddToAllParams(EnhanceWhite = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_ENHANCE_WHITE, PARAMETER_ID.FILE_ENHANCE_WHITE_IN_PRESET, false));
            AddToAllParams(EnhanceBlack = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_ENHANCE_BLACK, PARAMETER_ID.FILE_ENHANCE_BLACK_IN_PRESET, false));
            AddToAllParams(AutoEnhanceWhite = SettingSimpleReadonly<Boolean>.CreateNew(PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE, PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE_IN_PRESET, false));
            AddToAllParams(AutoEnhanceBlack = SettingSimpleReadonly<Boolean>.CreateNew(PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK, PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK_IN_PRESET, false));
            AddToAllParams(AutoAlign = SettingSimpleReadonly<Boolean>.CreateNew(PARAMETER_ID.FILE_AUTOALIGN, PARAMETER_ID.FILE_AUTOALIGN_IN_PRESET, false));
            AddToAllParams(Align = SettingRange<double>.CreateNew(PARAMETER_ID.FILE_ALIGN, PARAMETER_ID.FILE_ALIGN_IN_PRESET, false));
            AddToAllParams(FixedRotation = SettingEnum<double>.CreateNew(PARAMETER_ID.FILE_FIXED_ROTATION, PARAMETER_ID.FILE_FIXED_ROTATION_IN_PRESET, false));
            AddToAllParams(FillColor = SettingSimple<int>.CreateNew(PARAMETER_ID.FILE_FILLCOLOR, PARAMETER_ID.FILE_FILLCOLOR_IN_PRESET, false));
            AddToAllParams(IndexedColorMap = SettingSimple<IndexedColorMap>.CreateNew(PARAMETER_ID.FILE_INDEXCOLOR_MAP, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(IndexedColorShowInViewer = SettingSimple<Boolean>.CreateNew(PARAMETER_ID.FILE_INDEXCOLOR_SHOW_IN_VIEWER, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(AutoIndexedColor = SettingSimple<Boolean>.CreateNew(PARAMETER_ID.FILE_AUTO_INDEXCOLOR, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(AutoIndexedWantedNumberOfColor = SettingRange<int>.CreateNew(PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));

            // Lists every setting created above except ScanMode and IndexedColorMap.
            // LoadPresetToHistory handles those two separately: ScanMode only when the preset
            // holds a value, and the colour map from its own XML file.
            ParamsWithNullArg = new ISettingPersistance[]
            {
                Smoothen,
                UnsharpIntensity,
                UnsharpRadius,
                UnsharpThreshold,
                Gamma,
                Holefilling,
                Despeckle,
                BwThreshold,
                BwAdaptiveLevel,
                BwAdaptiveLevel2012,
                BWAMethod,
                WhitePoint,
                BlackPoint,
                AutoWhitePoint,
                AutoBlackPoint,
                Saturation,
                BalanceR,
                BalanceG,
                BalanceB,
                Brightness,
                Contrast,
                EnhanceGray,
                EnhanceWhite,
                EnhanceBlack,
                AutoEnhanceWhite,
                AutoEnhanceBlack,
                AutoAlign,
                Align,
                FixedRotation,
                FillColor,
                Invert,
                Mirror,
                IndexedColorShowInViewer,
                AutoIndexedColor,
                AutoIndexedWantedNumberOfColor
            };
        }

        /// <summary>
        /// called when scan mode value is changed
        /// </summary>
        private void ChangeScanMode()
        {
            // A nested call, triggered while this method's own notifications run, ends here with
            // no further effect.
            if (_bInChangeScanMode)
            {
                return;
            }

            _bInChangeScanMode = true;

            // The reader receives the new mode first, before ranges are recomputed and listeners
            // are told.
            _inputFileSpecs.CurrentScanMode = ScanMode.Value;

            SetRanges();

            // Raises the mode change itself after the ranges are in place. ForceNotifyParams then
            // re-announces every parameter so listeners see the new ranges and values.
            FireParamChanged(PARAMETER_ID.FILE_MODE, false);
            ForceNotifyParams();

            _bInChangeScanMode = false;
        }
        /// <summary>
        /// ScanMode changes are routed into ChangeScanMode. Colour map changes are re-raised as
        /// this group's own ParamChanged, with the same id and forced flag. The base group attaches
        /// its handlers last.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            ScanMode.ParamChanged += (sender, e) => { ChangeScanMode(); };

            IndexedColorMap.ParamChanged += (sender, e) => { FireParamChanged(e.paramId, e.bForced); };
            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// Writes ScanMode only if it is marked for the preset, then lets the base group write its
        /// settings. The colour map goes to the companion file. Always returns true.
        /// </summary>
        internal bool DoCreatePreset(ref AMS.Profile.IProfile profile, string sectionname, String presetfile)
        {
            ScanMode.SaveSettingIfInPreset(profile, sectionname);

            base.DoCreatePreset(ref profile, sectionname);

            //
            // IndexColors
            //
            String sIndexColor = presetfile + SettingsFileAdjust._sIndexColorPresetEnding;

            // When the colour map is not part of the preset, an existing companion file is
            // deleted. Otherwise LoadPresetToHistory and CheckPresetGroups would still find and
            // use an older map.
            if (IndexedColorMap.InPreset)
            {
                XmlProfileGalretiaIndexedColor.Save(sIndexColor, IndexedColorMap.Value);
            }
            else
            {
                if (System.IO.File.Exists(sIndexColor))
                {
                    System.IO.File.Delete(sIndexColor);
                }
            }

            return true;
        }

        /// <summary>
        /// Removes only the companion colour-map file of a preset. A missing file does nothing. The
        /// profile section is not touched here.
        /// </summary>
        internal static void DeleteCustomPreset(String presetfile)
        {
            //
            // IndexColors
            //
            String sIndexColor = presetfile + SettingsFileAdjust._sIndexColorPresetEnding;
            if (System.IO.File.Exists(sIndexColor))
            {
                System.IO.File.Delete(sIndexColor);
            }
        }

        /// <summary>
        /// Turns a preset into history actions instead of applying the values directly. A section
        /// missing from the profile adds nothing and still returns true, as does every other path.
        /// </summary>
        internal bool LoadPresetToHistory(ref AMS.Profile.IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions, String presetfile)
        {
            if (!profile.GetSectionNames().Contains(presetsection))        // a preset defined by cmdline might not contain values for requested section
            {
                return true;
            }

            // A null result means the section has no scan mode, so no ScanMode history action is
            // added.
            object oScanMode = ScanMode.LoadSetting(profile, presetsection);
            if (oScanMode != null)
            {
                ScanMode.LoadSettingToHistory(profile, presetsection, ref historyActions);
            }

            // Each listed setting is passed on without a presence check here; each one handles a
            // value absent from the section itself.
            foreach (ISettingPersistance param in ParamsWithNullArg)
            {
                param.LoadSettingToHistory(profile, presetsection, ref historyActions);
            }

            {
                //
                // ColorIndex
                //
                String sIndexColor = presetfile + SettingsFileAdjust._sIndexColorPresetEnding;

                // The colour map comes only from the companion file. Its presence, not the profile
                // section, decides whether a map action is added.
                if (System.IO.File.Exists(sIndexColor))
                {
                    XmlProfileGalretiaIndexedColor xpIndexColor = new XmlProfileGalretiaIndexedColor(sIndexColor);
                    IndexedColorMap.AddValueToHistory(xpIndexColor.IndexedColorMap, ref historyActions);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false and leaves presetGroupes unchanged when CheckPresetValid rejects the
        /// section. Otherwise, it sets a group flag to true when any setting in that group loads a
        /// non-null value, and returns true. Flags are only ever set, never cleared, so earlier
        /// true values in presetGroupes survive. For example, a section holding only Gamma sets
        /// LevelsAndThresholding alone.
        /// </summary>
        internal bool CheckPresetGroups(ref AMS.Profile.IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes, string presetfile)
        {
            if (!CheckPresetValid(ref profile, presetsection))
            {
                return false;
            }

            // Image-type
            {
                object o = ScanMode.LoadSetting(profile, presetsection);
                if (o != null)
                {
                    presetGroupes.ImageType = true;
                }
            }

            // Sharpen and Blurr
            {
                // Each else-if chain stops at the first setting found. The result equals testing
                // every setting in the group.
                if (Smoothen.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.SharpenAndBlur = true;
                }
                else if (UnsharpRadius.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.SharpenAndBlur = true;
                }
                else if (UnsharpIntensity.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.SharpenAndBlur = true;
                }
                else if (UnsharpThreshold.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.SharpenAndBlur = true;
                }
            }

            // Levels and Thresholding
            {
                if (Gamma.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (Holefilling.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (Despeckle.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (EnhanceWhite.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (EnhanceBlack.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (AutoEnhanceWhite.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (AutoEnhanceBlack.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (BwThreshold.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (WhitePoint.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (BlackPoint.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (AutoWhitePoint.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (AutoBlackPoint.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (Brightness.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (Contrast.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (Invert.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (BwAdaptiveLevel.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (BwAdaptiveLevel2012.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
                else if (BWAMethod.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.LevelsAndThresholding = true;
                }
            }

            // Rotation and Mirror
            {
                if (AutoAlign.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.RotationAndMirror = true;
                }
                else if (Align.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.RotationAndMirror = true;
                }
                else if (FixedRotation.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.RotationAndMirror = true;
                }
                else if (FillColor.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.RotationAndMirror = true;
                }
                else if (Mirror.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.RotationAndMirror = true;
                }
            }


            // Color and Palette
            {
                // IndexedColorShowInViewer and AutoIndexedWantedNumberOfColor are not among the
                // settings tested in any group.
                if (Saturation.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.ColorAndPalette = true;
                }
                else if (BalanceR.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.ColorAndPalette = true;
                }
                else if (BalanceG.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.ColorAndPalette = true;
                }
                else if (BalanceB.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.ColorAndPalette = true;
                }
                else if (AutoIndexedColor.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.ColorAndPalette = true;
                }
                else if (EnhanceGray.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.ColorAndPalette = true;
                }
                else
                {
                    // The companion file is read only when none of the profile colour settings is
                    // present. It counts only if it yields a non-null map.
                    String sIndexColor = presetfile + SettingsFileAdjust._sIndexColorPresetEnding;

                    if (System.IO.File.Exists(sIndexColor))
                    {
                        XmlProfileGalretiaIndexedColor xp = new XmlProfileGalretiaIndexedColor(sIndexColor);
                        if (xp.IndexedColorMap != null)
                        {
                            presetGroupes.ColorAndPalette = true;
                        }
                    }
                }
            }

            return true;
        }
        public override bool CheckPresetValid(ref AMS.Profile.IReadOnlyProfile profile, string presetsection)
        {
            if (!profile.GetSectionNames().Contains(presetsection))        // a preset defined by cmdline might not contain values for requested section
            {
                return true;
            }

            object o = ScanMode.LoadSetting(profile, presetsection);
            if (o == null)
            {
                return true; // presetsection contains no ScanMode == treat as valid
            }

            ScanModeType scanMode;
            try
            {
                // The cast unboxes the loaded object, so any value that is not a boxed
                // ScanModeType, or its underlying integer type, throws and ends in the catch.
                scanMode = (ScanModeType)o;
            }
            catch
            {
                return false; // value read from preset is not a legal enum value
            }

            if (_inputFileSpecs == null)
            {
                return false; // scanmode set before file was loaded => accept scanmode not in this case
            }

            // The rules only forbid going up from the file's native type. Colour modes need a
            // colour-capable file. Gray needs a native type other than `BWTHRESHOLD` or
            // `BWADAPTIVE`. `BWADAPTIVE` is refused for a `BWTHRESHOLD` file. All other
            // combinations pass.
            if (scanMode == ScanModeType.COLOR24BIT || scanMode == ScanModeType.COLORINDEXED)
            {
                if (!_inputFileSpecs.CanColor) // not acceptable when file contains a black&white image
                {
                    return false;
                }
            }

            if (scanMode == ScanModeType.GRAYTONE)
            {
                if (_inputFileSpecs.NativeScanMode == ScanModeType.BWTHRESHOLD || _inputFileSpecs.NativeScanMode == ScanModeType.BWADAPTIVE) // not acceptable when file not contains a color nor grey image
                {
                    return false;
                }
            }

            if (scanMode == ScanModeType.BWADAPTIVE && _inputFileSpecs.NativeScanMode == ScanModeType.BWTHRESHOLD)
            {
                return false;
            }

            // Worked cases: a native BWTHRESHOLD file rejects GRAYTONE above and BWADAPTIVE just
            // before, but accepts BWTHRESHOLD. A native BWADAPTIVE file accepts BWTHRESHOLD. A
            // file with CanColor true accepts COLOR24BIT.
            return true;
        }

        /// <summary>
        /// Ranges come entirely from the base group's image-adjust ranges.
        /// </summary>
        private void SetRanges()
        {
            SetImageAdjustRanges();
        }

        /// <summary>
        /// determine sensible default values and set them
        /// </summary>
        private void SetDefaults()
        {
            // The default scan mode is the file's native mode. Reset's filtering never removes a
            // native mode from the allowed list, so this default is always allowed.
            ScanMode.SetDefault(_inputFileSpecs.NativeScanMode);

            SetImageAdjustDefaults();
        }

        /// <summary>
        /// Puts ScanMode back to its default, then does the same for the base image-adjust
        /// parameters.
        /// </summary>
        public void ResetParameters()
        {
            ScanMode.Reset();

            ResetImageAdjustParameters();
        }
        /// <summary>
        /// ScanMode and the colour map are announced before the base parameters. The flag makes any
        /// nested call return at once.
        /// </summary>
        public override void ForceNotifyParams()
        {
            if (_bInForceNotify)
            {
                return;
            }

            _bInForceNotify = true;

            ScanMode.ForceNotifyValueChanged();
            IndexedColorMap.ForceNotifyValueChanged();

            base.ForceNotifyParams();

            _bInForceNotify = false;
        }
        /// <summary>
        /// reset to default values (after an file is opened)
        /// </summary>
        public override void Reset()
        {
            // Starts from every ScanModeType value and removes the modes the native type cannot
            // yield. For example, a native GRAYTONE file drops COLOR24BIT and COLORINDEXED.
            IList<ScanModeType> perferedModes = new List<ScanModeType>();
            foreach (ScanModeType scanmode in Enum.GetValues(typeof(ScanModeType)))
            {
                perferedModes.Add(scanmode);
            }

            // A native mode not listed below, such as COLOR24BIT, removes nothing, so every mode
            // stays allowed.
            switch (_inputFileSpecs.NativeScanMode)
            {
                // Gray files lose both colour modes but keep `GRAYTONE`, `BWADAPTIVE` and
                // `BWTHRESHOLD`.
                case ScanModeType.GRAYTONE:
                    perferedModes.Remove(ScanModeType.COLOR24BIT);
                    perferedModes.Remove(ScanModeType.COLORINDEXED);
                    break;
                // `COLORINDEXED` files lose `COLOR24BIT` and `GRAYTONE`, but keep
                // `COLORINDEXED` itself.
                case ScanModeType.COLORINDEXED:
                    perferedModes.Remove(ScanModeType.COLOR24BIT);
                    perferedModes.Remove(ScanModeType.GRAYTONE);
                    break;
                // `BWADAPTIVE` and `BWTHRESHOLD` exclude each other. Each of those native types
                // keeps only itself among these five modes, along with any other enum values.
                case ScanModeType.BWADAPTIVE:
                    perferedModes.Remove(ScanModeType.COLOR24BIT);
                    perferedModes.Remove(ScanModeType.COLORINDEXED);
                    perferedModes.Remove(ScanModeType.GRAYTONE);
                    perferedModes.Remove(ScanModeType.BWTHRESHOLD);
                    break;
                case ScanModeType.BWTHRESHOLD:
                    perferedModes.Remove(ScanModeType.COLOR24BIT);
                    perferedModes.Remove(ScanModeType.COLORINDEXED);
                    perferedModes.Remove(ScanModeType.GRAYTONE);
                    perferedModes.Remove(ScanModeType.BWADAPTIVE);
                    break;
            }

            // The narrowed list becomes ScanMode's allowed set before defaults are chosen from it.
            ScanMode.SetValidEnumsUnfiltered(perferedModes);

            // Defaults are set before the values are reset and before ranges are applied.
            SetDefaults();
            ResetParameters();
            SetRanges();
        }

        /// <summary>
        /// Does nothing. This group's values are read only through LoadPresetToHistory.
        /// </summary>
        public override void LoadSettings(AMS.Profile.IReadOnlyProfile profile, bool bNotify)
        {
        }

        /// <summary>
        /// Does nothing. This group's values are written only through DoCreatePreset.
        /// </summary>
        public override void SaveSettings(AMS.Profile.IProfile profile)
        {
        }
    }
}
