/*
 * Holds a printer preset as an ordered list of property names plus a name-to-value map, read from
 * and written to the "PRINTER PRESET" section of an XML profile. Load and Save run the base class
 * step first (default version 1) and stop if it fails. Load rebuilds both collections from the
 * section's entries. Static helpers check a file for that section and read its printer name
 * without creating an instance.
 */
namespace Galretia.Logic.TaskEngine.PropertyInterface
{
    using System;
    using System.Collections.Generic;

    using AMS.Profile;

    using Galretia.Logic.Primitives;

    public class XmlProfilePrinter : XmlProfileBase
    {
        #region Constructors and Destructors

        public XmlProfilePrinter()
            : base(defaultVersion, section)
        {
            // PropertyKeys sets the order in which Save writes entries, and Properties holds the
            // value for each name.
            this.PropertyKeys = new List<string>();
            this.Properties = new Dictionary<string, object>();
        }

        #endregion

        #region Public Properties

        public List<string> PropertyKeys { get; private set; }

        public Dictionary<string, object> Properties { get; private set; }

        #endregion

        #region Public Methods and Operators

        public void AddProperty(string property, object value)
        {
            // If a name is added twice, it appears twice in PropertyKeys and its dictionary value
            // is replaced, so Save writes the later value twice.
            this.PropertyKeys.Add(property);
            this.Properties[property] = value;
        }

        #endregion

        #region Methods

        internal static bool IsPreset(string file)
        {
            return IsProfile(file, section);
        }

        internal static string PrinterName(string file)
        {
            // A missing section, a missing entry, or any exception while reading the file returns
            // an empty string.
            try
            {
                var rop = new Xml(file);
                if (!rop.HasSection(section))
                {
                    return "";
                }

                var name = rop.GetValue(section, "IMG_IO_P_PrinterName");
                if (name == null)
                {
                    return "";
                }

                return (string)name;
            }
            catch (Exception)
            {
                return "";
            }
        }

        protected override bool Load(IReadOnlyProfile profile)
        {
            if (!base.Load(profile))
            {
                return false;
            }

            // Both collections are cleared first, so loading again replaces earlier entries
            // instead of adding to them.
            this.PropertyKeys.Clear();
            this.Properties.Clear();

            foreach (var key in profile.GetEntryNames(section))
            {
                // The Version and Creation Time entries are skipped, so only the other entries
                // become properties.
                if (key.Equals("Version", StringComparison.OrdinalIgnoreCase)
                    || key.Equals("Creation Time", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var value = profile.GetValue(section, key);
                this.AddProperty(key, value);
            }

            return true;
        }

        protected override bool Save(IProfile profile)
        {
            if (!base.Save(profile))
            {
                return false;
            }

            foreach (var key in this.PropertyKeys)
            {
                profile.SetValue(section, key, this.Properties[key]);
            }

            return true;
        }

        #endregion

        #region Constants

        private const int defaultVersion = 1;

        private const string section = "PRINTER PRESET";

        #endregion
    }
}
