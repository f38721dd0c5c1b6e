/*
 * A double setting whose value is held in hd96 coordinates but exposed in the current units. Every
 * getter converts to current units, and every setter, default and history entry converts from
 * them. Subscribing to UnitsChanged makes a unit switch raise a forced change event for this
 * parameter.
 */
using System;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;

namespace Galretia.Logic.Settings.Item
{
    public class SettingUnit : SettingSimple<double>
    {
        private readonly GalretiaUnits galretiaUnits;

        public SettingUnit(ref CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits) : base(ref inPreset, param)
        {
            this.galretiaUnits = galretiaUnits;
            galretiaUnits.UnitsChanged += () => FireParamChanged(param, true);
        }

        public static SettingUnit CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            CTParameter<bool> boolInPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingUnit(ref boolInPreset, paramId, galretiaUnits);
        }

        /// <summary>
        /// Returns -1 for another parameter id, a null object or a type unlike the stored value.
        /// For a double it returns 0 when the difference from Value is below half a pixel, both
        /// measured in current units, and 1 otherwise. For example, if half a pixel is 0.13 in the
        /// current unit, 10.00 against 10.10 gives 0 and against 10.20 gives 1.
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

        /// <summary>
        /// Copies the stored default into the value with no conversion, since both are kept in hd96
        /// coordinates.
        /// </summary>
        public void Reset()
        {
            m_var.Set(m_var.Default, false);
        }

        public void SetDefault(double val)
        {
            m_var.Default = galretiaUnits.ConvertFromCurrent(val, unitType.hd96_coordinates);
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

        public void AddValueToHistory(double val, ref System.Collections.Generic.List<HistoryAction> historyActions)
        {
            // The value is converted to hd96 so the history command holds the same unit as the
            // stored value. The overload below adds to the shared HistoryActionManager list
            // instead of a caller-supplied one.
            double hd96value = galretiaUnits.ConvertFromCurrent(val, unitType.hd96_coordinates);
            historyActions.Add(new genericParamSettingsCmd<double>(hd96value, m_var));
        }

        public void AddValueToHistory(double val)
        {
            double hd96value = galretiaUnits.ConvertFromCurrent(val, unitType.hd96_coordinates);
            HistoryActionManager.Instance.HistoryActions.Add(new genericParamSettingsCmd<double>(hd96value, m_var));
        }
    }
} // namespace Galretia.Logic.Settings.Item
