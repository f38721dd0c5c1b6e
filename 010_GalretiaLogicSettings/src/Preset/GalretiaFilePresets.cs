/*
 * Loads, saves and scopes file workflow presets by passing each settings group of Setup its fixed
 * profile section name. Saving writes the adjustment, original, destination, preference and
 * accounting groups in that order and stops at the first group that fails. Loading collects each
 * group's history actions and drops a fixed set of IDs. It records every remaining value in
 * presetIdValueDict, then appends one more action that applies input size, output scale and output
 * size together with their undo. DoApplyPresetGroups sets each setting's InPreset flag from the
 * PresetGroups selection.
 */
#region

using System;
using System.Collections.Generic;
using AMS.Profile;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Settings.Item;
using DalneRio;

#endregion

namespace Galretia.Logic.Settings.Preset
{
    /// <summary>
    /// Holds all presets for GALRETIA (file based workflow)
    /// </summary>
    public class GalretiaFilePresets : GalretiaPresets
    {
        #region Constructors and initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="GalretiaFilePresets"/> class.
        /// </summary>
        public GalretiaFilePresets(PresetSetup settings)
            : base(settings)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the input size method a preset would set. This is the stored value, corrected to
        /// one that ValidEnums allows, or the current value when nothing is stored. When the stored
        /// value is kept or replaced by SizeIsMinimumWidth, the loaded value is passed to
        /// UpdatePresetIdValueDict under the size method's ID.
        /// </summary>
        private SizeMethodType LoadAndCorrectSMAfterIn(ref IReadOnlyProfile profile,
                                                       ref Dictionary<int, object> presetIdValueDict)
        {
            // Original Params SizeMethod
            SizeMethodType smAfterIn = Setup.OriginalSettings.SizeMethod.Value;
            // A null result from LoadSetting skips all correction and returns the current size
            // method.
            object smSettingAfterIn = Setup.OriginalSettings.SizeMethod.LoadSetting(profile, "Original settings");
            bool bCorrection = false;
            if (smSettingAfterIn != null)
            {
                // Starts as true so any loaded value is recorded; only the SizeIsMinimumSize
                // fallback clears it.
                bCorrection = true;
                smAfterIn = (SizeMethodType) smSettingAfterIn;
                // A stored value that is not valid here is replaced by SizeIsMinimumWidth when that
                // is allowed, unless it was SizeIsMinimumLength. Otherwise it becomes SizeIsMinimumSize and is not recorded
                // as a change.
                if (Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(smAfterIn) == false)
                {
                    // Example: a stored SizeIsMinimumLength that is not valid becomes
                    // SizeIsMinimumSize and is not recorded. Any other invalid value becomes
                    // SizeIsMinimumWidth, and is recorded, when that member is valid.
                    if (smAfterIn != SizeMethodType.SizeIsMinimumLength &&
                        Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(SizeMethodType.SizeIsMinimumWidth))
                        smAfterIn = SizeMethodType.SizeIsMinimumWidth;
                    else
                    {
                        smAfterIn = SizeMethodType.SizeIsMinimumSize;
                        bCorrection = false;
                    }
                }

                if (bCorrection)
                    UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.SizeMethod.ParameterID,
                                            smSettingAfterIn);
            }
            return smAfterIn;
        }

        /// <summary>
        /// Returns the input length from the preset in the current unit, or the current length when
        /// none is stored. A loaded length is also passed to UpdatePresetIdValueDict.
        /// </summary>
        private double LoadAndCorrectL(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            // L orginal param
            double lAfterIn = Setup.OriginalSettings.Length.Value;
            object lSettingAfterIn = Setup.OriginalSettings.Length.LoadSetting(profile, "Original settings");
            // A missing entry or a stored length of at most 1e-06 counts as no length. So zero or
            // negative lengths leave the current value and record nothing.
            if (lSettingAfterIn == null || (double) lSettingAfterIn <= 1e-06)
                return lAfterIn;

            // Stored sizes are in hd96_coordinates, as SettingUnit saves them, and are converted to
            // the current display unit before they are used or recorded.
            lAfterIn = GalretiaUnits.File.ConvertToCurrent((double) lSettingAfterIn, unitType.hd96_coordinates);

            UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.Length.ParameterID, lAfterIn);

