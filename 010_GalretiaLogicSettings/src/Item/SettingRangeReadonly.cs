/*
 * A range setting whose Value can only be read. Code that owns it writes through the write-only
 * ValueInternal, which sets the base value.
 */
using Galretia.Logic.Primitives;

namespace Galretia.Logic.Settings.Item
{
    public class SettingRangeReadonly<T> : SettingRange<T>
    {
        public SettingRangeReadonly (ref CTParameter<bool> inPreset, PARAMETER_ID param) : base(ref inPreset, param){}

        /// <summary>
        /// Builds the InPreset parameter first, because the constructor takes it by ref.
        /// </summary>
        public static SettingRangeReadonly<T> CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset = true)
        {
            CTParameter<bool> inPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingRangeReadonly<T>(ref inPreset, paramId);            
        }

        public override T Value { get { return base.Value; } }
        public T ValueInternal { set { base.Value = value; } }
    }
}
