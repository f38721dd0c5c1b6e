namespace Galretia.Logic.Features.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galretia.Logic.Features.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No profile selected.
        /// </summary>
        internal static string ColorManagement_NoProfileSelected {
            get {
                return ResourceManager.GetString("ColorManagement_NoProfileSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Counter with {0} digits, starting at {1}.
        /// </summary>
        internal static string FilePatternFormat_FieldCounter {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string FilePatternFormat_FieldDate {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the week, abbreviated.
        /// </summary>
        internal static string FilePatternFormat_FieldDayAbbreviated {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldDayAbbreviated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the week.
        /// </summary>
        internal static string FilePatternFormat_FieldDayFull {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldDayFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the month.
        /// </summary>
        internal static string FilePatternFormat_FieldDayNumeric {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldDayNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        internal static string FilePatternFormat_FieldDomain {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hour (12-hour clock).
        /// </summary>
        internal static string FilePatternFormat_FieldHour12 {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldHour12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hour (24-hour clock).
        /// </summary>
        internal static string FilePatternFormat_FieldHour24 {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldHour24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Computer name.
        /// </summary>
        internal static string FilePatternFormat_FieldMachine {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldMachine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minute.
        /// </summary>
        internal static string FilePatternFormat_FieldMinute {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        internal static string FilePatternFormat_FieldMonth {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month name, abbreviated.
        /// </summary>
        internal static string FilePatternFormat_FieldMonthAbbreviated {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldMonthAbbreviated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month name.
        /// </summary>
        internal static string FilePatternFormat_FieldMonthFull {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldMonthFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Pictures folder.
        /// </summary>
        internal static string FilePatternFormat_FieldMyPictures {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldMyPictures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second.
        /// </summary>
        internal static string FilePatternFormat_FieldSecond {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string FilePatternFormat_FieldTime {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name.
        /// </summary>
        internal static string FilePatternFormat_FieldUser {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year.
        /// </summary>
        internal static string FilePatternFormat_FieldYear {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year without century.
        /// </summary>
        internal static string FilePatternFormat_FieldYearNoCentury {
            get {
                return ResourceManager.GetString("FilePatternFormat_FieldYearNoCentury", resourceCulture);
            }
        }
    }
}
