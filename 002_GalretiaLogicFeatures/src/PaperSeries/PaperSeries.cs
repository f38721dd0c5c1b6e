/*
 * Loads paper-size formats from XML profile files under three directories given by a PathGroup
 * (predefined, user, admin) and caches each set lazily. It merges them into lists that callers
 * query by name, by size or by series. Any cached set is dropped when paths change, when a profile
 * is saved or deleted, or on reinitialization, and OnPaperSeriesUpdated is raised so listeners can
 * re-read. Static helpers convert between an input size, an output size and a scale percentage.
 * Snapping helpers pick widths and lengths from the series chosen by an AutoSizeMethodType.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DalneRio;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.IO;
using System.Linq;
using Galretia.Logic.Primitives.InputOutputFormat;

namespace Galretia.Logic.Features.PaperSeries {
    public class PaperSeries {
        /// <summary>
        /// Subscribing ties cache invalidation to the PathGroup, and the handler keeps a reference
        /// to this instance.
        /// </summary>
        public PaperSeries(PathGroup paperSeriesPath) {
            this.paperSeriesPath = paperSeriesPath;
            paperSeriesPath.PathsChanged += PathsPaperSeries_PathsChanged;        
        }
        
        /// <summary>
        /// Clears all three caches so the next property read rescans the directories. It then
        /// raises the update event through ReinitializePaperSeriesList, which clears customAdmin a
        /// second time with no further effect.
        /// </summary>
        private void PathsPaperSeries_PathsChanged() {
            customUserFormats = null;
            customAdmin = null;
            predefinedFormats = null;
            ReinitializePaperSeriesList();
        }
        #region Fields ----------------------------------------------------------
    
        /// <summary>
        /// The file filter in GetPaperSeries and the file names built in SaveProfile and
        /// DeleteProfile all use this extension, so a profile saved under a name is found again by
        /// DeleteProfile with the same name.
        /// </summary>
        private const string extension = ".xml";
        private readonly PathGroup paperSeriesPath;
        /// <summary>
        /// Only entries whose value is true contribute to SelectedPredefinedFormats. A series
        /// missing from the dictionary counts as disabled.
        /// </summary>
        Dictionary<PaperSeriesType, bool> enabledPaperSeries = new Dictionary<PaperSeriesType, bool>();

        /// <summary>
        /// Null means not loaded yet, and the property fills it on first read. GetPaperSeries
        /// returns a list even for a missing or empty directory, so an empty result is cached as an
        /// empty list and is not rescanned until the field is reset to null.
        /// </summary>
        IEnumerable<InputOutputFormatSize> predefinedFormats;
        IEnumerable<InputOutputFormatSize> PredefinedFormats {
            get {
                return predefinedFormats ?? (predefinedFormats = GetPaperSeries(paperSeriesPath.Predefined));
            }
        }
        IEnumerable<InputOutputFormatSize> customUserFormats;
        IEnumerable<InputOutputFormatSize> CustomUserFormats {
            get {
                return customUserFormats ?? (customUserFormats = GetPaperSeries(paperSeriesPath.User));
            }
        }
        IEnumerable<InputOutputFormatSize> customAdmin;
        IEnumerable<InputOutputFormatSize> CustomAdmin {
            get {
                return customAdmin ?? (customAdmin = GetPaperSeries(paperSeriesPath.Admin)); 
            }
        }


        #endregion

        #region Properties ------------------------------------------------------

        /// <summary>
        /// Builds a new list on every read: predefined formats, then all user formats, then each
        /// admin format whose PaperSerie and Name pair matches no user format. A user profile
        /// therefore hides an admin one of the same series and name. Example: user has A4 in ISO_A
        /// and admin has A4 and A5 in ISO_A, so the result holds the user A4 and the admin A5.
        /// Predefined entries are not checked for duplicates.
        /// </summary>
        public ReadOnlyCollection<InputOutputFormatSize> AllFormats {
            get {
                var customPaperSeries = new List<InputOutputFormatSize>();

                customPaperSeries.AddRange(PredefinedFormats);
                customPaperSeries.AddRange(CustomUserFormats);
                foreach (var q in CustomAdmin) {
                    bool bFound = false;
                    foreach (var w in CustomUserFormats) {
                        if (q.PaperSerie == w.PaperSerie && q.Name == w.Name) {
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound == false) {
                        customPaperSeries.Add(q);
                    }
                }
                return new ReadOnlyCollection<InputOutputFormatSize>(customPaperSeries);
            }
        }

        /// <summary>
        /// Assigning a new dictionary raises the update event, but changing the returned dictionary
        /// in place does not.
        /// </summary>
        public Dictionary<PaperSeriesType, bool> EnabledPaperSeries {
            get { return enabledPaperSeries; }
            set {
                enabledPaperSeries = value;
                FirePaperSeriesUpdated();
            }
        }

        /// <summary>
        /// For each enabled series, collects the matching entries of AllFormats, which include user
        /// and admin formats of that series as well as predefined ones. AllFormats is rebuilt on
        /// each loop pass, and the output order follows the dictionary's enumeration.
        /// </summary>
        public IEnumerable<InputOutputFormatSize> SelectedPredefinedFormats {
            get {
                var selected = EnabledPaperSeries.Where(x => x.Value).Select(x => x.Key).ToList();
                var formatsOfSelected = new List<InputOutputFormatSize>();
                foreach (var t in selected) {
                    var type = t;
                    formatsOfSelected.AddRange(AllFormats.Where(x => x.PaperSerie == type));
                }
                return new ReadOnlyCollection<InputOutputFormatSize>(formatsOfSelected);
            }
        }

        /// <summary>
        /// Union drops duplicates between user and admin formats by the element type's equality,
        /// not by the series-and-name check used in AllFormats. Formats of enabled series come from
        /// AllFormats, which also holds user and admin entries, so an entry can occur here more
        /// than once.
        /// </summary>
        public ReadOnlyCollection<InputOutputFormatSize> CustomAndSelectedPredefinedFormats {
            get {
                var ret = CustomUserFormats.Union(CustomAdmin).ToList();
                ret.AddRange(SelectedPredefinedFormats);
                return new ReadOnlyCollection<InputOutputFormatSize>(ret);
            }
        }
        #endregion

        /// <summary>
        /// Names are compared case-insensitively and the series is ignored. Any user profile is
        /// deletable, admin profiles are deletable only with admin rights, and predefined formats
        /// are never deletable.
        /// </summary>
        public bool IsDeletable(string sProfile) {
            foreach (var p in CustomUserFormats) {
                if (p.Name.Equals(sProfile, StringComparison.OrdinalIgnoreCase)) return true;
            }

            if (SystemUser.HasAdminRights) {
                foreach (var p in CustomAdmin) {
                    if (p.Name.Equals(sProfile, StringComparison.OrdinalIgnoreCase)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the directory and all subdirectories; a missing directory yields an empty list.
        /// Only profiles whose format is an InputOutputFormatSize are kept, and each one is added
        /// as a new InputOutputFormatSize built from that format.
        /// </summary>
        private static IEnumerable<InputOutputFormatSize> GetPaperSeries(string sPath) {
            var paperSerie = new List<InputOutputFormatSize>();
            
            if (Directory.Exists(sPath)) {
                DirectoryInfo dirPaperSeries = new DirectoryInfo(sPath);
                foreach (FileInfo file in dirPaperSeries.GetFiles("*" + extension, SearchOption.AllDirectories)) {
                    if (IsProfile(file)) {
                        var profile = new XmlProfilePaperSeries(file.FullName);
                        // The type test also rejects a null format.
                        if (profile.format is InputOutputFormatSize) {
                            paperSerie.Add(new InputOutputFormatSize(profile.format));
                        }
                    }
                }
            }

            return paperSerie;
        }

        /// <summary>
        /// Checks the extension again because a GetFiles pattern with a three-letter extension can
        /// also match longer extensions. The content check is then left to XmlProfilePaperSeries.
        /// </summary>
        private static bool IsProfile(FileInfo file) {
            if (!file.Extension.Equals(extension, StringComparison.OrdinalIgnoreCase)) return false;
            return XmlProfilePaperSeries.IsProfile(file.FullName);
        }

        /// <summary>
        /// The target directory depends on admin rights, and the file name is the format name plus
        /// the extension. The finally block runs whether Save succeeds or throws, so the cache is
        /// cleared and the event is raised even when false is returned.
        /// </summary>
        public bool SaveProfile(XmlProfilePaperSeries profile) {
            string sFilePath;
            if (SystemUser.HasAdminRights) {
                sFilePath = Path.Combine(paperSeriesPath.Admin, profile.format.Name + extension);
            } else {
                sFilePath = Path.Combine(paperSeriesPath.User, profile.format.Name + extension);
            }
			try {
                profile.Save(sFilePath);
            } catch (Exception) {
                return false;
            } finally {
                // Admin rights are read again here, and the cache cleared matches the directory
                // written only if HasAdminRights gives the same answer both times.
                if (SystemUser.HasAdminRights) {
                    customAdmin = null;
                } else {
                    customUserFormats = null;
                }
                FirePaperSeriesUpdated();
            }
            return true;
        }

        /// <summary>
        /// Tries the user directory first; on success only the user cache is cleared. Otherwise an
        /// admin may delete from the admin directory. The update event is raised on every path,
        /// including failure.
        /// </summary>
        public bool DeleteProfile(string sProfile) {
            string sFilePath = Path.Combine(paperSeriesPath.User, sProfile + extension);

            if (DeleteProfileHelper(sFilePath)) {
                customUserFormats = null;
                FirePaperSeriesUpdated();
                return true;
            }

            if (SystemUser.HasAdminRights) {
                sFilePath = Path.Combine(paperSeriesPath.Admin, sProfile + extension);
                if (DeleteProfileHelper(sFilePath)) {
                    ReinitializePaperSeriesList();
                    return true;
                }
            }
            FirePaperSeriesUpdated();
            return false;
        }

        /// <summary>
        /// Only the admin cache is cleared; the predefined and user caches are kept.
        /// </summary>
        public void ReinitializePaperSeriesList() {            
            customAdmin = null;
            FirePaperSeriesUpdated();
        }

        /// <summary>
        /// Returns false when the file does not exist or when FileUtility.DeleteFile throws; the
        /// exception is logged and not rethrown.
        /// </summary>
        public static bool DeleteProfileHelper(string sPath) {
            if (!File.Exists(sPath)) return false;

            try {
                FileUtility.DeleteFile(sPath);
                return true;

            } catch (Exception ex) {
                Log.WriteLine(Log.Level.Error, "GalretiaPaperSeries.DeleteProfile: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// The match is case-insensitive and returns the first hit in AllFormats order, so a
        /// predefined format wins over a user or admin one with the same name. Equals is called on
        /// name, so a null name throws.
        /// </summary>
        public InputOutputFormatSize FindSizeFormat(string name) {
            return AllFormats.FirstOrDefault(x => name.Equals(x.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Both dimensions must differ by strictly less than maxDeviation, so a deviation of 0
        /// matches nothing. Example: width 210.3, length 297 and deviation 0.5 match a 210 × 297
        /// format.
        /// </summary>
        public InputOutputFormatSize FindSizeFormat(double dWidth, double dLength, double maxDeviation) {
            return AllFormats.FirstOrDefault(x => Math.Abs(dWidth - x.Width) < maxDeviation && Math.Abs(dLength - x.Length) < maxDeviation);
        }

        /// <summary>
        /// Same tolerance rule as above, and the format's size method must also equal sizeMethod.
        /// </summary>
        public InputOutputFormatSize FindSizeFormat(double dWidth, double dLength, SizeMethodType sizeMethod, double maxDeviation) {
            return AllFormats.FirstOrDefault(x => Math.Abs(dWidth - x.Width) < maxDeviation && Math.Abs(dLength - x.Length) < maxDeviation && x.SizeMethod == sizeMethod);
        }

        /// <summary>
        /// Unlike FindSizeFormat(string), this match is case-sensitive. A return of 0 when nothing
        /// matches looks the same as a zero-width format.
        /// </summary>
        public double GetWidthFromProfileName(string profileName) {
            var format = AllFormats.FirstOrDefault(x => x.Name.Equals(profileName));
            return format != null ? format.Width : 0;
        }
        
        /// <summary>
        /// Returns null when no format lies within the tolerance.
        /// </summary>
        public string FindSizeFormatName(double dWidth, double dLength, double maxDeviation) {
            var size = FindSizeFormat(dWidth, dLength, maxDeviation);
            return size == null ? null : size.Name;
        }

        /// <summary>
        /// Values at or below 0.000001 count as zero. Only the dimensions that the size method
        /// constrains must be positive, and KeepOriginalSize needs none. An unknown method is
        /// logged and treated as invalid.
        /// </summary>
        static bool IsValid(InputOutputFormatSize format) {
            switch (format.SizeMethod) {
                case SizeMethodType.SizeIsMinimumSize:      return format.Width > 0.000001 && format.Length > 0.000001;
                case SizeMethodType.SizeIsMinimumLength:    return format.Length > 0.000001;
                case SizeMethodType.SizeIsMinimumWidth:     return format.Width > 0.000001;
                case SizeMethodType.KeepOriginalSize:       return true;
                default:
                    Log.WriteLine(Log.Level.Warning, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid size method {0}.", format.SizeMethod));
                    return false;
            }
        }

        /// <summary>
        /// A scale is valid when automatic scaling is on or when its percentage is positive.
        /// </summary>
        static bool IsValid(InputOutputFormatScale format) {
            return format.AutoScale || format.Scale > 0.000001;
        }

        /// <summary>
        /// Sets outputScale.Scale as a percentage from the output/input ratio of the dimensions
        /// that the output's size method constrains, then sets AutoScale from the input's method.
        /// Example for SizeIsMinimumSize: input width 200 and length 300, output width 100 and
        /// length 200, gives min(200/300, 100/200) × 100 = 50, so the result fits both dimensions.
        /// </summary>
        public static bool RecalculateOutputScale(InputOutputFormatSize inputSize, InputOutputFormatSize outputSize, ref InputOutputFormatScale outputScale) {
            if (!IsValid(inputSize) || !IsValid(outputSize)) return false;

            switch (outputSize.SizeMethod) {
                case SizeMethodType.SizeIsMinimumSize:
                    if (inputSize.Length > 0.000001 && outputSize.Length > 0.000001 && inputSize.Width > 0.000001 && outputSize.Width > 0.000001) {
                        outputScale.Scale = Math.Min(outputSize.Length / inputSize.Length, outputSize.Width / inputSize.Width) * 100;
                    }
                    else {
                        outputScale.Scale = 0;
                    }

                    // AutoScale is false only when the input constrains both dimensions the output
                    // ratio used. If the input leaves one of them free, no fixed scale follows
                    // from it.
                    switch (inputSize.SizeMethod) {
                        case SizeMethodType.SizeIsMinimumSize:
                            outputScale.AutoScale = false;
                            break;
                        case SizeMethodType.SizeIsMinimumLength:
                        case SizeMethodType.SizeIsMinimumWidth:
                        case SizeMethodType.KeepOriginalSize:
                            outputScale.AutoScale = true;
                            break;
                        default:
                            Log.WriteLine(Log.Level.Warning, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
                            break;
                    }
                    break;

                // Example: input length 400 and output length 200 give 50. AutoScale stays false
                // when the input also constrains length.
                case SizeMethodType.SizeIsMinimumLength:
                    if (inputSize.Length > 0.000001 && outputSize.Length > 0.000001) {
                        outputScale.Scale = outputSize.Length / inputSize.Length * 100;
                    }
                    else {
                        outputScale.Scale = 0;
                    }

                    switch (inputSize.SizeMethod) {
                        case SizeMethodType.SizeIsMinimumSize:
                        case SizeMethodType.SizeIsMinimumLength:
                            outputScale.AutoScale = false;
                            break;
                        case SizeMethodType.SizeIsMinimumWidth:
                        case SizeMethodType.KeepOriginalSize:
                            outputScale.AutoScale = true;
                            break;
                        default:
                            Log.WriteLine(Log.Level.Warning, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
                            break;
                    }
                    break;

                case SizeMethodType.SizeIsMinimumWidth:
                    if (inputSize.Width > 0.000001 && outputSize.Width > 0.000001) {
                        outputScale.Scale = outputSize.Width / inputSize.Width * 100;
                    }
                    else {
                        outputScale.Scale = 0;
                    }

                    switch (inputSize.SizeMethod) {
                        case SizeMethodType.SizeIsMinimumSize:
                        case SizeMethodType.SizeIsMinimumWidth:
                            outputScale.AutoScale = false;
                            break;
                        case SizeMethodType.SizeIsMinimumLength:
                        case SizeMethodType.KeepOriginalSize:
                            outputScale.AutoScale = true;
                            break;
                        default:
                            Log.WriteLine(Log.Level.Warning, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
                            break;
                    }
                    break;

                // A KeepOriginalSize output leaves outputScale unchanged. Once validation passes,
                // the method returns true even when a nested default case only logged a warning.
                case SizeMethodType.KeepOriginalSize:
                    break;

                default:
                    Log.WriteLine(Log.Level.Warning, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid output size method {0}.", outputSize.SizeMethod));
                    break;
            }
            return true;
        }

        /// <summary>
        /// Does the reverse of RecalculateOutputScale by scaling both input dimensions by the
        /// percentage. Example: 210 × 297 at scale 50 gives 105 × 148.5. With AutoScale set, it
        /// returns true without touching outputSize.
        /// </summary>
        public static bool RecalculateOutputSize(InputOutputFormatSize inputSize, InputOutputFormatScale outputScale, ref InputOutputFormatSize outputSize) {
            if (!IsValid(inputSize) || !IsValid(outputScale)) return false;

            if (outputScale.AutoScale) return true;

            if (inputSize.Length > 0.000001 && outputScale.Scale > 0.000001) {
                outputSize.Length = inputSize.Length * outputScale.Scale / 100;
            }
            else {
                outputSize.Length = 0;
            }
            if (inputSize.Width > 0.000001 && outputScale.Scale > 0.000001) {
                outputSize.Width = inputSize.Width * outputScale.Scale / 100;
            }
            else {
                outputSize.Width = 0;
            }
            // The output takes over the input's size method along with its scaled dimensions.
            outputSize.SizeMethod = inputSize.SizeMethod;
            return true;
        }
        
        /// <summary>
        /// Each snap method accepts portrait and landscape entries of its series from AllFormats.
        /// An unknown method is logged and yields null.
        /// </summary>
        private List<InputOutputFormatSize> GetPossiblePaperSizes(AutoSizeMethodType method) {
            switch (method) {
                case AutoSizeMethodType.SnapToIsoA:
                    return AllFormats.Where(p => p.PaperSerie == PaperSeriesType.ISO_A || 
                                                 p.PaperSerie == PaperSeriesType.ISO_A_landscape).ToList();
                
                case AutoSizeMethodType.SnapToIsoB:
                    return AllFormats.Where(p => p.PaperSerie == PaperSeriesType.ISO_B || 
                                                 p.PaperSerie == PaperSeriesType.ISO_B_landscape).ToList();
                
                case AutoSizeMethodType.SnapToAnsi:
                    return AllFormats.Where(p => p.PaperSerie == PaperSeriesType.ANSI || 
                                                 p.PaperSerie == PaperSeriesType.ANSI_landscape).ToList();
                
                case AutoSizeMethodType.SnapToArch:
                    return AllFormats.Where(p => p.PaperSerie == PaperSeriesType.ARCH || 
                                                 p.PaperSerie == PaperSeriesType.ARCH_landscape).ToList();
            }
            Log.WriteLine(Log.Level.Warning, String.Format("Invalid AutoSizeMethod ({0})", method));
            return null;
        }

        /// <summary>
        /// Among the distinct widths below maxWidth, picks the one closest to the current width.
        /// First throws when no width qualifies. Example: widths 210, 297 and 420, maxWidth 400 and
        /// width 300 give 297. With centerLoad, the offset becomes offset − (297 − 300)/2, that is
        /// offset + 1.5, which keeps the centre in place.
        /// </summary>
        public void SnapWidthAndOffset(ref double width, ref double offset, AutoSizeMethodType method, double maxWidth, bool centerLoad)
        {
            var sizes = GetPossiblePaperSizes(method);
            var oldWidth = width;
            var newWidth = sizes.Select(p => p.Width).Distinct().Where(p => p + 0.000001 < maxWidth).OrderBy(p => Math.Abs(oldWidth - p)).First();
            // A width already equal within tolerance leaves both width and offset untouched.
            if (Math.Abs(oldWidth - newWidth) < 0.000001)
                return;

            if (centerLoad)
                offset = offset - ((newWidth - oldWidth) / 2);
            width = newWidth; 
        }

        /// <summary>
        /// Returns the lengths of series entries whose width equals the given width. For ISO A
        /// only, adds multiples of a base length as well.
        /// </summary>
        public List<double> FindPossibleLengths(double width, AutoSizeMethodType method) {
            var lengths = GetPossiblePaperSizes(method);
            var validLengths = lengths.Where(x => Math.Abs(x.Width - width) < 0.000001).Select(x => x.Length).ToList();
            if (method != AutoSizeMethodType.SnapToIsoA) 
                return validLengths;

            // Iso A format
            var mm210 = Galretia.Logic.Primitives.GalretiaUnits.Scan.ConvertToCurrent(210, unitType.Millimeter);
            var mm297 = Galretia.Logic.Primitives.GalretiaUnits.Scan.ConvertToCurrent(297, unitType.Millimeter);
            // Rounds the width to the nearest multiple of 210 mm and of 297 mm in current units,
            // and uses the other dimension as the step. Example in mm: 594 is exactly 2 × 297,
            // while the nearest 210 multiple is 630, 36 away, so the step is 210.
            var pixelSize = Math.Abs(width - Math.Round(width / mm210) * mm210) < Math.Abs(width - Math.Round(width / mm297) * mm297) ? mm297 : mm210; // What format is the original width based on?
            
            var deltaRounding = Galretia.Logic.Primitives.GalretiaUnits.Scan.ConvertToCurrent(5, unitType.Millimeter);
            // Multiples of the "paper size"
            var possible = Enumerable.Range(1, 16).Select(x => x * pixelSize).Where(x => !validLengths.Any(y => Math.Abs(x - y) < deltaRounding)).ToList();
            // Union drops exact duplicates, and the result is sorted ascending.
            return validLengths.Union(possible).OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Returns the largest distinct series width within [minWidth, maxWidth], allowing a small
        /// tolerance. Example: widths 210, 297 and 420 with a range of 200 to 400 give 297. Falls
        /// back to maxWidth for an unknown method, an empty series or no fitting width.
        /// </summary>
        public double FindBestSnapTo(double minWidth, double maxWidth, AutoSizeMethodType method) {
            var lengths = GetPossiblePaperSizes(method);
            if (lengths == null)
                return maxWidth; // We don't know this format

            if (lengths.Count() <= 0)
                return maxWidth;

            var widthList = lengths.Select(p => p.Width).Distinct().OrderBy(p => p).Reverse(); // Largest to lowest

            Func<double, bool> inInterval = p => p >= minWidth - .000001 && p <= maxWidth + .000001;
            if (widthList.Any(inInterval))
                return widthList.First(inInterval);
            return maxWidth; // No application, but return something anyway
        }


        #region Events

        /// <summary>
        /// Raised after cache invalidation or a change of enabled series, so handlers that read the
        /// properties get lists rebuilt from the directories.
        /// </summary>
        public event EventHandler<EventArgs> OnPaperSeriesUpdated;
        void FirePaperSeriesUpdated() {
            if (OnPaperSeriesUpdated != null)
                OnPaperSeriesUpdated(this, new EventArgs());
        }

        #endregion
    }
}