            return lAfterIn;
        }

        /// <summary>
        /// Returns the input Y offset in the current unit. Unlike length and width, a stored zero
        /// or negative offset is accepted, converted and recorded.
        /// </summary>
        private double LoadAndCorrectY(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            // Y Original param
            var yAfterIn = Setup.OriginalSettings.YOffset.Value;
            object yOffsetSettingAfterIn = Setup.OriginalSettings.YOffset.LoadSetting(profile, "Original settings");
            // Null means no stored offset, so the current offset is returned and nothing is
            // recorded.
            if (yOffsetSettingAfterIn == null)
                return yAfterIn;

            // Converted from hd96_coordinates like the length, so offsets and sizes share the
            // current unit.
            yAfterIn = GalretiaUnits.File.ConvertToCurrent((double) yOffsetSettingAfterIn, unitType.hd96_coordinates);

            UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.YOffset.ParameterID, yAfterIn);

            return yAfterIn;
        }

        /// <summary>
        /// Returns the input width from the preset, converted from hd96_coordinates and capped at
        /// maxWidth, or the current width when no value above 1e-06 is stored. Only a loaded width
        /// is recorded.
        /// </summary>
        private double LoadAndCorrectW(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict,
                                       double maxWidth)
        {
            // W Original Param
            double wAfterIn = Setup.OriginalSettings.Width.Value;
            object wSettingAfterIn = Setup.OriginalSettings.Width.LoadSetting(profile, "Original settings");

            if (wSettingAfterIn != null && (double) wSettingAfterIn > 1e-06)
            {
                wAfterIn = GalretiaUnits.File.ConvertToCurrent((double) wSettingAfterIn, unitType.hd96_coordinates);
                // Caps the width so that a later X offset can still fit. For example, a loaded
                // 12000 against a maxWidth of 10000 is recorded and returned as 10000.
                wAfterIn = Math.Min(wAfterIn, maxWidth);
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.Width.ParameterID, wAfterIn);
            }
            return wAfterIn;
        }

        /// <summary>
        /// Returns the input X offset in the current unit, moved left when width plus offset would
        /// pass maxWidth. Callers pass the width already returned by LoadAndCorrectW.
        /// </summary>
        private double LoadAndCorrectX(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict,
                                       double width, double maxWidth)
        {
            // X Original param
            double xAfterIn = Setup.OriginalSettings.XOffset.Value;
            object xOffsetSettingAfterIn = Setup.OriginalSettings.XOffset.LoadSetting(profile, "Original settings");
            // Without a stored offset, the current one is returned without being checked against
            // the width.
            if (xOffsetSettingAfterIn == null)
                return xAfterIn;

            // Converted before any comparison, because width and maxWidth are already in the
            // current unit.
            xAfterIn = GalretiaUnits.File.ConvertToCurrent((double) xOffsetSettingAfterIn, unitType.hd96_coordinates);
            // Keeps the loaded offset unless width is above maxWidth. With width 8000, x 3000 and
            // maxWidth 10000, this is Max(3000, 1000) = 3000.
            xAfterIn = Math.Max(xAfterIn, width + xAfterIn - maxWidth);
            // Moves the right edge back to maxWidth: 8000 + 3000 = 11000 exceeds 10000, so x
            // becomes 2000. Only an offset moved here is recorded; a loaded offset that fits is
            // not.
            if (width + xAfterIn > maxWidth)
            {
                xAfterIn = maxWidth - width;
                UpdatePresetIdValueDict(ref presetIdValueDict, Setup.OriginalSettings.XOffset.ParameterID, xAfterIn);
            }
            return xAfterIn;
        }

        /// <summary>
        /// Sets the input and output preset settings.
        /// </summary>
        /// <param name="profile">IProfile object to read from.</param>
        /// <param name="historyActions">List of history actions to which the history action will be added</param>
        /// <param name="presetIdValueDict">A <see cref="Dictionary{TKey,TValue}"/> containing the new values of parameters 
        /// changed by this routine</param>
        internal bool DoSetInputOutputPresetSettings(ref IReadOnlyProfile profile, ref List<HistoryAction> historyActions,
                                                            ref Dictionary<int, object> presetIdValueDict)
        {
            // Loads, corrects and records the stored input size method before any output values
            // are read from the profile.
            LoadAndCorrectSMAfterIn(ref profile, ref presetIdValueDict);

            // The stored output size method decides below which output values are read and which
            // SizePolicy calls the do handler makes.
            object smSettingAfterOut =
                Setup.DestinationSettings.OutputSizeMethod.LoadSetting(profile, "Destination settings");

            // Kept apart from smAfterOut because the undo handler restores output by the mode in
            // force before the preset.
            SizeMethodType smBeforeOut = Setup.DestinationSettings.OutputSizeMethod.Value;
            SizeMethodType smAfterOut = smBeforeOut;
            if (smSettingAfterOut != null)
            {
                // Adds only when the ID is absent, so a value already recorded, such as one taken
                // from a group history action, wins over this one. Every ContainsKey check below
                // follows the same first-writer rule.
                if (!presetIdValueDict.ContainsKey((int) Setup.DestinationSettings.OutputSizeMethod.ParameterID))
                    presetIdValueDict.Add((int) Setup.DestinationSettings.OutputSizeMethod.ParameterID, smSettingAfterOut);
                smAfterOut = (SizeMethodType) smSettingAfterOut;
            }

            // Save current settings for undo later
            double orgL = Setup.OriginalSettings.Length.Value;
            double orgY = Setup.OriginalSettings.YOffset.Value;
            double orgW = Setup.OriginalSettings.Width.Value;
            double orgX = Setup.OriginalSettings.XOffset.Value;
            double orgSO = Setup.DestinationSettings.OutputScale.Value;
            double orgWO = Setup.DestinationSettings.OutputWidth.Value;
            double orgLO = Setup.DestinationSettings.OutputLength.Value;
            double orgXO = Setup.DestinationSettings.OutputXOffset.Value;
            double orgYO = Setup.DestinationSettings.OutputYOffset.Value;

            // Working values start as the current output values, so any entry missing from the
            // profile leaves that value as it is when the do handler runs.
            double scaleOut = orgSO;
            double wOut = orgWO;
            double lOut = orgLO;
            double xOut = orgXO;
            double yOut = orgYO;

            object sizeSettingAfterOut = Setup.DestinationSettings.OutputScale.LoadSetting(profile,
                                                                                           "Destination settings");
            // A stored output scale takes precedence over the stored output size method.
            if (sizeSettingAfterOut != null)
            {
                double preLoadValueScale = (double) sizeSettingAfterOut;
                // Caps the stored scale at OutputScale.Max, and the capped value is what goes into
                // presetIdValueDict.
                if (preLoadValueScale > Setup.DestinationSettings.OutputScale.Max)
                    preLoadValueScale = Setup.DestinationSettings.OutputScale.Max;

                if (!presetIdValueDict.ContainsKey((int) Setup.DestinationSettings.OutputScale.ParameterID))
                    presetIdValueDict.Add((int) Setup.DestinationSettings.OutputScale.ParameterID,
                                          preLoadValueScale);

                scaleOut = (double) sizeSettingAfterOut;
                // A stored scale switches to KeepOriginalSize. That skips the output size block
                // below and makes the do handler apply scaleOut instead of an output rectangle.
                smAfterOut = SizeMethodType.KeepOriginalSize;
            }
            // Output length, Y offset, width and X offset are read from the profile only in a mode
            // other than KeepOriginalSize. Each missing entry keeps its current value.
            if (smAfterOut != SizeMethodType.KeepOriginalSize)
            {
                // L Output param
                object sizeSetting = Setup.DestinationSettings.OutputLength.LoadSetting(profile,
                                                                                        "Destination settings");
                if (sizeSetting != null)
                {
                    lOut = GalretiaUnits.File.ConvertToCurrent((double) sizeSetting, unitType.File); //GalretiaUnits.File.Convert() calls current when FILE is passed in
                    if (!presetIdValueDict.ContainsKey((int) Setup.DestinationSettings.OutputLength.ParameterID))
                        presetIdValueDict.Add((int) Setup.DestinationSettings.OutputLength.ParameterID, lOut);
                }

                // Y Output param
                object yOffsetSetting = Setup.DestinationSettings.OutputYOffset.LoadSetting(profile,
                                                                                            "Destination settings");
                if (yOffsetSetting != null)
                {
                    yOut = GalretiaUnits.File.ConvertToCurrent((double) yOffsetSetting, unitType.File); //GalretiaUnits.File.Convert() calls current when FILE is passed in
                    if (!presetIdValueDict.ContainsKey((int) Setup.DestinationSettings.OutputYOffset.ParameterID))
                        presetIdValueDict.Add((int) Setup.DestinationSettings.OutputYOffset.ParameterID, yOut);
                }

                // W Output Param
                object wSetting = Setup.DestinationSettings.OutputWidth.LoadSetting(profile, "Destination settings");
                if (wSetting != null)
                {
                    wOut = GalretiaUnits.File.ConvertToCurrent((double) wSetting, unitType.File); //GalretiaUnits.File.Convert() calls current when FILE is passed in

                    if (!presetIdValueDict.ContainsKey((int) Setup.DestinationSettings.OutputWidth.ParameterID))
                        presetIdValueDict.Add((int) Setup.DestinationSettings.OutputWidth.ParameterID, wOut);
                }

                // X Output Param
                object xOffsetSetting = Setup.DestinationSettings.OutputXOffset.LoadSetting(profile,
                                                                                            "Destination settings");
                if (xOffsetSetting != null)
                {
                    xOut = GalretiaUnits.File.ConvertToCurrent((double) xOffsetSetting, unitType.File); //GalretiaUnits.File.Convert() calls current when FILE is passed in
                    if (!presetIdValueDict.ContainsKey((int) Setup.DestinationSettings.OutputXOffset.ParameterID))
                        presetIdValueDict.Add((int) Setup.DestinationSettings.OutputXOffset.ParameterID, xOut);
                }
            }

            // One callback action holds both handlers for every size change this preset makes.
            var action = new CallbackBasedHistoryAction(770);

            // L orginal param
            double length = LoadAndCorrectL(ref profile, ref presetIdValueDict);
            double offsetY = LoadAndCorrectY(ref profile, ref presetIdValueDict);

            // W,X are dependend on each other and HW
            double maxWidth = GalretiaUnits.File.ConvertToCurrent(10000d, unitType.Millimeter);
            double width = LoadAndCorrectW(ref profile, ref presetIdValueDict, maxWidth);
            // Must follow LoadAndCorrectW, since the X correction uses the already capped width.
            double offsetX = LoadAndCorrectX(ref profile, ref presetIdValueDict, width, maxWidth);

            // The handler runs when the action is executed, using the values worked out above and
            // captured by the lambda.
            action.DoCmdHandler += () =>
                                       {
                                           // History recording is switched off while SizePolicy
                                           // changes the sizes, then set back to its previous
                                           // state rather than to true, so a caller that had it
                                           // off keeps it off.
                                           bool bEnabledState = HistoryActionManager.Instance.HistoryEnabled;
                                           HistoryActionManager.Instance.HistoryEnabled = false;

                                           // The scale is applied before the input size. Output
                                           // size is only set in SizeIsMinimumSize mode.
                                           if (smAfterOut == SizeMethodType.KeepOriginalSize)
                                               Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);

                                           // The input size is applied in every output mode.
                                           Setup.SizePolicy.ChangeInputSize(offsetX, offsetY, width, length);
                                           if (smAfterOut == SizeMethodType.SizeIsMinimumSize)
                                               Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);

                                           HistoryActionManager.Instance.HistoryEnabled = bEnabledState;
                                           return true;
                                       };

            // Undo restores the saved org values and picks its output call by smBeforeOut, so it
            // returns to the mode in force before the preset, whatever mode the preset set.
            action.UndoCmdHandler += () =>
                                         {
                                             bool bEnabledState = HistoryActionManager.Instance.HistoryEnabled;
                                             HistoryActionManager.Instance.HistoryEnabled = false;

                                             // Here the input size is restored before the scale,
                                             // the reverse of the do handler's order.
                                             Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                                             if (smBeforeOut == SizeMethodType.KeepOriginalSize)
                                                 Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);

                                             // The saved output rectangle is restored only if the
                                             // mode before the preset was SizeIsMinimumSize.
                                             if (smBeforeOut == SizeMethodType.SizeIsMinimumSize)
                                                 Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);

                                             HistoryActionManager.Instance.HistoryEnabled = bEnabledState;
                                             return true;
                                         };
            // Appended after the group actions and after the exclusion filter in
            // LoadPresetToHistory, so it follows them in the list the caller receives.
            historyActions.Add(action);

            // Returns true on every path.
            return true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Loads the preset to history.
        /// </summary>
        /// <param name="prof">The profile to read from.</param>
        /// <param name="historyActions">The <see cref="List{T}"/> to which <see cref="HistoryAction"/>s will be added.</param>
        /// <param name="file">The preset file to read settings from.</param>
        /// <param name="presetIdValueDict">A <see cref="Dictionary{TKey,TValue}"/> containing the new values of parameters 
        /// changed by this routine</param>
        protected override void LoadPresetToHistory(ref IReadOnlyProfile prof, ref List<HistoryAction> historyActions,
            string file, ref Dictionary<int, object> presetIdValueDict)
        {
            // Adjust param
            bool bRet = Setup.FileAdjustmentSettings.LoadPresetToHistory(ref prof, "Image adjust settings",
                                                                  ref historyActions, file);
            // A failing group is only logged, and the remaining groups are still loaded; the same
            // holds for each group below.
            Log.WriteLineIf(!bRet, Log.Level.Error, "Error during FileAdjustParams.LoadPresetToHistory");

            //// FileOriginal param
            bRet = Setup.OriginalSettings.LoadPresetToHistory(ref prof, "Original settings", ref historyActions);
            Log.WriteLineIf(!bRet, Log.Level.Error, "Error during FileOriginalParams.LoadPresetToHistory");

            // Preferences
            bRet = Setup.PreferenceSettings.LoadPresetToHistory(ref prof, strPreferenceSettings, ref historyActions);
            Log.WriteLineIf(!bRet, Log.Level.Error, "Error during Preferences.LoadPresetToHistory");

            // EL scanmode needed by the code bellow, do not remove
            Setup.FileAdjustmentSettings.ScanMode.LoadSetting(prof, "Image adjust settings");

            // Destination
            bRet = Setup.DestinationSettings.LoadPresetToHistory(ref prof, "Destination settings", ref historyActions);
            Log.WriteLineIf(!bRet, Log.Level.Error, "Error during FileDestinationParams.LoadPresetToHistory");

            //Accounting
            bRet = Setup.AccountingSettings.LoadPresetToHistory(ref prof, strAccountSettings, ref historyActions);
            Log.WriteLineIf(!bRet, Log.Level.Error, "Error during AccountParams.LoadPresetToHistory");

            // Remove unnecessary settings
            historyActions.RemoveAll(ExcludeFromActions);

            // Runs after RemoveAll, so excluded IDs get no entry. It also runs before
            // DoSetInputOutputPresetSettings, whose output values are then added only for IDs not
            // already recorded here.
            foreach (HistoryAction item in historyActions)
            {
                if (!presetIdValueDict.ContainsKey(item.ID))
                    presetIdValueDict.Add(item.ID, item.ValueObject());
            }
            // Adjust Input and Output settings - do it separately to avoid confusion
            DoSetInputOutputPresetSettings(ref prof, ref historyActions, ref presetIdValueDict);
        }

        /// <summary>
        /// Matches six fixed history action IDs, and LoadPresetToHistory removes every action for
        /// which this returns true.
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
        #endregion

        #region Implementation of abstract methods

        /// <summary>
        /// Gets ID for file preset
        /// </summary>
        protected override Galretia.Logic.Settings.Item.PARAMETER_ID PresetId => Galretia.Logic.Settings.Item.PARAMETER_ID.FILE_PRESET;

        /// <summary>
        /// Performs the preset parameters saving.
        /// </summary>
        /// <param name="prof">The profile object to save into.</param>
        /// <param name="file">The target file.</param>
        /// <returns>True on success</returns>
        protected override bool DoCreatePreset(ref IProfile prof, string file)
        {
            // Each later group is written only if all earlier ones succeeded, because && stops at
            // the first false. The adjustment group is the only one given the file name.
            bool bRet = Setup.FileAdjustmentSettings.DoCreatePreset(ref prof, "Image adjust settings", file);

            bRet = bRet && Setup.OriginalSettings.DoCreatePreset(ref prof, "Original settings");

            bRet = bRet && Setup.DestinationSettings.DoCreatePreset(ref prof, "Destination settings");

            bRet = bRet && Setup.PreferenceSettings.DoCreatePreset(ref prof, strPreferenceSettings);

            bRet = bRet && Setup.AccountingSettings.DoCreatePreset(ref prof, strAccountSettings);

            return bRet;
        }

        /// <summary>
        /// Performs the applying of preset parameter groups.
        /// </summary>
        protected override void DoApplyPresetGroups(PresetGroups groups)
        {
            // Original Params
            DoApplyOriginalParamsPresetGroup(groups);

            //Adjust params
            DoApplyAdjustParamsPresetGroup(groups);

            // Destination Params
            DoApplyDestinationParamsPresetGroup(groups);

            //Preferences
            DoApplyPreferenceParamsPresetGroup();

            //Account
            DoApplyAccountPresetGroup(groups);
        }

        /// <summary>
        /// All four accounting settings follow the Account group together.
        /// </summary>
        private void DoApplyAccountPresetGroup(PresetGroups groups)
        {
            SettingsAccounting obj = Setup.AccountingSettings;
            obj.LastAccountName.InPreset = groups.Account;
            obj.Comment.InPreset = groups.Account;
            obj.PromptBeforeEveryBatchScan.InPreset = groups.Account;
            obj.PromptBeforeEveryScan.InPreset = groups.Account;
        }

        /// <summary>
        /// Every input geometry setting, including the size method and its automatic variant, gets
        /// the same InputSize flag, so size method and dimensions go in or out of the preset
        /// together.
        /// </summary>
        protected void DoApplyOriginalParamsPresetGroup(PresetGroups groups)
        {
            SettingsOriginal obj = Setup.OriginalSettings;
            obj.Length.InPreset = groups.InputSize;
            obj.OverSize.InPreset = groups.InputSize;
            obj.SizeMethod.InPreset = groups.InputSize;
            obj.AutoSizeMethod.InPreset = groups.InputSize;
            obj.Width.InPreset = groups.InputSize;
            obj.XOffset.InPreset = groups.InputSize;
            obj.YOffset.InPreset = groups.InputSize;
            obj.OffsetLoad.InPreset = groups.InputSize;
        }

        /// <summary>
        /// Takes no groups: these preferences, including units, paper series and mail server
        /// settings, are marked out of the file preset in every case.
        /// </summary>
        protected void DoApplyPreferenceParamsPresetGroup()
        {
            SettingsPreferences pref = Setup.PreferenceSettings;
            pref.DataManagerCacheLocation.InPreset = false;
            pref.FileDataManagerMemoryLimitMB.InPreset = false;
            pref.ScanDataManagerMemoryLimitMB.InPreset = false;
            pref.ShowPaperSeriesAnsi.InPreset = false;
            pref.ShowPaperSeriesArch.InPreset = false;
            pref.ShowPaperSeriesIsoA.InPreset = false;
            pref.ShowPaperSeriesIsoB.InPreset = false;
            pref.ShowPaperSeriesGeneric.InPreset = false;
            pref.Units.InPreset = false;
            pref.FromAddress.InPreset = false;
            pref.DisplayName.InPreset = false;
            pref.SmtpServer.InPreset = false;
            pref.Port.InPreset = false;
            pref.UserName.InPreset = false;
            pref.Password.InPreset = false;
            pref.EnableSsl.InPreset = false;
        }

        /// <summary>
        /// Maps each adjustment setting to one group flag. Manual values that have an automatic
        /// counterpart are included only when that automatic option is off.
        /// </summary>
        protected void DoApplyAdjustParamsPresetGroup(PresetGroups groups)
        {
            SettingsFileAdjust obj = Setup.FileAdjustmentSettings;
            obj.ScanMode.InPreset = groups.ImageType;
            obj.BalanceR.InPreset = groups.ColorAndPalette;
            obj.BalanceG.InPreset = groups.ColorAndPalette;
            obj.BalanceB.InPreset = groups.ColorAndPalette;
            obj.EnhanceGray.InPreset = groups.ColorAndPalette;
            obj.IndexedColorMap.InPreset = groups.ColorAndPalette;
            obj.AutoIndexedColor.InPreset = groups.ColorAndPalette;
            obj.AutoIndexedWantedNumberOfColor.InPreset = groups.ColorAndPalette;
            obj.Saturation.InPreset = groups.ColorAndPalette;
            obj.BwThreshold.InPreset = groups.LevelsAndThresholding;
            // Reads the current AutoWhitePoint value: with auto on, WhitePoint is excluded even
            // when LevelsAndThresholding is selected, while the auto flag itself follows the
            // group. Black point and enhance black and white work the same way, so the result
            // depends on the auto values at the time groups are applied.
            obj.WhitePoint.InPreset = (obj.AutoWhitePoint.Value == false) && groups.LevelsAndThresholding;
            obj.BlackPoint.InPreset = (obj.AutoBlackPoint.Value == false) && groups.LevelsAndThresholding;
            obj.AutoWhitePoint.InPreset = groups.LevelsAndThresholding;
            obj.AutoBlackPoint.InPreset = groups.LevelsAndThresholding;
            obj.Brightness.InPreset = groups.LevelsAndThresholding;
            obj.Contrast.InPreset = groups.LevelsAndThresholding;
            obj.Despeckle.InPreset = groups.LevelsAndThresholding;
            obj.EnhanceBlack.InPreset = (obj.AutoEnhanceBlack.Value == false) && groups.LevelsAndThresholding;
            obj.EnhanceWhite.InPreset = (obj.AutoEnhanceWhite.Value == false) && groups.LevelsAndThresholding;
            obj.AutoEnhanceBlack.InPreset = groups.LevelsAndThresholding;
            obj.AutoEnhanceWhite.InPreset = groups.LevelsAndThresholding;
            obj.Gamma.InPreset = groups.LevelsAndThresholding;
            obj.Holefilling.InPreset = groups.LevelsAndThresholding;
            obj.Invert.InPreset = groups.LevelsAndThresholding;
            obj.BwAdaptiveLevel.InPreset = groups.LevelsAndThresholding;
            obj.BwAdaptiveLevel2012.InPreset = groups.LevelsAndThresholding;
            obj.BWAMethod.InPreset = groups.LevelsAndThresholding;
            obj.UnsharpIntensity.InPreset = groups.SharpenAndBlur;
            obj.UnsharpRadius.InPreset = groups.SharpenAndBlur;
            obj.UnsharpThreshold.InPreset = groups.SharpenAndBlur;
            obj.Smoothen.InPreset = groups.SharpenAndBlur;
            obj.FillColor.InPreset = groups.RotationAndMirror;
            obj.Mirror.InPreset = groups.RotationAndMirror;
            obj.AutoAlign.InPreset = groups.RotationAndMirror;
            // Align follows the same rule, keyed on AutoAlign and RotationAndMirror.
            obj.Align.InPreset = !obj.AutoAlign.Value && groups.RotationAndMirror;
            obj.FixedRotation.InPreset = groups.RotationAndMirror;
        }

        /// <summary>
        /// Maps destination settings to group flags. Of the output geometry, only OutputScale can
        /// be included, through Resize; the explicit output sizes and size method are always
        /// excluded.
        /// </summary>
        protected void DoApplyDestinationParamsPresetGroup(PresetGroups groups)
        {
            SettingsDestination obj = Setup.DestinationSettings;
            obj.FileDestination.InPreset = groups.FileDestination;
            obj.FileFormat.InPreset = groups.FileName;
            obj.FileNameWithoutExtension.InPreset = groups.FileName;
            obj.FilePath.InPreset = groups.FileName;
            // These are not part of FILE_PRESET for file. They share their IDs with SCAN_PRESET and would conflict.
            obj.ToAddress.InPreset = false;
            obj.IsUsbPrinter.InPreset = false;
            obj.IpAddress.InPreset = false;
            obj.RecipientName.InPreset = false;
            obj.Subject.InPreset = false;
            obj.Message.InPreset = false;
            obj.InheritFilename.InPreset = groups.FileName;
            obj.IfFileExists.InPreset = groups.Options;
            obj.FileIccFile.InPreset = groups.Options;
            obj.FileDeviceIccFile.InPreset = groups.Options;
            obj.FileRawIccFile.InPreset = groups.Options;
            obj.FileColorSpace.InPreset = groups.Options;
            obj.NumPrintCopies.InPreset = groups.Copies;
            obj.OutputScale.InPreset = groups.Resize;
            obj.OutputLength.InPreset = false;
            obj.OutputWidth.InPreset = false;
            obj.OutputXOffset.InPreset = false;
            obj.OutputYOffset.InPreset = false;
            obj.OutputSizeMethod.InPreset = false;
            obj.PrinterName.InPreset = groups.Printer;
            obj.PrintColorManagementMode.InPreset = groups.ColorManagement;
            obj.PrintICCProfileDestination.InPreset = groups.ColorManagement;
            obj.PrintICCFileSource.InPreset = groups.ColorManagement;
            obj.PrintICCRenderIntent.InPreset = groups.ColorManagement;
            obj.PrintPaperSource.InPreset = groups.MediaSource;
            obj.PrintQuality.InPreset = groups.Quality;
            obj.CompensateForMargins.InPreset = groups.Margins;
        }

        /// <summary>
        /// Performs the custom preset deletion.
        /// </summary>
        /// <param name="file">The file to delete.</param>
        protected override void DoDeleteCustomPreset(string file)
        {
            // Delete custom presets
            SettingsFileAdjust.DeleteCustomPreset(file);
        }

        /// <summary>
        /// Checks if the preset is valid.
        /// </summary>
        /// <param name="prof">The profile object to verify in.</param>
        /// <returns>True if preset is valid.</returns>
        protected override bool IsPresetValid(ref IReadOnlyProfile prof)
        {
            // All three checks are evaluated before they are combined, so each group runs its
            // check even after an earlier one fails.
            bool bRet = Setup.FileAdjustmentSettings.CheckPresetValid(ref prof, "Image adjust settings");
            bool bOriginalValid = Setup.OriginalSettings.CheckPresetValid(ref prof, "Original settings");
            bool bDestinationValid = Setup.DestinationSettings.CheckPresetValid(ref prof, "Destination settings");
            Setup.PreferenceSettings.CheckPresetValid(ref prof, strPreferenceSettings);
            return bRet && bOriginalValid && bDestinationValid;
        }

        #endregion
    }
}
