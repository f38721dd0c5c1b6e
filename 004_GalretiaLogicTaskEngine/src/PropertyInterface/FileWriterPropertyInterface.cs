/*
 * Wraps the image writer's "IMG_IO_W_" properties and keeps the list of writable formats in step
 * with the current color depth. Construction fills the format and extension lists. It then sets
 * each scan mode's color depth in turn to record which formats that mode allows, and seeds a
 * default last-used format for each mode. Setting the color depth through SetValue reloads
 * Formats, Extensions and FormatsLocalized and appends "MULTIPAGE_"-prefixed entries for formats
 * the engine reports as multipage. Setting the format strips that prefix before the value reaches
 * the engine, so callers look up multipage variants in Formats through GetMultipageFormat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Galretia.Logic.TaskEngine.PropertyInterface
{
    public class FileWriterPropertyInterface : BasePropertyInterface
    {
        /// <summary>
        /// SupportMultipageFormats must be assigned before Initialize, because ResetCurrentFormats
        /// reads it when building the lists.
        /// </summary>
        public FileWriterPropertyInterface(ManagedTaskEngine engine) : base(engine, "IMG_IO_W_")
        {
            SupportMultipageFormats = true;
            Initialize();
        }

                /// <summary>
                /// Extensions, Formats and FormatsLocalized are sorted independently, and multipage
                /// entries are then appended unsorted. The same index in two of these lists
                /// therefore need not describe the same format.
                /// </summary>
                public ReadOnlyCollection<string> Extensions { get; private set; }
        public ReadOnlyCollection<string> Formats { get; private set; }
        public ReadOnlyCollection<string> FormatsLocalized { get; private set; }

		/// <summary>
		/// For each scan mode, holds a copy of Formats taken while that mode's color depth was set.
		/// </summary>
		private IDictionary<ScanModeType, List<string>> ValidFormats { get; set; }
		/// <summary>
		/// Format most recently used for each scan mode. It is seeded by InitializeLastFormat and
		/// overwritten by UpdateLastFormat.
		/// </summary>
		public IDictionary<ScanModeType, string> LastFormat { get; private set; }


		private void Initialize()
		{
            ResetCurrentFormats();
            InitializeValidFormats();
            InitializeLastFormat();
		}

        public bool SupportMultipageFormats { private get; set; }

		private const string multipage = "MULTIPAGE_";

        
        /// <summary>
        /// Removes every occurrence of the prefix, matching case exactly; for example,
        /// "MULTIPAGE_TIFF" becomes "TIFF". A null format throws.
        /// </summary>
        public static string SanitizeFormat(string format)
        {
            return format.Replace(multipage, "");
        }

		private void InitializeValidFormats()
		{
			ValidFormats = new Dictionary<ScanModeType, List<string>>();

			// SetValue is the override below, so each iteration runs SetColorDepth and reloads
			// Formats before the copy is taken. After the loop, the engine's color depth is left
			// at the value for the last enumerated mode.
			foreach (ScanModeType mode in Enum.GetValues(typeof(ScanModeType)))
			{
				string colorDepth = mode.ToColorDepth();
				SetValue("IMG_IO_W_ColorDepth", colorDepth, false);
				ValidFormats[mode] = new List<string>(Formats);
			}
		}

		/// <summary>
		/// Black-and-white modes default to CALS, and all other modes default to TIFF.
		/// </summary>
		private void InitializeLastFormat()
		{
			LastFormat = new Dictionary<ScanModeType, string>();
			foreach (ScanModeType mode in Enum.GetValues(typeof(ScanModeType)))
			{
				switch (mode)
				{
					case ScanModeType.BWTHRESHOLD:
					case ScanModeType.BWADAPTIVE:
						LastFormat[mode] = "CALS";
						break;
					case ScanModeType.GRAYTONE:
					case ScanModeType.COLOR24BIT:
					case ScanModeType.COLORINDEXED:
						LastFormat[mode] = "TIFF";
						break;
					default:
						DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format("Unknown scan mode ({0}).", mode));
						LastFormat[mode] = "TIFF";
						break;
				}
			}
		}

		/// <summary>
		/// Stores the engine's current format under the mode derived from its color depth. Because
		/// "B/W" maps back to BWTHRESHOLD, this method never updates the BWADAPTIVE entry.
		/// </summary>
		public void UpdateLastFormat()
		{
			string colorDepth = (string)GetValue("IMG_IO_W_ColorDepth");
			ScanModeType mode = colorDepth.ToScanMode();
			string format = (string)GetValue("IMG_IO_W_Format");
			LastFormat[mode] = format;
		}



        private void ResetCurrentFormats()
        {
            List<string> extensions = GetEnumeration<string>("IMG_IO_W_Extension", false);
            List<string> formats = GetEnumeration<string>("IMG_IO_W_Format", false);
            List<string> formatsLocalized = GetEnumeration<string>("IMG_IO_W_Format", true);

            // Sorting happens on copies so that formats and extensions keep the engine's original
            // order. The lookup below depends on that order: it uses the index of a format to pick
            // its extension.
            var exts = new List<string>(extensions);
            var fms = new List<string>(formats);
            var fmsl = new List<string>(formatsLocalized);
            exts.Sort();
            fms.Sort();
            fmsl.Sort();

            if (SupportMultipageFormats)
            {
                var multipageFormats = GetEnumeration<string>("IMG_IO_W_MultipageFormats", false);
                var multipageFormatsLocalized = GetEnumeration<string>("IMG_IO_W_MultipageFormats", true);
                // For example, with native formats ["TIFF","PDF"] and multipage ["PDF"], IndexOf
                // finds PDF at position 1. The extension at position 1 is appended, together with
                // "MULTIPAGE_PDF". The localized multipage list is read at the same index i, so it
                // must match the non-localized list in length and order.
                for (var i = 0; i < multipageFormats.Count; i++)
                {
                    int index = formats.IndexOf(multipageFormats[i]);
                    if (index >= 0)
                    {
                        exts.Add(extensions[index]);
                        fms.Add(multipage + multipageFormats[i]);
                        fmsl.Add(multipageFormatsLocalized[i]);
                    }

                }
            }

            Extensions = new ReadOnlyCollection<string>(exts);
            Formats = new ReadOnlyCollection<string>(fms);
            FormatsLocalized = new ReadOnlyCollection<string>(fmsl);
        }

        /// <summary>
        /// The allowed formats depend on color depth, so the lists are rebuilt after each set,
        /// whether or not the base call reports success.
        /// </summary>
        private bool SetColorDepth(string value)
        {
            var result = base.SetValue("IMG_IO_W_ColorDepth", value, false);
            ResetCurrentFormats();
            return result;
        }



        private int pageCount;
        /// <summary>
        /// Reads clamp a negative stored count to 0, but the stored value is kept as assigned.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (pageCount < 0)
                {
                    return 0;
                }

                return pageCount;
            }
            set
            {
                pageCount = value;
            }
        }

        /// <summary>
        /// The prefix test ignores case, unlike SanitizeFormat.
        /// </summary>
        public static bool IsMultipageFormat(string format)
        {
            return format.StartsWith(multipage, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// If the engine lacks the multipage-mode property, reads return false and writes are
        /// silently dropped.
        /// </summary>
        public bool MultipageFileOpen 
        { 
            get 
            {
                if (!IsSupported("IMG_IO_W_MULTIPAGE_MODE"))
                {
                    return false;
                }

                return (bool)GetValue("IMG_IO_W_MULTIPAGE_MODE"); 
            } 
            set 
            {
                if (!IsSupported("IMG_IO_W_MULTIPAGE_MODE"))
                {
                    return;
                }

                SetValue("IMG_IO_W_MULTIPAGE_MODE", value, false); 
            } 
        }
        public string MultipageTempFile { get; set; }

        /// <summary>
        /// Returns the prefixed name if it is listed for the current color depth, and null
        /// otherwise. The comparison is exact and case-sensitive.
        /// </summary>
        public string GetMultipageFormat(string fileFormat)
        {
            var potentialMultipageFormat = multipage + fileFormat;

            return Formats.FirstOrDefault(x => x == potentialMultipageFormat);
        }
        

		/// <summary>
		/// Goes through ToFormatType, so a prefixed name is judged by its base format, and an
		/// unrecognized name becomes Tiff and returns true. The default branch is reached only by a
		/// FormatType value not listed here.
		/// </summary>
		public static bool SupportsIcc(string formatName)
		{
			var format = formatName.ToFormatType();

			switch (format)
			{
				case FormatType.Bmp:
				case FormatType.Cals:
				case FormatType.Dwf:
					return false;

				case FormatType.Jpeg:
				case FormatType.Jpeg2000:
				case FormatType.Pdf:
				case FormatType.Tiff:
				case FormatType.Png:
					return true;

				default:
					DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format("Unknown format ({0})", format));
					return false;
			}
		}

        /// <summary>
        /// The color-depth and format branches ignore correctValue. Both use "as string", so a
        /// value that is not a string arrives as null; SanitizeFormat cannot accept null.
        /// </summary>
        public override bool SetValue(string name, object value, bool correctValue)
        {
            if (name.Equals("IMG_IO_W_ColorDepth", StringComparison.OrdinalIgnoreCase))
            {
                return SetColorDepth(value as string);
            }
            else if (name.Equals("IMG_IO_W_Format", StringComparison.OrdinalIgnoreCase))
            {
                //removes multipage_ since consumers don't care and should iterate across Formats for a potential multipage.  Formats needs to contain the multipage_ since 
                //the get and set of enumeration will match on the key value
                return base.SetValue("IMG_IO_W_Format", SanitizeFormat(value as string), false);
            }
            else
            {
                return base.SetValue(name, value, correctValue);
            }
        }
    }
}
