/*
 * Converts the engine's managed task kinds, scan modes, resolution methods and format names into
 * the native library's enum values and property strings, and converts in the other direction for
 * color depth. Each conversion except ToPrinterColorSpaceType handles an unrecognized input the
 * same way: it logs an error and returns a fixed fallback instead of throwing.
 * ToPrinterColorSpaceType uses Enum.Parse, which throws on an unknown name. ToFormatType first
 * removes the multipage prefix through FileWriterPropertyInterface.SanitizeFormat, so prefixed
 * format names resolve to their base format.
 */
using System;
using System.Collections.Generic;

using CTXIMAGEIOCOMPLib;
using CTXTASKENGINECOMPLib;

namespace Galretia.Logic.TaskEngine
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Lookup table used by ToUnmanagedType. ScanToEmail shares GALRETIA_TT_SCAN_FILE with
        /// ScanToFile, and DataManagerToEmail shares GALRETIA_TT_DM_FILE with DataManagerToFile, so
        /// the native engine receives email jobs as file jobs and the table cannot be inverted.
        /// </summary>
        private static Dictionary<TaskType, GalretiaTaskType> task2ctxtask = new Dictionary<TaskType, GalretiaTaskType>
        {            
            { TaskType.Load, GalretiaTaskType.GALRETIA_TT_LOAD },
            { TaskType.Eject, GalretiaTaskType.GALRETIA_TT_EJECT },
            { TaskType.Reject, GalretiaTaskType.GALRETIA_TT_REJECT },
            { TaskType.Unload, GalretiaTaskType.GALRETIA_TT_UNLOAD },
            { TaskType.ScanToDataManager, GalretiaTaskType.GALRETIA_TT_SCAN_DM },
            { TaskType.ScanToFile, GalretiaTaskType.GALRETIA_TT_SCAN_FILE },
            { TaskType.ScanToPrinter, GalretiaTaskType.GALRETIA_TT_SCAN_PRINTER },
            { TaskType.ScanToFileAndPrinter, GalretiaTaskType.GALRETIA_TT_SCAN_FILE_PRINTER },
            { TaskType.ScanToTwain, GalretiaTaskType.GALRETIA_TT_SCAN_TWAIN },
            { TaskType.ScanToDataManagerAndFile, GalretiaTaskType.GALRETIA_TT_SCAN_DM_FILE },
            { TaskType.ScanToDataManagerAndPrinter, GalretiaTaskType.GALRETIA_TT_SCAN_DM_PRINTER },
            { TaskType.ScanToDataManagerAndTwain, GalretiaTaskType.GALRETIA_TT_SCAN_DM_TWAIN },
            { TaskType.ScanToStitcher, GalretiaTaskType.GALRETIA_TT_SCAN_STITCHER },
            { TaskType.StitcherCalculateAlignment, GalretiaTaskType.GALRETIA_TT_STITCHER_CALCULATE_ALIGNMENT },
            { TaskType.FileToDataManager, GalretiaTaskType.GALRETIA_TT_FILE_DM },
            { TaskType.FileToFile, GalretiaTaskType.GALRETIA_TT_FILE_FILE },
            { TaskType.FileToPrinter, GalretiaTaskType.GALRETIA_TT_FILE_PRINTER },
            { TaskType.FileToFileNoViewer, GalretiaTaskType.GALRETIA_TT_FASTFILE_FILE },
            { TaskType.StitchToFileAndDataManager, GalretiaTaskType.GALRETIA_TT_STITCH_FILE_DM },
            { TaskType.StitchToDataManager, GalretiaTaskType.GALRETIA_TT_STITCH_DM },
            { TaskType.StitchToPrinterAndDataManager, GalretiaTaskType.GALRETIA_TT_STITCH_PRINTER_DM },
            { TaskType.DataManagerToFile, GalretiaTaskType.GALRETIA_TT_DM_FILE },
            { TaskType.DataManagerToPrinter, GalretiaTaskType.GALRETIA_TT_DM_PRINTER },
            { TaskType.DataManagerToFileAndPrinter, GalretiaTaskType.GALRETIA_TT_DM_FILE_PRINTER },
            { TaskType.DataManagerToTwain, GalretiaTaskType.GALRETIA_TT_DM_TWAIN },
            { TaskType.FileListToFile, GalretiaTaskType.GALRETIA_TT_FILELIST_FILE },
            { TaskType.FileListToPrinter, GalretiaTaskType.GALRETIA_TT_FILELIST_PRINTER },
            { TaskType.DetectAlignment, GalretiaTaskType.GALRETIA_TT_DETECT_ALIGNMENT },
            { TaskType.DetectBWLevel, GalretiaTaskType.GALRETIA_TT_DETECT_BW  },
            { TaskType.DetectBWPoint, GalretiaTaskType.GALRETIA_TT_DETECT_BWPOINT },
            { TaskType.DetectHistogram, GalretiaTaskType.GALRETIA_TT_DETECT_HISTO  },
            { TaskType.DetectLUT, GalretiaTaskType.GALRETIA_TT_DETECT_LUT  },
            { TaskType.DetectWhitePoint, GalretiaTaskType.GALRETIA_TT_DETECT_WHITEPOINT },
            { TaskType.DetectBlackPoint, GalretiaTaskType.GALRETIA_TT_DETECT_BLACKPOINT },
            { TaskType.DetectGrayBalance, GalretiaTaskType.GALRETIA_TT_DETECT_GRAYBALANCE},
            { TaskType.ScanToClc, GalretiaTaskType.GALRETIA_TT_SCANTOCLC },
            { TaskType.ClcToPrinter, GalretiaTaskType.GALRETIA_TT_CLCTOPRINTER },
            { TaskType.CleanupUsbPrinters, GalretiaTaskType.GALRETIA_TT_CLEANUPUSBPRINTERS },
            { TaskType.ChangePrinter, GalretiaTaskType.GALRETIA_TT_CHANGEPRINTER },
            { TaskType.ReinitializePrinterList, GalretiaTaskType.GALRETIA_TT_REINITALIZEPRINTERLIST },
            { TaskType.ScanToEmail, GalretiaTaskType.GALRETIA_TT_SCAN_FILE },
            { TaskType.DataManagerToEmail, GalretiaTaskType.GALRETIA_TT_DM_FILE },
            { TaskType.None, GalretiaTaskType.GALRETIA_TT_NONE }
            };

        /// <summary>
        /// Maps a managed job kind to the native task type. A kind missing from the table is logged
        /// and becomes GALRETIA_TT_NONE, so a new TaskType value needs an entry here.
        /// </summary>
        internal static GalretiaTaskType ToUnmanagedType(this TaskType task)
        {
            // The fallback is the same value TaskType.None maps to, so a caller cannot tell an
            // unknown kind from None by the result; only the error log shows the difference.
            if (!task2ctxtask.ContainsKey(task))
            {
                DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "ConvertTaskType: Unknown task {0}", task.ToString()));
                return GalretiaTaskType.GALRETIA_TT_NONE;
            }
            else
            {
                return task2ctxtask[task];
            }                    
        }

		/// <summary>
		/// Indexed color counts as color. An unknown mode is logged and treated as non-color.
		/// </summary>
		public static bool IsColor(this ScanModeType scanMode)
		{
			switch (scanMode)
			{
				case ScanModeType.BWTHRESHOLD:
				case ScanModeType.BWADAPTIVE:
				case ScanModeType.GRAYTONE:
					return false;
				case ScanModeType.COLOR24BIT:
				case ScanModeType.COLORINDEXED:
					return true;
				default:
					DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format("Unknown scan mode ({0})", scanMode));
					return false;
			}
		}

		/// <summary>
		/// Returns the name of the engine property for the given resolution method. An unknown
		/// method is logged and falls back to the normal-mode name.
		/// </summary>
		public static string ToPropertyName(this ResolutionMethodType method)
		{
			switch (method)
			{
				case ResolutionMethodType.ANTIALIASING:
					return "DPIModeAntialiasing";
				case ResolutionMethodType.NORMAL:
					return "DPIModeNormal";
				case ResolutionMethodType.TURBO:
					return "DPIModeTurbo";
				default:
					DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid resolution method {0}.", method));
					return "DPIModeNormal";
			}
		}

		/// <summary>
		/// An unknown mode is logged and falls back to the graytone string.
		/// </summary>
		public static string ToModeString(this ScanModeType mode)
		{
			switch (mode)
			{
				case ScanModeType.BWTHRESHOLD:
					return "ModeBWThreshold";
				case ScanModeType.BWADAPTIVE:
					return "ModeBWAdaptive";
				case ScanModeType.COLOR24BIT:
					return "ModeRGB24bit";
				case ScanModeType.COLORINDEXED:
					return "ModeRGB8bitIndexed";
				case ScanModeType.GRAYTONE:
					return "ModeGraytone";
				default:
					DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid scan mode {0}.", mode));
					return "ModeGraytone";
			}
		}

		/// <summary>
		/// Comparisons are exact and case-sensitive, so "color" or "b/w" take the fallback path.
		/// "B/W" always yields BWTHRESHOLD, so a BWADAPTIVE mode passed through ToColorDepth and
		/// back comes out as BWTHRESHOLD. Null matches no case and also returns COLOR24BIT.
		/// </summary>
		public static ScanModeType ToScanMode(this string colorDepth)
		{
			if (colorDepth == "Color")
				return ScanModeType.COLOR24BIT;
			else if (colorDepth == "8bitIdx")
				return ScanModeType.COLORINDEXED;
			else if (colorDepth == "Gray")
				return ScanModeType.GRAYTONE;
			else if (colorDepth == "B/W")
				return ScanModeType.BWTHRESHOLD;
			else
			{
				DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format("Illegal Color Depth ({0})", colorDepth));

				// As a reasonable default ...
				return ScanModeType.COLOR24BIT;
			}
		}

		/// <summary>
		/// Both black-and-white modes collapse to "B/W", which makes this a lossy inverse of
		/// ToScanMode.
		/// </summary>
		public static string ToColorDepth(this ScanModeType mode)
		{
			switch (mode)
			{
				case ScanModeType.BWTHRESHOLD:
				case ScanModeType.BWADAPTIVE:
					return "B/W";
				case ScanModeType.GRAYTONE:
					return "Gray";
				case ScanModeType.COLOR24BIT:
					return "Color";
				case ScanModeType.COLORINDEXED:
					return "8bitIdx";
				default:
					DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format("Illegal SCANMODE ({0})", mode));
					return "Color";
			}
		}

		/// <summary>
		/// The format must not be null, because SanitizeFormat calls Replace on it. The prefix
		/// removal is case-sensitive while the matching below ignores case, so "MULTIPAGE_pdf"
		/// becomes "pdf" and maps to Pdf. "multipage_pdf" is not stripped and falls through to
		/// Tiff.
		/// </summary>
		public static FormatType ToFormatType(this string format)
		{
            format = PropertyInterface.FileWriterPropertyInterface.SanitizeFormat(format);

			if (format.Equals("BMP", StringComparison.OrdinalIgnoreCase))
				return FormatType.Bmp;
			else if (format.Equals("CALS", StringComparison.OrdinalIgnoreCase))
				return FormatType.Cals;
			else if (format.Equals("JPG", StringComparison.OrdinalIgnoreCase))
				return FormatType.Jpeg;
			else if (format.Equals("JP2", StringComparison.OrdinalIgnoreCase))
				return FormatType.Jpeg2000;
			else if (format.Equals("JPX", StringComparison.OrdinalIgnoreCase))
				return FormatType.Jpeg2000;
			else if (format.Equals("PDF", StringComparison.OrdinalIgnoreCase))
				return FormatType.Pdf;
			else if (format.Equals("TIFF", StringComparison.OrdinalIgnoreCase))
				return FormatType.Tiff;
			else if (format.Equals("DWF", StringComparison.OrdinalIgnoreCase))
				return FormatType.Dwf;
			else if (format.Equals("PNG", StringComparison.OrdinalIgnoreCase))
				return FormatType.Png;
			else
			{
				DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, "Unknown file format (" + format + ")");
				return FormatType.Tiff;
			}
		}

		/// <summary>
		/// Enum.Parse with ignoreCase true accepts any casing of a member name, and also accepts
		/// numeric strings. It throws ArgumentException for an unknown name and
		/// ArgumentNullException for null.
		/// </summary>
		public static PrinterColorSpaceType ToPrinterColorSpaceType(this string colorSpaceName)
        {
			return (PrinterColorSpaceType)Enum.Parse(typeof(PrinterColorSpaceType), colorSpaceName, true);
        }
	}
}
