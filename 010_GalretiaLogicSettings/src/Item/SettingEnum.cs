/*
 * Keeps a setting of type T within a set of allowed values, each paired with a display text at the
 * same index. SetValidEnumsUnfiltered stores the full value and text lists, and an optional filter
 * narrows them into cached lists (ValidEnums, ValidEnumStrings). Those caches are cleared whenever
 * the full lists or the filter change, and are rebuilt on the next read. The constructor hooks
 * ValidateValue into the parameter's check, so a value outside the set is swapped for Default.
 * Setting by value or by text, saving, and localized reading all map between the two lists by
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using AMS.Profile;

namespace Galretia.Logic.Settings.Item
{
    public class SettingEnum<T> : SettingSimple<T>
    {
        /// <summary>
        /// Filtered cache; null means not yet built, or nothing to build it from.
        /// </summary>
        private List<T> _ValidEnums = null;

        private List<System.String> _ValidEnumStrings = null;

        /// <summary>
        /// Null means no filtering: every unfiltered value is allowed.
        /// </summary>
        private IList<T> _ValidEnumsFilter = null;

        /// <summary>
        /// Full lists; the value at index i pairs with the text at index i of
        /// _ValidEnumStringsUnfiltered.
        /// </summary>
        private List<T> _ValidEnumsUnfiltered = null;

        private List<System.String> _ValidEnumStringsUnfiltered = null;

        public SettingEnum(ref CTParameter<System.Boolean> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
            // Every value the parameter checks passes through ValidateValue from here on.
            m_var.CheckAndCorrectValue += new CTParameter<T>.CheckAndCorrectValueHandler(ValidateValue);
        }

        public static SettingEnum<T> CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, Boolean bIsInPreset = true)
        {
            // The in-preset flag parameter is created first because the constructor takes it by
            // ref.
            var paraminpreset = CreateNewInPreset(paramInPreset, bIsInPreset);

            SettingEnum<T> ret = new SettingEnum<T>(ref paraminpreset, paramId);
            return ret;
        }


        public override T Default
        {
            get
            {
                // Falls back in order: base default if unfiltered or allowed by the filter, else
                // the first allowed value, else default(T). Example: filter {B, C}, base default
                // A, ValidEnums [B, C] gives B.
                if (ValidEnumsFilter == null || ValidEnumsFilter.Contains(base.Default))
                {
                    return base.Default;
                }
                else if (ValidEnums != null && ValidEnums.Count > 0)
                {
                    return ValidEnums[0];
                }
                else
                {
                    return default(T);
                }
            }
        }

        public List<T> ValidEnums
        {
            get
            {
                // If the unfiltered lists were never set, the rebuild leaves this null, so every
                // read retries.
                if (_ValidEnums == null)
                {
                    UpdateFilteredEnumsAndStrings();
                }
                return _ValidEnums;
            }
        }

        public List<String> ValidEnumStrings
        {
            get
            {
                if (_ValidEnumStrings == null)
                {
                    UpdateFilteredEnumsAndStrings();
                }
                return _ValidEnumStrings;
            }
        }

        private void ClearValidEnumsFiltered()
        {
            _ValidEnums = null;
            _ValidEnumStrings = null;
        }

        public virtual IList<T> ValidEnumsFilter
        {
            get
            {
                return _ValidEnumsFilter;
            }
            set
            {
                _ValidEnumsFilter = value;
                // Dropping the caches makes the next read of ValidEnums apply the new filter.
                ClearValidEnumsFiltered();
            }
        }

        private void UpdateFilteredEnumsAndStrings()
        {
            if (_ValidEnumsUnfiltered == null || _ValidEnumStringsUnfiltered == null)
            {
                _ValidEnums = null;
                _ValidEnumStrings = null;
            }
            else
            {
                if (_ValidEnumsFilter == null)
                {
                    // Copies, so changes to the caches never reach the unfiltered lists.
                    _ValidEnums = new List<T>(_ValidEnumsUnfiltered);
                    _ValidEnumStrings = new List<String>(_ValidEnumStringsUnfiltered);
                }
                else
                {
                    _ValidEnums = new List<T>();
                    _ValidEnumStrings = new List<String>();
                    // Indexes both unfiltered lists with one counter; a value without a text at its
                    // index uses ToString as its text.
                    for (int i = 0; i < _ValidEnumsUnfiltered.Count; i++)
                    {
                        // Results keep the unfiltered order, not the filter's order.
                        if (_ValidEnumsFilter.Contains(_ValidEnumsUnfiltered[i]))
                        {
                            _ValidEnums.Add(_ValidEnumsUnfiltered[i]);
                            _ValidEnumStrings.Add(i < _ValidEnumStringsUnfiltered.Count ? _ValidEnumStringsUnfiltered[i] : _ValidEnumsUnfiltered[i].ToString());
                        }
                    }
                }
            }
        }

        public void SetValidValue()
        {
            // Picks the first filter entry, in filter order, that is still allowed, else the first
            // allowed value. Example: unfiltered [A, B, C], filter [C, B] gives ValidEnums [B, C]
            // and sets C.
            if (ValidEnums == null || ValidEnums.Count <= 0)
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, "No valid values");
            }
            else if (ValidEnumsFilter != null)
            {
                foreach (var v in ValidEnumsFilter)
                {
                    if (ValidEnums.Contains(v))
                    {
                        Value = v;
                        return;
                    }
                }
                Value = ValidEnums[0];
            }
            else
            {
                Value = ValidEnums[0];
            }
        }

        public void SetValidEnumsUnfiltered()
        {
            // Uses every declared member of T. Enum.GetValues throws ArgumentException when T is
            // not an enum type.
            SetValidEnumsUnfiltered((System.Enum.GetValues(typeof(T)).Cast<T>()).ToList());
        }

        public void SetValidEnumsUnfiltered(IList<T> validEnums)
        {
            if (validEnums == null)
            {
                SetValidEnumsUnfiltered(null, null);
            }
            else
            {
                IList<System.String> validEnumStrings = new List<System.String>();
                for (int i = 0; i < validEnums.Count; i++)
                {
                    // Without given texts, each value's ToString becomes its display text.
                    validEnumStrings.Add(validEnums[i].ToString());
                }
                SetValidEnumsUnfiltered(validEnums, validEnumStrings);
            }
        }

        public void SetValidEnumsUnfiltered(IList<T> validEnums, IList<String> validEnumStrings)
        {
            // A null list counts as empty. ValidEnums then becomes an empty list, not null, so
            // ValidateValue swaps every value for Default.
            if (validEnums == null)
            {
                validEnums = new List<T>();
            }
            if (validEnumStrings == null)
            {
                validEnumStrings = new List<String>();
            }
            // A length mismatch is only logged; both lists are still stored as given.
            if (validEnums.Count != validEnumStrings.Count)
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, "Length of enums and strings differ.");
            }
            // Copies, so later changes to the caller's lists have no effect here.
            _ValidEnumsUnfiltered = new List<T>(validEnums);
            _ValidEnumStringsUnfiltered = new List<String>(validEnumStrings);
            ClearValidEnumsFiltered();
        }

        protected override System.Boolean ValidateValue(ref object newval, object value)
        {

            // Null only while no unfiltered lists have been set.
            if (ValidEnums == null)
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "_ValidEnums == null ({0})", m_var));
                return false;
            }

            // Unboxing cast; a boxed value that is not a T throws InvalidCastException.
            if (ValidEnums.Contains((T)value))
            {
                return true;
            }
            else
            {
                // An out-of-set value is replaced rather than rejected. Example: ValidEnums [B,
                // C], value A, so newval becomes Default.
                newval = Default;
                return true;
            }
        }

        public override object LoadSetting(AMS.Profile.IReadOnlyProfile profile, String presetname)
        {
            return LoadSetting<T>(profile, presetname, m_var);
        }

        public object LoadSetting(AMS.Profile.IReadOnlyProfile profile, String presetname, out object unValidated)
        {
            return LoadSetting<T>(profile, presetname, m_var, out unValidated);
        }

        public void SaveSetting(IProfile profile, String sSection, String name)
        {
            // Reads through the property, so the cache is rebuilt after a change and the
            // display-text path is taken whenever a set exists.
            if (this.ValidEnumStrings != null)
            {
                // A stored value equal to one of the texts is swapped for the value at the same
                // index; otherwise the stored value is written as it is.
                object value = m_var.Get();
                for (int i = 0; i < _ValidEnumStrings.Count; i++)
                {
                    if (value.Equals(_ValidEnumStrings[i]))
                    {
                        value = ValidEnums[i];
                        break;
                    }
                }
                // A value whose text is empty is not written to the profile.
                if (value.ToString().Length > 0)
                {
                    profile.SetValue(sSection, name, value);
                }
            }
            else
            {
                // Taken only while no value set has been given.
                SaveSetting<T>(profile, sSection, m_var);
            }
        }

        public System.String ValueLocalized
        {
            get
            {
                T value = Value;
                if (ValidEnumStrings != null && ValidEnums.Contains(value))
                {
                    // Value-to-text mapping by shared index; a value outside the set falls back to
                    // ToString.
                    return ValidEnumStrings[ValidEnums.IndexOf(value)];
                }
                return value.ToString();
            }
            set
            {
                // Text-to-value mapping by shared index; an unknown text is only logged, and the
                // value stays unchanged.
                if (ValidEnumStrings != null && ValidEnumStrings.Contains(value.ToString()))
                {
                    // Calls the base setter directly, since a value taken from ValidEnums needs no
                    // further check.
                    base.DoSetValue(ValidEnums[ValidEnumStrings.IndexOf(value.ToString())]);
                }
                else
                {
                    DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "_ValidEnumStrings does not contain {0}.", value));
                }
            }
        }

        protected override void DoSetValue(T value)
        {
            // Accepts an allowed value, or a value whose ToString matches a display text, mapped
            // to the value at that text's index.
            if (ValidEnums != null && ValidEnums.Contains(value))
            {
                base.DoSetValue(value);
            }
            else if (ValidEnumStrings != null && ValidEnumStrings.Contains(value.ToString()))
            {
                base.DoSetValue(ValidEnums[ValidEnumStrings.IndexOf(value.ToString())]);
            }
            else
            {
                // Neither match: the value is not set, only logged.
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "_ValidEnums and _ValidEnumStrings does not contain {0}.", value));
            }
        }
    }
}
