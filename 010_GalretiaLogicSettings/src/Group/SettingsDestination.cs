/*
 * Holds the destination group of settings for either a scan job or a file job, chosen by the
 * constructor flag: output target, file name and format with per-format options, mail fields,
 * printer options, ICC and colour-space choices, thumbnail options and read-only output geometry.
 * The constructor creates every setting, attaches change handlers, fills the valid-value lists,
 * applies defaults and then matches the printer list to the scanner. The scan mode drives the file
 * writer's colour depth and therefore its format list, and the printer name drives the quality,
 * paper-source, copies and media lists. Loading and saving handle the scan mode before the rest of
 * the group, and the printer-dependent lists are rebuilt before their values are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galretia.Logic.Features.ColorManagement;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using Galretia.Logic.Settings.Properties;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;
using AMS.Profile;

namespace Galretia.Logic.Settings.Group
{
	/// <summary>
	/// Settings group for one output destination; the same class serves scan and file jobs, and
	/// _bIsScanDestination picks units, defaults, ICC lists and which settings load and save.
	/// </summary>
	public class SettingsDestination: SettingsWithModeBase
	{
		#region Variables
		/// <summary>
		/// File writer interface: it supplies the format lists and remembered formats and receives
		/// the colour depth for the current scan mode.
		/// </summary>
		private readonly	FileWriterPropertyInterface				outputFileSpecs;
		/// <summary>
		/// Printer interface: it supplies presets, default names and the per-printer quality,
		/// paper-source, copies and media lists, and receives the chosen values back.
		/// </summary>
		private readonly	PrinterPropertyInterface				printerSpecs;
		private readonly	BasePropertyInterface					propertyInterface;
		/// <summary>
		/// Scanner interface: it supplies the maximum width, the ICC profile names and the
		/// capability flags that shape the defaults and ICC lists in scan mode.
		/// </summary>
		private readonly	ScannerPropertyInterface				scannerSpecs;
		/// <summary>
		/// Description of the input file; it is used only for file destinations, to take output
		/// width and length defaults from the file.
		/// </summary>
		private				FileReaderPropertyInterface				_inputFileSpecs;
		/// <summary>
		/// Re-entrancy guard for ChangeScanMode, so a scan-mode change raised during its own
		/// handling returns at once.
		/// </summary>
		private				bool									inChangeScanmode;
		/// <summary>
		/// Last printer name acted on; it stays null until ResetParamOutputPrinter first records
		/// it, and until then PrinterName_ParamChanged ignores printer changes.
		/// </summary>
		private				string									oldPrinterName;
		private				string									_settingsFileName;
		/// <summary>
		/// Starts true and is overwritten in the constructor before CreateProperties, which reads
		/// it through Units and for the InheritFilename and ParamsNotToSaveAndLoad choices.
		/// </summary>
		private				bool _bIsScanDestination  = true;
		#endregion

		#region Properties
		public				SettingEnum < DestinationType >			Destination						;
		public				SettingEnum < FileDestinationType >		FileDestination					;

		public				SettingUnitReadonly						OutputWidth						;
		public				SettingRangeReadonly<double>			OutputScale						;
		public				SettingUnitReadonly						OutputLength					;
		public				SettingUnitReadonly						OutputXOffset					;
		public				SettingUnitReadonly						OutputYOffset					;
		public				SettingEnumReadonly<SizeMethodType>		OutputSizeMethod				;

		public				SettingSimple<string>					FileNameWithoutExtension		;
		public				SettingSimple<string>					FilePath						;
		public				SettingEnum<string>						FileFormat						;
		public				SettingEnum < IfFileExistsType >		IfFileExists					;
		public				SettingEnum < string >					FileIccFile						;
		public				SettingEnum < string >					FileDeviceIccFile						;
		public				SettingEnum < string >					FileRawIccFile						;
		public				SettingEnum < ColorSpaceType >			FileColorSpace						;
		public				SettingSimple<bool>						InheritFilename					;
		public				SettingSimple<bool>						Create16BitFileDuplicate		;
		public				SettingEnum<BmpCompressionType>			BmpCompression					;
		public				SettingEnum<BmpDirectionType>			BmpDirection					;
		public				SettingEnum<CalsOrientationType>		CalsOrientation					;
		public				SettingEnum<CalsSubTypeType>			CalsSubType						;
		public				SettingRange<int>						JpegQuality						;
		public				SettingRange<int>						JpegSmoothing					;
		public				SettingRange<int>						Jpeg2000ProgressiveScanLayers	;
		public				SettingEnum<Jpeg2000CompressionModeType>
																	Jpeg2000CompressionMode			;
		public				SettingRange<int>						Jpeg2000Ratio					;
		public				SettingRange<int>						Jpeg2000FileSize				;
		public				SettingSimple<bool>						PdfArchive						;
		public				SettingRange<int>						PdfQuality						;
		public				SettingRange<int>						PdfSmoothing					;
		public				SettingEnum<TiffByteOrderType>			TiffByteOrder					;
		public				SettingEnum<TiffCompressionType>		TiffCompression					;
		public				SettingEnum<TiffBwCompressionType>		TiffBwCompression				;
		public				SettingRange<int>						DwfQuality						;
		public				SettingRange<int>						DwfSmoothing					;
		public				SettingEnum<DwfBwCompressionType>		DwfBwCompression				;
		public				SettingRange<int>						PngCompression					;

		public				SettingSimple<string>					RecipientName					;
		public				SettingSimple<string>					ToAddress						;
		public				SettingSimple<string>					Subject							;
		public				SettingSimple<string>					Message							;

		public				SettingSimple<string>					PrinterName						;
		public				SettingRange<int>						NumPrintCopies					;
		public				SettingEnum<ColorManagementType>		PrintColorManagementMode		;
		public				SettingEnum<string>						PrintICCFileSource				;
		public				SettingSimple<bool>						CompensateForMargins			;
		public				SettingSimple<bool>						IsUsbPrinter					;
		public				SettingSimple<string>					IpAddress						;

		public				SettingSimple<string>					ThumbnailFilename				;
		public				SettingSimple<bool>						ThumbnailFileActivated			;
		public				SettingSimple<int>						ThumbnailWidth					;

		public				SettingSimple<string>					PrintICCProfileDestination		;
		public				SettingEnum<IccRenderIntentType>		PrintICCRenderIntent			;
		public				SettingSimple<string>					PrintCLCProfile					;
		public				SettingEnum<string>						PrintMediaName					;
		public				SettingEnum<string>						PrintQuality					;
		public				SettingEnum<string>						PrintPaperSource				;

		/// <summary>
		/// Setting a new input file description resets the whole group, so the output width and
		/// length defaults are recomputed from the new file; the getter is private, so only this
		/// class reads it.
		/// </summary>
		public FileReaderPropertyInterface InputFileSpecs
		{
			private get
			{
				return _inputFileSpecs;
			}
			set
			{
				_inputFileSpecs = value;
				Reset();
			}
		}
		#endregion

		#region constructor

		/// <summary>
		/// Unit system for the output geometry settings: scan-edit units for scan destinations and
		/// file units otherwise; it is read when those settings are created.
		/// </summary>
		private GalretiaUnits Units
		{
			get
			{
				return _bIsScanDestination ? GalretiaUnits.ScanEdit : GalretiaUnits.File;
			}
		}

		/// <summary>
		/// Construction order matters: CreateProperties must come before anything touches a
		/// setting, handlers are attached before defaults are applied, UpdatePrinter(false) fills
		/// the printer lists without loading a preset, SetValidEnums runs before Reset so defaults
		/// meet filled lists, and ChangeScanMode finally pushes the scan mode to the writer.
		/// </summary>
		public SettingsDestination (FileWriterPropertyInterface outputFileSpecs, PrinterPropertyInterface printerSpecs, ScannerPropertyInterface scannerSpecs,
			SettingsScanner scannerParams,
			BasePropertyInterface propertyInterface, string destination, bool bIsScanDestination): base (destination)
		{
			// Must be assigned before CreateProperties, since Units and the InheritFilename and
			// persistence choices depend on it.
			this._bIsScanDestination = bIsScanDestination;
			this.outputFileSpecs			= outputFileSpecs;
			this.printerSpecs				= printerSpecs;
			this.propertyInterface			= propertyInterface;
			this.scannerSpecs				= scannerSpecs;
			// Turns on history for the group; some settings later switch their own history off
			// while they are being rebuilt.
			UseHistory						= true;

			CreateProperties						();
			AddPropertyEventHandlers				();

			UpdatePrinter (false);
			SetValidEnums ();
			Reset ();
			//Filter supported printers by scanModes
			FilterPrinters();

			// From here on every scanner parameter change re-runs FilterPrinters, so the printer
			// choice follows the scanner's software option.
			scannerParams.Scanner.ParamChanged += delegate { FilterPrinters(); };
			ChangeScanMode();
		}

		/// <summary>
		/// Creates each setting with its parameter ID and preset-group ID and registers it with the
		/// group, then lists the settings for the base class's null-argument handling and those it
		/// must not save or load.
		/// </summary>
		private void CreateProperties()
		{
			// The scan mode shares the file-format preset ID, like the per-format options below.
			AddToAllParams(ScanMode = SettingEnum<ScanModeType>.CreateNew(PARAMETER_ID.DEST_SCANMODE, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));//add mode to settings

			AddToAllParams(Destination = SettingEnum<DestinationType>.CreateNew(PARAMETER_ID.DEST_DESTINATION,			PARAMETER_ID.DEST_DESTINATION_IN_PRESET));
			AddToAllParams(FileDestination = SettingEnum<FileDestinationType>.CreateNew(PARAMETER_ID.DEST_FILEDESTINATION, PARAMETER_ID.DEST_FILEDESTINATION_IN_PRESET));

			AddToAllParams(OutputScale = SettingRangeReadonly<double>.CreateNew(PARAMETER_ID.DEST_OUTPUTSCALE, PARAMETER_ID.DEST_OUTPUTSCALE_IN_PRESET));
			AddToAllParams(OutputWidth = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTWIDTH, 	PARAMETER_ID.DEST_OUTPUTWIDTH_IN_PRESET, true, Units));
			AddToAllParams(OutputLength = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTLENGTH, 	PARAMETER_ID.DEST_OUTPUTLENGTH_IN_PRESET, true, Units));
			AddToAllParams(OutputXOffset = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTXOFFSET, 	PARAMETER_ID.DEST_OUTPUTXOFFSET_IN_PRESET, true, Units));
			AddToAllParams(OutputYOffset = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTYOFFSET, 	PARAMETER_ID.DEST_OUTPUTYOFFSET_IN_PRESET, true, Units));
			AddToAllParams(OutputSizeMethod = SettingEnumReadonly<SizeMethodType>.CreateNew(PARAMETER_ID.DEST_OUTPUTSIZEMETHOD, PARAMETER_ID.DEST_OUTPUTSIZEMETHOD_IN_PRESET));

			AddToAllParams(PrinterName					= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTER,		    PARAMETER_ID.DEST_PRINTER_IN_PRESET));
			AddToAllParams(FileNameWithoutExtension					= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_FILENAME,		PARAMETER_ID.DEST_FILENAME_IN_PRESET));
			AddToAllParams(FilePath					= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_FILEFOLDER,		PARAMETER_ID.DEST_FILEFOLDER_IN_PRESET));
			AddToAllParams(FileFormat					= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILEFORMAT,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(ToAddress					= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_TOADDRESS,		PARAMETER_ID.DEST_TOADDRESS_IN_PRESET));
			AddToAllParams(RecipientName				= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_RECIPIENT_NAME,	PARAMETER_ID.DEST_RECIPIENT_NAME_IN_PRESET));
			AddToAllParams(Subject						= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_SUBJECT,		PARAMETER_ID.DEST_SUBJECT_IN_PRESET));
			AddToAllParams(Message						= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_MESSAGE,		PARAMETER_ID.DEST_MESSAGE_IN_PRESET));

			AddToAllParams(BmpCompression					= SettingEnum<BmpCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_BMP_COMPRESSION,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(BmpDirection						= SettingEnum<BmpDirectionType>.CreateNew(PARAMETER_ID.DEST_FILE_BMP_DIRECTION,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(CalsOrientation					= SettingEnum<CalsOrientationType>.CreateNew(PARAMETER_ID.DEST_FILE_CALS_ORIENTATION,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(CalsSubType					= SettingEnum<CalsSubTypeType>.CreateNew(PARAMETER_ID.DEST_FILE_CALS_SUBTYPE,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(JpegQuality					= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG_QUALITY,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(JpegSmoothing				= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG_SMOOTHING,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(Jpeg2000ProgressiveScanLayers= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_PROGRESSIVESCANLAYERS,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(Jpeg2000CompressionMode		= SettingEnum<Jpeg2000CompressionModeType>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_COMPRESSIONMODE,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(Jpeg2000Ratio				= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_RATIO,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(Jpeg2000FileSize				= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_FILESIZE,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(PdfArchive					= SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_ARCHIVE,				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(PdfQuality					= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_QUALITY,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(PdfSmoothing					= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_SMOOTHING,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(Create16BitFileDuplicate		= SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_CREATE16BITFILEDUPLICATE,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(TiffByteOrder				= SettingEnum<TiffByteOrderType>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_BYTEORDER,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(TiffCompression				= SettingEnum<TiffCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_COMPRESSION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(TiffBwCompression			= SettingEnum<TiffBwCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_BWCOMPRESSION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(DwfQuality					= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_QUALITY,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(DwfSmoothing					= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_SMOOTHING,		PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(DwfBwCompression				= SettingEnum<DwfBwCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_BWCOMPRESSION,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));
			AddToAllParams(PngCompression				= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_PNG_COMPRESSION,	PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET));

			AddToAllParams(IfFileExists					= SettingEnum<IfFileExistsType>.CreateNew(PARAMETER_ID.DEST_IFFILEEXISTS,			PARAMETER_ID.DEST_IFFILEEXISTS_INPRESET));
			AddToAllParams(FileIccFile					= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILE_ICC_FILE,				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET));
			AddToAllParams(FileDeviceIccFile				= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE,				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET));
			AddToAllParams(FileRawIccFile				= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILE_RAW_ICC_FILE,				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET));
			AddToAllParams(FileColorSpace				= SettingEnum<ColorSpaceType>.CreateNew(PARAMETER_ID.DEST_FILE_COLOR_SPACE,				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET));
		
			AddToAllParams(NumPrintCopies				= SettingRange<int>.CreateNew(PARAMETER_ID.DEST_PRINTCOPIES,			PARAMETER_ID.DEST_PRINTCOPIES_IN_PRESET));
			AddToAllParams(PrintICCFileSource			= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCFILESOURCE,		PARAMETER_ID.DEST_PRINTICCFILESOURCE_IN_PRESET));
			AddToAllParams(PrintICCProfileDestination	= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION,	PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION_IN_PRESET));
			AddToAllParams(PrintICCRenderIntent			= SettingEnum<IccRenderIntentType>.CreateNew(PARAMETER_ID.DEST_PRINTICCRENDERINTENT,	PARAMETER_ID.DEST_PRINTICCRENDERINTENT_IN_PRESET));
			AddToAllParams(PrintCLCProfile				= SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTCLCPROFILE,			PARAMETER_ID.DEST_PRINTCLCPROFILE_IN_PRESET));
			AddToAllParams(PrintMediaName				= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTMEDIANAME,			PARAMETER_ID.DEST_PRINTMEDIANAME_IN_PRESET));
			AddToAllParams(PrintQuality					= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTQUALITY,			PARAMETER_ID.DEST_PRINTQUALITY_IN_PRESET));
			AddToAllParams(PrintPaperSource				= SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTPAPERSOURCE,			PARAMETER_ID.DEST_PRINTPAPERSOURCE_IN_PRESET));
			AddToAllParams(PrintColorManagementMode		= SettingEnum<ColorManagementType>.CreateNew(PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE,	PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE_IN_PRESET));
			// Same InheritFilename setting in both branches; only the third creation argument
			// differs, false for scan destinations and true for file destinations.
			if (_bIsScanDestination)
			{
				AddToAllParams( InheritFilename = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_INHERIT_FILENAME, PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET, false));
			}
			else
			{
				AddToAllParams(InheritFilename = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_INHERIT_FILENAME, PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET, true));
			}
			AddToAllParams(ThumbnailFilename = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_FILENAME, PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET,false));
			AddToAllParams(ThumbnailWidth = SettingSimple<int>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_WIDTH, PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
			AddToAllParams(ThumbnailFileActivated = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_ACTIVATED, PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
			AddToAllParams(CompensateForMargins = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_COMPENSATE_FOR_MARGINS, PARAMETER_ID.DEST_MARGINS_IN_PRESET, false));
			AddToAllParams(IsUsbPrinter = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_IS_USB_PRINTER, PARAMETER_ID.DEST_IS_USB_PRINTER_IN_PRESET, false));
			AddToAllParams(IpAddress = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_IP_ADDRESS, PARAMETER_ID.DEST_IP_ADDRESS_IN_PRESET, false));
			ParamsWithNullArg = new ISettingPersistance[]
			{
				Destination,
				FileDestination,
				OutputScale,
				OutputWidth,
				OutputLength,
				OutputXOffset,
				OutputYOffset,
				OutputSizeMethod,
				PrinterName,
				FileNameWithoutExtension,
				FilePath,
				FileFormat,
				ToAddress,
				RecipientName,
				Subject,
				Message,
				BmpCompression,
				BmpDirection,
				CalsOrientation,
				CalsSubType,
				JpegQuality,
				JpegSmoothing,
				Jpeg2000ProgressiveScanLayers,
				Jpeg2000CompressionMode,
				Jpeg2000Ratio,
				Jpeg2000FileSize,
				PdfArchive,
				PdfQuality,
				PdfSmoothing,
				Create16BitFileDuplicate,
				TiffByteOrder,
				TiffCompression,
				TiffBwCompression,
				DwfQuality,
				DwfSmoothing,
				DwfBwCompression,
				PngCompression,
				IfFileExists,
				FileIccFile,
				FileDeviceIccFile,
				FileRawIccFile,
				FileColorSpace,
				NumPrintCopies,
				PrintICCFileSource,
				PrintICCProfileDestination,
				PrintICCRenderIntent,
				PrintCLCProfile,
				PrintMediaName,
				PrintQuality,
				PrintPaperSource,
				PrintColorManagementMode,
				InheritFilename,
				ThumbnailFileActivated,
				ThumbnailFilename,
				ThumbnailWidth,
				CompensateForMargins,
				IsUsbPrinter,
				IpAddress
			};

			// File destinations also leave Destination and PrintICCFileSource out of saving and
			// loading; both kinds leave out the output geometry, which LoadSettings and
			// SaveSettings handle themselves.
			if(!_bIsScanDestination)
			{
				ParamsNotToSaveAndLoad = new ISettingPersistance[]
					{
					Destination,
					OutputScale,
					OutputWidth,
					OutputLength,
					OutputXOffset,
					OutputYOffset,
					OutputSizeMethod,
					PrintICCFileSource
					};
			}
			else
			{			
				ParamsNotToSaveAndLoad = new ISettingPersistance[]
					{
					OutputScale,
					OutputWidth,
					OutputLength,
					OutputXOffset,
					OutputYOffset,
					OutputSizeMethod
					};				
			}

		}

		/// <summary>
		/// Converts the scan mode to a colour-depth string, hands it to the file writer and then
		/// rebuilds FileFormat from the writer's current format lists.
		/// </summary>
		public void SetDestinationScanMode(ScanModeType mode)
		{
			string colorDepth = mode.ToColorDepth();
			outputFileSpecs.SetValue("IMG_IO_W_ColorDepth", colorDepth, false);
			UpdateFileFormatList();
		}

		/// <summary>
		/// Pushes ScanMode.Value to the writer and raises DEST_SCANMODE for the group; the flag
		/// makes nested calls return at once, and finally clears it even when a step throws.
		/// </summary>
		private void ChangeScanMode()
		{
			if (inChangeScanmode) return;

			try
			{
				inChangeScanmode = true;
				SetDestinationScanMode(ScanMode.Value);
				FireParamChanged(PARAMETER_ID.DEST_SCANMODE, false);
			}
			finally
			{
				inChangeScanmode = false;
			}
		}

		/// <summary>
		/// Rebuilds the format list and then picks a value: the current format if still listed,
		/// else the format last used for the current scan mode, else any valid value chosen by
		/// SetValidValue. For example, if "TIFF" has left the list but LastFormat for this mode is
		/// listed, that format is used; the writer's remembered format is then updated.
		/// </summary>
		private void UpdateFileFormatList()
		{
			var oldFileFormat = FileFormat.Value;

			FileFormat.SetValidEnumsUnfiltered(outputFileSpecs.Formats, outputFileSpecs.FormatsLocalized);

			if (FileFormat.ValidEnums.Contains(oldFileFormat))
				FileFormat.Value = oldFileFormat;

			else if (FileFormat.ValidEnums.Contains(outputFileSpecs.LastFormat[ScanMode.Value]))

				FileFormat.Value = outputFileSpecs.LastFormat[ScanMode.Value];

			else
				FileFormat.SetValidValue();

			outputFileSpecs.UpdateLastFormat();
		}

		/// <summary>
		/// Wires scan-mode, printer-name, file-format and printer-option changes to their handlers
		/// before the base class adds its own.
		/// </summary>
		protected override void AddPropertyEventHandlers()
		{
			ScanMode.ParamChanged += ScanMode_ParamChanged;
			PrintMediaName.ParamChanged += PrintMediaName_ParamChanged;
			PrinterName.ParamChanged += PrinterName_ParamChanged;
			FileFormat.ParamChanged += FileFormat_ParamChanged;
			PrintQuality.ParamChanged += PrintQuality_ParamChanged;
			PrintPaperSource.ParamChanged += PrintPaperSource_ParamChanged;
			base.AddPropertyEventHandlers();
		}

		/// <summary>
		/// Sends the chosen media label to the printer only when it supports media names, then
		/// clears the cached qualities and rebuilds the quality list so it is read again after the
		/// change.
		/// </summary>
		private void PrintMediaName_ParamChanged(object sender, SettingEventArgs a)
		{
			if (printerSpecs.IsMediaNameSupported)
				printerSpecs.MediaName = PrintMediaName.ValueLocalized;

			printerSpecs.ValidQualitiesClear();
			UpdatePrintQuality();
		}

		/// <summary>
		/// Sends the chosen paper-source label to the printer only when supported, then clears and
		/// rebuilds the quality list as for a media change.
		/// </summary>
		private void PrintPaperSource_ParamChanged(object sender, SettingEventArgs a)
		{
			if (printerSpecs.IsPaperSourceSupported)
				printerSpecs.PaperSource = PrintPaperSource.ValueLocalized;

			printerSpecs.ValidQualitiesClear();
			UpdatePrintQuality();
		}

		/// <summary>
		/// Sends the chosen quality label to the printer when the printer supports qualities;
		/// nothing else depends on it here.
		/// </summary>
		private void PrintQuality_ParamChanged(object sender, SettingEventArgs a)
		{
			if (printerSpecs.IsQualitySupported)
				printerSpecs.Quality = PrintQuality.ValueLocalized;
		}

		/// <summary>
		/// Makes the newly chosen format the default, so a plain FileFormat.Reset() keeps it until
		/// SetFileDefaults sets "TIFF" again, then records it with the writer.
		/// </summary>
		private void FileFormat_ParamChanged(object sender, SettingEventArgs a)
		{
			FileFormat.SetDefault(FileFormat.Value);
			outputFileSpecs.UpdateLastFormat();
		}

		private void ScanMode_ParamChanged(object sender, SettingEventArgs a)
		{
			ChangeScanMode();
		}

		/// <summary>
		/// Reacts only after oldPrinterName has been recorded and only when the name really
		/// changed; it then remembers the new name and reloads that printer's preset and lists.
		/// </summary>
		private void PrinterName_ParamChanged(object sender, SettingEventArgs a)
		{
			if ((oldPrinterName != null) && (oldPrinterName != PrinterName.Value))
			{
				oldPrinterName = PrinterName.Value;
				UpdatePrinter(true);
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Resets the file-output settings when asked, and always the thumbnail and
		/// image-adjustment settings; any exception while doing so is swallowed and reported as
		/// false.
		/// </summary>
		public bool SetParametersLoadFile(bool resetOutputFile)
		{
			try
			{
				if (resetOutputFile)
					ResetOutputFile();

				ResetParamThumbnail();
				ResetParamImageAjustment();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the file defaults first so each following Reset returns its setting to the value
		/// just chosen there.
		/// </summary>
		private void ResetOutputFile()
		{
			SetFileDefaults();
			FileDestination.Reset();
			InheritFilename.Reset();
			FileNameWithoutExtension.Reset();
			FilePath.Reset();
			RecipientName.Reset();
			ToAddress.Reset();
			IsUsbPrinter.Reset();
			IpAddress.Reset();
			Subject.Reset();
			Message.Reset();
			FileFormat.Reset();
			BmpCompression.Reset();
			BmpDirection.Reset();
			CalsOrientation.Reset();
			CalsSubType.Reset();
			JpegQuality.Reset();
			JpegSmoothing.Reset();
			Jpeg2000ProgressiveScanLayers.Reset();
			Jpeg2000CompressionMode.Reset();
			Jpeg2000Ratio.Reset();
			Jpeg2000FileSize.Reset();
			PdfArchive.Reset();
			PdfQuality.Reset();
			PdfSmoothing.Reset();
			Create16BitFileDuplicate.Reset();
			TiffByteOrder.Reset();
			TiffCompression.Reset();
			TiffBwCompression.Reset();
			DwfQuality.Reset();
			DwfSmoothing.Reset();
			DwfBwCompression.Reset();
			PngCompression.Reset();
			IfFileExists.Reset();
			FileIccFile.Reset();
			FileDeviceIccFile.Reset();
			FileRawIccFile.Reset();
			FileColorSpace.Reset();
		}

		/// <summary>
		/// Sets thumbnail defaults, which also switch their history off, and then resets the three
		/// thumbnail settings.
		/// </summary>
		private void ResetParamThumbnail()
		{
			SetThumbnailDefaults();
			ThumbnailFileActivated.Reset();
			ThumbnailFilename.Reset();
			ThumbnailWidth.Reset();
		}

		/// <summary>
		/// Resets size method, scale, width and length to their computed defaults; the X and Y
		/// offsets are reset separately by ResetParamDefaults.
		/// </summary>
		private void ResetParamImageAjustment()
		{
			SetOutputSizeDefaults();
			OutputSizeMethod.Reset();
			OutputScale.Reset();
			OutputWidth.Reset();
			OutputLength.Reset();
		}

		/// <summary>
		/// Sets printer defaults, rebuilds the printer-dependent lists (loading the printer preset
		/// only when loadPrinter is true) and resets the printer settings; oldPrinterName is
		/// captured only the first time, which enables PrinterName_ParamChanged from then on.
		/// </summary>
		private void ResetParamOutputPrinter(bool loadPrinter)
		{
			SetPrintDefaults();
			UpdatePrinter(loadPrinter);
			NumPrintCopies.Reset();
			PrinterName.Reset();
			if (oldPrinterName == null)
				oldPrinterName = PrinterName.Value;

			PrintColorManagementMode.Reset();
			PrintICCFileSource.Reset();
			PrintICCProfileDestination.Reset();
			PrintICCRenderIntent.Reset();
			PrintCLCProfile.Reset();
			// When a list exists, UpdatePrinter has already kept a valid value or reset an invalid
			// one, so media, quality and source are reset here only when their list is null.
			if (PrintMediaName.ValidEnums == null)
				PrintMediaName.Reset();

			if (PrintQuality.ValidEnums == null)
				PrintQuality.Reset();
			if (PrintPaperSource.ValidEnums == null)
				PrintPaperSource.Reset();

			CompensateForMargins.Reset();
		}

		private void ResetParamDefaults(bool loadPrinter)
		{
			// The default scan mode is 24-bit colour; 004's ScanModeType has no 48-bit mode to
			// prefer, so both branches give COLOR24BIT.
			if (ScanMode.ValidEnums != null)
			{
				if (ScanMode.ValidEnums.Contains(ScanModeType.COLOR24BIT))
					ScanMode.SetDefault(ScanModeType.COLOR24BIT);
				else
					ScanMode.SetDefault(ScanModeType.COLOR24BIT);
			}

			// File output to a folder is the default destination.
			Destination.SetDefault(DestinationType.FILE);
			FileDestination.SetDefault(FileDestinationType.FOLDER);

			// The scan mode is reset only when it has a valid list; the remaining blocks follow,
			// offsets included, ending with printer and thumbnail settings.
			if (ScanMode.ValidEnums != null)
				ScanMode.Reset();
			Destination.Reset();

			ResetOutputFile();
			ResetParamImageAjustment();
			OutputXOffset.Reset();
			OutputYOffset.Reset();
			ResetParamOutputPrinter(loadPrinter);
			ResetParamThumbnail();
		}

		/// <summary>
		/// Default values for every file-output setting; each lies inside the range later set by
		/// SetRanges, for example JPEG quality 75 within 0 to 100 and PNG compression 6 within 0 to
		/// 9.
		/// </summary>
		private void SetFileDefaults()
		{
			InheritFilename.SetDefault(true);
			FileNameWithoutExtension.SetDefault("scan <001>");
			FilePath.SetDefault("<MYPICTURES>");
			RecipientName.SetDefault("");
			ToAddress.SetDefault("");
			IsUsbPrinter.SetDefault(true);
			IpAddress.SetDefault("0.0.0.0");
			Subject.SetDefault(Properties.Resource.SettingsDestination_EmailSubjectDefault);
			// The default mail message is the first resource line, one blank line, then the second
			// resource line.
			Message.SetDefault(Properties.Resource.SettingsDestination_EmailMessageDefault_Line1+Environment.NewLine+Environment.NewLine+Properties.Resource.SettingsDestination_EmailMessageDefault_Line2);
			FileFormat.SetDefault("TIFF");
			IfFileExists.SetDefault(IfFileExistsType.ASK);
			FileColorSpace.SetDefault(ColorSpaceType.sRGB);
			BmpCompression.SetDefault(BmpCompressionType.Uncompressed);
			BmpDirection.SetDefault(BmpDirectionType.BottomUp);
			CalsOrientation.SetDefault(CalsOrientationType.Deg0);
			CalsSubType.SetDefault(CalsSubTypeType.Type1);
			JpegQuality.SetDefault(75);
			JpegSmoothing.SetDefault(0);
			Jpeg2000ProgressiveScanLayers.SetDefault(0);
			Jpeg2000CompressionMode.SetDefault(Jpeg2000CompressionModeType.FixedRatio);
			Jpeg2000Ratio.SetDefault(10);
			Jpeg2000FileSize.SetDefault(1);
			PdfArchive.SetDefault(false);
			PdfQuality.SetDefault(75);
			PdfSmoothing.SetDefault(0);
			Create16BitFileDuplicate.SetDefault(false);
			TiffByteOrder.SetDefault(TiffByteOrderType.Intel);
			TiffCompression.SetDefault(TiffCompressionType.LZW);
			TiffBwCompression.SetDefault(TiffBwCompressionType.Group4);
			DwfQuality.SetDefault(50);
			DwfSmoothing.SetDefault(0);
			DwfBwCompression.SetDefault(DwfBwCompressionType.Group4);
			PngCompression.SetDefault(6);
		}

		/// <summary>
		/// Without a printer interface the default printer name is empty; the other print defaults
		/// do not depend on the printer.
		/// </summary>
		private void SetPrintDefaults()
		{
			if (printerSpecs != null)
				PrinterName.SetDefault(printerSpecs.DefaultPrintername());
			else
				PrinterName.SetDefault("");

			PrintColorManagementMode.SetDefault(ColorManagementType.OFF);
			PrintICCProfileDestination.SetDefault("");
			PrintICCRenderIntent.SetDefault(IccRenderIntentType.PERCEPTUAL);
			PrintCLCProfile.SetDefault("");
			CompensateForMargins.SetDefault(true);
		}

		/// <summary>
		/// Besides setting defaults, thumbnail settings stop recording history from here on.
		/// </summary>
		private void SetThumbnailDefaults()
		{
			ThumbnailFileActivated.SetDefault(false);
			ThumbnailFilename.SetDefault("");
			ThumbnailWidth.SetDefault(500);
			ThumbnailFileActivated.UseHistory = false;
			ThumbnailFilename.UseHistory = false;
			ThumbnailWidth.UseHistory = false;
		}

		/// <summary>
		/// Scan destinations take width and length from the scanner's maximum width, or 100 when no
		/// scanner interface is given; file destinations take the input file's width and length, or
		/// 0 before a file is set.
		/// </summary>
		private void SetOutputSizeDefaults()
		{
			OutputScale.SetDefault(100.0);

			if (_bIsScanDestination)
			{
				if (scannerSpecs != null)
				{
					OutputWidth.SetDefault(scannerSpecs.MaxWidth);
					OutputLength.SetDefault(scannerSpecs.MaxWidth);
				}
				else
				{
					OutputWidth.SetDefault(100.0);
					OutputLength.SetDefault(100.0);
				}
			}
			else
			{
				if (InputFileSpecs != null)
				{
					OutputWidth.SetDefault(InputFileSpecs.Width);
					OutputLength.SetDefault(InputFileSpecs.Length);
				}
				else
				{
					OutputWidth.SetDefault(0.0);
					OutputLength.SetDefault(0.0);
				}
			}

			OutputXOffset.SetDefault(0.0);
			OutputYOffset.SetDefault(0.0);
			OutputSizeMethod.SetDefault(SizeMethodType.KeepOriginalSize);
		}

		/// <summary>
		/// Fills each enum setting with all of its values, FileFormat with the writer's lists, and
		/// the colour-space and ICC lists from their builders; it must run before the defaults are
		/// applied.
		/// </summary>
		private void SetValidEnums()
		{
			ScanMode.SetValidEnumsUnfiltered();
			Destination.SetValidEnumsUnfiltered();
			FileDestination.SetValidEnumsUnfiltered();
			IfFileExists.SetValidEnumsUnfiltered();
			OutputSizeMethod.SetValidEnumsUnfiltered();
			PrintColorManagementMode.SetValidEnumsUnfiltered();
			PrintICCRenderIntent.SetValidEnumsUnfiltered();
			FileFormat.SetValidEnumsUnfiltered(outputFileSpecs.Formats, outputFileSpecs.FormatsLocalized);
			BmpCompression.SetValidEnumsUnfiltered();
			BmpDirection.SetValidEnumsUnfiltered();
			CalsOrientation.SetValidEnumsUnfiltered();
			CalsSubType.SetValidEnumsUnfiltered();
			Jpeg2000CompressionMode.SetValidEnumsUnfiltered();
			TiffByteOrder.SetValidEnumsUnfiltered();
			TiffCompression.SetValidEnumsUnfiltered();
			TiffBwCompression.SetValidEnumsUnfiltered();
			DwfBwCompression.SetValidEnumsUnfiltered();

			UpdateColorSpaceEnums();
			UpdateInputIccEnums();
		}
		#endregion

		#region SettingsParameters
		/// <summary>
		/// The public reset keeps the current printer preset; UseDefaultSettings below also reloads
		/// it.
		/// </summary>
		public override void Reset()
		{
			Reset(false);
		}

		/// <summary>
		/// Order matters: ranges are set first so defaults land inside them, then all defaults are
		/// applied, and finally the reset scan mode is pushed to the writer, which also refreshes
		/// the format list.
		/// </summary>
		private void Reset(bool loadPrinter)
		{
			SetRanges();
			ResetParamDefaults(loadPrinter);
			SetDestinationScanMode(ScanMode.Value);
		}

		public override void UseDefaultSettings()
		{
			Reset(true);
		}

		/// <summary>
		/// Fixed bounds and steps; OutputScale runs 1 to 10000 in steps of 0.001, and
		/// PngCompression 0 to 9.
		/// </summary>
		private void SetRanges()
		{
			OutputScale.SetRange(1, 10000, 0.001);
			JpegQuality.SetRange(0, 100, 1);
			JpegSmoothing.SetRange(0, 100, 1);
			Jpeg2000ProgressiveScanLayers.SetRange(0, 100, 1);
			Jpeg2000Ratio.SetRange(0, 100, 1);
			Jpeg2000FileSize.SetRange(1, 100, 1);
			PdfQuality.SetRange(0, 100, 1);
			PdfSmoothing.SetRange(0, 100, 1);
			DwfQuality.SetRange(0, 100, 1);
			DwfSmoothing.SetRange(0, 100, 1);
			PngCompression.SetRange(0, 9, 1);
		}

		/// <summary>
		/// With loadPrinter true the preset named by PrinterName is loaded into the printer
		/// interface first, so the quality, paper-source, copies and media lists below come from
		/// that printer.
		/// </summary>
		public void UpdatePrinter(bool loadPrinter)
		{
			if (loadPrinter)
			{
				printerSpecs.LoadPreset(PrinterName.Value, false);
			}
			UpdatePrintQuality();
			UpdatePrintPaperSource();
			UpdatePrintNumberOfCopies();
			UpdateMediaNames();
		}
		
		/// <summary>
		/// Copies the scanner's software option to the printer interface and rebuilds its lists
		/// before choosing a printer.
		/// </summary>
		private void FilterPrinters()
		{
			printerSpecs.SoftwareOption = scannerSpecs.SoftwareOption;
			printerSpecs.Clear();

			// The current printer is kept if it is still listed. Otherwise the first preset
			// flagged Default is chosen, then the first preset of any kind, and an empty
			// name is used when there are no presets.
			if (printerSpecs.PrinterPresets.Contains(PrinterName.Value)) return;
			// FirstOrDefault yields null when no preset has the Default flag, so the empty check
			// below falls through.
			var value = printerSpecs.PrinterPresets.Where(x => printerSpecs.GetPrinterMode(x).HasFlag (PrinterModeType.Default)).FirstOrDefault();

			if (!string.IsNullOrEmpty(value))
			{
				PrinterName.Value = value;
				return;
			}

			if (printerSpecs.PrinterPresets.Count == 0)
			{
				PrinterName.Value = "";
				return;
			}
			PrinterName.Value = printerSpecs.PrinterPresets.First();
		}

		/// <summary>
		/// Rebuilds the quality list with history off, so the list-driven change of value is not
		/// recorded; history is set back to true afterwards, whatever it was before.
		/// </summary>
		private void UpdatePrintQuality()
		{
			if (printerSpecs == null)
				PrintQuality.SetValidEnumsUnfiltered(null);
			else
				PrintQuality.SetValidEnumsUnfiltered(printerSpecs.ValidQualities, printerSpecs.ValidQualitiesLocalized);

			PrintQuality.UseHistory = false;
			if ((PrintQuality.ValidEnums != null) && (PrintQuality.ValidEnums.Count > 0))
			{
				// Default preference is an entry equal to Fast ignoring case, then Draft, else the
				// first entry; for example ["Normal","Draft"] gives "Draft" and ["Normal","Best"]
				// gives "Normal". The current value is kept only if it is still listed.
				var defaultValue = PrintQuality.ValidEnums.First();
				if (PrintQuality.ValidEnums.Any(x => x.Equals("Fast", StringComparison.OrdinalIgnoreCase)))
					defaultValue = "Fast";
				else if (PrintQuality.ValidEnums.Any(x => x.Equals("Draft", StringComparison.OrdinalIgnoreCase)))
					defaultValue = "Draft";
				PrintQuality.SetDefault(defaultValue);
				if (!PrintQuality.ValidEnums.Contains(PrintQuality.Value))
					PrintQuality.Reset();
			}
			else
			{//don't show the setting
				// With no qualities the default and value become an empty string.
				PrintQuality.SetDefault("");
				PrintQuality.Reset();
			}

			PrintQuality.UseHistory = true;
		}

		/// <summary>
		/// Same pattern as the quality list: the first listed source is the default, a still-listed
		/// value is kept, and an empty list leaves an empty value; history ends switched on.
		/// </summary>
		private void UpdatePrintPaperSource()
		{
			if (printerSpecs == null)
				PrintPaperSource.SetValidEnumsUnfiltered(null);
			else
				PrintPaperSource.SetValidEnumsUnfiltered(printerSpecs.ValidPaperSources,printerSpecs.ValidPaperSourcesLocalized);

			PrintPaperSource.UseHistory = false;
			if ((PrintPaperSource.ValidEnums != null) && (PrintPaperSource.ValidEnums.Count > 0))
			{
				PrintPaperSource.SetDefault(PrintPaperSource.ValidEnums[0]);
				if (!PrintPaperSource.ValidEnums.Contains(PrintPaperSource.Value))
					PrintPaperSource.Reset();
			}
			else
			{//don't show the setting
				PrintPaperSource.SetDefault("");
				PrintPaperSource.Reset();
			}
			PrintPaperSource.UseHistory = true;
		}

		/// <summary>
		/// Unlike the list updates, this restores the history flag it found. Supported copies take
		/// the printer's range with default 1 and the current value is clamped into it, so with a
		/// range of 1 to 99 a value of 150 becomes 99; otherwise range, default and value are all
		/// 0.
		/// </summary>
		private void UpdatePrintNumberOfCopies()
		{
			bool useHistory = NumPrintCopies.UseHistory;
			NumPrintCopies.UseHistory = false;

			if (printerSpecs != null && printerSpecs.IsCopiesSupported)
			{
				NumPrintCopies.SetRange(printerSpecs.CopiesRange);
				NumPrintCopies.SetDefault(1);
				NumPrintCopies.Value = Math.Max(NumPrintCopies.Min, Math.Min(NumPrintCopies.Max, NumPrintCopies.Value));
			}
			else
			{//don't show the setting
				NumPrintCopies.SetRange(0, 0, 0);
				NumPrintCopies.SetDefault(0);
				NumPrintCopies.Value = 0;
			}

			NumPrintCopies.UseHistory = useHistory;
		}

		/// <summary>
		/// Rebuilds the media list with history off; the default is the printer's own default media
		/// name, or the first listed entry when that name is null or empty, and a value no longer
		/// listed falls back to it.
		/// </summary>
		public void UpdateMediaNames()
		{
			if (printerSpecs == null)
				PrintMediaName.SetValidEnumsUnfiltered(null);
			else
				PrintMediaName.SetValidEnumsUnfiltered(printerSpecs.ValidMediaNames, printerSpecs.ValidMediaNamesLocalized);

			PrintMediaName.UseHistory = false;
			if ((PrintMediaName.ValidEnums != null) && (PrintMediaName.ValidEnums.Count > 0))
			{
				string defaultValue = printerSpecs.DefaultMediaName;
				if (string.IsNullOrEmpty(defaultValue))
					defaultValue = PrintMediaName.ValidEnums[0];
				
				PrintMediaName.SetDefault(defaultValue);
				if (!PrintMediaName.ValidEnums.Contains(PrintMediaName.Value))
					PrintMediaName.Reset();
			}
			else
			{//don't show the setting
				PrintMediaName.SetDefault("");
				PrintMediaName.Reset();
			}

			PrintMediaName.UseHistory = true;
		}

		/// <summary>
		/// Gives the setting's value only when it is set and differs from its default, so
		/// UpdateInputIcc keeps only real user choices; null and default values both give null.
		/// </summary>
		private static string GetCurrentValueIfNotDefault(SettingSimple<string> param)
		{
			if (param.Value == null)
				return null;

			if (param.Value == param.Default)
				return null;

			return param.Value;
		}

		/// <summary>
		/// Captures the non-default ICC choices, rebuilds the lists and keeps each choice only if
		/// it is still listed, otherwise resetting it to the new default. For example, a file
		/// profile left at its old default is reset even if that value is still listed. Change
		/// notifications are then forced for all four ICC settings and the scan mode.
		/// </summary>
		public void UpdateInputIcc()
		{
			var printIccKeep = GetCurrentValueIfNotDefault(PrintICCFileSource);
			var fileIccKeep = GetCurrentValueIfNotDefault(FileIccFile);
			var fileDeviceIccKeep = GetCurrentValueIfNotDefault(FileDeviceIccFile);
			var fileRawIccKeep = GetCurrentValueIfNotDefault(FileRawIccFile);

			UpdateInputIccEnums();

			if (printIccKeep == null || !PrintICCFileSource.ValidEnums.Contains(printIccKeep))
				PrintICCFileSource.Reset();

			if (fileIccKeep == null || !FileIccFile.ValidEnums.Contains(fileIccKeep))
				FileIccFile.Reset();

			if (fileDeviceIccKeep == null || !FileDeviceIccFile.ValidEnums.Contains(fileDeviceIccKeep))
				FileDeviceIccFile.Reset();

			if (fileRawIccKeep == null || !FileRawIccFile.ValidEnums.Contains(fileRawIccKeep))
				FileRawIccFile.Reset();

			PrintICCFileSource.ForceNotifyValueChanged();
			FileIccFile.ForceNotifyValueChanged();
			FileDeviceIccFile.ForceNotifyValueChanged();
			FileRawIccFile.ForceNotifyValueChanged();
			ScanMode.ForceNotifyValueChanged();
		}

		/// <summary>
		/// Only forces a change notification for the 16-bit duplicate setting, so listeners can
		/// re-read it.
		/// </summary>
		public void Update16_48Bit()
		{
			Create16BitFileDuplicate.ForceNotifyValueChanged();
		}

		/// <summary>
		/// defaultIcc holds a value and its label. Any copy of each is removed and the pair is put
		/// at the front, the label wrapped by the resource format when asked. For example values
		/// [A,B,C] with labels [a,b,c] and default [B,b] become [B,A,C] and [b,a,c] before
		/// wrapping.
		/// </summary>
		private static void AddIccDefault(List<string> icc, List<string> iccLocalized, string[] defaultIcc, bool addDefaultWrapper)
		{
			if (icc.Contains(defaultIcc[0]))
				icc.Remove(defaultIcc[0]);

			icc.Insert(0, defaultIcc[0]);

			if (iccLocalized.Contains(defaultIcc[1]))
				iccLocalized.Remove(defaultIcc[1]);

			if (addDefaultWrapper)
				iccLocalized.Insert(0, string.Format(Resource.DefaultPropertyWrapperText, defaultIcc[1]));
			else
				iccLocalized.Insert(0, defaultIcc[1]);
		}

		/// <summary>
		/// Builds the four ICC value lists and their label lists from the installed input profiles,
		/// chooses a default for each and hands both to the settings; the value and label lists
		/// must stay the same length and order.
		/// </summary>
		private void UpdateInputIccEnums()
		{
			var iccInstalled = GalretiaColorManagementInputIcc.GetInstalledInputIccProfiles(propertyInterface).ToList();
			var iccInstalledLocalized = GalretiaColorManagementInputIcc.GetInstalledInputIccProfilesLocalized(propertyInterface).ToList();

			//sort iccInstalled names
			for (int i = 0; i < iccInstalledLocalized.Count - 1; i++)
			{
				for (int j = i+1; j < iccInstalledLocalized.Count; j++)
				{
					if (string.Compare(iccInstalledLocalized[i], iccInstalledLocalized[j])>0)
					{
						var tmp = iccInstalled[i];
						iccInstalled[i] = iccInstalled[j];
						iccInstalled[j] = tmp;
						tmp = iccInstalledLocalized[i];
						iccInstalledLocalized[i] = iccInstalledLocalized[j];
						iccInstalledLocalized[j] = tmp;
					}
				}
			}

			// Maps each value to its label; ToDictionary throws if two installed profiles have the
			// same value.
			var value2localized = Enumerable.Range(0, iccInstalled.Count)
				.ToDictionary(i => iccInstalled[i], i => iccInstalledLocalized[i]);

			var iccPrintValues = new List<string>(iccInstalled);
			var iccFileValues = new List<string>(iccInstalled);
			var iccDeviceFileValues = new List<string>(iccInstalled);
			var iccRawFileValues = new List<string>(iccInstalled);
			// Each default starts as an empty value labelled NoProfileSelected and is replaced
			// below only when a matching profile is found.
			var defaultIccPrint = new[] {string.Empty, GalretiaColorManagementInputIcc.NoProfileSelected};
			var defaultIccFile = new[] { string.Empty, GalretiaColorManagementInputIcc.NoProfileSelected };
			var defaultIccDeviceFile = new[] { string.Empty, GalretiaColorManagementInputIcc.NoProfileSelected };
			var defaultIccRawFile = new[] { string.Empty, GalretiaColorManagementInputIcc.NoProfileSelected };
			if (_bIsScanDestination)
			{
				if (scannerSpecs != null)
				{
					// A scanner profile becomes a default only when it is installed, and the
					// device and raw defaults also need the scanner capability; the file default
					// stays empty in scan mode.
					if (scannerSpecs.IccProfile_sRGB != null && value2localized.ContainsKey(scannerSpecs.IccProfile_sRGB))
						defaultIccPrint = new[] { scannerSpecs.IccProfile_sRGB, value2localized[scannerSpecs.IccProfile_sRGB] };
					if (scannerSpecs.SupportsMultipleColorSpaces && scannerSpecs.IccProfile_DeviceRGB != null && value2localized.ContainsKey(scannerSpecs.IccProfile_DeviceRGB))
						defaultIccDeviceFile = new[] { scannerSpecs.IccProfile_DeviceRGB, value2localized[scannerSpecs.IccProfile_DeviceRGB] };
					if (scannerSpecs.Supports16BitFileDuplicate && scannerSpecs.IccProfile_Raw != null && value2localized.ContainsKey(scannerSpecs.IccProfile_Raw))
						defaultIccRawFile = new[] { scannerSpecs.IccProfile_Raw, value2localized[scannerSpecs.IccProfile_Raw] };

					// For raw files without 16-bit duplicate support the kept name is empty, so
					// the filters below drop every installed name starting with "CB" from that
					// list.
					var iccPrintKeep = scannerSpecs.IccProfile_sRGB;
					var iccFileKeep = scannerSpecs.IccProfile_sRGB;
					var iccDeviceFileKeep = scannerSpecs.SupportsMultipleColorSpaces ? scannerSpecs.IccProfile_DeviceRGB : scannerSpecs.IccProfile_sRGB;
					var iccRawFileKeep = scannerSpecs.Supports16BitFileDuplicate ? scannerSpecs.IccProfile_Raw : string.Empty;

					// Each list drops installed names starting with "CB" except the one profile
					// kept for that list.
					iccPrintValues = iccInstalled.Where(x => x.Equals(iccPrintKeep) || !x.StartsWith("CB")).ToList();
					iccFileValues = iccInstalled.Where(x => x.Equals(iccFileKeep) || !x.StartsWith("CB")).ToList();
					iccDeviceFileValues = iccInstalled.Where(x => x.Equals(iccDeviceFileKeep) || !x.StartsWith("CB")).ToList();
					iccRawFileValues = iccInstalled.Where(x => x.Equals(iccRawFileKeep) || !x.StartsWith("CB")).ToList();
				}
			}
			else if (File.Exists(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc))
			{
				// The embedded profile's description is read by setting its path and reading the
				// same property back; that path then becomes the print, file and raw default, but
				// not the device default.
				propertyInterface.SetValue("TE_ReadIccDescription", GalretiaColorManagementInputIcc.CurrentEmbeddedIcc);
				var iccDescription = (string)propertyInterface.GetValue("TE_ReadIccDescription");
				defaultIccPrint = new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc, iccDescription };
				defaultIccFile = new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc , iccDescription };
				defaultIccRawFile = new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc , iccDescription };
			}

			// Every value in these lists came from iccInstalled, so each label lookup finds its
			// key.
			var iccPrintValuesLocalized = iccPrintValues.Select(x => value2localized[x]).ToList();
			var iccFileValuesLocalized = iccFileValues.Select(x => value2localized[x]).ToList();
			var iccDeviceFileValuesLocalized = iccDeviceFileValues.Select(x => value2localized[x]).ToList();
			var iccRawFileValuesLocalized = iccRawFileValues.Select(x => value2localized[x]).ToList();

			// Default labels are wrapped only for file destinations.
			AddIccDefault(iccPrintValues, iccPrintValuesLocalized, defaultIccPrint, !_bIsScanDestination);
			AddIccDefault(iccFileValues, iccFileValuesLocalized, defaultIccFile, !_bIsScanDestination);
			AddIccDefault(iccDeviceFileValues, iccDeviceFileValuesLocalized, defaultIccDeviceFile, !_bIsScanDestination);
			AddIccDefault(iccRawFileValues, iccRawFileValuesLocalized, defaultIccRawFile, !_bIsScanDestination);

			// With an embedded profile present, file destinations also get an empty "no profile"
			// entry in front of the embedded default in the file and print lists.
			if (!_bIsScanDestination && File.Exists(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc))
			{
				iccFileValues.Insert(0, string.Empty);
				iccFileValuesLocalized.Insert(0, GalretiaColorManagementInputIcc.NoProfileSelected);
				iccPrintValues.Insert(0, string.Empty);
				iccPrintValuesLocalized.Insert(0, GalretiaColorManagementInputIcc.NoProfileSelected);
			}

			PrintICCFileSource.SetValidEnumsUnfiltered(iccPrintValues, iccPrintValuesLocalized);
			FileIccFile.SetValidEnumsUnfiltered(iccFileValues, iccFileValuesLocalized);
			FileDeviceIccFile.SetValidEnumsUnfiltered(iccDeviceFileValues, iccDeviceFileValuesLocalized);
			FileRawIccFile.SetValidEnumsUnfiltered(iccRawFileValues, iccRawFileValuesLocalized);

			// Defaults are set after the lists, so each default is already a listed value.
			PrintICCFileSource.SetDefault(defaultIccPrint[0]);
			FileIccFile.SetDefault(defaultIccFile[0]);
			FileDeviceIccFile.SetDefault(defaultIccDeviceFile[0]);
			FileRawIccFile.SetDefault(defaultIccRawFile[0]);
		}

		/// <summary>
		/// Offers every ColorSpaceType value, labelled with its localized text.
		/// </summary>
		private void UpdateColorSpaceEnums()
		{
			var validValues = Enum.GetValues(typeof(ColorSpaceType)).Cast<ColorSpaceType>().ToList();
			var validValuesLocalized = validValues.Select(x => x.ToLocalizedString()).ToList();

			FileColorSpace.SetValidEnumsUnfiltered(validValues, validValuesLocalized);
		}

		/// <summary>
		/// A missing section counts as success with nothing added. Otherwise the section's values
		/// become history actions, the margin and IP address actions are removed, and quality and
		/// paper source are added one by one; the result is always true.
		/// </summary>
		public bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
		{
			if (!profile.GetSectionNames().Contains(presetsection))
				return true;

			LoadSettingsToHistory(ref profile, presetsection, ref historyActions);
			historyActions.RemoveAll(ExcludeFromActions);

			// Dynamic limits, add to history explicitly
			var printQualityVal = PrintQuality.LoadSetting(profile, presetsection);
			if (printQualityVal != null) { PrintQuality.AddValueToHistory(printQualityVal, ref historyActions); }
			var printPaperSourceVal = PrintPaperSource.LoadSetting(profile, presetsection);
			if (printPaperSourceVal != null) { PrintPaperSource.AddValueToHistory(printPaperSourceVal, ref historyActions); }

			return true;
		}

		/// <summary>
		/// RemoveAll predicate: true for the two parameter IDs that presets must not change.
		/// </summary>
		private static bool ExcludeFromActions(HistoryAction hs)
		{
            switch (hs.ID)
            {
				case (int)PARAMETER_ID.DEST_COMPENSATE_FOR_MARGINS:
				case (int)PARAMETER_ID.DEST_IP_ADDRESS:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Sets a group flag when at least one of its settings is present in the section; flags are
		/// only ever set to true, so results from earlier calls on the same PresetGroups are kept,
		/// and Options is not checked again once set.
		/// </summary>
		public bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
		{
			if (!CheckPresetValid(ref profile, presetsection))
				return false;

			if (FileDestination.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileDestination = true;

			if (FileFormat.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (BmpCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (BmpDirection.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (CalsOrientation.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (CalsSubType.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (JpegQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (JpegSmoothing.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000ProgressiveScanLayers.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000CompressionMode.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000Ratio.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000FileSize.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PdfArchive.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PdfQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PdfSmoothing.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (TiffByteOrder.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (TiffCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (TiffBwCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (DwfQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (DwfSmoothing.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (DwfBwCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PngCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (FileNameWithoutExtension.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;


			if (!presetGroupes.Options)
			{
				if (IfFileExists.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileIccFile.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileDeviceIccFile.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileRawIccFile.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileColorSpace.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (Create16BitFileDuplicate.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
			}

			// Any one of the six geometry settings marks the resize group.
			if (OutputSizeMethod.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputScale.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputWidth.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputLength.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputXOffset.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputYOffset.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;

			if (PrinterName.LoadSetting(profile, presetsection) != null)
				presetGroupes.Printer = true;

			if (NumPrintCopies.LoadSetting(profile, presetsection) != null)
				presetGroupes.Copies = true;
			if (PrintQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.Quality = true;
			if (PrintPaperSource.LoadSetting(profile, presetsection) != null)
				presetGroupes.MediaSource = true;

			// The media name counts toward the colour-management group rather than a separate one.
			if (PrintICCFileSource.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;
			else if (PrintICCProfileDestination.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;
			else if (PrintICCRenderIntent.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;
			else if (PrintCLCProfile.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;
			else if (PrintColorManagementMode.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;
			else if (PrintMediaName.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;

			if (CompensateForMargins.LoadSetting(profile, presetsection) != null)
				presetGroupes.Margins = true;

			return true;
		}

		/// <summary>
		/// Records the profile name, then loads and applies the scan mode before the base class
		/// loads the other settings, so the format list already matches the mode.
		/// </summary>
		public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
		{
			_settingsFileName = profile.Name;
			if (_bIsScanDestination)
				ScanMode.LoadSetting(profile, SectionSettings, bNotify);//load mode before others parameters

			SetDestinationScanMode(ScanMode.Value);

			base.LoadSettings(profile, bNotify);

			// The printer-dependent lists are rebuilt from the loaded printer first, and only then
			// are media, quality and source loaded, so they are matched against that printer's
			// lists.
			if (ParamsWithNullArg != null && ParamsWithNullArg.Contains(PrinterName))
			{
				FilterPrinters();
				UpdatePrinter(true);
				PrintMediaName.LoadSetting(profile, SectionSettings, bNotify);
				PrintQuality.LoadSetting(profile, SectionSettings, bNotify);
				PrintPaperSource.LoadSetting(profile, SectionSettings, bNotify);
			}

			if (_bIsScanDestination)
			{
				// load before output width to have the maximum scanner size
				OutputSizeMethod.LoadSetting(profile, SectionSettings, bNotify);
				OutputLength.LoadSetting(profile, SectionSettings, bNotify);
				OutputWidth.LoadSetting(profile, SectionSettings, bNotify);
				OutputXOffset.LoadSetting(profile, SectionSettings, bNotify);
				OutputYOffset.LoadSetting(profile, SectionSettings, bNotify);
				OutputScale.LoadSetting(profile, SectionSettings, bNotify);

				// Width or length above OutputScale.Max times 10000 inches in current units is
				// replaced with history off: width by the scanner's maximum width and length by
				// the new width.
				if (OutputWidth.Value > OutputScale.Max * Units.ConvertToCurrent(10000, unitType.Inch))
				{
					var usehistory = OutputWidth.UseHistory;
					OutputWidth.UseHistory = false;
					OutputWidth.ValueInternal = scannerSpecs.MaxWidth;
					OutputWidth.UseHistory = usehistory;
				}

				if (OutputLength.Value > OutputScale.Max * Units.ConvertToCurrent(10000, unitType.Inch))
				{
					var usehistory = OutputLength.UseHistory;
					OutputLength.UseHistory = false;
					OutputLength.ValueInternal = OutputWidth.Value;
					OutputLength.UseHistory = usehistory;
				}
			}					
			else if (InheritFilename.Value)
			{
				FilePath.Reset();
				FileNameWithoutExtension.Reset();
			}

			// A loaded printer name that is not among the presets is reset to the default printer
			// name.
			if (! printerSpecs.PrinterPresets.Any(p => p.Equals (PrinterName.Value)))
			{
				PrinterName.Reset();
			}
		}//LoadSettings


		/// <summary>
		/// The scan mode is saved first for scan destinations; the geometry settings are saved for
		/// both kinds after the base class, though LoadSettings reads them back only for scan
		/// destinations.
		/// </summary>
		public override void SaveSettings(IProfile profile)
		{
			if (_bIsScanDestination)
				ScanMode.SaveSetting(profile, SectionSettings);//save before others parameters

			base.SaveSettings(profile);
 
			OutputSizeMethod.SaveSetting(profile, SectionSettings);
			OutputScale.SaveSetting(profile, SectionSettings);
			OutputLength.SaveSetting(profile, SectionSettings);
			OutputWidth.SaveSetting(profile, SectionSettings);
			OutputXOffset.SaveSetting(profile, SectionSettings);
			OutputYOffset.SaveSetting(profile, SectionSettings);
		}//SaveSettings
		#endregion
		public string SaveFileName { get; set; }
	}//Class
}//namespace
