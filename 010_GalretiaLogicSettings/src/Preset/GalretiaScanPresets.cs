/*
 * Turns a stored scan preset into undoable history actions, writes the current scan settings out
 * as a preset, chooses which settings a preset holds, and checks whether a preset is valid. When a
 * preset is loaded, LoadPresetToHistory asks each settings group in Setup for its own actions,
 * drops a fixed set of IDs, and records each remaining ID and value in presetIdValueDict.
 * DoSetInputOutputPresetSettings then adds one combined action that applies the input size method,
 * input area, output scale and output area together. Its undo handler puts back the values
 * captured before the preset was read. Every do and undo delegate runs its SizePolicy calls with
 * HistoryActionManager recording switched off and then restores the earlier flag.
 */
using System.Collections.Generic;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using DalneRio;

namespace Galretia.Logic.Settings.Preset
{
    /// <summary>
    /// Scan-preset version of GalretiaPresets. Every method reads or changes settings groups
    /// reached through the inherited Setup, and uses inherited section names such as
    /// strPreferenceSettings next to literal ones such as "Original settings".
    /// </summary>
    public class GalretiaScanPresets : GalretiaPresets
    {
        /// <summary>
        /// Passes the preset setup straight to the base class and adds no state of its own.
        /// </summary>
        public GalretiaScanPresets(GalretiaPresets.PresetSetup settings)
            : base(settings)
        {
        }

        #region Local methods

