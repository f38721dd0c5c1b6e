/*
 * Contract for settings that load from a read-only profile section, load preset values into a
 * history action list, and save to a writable profile section.
 */
using AMS.Profile;
using Galretia.Logic.Primitives.History;
using System.Collections.Generic;

namespace Galretia.Logic.Settings.Item
{
    public interface ISettingPersistance
    {
        void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify);
        void LoadSettingToHistory(IReadOnlyProfile profile, string presetname, ref List<HistoryAction> historyActions);
        void SaveSetting(IProfile profile, string sSection);
        /// <summary>
        /// Takes the same arguments as SaveSetting, so implementers decide from their own preset
        /// state whether anything is written.
        /// </summary>
        void SaveSettingIfInPreset(IProfile profile, string sSection);
    }
}
