/*
 * Wraps the task engine's printer properties (prefix "IMG_IO_P_") and adds printer listing,
 * filtering and XML preset handling on top of the base property interface. Printer names and modes
 * come from the engine. They are narrowed by whether a predefined preset name occurs in the driver
 * name and by SoftwareOption, then turned into display names and merged with user and admin preset
 * file names into one selectable list. Choosing a printer sets it in the engine and applies the
 * longest matching predefined preset. A pseudo-property "PRINTERSPECS_TEMPLATE" exposes that
 * choice through the same get/set calls as real properties. Most lists are cached in fields that
 * stay null until read, and Clear, OnPresetsChanged and LoadPreset null them so the next read
 * queries the engine or disk again.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

using DalneRio;
using CTXIMAGEIOCOMPLib;
using CTXTASKENGINECOMPLib;
using CTXPROPERTYINTERFACESCOMPLib;

using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.IO;




namespace Galretia.Logic.TaskEngine.PropertyInterface
{
	/// <summary>
	/// The overrides at the end of the class catch the template pseudo-property name first and pass
	/// every other name to the base class, so callers handle it like any engine property.
	/// </summary>
	public class PrinterPropertyInterface : BasePropertyInterface
	{
		public delegate void FoundPrintersChangedHandler();
		/// <summary>
		/// Raised only by Clear, after every printer and preset cache has been dropped.
		/// </summary>
		public event FoundPrintersChangedHandler FoundPrintersChanged;

		public const string tagPrinterMode 				= "IMG_IO_P_PrinterMode";
		public const string tagPrinter					= "IMG_IO_P_PrinterName";
		public const string tagDevMode					= "IMG_IO_P_DEVMODE";
		private const string tagQuality					= "IMG_IO_P_QUALITY";
		public const string tagDriverName				= "IMG_IO_P_DriverName";
		private const string tagDriverNames				= "IMG_IO_P_DriverNames";
		private const string tagDriverType				= "IMG_IO_P_DriverType";
		private const string tagMediaName				= "IMG_IO_P_MEDIA_NAME";
		private const string tagMediaNameVal			= "IMG_IO_P_MEDIA_NAME_VAL";
		private const string tagCopies					= "IMG_IO_P_COPIES";
		private const string tagPaperSource				= "IMG_IO_P_PAPER_SOURCE";
		private const string tagScaling					= "IMG_IO_P_SCALING";
		private const string tagColorDevice				= "IMG_IO_P_ColorDevice";
		private const string tagJobName					= "IMG_IO_P_JobName";
		private const string tagGenericStatus			= "IMG_IO_P_GenericPrinterStatus";
		private const string tagPrintQueue				= "IMG_IO_P_PrintQueue";
		private const string tagPrinterIccFiles			= "IMG_IO_P_PrinterIccFiles";
		private const string tagBidirectinalCommunicationUp	= "IMG_IO_P_BIDISupport";
		private const string tagSelectedMediaWidth		= "IMG_IO_P_SELECTED_MEDIA_WIDTH";
		private const string tagCIFormat				= "IMG_IO_P_CI_FORMAT";

		private const string tagPrintedWidth				= "IMG_IO_P_PrintedWidth";
		private const string tagPrintedLength				= "IMG_IO_P_PrintedLength";
		private const string tagPrinterColorSpace			= "IMG_IO_P_PRINTER_COLOR_SPACE";
		private const string tagMarginLeft					= "IMG_IO_P_MarginLeft";
		private const string tagMarginTop					= "IMG_IO_P_MarginTop";
		private const string tagMarginRight					= "IMG_IO_P_MarginRight";
		private const string tagMarginBottom				= "IMG_IO_P_MarginBottom";
		private const string tagPrintToFile					= "IMG_IO_P_PrintToFile";
		private const string tagIncludedMargin				= "IMG_IO_P_INCLUDED_MARGIN"; 
		
		/// <summary>
		/// Compared case-insensitively with the engine's driver type in GetNames and IsHPPrinter.
		/// </summary>
		private const string tagValueDriverTypeGalretia		= "Galretia Printer Driver";

		private const string tagValueCIFOrmatHPRaster		= "HP_RASTER";
		private const string tagValueCIFOrmatHPRaster2011		= "HP_RASTER_2011";
		private const string tagValueCIFOrmatHPRaster2013_2         = "HP_RASTER_2013-2";
		private const string tagValueCIFOrmatHPRaster2014_1         = "HP_RASTER_2014-1";
		private const string tagValueCIFOrmatHPRaster2014_2         = "HP_RASTER_2014-2";

		/// <summary>
		/// Not an engine property: its value, type, range and access rights are supplied entirely
		/// by the overrides in this class.
		/// </summary>
		private const string tagPrinterTemplate			= "PRINTERSPECS_TEMPLATE";

		private const string presetExtension			= ".xml";

		private PathGroup printerProfilesPath;

		/// <summary>
		/// Static, so it applies to every instance. It is read only while the printer list is being
		/// built, so changing it has no effect on an already cached list until Clear runs.
		/// </summary>
		public static bool HidePrintersWithoutProfile { get; set; }
		/// <summary>
		/// Names hidden from GetNames, stored upper-cased so GetNames can compare
		/// case-insensitively by upper-casing each engine name. Because CreateProfile walks
		/// GetNames, these properties are never written into saved presets. tagPrinter and
		/// tagPrinterMode are not in the list and stay visible.
		/// </summary>
		private string[]	arrPropertyFilter		= new string[] {
			tagDevMode.ToUpperInvariant(),
			tagDriverName.ToUpperInvariant(),
			tagDriverNames.ToUpperInvariant(),
			tagQuality.ToUpperInvariant(),
			tagMediaName.ToUpperInvariant(),
			tagMediaNameVal.ToUpperInvariant(),
			tagCopies.ToUpperInvariant(),
			tagPaperSource.ToUpperInvariant(),
			tagScaling.ToUpperInvariant(),
			tagJobName.ToUpperInvariant(),
			tagGenericStatus.ToUpperInvariant(),
			tagPrintQueue.ToUpperInvariant(),
			tagPrinterIccFiles.ToUpperInvariant(),
			tagBidirectinalCommunicationUp.ToUpperInvariant(),
			tagPrintedWidth.ToUpperInvariant(),
			tagPrintedLength.ToUpperInvariant(),
			tagPrinterColorSpace.ToUpperInvariant(),
			tagMarginLeft.ToUpperInvariant(),
			tagMarginTop.ToUpperInvariant(),
			tagMarginRight.ToUpperInvariant(),
			tagMarginBottom.ToUpperInvariant(),
			tagIncludedMargin.ToUpperInvariant(),
			};
		/// <summary>
		/// Template name reported for PRINTERSPECS_TEMPLATE. It is "" when none is applied and is
		/// reset by every write of a real property through SetValue and by ResetCurrentPrinter.
		/// </summary>
		private string				presetName				= "";

		/// <summary>
		/// Read only inside FilterPrinters, so it has the same caching rule as
		/// HidePrintersWithoutProfile.
		/// </summary>
		public SoftwareOptionType SoftwareOption { get; set; }

		
		/// <summary>
		/// The subscription to PathsChanged is what makes preset folder changes drop the preset
		/// caches and notify listeners.
		/// </summary>
		public PrinterPropertyInterface(ManagedTaskEngine engine, PathGroup printerProfilesPath, string localizedTemplateName, string localizedDeviceName)
			: base(engine, "IMG_IO_P_")
		{
			SoftwareOption = SoftwareOptionType.Default;

			this.printerProfilesPath = printerProfilesPath;
			printerProfilesPath.PathsChanged += new PathGroup.PathsChangedHandler(OnPresetsChanged);

			LocalizedTemplateName	= string.IsNullOrEmpty(localizedTemplateName) ? "Template" : localizedTemplateName;
			// An empty device name also falls back to "Template", the same text as the template
			// label.
			LocalizedDeviceName		= string.IsNullOrEmpty(localizedDeviceName)  ? "Template" : localizedDeviceName;
		}


		private string LocalizedTemplateName { get; set; }
		private string LocalizedDeviceName { get; set; }



		/// <summary>
		/// After this, the next read of Printers queries the engine again, and FoundPrintersChanged
		/// lets listeners re-read.
		/// </summary>
		public void Clear()
		{
			ClearPrinters();
            
			if (null != FoundPrintersChanged)
				FoundPrintersChanged();
		}

        private void ClearPrinters()
		{
			// The preset caches are cleared too, because the admin and user preset lists and
			// PrinterPresets are built from the printer list.
			printers			= null;
			printerModes		= null;
			foundPrinters		= null;
			foundPrintersReformatted = null;
            
			ClearPresets();
		}


		private ReadOnlyCollection<string> printers;
		/// <summary>
		/// Loads printers and printerModes together. The code pairs the two lists by position, so
		/// index i of one belongs to index i of the other.
		/// </summary>
		public ReadOnlyCollection<string> Printers
		{
			get
			{
				if (null == printers)
					UpdatePrinters();
				return printers;
			}
		}


		private ReadOnlyCollection<PrinterModeType> printerModes;
		private ReadOnlyCollection<PrinterModeType> PrinterModes
		{
			get
			{
				if (null == printerModes)
					UpdatePrinters();
				return printerModes;
			}
		}



		private void UpdatePrinters()
		{
			// Two separate engine enumerations. FilterPrinters and GetPrinterMode both rely on
			// them lining up by index.
			printers		= GetEnumeration<string>(tagPrinter).ToReadOnlyCollection();
			printerModes	= GetEnumeration<PrinterModeType>(tagPrinterMode).ToReadOnlyCollection();

			FilterPrinters();
		}
		/// <summary>
		/// Runs the profile filter first, then the software-option filter. The option filter takes
		/// indices from a driver-name list shortened by the same profile filter, so they match the
		/// already filtered printers.
		/// </summary>
		private void FilterPrinters()
		{
			// First filter hidden printers
			if (HidePrintersWithoutProfile)
			{
				// Indices into the engine's driver-name list, applied by position to printers and
				// modes. For example, driver names [A, B, C] where only B contains a predefined
				// preset name give [1], and printers becomes [printers[1]].
				var visiblePrinters = FilterHasProfile();
				printers		= visiblePrinters.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visiblePrinters.Select(x => printerModes[x]).ToReadOnlyCollection();
			}
			
			// Then filter by the software option
			switch (SoftwareOption)
			{
			case SoftwareOptionType.Default:
				return;

			case SoftwareOptionType.HP_T520:
				// Substring match on the lower-cased driver name with a trailing space, so "HP
				// DesignJet T520 24in" matches but a name containing "T5200" does not. The T7100
				// model string below has no trailing space.
				var visibleIndex = FilterModel("HP DesignJet T520 ");
				printers		= visibleIndex.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visibleIndex.Select(x => printerModes[x]).ToReadOnlyCollection();
				break;

			case SoftwareOptionType.HP_T7100:
				visibleIndex = FilterModel("HP DesignJet T7100");
				printers		= visibleIndex.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visibleIndex.Select(x => printerModes[x]).ToReadOnlyCollection();
				break;
				
			case SoftwareOptionType.HP_PRINTERS:
				// Prefix match including the space, so "HP DesignJet …" matches but a driver name
				// starting "HPX" does not.
				visibleIndex = FilterManufacturer("HP ");
				printers		= visibleIndex.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visibleIndex.Select(x => printerModes[x]).ToReadOnlyCollection();
				break;
				
			case SoftwareOptionType.CANON_PRINTERS:
				visibleIndex = FilterManufacturer("Canon ");
				printers		= visibleIndex.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visibleIndex.Select(x => printerModes[x]).ToReadOnlyCollection();
				break;
				
			case SoftwareOptionType.EPSON_PRINTERS:
				visibleIndex = FilterManufacturer("Epson ");
				printers		= visibleIndex.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visibleIndex.Select(x => printerModes[x]).ToReadOnlyCollection();
				break;
				
			case SoftwareOptionType.MUTOH_PRINTERS:
				visibleIndex = FilterManufacturer("Mutoh ");
				printers		= visibleIndex.Select(x => printers    [x]).ToReadOnlyCollection();
				printerModes	= visibleIndex.Select(x => printerModes[x]).ToReadOnlyCollection();
				break;
				
			default:
				// An unknown option is logged and leaves the list as it was after the profile
				// filter.
				Log.WriteLine(Log.Level.Error, string.Format("Unknown SoftwareOption ({0})", SoftwareOption));
				return;
			}
		}

		/// <summary>
		/// Returns positions in VisibleDriverNames. When the profile filter is on, those positions
		/// count within the already filtered list, which is what printers holds at this point. Both
		/// sides are lower-cased, so the match ignores case.
		/// </summary>
		private IEnumerable<int> FilterManufacturer(string manufacturer)
		{
			manufacturer = manufacturer.ToLowerInvariant();
			var driverNames = VisibleDriverNames().Select(x => x.ToLowerInvariant()).ToList();
			return Enumerable.Range(0, driverNames.Count).Where(x => driverNames[x].StartsWith(manufacturer));
		}

		private IEnumerable<int> FilterModel(string model)
		{
			model = model.ToLowerInvariant();
			var driverNames = VisibleDriverNames().Select(x => x.ToLowerInvariant()).ToList();
			return Enumerable.Range(0, driverNames.Count).Where(x => driverNames[x].Contains(model));
		}

		/// <summary>
		/// Queries the driver names again and applies the same profile filter, so its indices line
		/// up with the filtered printers rather than the raw engine list.
		/// </summary>
		private List<string> VisibleDriverNames()
		{
			var driverNames = GetEnumeration<string>(tagDriverNames).ToList();
			if (HidePrintersWithoutProfile)
				return FilterHasProfile().Select(x => driverNames[x]).ToList();
			return driverNames;
		}

		private IEnumerable<int> FilterHasProfile()
		{
			var driverNames = GetEnumeration<string>(tagDriverNames).ToList();
			// Each driver name is kept when some predefined preset name occurs in it. The first
			// call loads PredefinedPresets from disk.
			return Enumerable.Range(0, driverNames.Count).Where(x => !string.IsNullOrEmpty(FindBestPredefinedPreset(driverNames[x])));
		}

		private ReadOnlyCollection<string> foundPrinters = null;
		private ReadOnlyCollection<string> FoundPrinters
		{
			// Raw printer names, ordered by their display names.
			get { if (null == foundPrinters) UpdateFoundPrinters(); return foundPrinters; }
		}

		private ReadOnlyCollection<string> foundPrintersReformatted = null;
		private ReadOnlyCollection<string> FoundPrintersReformatted
		{
			get
			{
				if (null == foundPrintersReformatted)
					UpdateFoundPrinters();
				// Each read returns a new wrapper around the cached list.
				return new ReadOnlyCollection<string>(foundPrintersReformatted);
			}
		}
		private void UpdateFoundPrinters()
		{
			// Empty names and the hot folder are dropped. Raw and display names are sorted
			// together by display name, so both cached lists share indices, and
			// UndoReformatPrinterName depends on that. For example, "\\srv\Plotter" is paired with
			// "Plotter on srv".
			var sorted =
				(from x in Printers where x != ""
			 	 where !IsHotFolder(x)
				 select new { RawName = x, FormattedName = ReformatPrinterName(x) }).OrderBy(x => x.FormattedName).ToList();
			
			foundPrinters				= sorted.Select(x => x.RawName).ToReadOnlyCollection();
			
			foundPrintersReformatted	= sorted.Select(x => x.FormattedName).ToReadOnlyCollection();			
		}
		
		public PrinterModeType GetPrinterMode(string presetOrPrinter)
		{
			// A user or admin preset name becomes its stored printer. A display name becomes the
			// raw name, and anything else passes through. A name that is not in Printers gives -1,
			// and the PrinterModes indexer then throws.
			string printer = PresetToPrinter(presetOrPrinter);
			printer = UndoReformatPrinterName(printer);

			int index = Printers.IndexOf(printer);

			return PrinterModes[index];
		}
		
		
		
		
		
		
		//******************************************************************************
		// Presets
		//******************************************************************************
		private void ClearPresets()
		{
			// Includes the derived PrinterPresets and ValidTemplates, so the next read of any of
			// them rescans the profile folders.
			predefinedPresets	= null;
			adminPresets		= null;
			userPresets			= null;
			printerPresets		= null;
			validTemplates		= null;
		}

		/// <summary>
		/// Called for PathsChanged and after saving or deleting a preset. It leaves the printer
		/// caches in place and only drops presets before notifying listeners.
		/// </summary>
		public void OnPresetsChanged()
		{
			ClearPresets();
			OnPrinterProfileListChanged();
		}

		
		private ReadOnlyCollection<string> predefinedPresets = null;
		public ReadOnlyCollection<string> PredefinedPresets
		{
			get
			{
				if (null == predefinedPresets)
				    predefinedPresets = GetPresets(printerProfilesPath.Predefined, false);
				return predefinedPresets;
			}
		}

		private ReadOnlyCollection<string> adminPresets = null;
		private ReadOnlyCollection<string> AdminPresets
		{
			get
			{
				if (null == adminPresets)
				    adminPresets = GetPresets(printerProfilesPath.Admin, true);
				return adminPresets;
			}
		}

		private ReadOnlyCollection<string> userPresets = null;
		private ReadOnlyCollection<string> UserPresets
		{
			get
			{
				if (null == userPresets)
				    userPresets = GetPresets(printerProfilesPath.User, true);
				return userPresets;
			}
		}

		/// <summary>
		/// Returns the names, without extension, of the top-level "*.xml" files that pass
		/// IsPresetFile. A missing folder gives an empty list. With onlyPresent, each file is
		/// loaded and kept only if its stored printer is in Printers, which is the filtered list.
		/// Reading Printers here can trigger UpdatePrinters, which reads PredefinedPresets, and
		/// that path uses onlyPresent false, so it does not loop.
		/// </summary>
		private ReadOnlyCollection<string> GetPresets(string path, bool onlyPresent)
		{
			var list = new List<string>();

			if (Directory.Exists(path))
			{
				var di = new DirectoryInfo(path);

				foreach (var fi in di.GetFiles("*" + presetExtension, SearchOption.TopDirectoryOnly))
				{
					if (IsPresetFile(fi))
					{
						if (onlyPresent)
						{
							var profile = ReadPreset(fi.FullName);
							// The cast lets Contains compare the untyped stored value using
							// Equals. The match is case-sensitive, and a stored value that is not
							// a string never matches.
							if (!((IEnumerable<object>) Printers).Contains(profile.Properties[tagPrinter]))
								continue;
						}
						list.Add(Path.GetFileNameWithoutExtension(fi.FullName));
					}
				}
			}

			return new ReadOnlyCollection<string>(list);
		}


		private ReadOnlyCollection<string>	printerPresets = null;
		public  ReadOnlyCollection<string>	PrinterPresets
		{
			get
			{
				if (null == printerPresets)
					printerPresets = FoundPrintersReformatted.Union(UserPresets).Union(AdminPresets).OrderBy(x => x).ToReadOnlyCollection();

				return printerPresets;
			}

		}

		private string PresetToPrinter(string preset)
		{
			string path;
			// A user preset wins over an admin preset with the same name. Only these two folders
			// map to a stored printer name.
			if (UserPresets.Contains(preset))
				path = printerProfilesPath.User;
			else if (AdminPresets.Contains(preset))
				path = printerProfilesPath.Admin;
			else			//No presetfile found (eg, Hot Folder or "real printer").
				return preset;

			path = Path.Combine(path, preset + presetExtension);
			var profile = ReadPreset(path);

			object printer = profile.Properties[tagPrinter];
			return (string)printer;
		}
		
		
		private ReadOnlyCollection<string>	validTemplates;
		private ReadOnlyCollection<string> ValidTemplates
		{
			get
			{
				if (null == validTemplates)
					validTemplates = PredefinedPresets.Concat(new[] { "" }).OrderBy(x => x).ToReadOnlyCollection();

				return validTemplates;
			}
		}
		
		internal string UndoReformatPrinterName(string name)
		{
			// Relies on FoundPrinters and FoundPrintersReformatted sharing indices. Unknown names,
			// including raw printer names, are returned unchanged.
			int index = FoundPrintersReformatted.IndexOf(name);
			if (-1 != index)
			{
				return FoundPrinters[index];
			}

			return name;
		}
		
		/// <summary>
		/// Trace for "\\srv\queue\sub": every "\\" is removed, giving "srv\queue\sub". The first
		/// "\" is at 3, so shareName is "srv" and the rest "\queue\sub" loses its backslashes to
		/// "queuesub". The result is "queuesub on srv". Local names skip this block but still have
		/// invalid file-name characters replaced by '-', so "A/B" becomes "A-B".
		/// </summary>
		public static string ReformatPrinterName(string name)
		{
			string prefix = name;

			// Convert for example  "\\printserver\HP DesignJet 500 PS" to "HP DesignJet 500 PS on printserver"
			int reverse = prefix.IndexOf(@"\\");
			if (-1 != reverse && !string.IsNullOrEmpty(name))
			{
				// Strip of the first prefix
				prefix = prefix.Replace(@"\\", string.Empty);

				// Skip the shareName ...
				int index = prefix.IndexOf(@"\");
				// With no backslash after the removal (as in "\\srv"), or one at position 0, the
				// original name is returned, and the character replacement below is skipped too.
				if (index <= 0)
					return name;		// Should never happen.

				string shareName = prefix.Substring(0, index);
				prefix = prefix.Substring(index);

				// ...  and strip of the rest of the "\"
				prefix = prefix.Replace(@"\", string.Empty);

				// Append the "on server" postfix
				prefix = prefix + " on " + shareName;
			}

			foreach (var c in Path.GetInvalidFileNameChars())
			{
				prefix = prefix.Replace(c, '-');
			}

			return prefix;
		}
		
		/// <summary>
		/// User presets can always be deleted and admin presets only with admin rights. Predefined
		/// presets and plain printers never can.
		/// </summary>
		public bool IsDeletable(string profileName)
		{
			if (UserPresets.Contains(profileName))
				return true;

			if (SystemUser.HasAdminRights)
			{
				if (AdminPresets.Contains(profileName))
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// Checks the files on disk rather than the cached lists, and looks in the user folder
		/// first. It stops after the first deletion, so an admin file with the same name is left in
		/// place.
		/// </summary>
		public bool DeleteCustomPrinterProfile(string sProfileName)
		{
			{
				string path;

				path = Path.Combine(printerProfilesPath.User, sProfileName + presetExtension);
				if (File.Exists(path))
				{
					FileUtility.DeleteFile(path);
					OnPresetsChanged();
					return true;
				}

				if (SystemUser.HasAdminRights)
				{
					path = Path.Combine(printerProfilesPath.Admin, sProfileName + presetExtension);
					if (File.Exists(path))
					{
						FileUtility.DeleteFile(path);
						OnPresetsChanged();
						return true;
					}
				}
			}
			
			return false;
		}
		
		public bool PrinterPresetExists(string presetName)
		{
			// Case-insensitive, unlike the Contains checks used by LoadPreset, IsDeletable and
			// PresetToPrinter, which are case-sensitive.
			return PrinterPresets.Any(x => x.Equals(presetName, StringComparison.OrdinalIgnoreCase));
		}
		
		public void SavePreset(string presetName, string type)
		{
			// Admin users write to the admin folder and others to the user folder. The new preset
			// is listed afterwards only if its printer is in Printers, because both folders are
			// read with onlyPresent.
			string path = Path.Combine(SystemUser.HasAdminRights ? printerProfilesPath.Admin : printerProfilesPath.User, presetName + presetExtension);
			var profile = CreateProfile(type);
			profile.Save(path);
			OnPresetsChanged();
		}
		
		/// <summary>
		/// Order: a user or admin preset file is applied; otherwise a display name resets to its
		/// raw printer. If the name is also a raw found printer, the printer is reset when nothing
		/// was applied yet or when allow is true. With allow true, that reset applies the printer's
		/// predefined preset over values the user preset had set.
		/// </summary>
		public void LoadPreset(string presetName, bool allow)
		{
			using (var log = new LogRegion(presetName))
			{
				// find path
				string path = null;
				// Matching is on the whole preset name.
				if (UserPresets.Contains(presetName))
				{
					path = Path.Combine(printerProfilesPath.User, presetName + presetExtension);
				}
				else if (AdminPresets.Contains(presetName))
				{
					path = Path.Combine(printerProfilesPath.Admin, presetName + presetExtension);
				}
	
				bool applied = !string.IsNullOrEmpty(path);
				if (applied)
				{
					ApplyPreset(path);
				}
	
				if (FoundPrintersReformatted.Contains(presetName) && !applied)
				{
					ResetCurrentPrinter(UndoReformatPrinterName(presetName));
					applied = true;
				}
	
				if (FoundPrinters.Contains(presetName))
				{
					if (!applied || allow)
					{
						ResetCurrentPrinter(presetName);
					}
				}

				// The valid values for the current printer might be changed. Force the ReadOnlyCollection to be recalculated
				validPaperSources			= null;
				validPaperSourcesLocalized	= null;
				// Media names need no reset here because ValidMediaNames and
				// ValidMediaNamesLocalized are not cached.
				validQualities				= null;
				validQualitiesLocalized		= null;
			}
			
		}




		

		//****************************************************************************
		// Notifiers
		//****************************************************************************
		public delegate void NotifyPrinterProfileListChangedHandler();
        
		public event NotifyPrinterProfileListChangedHandler evNotifyPrinterProfileListChanged;

		/// <summary>
		/// Internal, so other classes in the assembly can raise the notification as well.
		/// </summary>
		internal void OnPrinterProfileListChanged()
		{
			if (null != evNotifyPrinterProfileListChanged)
				evNotifyPrinterProfileListChanged();
		}
		
		//****************************************************************************
		// Specific get/sets
		//****************************************************************************
		public void ValidQualitiesClear()
		{
			// Drops both quality caches so the next read queries the engine again without a
			// printer change.
			validQualities			= null;
			validQualitiesLocalized = null;
		}

		// Note: ValidQualities and ValidQualitiesLocalized return null if unsupported
		private ReadOnlyCollection<string> validQualities;
		public ReadOnlyCollection<string> ValidQualities
		{
			get
			{
				// Nothing is cached while the property is unsupported, so each read checks support
				// again and returns null.
				if (null == validQualities && IsQualitySupported)
					validQualities = GetEnumeration<string>(tagQuality).ToReadOnlyCollection();
				return validQualities;
			}
		}

		private ReadOnlyCollection<string> validQualitiesLocalized;
		public ReadOnlyCollection<string> ValidQualitiesLocalized
		{
			get
			{
				if (null == validQualitiesLocalized && IsQualitySupported)
					validQualitiesLocalized = GetEnumeration<string>(tagQuality, true).ToReadOnlyCollection();
				return validQualitiesLocalized;
			}
		}
		
		public bool IsQualitySupported
		{
			get { return IsSupported(tagQuality); }
		}
		
		/// <summary>
		/// Getter: finds the raw engine value in ValidQualities, ignoring case, and returns the
		/// localized entry at the same index. With ["Draft","Best"] and localized ["Fast
		/// draft","Best quality"], the value "best" gives index 1 and returns "Best quality". The
		/// setter maps the other way, and both log and give up when nothing matches.
		/// </summary>
		public string Quality
		{
			get
			{
				if (null == ValidQualities)
				{
					Log.WriteLine(Log.Level.Error, "ValidQualities == null");
					return "";
				}

				var nonlocalized = (string)GetValue(tagQuality);
				for (int i = 0; i < ValidQualities.Count; i++)
				{
					if (ValidQualities[i].Equals(nonlocalized, StringComparison.OrdinalIgnoreCase))
						return ValidQualitiesLocalized[i];
				}
				
				Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "No localized quality for ({0})", nonlocalized));
				return "";
			}

			set
			{
				if (null == ValidQualitiesLocalized)
				{
					Log.WriteLine(Log.Level.Error, "ValidQualitiesLocalized == null");
					return;
				}

				for (int i = 0; i < ValidQualitiesLocalized.Count; i++)
				{
					if (ValidQualitiesLocalized[i].Equals(value, StringComparison.OrdinalIgnoreCase))
					{
						// base.SetValue bypasses this class's override, so choosing a quality
						// keeps the current template name. Correction is requested.
						bool success = base.SetValue(tagQuality, ValidQualities[i], true);
						Log.WriteLineIf(!success, Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", tagQuality, ValidQualities[i]));
						return;
					}
				}

				Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "No non-localized quality for ({0})", value));
			}
		}

		

		// Note: ValidPaperSources and ValidPaperSourcesLocalized return null if unsupported
		private ReadOnlyCollection<string> validPaperSources;
		public ReadOnlyCollection<string> ValidPaperSources
		{
			get
			{
				if (null == validPaperSources && IsPaperSourceSupported)
					validPaperSources = GetEnumeration<string>(tagPaperSource).ToReadOnlyCollection();
				return validPaperSources;
			}
		}

		private ReadOnlyCollection<string> validPaperSourcesLocalized;
		public ReadOnlyCollection<string> ValidPaperSourcesLocalized
		{
			get
			{
				if (null == validPaperSourcesLocalized && IsPaperSourceSupported)
					validPaperSourcesLocalized = GetEnumeration<string>(tagPaperSource, true).ToReadOnlyCollection();
				return validPaperSourcesLocalized;
			}
		}

		public bool IsPaperSourceSupported
		{
			get { return IsSupported(tagPaperSource); }
		}
		
		/// <summary>
		/// Same localized/raw index mapping as Quality, over the paper-source lists.
		/// </summary>
		public string PaperSource
		{
			get
			{
				if (null == ValidPaperSources)
				{
					Log.WriteLine(Log.Level.Error, "ValidPaperSources == null");
					return "";
				}

				string nonlocalized	= (string)GetValue(tagPaperSource);

				for (int i = 0; i < ValidPaperSources.Count; i++)
				{
					if (ValidPaperSources[i].Equals(nonlocalized, StringComparison.OrdinalIgnoreCase))
						return ValidPaperSourcesLocalized[i];
				}
				
				Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "No localized paper source for ({0})", nonlocalized));
				return "";
			}

			set
			{
				if (null == ValidPaperSourcesLocalized)
				{
					Log.WriteLine(Log.Level.Error, "ValidPaperSourcesLocalized == null");
					return;
				}

				for (int i = 0; i < ValidPaperSourcesLocalized.Count; i++)
				{
					if (ValidPaperSourcesLocalized[i].Equals(value, StringComparison.OrdinalIgnoreCase))
					{
						// Also written through the base, so the template name survives.
						bool success = base.SetValue(tagPaperSource, ValidPaperSources[i], true);
						Log.WriteLineIf(!success, Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", tagPaperSource, ValidPaperSources[i]));
						return;
					}
				}

				Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "No non-localized paper source for ({0})", value));
			}
		}

		


		
		// Note: ValidMediaName returns empty ReadOnlyCollection if unsupported
		public string DefaultMediaName
		{
			// Null, not "", when the printer has no media-name property.
			get { return IsMediaNameSupported ? (string)GetDefault(tagMediaName) : null; }
		}
		
		/// <summary>
		/// Queried from the engine on every read. It gives an empty list, never null, when
		/// unsupported.
		/// </summary>
		public ReadOnlyCollection<string> ValidMediaNames
		{
			get
			{
				if (IsMediaNameSupported)
					return GetEnumeration<string>(tagMediaName).ToReadOnlyCollection();
				return new ReadOnlyCollection<string>(new List<string>());
			}
		}

		public ReadOnlyCollection<string> ValidMediaNamesLocalized
		{
			get
			{
				if (IsMediaNameSupported)
					return GetEnumeration<string>(tagMediaName, true).ToReadOnlyCollection();
				return new ReadOnlyCollection<string>(new List<string>());
			}
		}

		public bool IsMediaNameSupported
		{
			get { return IsSupported(tagMediaName); }
		}

		public string MediaNameFromLocalized(string sLocalized)
		{
			// Each call queries both media enumerations again. The match ignores case and yields
			// the raw name at the same index, or null.
			var index = ValidMediaNamesLocalized.ToList().FindIndex(x => x.Equals(sLocalized, StringComparison.OrdinalIgnoreCase));

			if (index >= 0)
			{
				return ValidMediaNames[index];
			}

			return null;
		}

		public string MediaNameToLocalized(string sNonLocalized, string sDefault)
		{
			var index = ValidMediaNames.ToList().FindIndex(x => x.Equals(sNonLocalized, StringComparison.OrdinalIgnoreCase));

			if (index >= 0)
			{
				return ValidMediaNamesLocalized[index];
			}

			// Falls back to the caller's default when the raw name is not listed.
			return sDefault;
		}
		
		
		public string MediaName
		{
			get
			{
				// An empty list also covers the unsupported case, so the support check below is
				// reached only when names exist.
				if (0 == ValidMediaNames.Count)
				{
					Log.WriteLine(Log.Level.Error, "ValidMediaNames == 0");
					return null;
				}
				if (!IsMediaNameSupported)
					return null;

				var value = (string)GetValue(tagMediaName);

				// An empty engine value means no media is chosen and gives null without logging.
				if (string.IsNullOrEmpty(value))
					return null;

				var localized = MediaNameToLocalized(value, null);
				if (null == localized)
				{
					Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "No localized media name for ({0})", value));
					return null;
				}
				
				return localized;
			}

			set
			{
				if (null == ValidMediaNamesLocalized)
				{
					Log.WriteLine(Log.Level.Error, "ValidMediaNamesLocalized == null");
					return;
				}

				// Unknown localized names are logged and the engine value is left unchanged.
				var nonlocalized = MediaNameFromLocalized(value);
				if (null == nonlocalized)
				{
					Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "No non-localized media name for ({0})", value));
					return;
				}

				var success = base.SetValue(tagMediaName, nonlocalized, true);
				Log.WriteLineIf(!success, Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", tagMediaName, nonlocalized));
			}
		}
		
		/// <summary>
		/// Reads and writes the raw property without checking support or valid values. The tag is
		/// hidden from GetNames, but it is still reachable here.
		/// </summary>
		public string MediaNameVal
		{
			get { return (string)GetValue(tagMediaNameVal); }
			set
			{
				var success = base.SetValue(tagMediaNameVal, value, true);
				Log.WriteLineIf(!success, Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", tagMediaNameVal, value));
			}
		}
		
		
		public bool IsColorPrinter
		{
			get
			{
				// A device that does not report the colour property counts as colour.
				if (!IsSupported(tagColorDevice))
					return true;

				return (bool)GetValue(tagColorDevice);
			}
		}
		
		public PrinterColorSpaceType PrinterColorSpace
		{
			get { return PrinterColorSpaceName.ToPrinterColorSpaceType(); }
			// Stored in the engine as the enum's name, written without correction and through the
			// base, so the template name is kept.
			set { PrinterColorSpaceName = value.ToString(); }
		}

		private string PrinterColorSpaceName
		{
			get { return (string)GetValue(tagPrinterColorSpace); }
			set { base.SetValue(tagPrinterColorSpace, value, false); }
		}

		public ReadOnlyCollection<PrinterColorSpaceType> ValidPrinterColorSpaces
		{
			get
			{
				var printerColorSpaceNames = from x in ValidPrinterColorSpaceNames
				                             select x.ToPrinterColorSpaceType();

				// Queried and converted on every read.
				return new ReadOnlyCollection<PrinterColorSpaceType>(printerColorSpaceNames.ToList());
			}
		}

		private ReadOnlyCollection<string> ValidPrinterColorSpaceNames
		{ get { return GetEnumeration<string>(tagPrinterColorSpace).ToReadOnlyCollection(); } }
		
		public bool IsCopiesSupported
		{
			get { return IsSupported(tagCopies); }
		}
		
		/// <summary>
		/// Written without correction through the base. The getter unboxes the engine value as int.
		/// </summary>
		public int Copies
		{
			set { base.SetValue(tagCopies, value, false); }
			get { return (int)GetValue(tagCopies); }
		}
		
		public PropertyRange<int> CopiesRange
		{
			get
			{
				// A new range object is filled from this interface on every read.
				var range = new PropertyRange<int>();
				range.GetPropertyRange(this, tagCopies);
				return range;
			}
		}

		public double SelectedMediaWidth
		{
			// Tied to media-name support. It reports 0 when media names are unsupported.
			get { return IsMediaNameSupported ? (double)GetValue(tagSelectedMediaWidth) : 0; }
		}
		
		public bool IsMarginsSupported
		{
			// Only the left margin is checked. The other three getters assume their properties
			// exist whenever this one does.
			get { return IsSupported(tagMarginLeft); }
		}
		
		public double MarginLeft
		{
			get { return IsMarginsSupported ? (double)GetValue(tagMarginLeft) : 0; }
		}
		public double MarginTop
		{
			get { return IsMarginsSupported ? (double)GetValue(tagMarginTop) : 0; }
		}
		public double MarginRight
		{
			get { return IsMarginsSupported ? (double)GetValue(tagMarginRight) : 0; }
		}
		public double MarginBottom
		{
			get { return IsMarginsSupported ? (double)GetValue(tagMarginBottom) : 0; }
		}
		
		public bool IsIncludedMarginsSupported
		{
			// Requires both margin support and the included-margin property.
			get { return IsMarginsSupported && IsSupported(tagIncludedMargin); }
		}
		
		public int IncludedMargins
		{
			// Write-only, without correction.
			set { base.SetValue(tagIncludedMargin, value, false); }
		}

		public bool IsBidirectionCommunicationSupported
		{
			get { return IsSupported(tagBidirectinalCommunicationUp); }
		}
		
		public bool IsBidirectionCommunicationUp
		{
			get
			{
				// Reported as down when the property is unsupported.
				if (!IsBidirectionCommunicationSupported)
					return false;
				return (bool)GetValue(tagBidirectinalCommunicationUp);
			}
		}
		
		

		public uint StatusSimpleGet()
		{
			// No support check. The engine value is unboxed as uint.
			return (uint)GetValue(tagGenericStatus);
		}

		private PrintQueue _queueWrapper;
		public PrintQueue QueueWrapper
		{
			get
			{
				// Built once from the engine's queue object and kept for the life of this
				// instance. None of the clearing methods reset it.
				if (null == _queueWrapper && IsSupported(tagPrintQueue))
				{
					var queue = (IGalretiaPrintQueue)GetValue(tagPrintQueue);
					_queueWrapper = new PrintQueue(queue);
				}
				return _queueWrapper;
			}
		}

		public bool NoPrinterSelected
		{
			get
			{
				// An empty or null engine printer name means nothing is selected.
				var printer = (string)GetValue(tagPrinter);
				return string.IsNullOrEmpty(printer);
			}
		}

		public  bool PrintToFile
		{
			get
			{
				if (!IsSupported(tagPrintToFile))
					return false;

				return (bool) GetValue(tagPrintToFile);
			}
		}

		public static bool IsHotFolder(string printer)
		{
			// Exact name match, ignoring case. UpdateFoundPrinters uses it to drop the hot folder,
			// and ResetCurrentPrinter uses it to skip preset loading.
			return printer.Equals("<Hot Folder>", StringComparison.OrdinalIgnoreCase);
		}






	
		public override List<T> GetEnumeration<T>(string name, bool localized = false)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				// Template names are strings boxed to object and cast to T, so only string or
				// object works as T.
				var ret = ValidTemplates.Cast<object>().Cast<T>().ToList();
				return ret;
			}

			return base.GetEnumeration<T>(name, localized);
		}
		
		public override List<string> GetNames()
		{
			// Hidden tags are removed by upper-casing each name. For the Galretia driver, the
			// template is then inserted right after the driver type, so [..., DriverType, X]
			// becomes [..., DriverType, PRINTERSPECS_TEMPLATE, X].
			var ret = (from x in base.GetNames()
			           where !arrPropertyFilter.Contains(x.ToUpperInvariant())
			           select x).ToList();
			
			var index = ret.FindIndex(x => x.Equals(tagDriverType, StringComparison.OrdinalIgnoreCase));
			if (index > -1)
			{
				var driverType = GetValue(tagDriverType);
				if (driverType.ToString().Equals(tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase))
				{
					// The template pseudo-property is shown right after the driver type, and only
					// for the Galretia driver.
					ret.Insert(index + 1, tagPrinterTemplate);
				}
			}

			return ret;
		}
		
		public override string GetLocalizedName(string name)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				return LocalizedTemplateName;
			}
			else if (name.Equals(tagPrinter, StringComparison.OrdinalIgnoreCase))
			{
				return LocalizedDeviceName;
			}
			else
			{
				return base.GetLocalizedName(name);
			}
		}
		
		public override object GetValue(string name)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				// Reports the remembered template name. The engine is never asked for this name.
				return presetName;
			}

			return base.GetValue(name);
		}





		public override bool SetValue(string name, object value, bool bCorrectValue)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				// A non-empty name is accepted only if some predefined preset name occurs in it.
				// The name as given, not the best match, is then stored and used as the file name
				// under the predefined folder.
				string presetName = value as string;
				if (presetName.Length <= 0)
				{
					this.presetName = "";
					return true;
				}
				string bestPreset = FindBestPredefinedPreset(presetName);
				Log.WriteLine(Log.Level.Error, "FindBestPredefinedPreset(" + presetName + ")=" + bestPreset);
				if (string.IsNullOrEmpty(bestPreset))
					return false;
				this.presetName = presetName;


				// LoadPreset
				{
				    string path = Path.Combine(printerProfilesPath.Predefined, this.presetName + presetExtension);
				    ApplyPreset(path);
				}

				return true;
			}

			if (name.Equals(tagPrinter, StringComparison.OrdinalIgnoreCase))
			{
				// Printer changes go through ResetCurrentPrinter so the matching predefined preset
				// is loaded.
				return ResetCurrentPrinter(value as string);
			}

			// Any other write clears the template, so GetValue then reports no template.
			presetName = "";
			return base.SetValue(name, value, bCorrectValue);
		}
		
		
		public override GalretiaPropertyType GetType(string name)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				// The template is a string property with no range, and it is always readable and
				// writable.
				return CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_STRING;
			}

			return base.GetType(name);
		}
		
		public override bool GetRange<T>(string name, out T min, out T max, out T inc)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				min = max = inc = default(T);
				return false;
			}

			return base.GetRange(name, out min, out max, out inc);
		}
		
		public override bool GetAccessRights(string name, out bool getSupported, out bool setSupported)
		{
			if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
			{
				getSupported	= true;
				setSupported	= true;
				return true;
			}
			return base.GetAccessRights(name, out getSupported, out setSupported);
		}
		
		/// <summary>
		/// The engine's default printer in display form, or "" when there is none.
		/// </summary>
		public string DefaultPrintername()
		{
			string printer = (string)GetDefault(tagPrinter);
			if (!string.IsNullOrEmpty(printer))
			{
				return ReformatPrinterName(printer);
			}

			return "";
		}

		/// <summary>
		/// Clears the template, then sets the printer with correction. A hot folder stops there.
		/// Otherwise the driver name picks the predefined preset to apply and remember. When none
		/// is found, presetName is null for a moment, and the SetValue call for the driver type
		/// resets it to "".
		/// </summary>
		bool ResetCurrentPrinter(string printer)
		{
			using (new LogRegion(printer))
			{
				presetName = "";
				if (!base.SetValue(tagPrinter, printer, true))
				{
					Log.WriteLine(Log.Level.Info, "Unable to set printer.");
					return false;
				}

				if (IsHotFolder(printer))
				{
					Log.WriteLine(Log.Level.Info, "<HOT FOLDER>");
					return true;
				}

				// Load the preset for the new printer
				string driverName   = (string) base.GetValue(tagDriverName);
				presetName			= FindBestPredefinedPreset(driverName);
				if (!string.IsNullOrEmpty(presetName))
				{
					string path = Path.Combine(printerProfilesPath.Predefined, presetName + presetExtension);
					Log.WriteLine(Log.Level.Info, "Preset file: " + path);
					ApplyPreset(path);
				}
				else
				{
					Log.WriteLine(Log.Level.Info, "No preset file");
					SetValue(tagDriverType, "Windows Printer Driver", true);
				}

				return true;
			}
		}


		XmlProfilePrinter ReadPreset(string filename)
		{
			using (new LogRegion(filename))
			{
				var profile = new XmlProfilePrinter();
				profile.Load(filename);
				return profile;
			}
		}
		void ApplyPreset(string filename)
		{
			var profile = ReadPreset(filename);
			ApplyProfile(profile);
		}
		/// <summary>
		/// Stored keys are applied in PropertyKeys order. Unsupported keys are logged and skipped,
		/// and read-only keys are skipped silently. Each value is converted to the runtime type of
		/// the current engine value and written through the base, so presetName is untouched.
		/// Failed writes are ignored.
		/// </summary>
		void ApplyProfile(XmlProfilePrinter profile)
		{
			bool bGetSupported, bSetSupported;
			foreach (string name in profile.PropertyKeys)
			{
				if (!IsSupported(name))
				{
					Log.WriteLine(Log.Level.Warning, string.Format("Property not supported ({0}).", name));
					continue;
				}

				base.GetAccessRights(name, out bGetSupported, out bSetSupported);
				if (bSetSupported)
				{
					var value = profile.Properties[name];
					var type  = base.GetValue(name).GetType();

					value = GalretiaConvert.DoObjectCorrection(value, type);
					base.SetValue(name, value, true);
				}
			}
		}
		
		XmlProfilePrinter CreateProfile(string type)
		{
			var profile = new XmlProfilePrinter();

			// Snapshots every visible, writable property except the template, reading values
			// through this class's GetValue.
			foreach (string name in GetNames())
			{
				if (!name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
				{
					bool bGetSupported, bSetSupported;
					base.GetAccessRights(name, out bGetSupported, out bSetSupported);
					if (bSetSupported)
					{
						object value = GetValue(name);
						profile.AddProperty(name, value);
					}
				}
			}

			return profile;
		}

		string FindBestPredefinedPreset(string printerName)
		{
			using (new LogRegion(printerName))
			{
				// Picks the longest predefined preset name that occurs in printerName, ignoring
				// case, or null if none does. With presets "T520" and "HP DesignJet T520", the
				// driver "HP DesignJet T520 24in" matches both and gets "HP DesignJet T520". On
				// equal length, the stable sort gives the later-listed name.
				string value = PredefinedPresets.Where(x => printerName.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0)
				                                .OrderBy(x => x.Length).LastOrDefault();

				Log.WriteLine(Log.Level.Info, "Preset: " + value);
				return value;
			}
		}
		
		bool IsPresetFile(FileInfo file)
		{
			// The exact extension check matters because a three-letter pattern like "*.xml" in
			// Directory.GetFiles also matches longer extensions that start with "xml". Content is
			// then checked by XmlProfilePrinter.IsPreset.
			if (!file.Extension.Equals(presetExtension, StringComparison.OrdinalIgnoreCase))
				return false;
			return XmlProfilePrinter.IsPreset(file.FullName);
		}

		public bool IsHPPrinter()
		{
			if (NoPrinterSelected)
				return false;

			// Only the Galretia driver reports a CI format; any other driver type counts as not HP
			// here.
			if (IsSupported(tagDriverType))
			{
				var value = GetValue(tagDriverType);

				if (value.ToString().Equals(tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase))
				{
					// The printer counts as HP only if the CI format equals one of the five HP
					// raster values, ignoring case.
					value = GetValue(tagCIFormat);
					if (value.ToString().Equals(tagValueCIFOrmatHPRaster, StringComparison.OrdinalIgnoreCase)              ||
					    value.ToString().Equals(tagValueCIFOrmatHPRaster2011, StringComparison.OrdinalIgnoreCase)          ||
					    value.ToString().Equals(tagValueCIFOrmatHPRaster2013_2, StringComparison.OrdinalIgnoreCase)        ||
					    value.ToString().Equals(tagValueCIFOrmatHPRaster2014_1, StringComparison.OrdinalIgnoreCase)        ||
					    value.ToString().Equals(tagValueCIFOrmatHPRaster2014_2, StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
