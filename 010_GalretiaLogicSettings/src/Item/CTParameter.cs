/*
 * A single named parameter holding a value of type T, which raises ParamChanged through Observable
 * when Set stores a different value. Set ignores near-equal doubles and equal IndexedColorMap
 * values. It then lets CheckAndCorrectValue subscribers replace the incoming value, stores it and
 * optionally notifies. IndexedColorMap values are cloned when read and, once a map is already
 * stored, when set.
 */
using System;
using DalneRio;

using AMS.Profile;
using Galretia.Logic.Features;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Settings.Preset;
namespace Galretia.Logic.Settings.Item
{
    [Serializable]
    public class CTParameter<T> : Observable
    {
        public T Default { get; set; }

        public CTParameter(PARAMETER_ID id)
        {
            ID = id;
        }

        public PARAMETER_ID ID { get; private set; }

        private T _val;
        public T Get()
        {
            // An IndexedColorMap is returned as a clone, so callers cannot alter the stored map;
            // other values are returned as they are.
            if ( _val != null &&
                _val is IndexedColorMap)
                return (T)(object)(_val as IndexedColorMap).Clone();
            return (_val);
        }

        /// <summary>
        /// A handler gets the candidate value by ref and the original value; returning true makes
        /// Set adopt whatever newval then holds. With several subscribers, only the last handler's
        /// return value counts.
        /// </summary>
        public delegate bool CheckAndCorrectValueHandler(ref object newval, object value);
        private CheckAndCorrectValueHandler checkAndCorrectValue;

        public event CheckAndCorrectValueHandler CheckAndCorrectValue
        {
            add { checkAndCorrectValue += value; }
            remove { checkAndCorrectValue -= value; }
        }

        public bool Set(T val, bool bNotify)
        {
            // The early-out checks run only once a value is stored, so the first Set always goes
            // on.
            if (_val != null)
            {
                // The check allows to compare double values with small diff
                if (_val.GetType() == typeof(double))
                {
                    // Doubles within 1e-9 count as unchanged: with 0.3 stored, setting 0.1 + 0.2
                    // returns false.
                    if (Math.Abs(((double)(object)val) - (double)(object)_val) < 1e-9) return false;
                }
                else if (_val is IndexedColorMap)
                {
                    IndexedColorMap v = (val as IndexedColorMap);
                    IndexedColorMap _v = (_val as IndexedColorMap);
                    if (_v.Equals(v))
                        return false;
                    // The incoming map is cloned so later changes to the caller's object do not
                    // reach the stored value.
                    val = (T)(object) v.Clone();
                }
                else if (_val.Equals(val))
                    return false;
            }
            if (checkAndCorrectValue != null)
            {
                object obj = val;
                if (checkAndCorrectValue(ref obj, val))
                {
                    val = (T)obj;
                }
            }

            // A corrected value equal to the stored one is neither stored nor announced, yet Set
            // still returns true.
            if (_val == null || !_val.Equals(val))
            {
                _val = val;
                if (bNotify)
                    FireParamChanged(ID, false);
            }
            return true;
        }

        public override string ToString()
        {
            if (_val != null)
            {
                if (_val.GetType() == typeof(Guid))
                    return (_val.ToString());
            }
            
            // Guid values print as the Guid itself. Other values print the parameter id with a
            // leading FILE_ or SCAN_ removed, so FILE_PRESET becomes PRESET.
            string s = ID.ToString();
            // Remove prefixes (older conventions)
            if (s.StartsWith("FILE_", StringComparison.OrdinalIgnoreCase) ||
                    s.StartsWith("SCAN_", StringComparison.OrdinalIgnoreCase))
                return s.Substring(5);
            return ID.ToString();
        }
    }

}