        /// <summary>
        /// Returns the input size method the preset will apply. This is the current method when the
        /// profile stores none, the loaded method when Setup accepts it, and otherwise the fallback
        /// picked below. In the accepted case and the SizeIsMinimumWidth fallback, the raw loaded
        /// value val is written to presetIdValueDict, not the replacement.
        /// </summary>
        private SizeMethodType LoadAndCorrectSMAfterIn(ref AMS.Profile.IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            // Starting from the current value means a profile without this entry leaves the input
            // method as it is.
            SizeMethodType retVal = Setup.OriginalSettings.SizeMethod.Value;
            object val = Setup.OriginalSettings.SizeMethod.LoadSetting(profile, "Original settings");
            if (val != null)
            {
                bool valid = true;
                retVal = (SizeMethodType)val;
                // Example: ValidEnums holds KeepOriginalSize and SizeIsMinimumWidth and the
                // profile stores SizeIsMinimumSize. The method returns SizeIsMinimumWidth and
                // records SizeIsMinimumSize. If the profile stores SizeIsMinimumLength instead, it
                // returns SizeIsMinimumSize and records nothing.
                if (!Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(retVal))
                {
                    // An input size method the setup does not accept falls back to SizeIsMinimumWidth when
                    // SizeIsMinimumWidth is allowed and the loaded method is not SizeIsMinimumLength; otherwise it falls
                    // back to SizeIsMinimumSize and the loaded value is left out of presetIdValueDict.
                    if (retVal != SizeMethodType.SizeIsMinimumLength &&
                        Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(SizeMethodType.SizeIsMinimumWidth))
                    {
                        retVal = SizeMethodType.SizeIsMinimumWidth;
                    }
                    else
                    {
                        retVal = SizeMethodType.SizeIsMinimumSize;
                        valid = false;
                    }
                }
                // valid is false only in the SizeIsMinimumSize fallback, so that is the only path
                // that skips the dictionary update.
                if (valid)
                {
                    UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.SizeMethod.ParameterID, val);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the input length to apply, in the current scan unit. The dictionary gets the
        /// converted value, not the stored one.
        /// </summary>
        private double LoadAndCorrectL(ref AMS.Profile.IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            double retVal = Setup.OriginalSettings.Length.Value;
            object val = Setup.OriginalSettings.Length.LoadSetting(profile, "Original settings");
            // Zero or negative stored lengths are ignored, and the current value is kept. Stored
            // values are in hd96_coordinates, as SettingUnit saves them, and are converted to the
            // current scan unit.
            if (val != null && (double)val > 0)
            {
                retVal = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)val, unitType.hd96_coordinates);
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.Length.ParameterID, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the input Y offset under the same rule as the length. A stored value of zero or
        /// below is ignored, so an offset of exactly zero can never come from a preset.
        /// </summary>
        private double LoadAndCorrectY(ref AMS.Profile.IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            double retVal = Setup.OriginalSettings.YOffset.Value;
            object val = Setup.OriginalSettings.YOffset.LoadSetting(profile, "Original settings");
            if (val != null && (double)val > 0)
            {
                retVal = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)val, unitType.hd96_coordinates);
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.YOffset.ParameterID, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the input width in the current scan unit. A loaded width larger than the
        /// equivalent of 10000 millimetres is replaced by maxW, and the dictionary records the
        /// final value. A missing or non-positive stored width returns the current width and leaves
        /// the dictionary alone.
        /// </summary>
        private double LoadAndCorrectW(ref AMS.Profile.IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict, double maxW)
        {
            double retVal = Setup.OriginalSettings.Width.Value;
            object val = Setup.OriginalSettings.Width.LoadSetting(profile, "Original settings");
            if (val != null && (double)val > 0)
            {
                retVal = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)val, unitType.hd96_coordinates);
                // The 10000 mm limit is converted into the current unit on each call, so the
                // comparison is made in the unit retVal already uses.
                if (retVal > Primitives.GalretiaUnits.Scan.ConvertToCurrent(10000, unitType.Millimeter))
                {
                    retVal = maxW;
                }
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.Width.ParameterID, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the input X offset for a width w that the caller has already corrected, so
        /// LoadAndCorrectW has to run first. Only the centred offset below is written to
        /// presetIdValueDict.
        /// </summary>
        private double LoadAndCorrectX(ref AMS.Profile.IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict, double w, double maxW)
        {
            double retVal = Setup.OriginalSettings.XOffset.Value;
            object val = Setup.OriginalSettings.XOffset.LoadSetting(profile, "Original settings");
            // The offset is taken from the profile only when offset plus width, both in
            // hd96_coordinates, is above zero, so a negative offset is accepted as long as part of
            // the area stays on the positive side.
            if (val != null && ((double)val + Primitives.GalretiaUnits.Scan.ConvertFromCurrent(w, unitType.hd96_coordinates)) > 0)
            {
                retVal = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)val, unitType.hd96_coordinates);
            }
            // This test also applies when the offset was not taken from the profile, so the
            // current offset is re-centred too if it plus w passes the limit.
            if ((w + retVal) > Primitives.GalretiaUnits.Scan.ConvertToCurrent(10000, unitType.Millimeter))
            {
                // Centres the area across maxW. Example: maxW 900 and w 500 give an offset of (900
                // - 500) / 2 = 200, in the same unit as maxW and w.
                retVal = ((maxW - w) / 2);
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.XOffset.ParameterID, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Reads the input and output size settings from the profile now, but changes nothing yet.
        /// It builds one CallbackBasedHistoryAction whose do handler depends on the new input
        /// method and whose undo handler depends on the previous one. The action is appended to
        /// historyActions, and the method returns true on every path.
        /// </summary>
        internal bool DoSetInputOutputPresetSettings(ref AMS.Profile.IReadOnlyProfile profile, ref List<HistoryAction> historyActions, ref Dictionary<int, object> presetIdValueDict)
        {
            // Captured before any loading so the undo handler can restore the input method in
            // force before the preset.
            SizeMethodType smBeforeIn = Setup.OriginalSettings.SizeMethod.Value;
            SizeMethodType smAfterIn = LoadAndCorrectSMAfterIn(ref profile, ref presetIdValueDict);
            // The loaded object is held apart from the setting's Value. The "before" output method
            // is taken from Value, and the "after" one from this object.
            object loaded = Setup.DestinationSettings.OutputSizeMethod.LoadSetting(profile, "Destination settings");
            SizeMethodType smBeforeOut = Setup.DestinationSettings.OutputSizeMethod.Value;
            SizeMethodType smAfterOut = smBeforeOut;
            if (loaded != null)
            {
                // The raw output method from the profile is recorded here, even when a stored
                // output scale later turns smAfterOut into KeepOriginalSize.
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.DestinationSettings.OutputSizeMethod.ParameterID, loaded);
                smAfterOut = (SizeMethodType)loaded;
            }
            // These snapshots serve two purposes. They are the values every undo handler restores.
            // They are also the parts of the input area that the SizeIsMinimumLength and
            // SizeIsMinimumWidth do handlers keep unchanged.
            double orgL = Setup.OriginalSettings.Length.Value;
            double orgY = Setup.OriginalSettings.YOffset.Value;
            double orgW = Setup.OriginalSettings.Width.Value;
            double orgX = Setup.OriginalSettings.XOffset.Value;
            double orgSO = Setup.DestinationSettings.OutputScale.Value;
            double orgWO = Setup.DestinationSettings.OutputWidth.Value;
            double orgLO = Setup.DestinationSettings.OutputLength.Value;
            double orgXO = Setup.DestinationSettings.OutputXOffset.Value;
            double orgYO = Setup.DestinationSettings.OutputYOffset.Value;
            // The working output values start from the current ones, so any output entry missing
            // from the profile keeps its present value when the do handler runs.
            double scaleOut = orgSO;
            double wOut = orgWO;
            double lOut = orgLO;
            double xOut = orgXO;
            double yOut = orgYO;
            loaded = Setup.DestinationSettings.OutputScale.LoadSetting(profile, "Destination settings");
            if (loaded != null)
            {
                double tempOutScale = (double)loaded;
                // A scale above OutputScale.Max is written to the dictionary as Max. Example: Max
                // 400 and a stored 500 give 400 in presetIdValueDict.
                if (tempOutScale > Setup.DestinationSettings.OutputScale.Max)
                {
                    tempOutScale = Setup.DestinationSettings.OutputScale.Max;
                }
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.DestinationSettings.OutputScale.ParameterID, tempOutScale);
                scaleOut = (double)loaded;
                // A stored output scale forces the output method to KeepOriginalSize, whatever output
                // method the profile holds, so the output size and offset below are not loaded.
                smAfterOut = SizeMethodType.KeepOriginalSize;
            }
            // The output length, width and offsets are read only for a scale-free output method.
            // Each one is converted from hd96_coordinates to the current unit and recorded in
            // converted form.
            if (SizeMethodType.KeepOriginalSize != smAfterOut)
            {
                loaded = Setup.DestinationSettings.OutputLength.LoadSetting(profile, "Destination settings");
                if (loaded != null)
                {
                    lOut = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)loaded, unitType.hd96_coordinates);
                    UpdatePresetIdValueDict(ref presetIdValueDict, Setup.DestinationSettings.OutputLength.ParameterID, lOut);
                }
                loaded = Setup.DestinationSettings.OutputYOffset.LoadSetting(profile, "Destination settings");
                if (loaded != null)
                {
                    yOut = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)loaded, unitType.hd96_coordinates);
                    UpdatePresetIdValueDict(ref presetIdValueDict, Setup.DestinationSettings.OutputYOffset.ParameterID, yOut);
                }
                loaded = Setup.DestinationSettings.OutputWidth.LoadSetting(profile, "Destination settings");
                if (loaded != null)
                {
                    wOut = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)loaded, unitType.hd96_coordinates);
                    UpdatePresetIdValueDict(ref presetIdValueDict, Setup.DestinationSettings.OutputWidth.ParameterID, wOut);
                }
                loaded = Setup.DestinationSettings.OutputXOffset.LoadSetting(profile, "Destination settings");
                if (loaded != null)
                {
                    xOut = Primitives.GalretiaUnits.Scan.ConvertToCurrent((double)loaded, unitType.hd96_coordinates);
                    UpdatePresetIdValueDict(ref presetIdValueDict, Setup.DestinationSettings.OutputXOffset.ParameterID, xOut);
                }
            }
            // A single action holds both handlers, so one undo step reverses the whole input and
            // output size change.
            CallbackBasedHistoryAction action =
                new CallbackBasedHistoryAction(770);
            // The new input method chooses both the do handler and which input values are read
            // from the profile. These reads happen now, at build time, so their dictionary entries
            // exist before the action is ever run. A method outside the four cases adds no do
            // handler.
            switch (smAfterIn)
            {
                case SizeMethodType.KeepOriginalSize:
                    // Each delegate captures the local values of this call, so later changes to
                    // the settings do not change what the action applies.
                    action.DoCmdHandler += delegate
                    {
                        // The flag is saved and restored rather than set to true, so a caller that
                        // already had recording off keeps it off.
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        // Output changes bracket the input change. The scale is set before the
                        // input method, and an explicit output area is set after it. An output
                        // method other than these two leaves the output untouched.
                        if (smAfterOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                        }
                        Setup.SizePolicy.ChangeInputSizeMethod(smAfterIn);
                        if (smAfterOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                case SizeMethodType.SizeIsMinimumLength:
                    // These locals get different names in each case (l, w, autoL) because all
                    // sections of a C# switch share one scope.
                    double l = LoadAndCorrectL(ref profile, ref presetIdValueDict);
                    double y = LoadAndCorrectY(ref profile, ref presetIdValueDict);
                    action.DoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smAfterOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                        }
                        // SizeIsMinimumLength takes length and Y offset from the preset but keeps the current
                        // width and X offset. The input size is set before the method.
                        Setup.SizePolicy.ChangeInputSize(orgX, y, orgW, l);
                        Setup.SizePolicy.ChangeInputSizeMethod(smAfterIn);
                        if (smAfterOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                case SizeMethodType.SizeIsMinimumWidth:
                    // The scanner's maximum width is the replacement for an oversized width and
                    // the span used to centre the X offset.
                    double w = LoadAndCorrectW(ref profile, ref presetIdValueDict, Setup.ScannerInterface.MaxWidth);
                    // x is computed from the corrected w, so the width is loaded first.
                    double x = LoadAndCorrectX(ref profile, ref presetIdValueDict, w, Setup.ScannerInterface.MaxWidth);
                    action.DoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smAfterOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                        }
                        // SizeIsMinimumWidth takes width and X offset from the preset and keeps the current
                        // Y offset and length.
                        Setup.SizePolicy.ChangeInputSize(x, orgY, w, orgL);
                        Setup.SizePolicy.ChangeInputSizeMethod(smAfterIn);
                        if (smAfterOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                case SizeMethodType.SizeIsMinimumSize:
                    double autoL = LoadAndCorrectL(ref profile, ref presetIdValueDict);
                    double autoY = LoadAndCorrectY(ref profile, ref presetIdValueDict);
                    double autoW = LoadAndCorrectW(ref profile, ref presetIdValueDict, Setup.ScannerInterface.MaxWidth);
                    // All four input values are loaded, with width before X offset because the
                    // offset correction depends on the width.
                    double autoX = LoadAndCorrectX(ref profile, ref presetIdValueDict, autoW, Setup.ScannerInterface.MaxWidth);
                    action.DoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smAfterOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                        }
                        // In SizeIsMinimumSize only the four input values are applied, and the size method
                        // itself is not set.
                        Setup.SizePolicy.ChangeInputSize(autoX, autoY, autoW, autoL);
                        if (smAfterOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                default:
                    break;
            }
            // The undo handler is chosen by the input method in force before the preset. It
            // restores the captured values whatever the preset changed. A previous method outside
            // the four cases adds no undo handler.
            switch (smBeforeIn)
            {
                case SizeMethodType.KeepOriginalSize:
                    // Undoing to KeepOriginalSize restores only the method and the output values,
                    // not the input area.
                    action.UndoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smBeforeOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                case SizeMethodType.SizeIsMinimumLength:
                    // Unlike the matching do handler, this restores all four input values, not
                    // only length and Y offset.
                    action.UndoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smBeforeOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                case SizeMethodType.SizeIsMinimumWidth:
                    action.UndoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smBeforeOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                case SizeMethodType.SizeIsMinimumSize:
                    // In this undo the input area and method are restored before the output scale,
                    // which is the reverse of the order used by the other undo handlers.
                    action.UndoCmdHandler += delegate
                    {
                        bool savedHistoryEnabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                        // The undo sets the input method back explicitly, while the
                        // SizeIsMinimumSize do handler never calls ChangeInputSizeMethod.
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.KeepOriginalSize)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        if (smBeforeOut == SizeMethodType.SizeIsMinimumSize)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = savedHistoryEnabled;
                        return true;
                    };
                    break;
                default:
                    break;
            }
            // The combined action is appended at the end of the list, after the per-group actions
            // from LoadPresetToHistory.
            historyActions.Add(action);
            return true;
        }
        #endregion

        /// <summary>
        /// Builds the history for one preset by letting each settings group add its own actions
        /// from its profile section. A failing group is only logged, and loading goes on with the
        /// next group. After filtering and recording values, the combined size action is added.
        /// </summary>
        protected override void LoadPresetToHistory(ref AMS.Profile.IReadOnlyProfile prof, ref List<HistoryAction> historyActions, string file, ref Dictionary<int, object> presetIdValueDict)
        {
            bool retVal = true;
            //ScanMode
            retVal = Setup.ScannerSettings.LoadPresetToHistory(ref prof, "Image adjust settings", ref historyActions, file);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during Settings.Scanner.LoadPresetToHistory");
            //Input
            retVal = Setup.OriginalSettings.LoadPresetToHistory(ref prof, "Original settings", ref historyActions);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during OriginalParams.LoadPresetToHistory");
            //Preferences
            retVal = Setup.PreferenceSettings.LoadPresetToHistory(ref prof, strPreferenceSettings, ref historyActions);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during Preferences.LoadPresetToHistory");
            //Custom
            retVal = Setup.CustomSettings.LoadPresetToHistory(ref prof, strCustomSettings, ref historyActions);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during Custom.LoadPresetToHistory");
            //Custom of original
            retVal = Setup.CustomOriginalSettings.LoadPresetToHistory(ref prof, strCustomOriginalSettings, ref historyActions);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during CustomOriginal.LoadPresetToHistory");
            //Account
            retVal = Setup.AccountingSettings.LoadPresetToHistory(ref prof, strAccountSettings, ref historyActions);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during AccountParams.LoadPresetToHistory");

            // Loads the scan mode from the image adjust section directly. The return value is not
            // used.
            Setup.ScannerSettings.ScanMode.LoadSetting(prof, "Image adjust settings");
            //Out
            retVal = Setup.DestinationSettings.LoadPresetToHistory(ref prof, "Destination settings", ref historyActions);
            Log.WriteLineIf(!retVal, Log.Level.Error, "Error during Setup.DestinationSettings.LoadPresetToHistory");

            // Filtering happens before the loop below, so removed IDs get no dictionary entry from
            // it. The combined action added afterwards is not filtered.
            historyActions.RemoveAll(ExcludeFromActions);

            foreach (HistoryAction item in historyActions)
            {
                // Only the first action for an ID is recorded, and any entry already in the
                // dictionary is kept.
                if (!presetIdValueDict.ContainsKey(item.ID))
                {
                    presetIdValueDict.Add(item.ID, item.ValueObject());
                }
            }
            // This runs last, so its entries for the size parameters go into a dictionary that
            // already holds the per-group values. Its boolean result is not checked.
            DoSetInputOutputPresetSettings(ref prof, ref historyActions, ref presetIdValueDict);
        }

        /// <summary>
        /// Predicate for RemoveAll. It returns true for the six listed IDs and false for every
        /// other ID.
        /// </summary>
        private static bool ExcludeFromActions(HistoryAction hs)
        {
            switch (hs.ID)
            {
                case 1584:
                case 1586:
                case 1588:
                case 1590:
                case 1592:
                case 1594:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Identifies this preset kind to the base class as a scan preset.
        /// </summary>
        protected override Settings.Item.PARAMETER_ID PresetId
        {
            get { return Settings.Item.PARAMETER_ID.SCAN_PRESET; }
        }

        #region DoCreatePreset method

        /// <summary>
        /// Writes the settings groups into the profile one after another and stops at the first
        /// group that returns false. Groups written before a failure stay in prof. Destination
        /// settings come third here but last when loading.
        /// </summary>
        protected override bool DoCreatePreset(ref AMS.Profile.IProfile prof, string file)
        {
            bool result = Setup.ScannerSettings.DoCreatePreset(ref prof, "Image adjust settings", file);
            if (result)
            {
                result = Setup.OriginalSettings.DoCreatePreset(ref prof, "Original settings");
            }
            if (result)
            {
                result = Setup.DestinationSettings.DoCreatePreset(ref prof, "Destination settings");
            }
            if (result)
            {
                result = Setup.PreferenceSettings.DoCreatePreset(ref prof, strPreferenceSettings);
            }
            if (result)
            {
                result = Setup.CustomSettings.DoCreatePreset(ref prof, strCustomSettings);
            }
            if (result)
            {
                result = Setup.CustomOriginalSettings.DoCreatePreset(ref prof, strCustomOriginalSettings);
            }
            if (result)
            {
                result = Setup.AccountingSettings.DoCreatePreset(ref prof, strAccountSettings);
            }
            return result;
        }

        #endregion //DoCreatePreset method

        /// <summary>
        /// Sets the InPreset flag of each setting from the chosen groups. Preference settings take
        /// no group because they are always left out of a preset.
        /// </summary>
        protected override void DoApplyPresetGroups(PresetGroups groups)
        {
            DoApplyOriginalParamsPresetGroup(groups);
            DoApplyScanParamsPresetGroup(groups);
            DoApplyDestinationParamsPresetGroup(groups);
            DoApplyPreferenceParamsPresetGroup();
            DoApplyCustomPresetGroup(groups);
            DoApplyCustomOriginalPresetGroup(groups);
            DoApplyAccountPresetGroup(groups);
        }

        #region DoApplyPresetGroups method

        /// <summary>
        /// All four accounting settings follow the single Account group.
        /// </summary>
        private void DoApplyAccountPresetGroup(PresetGroups groups)
        {
            Group.SettingsAccounting settings = Setup.AccountingSettings;
            settings.LastAccountName.InPreset = groups.Account;
            settings.Comment.InPreset = groups.Account;
            settings.PromptBeforeEveryBatchScan.InPreset = groups.Account;
            settings.PromptBeforeEveryScan.InPreset = groups.Account;
        }

        /// <summary>
        /// The custom settings, including the manual size and the destination settings ID, all
        /// follow the Custom group.
        /// </summary>
        protected void DoApplyCustomPresetGroup(PresetGroups groups)
        {
            Group.SettingsCustom settings = Setup.CustomSettings;
            settings.ManualSize.InPreset = groups.Custom;
            settings.CurrentTypePreset.InPreset = groups.Custom;
            settings.ResolutionBackupScan.InPreset = groups.Custom;
            settings.ResolutionBackupCopy.InPreset = groups.Custom;
            settings.DestinationSettingsID.InPreset = groups.Custom;
        }

        /// <summary>
        /// All three scan resolution presets follow the CustomOriginal group together.
        /// </summary>
        protected void DoApplyCustomOriginalPresetGroup(PresetGroups groups)
        {
            Group.SettingsCustomOriginal settings = Setup.CustomOriginalSettings;
            settings.ScanResolutionFast.InPreset = groups.CustomOriginal;
            settings.ScanResolutionNormal.InPreset = groups.CustomOriginal;
            settings.ScanResolutionBest.InPreset = groups.CustomOriginal;
        }

        /// <summary>
        /// Every listed preference setting is left out of presets whatever groups are chosen.
        /// </summary>
        protected void DoApplyPreferenceParamsPresetGroup()
        {
            Group.SettingsPreferences settings = Setup.PreferenceSettings;
            settings.DataManagerCacheLocation.InPreset = false;
            settings.FileDataManagerMemoryLimitMB.InPreset = false;
            settings.ScanDataManagerMemoryLimitMB.InPreset = false;
            settings.ShowPaperSeriesAnsi.InPreset = false;
            settings.ShowPaperSeriesArch.InPreset = false;
            settings.ShowPaperSeriesIsoA.InPreset = false;
            settings.ShowPaperSeriesIsoB.InPreset = false;
            settings.ShowPaperSeriesGeneric.InPreset = false;
            settings.Units.InPreset = false;
        }

        /// <summary>
        /// The input size, offsets, size method and auto method all follow InputSize together, so a
        /// preset holds the method along with the area that DoSetInputOutputPresetSettings reads
        /// back.
        /// </summary>
        protected void DoApplyOriginalParamsPresetGroup(PresetGroups groups)
        {
            Group.SettingsOriginal settings = Setup.OriginalSettings;
            settings.Length.InPreset = groups.InputSize;
            settings.OverSize.InPreset = groups.InputSize;
            settings.SizeMethod.InPreset = groups.InputSize;
            settings.AutoSizeMethod.InPreset = groups.InputSize;
            settings.Width.InPreset = groups.InputSize;
            settings.XOffset.InPreset = groups.InputSize;
            settings.YOffset.InPreset = groups.InputSize;
            settings.OffsetLoad.InPreset = groups.InputSize;
        }

        protected void DoApplyScanParamsPresetGroup(PresetGroups groups)
        {
            Group.SettingsScanner settings = Setup.ScannerSettings;
            settings.ScanMode.InPreset = groups.ImageType;
            settings.Resolution.InPreset = groups.Resolution;
            settings.ResolutionMethod.InPreset = groups.Resolution;
            settings.BalanceR.InPreset = groups.ColorAndPalette;
            settings.BalanceG.InPreset = groups.ColorAndPalette;
            settings.BalanceB.InPreset = groups.ColorAndPalette;
            settings.EnhanceGray.InPreset = groups.ColorAndPalette;
            settings.IndexedColorMap.InPreset = groups.ColorAndPalette;
            settings.AutoIndexedColor.InPreset = groups.ColorAndPalette;
            settings.AutoIndexedWantedNumberOfColor.InPreset = groups.ColorAndPalette;
            settings.Saturation.InPreset = groups.ColorAndPalette;
            settings.BwThreshold.InPreset = groups.LevelsAndThresholding;
            // A manual white point is stored only when auto white point is off. With auto on, the
            // preset holds just the auto flag. The black point, enhance and align settings below
            // follow the same rule.
            settings.WhitePoint.InPreset = !settings.AutoWhitePoint.Value && groups.LevelsAndThresholding;
            settings.BlackPoint.InPreset = !settings.AutoBlackPoint.Value && groups.LevelsAndThresholding;
            settings.AutoWhitePoint.InPreset = groups.LevelsAndThresholding;
            settings.AutoBlackPoint.InPreset = groups.LevelsAndThresholding;
            settings.Brightness.InPreset = groups.LevelsAndThresholding;
            settings.Contrast.InPreset = groups.LevelsAndThresholding;
            settings.Despeckle.InPreset = groups.LevelsAndThresholding;
            settings.EnhanceBlack.InPreset = !settings.AutoEnhanceBlack.Value && groups.LevelsAndThresholding;
            settings.EnhanceWhite.InPreset = !settings.AutoEnhanceWhite.Value && groups.LevelsAndThresholding;
            settings.AutoEnhanceBlack.InPreset = groups.LevelsAndThresholding;
            settings.AutoEnhanceWhite.InPreset = groups.LevelsAndThresholding;
            settings.Gamma.InPreset = groups.LevelsAndThresholding;
            settings.Holefilling.InPreset = groups.LevelsAndThresholding;
            settings.Invert.InPreset = groups.LevelsAndThresholding;
            settings.BwAdaptiveLevel.InPreset = groups.LevelsAndThresholding;
            settings.BwAdaptiveLevel2012.InPreset = groups.LevelsAndThresholding;
            settings.BWAMethod.InPreset = groups.LevelsAndThresholding;
            settings.UnsharpIntensity.InPreset = groups.SharpenAndBlur;
            settings.UnsharpRadius.InPreset = groups.SharpenAndBlur;
            settings.UnsharpThreshold.InPreset = groups.SharpenAndBlur;
            settings.Smoothen.InPreset = groups.SharpenAndBlur;
            settings.FillColor.InPreset = groups.RotationAndMirror;
            settings.Mirror.InPreset = groups.RotationAndMirror;
            settings.AutoAlign.InPreset = groups.RotationAndMirror;
            settings.Align.InPreset = !settings.AutoAlign.Value && groups.RotationAndMirror;
            settings.FixedRotation.InPreset = groups.RotationAndMirror;
            // FastLoad is stored when either the Option group or the separate FastLoad group is
            // chosen.
            settings.FastLoad.InPreset = groups.Option || groups.FastLoad;
            settings.SoftLoad.InPreset = groups.Option;
            settings.EjectMethod.InPreset = groups.Option;
            settings.ALE.InPreset = groups.Option;
            settings.EHA.InPreset = groups.Option;
            settings.AutoPaperLoad.InPreset = groups.Option;
            settings.AutoPaperLoadDelay.InPreset = groups.Option;
            settings.TopOffset.InPreset = groups.Option;
            settings.BottomOffset.InPreset = groups.Option;
            settings.LeftOffset.InPreset = groups.Option;
            // Every speed-limit range in ScanSpeedLimits, and every stitch correction below,
            // follows the Option group.
            foreach (Settings.Item.SettingRange<double> item in settings.ScanSpeedLimits.Values)
            {
                item.InPreset = groups.Option;
            }

            foreach (Settings.Item.SettingRange<int> item in settings.StitchCorrections)
            {
                item.InPreset = groups.Option;
            }

            settings.StitchThick.InPreset = groups.Option;
            settings.StitchThin.InPreset = groups.Option;
            settings.EjectMethod.InPreset = groups.Option;
            settings.HighQuality.InPreset = groups.Option;
            settings.VerticalAdjustmentFactor.InPreset = groups.Option;
            settings.HorizontalAdjustmentFactor.InPreset = groups.Option;
            settings.Enable16BitFromScannerToSws.InPreset = groups.Option;
            settings.LightSource.InPreset = groups.Option;
        }

        /// <summary>
        /// Sets destination InPreset flags. Destination, InheritFilename and the thumbnail settings
        /// are always excluded. Format-specific compression and quality settings follow FileName
        /// rather than Options.
        /// </summary>
        protected void DoApplyDestinationParamsPresetGroup(PresetGroups groups)
        {
            Group.SettingsDestination settings = Setup.DestinationSettings;
            settings.Destination.InPreset = false;

            settings.FileDestination.InPreset = groups.FileDestination;
            settings.FileFormat.InPreset = groups.FileName;
            settings.FileNameWithoutExtension.InPreset = groups.FileName;
            settings.FilePath.InPreset = groups.FileName;
            settings.RecipientName.InPreset = groups.FileName;
            settings.ToAddress.InPreset = groups.FileName;
            settings.Subject.InPreset = groups.FileName;
            settings.Message.InPreset = groups.FileName;
            settings.InheritFilename.InPreset = false;
            settings.IfFileExists.InPreset = groups.Options;
            settings.FileIccFile.InPreset = groups.Options;
            settings.FileDeviceIccFile.InPreset = groups.Options;
            settings.FileRawIccFile.InPreset = groups.Options;
            settings.FileColorSpace.InPreset = groups.Options;
            settings.Create16BitFileDuplicate.InPreset = groups.Options;
            settings.BmpCompression.InPreset = groups.FileName;
            settings.BmpDirection.InPreset = groups.FileName;
            settings.CalsOrientation.InPreset = groups.FileName;
            settings.CalsSubType.InPreset = groups.FileName;
            settings.JpegQuality.InPreset = groups.FileName;
            settings.JpegSmoothing.InPreset = groups.FileName;
            settings.Jpeg2000ProgressiveScanLayers.InPreset = groups.FileName;
            settings.Jpeg2000CompressionMode.InPreset = groups.FileName;
            settings.Jpeg2000Ratio.InPreset = groups.FileName;
            settings.Jpeg2000FileSize.InPreset = groups.FileName;
            settings.PdfArchive.InPreset = groups.FileName;
            settings.PdfQuality.InPreset = groups.FileName;
            settings.PdfSmoothing.InPreset = groups.FileName;
            settings.TiffByteOrder.InPreset = groups.FileName;
            settings.TiffCompression.InPreset = groups.FileName;
            settings.TiffBwCompression.InPreset = groups.FileName;
            settings.DwfQuality.InPreset = groups.FileName;
            settings.DwfSmoothing.InPreset = groups.FileName;
            settings.DwfBwCompression.InPreset = groups.FileName;
            settings.PngCompression.InPreset = groups.FileName;

            // The output scale is kept only when the current output method is KeepOriginalSize
            // (scale-driven), and output length, width and offsets only when it is not, as
            // DoSetInputOutputPresetSettings reads them back.
            bool isOutputScaleEnabled = settings.OutputSizeMethod.Value == SizeMethodType.KeepOriginalSize;

            settings.OutputSizeMethod.InPreset = groups.Resize;
            settings.OutputLength.InPreset = groups.Resize && !isOutputScaleEnabled;
            settings.OutputWidth.InPreset = groups.Resize && !isOutputScaleEnabled;
            settings.OutputXOffset.InPreset = groups.Resize && !isOutputScaleEnabled;
            settings.OutputYOffset.InPreset = groups.Resize && !isOutputScaleEnabled;
            // Example: with Resize chosen and the current output method KeepOriginalSize, only
            // OutputSizeMethod and OutputScale are stored. With any other method, the length,
            // width and both offsets are stored instead of the scale.
            settings.OutputScale.InPreset = groups.Resize && isOutputScaleEnabled;

            settings.PrinterName.InPreset = groups.Printer;
            settings.PrintCLCProfile.InPreset = groups.ColorManagement;
            settings.PrintColorManagementMode.InPreset = groups.ColorManagement;
            settings.PrintICCProfileDestination.InPreset = groups.ColorManagement;
            settings.PrintICCFileSource.InPreset = groups.ColorManagement;
            settings.PrintICCRenderIntent.InPreset = groups.ColorManagement;
            settings.PrintMediaName.InPreset = groups.ColorManagement;
            settings.PrintPaperSource.InPreset = groups.MediaSource;
            settings.PrintQuality.InPreset = groups.Quality;
            settings.NumPrintCopies.InPreset = groups.Copies;
            settings.CompensateForMargins.InPreset = groups.Margins;
            settings.IsUsbPrinter.InPreset = groups.Printer;
            settings.IpAddress.InPreset = groups.Printer;

            settings.ThumbnailFilename.InPreset = false;
            settings.ThumbnailFileActivated.InPreset = false;
            settings.ThumbnailWidth.InPreset = false;
        }

        #endregion //DoApplyPresetGroups method

        /// <summary>
        /// Deletion is passed to the static DeleteCustomPreset of SettingsScanner with the same
        /// file.
        /// </summary>
        protected override void DoDeleteCustomPreset(string file)
        {
            Group.SettingsScanner.DeleteCustomPreset(file);
        }

        /// <summary>
        /// All four checks are run as separate statements, so none is skipped when an earlier one
        /// fails. The preset is valid when the scanner, original and destination checks all pass.
        /// The preference check result is discarded.
        /// </summary>
        protected override bool IsPresetValid(ref AMS.Profile.IReadOnlyProfile prof)
        {
            bool retVal = this.Setup.ScannerSettings.CheckPresetValid(ref prof, "Image adjust settings");
            bool originalValid = this.Setup.OriginalSettings.CheckPresetValid(ref prof, "Original settings");
            bool destinationValid = this.Setup.DestinationSettings.CheckPresetValid(ref prof, "Destination settings");
            this.Setup.PreferenceSettings.CheckPresetValid(ref prof, strPreferenceSettings);
            return retVal && originalValid && destinationValid;
        }
    }
}
