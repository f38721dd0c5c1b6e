using Galretia.Logic.Primitives;

namespace Galretia.Logic.Settings.Item
{
    /// <summary>
    /// Setting class derived ftom SettingUnit and usef readonly parameters for general use.
    /// Example usage: 
    /// SettingUnitReadonly xOffSetPreset = SettingUnitReadonly.CreateNew(PARAMETER_ID.STR_XOFFSET_IN,
    ///                                                                                PARAMETER_ID.IN_PRESET_HOLDER,
    ///                                                                                false, GalretiaUnits.CurrentInt);
    /// 
    /// xOffSetPreset. ValueInternal = x_Offset; return value as string with unit as: 
    /// string xOffsetStr = xOffSetPreset.ValueInUnitString;
    /// </summary>
    public class SettingUnitReadonly : SettingUnit
    {
        public SettingUnitReadonly(ref CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits) : base(ref inPreset, param, galretiaUnits) {}
        /// <summary>
        /// To create new SettingUnit specify two PARAMETER_ID:ID of the value PARAMETER_ID and the ID of the InPreset
        /// value (both can be acquired from Galretia.Logic.Settings.Item.PARAMETER_ID). Additional specify the default InPreset 
        /// value.
        /// </summary>
        public static SettingUnitReadonly CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset,  GalretiaUnits galretiaUnits)
        {
            CTParameter<bool> inPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingUnitReadonly(ref inPreset, paramId, galretiaUnits);
        }
        /// <summary>
        /// Hides the base setter, so callers can only read the value. It is written only through
        /// ValueInternal.
        /// </summary>
        public new double Value{get { return base.Value; }}
        /// <summary>
        /// A write-only setter used by internal code to set the value while the public Value stays
        /// read-only.
        /// </summary>
        public double ValueInternal { set { base.Value = value; } }
    }
}
