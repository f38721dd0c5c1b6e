/*
 * Holds the configuration of three one-touch buttons: for each button, a preset-name setting and a
 * mode setting, grouped under "ONETOUCH". The constructor runs a fixed order: create and register
 * the six settings, attach handlers, then Reset. Reset computes defaults, using localized preset
 * names looked up through the presets object, and then resets each setting to them. EnsureValid is
 * a separate call that sends any button whose preset name is not in the current preset list back
 * to its default.
 */
using System.Collections.Generic;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using System.Linq;

namespace Galretia.Logic.Settings.Group
{
    /// <summary>
    /// Settings for one-touch presets
    /// </summary>
    public class SettingsOneTouch : SettingsCollectionBase
    {
        /// <summary>
        /// Preset source used both to look up localized default names and by EnsureValid to check
        /// that a button's preset still exists.
        /// </summary>
        private readonly GalretiaScanPresets preset;

        /// <summary>
        /// Name of the scanning preset for first button
        /// </summary>
        public SettingSimple<string> AppKey1PresetName;

        /// <summary>
        /// Name of the scanning preset for second button
        /// </summary>
        public SettingSimple<string> AppKey2PresetName;

        /// <summary>
        /// Name of the scanning preset for third button
        /// </summary>
        public SettingSimple<string> AppKey3PresetName;

        /// <summary>
        /// Type of the first button
        /// </summary>
        public SettingEnum<OneTouchModeType> AppKey1Mode;

        /// <summary>
        /// Type of the second button
        /// </summary>
        public SettingEnum<OneTouchModeType> AppKey2Mode;

        /// <summary>
        /// Type of the third button
        /// </summary>
        public SettingEnum<OneTouchModeType> AppKey3Mode;

        /// <summary>
        /// Default preset for the first button
        /// </summary>
        public string AppKey1Default;

        /// <summary>
        /// Default preset for the second button
        /// </summary>
        public string AppKey2Default;

        /// <summary>
        /// Default preset for the third button
        /// </summary>
        public string AppKey3Default;

        /// <summary>
        /// The order matters: preset must be assigned and the fields created before Reset, because
        /// SetDefaults reads both.
        /// </summary>
        public SettingsOneTouch(GalretiaScanPresets preset)
            : base("ONETOUCH")
        {
            this.preset = preset;
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        private void CreateProperties()
        {
            // Each setting is paired with its own in-preset parameter id, and false is passed as
            // the third argument for all six settings.
            AddToAllParams(AppKey1PresetName = SettingSimple<string>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON1, PARAMETER_ID.ONETOUCH_BUTTON1_IN_PRESET,false));
            AddToAllParams(AppKey2PresetName = SettingSimple<string>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON2, PARAMETER_ID.ONETOUCH_BUTTON2_IN_PRESET,false));
            AddToAllParams(AppKey3PresetName = SettingSimple<string>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON3, PARAMETER_ID.ONETOUCH_BUTTON3_IN_PRESET,false));
            AddToAllParams(AppKey1Mode = SettingEnum<OneTouchModeType>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON1_MODE, PARAMETER_ID.ONETOUCH_BUTTON1_MODE_IN_PRESET, false));
            AddToAllParams(AppKey2Mode = SettingEnum<OneTouchModeType>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON2_MODE, PARAMETER_ID.ONETOUCH_BUTTON2_MODE_IN_PRESET, false));
            AddToAllParams(AppKey3Mode = SettingEnum<OneTouchModeType>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON3_MODE, PARAMETER_ID.ONETOUCH_BUTTON3_MODE_IN_PRESET, false));
            // Each button accepts only Copy, Scan and the enum's default value as modes.
            AppKey1Mode.SetValidEnumsUnfiltered(new List<OneTouchModeType> { OneTouchModeType.Copy, OneTouchModeType.Scan, default(OneTouchModeType) });
            AppKey2Mode.SetValidEnumsUnfiltered(new List<OneTouchModeType> { OneTouchModeType.Copy, OneTouchModeType.Scan, default(OneTouchModeType) });
            AppKey3Mode.SetValidEnumsUnfiltered(new List<OneTouchModeType> { OneTouchModeType.Copy, OneTouchModeType.Scan, default(OneTouchModeType) });
            // All six settings are also listed in the inherited ParamsWithNullArg array.
            ParamsWithNullArg = new ISettingPersistance[] { AppKey1PresetName, AppKey2PresetName, AppKey3PresetName, AppKey1Mode, AppKey2Mode, AppKey3Mode };
        }

        /// <summary>
        /// Button 3 gets Scan mode, like button 2, but its preset name comes from the email preset.
        /// The AppKeyNDefault strings are recomputed on every Reset, so they follow the current
        /// localization.
        /// </summary>
        private void SetDefaults()
        {
            AppKey1Mode.SetDefault(OneTouchModeType.Copy);
            AppKey1Default = preset.GetLocalizedNameForPredefinedPreset("One-Touch Copy");
            AppKey1PresetName.SetDefault(AppKey1Default);

            AppKey2Mode.SetDefault(OneTouchModeType.Scan);
            AppKey2Default = preset.GetLocalizedNameForPredefinedPreset("One-Touch Scan");
            AppKey2PresetName.SetDefault(AppKey2Default);

            AppKey3Mode.SetDefault(OneTouchModeType.Scan);
            AppKey3Default = preset.GetLocalizedNameForPredefinedPreset("One-Touch Email");
            AppKey3PresetName.SetDefault(AppKey3Default);

            // History is turned off for all six settings each time defaults are applied.
            AppKey1PresetName.UseHistory = false;
            AppKey2PresetName.UseHistory = false;
            AppKey3PresetName.UseHistory = false;
            AppKey1Mode.UseHistory = false;
            AppKey2Mode.UseHistory = false;
            AppKey3Mode.UseHistory = false;
        }

        private void ResetParamDefaults()
        {
            AppKey1PresetName.Reset();
            AppKey2PresetName.Reset();
            AppKey3PresetName.Reset();
            AppKey1Mode.Reset();
            AppKey2Mode.Reset();
            AppKey3Mode.Reset();
        }

        /// <summary>
        /// SetDefaults must run first, so that ResetParamDefaults resets each setting to the
        /// freshly computed default and not to an earlier one.
        /// </summary>
        public override void Reset()
        {
            SetDefaults();
            ResetParamDefaults();
        }

        /// <summary>
        /// Ensures that keys point to existing presets
        /// </summary>
        public void EnsureValid()
        {
            // Only the preset names are checked; the three mode settings are left as they are.
            foreach (SettingSimple<string> presetName in new[] { AppKey1PresetName, AppKey2PresetName, AppKey3PresetName })
            {
                // If no preset entry equals the stored name, that one button is reset. For
                // example, if button 2 names a preset that has since been removed, it returns to
                // the localized "One-Touch Scan" name; the default itself is not checked against
                // the list.
                if (!preset.PresetsAll.Any(x => x.Equals(presetName.Value)))
                    presetName.Reset();
            }
        }
    }
}
