namespace Galretia.Logic.TaskEngine.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galretia.Logic.TaskEngine.Properties.Resource", typeof(Resource).Assembly);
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
        ///   Looks up a localized string similar to Online.
        /// </summary>
        internal static string PrinterStatus_Online {
            get {
                return ResourceManager.GetString("PrinterStatus_Online", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Busy.
        /// </summary>
        internal static string PrinterStatus_Status_Busy {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Busy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Door is open.
        /// </summary>
        internal static string PrinterStatus_Status_DoorOpen {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_DoorOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Porint error.
        /// </summary>
        internal static string PrinterStatus_Status_Error {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializing device.
        /// </summary>
        internal static string PrinterStatus_Status_Initializing {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Initializing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC I/O in progress.
        /// </summary>
        internal static string PrinterStatus_Status_IoActive {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_IoActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual paper feed required.
        /// </summary>
        internal static string PrinterStatus_Status_ManualFeed {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_ManualFeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing in progress.
        /// </summary>
        internal static string PrinterStatus_Status_NotAvailable {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_NotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out of toner.
        /// </summary>
        internal static string PrinterStatus_Status_NoToner {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_NoToner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline.
        /// </summary>
        internal static string PrinterStatus_Status_Offline {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Offline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out of memory.
        /// </summary>
        internal static string PrinterStatus_Status_OutOfMemory {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_OutOfMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output bin full.
        /// </summary>
        internal static string PrinterStatus_Status_OutputBinFull {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_OutputBinFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page punt.
        /// </summary>
        internal static string PrinterStatus_Status_PagePunt {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PagePunt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paper jam.
        /// </summary>
        internal static string PrinterStatus_Status_PaperJam {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PaperJam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out of paper.
        /// </summary>
        internal static string PrinterStatus_Status_PaperOut {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PaperOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paper problem.
        /// </summary>
        internal static string PrinterStatus_Status_PaperProblem {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PaperProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paused.
        /// </summary>
        internal static string PrinterStatus_Status_Paused {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Paused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pen cleaner error.
        /// </summary>
        internal static string PrinterStatus_Status_PenCleanerError {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PenCleanerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending deletion.
        /// </summary>
        internal static string PrinterStatus_Status_PendingDeletion {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PendingDeletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pen error.
        /// </summary>
        internal static string PrinterStatus_Status_PenError {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PenError", resourceCulture);
            }
        }
        
        internal static string PrinterStatus_Status_PensDesignLife {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PensDesignLife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power save.
        /// </summary>
        internal static string PrinterStatus_Status_PowerSave {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_PowerSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing.
        /// </summary>
        internal static string PrinterStatus_Status_Printing {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Printing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing.
        /// </summary>
        internal static string PrinterStatus_Status_Processing {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Processing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        internal static string PrinterStatus_Status_Ready {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown means an error was reported by the print engine.
        /// </summary>
        internal static string PrinterStatus_Status_ServerUnknown {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_ServerUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toner low.
        /// </summary>
        internal static string PrinterStatus_Status_TonerLow {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_TonerLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown external state.
        /// </summary>
        internal static string PrinterStatus_Status_Unknown {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User intervention required.
        /// </summary>
        internal static string PrinterStatus_Status_UserIntervention {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_UserIntervention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting.
        /// </summary>
        internal static string PrinterStatus_Status_Waiting {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warming up.
        /// </summary>
        internal static string PrinterStatus_Status_WarmingUp {
            get {
                return ResourceManager.GetString("PrinterStatus_Status_WarmingUp", resourceCulture);
            }
        }
    }
}
