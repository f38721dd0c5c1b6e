/*
 * Specialises SettingSimple for double, int and long values bounded by Min and Max and, for the
 * integer types, a step Increment. Two checks apply: DoSetValue drops out-of-range values before
 * any command is made, and ValidateValue, hooked into the parameter's CheckAndCorrectValue,
 * replaces bad values with the default instead of rejecting them. Until SetRange is called the
 * bounds are the default of T, so for int both are 0 and only 0 passes DoSetValue. Any other value
 * type is logged and refused.
 */
using Galretia.Logic.TaskEngine.PropertyInterface;
using DalneRio;
using System;
using System.Globalization;

namespace Galretia.Logic.Settings.Item
{
    /**
     * Range with minimum and maximum values and increment.
    */
    public class SettingRange<T> : SettingSimple<T>
    {
        public SettingRange(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
            // Registers ValidateValue with the parameter so it is consulted on the parameter's
            // side, separately from the range test in DoSetValue.
            m_var.CheckAndCorrectValue += ValidateValue;
        }
        public T Min { get; protected set; }
        public T Max { get; protected set; }
        public T Increment { get; protected set; }
       
        public static SettingRange<T> CreateNew(
            PARAMETER_ID paramId, PARAMETER_ID paramInPreset, bool bIsInPreset = true)
        {
            CTParameter<bool> inPreset = CreateNewInPreset(paramInPreset, bIsInPreset);
            SettingRange<T> setting = new SettingRange<T>(ref inPreset, paramId);
            return setting;
        }
        public void SetRange(T min, T max, T inc)
        {
            Min   = min;
            Max   = max;
            Increment = inc;
        }
        public void SetRange(PropertyRange<T> range)
        {
            Min = range.Min;
            Max = range.Max;
            Increment = range.Inc;
        }

        /// <summary>
        /// Accepts a value only within the inclusive bounds and hands it to the history-aware base;
        /// an out-of-range value is dropped without a log, so with Min 0 and Max 10 setting 11
        /// leaves the old value. Increment is not checked here.
        /// </summary>
        protected override void DoSetValue(T value)
        {
            if (Min == null || Max == null)
            {
                Log.WriteLine(Log.Level.Error,
                        "_min == null || _max == null"
                        );
                return;
            }
            object min = Min;
            object max = Max;
            if (value is double)
            {
                double val = (double)Convert.ChangeType(value, typeof(double));
                if (val >= (double)min && val <= (double)max)
                {
                    base.DoSetValue(value);
                    return;
                }
            }
            else if (value is int)
            {
                int val = (int)Convert.ChangeType(value, typeof(int));
                if (val >= (int)min && val <= (int)max)
                {
                    base.DoSetValue(value);
                    return;
                }
            }
            else if (value is long)
            {
                long val = (long)Convert.ChangeType(value, typeof(long));
                if (val >= (long)min && val <= (long)max)
                {
                    base.DoSetValue(value);
                    return;
                }
            }
            else
            {
                Log.WriteLine(Log.Level.Error,
                    String.Format(CultureInfo.InvariantCulture, 
                    "Invalid type {0}, value: {1}", value.GetType(), value
                    ));
            }
        }
        /// <summary>
        /// Returns false when a bound is null, leaving newval untouched, or for an unsupported
        /// type, leaving newval equal to the input; otherwise returns true even when the value was
        /// replaced. Out-of-range values become Default; for int and long with a positive Increment
        /// the distance from Min must also be a multiple of it: Min 2, Increment 5 keeps 12 (10 mod
        /// 5 is 0) but turns 9 into Default (7 mod 5 is 2). The step test runs on the value after
        /// any range replacement.
        /// </summary>
        protected override bool ValidateValue(ref object newval, object value)
        {
            if (Min == null || Max == null)
            {
                Log.WriteLine(Log.Level.Error,
                        "_min == null || _max == null"
                        );
                return false;
            }
            object min = Min;
            object max = Max;
            newval = value;
            if (value is double)
            {
                if ((double)newval < (double)min)
                    newval = (object)Default;
                if ((double)newval > (double)max)
                    newval = (object)Default;
            }
            else if (value is int)
            {
                object inc = Increment;
                if ((int)newval < (int)min)
                    newval = (object)Default;
                if ((int)newval > (int)max)
                    newval = (object)Default;

                // A zero or negative Increment disables the step test.
                if ( (int) inc > 0)
                {
                    int mod;
                    Math.DivRem((int)newval - (int)min, (int)inc, out mod);
                    if (mod != 0)
                    {
                        newval = (object)Default;
                    }
                }
            }
            else if (value is long)
            {
                object inc = Increment;
                if ((long)newval < (long)min)
                    newval = (object)Default;
                if ((long)newval > (long)max)
                    newval = (object)Default;

                if ((long)inc > 0)
                {
                    long mod;
                    Math.DivRem((long)newval - (long)min, (long)inc, out mod);
                    if (mod != 0)
                    {
                        newval = (object)Default;
                    }
                }
            }
            else
            {
                Log.WriteLine(Log.Level.Error,
                    String.Format(CultureInfo.InvariantCulture,
                        "Invalid type {0}, value: {1}", value.GetType(), value
                        ));
                return false;
            }
            return true;
        }
    }
}
