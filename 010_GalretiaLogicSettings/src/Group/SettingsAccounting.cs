/*
 * Holds the eleven settings of the ACCOUNT group: last account name, comment, the two scan
 * prompts, admin salt and hashed password, the password options and the last export location. The
 * constructor first creates every setting, then hooks change forwarding, then applies defaults;
 * the later two steps dereference the fields the first one assigns. Only the four settings created
 * with the in-preset flag set take part in preset checks, preset history, the user reset and
 * change forwarding. The password, admin and export settings are left out of all four.
 */
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using System;

namespace Galretia.Logic.Settings.Group
{
    public class SettingsAccounting : SettingsCollectionBase
    {
        public SettingSimple<string> LastAccountName, Comment;

        public SettingSimple<bool> PromptBeforeEveryScan;
        public SettingSimple<bool> PromptBeforeEveryBatchScan;

        /// <summary>
        /// Both default to an empty string and are created with the in-preset flag off.
        /// </summary>
        public SettingSimple<string> AdminSalt;
        public SettingSimple<string> AdminHashedPassword;

        public SettingSimple<bool> UsePasswords;
        public SettingSimple<bool> RequireAdminPasswordForAccountChanges;

        /// <summary>
        /// Defaults to 4 in SetDefaults and, like the other password settings, is created outside
        /// presets.
        /// </summary>
        public SettingSimple<int> MinimumPasswordLength;

        public SettingSimple<string> LastExportFolder;
        public SettingSimple<string> LastExportFileName;

