/*
 * Extends a unit-range setting: it overrides only the getter of Value, which returns the base
 * value unchanged, and adds a set-only ValueInternal that writes through the base setter.
 * CreateNew builds the in-preset flag parameter through SettingSimple<double> and passes it by
 * reference to the constructor.
 */
using Galretia.Logic.Primitives;
using AMS.Profile;
using System;

namespace Galretia.Logic.Settings.Item
{
    public class SettingUnitRangeReadonly : SettingUnitRange
    {
        public SettingUnitRangeReadonly(ref CTParameter<Boolean> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(ref inPreset, param, galretiaUnits)
        {

        }

        public static new SettingUnitRangeReadonly CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            CTParameter<Boolean> param = SettingSimple<double>.CreateNewInPreset(paramInPreset, bIsInPreset);
            SettingUnitRangeReadonly result = new SettingUnitRangeReadonly(ref param, paramId, galretiaUnits);
            return result;
        }

        // the values should be immutable
        public override double Value
        {
            get
            {
                return base.Value;
            }
        }

        /// <summary>
        /// Set-only, so reads go through Value.
        /// </summary>
        public double ValueInternal
        {
            set
            {
                base.Value = value;
            }
        }
    }
}
