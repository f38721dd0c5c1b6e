/*
 * Exposes the image file reader's properties through the engine's property interface, caching file
 * and page details that are read lazily from IMG_IO_R_ properties. The CurrentFile and PageCurrent
 * setters clear those caches, so the next getter reads fresh values for the new file or page. The
 * getters treat 0, empty or null as not yet read. Format, extension and colour-depth lists and the
 * legal scan modes are read once and kept. Changing CurrentScanMode writes FM_propMode and reloads
 * the adjustment ranges, since they follow the mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Galretia.Logic.Primitives;
using DalneRio;

namespace Galretia.Logic.TaskEngine.PropertyInterface
{
    public class FileReaderPropertyInterface : ImageAdjustmentPropertyInterface
    {
        private string currentFile;
        private string fileFormat;
        private Int32 resolution;
        private Int32 pageCurrent;
        private Int32 pageCount;
        internal Int32 width;
        internal Int32 length;
        private ReadOnlyCollection<string> formats;
        private ReadOnlyCollection<string> formatsLocalized;
        private ReadOnlyCollection<string> extensions;
        private ReadOnlyCollection<string> colorDepths;
        private ReadOnlyCollection<ScanModeType> modeLegalSet;
        private ReadOnlyCollection<string> modeLegalSetLocalized;
        /// <summary>
        /// Mode chosen for reading: null until it is set or first read, and then defaulting to
        /// NativeScanMode.
        /// </summary>
        private ScanModeType? currentScanMode;
        /// <summary>
        /// Mode derived from the file's colour depth; null means it has not been read yet.
        /// </summary>
        internal ScanModeType? nativeScanMode;

        public FileReaderPropertyInterface(ManagedTaskEngine engine)
            : base(engine, "IMG_IO_R_")
        {
            // Starts with empty file caches and with ranges read for whatever mode the engine
            // currently has.
            this.ClearFileInfo();
            this.ResetScanMode();
        }

        /// <summary>
        /// Resets everything tied to the current file, including the multipage working-copy flag
        /// and original name, and then the per-page details.
        /// </summary>
        private void ClearFileInfo()
        {
            this.pageCurrent = 0;
            this.pageCount = 0;
            this.IsMultipageWorkingCopyFile = false;
            this.MultipageOriginalFile = string.Empty;
            this.ClearPageInfo();
        }

        /// <summary>
        /// Resets only the details that can differ between pages of one file; both scan modes are
        /// cleared too, so they are read again for the new page.
        /// </summary>
        private void ClearPageInfo()
        {
            this.fileFormat = "";
            this.resolution = 0;
            this.width = 0;
            this.length = 0;
            this.nativeScanMode = null;
            this.currentScanMode = null;
        }

        /// <summary>
        /// Drops the cached mode-dependent lists and rereads each adjustment range; a range whose
        /// property is unsupported keeps its previous values.
        /// </summary>
        private void ResetScanMode()
        {
            this.colorDepths = null;
            this.modeLegalSet = null;
            this.modeLegalSetLocalized = null;

            this.BrightnessRange.GetPropertyRange(this, "FM_propBrightness");
            this.ContrastRange.GetPropertyRange(this, "FM_propContrast");
            this.GammaRange.GetPropertyRange(this, "FM_propGammaValue");
            this.WhitePointRange.GetPropertyRange(this, "FM_propWhitePoint");
            this.BlackPointRange.GetPropertyRange(this, "FM_propBlackPoint");
            this.EnhanceWhiteRange.GetPropertyRange(this, "FM_propDummyCLCEnhanceWhite");
            this.EnhanceBlackRange.GetPropertyRange(this, "FM_propDummyCLCEnhanceBlack");
            this.UnsharpRadiusRange.GetPropertyRange(this, "FM_propUnsharpRadius");
            this.UnsharpIntensityRange.GetPropertyRange(this, "FM_propUnsharpIntensity");
            this.UnsharpThresholdRange.GetPropertyRange(this, "FM_propUnsharpThreshold");
            this.SmoothenRange.GetPropertyRange(this, "FM_propBlur");
            this.SaturationRange.GetPropertyRange(this, "FM_propSaturation");

            this.BwThresholdRange.GetPropertyRange(this, "FM_propThreshold");
            this.BwAdaptiveLevelRange.GetPropertyRange(this, "FM_propAdaptiveLevel");
            this.DespeckleRange.GetPropertyRange(this, "FM_propDespeckle");
            this.HolefillRange.GetPropertyRange(this, "FM_propHolefill");
            this.BwAdaptiveLevel2012Range.GetPropertyRange(this, "FM_propAdaptiveLevel2012");
        }

        #region Public properties


        public string CurrentFile
        {
            get { return this.currentFile; }
            set
            {
                // The caches are cleared before validation, so even a rejected name leaves them
                // empty while currentFile keeps its previous value.
                this.ClearFileInfo();
                // Null is treated as empty, which skips the existence check and is still sent to
                // the engine.
                if (value == null)
                    value = "";
                if (!string.IsNullOrEmpty(value) && !System.IO.File.Exists(value))
                    throw new System.IO.FileNotFoundException();
                try
                {
                    bool isSetWorking = SetValue("IMG_IO_R_FileName", value);
                    // A false result or any exception leaves currentFile unchanged, and nothing is
                    // reported to the caller.
                    if (!isSetWorking)
                        return;
                }
                catch
                {
                    return;
                }
                this.currentFile = value;
            }
        }

        public string FileFormat
        {
            get
            {
                // With no file, the cached value, already cleared to empty, is returned without
                // asking the engine.
                if (string.IsNullOrEmpty(this.CurrentFile))
                    return this.fileFormat;
                if (string.IsNullOrEmpty(this.fileFormat))
                {
                    this.fileFormat = (string)GetValue("IMG_IO_R_FileFormat");
                    // Reader format names are converted to the writer's spelling, for example Jpeg
                    // to JPG.
                    this.fileFormat = ConvertReaderFormatToWriterFormat(fileFormat);
                }
                return this.fileFormat;
            }
        }

        public bool CanColor
        {
            get { return this.NativeScanMode == ScanModeType.COLOR24BIT; }
        }

        public int Resolution
        {
            get
            {
                if (string.IsNullOrEmpty(this.CurrentFile))
                    this.resolution = 0;
                else if (this.resolution <= 0)
                {
                    // A value of 0 from the engine is replaced by 300. A negative value is
                    // returned as is but read again on the next call.
                    this.resolution = (Int32)this.GetValue("IMG_IO_R_Resolution");
                    if (this.resolution == 0)
                        this.resolution = 300;
                }
                return this.resolution;
            }
        }

        public Int32 PageCurrent
        {
            get
            {
                if (string.IsNullOrEmpty(this.CurrentFile))
                    this.pageCurrent = 0;
                else if (this.pageCurrent <= 0)
                    this.pageCurrent = (Int32)this.GetValue("IMG_IO_R_PAGENO");
                return this.pageCurrent;
            }
            set
            {
                // The new page invalidates size, format, resolution and modes before the engine is
                // asked to switch; a rejected page number throws ArgumentException.
                this.ClearPageInfo();
                if (!this.SetValue("IMG_IO_R_PAGENO", value))
                    throw new ArgumentException();
                this.pageCurrent = value;
            }
        }

        public bool IsMultipageFile
        {
            get
            {
                return this.PageCount > 1;
            }
        }

        public bool IsMultipageWorkingCopyFile { get; set; }

        public string MultipageOriginalFile { get; set; }

        public Int32 PageCount
        {
            get
            {
                if (string.IsNullOrEmpty(this.CurrentFile))
                    this.pageCount = 0;
                else if (this.pageCount <= 0)
                {
                    // The page count comes from the legal range of the page number; for example,
                    // min 1 and max 5 give 5 pages.
                    Int32 min, max, inc;
                    this.GetRange("IMG_IO_R_PAGENO", out min, out max, out inc);
                    this.pageCount = max - min + 1;
                }
                return this.pageCount;
            }
            set
            {
                this.ClearPageInfo();
            }
        }

        public Int32 WidthInPixels
        {
            get {
                if (string.IsNullOrEmpty(this.CurrentFile))
                    this.width = 0;
                else if(this.width <= 0)
                    this.width = (Int32)this.GetValue("IMG_IO_R_ImageWidth");
                return this.width;
            }
        }

        public double Width
        {
            get { return GalretiaUnits.File.ConvertToCurrent(WidthInPixels, unitType.Pixels); }
        }

        public Int32 LengthInPixels
        {
            get {
                if (string.IsNullOrEmpty(this.CurrentFile))
                    this.length = 0;
                else if(this.length <= 0)
                    this.length = (Int32)this.GetValue("IMG_IO_R_ImageLength");
                return this.length;
            }
        }

        public double Length
        {
            get { return GalretiaUnits.File.ConvertToCurrent(LengthInPixels, unitType.Pixels); }
        }

        /// <summary>
        /// Widens to Int64 before multiplying, so 50000 by 50000 gives 2500000000 instead of
        /// overflowing Int32.
        /// </summary>
        public Int64 Pixels
        {
            // The pixel count of the page, from the sizes in pixels.
            get { return (Int64)this.LengthInPixels * this.WidthInPixels; }
        }

        public ReadOnlyCollection<string> Formats
        {
            get 
            {
                // Read once and kept for the life of the object; neither ClearFileInfo nor
                // ResetScanMode clears the format lists.
                if(this.formats == null)
                    this.formats = this.GetEnumeration<string>("IMG_IO_R_FileFormat", false).ToReadOnlyCollection<string>();
                return this.formats;
            }
        }

        public ReadOnlyCollection<string> FormatsLocalized
        {
            get 
            {
                if (this.formatsLocalized == null)
                    this.formatsLocalized = this.GetEnumeration<string>("IMG_IO_R_FileFormat", true).ToReadOnlyCollection<string>();
                return this.formatsLocalized;
            }
        }

        public ReadOnlyCollection<string> Extensions
        {
            get
            {
                if (this.extensions == null)
                {
                    // Each engine entry may hold several extensions separated by semicolons; for
                    // example, "tif;tiff" becomes two entries.
                    List<string> unsplit = this.GetEnumeration<string>("IMG_IO_R_Extension", false);
                    List<string> split = new List<string>();
                    foreach (string unsplitted in unsplit)
                        split.AddRange(unsplitted.Split(';'));
                    this.extensions = new ReadOnlyCollection<string>(split);
                }
                return this.extensions;
            }
        }

        public ReadOnlyCollection<string> ColorDepths
        {
            get
            {
                // Cleared by ResetScanMode, so it is read again after a mode change.
                if (this.colorDepths == null)
                    this.colorDepths = this.GetEnumeration<string>("IMG_IO_R_ColorDepth", false).ToReadOnlyCollection<string>();
                return this.colorDepths;
            }
        }

        /// <summary>
        /// Builds the legal mode list and its localized twin by index from the two FM_propMode
        /// enumerations, which must line up. The 8-bit indexed mode and any unrecognised name are
        /// left out of both, so the two results keep the same length.
        /// </summary>
        private void InitializeModeSets()
        {
            List<string> modes = this.GetEnumeration<string>("FM_propMode", false);
            List<string> modesLocalized = this.GetEnumeration<string>("FM_propMode", true);
            Collection<ScanModeType> modeLegalSet = new Collection<ScanModeType>();
            Collection<string> modeLegalSetLocalized = new Collection<string>();
            for (int i = 0; i < modes.Count; i++)
            {
                string stringScanMode = modes[i];
                switch (stringScanMode)
                {
                    case "ModeRGB8bitIndexed":
                        break;
                    case "ModeBWThreshold":
                        modeLegalSet.Add(ScanModeType.BWTHRESHOLD);
                        modeLegalSetLocalized.Add(modesLocalized[i]);
                        break;
                    case "ModeBWAdaptive":
                        modeLegalSet.Add(ScanModeType.BWADAPTIVE);
                        modeLegalSetLocalized.Add(modesLocalized[i]);
                        break;
                    case "ModeGraytone":
                        modeLegalSet.Add(ScanModeType.GRAYTONE);
                        modeLegalSetLocalized.Add(modesLocalized[i]);
                        break;
                    case "ModeRGB24bit":
                        modeLegalSet.Add(ScanModeType.COLOR24BIT);
                        modeLegalSetLocalized.Add(modesLocalized[i]);
                        break;
                }
            }
            this.modeLegalSet = new ReadOnlyCollection<ScanModeType>(modeLegalSet);
            this.modeLegalSetLocalized = new ReadOnlyCollection<string>(modeLegalSetLocalized);
        }

        public ReadOnlyCollection<ScanModeType> ModeLegalSet
        {
            get
            {
                if (this.modeLegalSet == null)
                    this.InitializeModeSets();
                return this.modeLegalSet;
            }
        }

        public ReadOnlyCollection<string> ModeLegalSetLocalized
        {
            get
            {
                if (this.modeLegalSetLocalized == null)
                    this.InitializeModeSets();
                return this.modeLegalSetLocalized;
            }
        }

        public ScanModeType CurrentScanMode
        {
            get
            {
                // Until a mode is set, the current mode follows the file's native mode.
                if (!this.currentScanMode.HasValue)
                    this.currentScanMode = this.NativeScanMode;
                return this.currentScanMode.Value;
            }
            set
            {
                this.currentScanMode = value;
                string modeValue = FileReaderPropertyInterface.ScanModeToScanModeString(value);
                // The engine gets the mode's string form, and the ranges are then reloaded because
                // they depend on the mode.
                this.SetValue("FM_propMode", modeValue);
                this.ResetScanMode();
            }
        }

        public ScanModeType NativeScanMode
        {
            get
            {
                // With no file, the native mode is 24-bit colour, so CanColor is then true.
                if (string.IsNullOrEmpty(this.CurrentFile))
                    this.nativeScanMode = ScanModeType.COLOR24BIT;
                else if (!this.nativeScanMode.HasValue)
                {
                    string imgType = (string)this.GetValue("IMG_IO_R_ColorDepth");
                    this.nativeScanMode = imgType.ToScanMode();
                }
                return this.nativeScanMode.Value;
            }
        }

        #endregion

        #region Public static helper methods

        public static string ScanModeToScanModeString(ScanModeType mode)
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
                    // An unexpected mode is logged and mapped to graytone.
                    Log.WriteLine(Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "Invalid scan mode {0}.", mode));
                    return "ModeGraytone";
            }
        }

        /// <summary>
        /// Only the listed reader names are renamed; any other name, including null, is returned
        /// unchanged.
        /// </summary>
        private static string ConvertReaderFormatToWriterFormat(string fileName)
        {
            if (fileName == "Bmp")
                return "BMP";
            if (fileName == "Tiff")
                return "TIFF";
            if (fileName == "Jpeg")
                return "JPG";
            if (fileName == "Pdf")
                return "PDF";
            if (fileName == "Cals")
                return "CALS";
            if (fileName == "Jp2")
                return "JP2";
            if (fileName == "Jpx")
                return "JPX";
            return fileName;
        }

        #endregion
    }
}
