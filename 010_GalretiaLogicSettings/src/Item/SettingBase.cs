/*
 * Base for a single setting tied to one parameter id and to a boolean in-preset parameter handed
 * in by its creator. It provides the helpers concrete settings use to read a typed parameter from
 * a profile section, keyed by the parameter's string form and converted by GalretiaConvert, and to
 * write it back, plus a history-aware ExecuteCmd that is on by default.
 */
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;

namespace Galretia.Logic.Settings.Item
{
    public abstract class SettingBase : AvoidNestingObservable
    {
        protected readonly CTParameter<bool> inPreset;
        public SettingBase(ref CTParameter<bool> inPreset, PARAMETER_ID param)
        {
            this.inPreset = inPreset;
            UseHistory = true; // default
            ParameterID = param;
        }
        /// <summary>
        /// Default answer for change queries: -1 means this setting does not handle the id, so the
        /// collection asks the next one.
        /// </summary>
        public virtual int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            return -1;
        }
        public PARAMETER_ID ParameterID { get; private set; }
        public virtual void ForceNotifyValueChanged()
        {
            FireParamChanged(ParameterID, true);
        }
        public bool UseHistory { get; set; }
        public bool InPreset
        {
            get { return inPreset.Get(); }
            // Changes the preset flag through a command marked DONT_STORE, which still goes
            // through ExecuteCmd, so UseHistory decides whether the history manager runs it.
            set
            {
                genericParamSettingsCmd<bool> cmd = new genericParamSettingsCmd<bool>(value, inPreset, HISTORY_TYPE.DONT_STORE);
                ExecuteCmd(cmd);
            }
        }
        protected void ExecuteCmd(HistoryAction cmd)
        {
            if (UseHistory)
            {
                HistoryActionManager.Instance.AddAndExecuteCmd(cmd);
            }
            else
            {
                cmd.DoCmd();
            }
        }
        protected virtual bool ValidateValue(ref object newval, object value)
        {
            return true;
        }
        /// <summary>
        /// Applies the stored value to the parameter: a missing key, or an empty string for a
        /// non-string type, leaves the current value untouched, and a value that conversion turns
        /// into null is replaced by the parameter's default and logged. bNotify is passed to Set.
        /// </summary>
        protected void LoadSetting<T>(AMS.Profile.IReadOnlyProfile profile, string sSection,
            CTParameter<T> parameter, bool bNotify)
        {
            object objVal = profile.GetValue(sSection, parameter.ToString());
            if (objVal == null) return;

            if (typeof(T) != typeof(string) && (objVal as string) == "")
            {
                return; // workaround nGix bug
            }

            objVal = GalretiaConvert.DoObjectCorrection<T>(objVal);

            if (objVal != null)
            {
                T val = (T)objVal;
                parameter.Set(val, bNotify);
                return;            
            }
            else
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error,
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "error for {0}, using default value: {1} ", ParameterID.ToString(), parameter.Default));
                parameter.Set(parameter.Default, bNotify);
            }
        }
        /// <summary>
        /// Reads and converts without applying anything; unValidated receives the same object that
        /// is returned, and null means the key was missing or conversion gave null.
        /// </summary>
        protected object LoadSetting<T>(AMS.Profile.IReadOnlyProfile profile, string sSection,
            CTParameter<T> parameter,
            out object unValidated)
        {
            object objVal = profile.GetValue(sSection, parameter.ToString());
            if (objVal != null)
            {
                objVal = GalretiaConvert.DoObjectCorrection<T>(objVal);
            }

            unValidated = objVal;
            return objVal;
        }
        protected object LoadSetting<T>(AMS.Profile.IReadOnlyProfile profile, string sSection,
            CTParameter<T> parameter
            )
        {
            object objVal = profile.GetValue(sSection, parameter.ToString());
            if (objVal != null)
            {
                objVal = GalretiaConvert.DoObjectCorrection<T>(objVal);
            }
            return objVal;
        }
        /// <summary>
        /// A null value is logged and not written, so the profile keeps whatever it held before for
        /// that key.
        /// </summary>
        protected void SaveSetting<T>(AMS.Profile.IProfile profile, string sSection,
            CTParameter<T> parameter)
        {
            object val = parameter.Get();
            if (val != null)
            {
                profile.SetValue(sSection,
                    parameter.ToString(),
                    val);
            }
            else
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error,
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "length == null. section: {0}.", sSection));
            }
        }
    }
}
