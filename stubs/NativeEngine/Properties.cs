// Stand-in for the native engine's COM interop (CTXPROPERTYINTERFACESCOMPLib): the property
// interfaces of the scanner/printer engine, served by no registry and bound to devices. This is a
// plain managed property store with ranges, sets, access rights and change hooks, so that
// Galretia.Logic.TaskEngine runs without the native engine.
namespace CTXPROPERTYINTERFACESCOMPLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;

    public enum GalretiaPropertyType
    {
        galretiaPTUnknown = 0,
        galretiaPTInterval = 1,
        galretiaPTString = 2,
        GALRETIA_PROPERTY_TYPE_STRING = 2,
        galretiaPTSet = 3
    }

    public interface IGalretiaProperties
    {
        bool get_IsPropertySupported(string name);
        object get_Property(string name);
        void set_Property(string name, object value);
        object get_DefaultValue(string name);
        string get_LocalizedName(string name);
        GalretiaPropertyType get_PropertyType(string name);
        void GetPropertyRange(string name, out object min, out object max, out object inc);
        void GetPropertySettings(string name, out object set, out object localizedSet);
        void GetPropertyAccessRights(string name, out object get, out object set);
        object PropertyNames { get; }
    }

    public interface IGalretiaNames
    {
        int Count { get; }
        object this[int index] { get; }
    }

    internal static class HResult
    {
        internal const int E_NOTIMPL = unchecked((int)0x80004001);
        internal const int E_ABORT = unchecked((int)0x80004004);
        internal const int E_FAIL = unchecked((int)0x80004005);
        internal const int FileNotFound = unchecked((int)0x80070002);
        internal const int E_ACCESSDENIED = unchecked((int)0x80070005);
        internal const int NotReady = unchecked((int)0x80070015);
        internal const int E_INVALIDARG = unchecked((int)0x80070057);
        internal const int InvalidPrinterName = unchecked((int)0x80070709);

        internal static COMException Fail(int hr, string message)
        {
            return new COMException(message, hr);
        }
    }

    /// <summary>One property: value, default, optional range or set, and hooks.</summary>
    internal class Property
    {
        internal object Value, Default, Min, Max, Inc;
        internal object[] Set, LocalizedSet;
        internal bool CanSet = true;
        /// <summary>Computes the value from device state instead of Value.</summary>
        internal Func<object> Get;
        /// <summary>Runs after a client set; throwing restores the old value.</summary>
        internal Action<object> Changed;

        internal Property Range(object min, object max, object inc)
        {
            Min = min; Max = max; Inc = inc;
            return this;
        }

        internal Property Choices(object[] set, object[] localized)
        {
            Set = set; LocalizedSet = localized ?? set;
            return this;
        }
    }

    internal class Names : IGalretiaNames
    {
        private readonly List<string> names;

        internal Names(List<string> names) { this.names = names; }

        public int Count { get { return names.Count; } }

        // 1-based, as the COM collection.
        public object this[int index] { get { return names[index - 1]; } }
    }

    internal class PropertyStore : IGalretiaProperties
    {
        internal readonly object Lock = new object();
        private readonly Dictionary<string, Property> properties = new Dictionary<string, Property>();

        internal Property Add(string name, object value, bool canSet = true)
        {
            var property = new Property { Value = value, Default = value, CanSet = canSet };
            properties[name] = property;
            return property;
        }

        private Property Find(string name)
        {
            Property property;
            if (name == null || !properties.TryGetValue(name, out property))
                throw HResult.Fail(HResult.E_INVALIDARG, "Unknown property " + name);
            return property;
        }

        /// <summary>The engine's own read.</summary>
        internal object this[string name]
        {
            get { return get_Property(name); }
        }

        /// <summary>The engine's own write: no access check, no hooks.</summary>
        internal void Put(string name, object value)
        {
            lock (Lock) Find(name).Value = value;
        }

        public bool get_IsPropertySupported(string name)
        {
            lock (Lock) return name != null && properties.ContainsKey(name);
        }

        public object get_Property(string name)
        {
            lock (Lock)
            {
                var property = Find(name);
                return property.Get != null ? property.Get() : property.Value;
            }
        }

        public void set_Property(string name, object value)
        {
            lock (Lock)
            {
                var property = Find(name);
                if (!property.CanSet)
                    throw HResult.Fail(HResult.E_ACCESSDENIED, name + " is read-only");

                // Coerce like a VARIANT change of type, e.g. a preset's "300" to the int it stands for.
                if (property.Value is IConvertible && value is IConvertible && property.Value.GetType() != value.GetType())
                    value = Convert.ChangeType(value, property.Value.GetType(), CultureInfo.InvariantCulture);

                if (property.Set != null && !property.Set.Contains(value))
                    throw HResult.Fail(HResult.E_INVALIDARG, string.Format("{0} is not a setting of {1}", value, name));
                var comparable = value as IComparable;
                if (property.Min != null && (comparable.CompareTo(property.Min) < 0 || comparable.CompareTo(property.Max) > 0))
                    throw HResult.Fail(HResult.E_INVALIDARG, string.Format("{0} is out of the range of {1}", value, name));

                var old = property.Value;
                property.Value = value;
                try
                {
                    if (property.Changed != null)
                        property.Changed(value);
                }
                catch
                {
                    property.Value = old;
                    throw;
                }
            }
        }

        public object get_DefaultValue(string name)
        {
            lock (Lock) return Find(name).Default;
        }

        public string get_LocalizedName(string name)
        {
            // No translations ship with the stand-in: the name after its prefix.
            Find(name);
            return name.Substring(name.LastIndexOf('_') + 1);
        }

        public GalretiaPropertyType get_PropertyType(string name)
        {
            lock (Lock)
            {
                var property = Find(name);
                var value = property.Get != null ? property.Get() : property.Value;
                if (property.Set != null)
                    return GalretiaPropertyType.galretiaPTSet;
                if (value is string)
                    return GalretiaPropertyType.galretiaPTString;
                if (value is IConvertible)
                    return GalretiaPropertyType.galretiaPTInterval;
                return GalretiaPropertyType.galretiaPTUnknown;
            }
        }

        public void GetPropertyRange(string name, out object min, out object max, out object inc)
        {
            lock (Lock)
            {
                var property = Find(name);
                if (property.Min == null)
                    throw HResult.Fail(HResult.E_INVALIDARG, name + " has no range");
                min = property.Min;
                max = property.Max;
                inc = property.Inc;
            }
        }

        public void GetPropertySettings(string name, out object set, out object localizedSet)
        {
            lock (Lock)
            {
                var property = Find(name);
                if (property.Set == null)
                    throw HResult.Fail(HResult.E_INVALIDARG, name + " has no settings");
                set = property.Set;
                localizedSet = property.LocalizedSet;
            }
        }

        public void GetPropertyAccessRights(string name, out object get, out object set)
        {
            lock (Lock)
            {
                get = true;
                set = Find(name).CanSet;
            }
        }

        /// <summary>Names that start with the TE_NamesFilter value.</summary>
        public object PropertyNames
        {
            get
            {
                lock (Lock)
                {
                    var filter = (string)get_Property("TE_NamesFilter");
                    return new Names(properties.Keys.Where(x => x.StartsWith(filter, StringComparison.Ordinal)).ToList());
                }
            }
        }
    }
}
