/*
 * Variant of SettingSimple whose Value is overridden with only a getter, adding a write-only
 * ValueInternal that sets through the base Value, so values still pass DoSetValue and the history
 * path. Its CreateNew, unlike the base one, requires the in-preset flag explicitly.
 */
namespace Galretia.Logic.Settings.Item
{
    /*
     * readonly setting, 0 - invisible, always in preset
     */
    public class SettingSimpleReadonly<T>: SettingSimple<T>
    {
        public SettingSimpleReadonly(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
        }
        public static SettingSimpleReadonly<T> CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            CTParameter<bool> inPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            SettingSimpleReadonly<T> setting = new SettingSimpleReadonly<T>(ref inPreset, paramId);
            return setting;
        }
        public override T Value
        {
            get
            {
                return base.Value;
            }
        }
        public T ValueInternal
        {
            set
            {
                base.Value = value;
            }
        }
    }
}
