/*
 * Defines the persistence contract that collections call, and SettingSimple, the setting that
 * holds one typed value in a CTParameter. Writes through Value go to DoSetValue, which wraps the
 * value in a genericParamSettingsCmd run by ExecuteCmd, so it is undoable when UseHistory is on;
 * the parameter's own change events are re-raised from the setting. Profile load and save delegate
 * to SettingBase's typed helpers, and preset loading only stages commands in a list for the caller
 * to run.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using DalneRio;
using AMS.Profile;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Primitives;
using Galretia.Logic.Features;

namespace Galretia.Logic.Settings.Item
{
    public interface ISettingPersistance
    {
        void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify);
        object LoadSetting(IReadOnlyProfile profile, string sSection);
        void SaveSetting(AMS.Profile.IProfile profile, string sSection);
        void AddValueToHistory(object val, ref List<HistoryAction> historyActions);
        void AddValueToHistory(object val);
        void LoadSettingToHistory(AMS.Profile.IReadOnlyProfile profile, string presetname, ref List<HistoryAction> historyActions);
        void SaveSettingIfInPreset(AMS.Profile.IProfile profile, string sSection);
    }
    public partial class SettingSimple<T> : SettingBase, ISettingPersistance
    {
        protected readonly CTParameter<T> m_var;
        /// <summary>
        /// Being static in a generic class, one list exists per type argument, shared by all
        /// settings of that T.
        /// </summary>
        static IList<PARAMETER_ID> _allParams;
        public SettingSimple(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
            m_var = new CTParameter<T>(param);
            // Forwards the parameter's change events so subscribers of the setting, such as a
            // collection, see each change of the stored value.
            m_var.ParamChanged += (sender, a) =>
            {
                this.FireParamChanged(a.paramId, a.bForced);
            };
        }
        public static SettingSimple<T> CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset = true)
        {
            CTParameter<bool> inPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            SettingSimple<T> setting = new SettingSimple<T>(ref inPreset, paramId);
            return setting;
        }
        public static IList<PARAMETER_ID> AllParams
        {
            get
            {
                if (_allParams == null)
                {
                    _allParams = new List<PARAMETER_ID>();
                }
                return _allParams;
            }
        }
        private static void AddToAllParams(PARAMETER_ID param)
        {
            AllParams.Add(param);
        }
        protected static CTParameter<bool> CreateNewInPreset(PARAMETER_ID paramInPreset, bool bVal)
        {
            CTParameter<bool> inPreset = new CTParameter<bool>(paramInPreset);
            inPreset.Set(bVal, false);
            return inPreset;
        }

        /// <summary>
        /// Answers -1 when the id is not this setting's, the candidate is null, or its runtime type
        /// differs from the stored value's; 1 when nothing is stored or the values differ; 0 when
        /// they match. Doubles match within 1e-9, so stored 1.0 against 1.0000000005 gives 0, and
        /// IndexedColorMap uses its own Equals.
        /// </summary>
        public override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            if (id != ParameterID) return -1;
            if (obj == null) return -1; // not handled

            bool bRet = true;
            Type type = obj.GetType();
            // Checked before the type test, so any non-null candidate counts as a change against
            // an empty stored value.
            if (m_var.Get() == null) return 1; // a value where none was stored is a change
            if (m_var.Get().GetType() != type)
            {
                return -1; // not handled
            }
            if (type.Equals(typeof(double)))
            {
                double val2 = (double)obj;
                double val1 = (double)(object)m_var.Get();

                if (Math.Abs(val2 - val1) < 0.000000001)
                {
                    bRet = false;
                }
            }
            else if (type.Equals(typeof(IndexedColorMap)))
            {
                IndexedColorMap val1, val2;
                val2 = obj as IndexedColorMap;
                val1 = m_var.Get() as IndexedColorMap;
                if (val1.Equals(val2))
                {
                    bRet = false;
                }
            }
            else
            {
                if (obj.Equals(m_var.Get()))
                {
                    bRet = false;
                }
            }
            if (bRet)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Restores the default directly on the parameter, without notification and without a
        /// history command, unlike setting Value.
        /// </summary>
        public void Reset()
        {
            m_var.Set(m_var.Default, false);
        }
        public void SetDefault(T val)
        {
            m_var.Default = val;
        }
        public virtual T Default
        {
            get { return m_var.Default; }
        }
        public virtual T Value
        {
            get
            {
                T val = m_var.Get();
                // The stored map is cloned so a caller editing the returned object cannot change
                // the stored map without a command.
                if(val!= null && val is IndexedColorMap)
                    return (T)(object)(val as IndexedColorMap).Clone();//clone to avoid problem with reference
                return val;
            }
            set
            {
                DoSetValue(value);
            }
        }
        protected virtual void DoSetValue(T value)
        {
            ExecuteCmd(new genericParamSettingsCmd<T>(value, m_var));
        }
        public override string ToString()
        {
            return string.Format("{0}", Value);
        }

        public virtual void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify)
        {
            base.LoadSetting(profile, sSection, m_var, bNotify);
        }
        public virtual object LoadSetting(IReadOnlyProfile profile, string sSection)
        {
            return base.LoadSetting(profile, sSection, m_var);
        }
        /// <summary>
        /// Stages, without running, a command that would set val; null is ignored, and any other
        /// val must be a T or the cast throws.
        /// </summary>
        public void AddValueToHistory(object val, ref List<HistoryAction> historyActions)
        {
            if (val != null)
            {
                historyActions.Add(new genericParamSettingsCmd<T>((T)val, m_var));
            }
        }
        /// <summary>
        /// Appends straight to the shared manager's HistoryActions list without executing the
        /// command.
        /// </summary>
        public void AddValueToHistory(object val)
        {
            if (val != null)
            {
                HistoryActionManager.Instance.HistoryActions.Add(new genericParamSettingsCmd<T>((T)val, m_var));
            }
        }
        /// <summary>
        /// A value found in the preset section yields two commands in this order: set the value,
        /// then mark the setting as in the preset; a missing key adds nothing.
        /// </summary>
        public void LoadSettingToHistory(AMS.Profile.IReadOnlyProfile profile, string presetname, ref List<HistoryAction> historyActions)
        {
            object val = base.LoadSetting(profile, presetname, m_var);
            if (val != null)
            {
                T val2 = (T)val;
                historyActions.Add(new genericParamSettingsCmd<T>(val2, m_var));
                historyActions.Add(new genericParamSettingsCmd<bool>(true, inPreset));
            }
        }
        public virtual void SaveSetting(IProfile profile, string sSection)
        {
            base.SaveSetting(profile, sSection, m_var);
        }
        public void SaveSettingIfInPreset(IProfile profile, string sSection)
        {
            if (InPreset)
            {
                SaveSetting(profile, sSection);
            }
        }
    }
}
