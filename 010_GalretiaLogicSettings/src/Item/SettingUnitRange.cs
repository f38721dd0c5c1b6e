/*
 * A ranged double setting that keeps its value, default, minimum, maximum and increment in hd96
 * coordinates and converts them to or from the current units on each access. The Raw members read
 * or write hd96 values directly. A UnitsChanged event raises a forced change for the parameter.
 * ValidateValue is attached to the stored parameter so that each new value is checked against the
 * hd96 range.
 */
using Galretia.Logic.Primitives.History;
using System;
using System.Collections.Generic;
using Galretia.Logic.Primitives;

namespace Galretia.Logic.Settings.Item
{
    public class SettingUnitRange : SettingRange<double>
    {
        private readonly GalretiaUnits galretiaUnits;

        public SettingUnitRange(ref CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits) : base(ref inPreset, param)
        {
            this.galretiaUnits = galretiaUnits;
            galretiaUnits.UnitsChanged += () => FireParamChanged(param, true);
            m_var.CheckAndCorrectValue += ValidateValue;
        }

        public static SettingUnitRange CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            CTParameter<bool> boolInPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingUnitRange(ref boolInPreset, paramId, galretiaUnits);
        }

        /// <summary>
        /// Uses the same rule as the unit setting. It returns -1 for a foreign id, a null or a
        /// mismatched type, 0 when a double is within half a pixel of Value in current units, and 1
        /// otherwise.
        /// </summary>
        public override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            if (id != ParameterID)
                return -1;
            Type newType = obj != null ? obj.GetType() : null;
            if (obj == null ||
                m_var.Get().GetType() != newType)
                return -1; // wrong type
            if (newType.Equals(typeof(double)))
            {
                object curVal = Value;
                if (Math.Abs((double)obj - (double)curVal) < galretiaUnits.ConvertToCurrent(0.5, unitType.Pixels))
                {
                    return 0;
                }
            }
            return 1;
        }

        public void Reset()
        {
            m_var.Set(m_var.Default, false);
        }

        public void SetDefault(double val)
        {
            m_var.Default = galretiaUnits.ConvertFromCurrent(val, unitType.hd96_coordinates);
        }

        /// <summary>
        /// Takes hd96 coordinates as given, whereas SetDefault converts from current units.
        /// </summary>
        public void SetRawDefault(double val)
        {
            m_var.Default = val;
        }

        public double Default
        {
            get { return galretiaUnits.ConvertToCurrent(m_var.Default, unitType.hd96_coordinates); }
        }

        public override double Value
        {
            get { return galretiaUnits.ConvertToCurrent(base.Value, unitType.hd96_coordinates); }
            set { base.Value = galretiaUnits.ConvertFromCurrent(value, unitType.hd96_coordinates); }
        }

        /// <summary>
        /// Reads and writes the hd96 value through the base property, bypassing the conversion done
        /// by Value.
        /// </summary>
        public double RawValue
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        /// <summary>
        /// All three arguments, the increment included, are converted to hd96 before storage. Min,
        /// Max and Increment therefore read back in whichever unit is current at read time.
        /// </summary>
        public void SetRange(double min, double max, double inc)
        {
            SetRawRange(galretiaUnits.ConvertFromCurrent(min, unitType.hd96_coordinates), galretiaUnits.ConvertFromCurrent(max, unitType.hd96_coordinates),
                galretiaUnits.ConvertFromCurrent(inc, unitType.hd96_coordinates));
        }

        public void SetRawRange(double min, double max, double inc)
        {
            base.SetRange(min, max, inc);
        }

        public double Min
        {
            get { return galretiaUnits.ConvertToCurrent(base.Min, unitType.hd96_coordinates); }
        }

        public double Max
        {
            get { return galretiaUnits.ConvertToCurrent(base.Max, unitType.hd96_coordinates); }
        }

        public double Increment
        {
            get { return galretiaUnits.ConvertToCurrent(base.Increment, unitType.hd96_coordinates); }
        }

        public void AddValueToHistory(double val, ref System.Collections.Generic.List<HistoryAction> historyActions)
        {
            double hd96value = galretiaUnits.ConvertFromCurrent(val, unitType.hd96_coordinates);
            historyActions.Add(new genericParamSettingsCmd<double>(hd96value, m_var));
        }

        public void AddValueToHistory(double val)
        {
            double hd96value = galretiaUnits.ConvertFromCurrent(val, unitType.hd96_coordinates);
            HistoryActionManager.Instance.HistoryActions.Add(new genericParamSettingsCmd<double>(hd96value, m_var));
        }


        /// <summary>
        /// Logs an error and returns false when Min equals Max. Otherwise a value outside the range
        /// is replaced by the raw default rather than clamped. With Min 0, Max 100 and Default 50,
        /// a new value of 120 or -5 becomes 50, while 80 passes through. All comparisons use hd96
        /// values, and the default itself is not checked against the range.
        /// </summary>
        protected override bool ValidateValue(ref object newval, object value)
        {
            if (base.Min == base.Max)
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "base.Min == base.Max == {0}.", base.Min));
                return false;
            }
            object nmin = base.Min;
            object nmax = base.Max;
            newval = value;
            if (((double)newval) < (double)nmin)
            {
                newval = base.Default;
            }
            if (((double)newval) > (double)nmax)
            {
                newval = base.Default;
            }
            return true;
        }
    }
}
