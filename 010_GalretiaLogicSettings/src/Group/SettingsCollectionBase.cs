/*
 * Groups settings into one collection that loads, saves, builds presets and stages history for
 * them against a single profile section given at construction. Two lists drive it: AllParams
 * answers change queries, while ParamsWithNullArg is the list the load, save, preset, history and
 * notify loops walk, with ParamsNotToSaveAndLoad excluding entries from plain load and save only.
 * Subclasses fill these lists and implement Reset, which UseDefaultSettings calls. Change events
 * from the listed settings are re-raised from the collection only once AddPropertyEventHandlers
 * has run, so it has to follow filling ParamsWithNullArg.
 */
using System.Collections.Generic;
using System.Linq;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Item;
using AMS.Profile;
using static Galretia.Logic.Primitives.CTConstants;
using Galretia.Logic.Primitives;
using Galretia.Logic.TaskEngine.PropertyInterface;

namespace Galretia.Logic.Settings.Group
{
    public abstract class SettingsCollectionBase : HistoryBase
    {
        IList<SettingBase> _allParams;
        IList<ISettingPersistance> _paramsWithNullArg;
        IList<ISettingPersistance> _paramsNotToSaveAndLoad;
        /// <summary>
        /// Set while ForceNotifyParams runs, so a notification that calls back into it returns at
        /// once instead of recursing.
        /// </summary>
        bool _bInForceNotify;
        public abstract void Reset();
        public IList<SettingBase> AllParams
        {
            get
            {
                if (_allParams == null)
                {
                    _allParams = new List<SettingBase>();
                }
                return _allParams;
            }
        }
        public void AddToAllParams(SettingBase param)
        {
            AllParams.Add(param);
        }
        /// <summary>
        /// Asks each setting in AllParams in turn and returns the first answer that is not -1: 1
        /// for a changed value, 0 for an unchanged one, and -1 when no setting recognised the id.
        /// With settings answering -1, 0 and 1 in that order the result is 0, and the third is
        /// never asked. Each setting receives valObj by value, so this method leaves it as it is.
        /// </summary>
        public int IsThisAChangedValueYouKnow(PARAMETER_ID id, ref object valObj)
        {
            int val;
            foreach (SettingBase item in AllParams)
            {
                val = item.IsThisAChangedValueYouKnow(valObj, id);
                if (val == 1)
                {
                    return 1;
                }
                if (val == 0)
                {
                    return 0;
                }
                // else must be -1
            }
            return -1;
        }
        
        protected SettingsCollectionBase(string sectionSettings)
        {
            SectionSettings = sectionSettings;
        }
        protected string SectionSettings { get; private set; }
        public IList<ISettingPersistance> ParamsWithNullArg
        {
            get
            {
                if (_paramsWithNullArg == null)
                {
                    _paramsWithNullArg = new List<ISettingPersistance>();
                }
                return _paramsWithNullArg;
            }
            set
            {
                _paramsWithNullArg = value;
            }
        }
        public IList<ISettingPersistance> ParamsNotToSaveAndLoad
        {
            get
            {
                if (_paramsNotToSaveAndLoad == null)
                {
                    _paramsNotToSaveAndLoad = new List<ISettingPersistance>();
                }
                return _paramsNotToSaveAndLoad;
            }
            set
            {
                _paramsNotToSaveAndLoad = value;
            }
        }
        /// <summary>
        /// Subscribes to each setting in ParamsWithNullArg and re-raises its change from the
        /// collection, keeping the setting's id and forced flag; settings added to the list
        /// afterwards are not subscribed, and each call adds one more subscription per setting.
        /// </summary>
        protected virtual void AddPropertyEventHandlers()
        {
            if (ParamsWithNullArg != null)
            {
                foreach (SettingBase param in ParamsWithNullArg)
                {
                    SettingBase settingValue = param;
                    settingValue.ParamChanged += (sender, a) =>
                    {
                        this.FireParamChanged(a.paramId, a.bForced);
                    };
                }
            }
        }
        /// <summary>
        /// Makes every setting in ParamsWithNullArg raise a forced change carrying its own
        /// parameter id, whether or not its value changed.
        /// </summary>
        public virtual void ForceNotifyParams()
        {
            if (_bInForceNotify)
            {
                return;
            }
            _bInForceNotify = true;
            foreach (SettingBase param in ParamsWithNullArg)
            {
                param.ForceNotifyValueChanged();
            }
            _bInForceNotify = false;
        }
        /// <summary>
        /// Reads each setting from SectionSettings unless ParamsNotToSaveAndLoad contains it;
        /// bNotify is passed on to decide whether each parameter raises its change.
        /// </summary>
        public virtual void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            foreach (ISettingPersistance iparam in ParamsWithNullArg)
            {
                if ((ParamsNotToSaveAndLoad == null) ||
                    (!ParamsNotToSaveAndLoad.Contains(iparam)))
                {
                    iparam.LoadSetting(profile, SectionSettings, bNotify);
                }
            }
        }
        /// <summary>
        /// Mirror of LoadSettings: writes the same filtered settings into SectionSettings.
        /// </summary>
        public virtual void SaveSettings(IProfile profile)
        {
            foreach (ISettingPersistance iparam in ParamsWithNullArg)
            {
                if ((ParamsNotToSaveAndLoad == null) ||
                    (!ParamsNotToSaveAndLoad.Contains(iparam)))
                {
                    iparam.SaveSetting(profile, SectionSettings);
                }
            }
        }

        /// <summary>
        /// Writes into sectionname only the settings whose InPreset flag is set, ignoring
        /// ParamsNotToSaveAndLoad, and reports true.
        /// </summary>
        public virtual bool DoCreatePreset(
            ref IProfile profile, string sectionname)
        {
            foreach (ISettingPersistance iparam in ParamsWithNullArg)
            {
                iparam.SaveSettingIfInPreset(profile, sectionname);
            }
            return true;
        }
        public virtual bool CheckPresetValid(
            ref IReadOnlyProfile profile,
            string presetsection)
        {
            return (profile.GetSectionNames().Contains(presetsection)) || true;
        }
        /// <summary>
        /// Changes no value itself: each setting that finds its key in presetsection appends
        /// commands to historyActions, so the caller decides when and how the preset is applied.
        /// </summary>
        protected void LoadSettingsToHistory(ref IReadOnlyProfile profile, string presetsection,
         ref List<HistoryAction> historyActions)
        {
            foreach (ISettingPersistance iparam in ParamsWithNullArg)
            {
                iparam.LoadSettingToHistory(profile, presetsection, ref historyActions);
            }
        }
        /// <summary>
        /// Restoring defaults is left entirely to the subclass Reset.
        /// </summary>
        public virtual void UseDefaultSettings()
        {
            Reset();
        }
    }
}
