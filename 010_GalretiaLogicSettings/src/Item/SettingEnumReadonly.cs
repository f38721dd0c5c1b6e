/*
 * Derives from SettingEnum<T> and overrides only the getter of Value. It also adds ValueInternal,
 * a write-only property that forwards assignments to the base setter.
 */
using Galretia.Logic.Primitives;
using AMS.Profile;

namespace Galretia.Logic.Settings.Item
{
    public class SettingEnumReadonly<T> : SettingEnum<T>
    {
        public SettingEnumReadonly(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param) { }
        /// <summary>
        /// bIsInPreset defaults to true. The in-preset flag is built through
        /// SettingSimple&lt;T&gt;.CreateNewInPreset and then passed by ref to the constructor.
        /// </summary>
        public static SettingEnumReadonly<T> CreateNew(PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset = true)
        {
            CTParameter<bool> inPreset = SettingSimple<T>.CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingEnumReadonly<T>(ref inPreset, paramId);
        }
        public override T Value
        {
            get
            {
                return base.Value;
            }
        }
        /// <summary>
        /// Has no getter, so values are read back only through Value.
        /// </summary>
        public T ValueInternal
        {
            set
            {
                base.Value = value;
            }
        }
    }
}