        public SettingsAccounting() : base("ACCOUNT")
        {
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        private void CreateProperties()
        {
            // Each setting is built from its value parameter, its in-preset parameter and an
            // initial in-preset flag. The flag is true for the first four created here and false
            // for the other seven.
            AddToAllParams(
                (LastAccountName = SettingSimple<string>.CreateNew(
                    PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME, PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME_IN_PRESET, true)
                ));
            AddToAllParams(
                (PromptBeforeEveryBatchScan = SettingSimple<bool>.CreateNew(
                    PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN, PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN_IN_PRESET, true)
                ));
            AddToAllParams(
                (PromptBeforeEveryScan = SettingSimple<bool>.CreateNew(
                    PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYSCAN, PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYSCAN_IN_PRESET, true)
                ));
            AddToAllParams(
                (Comment = SettingSimple<string>.CreateNew(
                    PARAMETER_ID.ACCOUNT_COMMENT, PARAMETER_ID.ACCOUNT_COMMENT_IN_PRESET, true)
                ));
            AddToAllParams(
                (UsePasswords = SettingSimple<bool>.CreateNew(
                    PARAMETER_ID.ACCOUNT_USE_PASSWORD, PARAMETER_ID.ACCOUNT_USE_PASSWORD_IN_PRESET, false)
                ));
            AddToAllParams(
                (AdminHashedPassword = SettingSimple<string>.CreateNew(
                    PARAMETER_ID.ACCOUNT_ADMINHASHEDPASSWORD, PARAMETER_ID.ACCOUNT_ADMINHASHEDPASSWORD_IN_PRESET, false)
                ));
            AddToAllParams(
                (AdminSalt = SettingSimple<string>.CreateNew(
                    PARAMETER_ID.ACCOUNT_ADMINSALT, PARAMETER_ID.ACCOUNT_ADMINSALT_IN_PRESET, false)
                ));
            AddToAllParams(
                (MinimumPasswordLength = SettingSimple<int>.CreateNew(
                    PARAMETER_ID.ACCOUNT_MINIMUM_PASSWORD_LENGTH, PARAMETER_ID.ACCOUNT_MINIMUM_PASSWORD_LENGTH_IN_PRESET, false)
                ));
            AddToAllParams(
                (RequireAdminPasswordForAccountChanges = SettingSimple<bool>.CreateNew(
                    PARAMETER_ID.ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES, PARAMETER_ID.ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES_IN_PRESET, false)
                ));
            AddToAllParams(
                (LastExportFolder = SettingSimple<string>.CreateNew(
                    PARAMETER_ID.ACCOUNT_LAST_EXPORT_FOLDER, PARAMETER_ID.ACCOUNT_LAST_EXPORT_FOLDER_IN_PRESET, false)
                ));
            AddToAllParams(
                (LastExportFileName = SettingSimple<string>.CreateNew(
                    PARAMETER_ID.ACCOUNT_LAST_EXPORT_FILENAME, PARAMETER_ID.ACCOUNT_LAST_EXPORT_FILENAME_IN_PRESET, false)
                ));
            // Every setting created above appears in this array exactly once, so a newly added
            // setting must be added here as well to be included.
            ParamsWithNullArg = new ISettingPersistance[]
            {
                LastAccountName,
                PromptBeforeEveryBatchScan,
                PromptBeforeEveryScan,
                Comment,
                AdminHashedPassword,
                AdminSalt,
                MinimumPasswordLength,
                RequireAdminPasswordForAccountChanges,
                UsePasswords,
                LastExportFileName,
                LastExportFolder
            };
        }

        /// <summary>
        /// MinimumPasswordLength defaults to 4 and RequireAdminPasswordForAccountChanges to true.
        /// All other settings default to an empty string or false, and history is switched off for
        /// each of the eleven.
        /// </summary>
        private void SetDefaults()
        {
            LastAccountName.SetDefault("");
            PromptBeforeEveryBatchScan.SetDefault(false);
            PromptBeforeEveryScan.SetDefault(false);
            Comment.SetDefault("");
            AdminHashedPassword.SetDefault("");
            AdminSalt.SetDefault("");
            MinimumPasswordLength.SetDefault(4);
            RequireAdminPasswordForAccountChanges.SetDefault(true);
            UsePasswords.SetDefault(false);
            LastExportFolder.SetDefault("");
            LastExportFileName.SetDefault("");
            LastAccountName.UseHistory = false;
            PromptBeforeEveryBatchScan.UseHistory = false;
            PromptBeforeEveryScan.UseHistory = false;
            Comment.UseHistory = false;
            AdminHashedPassword.UseHistory = false;
            AdminSalt.UseHistory = false;
            MinimumPasswordLength.UseHistory = false;
            RequireAdminPasswordForAccountChanges.UseHistory = false;
            UsePasswords.UseHistory = false;
            LastExportFileName.UseHistory = false;
            LastExportFolder.UseHistory = false;
        }

        /// <summary>
        /// Resets all eleven settings, admin salt and hashed password included, unlike
        /// ResetUserSettings.
        /// </summary>
        private void ResetParamDefaults()
        {
            PromptBeforeEveryBatchScan.Reset();
            PromptBeforeEveryScan.Reset();
            LastAccountName.Reset();
            Comment.Reset();
            AdminHashedPassword.Reset();
            AdminSalt.Reset();
            MinimumPasswordLength.Reset();
            RequireAdminPasswordForAccountChanges.Reset();
            UsePasswords.Reset();
            LastExportFolder.Reset();
            LastExportFileName.Reset();
        }

        /// <summary>
        /// Resets only the four in-preset settings. Password options, admin credentials, the
        /// minimum length and the export location keep their current values.
        /// </summary>
        public void ResetUserSettings()
        {
            PromptBeforeEveryBatchScan.Reset();
            PromptBeforeEveryScan.Reset();
            LastAccountName.Reset();
            Comment.Reset();
        }

        /// <summary>
        /// SetDefaults runs before ResetParamDefaults so that each setting is reset against the
        /// defaults just assigned.
        /// </summary>
        public override void Reset()
        {
            SetDefaults();
            ResetParamDefaults();
        }

        /// <summary>
        /// Forwards change events of the four in-preset settings to this group's listeners, passing
        /// the same parameter id and forced flag. The other seven settings raise no group-level
        /// event here.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            LastAccountName.ParamChanged += (s, e) => FireParamChanged(e.paramId, e.bForced);
            PromptBeforeEveryBatchScan.ParamChanged += (s, e) => FireParamChanged(e.paramId, e.bForced);
            PromptBeforeEveryScan.ParamChanged += (s, e) => FireParamChanged(e.paramId, e.bForced);
            Comment.ParamChanged += (s, e) => FireParamChanged(e.paramId, e.bForced);
        }

        /// <summary>
        /// Returns false only when CheckPresetValid rejects the section; otherwise it returns true.
        /// presetGroups.Account is set when any of the four in-preset settings loads a non-null
        /// value, and the else-if chain stops at the first hit. Account is never cleared here, so a
        /// true value already present stays true.
        /// </summary>
        internal bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetSection, ref PresetGroups presetGroups)
        {
            if (!CheckPresetValid(ref profile, presetSection))
                return false;
            if (LastAccountName.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            else if (Comment.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            else if (PromptBeforeEveryBatchScan.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            else if (PromptBeforeEveryScan.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            return true;
        }

        internal bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            // A profile without the section counts as success, and no history actions are added.
            if (!profile.GetSectionNames().Contains(presetsection)) return true; //nothing to do
            // Each of the four in-preset settings is handed the caller's list; password and export
            // settings are never read from a preset here.
            LastAccountName.LoadSettingToHistory(profile, presetsection, ref historyActions);
            Comment.LoadSettingToHistory(profile, presetsection, ref historyActions);
            PromptBeforeEveryScan.LoadSettingToHistory(profile, presetsection, ref historyActions);
            PromptBeforeEveryBatchScan.LoadSettingToHistory(profile, presetsection, ref historyActions);
            return true;
        }
    }
} // namespace Galretia.Logic.Settings.Group
