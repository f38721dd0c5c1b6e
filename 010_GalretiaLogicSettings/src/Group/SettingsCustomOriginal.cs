/*
 * Holds three integer scan resolutions, for fast, normal and best, under the section name
 * "CUSTOMOriginal" passed to the base. The constructor creates and registers the settings, hooks
 * event handlers through the base and then calls Reset. That order matters because SetDefaults and
 * ResetParams dereference the fields that CreateProperties assigns. Both preset methods check that
 * the preset section exists and, if it does, load its values into the caller's history list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Primitives;
using AMS.Profile;
using Galretia.Logic.Primitives.History;

namespace Galretia.Logic.Settings.Group
{
    public class SettingsCustomOriginal : SettingsCollectionBase
    {
        public SettingSimple<bool> ManualSize;

        public SettingSimple<int> ScanResolutionFast;

        public SettingSimple<int> ScanResolutionNormal;

        public SettingSimple<int> ScanResolutionBest;
        public SettingsCustomOriginal()
            : base("CUSTOMOriginal")
        {
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }
        void CreateProperties()
        {
            // All three resolutions share the in-preset parameter CUSTOM_ORIGINAL_IN_PRESET.
            AddToAllParams(ScanResolutionFast = SettingSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONFAST, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
            AddToAllParams(ScanResolutionNormal = SettingSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONNORMAL, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
            AddToAllParams(ScanResolutionBest = SettingSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONBEST, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
            ParamsWithNullArg = new ISettingPersistance[]{
            ScanResolutionFast,
            ScanResolutionNormal,
            ScanResolutionBest
            };
        }
        protected override void AddPropertyEventHandlers()
        {
            base.AddPropertyEventHandlers();
        }
        void SetDefaults()
        {
            ScanResolutionFast.SetDefault(0);
            // For an int, -0 equals 0, so all three defaults are zero.
            ScanResolutionNormal.SetDefault(-0);
            ScanResolutionBest.SetDefault(-0);

            // History use is switched on again every time Reset runs, because Reset always calls
            // SetDefaults.
            ScanResolutionFast.UseHistory = true;
            ScanResolutionNormal.UseHistory = true;
            ScanResolutionBest.UseHistory = true;
        }
        void ResetParams()
        {
            ScanResolutionFast.Reset();
            ScanResolutionNormal.Reset();
            ScanResolutionBest.Reset();
        }
        public override void Reset()
        {
            // Defaults are assigned before each setting's Reset so that they are already in place
            // when Reset runs.
            SetDefaults();
            ResetParams();
        }
        /// <summary>
        /// Returns true whether the section exists or not. When the section is missing, nothing is
        /// loaded and historyActions is left untouched.
        /// </summary>
        internal virtual bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            //check if preset exist
            if (!profile.GetSectionNames().Contains(presetsection))
            {
                return true;
            }
            LoadSettingsToHistory(ref profile, presetsection, ref historyActions);
            return true;
        }
        /// <summary>
        /// Has the same body as LoadPresetToHistory: it only queues values into the history list
        /// and always returns true.
        /// </summary>
        internal virtual bool DoSetPreset(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            //check if preset exist
            if (!profile.GetSectionNames().Contains(presetsection))
            {
                return true;
            }
            LoadSettingsToHistory(ref profile, presetsection, ref historyActions);
            return true;
        }
    }
}
