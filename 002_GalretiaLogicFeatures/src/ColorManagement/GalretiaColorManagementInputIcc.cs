using System.Collections.Generic;
using System.Linq;
using Galretia.Logic.TaskEngine.PropertyInterface;

namespace Galretia.Logic.Features.ColorManagement
{
    /// <summary>
    /// The input ICC profiles the engine reports, as a set property whose values are the profile
    /// files and whose localized names are their descriptions. Both lists run in parallel and a
    /// value is listed once only.
    /// </summary>
    public static class GalretiaColorManagementInputIcc
    {
        private const string tagInputIccFiles = "TE_InputIccFiles";

        /// <summary>
        /// The profile embedded in the file being read; the display offers it as the default
        /// when the file exists.
        /// </summary>
        public static string CurrentEmbeddedIcc { get; set; }

        public static string NoProfileSelected
        {
            get { return Properties.Resource.ColorManagement_NoProfileSelected; }
        }

        public static IEnumerable<string> GetInstalledInputIccProfiles(BasePropertyInterface propertyInterface)
        {
            return GetInstalledInputIcc(propertyInterface).Select(x => x.Key);
        }

        public static IEnumerable<string> GetInstalledInputIccProfilesLocalized(BasePropertyInterface propertyInterface)
        {
            return GetInstalledInputIcc(propertyInterface).Select(x => x.Value);
        }

        /// <summary>
        /// Pairs each value with its localized name and keeps the first of any repeated value.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> GetInstalledInputIcc(BasePropertyInterface propertyInterface)
        {
            var values = propertyInterface.GetEnumeration<string>(tagInputIccFiles, false);
            var localized = propertyInterface.GetEnumeration<string>(tagInputIccFiles, true);
            return values.Zip(localized, (v, l) => new KeyValuePair<string, string>(v, l))
                .GroupBy(x => x.Key).Select(g => g.First()).ToList();
        }
    }
}
