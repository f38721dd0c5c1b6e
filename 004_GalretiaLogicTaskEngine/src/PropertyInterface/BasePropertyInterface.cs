namespace Galretia.Logic.TaskEngine.PropertyInterface
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using CTXPROPERTYINTERFACESCOMPLib;

    using DalneRio;

    /// <summary>
    /// Some general methods used by most of the sub-classes (common for all layers).
    /// </summary>
    public class BasePropertyInterface
    {
        #region Fields

        /// <summary>
        /// The property names filter.
        /// </summary>
        private readonly string filter;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePropertyInterface"/> class.
        /// </summary>
        /// <param name="engine">
        /// Task manager.
        /// </param>
        /// <param name="filter">
        /// Property filter.
        /// </param>
        public BasePropertyInterface(ManagedTaskEngine engine, string filter)
        {
            // All calls into the engine's unmanaged properties lock on Engine.thisLock, so access
            // from this object is serialized with other users of the same engine.
            this.Engine = engine;
            this.filter = filter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the engine.
        /// </summary>
        /// <value>The engine.</value>
        private ManagedTaskEngine Engine { get; set; }

        /// <summary>
        /// Gets the unmanaged properties.
        /// </summary>
        /// <value>The unmanaged properties.</value>
        private IGalretiaProperties UnmanagedProperties
        {
            get
            {
                return this.Engine.UnmanagedProperties;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Check if property name is supported.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> true if succeeded
        /// </returns>
        public bool IsSupported(string name)
        {
            // The lock guards the shared unmanaged property object against concurrent calls.
            lock (Engine.thisLock)
            {
                var result = this.UnmanagedProperties.get_IsPropertySupported(name);
                Log.WriteLine(Log.Level.Info, name + " : " + result);
                return result;
            }
        }

        /// <summary>
        ///  Gets property value for the given name.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> of the property.
        /// </returns>
        public virtual object GetValue(string name)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    var result = this.UnmanagedProperties.get_Property(name);
                    Log.WriteLine(Log.Level.Info, name + " : " + result);
                    return result;
                }
                catch (Exception ex)
                {
                    // Failures are passed to the engine and reported to the caller as null rather
                    // than thrown.
                    this.Engine.HandleException(ex, "Property=" + name);
                    return null;
                }
            }
        }

        /// <summary>
        ///  Sets the value of the named property.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <param name="value">
        /// Property value.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> true if succeeded.
        /// </returns>
        public virtual bool SetValue(string name, object value)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    Log.WriteLine(Log.Level.Info, name + " : " + value);
                    this.UnmanagedProperties.set_Property(name, value);
                    return true;
                }
                catch (Exception ex)
                {
                    // A failed set is reported through the engine handler and returns false; the
                    // device value is left as the engine left it.
                    this.Engine.HandleException(ex, string.Format("Property={0} : {1}", name, value));
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the value of the named property.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <param name="value">
        /// Property value.
        /// </param>
        /// <param name="correctValue">
        /// True to enable correction before setting property.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> true if succeeded.
        /// </returns>
        public virtual bool SetValue(string name, object value, bool correctValue)
        {
            // Correction may substitute the default, the nearest allowed choice or throw, before
            // the type check runs.
            if (correctValue)
            {
                value = this.CorrectValue(name, value);
            }

            var type = this.GetType(name);
            // An unknown type also results when the type query itself failed, so the value is not
            // sent.
            if (type == GalretiaPropertyType.galretiaPTUnknown)
            {
                return false;
            }

            return this.SetValue(name, value);
        }

        /// <summary>
        /// Verifies that the property is supported and its requested value is in range before the value is passed directly to sdk unmanaged state.
        /// </summary>
        /// <typeparam name="T">
        /// Any one of int, double, bool or String.
        /// </typeparam>
        /// <param name="property">
        /// The property.
        /// </param>
        /// <param name="value">
        /// The property value.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> true if succeeded
        /// </returns>
        public virtual bool CheckAndSetProperty<T>(string property, T value) where T : IComparable<T>
        {
            lock (Engine.thisLock)
            {
                var type = this.GetType(property);
                // Only interval properties are clamped; sets and strings pass through unchanged.
                // Example: range 0 to 100 turns 150 into 100 and -5 into 0.
                if (type == GalretiaPropertyType.galretiaPTInterval)
                {
                    T min, max, inc;
                    // If the range query fails, the value cannot be verified and is not sent.
                    if (!this.GetRange(property, out min, out max, out inc))
                    {
                        return false;
                    }
                    
                    if (value.CompareTo(min) < 0)
                    {
                        value = min;
                    }
                    else if (value.CompareTo(max) > 0)
                    {
                        value = max;
                    }
                }

                return this.SetValue(property, value);
            }
        }

        /// <summary>
        /// Gets the assigned default value of the named property.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> for the default value.
        /// </returns>
        public virtual object GetDefault(string name)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    var result = this.UnmanagedProperties.get_DefaultValue(name);
                    Log.WriteLine(Log.Level.Info, name + " : " + result);
                    return result;
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, "Property=" + name);
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the localized name directly from the given name.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <returns>
        /// The <see cref="string"/> localized name.
        /// </returns>
        public virtual string GetLocalizedName(string name)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    var result = this.UnmanagedProperties.get_LocalizedName(name);
                    Log.WriteLine(Log.Level.Info, name + " : " + result);
                    return result;
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, "Property=" + name);
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets property type for name.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <returns>
        /// The <see cref="GalretiaPropertyType"/> of the property.
        /// </returns>
        public virtual GalretiaPropertyType GetType(string name)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    var result = this.UnmanagedProperties.get_PropertyType(name);
                    Log.WriteLine(Log.Level.Info, name + " : " + result);
                    return result;
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, "Property=" + name);
                    return GalretiaPropertyType.galretiaPTUnknown;
                }
            }
        }

        /// <summary>
        /// Gets range for given name.
        /// </summary>
        /// <typeparam name="T">
        /// Int or Double.
        /// </typeparam>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <param name="min">
        /// Minimum value.
        /// </param>
        /// <param name="max">
        /// Maximum value.
        /// </param>
        /// <param name="inc">
        /// Increment value.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> true if succeeded.
        /// </returns>
        public virtual bool GetRange<T>(string name, out T min, out T max, out T inc) 
        {
            Log.WriteLine(Log.Level.Info, string.Format(CultureInfo.InvariantCulture, "Getting range for {0}", name));
            lock (Engine.thisLock)
            {
                try
                {
                    object tmin, tmax, tinc;
                    this.UnmanagedProperties.GetPropertyRange(name, out tmin, out tmax, out tinc);
                    Log.WriteLine(Log.Level.Info, name + " : " + tmin + " , " + tmax + " , " + tinc);
                    // The casts throw when T does not match the boxed type the engine returns;
                    // that lands in the catch and yields defaults with false.
                    min = (T)tmin;
                    max = (T)tmax;
                    inc = (T)tinc;
                    return true;
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, "Property=" + name);
                    min = default(T);
                    max = default(T);
                    inc = default(T);
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets enumeration for given name.
        /// </summary>
        /// <typeparam name="T">
        /// Int or string.
        /// </typeparam>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <param name="localized">
        /// True to retrieve the enumeration using localized names.
        /// </param>
        /// <returns>
        /// The <see cref="List"/> of int or string of the property.
        /// </returns>
        public virtual List<T> GetEnumeration<T>(string name, bool localized = false)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    object strSet, localStrSet;
                    this.UnmanagedProperties.GetPropertySettings(name, out strSet, out localStrSet);
                    var set = localized ? localStrSet : strSet;
                    // A null set gives an empty list; each element must be castable to T or the
                    // catch returns an empty list.
                    return set == null ? new List<T>() : (set as Array).Cast<T>().ToList();
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, "Property=" + name);
                    return new List<T>();
                }
            }
        }

        /// <summary>
        /// Gets the interesting property names if filtered.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/> of names otherwise all names if filter is empty.
        /// </returns>
        public virtual List<string> GetNames()
        {
            lock (Engine.thisLock)
            {
                try
                {
                    // The filter is a property on the shared engine; it is set only for the name
                    // query and reset to empty afterwards, which the lock keeps from interleaving
                    // with other callers.
                    this.SetValue("TE_NamesFilter", this.filter);
                    var galretiaCollection = (IGalretiaNames)this.UnmanagedProperties.PropertyNames;
                    this.SetValue("TE_NamesFilter", string.Empty);

                    var strings = new List<string>();
                    // The name collection is indexed from 1 up to Count inclusive.
                    for (int index = 1; index <= galretiaCollection.Count; index++)
                    {
                        strings.Add((string)galretiaCollection[index]);
                    }

                    return strings;
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, null);
                    return null;
                }
            }
        }

        /// <summary>
        /// The <see cref="bool"/> true if succeeded
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <param name="getSupported">
        /// Get accepted.
        /// </param>
        /// <param name="setSupported">
        /// Set acepted.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public virtual bool GetAccessRights(string name, out bool getSupported, out bool setSupported)
        {
            lock (Engine.thisLock)
            {
                try
                {
                    object isGetSupported, isSetSupported;
                    this.UnmanagedProperties.GetPropertyAccessRights(name, out isGetSupported, out isSetSupported);
                    Log.WriteLine(Log.Level.Info, name + " : " + isGetSupported + " , " + isSetSupported);
                    // Both rights are false whenever the query fails, so callers see a failed
                    // property as neither readable nor writable.
                    getSupported = (bool)isGetSupported;
                    setSupported = (bool)isSetSupported;
                    return true;
                }
                catch (Exception ex)
                {
                    this.Engine.HandleException(ex, "Property=" + name);
                    getSupported = false;
                    setSupported = false;
                    return false;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Conforms to interval.
        /// </summary>
        /// <typeparam name="T">
        /// Int or double.
        /// </typeparam>
        /// <param name="id">
        /// The property name.
        /// </param>
        /// <param name="minimum">
        /// The minimum.
        /// </param>
        /// <param name="maximum">
        /// The maximum.
        /// </param>
        /// <param name="value">
        /// The new value.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> non null if succeeded.
        /// </returns>
        private T ConformToInterval<T>(string id, T minimum, T maximum, T value) where T : IComparable<T>
        {
            // Check that the value is in the valid range
            if (value.CompareTo(minimum) < 0 || value.CompareTo(maximum) > 0)
            {
                // An out-of-range value is replaced by the property default, not clamped. Example:
                // range 0 to 10 with value 12 returns the default.
                return (T)this.GetDefault(id);
            }

            return value;
        }

        /// <summary>
        /// Conforms to interval.
        /// </summary>
        /// <param name="name">
        /// The property name.
        /// </param>
        /// <param name="value">
        /// The new value.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> non null if succeeded.
        /// </returns>
        private object ConformToInterval(string name, object value)
        {
            object min, max, inc;
            // Null from here makes CorrectValue throw ArgumentOutOfRangeException.
            if (!this.GetRange(name, out min, out max, out inc))
            {
                return null;
            }

            // The boxed type of min chooses the comparison type; value must unbox to that exact
            // type or the cast throws.
            if (min is double)
            {
                return this.ConformToInterval(name, (double)min, (double)max, (double)value);
            }

            if (min is int)
            {
                return this.ConformToInterval(name, (int)min, (int)max, (int)value);
            }

            Log.WriteLine(
                Log.Level.Error,
                string.Format(CultureInfo.InvariantCulture, "Invalid type ({0}) in ConformToInterval", value.GetType()));

            // For an unexpected range type the minimum is returned as the corrected value.
            return min;
        }

        /// <summary>
        /// Conforms to set.
        /// </summary>
        /// <param name="name">
        /// The property name.
        /// </param>
        /// <param name="value">
        /// The new value.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> non null if succeeded.
        /// </returns>
        private object ConformToSet(string name, object value)
        {
            var set = this.GetEnumeration<object>(name, false);

            // Empty set
            if (set.Count == 0)
            {
                // An empty string, not null, is returned so CorrectValue does not throw for a
                // property with no choices.
                return string.Empty;
            }

            // Check value
            for (var i = 0; i < set.Count; i++)
            {
                // Matching is by exact, case-sensitive string equality against the unlocalized
                // names.
                if ((string)value == (string)set[i])
                {
                    return set[i];
                }
            }

            // Return first available settings
            return set[0];
        }

        /// <summary>
        /// Corrects the value to match property settings.
        /// </summary>
        /// <param name="name">
        /// The property name.
        /// </param>
        /// <param name="value">
        /// The new value.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> with corrected value.
        /// </returns>
        private object CorrectValue(string name, object value)
        {
            if (value == null)
            {
                // Null is rejected up front because the conformers unbox or cast the value.
                throw new ArgumentNullException(name, "Value is out of valid range");
            }

            object result = null;
            var type = this.GetType(name);
            switch (type)
            {
                case GalretiaPropertyType.galretiaPTString:
                    result = value;
                    break;
                case GalretiaPropertyType.galretiaPTInterval:
                    result = this.ConformToInterval(name, value);
                    break;
                case GalretiaPropertyType.galretiaPTSet:
                    result = this.ConformToSet(name, value);
                    break;
                default:
                    // Other types leave result null, which is turned into
                    // ArgumentOutOfRangeException below.
                    Log.WriteLine(
                        Log.Level.Error,
                        string.Format(CultureInfo.InvariantCulture, "Invalid property type {0}", type.ToString()));
                    break;
            }

            if (result == null)
            {
                throw new ArgumentOutOfRangeException(name, "Value is out of valid range");
            }

            return result;
        }

        #endregion
    }
}
