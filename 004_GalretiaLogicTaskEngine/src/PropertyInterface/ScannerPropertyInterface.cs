using Galretia.Logic.Primitives;
using Galretia.Logic.TaskEngine;
using DalneRio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Galretia.Errors;

namespace Galretia.Logic.TaskEngine.PropertyInterface
{
	/// <summary>
	/// Code representation of the scanner properties interface.
	/// </summary>
    public class ScannerPropertyInterface : ImageAdjustmentPropertyInterface
    {
        private const unitType ScannerLengthUnit = (unitType)3;
        private const unitType ReferenceLengthUnit = (unitType)2;
        private const int BitModeLevel8And16Bit = 2;
        private const int MediaLoadModeAuto = 2;
        private const int MediaLoadModeManual = 0;
        private const int FlagOn = 1;

        private int scannerType;
        private int connection;
        public bool supportsAutoMove;
        private int softwareOption;
        private double maxWidth;
        private double maxLength;
        private ScanModeType _currentScanMode;

        public AdvancedScannerProperty<bool> ALE = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<bool> EHA = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<bool> HQ = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<bool> StitchThin = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<bool> StitchThick = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<double> VerticalAdjustmentFactor = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<double> HorizontalAdjustmentFactor = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<double> ScanSpeedLimitAbs = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<bool> AutoPaperLoad = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<double> AutoPaperLoadDelay = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<bool> FastLoad = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<bool> SoftLoad = new AdvancedScannerProperty<bool>();

        public List<AdvancedScannerProperty<int>> StitchCorrections = new List<AdvancedScannerProperty<int>>();

        private List<ResolutionMethodType> validResolutionMethods = new List<ResolutionMethodType>();

        public PropertyRange<double> AlignmentRange = new PropertyRange<double>();
        public PropertyRange<int> TopMediaOffsetRange = new PropertyRange<int>();
        public PropertyRange<int> BottomMediaOffsetRange = new PropertyRange<int>();
        public PropertyRange<int> LeftMediaOffsetRange = new PropertyRange<int>();

		/// <summary>
		/// Initializes a new instance of the ScannerPropertyInterface class.
		/// </summary>
		/// <param name="engine">Type CLogic.CTaskEngine.CManagedTaskEngine: reference to a managed task engine object.</param>
        public ScannerPropertyInterface(ManagedTaskEngine engine)
            : base(engine, "galretiaScannerProp_")
        {
            this.ResetSpecs();
        }

		/// <summary>
		/// This is SIMPLE/MANUAL. Empty if SIMPLE
		/// </summary>
		public ScannerType ScannerType
        {
            get
            {
                // Types 0 and 7 are wide format. Any other value is logged and treated as wide
                // format. Type 1 is accepted by CameraTechnology but reaches this default branch.
                switch (scannerType)
                {
                    case 3: return ScannerType.Flatbed;
                    case 0:
                        return ScannerType.WideFormat;
                    case 7: return ScannerType.WideFormat;
                    default:
                        DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid scanner type {0}.", this.scannerType));
                        return ScannerType.WideFormat;
                }
            }
        }

		/// <summary>
		/// Gets the camera technology used by the connected scanner.
		/// </summary>
		public CameraTechnologyType CameraTechnology
		{
			get
			{
				switch (this.scannerType)
				{
					case 0:
					case 1:
					case 3:
						return CameraTechnologyType.CCD;
					case 7:
						return CameraTechnologyType.CIS;
					default:
						Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid scanner type {0}.", this.scannerType));
						return CameraTechnologyType.CCD;
				}
			}
		}

		/// <summary>
		/// Local/SCSI/Ethernet/USB.
		/// </summary>
		public ConnectionType Connection
        {
            get
            {
                switch (this.connection)
                {
                    case 1: return ConnectionType.Usb;
                    case 2: return ConnectionType.Scsi;
                    case 3: return ConnectionType.Firewire;
                    case 4: return ConnectionType.Ethernet; 
                    case 0:
                    default: return ConnectionType.Unknown;
                }
            }
        }

		/// <summary>
		/// Indicates whether it is a true "load and go" connected scanner. In differs from the ScannerType in that
		/// it does not allow us to batch scan in any mode other than production.
		/// </summary>
        public bool CanBatchScan
        {
            get
            {
                // Batch scanning needs a real scanner of wide-format type. Since unknown types
                // also read as wide format, it follows only the demo flag in those cases.
                return !IsDemoScanner && this.ScannerType == ScannerType.WideFormat;
            }
        }

		/// <summary>
		/// Generation. (1, 2, 3...)
		/// </summary>
		public int Generation
		{
			get;
			private set;
		}

		/// <summary>
		/// Firmware revision number (e.g., 6, 7)
		/// </summary>
		public int FirmwareRevision
		{
			get;
			private set;
		}

		/// <summary>
		/// Release number or time stamp of firmware.
		/// </summary>
		public string FirmwareRelease
		{
			get;
			private set;
		}

		/// <summary>
		/// Name of the scanner.
		/// </summary>
		public string ScannerName
        {
            get;
            private set;
        }

		/// <summary>
		/// Number of cameras scanner has.
		/// </summary>
		public int NumberOfCameras
		{
			get;
			private set;
		}

		/// <summary>
		/// Minimum resolution in pixels per unit (i.e., dpi, dpmm, or dpcm) vert and horiz. Hiding (MANUAL)
		/// </summary>
		public int ResolutionMinX
		{
			get;
			private set;
		}

		/// <summary>
		/// Maximum resolution in pixels per unit (i.e., dpi, dpmm, or dpcm) vert and horiz. Hiding (MANUAL)
		/// </summary>
		public int ResolutionMaxX
		{
			get;
			private set;
		}

		/// <summary>
		/// Indicates if the scanner supports setting the number of mounts (i.e., LoadNumberSupported)
		/// </summary>
		public bool LoadNumberSupported
		{
			get;
			private set;
		}

		/// <summary>
		/// Indicates whether the scanner supports turbo batch mode or not.
		/// </summary>
		public bool TurboBatchModeSupported
		{
			get;
			private set;
		}

		/// <summary>
		/// Determines whether the logic/scanner is a demo scanner or not.
		/// </summary>
		public bool IsDemoScanner
		{
			get;
			private set;
		}

		/// <summary>
		/// Indicates whether the scanner is a software scanner or not.
		/// </summary>
		public bool IsSoftwareScanner
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the scanner family type.
		/// </summary>
		public ScannerFamilyType ScannerFamily
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indication that the scanner supports lamps.
		/// </summary>
		public bool SupportsLightSource
		{
			get;
			private set;
		}

		/// <summary>
		/// Determine whether the scanner supports auto move.
		/// </summary>
		public bool SupportsAutoMove
        {
			get
			{
				// These two families never auto move, whatever the device reports.
				switch (ScannerFamily)
				{
					case ScannerFamilyType.EWing24:
					case ScannerFamilyType.EWing44:
						return false;
					default:
						return supportsAutoMove;
				}
			}
        }

		/// <summary>
		/// Type: Boolean. Indicates whether there is opportunity to buy or renew service or software options. (MANUAL-HIDING).
		/// </summary>
		public SoftwareOptionType SoftwareOption
        {
            get
            {
				return (SoftwareOptionType)softwareOption;
            }
        }

        public string SoftwareOptionText
        {
            get
            {
                return (string) GetValue("galretiaScannerProp_propSoftwareOptionText");
            }
        }

        /// <summary>
        /// Get the onetouch button layout.
        /// </summary>
        public OneTouchKeyboardLayoutType KeyboardLayout
        {
            get
            {
                // Families not listed, including LightWing2, fall through to the dotted layout.
                switch(ScannerFamily)
			    {
                    case ScannerFamilyType.ScanWing:
                    case ScannerFamilyType.XWing24:
                    case ScannerFamilyType.XWing44:
                        return OneTouchKeyboardLayoutType.SDButtons_1And2And3;

                    case ScannerFamilyType.NoSoftwareScanner:
                        return OneTouchKeyboardLayoutType.HDButtons_ScanCopyEmail;

                    case ScannerFamilyType.LightWing:
                    case ScannerFamilyType.CISTestJig:
                    case ScannerFamilyType.TopWing42:
                    case ScannerFamilyType.DragonWing:
                    case ScannerFamilyType.SingWing:
                    case ScannerFamilyType.EWing24:
                    case ScannerFamilyType.EWing44:
                    case ScannerFamilyType.eFlex:
                    case ScannerFamilyType.DualLed24:
                    case ScannerFamilyType.DualLed44:
                    case ScannerFamilyType.DemoScanner:
                        return OneTouchKeyboardLayoutType.TWButtons_DottedScanCopyEmail;
                }

                return OneTouchKeyboardLayoutType.TWButtons_DottedScanCopyEmail;
            }
        }

        /// <summary>
        /// Determine if BWA-2012 scan mode is allowed
        /// </summary>
        public bool AllowBwa2012
        {
            get
            {
                switch (ScannerFamily)
                {
                    case ScannerFamilyType.ScanWing:
                    case ScannerFamilyType.XWing24:
                    case ScannerFamilyType.XWing44:
                    case ScannerFamilyType.LightWing:
                    case ScannerFamilyType.CISTestJig:
                    case ScannerFamilyType.DragonWing:					// Scan Wing has neither the firmware nor the hardware for the broad 2012 paper profiles
                    case ScannerFamilyType.LightWing2:
                        return false;

                    case ScannerFamilyType.TopWing42:
                    case ScannerFamilyType.SingWing:
                    case ScannerFamilyType.EWing24:
                    case ScannerFamilyType.EWing44:
                    case ScannerFamilyType.eFlex:
                    case ScannerFamilyType.DualLed24:
                    case ScannerFamilyType.DualLed44:
                    case ScannerFamilyType.DemoScanner:
                        return true;

                    case ScannerFamilyType.NoSoftwareScanner:
                        // A software scanner qualifies only when its width, in current units,
                        // reaches the 54 reference units converted to current units. The epsilon
                        // keeps an exact match from failing on rounding.
                        return MaxWidth + 0.000001 >= GalretiaUnits.Scan.ConvertToCurrent(54.0, ReferenceLengthUnit);

                    default:
                        Log.WriteLine(Log.Level.Error, string.Format("Unknown scanner family ({0})", ScannerFamily));
                        return true;
                }
            }
        }

        /// <summary>
        /// Returns a string of this scanner family value
        /// </summary>
        public string ScannerFamilyText
        {
            get
            {
                switch (ScannerFamily)
                {
                    // Families with no code here, such as NoSoftwareScanner and LightWing2, log an
                    // error and report "DEMO".
                    case ScannerFamilyType.ScanWing: return "ScW44";
                    case ScannerFamilyType.XWing24: return "XW24";
                    case ScannerFamilyType.XWing44: return "XW44";
                    case ScannerFamilyType.LightWing: return "LiW36";
                    case ScannerFamilyType.TopWing42: return "ToW42";
                    case ScannerFamilyType.SingWing: return "SiW36";
                    case ScannerFamilyType.EWing24: return "EW24";
                    case ScannerFamilyType.EWing44: return "EW44";
                    case ScannerFamilyType.LightWing2: return "LiW236";
                    case ScannerFamilyType.DemoScanner: return "DEMO";
                    case ScannerFamilyType.eFlex: return "eFL18";
                    case ScannerFamilyType.DualLed24: return "DuL24";
                    case ScannerFamilyType.DualLed44: return "DuL44";
                    default:
                        // Should never be used
                        Log.WriteLine(Log.Level.Error, String.Format("Unsupported scanner family ({0}).", ScannerFamily));
                        return "DEMO";
                }
            }
        }

        /// <summary>
        /// Returns true if scanner (light wing scanner) support for retrieving 16 bit data.
        /// </summary>
        public bool Supports16BitDataFromFw
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true if the scanner has auto size sensors.
        /// </summary>
        public bool HasAutoSizeSensors
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a string providing the template name of the default profile.
        /// </summary>
        public string IccFileTemplate
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the sRGB icc profile path.
        /// </summary>
        public string IccProfile_sRGB
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the device color icc profile path.
        /// </summary>
        public string IccProfile_DeviceRGB
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the no color icc profile path.
        /// </summary>
        public string IccProfile_Raw
        {
            get;
            private set;
        }

        public int AutoSizeTopOffset
        {
            get
            {
                // This fixed top offset for auto size is used for every scanner.
                return -600;
            }
        }

        /// <summary>
        /// Determines if the scanner supports color scans.
        /// </summary>
        public bool CanColor
        {
            get;
            private set;
        }

        /// <summary>
        /// Mode G, RGB or ARGB.
        /// </summary>
        public int ColorSpace
        {
            get;
            set;
        }

        public bool HardiskScanner
        {
            get;
            private set;
        }

        public double GammaSlopeLimit
        {
            get;
            private set;
        }

        public bool Supports16BitFileDuplicate
        {
            get;
            private set;
        }

        public bool SupportsMultipleColorSpaces
        {
            get;
            private set;
        }

        public bool SupportsOffsetLoad
        {
            get;
            private set;
        }

        public double MaxWidth
        {
            get
            {
                // The raw width is held in scanner length units and converted on every read, so it
                // follows changes to the current unit.
                return GalretiaUnits.Scan.ConvertToCurrent(this.maxWidth, ScannerLengthUnit);
            }
        }

        public double MaxLength
        {
            get
            {
                return GalretiaUnits.Scan.ConvertToCurrent(this.maxLength, ScannerLengthUnit);
            }
        }

        /// <summary>
        /// Returns the sensor resolution on x-axis ("on-chip-scan-resolution")
        /// </summary>
        public int PhysicalResX
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the sensor resolution on y-axis ("on-chip-scan-resolution")
        /// </summary>
        public int PhysicalResY
        {
            get;
            private set;
        }

        /// <summary>
		/// Indicates to the scanner how many paper mounts/loads to expect.
		/// </summary>
		public int NumberOfLoads
        {
            get
            {
                // When loads are unsupported, this returns 0 and never queries the device.
                if (!LoadNumberSupported)
                    return 0;

                return (int)GetValue("galretiaScannerProp_propNumberOfLoads");
            }
        }

        /// <summary>
        /// Every mount or load sets the scanCount, and the scanner resets it to zero upon the NumberOfLoads value? (MANUAL);
        /// </summary>
        public int ScanCount
        {
            get
            {
                return (int)GetValue("galretiaScannerProp_propScanCount");
            }
        }

        /// <summary>
        /// Type: Double. Indicates the distance from the position in which the paper is stopped at to the left end edge of the scanned image (MANUAL).
        /// </summary>
        public double DetectedMinPaperWidth
        {
            get
            {
                // Without auto size sensors, this returns 0 rather than reading the device. The
                // raw width is in scanner length units and is converted to current units.
                if (!HasAutoSizeSensors)
                    return 0;

                int result = (int)GetValue("galretiaScannerProp_propDetectedMinPaperWidth");
                return GalretiaUnits.Scan.ConvertToCurrent(result, ScannerLengthUnit);
            }
        }

        /// <summary>
        /// Type: Double. Indicates the distance from the position in which the paper is stopped at to the right end edge of the scanned image (MANUAL).
        /// </summary>
        public double DetectedMaxPaperWidth
        {
            get
            {
                if (!HasAutoSizeSensors)
                    return 0;

                int result = (int)GetValue("galretiaScannerProp_propDetectedMaxPaperWidth");
                return GalretiaUnits.Scan.ConvertToCurrent(result, ScannerLengthUnit);
            }
        }

        /// <summary>
        /// Gets a value indicating if the scanner centers its paper input. Certain mounts MAY affect this reading.
        /// </summary>            
        public bool CenterLoad
        {
            get
            {
                return (int)GetValue("galretiaScannerProp_naIsCentered") != 0;
            }

        }

        /// <summary>
        /// Types of resolution methods the current scanner supports in its possible modes
        /// </summary>
        public ReadOnlyCollection<ResolutionMethodType> ValidResolutionMethods
        {
            get
            {
                return new ReadOnlyCollection<ResolutionMethodType>(validResolutionMethods);
            }
        }

        /// <summary>
        /// Checks whether the scanner is ready to receive a command to write data to its flash.
        /// </summary>
        /// <returns></returns>
        private bool IsScannerReadyForWriteBufferCommand()
        {
            // Any state not listed here counts as ready, including lid open, no media and
            // undefined status codes.
            switch (OriginalStatus)
            {
                case OriginalStatusType.NotReady_OriginalInserted:      //Try again in a while.  This occurs when the paper is in
                case OriginalStatusType.NotReady_PaperJam:              //a jam or is otherwise in the way of an auto move command...
                case OriginalStatusType.Busy_LoadingOriginal:
                case OriginalStatusType.Busy_MovingOriginal:
                case OriginalStatusType.Busy_PositioningOriginal:
                case OriginalStatusType.Busy_EjectingOriginal:
                case OriginalStatusType.Busy_ScanningOriginal:
                case OriginalStatusType.Busy_BasicCalibration:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Try to make it SIMPLE to work with a changing scanner. (SIMPLE/TRANSPARENT)
        /// </summary>
        private bool CheckReadyForWrite(ref bool isReadyChecked)
        {
            // The ready check runs only on the first write in a batch. Once it passes, later
            // writes in the same batch skip the status query even if the scanner state changes in
            // between.
            if (!isReadyChecked)
            {
                if (!IsScannerReadyForWriteBufferCommand())
                {
                    return false;
                }
                else
                {
                    //Set the flag so we checked ready already
                    isReadyChecked = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates flag-based properties that can only be written to flash.
        /// </summary>
        public bool UpdateChangedFlashParameters()
        {
            //Do any check first, then do the sets
            bool isReadyChecked = false;

            // The write order is fixed: flags first, then per-camera stitch offsets, then
            // adjustment factors, then paper load and speed. The first failed write stops the
            // sequence. Settings written before the failure are already synchronized; the rest
            // stay Changed and are retried on the next call.
            if (!SetIfChanged_ALE(ref isReadyChecked)) return false;
            if (!SetIfChanged_EHA(ref isReadyChecked)) return false;
            if (!SetIfChanged_HQ(ref isReadyChecked)) return false;
            if (!SetIfChanged_StitchThin(ref isReadyChecked)) return false;
            if (!SetIfChanged_StitchThick(ref isReadyChecked)) return false;

            for (int i = 0; i < this.StitchCorrections.Count; i++)
            {
                if (!SetIfChanged_Stitch(ref isReadyChecked, i)) return false;
            }

            if (!SetIfChanged_VertAdjFact(ref isReadyChecked)) return false;
            if (!SetIfChanged_HorizAdjFact(ref isReadyChecked)) return false;
            if (!SetIfChanged_AutoPaperLoad(ref isReadyChecked)) return false;
            if (!SetIfChanged_AutoPaperLoadDelay(ref isReadyChecked)) return false;
            if (!SetIfChanged_ScanSpeedLimitAbs(ref isReadyChecked)) return false;
            return true;
        }

        #region SettingChanges

        // Sets ScanSpeedLimitAbs if the value has changed
        private bool SetIfChanged_ScanSpeedLimitAbs(ref bool isReadyChecked)
        {
            if (ScanSpeedLimitAbs.Changed && ScanSpeedLimitAbs.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                if (!SetValue("galretiaScannerProp_propScanSpeedAbs", ScanSpeedLimitAbs.Value, false))
                {
                    return false;
                }
                ScanSpeedLimitAbs.UpdateSynchronizedValue();
            }

            return true;
        }

        // Sets AutoPaperLoad flag in scanner if the value has changed
        public bool SetIfChanged_AutoPaperLoad(ref bool isReadyChecked)
        {
            if (AutoPaperLoad.Changed && AutoPaperLoad.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                // Only the two codes are ever written. Reading maps any mode other than
                // MediaLoadModeAuto to false, so a device reporting some other mode reads as
                // manual.
                if (!SetValue("galretiaScannerProp_propMediaLoadMode", AutoPaperLoad.Value ? MediaLoadModeAuto : MediaLoadModeManual, false))
                {
                    return false;
                }
                AutoPaperLoad.UpdateSynchronizedValue();
            }

            return true;
        }

        // Sets AutoPaperLoadDelay flag in scanner if the value has changed
        public bool SetIfChanged_AutoPaperLoadDelay(ref bool isReadyChecked)
        {
            if (AutoPaperLoadDelay.Changed && AutoPaperLoadDelay.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                // The delay is stored in tenths: 2.35 becomes 23, because the cast truncates. This
                // mirrors the /10.0 applied in InitializeAutoPaperLoadDelay.
                if (!SetValue("galretiaScannerProp_propMediaLoadTimeout", (int)(AutoPaperLoadDelay.Value * 10), false))
                {
                    return false;
                }
                AutoPaperLoadDelay.UpdateSynchronizedValue();
            }

            return true;
        }

        // Sets FastLoad flag in scanner if the value has changed
        public bool SetIfChanged_FastLoad(ref bool isReadyChecked)
        {
            if (FastLoad.Changed && FastLoad.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                if (!SetValue("galretiaScannerProp_propFastLoad", FastLoad.Value ? 1 : 0, false))
                {
                    return false;
                }
                FastLoad.UpdateSynchronizedValue();
            }

            return true;
        }

        // Sets SoftLoad flag in scanner if the value has changed
        public bool SetIfChanged_SoftLoad(ref bool isReadyChecked)
        {
            if (SoftLoad.Changed && SoftLoad.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                if (!SetValue("galretiaScannerProp_propSoftLoad", SoftLoad.Value ? 1 : 0, false))
                {
                    return false;
                }
                SoftLoad.UpdateSynchronizedValue();
            }

            return true;
        }

        // Sets VerticalAdjustmentFactor flag in scanner if the value has changed
        private bool SetIfChanged_VertAdjFact(ref bool isReadyChecked)
        {
            if (VerticalAdjustmentFactor.Changed && VerticalAdjustmentFactor.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                // This write's result is ignored, unlike the paper load and speed writes. The
                // value is synchronized even if the device rejected it. The factor is stored in
                // thousandths: 1.0025 becomes 1002, because the cast truncates toward zero.
                SetValue("galretiaScannerProp_propVertAdjFactor", (int)(VerticalAdjustmentFactor.Value * 1000), false);
                VerticalAdjustmentFactor.UpdateSynchronizedValue();
            }
            return true;
        }

        // Sets HorizontalAdjustmentFactor flag in scanner if the value has changed
        private bool SetIfChanged_HorizAdjFact(ref bool isReadyChecked)
        {
            if (HorizontalAdjustmentFactor.Changed && HorizontalAdjustmentFactor.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                // This is stored in thousandths like the vertical factor. A factor of -0.0125
                // becomes -12.
                SetValue("galretiaScannerProp_propHorizAdjFactor", (int)(HorizontalAdjustmentFactor.Value * 1000), false);
                HorizontalAdjustmentFactor.UpdateSynchronizedValue();
            }
            return true;
        }

        // Gets the property name for a specified camera to handle vertical stitch offset
        private string GetStitchPropertyName(int camera)
        {
            // The camera index picks a pair of adjacent letters: 0 gives "AB", 1 gives "BC".
            // Offset i is the seam between camera i and camera i+1.
            string propertyName = "galretiaScannerProp_propStitchOffsetCamera" + (char)(65 + camera) + (char)(66 + camera);
            return propertyName;
        }

        // Sets StitchCorrections flag in scanner if the value has changed
        private bool SetIfChanged_Stitch(ref bool isReadyChecked, int camera)
        {
            // This bounds check keeps an index from failing if StitchCorrections was rebuilt by a
            // reinitialize between the count and the access.
            if (camera < StitchCorrections.Count && StitchCorrections[camera].Changed && StitchCorrections[camera].Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                SetValue(GetStitchPropertyName(camera), StitchCorrections[camera].Value, false);
                StitchCorrections[camera].UpdateSynchronizedValue();
            }
            return true;
        }

        // Sets StitchThick flag in scanner if the value has changed
        private bool SetIfChanged_StitchThick(ref bool isReadyChecked)
        {
            if (StitchThick.Changed && StitchThick.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                SetValue("galretiaScannerProp_propStitchThick", StitchThick.Value ? 1 : 0, false);
                StitchThick.UpdateSynchronizedValue();
            }
            return true;
        }

        // Sets StitchThin flag in scanner if the value has changed
        private bool SetIfChanged_StitchThin(ref bool isReadyChecked)
        {
            if (StitchThin.Changed && StitchThin.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                SetValue("galretiaScannerProp_propStitchThin", StitchThin.Value ? 1 : 0, false);
                StitchThin.UpdateSynchronizedValue();
            }
            return true;
        }

        // Sets HQ flag in scanner if the value has changed
        private bool SetIfChanged_HQ(ref bool isReadyChecked)
        {
            if (HQ.Changed && HQ.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                SetValue("galretiaScannerProp_propHighQuality", HQ.Value, false);
                HQ.UpdateSynchronizedValue();
            }
            return true;
        }

        // Sets ALE flag in scanner if the value has changed
        private bool SetIfChanged_ALE(ref bool isReadyChecked)
        {
            if (ALE.Changed && ALE.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                SetValue("galretiaScannerProp_propALE", ALE.Value ? 1 : 0, false);
                ALE.UpdateSynchronizedValue();
            }
            return true;
        }

        // Sets EHA flag in scanner if the value has changed
        private bool SetIfChanged_EHA(ref bool isReadyChecked)
        {
            if (EHA.Changed && EHA.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) { return false; }

                SetValue("galretiaScannerProp_propEHA", EHA.Value ? 1 : 0, false);
                EHA.UpdateSynchronizedValue();
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Sets the media offset values.
        /// NOTE: When setting TE_MediaWidthOffset and TE_MediaLengthOffset they are sent the scanner are cached. There is a scanner function that commits
        /// these properties to the flash memory. It will also write the other media offset parameters with this function.
        /// </summary>
        /// <param name="top">The top media offset value to set.</param>
        /// <param name="bottom">The bottom media offset value to set.</param>
        /// <param name="left">The left media offset value to set.</param>
        /// <returns>TRUE if the media offsets were set successfully, FALSE otherwise.</returns>
        public bool SetMediaOffsets(int top, int bottom, int left)
        {
            // Check if the scanner is ready for this write command.  Will try 20 times then give up
            bool scannerReady = false;
            // This polls up to 20 times, one second apart, so a busy scanner can block the caller
            // for about 20 seconds before the method gives up.
            for (int cntr = 0; cntr < 20; cntr++)
            {
                scannerReady = this.IsScannerReadyForWriteBufferCommand();
                if (scannerReady)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
            if (!scannerReady)
            {
                return false;
            }

            // Write the properties to the scanner
            if (!SetValue("galretiaScannerProp_propMediaOffsetTopNoFlash", top)) { return false; }
            if (!SetValue("galretiaScannerProp_propMediaOffsetBottomNoFlash", bottom)) { return false; }
            if (!SetValue("galretiaScannerProp_propMediaOffsetLeftNoFlash", left)) { return false; }

            return true;
        }

        /// <summary>
        /// Gets the list of scan modes the currently loaded scanner supports
        /// </summary>
        public ReadOnlyCollection<ScanModeType> ScanModes
        {
            get
            {
                // The list is built once per spec reset. Color modes are offered only when the
                // device supports color, even if it lists them.
                if (this.scanModes == null)
                {
                    List<string> aScanModes = this.GetEnumeration<string>("galretiaScannerProp_propScanMode", false);
                    List<ScanModeType> validModes = new List<ScanModeType>();
                    if (aScanModes.Contains("ModeBWThreshold")) validModes.Add(ScanModeType.BWTHRESHOLD);
                    if (aScanModes.Contains("ModeBWAdaptive")) validModes.Add(ScanModeType.BWADAPTIVE);
                    if (aScanModes.Contains("ModeGraytone")) validModes.Add(ScanModeType.GRAYTONE);
                    if (this.CanColor)
                    {
                        if (aScanModes.Contains("ModeRGB24bit")) validModes.Add(ScanModeType.COLOR24BIT);
                        if (aScanModes.Contains("ModeRGB8bitIndexed")) validModes.Add(ScanModeType.COLORINDEXED);
                    }
                    this.scanModes = new ReadOnlyCollection<ScanModeType>(validModes);
                }
                return this.scanModes;
            }
        }
        private ReadOnlyCollection<ScanModeType> scanModes = null;

        /// <summary>
        /// Returns a list of the names of the available scanners configured
        /// </summary>        
        public List<string> AvailableScanners
        {
            get
            {
                return GetEnumeration<string>("galretiaScannerProp_propScanner", true);
            }
        }

        /// <summary>
        /// Gets a list of the available scanner handles.
        /// </summary>
        public List<int> AvailableScannerHandles
        {
            get
            {
                return GetEnumeration<int>("galretiaScannerProp_propScannerHandle", false);
            }
        }

        /// <summary>
        /// Whether the current scanner only supports fixed resolutions
        /// </summary>
        public ReadOnlyCollection<int> FixedResolutions
        {
            get
            {
                if (fixedResolutions.Count == 0)
                {
                    SetFixedResolutions();
                }

                return new ReadOnlyCollection<int>(fixedResolutions);
            }
        }
        List<int> fixedResolutions = new List<int>();

        /// <summary>
        /// Type: Range: 50-30000. Sets scan spatial resolution in pixels per unit (dpi)
        /// </summary>
		/// <param name="resMethod">The resolution method to reset the resolution specs for.</param>
		public void ResetResolutionSpecs(ResolutionMethodType resMethod)
		{
			// Update the ScanMode as well
			string curMode = (string)GetValue("galretiaScannerProp_propScanMode");
			string currentMode = this._currentScanMode.ToModeString();
			if (curMode != currentMode)
			{
				this.SetValue("galretiaScannerProp_propScanMode", currentMode, false);
			}

			this.SetValue("galretiaScannerProp_propDPIMode", resMethod.ToPropertyName(), false);

			// Resolution range may depend on scan res. method
			int dpiMin, dpiMax, dpiInc;
			this.GetRange("galretiaScannerProp_propDPI", out dpiMin, out dpiMax, out dpiInc);
			this.ResolutionMinX = dpiMin;
			this.ResolutionMaxX = dpiMax;

			// Resolutions dependent on scan res. method
			this.SetValidResolutionMethods();

			if (curMode != currentMode)
			{
				this.SetValue("galretiaScannerProp_propScanMode", curMode, false);
			}
		}

        /// <summary>
        /// Sets the current scan mode to the provided one
        /// </summary>
        public ScanModeType CurrentScanMode
        {
            set
            {
                _currentScanMode = value;

                // Just setting naScanMode can produce an error
                string curMode = (string)GetValue("galretiaScannerProp_propScanMode");
                string currentMode = value.ToModeString();
                if (curMode != currentMode)
                {
                    SetValue("galretiaScannerProp_propScanMode", currentMode, false);
                }

                ResetSpecs();

                if (curMode != currentMode)
                {
                    SetValue("galretiaScannerProp_propScanMode", curMode, false);
                }
            }
        }

		/// <summary>
		/// Indicates if the paper guide is in its extended position.
		/// </summary>
		public bool IsPaperGuideInExtendedPosition
		{
			get
			{
				if (!IsSupported("galretiaScannerProp_propPaperGuidePosition")) return false;
				int pos = (int)GetValue("galretiaScannerProp_propPaperGuidePosition");
				// Only position code 1 counts as extended. Unsupported devices report false.
				if (pos == 1) return true;
				
				return false;
			}
		}

		public ScanStatusType ScannerStatus
		{
			get
			{
                return (ScanStatusType)GetValue("galretiaScannerProp_propScannerMode");
			}
		}

		/// <summary>
		/// Indicates whether turbo batch mode is on or off.
		/// </summary>
		public bool TurboBatchMode
        {
            get
            {
                if (!TurboBatchModeSupported)
                    return false;

                return turboBatchMode;
            }
            set
            {
                if (!TurboBatchModeSupported)
                    return;

                    // An unchanged value is not rewritten to the device. The cached flag starts
                    // false, so the first attempt to turn the mode off is never sent.
                    if (turboBatchMode == value)
                     return;

                turboBatchMode = value;
                SetValue("galretiaScannerProp_propUseTurboBatchMode", turboBatchMode ? 1 : 0);
            }
        }
        bool turboBatchMode;

        /// <summary>
        /// Indicates whether the scanner is offline or not.
        /// </summary>
        public bool IsScannerAlive
        {
            get
            {
                // Any status other than Unknown counts as alive.
                return ScannerStatus != ScanStatusType.Unknown;
            }
        }

        /// <summary>
        /// Indicates the state of the paper moving mechanism.
        /// </summary>
        public OriginalStatusType OriginalStatus
        {
            get
            {
                int value = (int)GetValue("galretiaScannerProp_propOriginalStatus");
                Log.WriteLine(Log.Level.Verbose, "Media status is: " + value);
                return (OriginalStatusType)value;
            
            }
        }

		/// <summary>
		/// Indicates whether the lid is open or not.
		/// </summary>
		public bool IsLidOpen
        {
            get
            {
                return OriginalStatus == OriginalStatusType.NotReady_LidOpen;
            }
        }

		/// <summary>
		/// Determines if the scanner has a paper jam.
		/// </summary>
		public bool HasPaperJam
        {
            get
            {
                return OriginalStatus == OriginalStatusType.NotReady_PaperJam;
            }
        }

		/// <summary>
		/// Indicates whether the scanner is scanning or not.
		/// </summary>
		public bool IsScanning
        {
            get
            {
                return OriginalStatus == OriginalStatusType.Busy_ScanningOriginal;
            }
        }

        /// <summary>
        /// Indicates wthether media is present in the scanner or not.
        /// </summary>
        public bool IsMediaPresent(bool checkMoving)
        {
			using (new DalneRio.LogRegion())
			{
				switch (this.OriginalStatus)
				{
					// True Cases
					case OriginalStatusType.NotReady_OriginalEjected:
					// A media position the scanner cannot determine is reported as present, so
					// auto moves can still be attempted.
					case OriginalStatusType.NotReady_OriginalPositionUnknown: //Forcing auto moves to be true
						return true;

					// False Cases
					case OriginalStatusType.NoMedia:
					case OriginalStatusType.NotReady_OriginalInserted:
					case OriginalStatusType.NotReady_PaperJam:
					case OriginalStatusType.NotReady_LidOpen:
					case OriginalStatusType.Busy_ScanningOriginal:
					case OriginalStatusType.Busy_BasicCalibration:
						return false;

					case OriginalStatusType.Ready_Loaded:
					case OriginalStatusType.Ready_PaperMoved:
						return true;
					case OriginalStatusType.Busy_LoadingOriginal:
					case OriginalStatusType.Busy_MovingOriginal:
					case OriginalStatusType.Busy_PositioningOriginal:
					case OriginalStatusType.Busy_EjectingOriginal:
						// Media in motion counts as present unless the caller asks for a settled
						// state.
						return !checkMoving;

					// Default
					default:
						return false;
				}
			}
        }

        /// <summary>
        /// Initialize all necessary properties
        /// </summary>
        public void ResetSpecs()
        {
            // Retrieve scanner name
            string tempScannerName = (string)GetValue("galretiaScannerProp_propScanner");
            bool scannerChanged = !tempScannerName.Equals(ScannerName);

            // Assign the name now so other functions can use it while we intialize
            ScannerName = tempScannerName;

            if (scannerChanged)
            {
                Initialize();
            }

            SetValidResolutionMethods();
            SetFixedResolutions();

            // This clears the ScanModes cache, because the supported modes may differ after a mode
            // or scanner change.
            scanModes = null;   // clear cache. it'll re-init on next get
        }


        // Bundled up initialize for scanner specifications
        private void Initialize()
        {
            CanColor = (0 != (int)GetValue("galretiaScannerProp_naColorSupport"));
            // Color devices start in color space 1 and others in 0.
            ColorSpace = CanColor ? 1 : 0;


            TurboBatchModeSupported = (int)GetValue("galretiaScannerProp_naIsFastBatchModeSupported") == 1;

            Generation = (int)GetValue("galretiaScannerProp_naGeneration");
            NumberOfCameras = (int)GetValue("galretiaScannerProp_naNumberOfCameras");
            maxWidth = (int)GetValue("galretiaScannerProp_naMaxScanWidth");
            maxLength = (int)GetValue("galretiaScannerProp_naMaxScanLength");
            LoadNumberSupported = IsSupported("galretiaScannerProp_propNumberOfLoads");

            scannerType = (int)GetValue("galretiaScannerProp_naType");
            connection = (int)GetValue("galretiaScannerProp_naHardwareConnectionType");

            Supports16BitFileDuplicate = IsSupported("galretiaScannerProp_propPath16BitFileDuplicate");
            // These casts assume the device returns a boxed bool for these two properties, while
            // the other flags are ints.
            SupportsMultipleColorSpaces = CanColor && (bool)GetValue("galretiaScannerProp_propSupportsMultipleColorSpaces");
            SupportsOffsetLoad = (bool)GetValue("galretiaScannerProp_propSupportsOffsetLoad");
            
            softwareOption = (int)GetValue("galretiaScannerProp_naSoftwareOption");
            supportsAutoMove = IsSupported("galretiaScannerProp_propAutoMoveAfterScan");
            SupportsLightSource = IsSupported("galretiaScannerProp_propLightSource");

            if (IsSupported("galretiaScannerProp_naGammaSlopeLimit"))
            {
                // The device reports the limit in thousandths: 1500 becomes 1.5. Zero means there
                // is no limit data.
                GammaSlopeLimit = (int)GetValue("galretiaScannerProp_naGammaSlopeLimit") / 1000.0;
            }
            else
            {
                GammaSlopeLimit = 0;
            }

            if (IsSupported("galretiaScannerProp_naDeviceFeatureStorage"))
            {
                HardiskScanner = (int)GetValue("galretiaScannerProp_naDeviceFeatureStorage") != 0;
            }
            else
            {
                HardiskScanner = false;
            }

            string firmwareRevision = (string)GetValue("galretiaScannerProp_saFirmwareRevision");
            if (firmwareRevision.Length <= 0)
            {
                FirmwareRevision = 0;
            }
            else
            {
                // A non-empty revision must be an integer after trimming. Anything else makes
                // int.Parse throw and aborts initialization. An empty string maps to 0.
                FirmwareRevision = int.Parse(firmwareRevision.Trim());
            }
            FirmwareRelease = (string)GetValue("galretiaScannerProp_saFirmwareRelease");

            PhysicalResX = (int)GetValue("galretiaScannerProp_naPhysicalDpiX");
            PhysicalResY = (int)GetValue("galretiaScannerProp_naPhysicalDpiY");

            int resolutionMinimum;
            int resolutionMaximum;
            int resOrigDpiInc;
            this.GetRange("galretiaScannerProp_propDPI", out resolutionMinimum, out resolutionMaximum, out resOrigDpiInc);

            ResolutionMinX = resolutionMinimum;
            ResolutionMaxX = resolutionMaximum;

            IccFileTemplate = (string)GetValue("galretiaScannerProp_saIccFileTemplate");
            if (IsSupported("galretiaScannerProp_propIccSRGB"))
            {
                IccProfile_sRGB = (string)GetValue("galretiaScannerProp_propIccSRGB");
            }
            if (IsSupported("galretiaScannerProp_propIccDeviceRGB"))
            {
                IccProfile_DeviceRGB = (string)GetValue("galretiaScannerProp_propIccDeviceRGB");
            }
            if (IsSupported("galretiaScannerProp_propIccRaw"))
            {
                IccProfile_Raw = (string)GetValue("galretiaScannerProp_propIccRaw");
            }

			// Get whether it is a demo scanner or not.
            IsDemoScanner = (int)GetValue("galretiaScannerProp_naIsRealScanner") != 1;
            if (IsDemoScanner)
            {
                IsSoftwareScanner = false;
                ScannerFamily = ScannerFamilyType.DemoScanner;
                Supports16BitDataFromFw = false;
                HasAutoSizeSensors = false;
            }
            else
            {
				// If its not a demo scanner...
                IsSoftwareScanner = (0 != (int)GetValue("galretiaScannerProp_naIsSoftwareScanner"));

                int val = (int)GetValue("galretiaScannerProp_naScannerFamily");
                // A family code this build does not know about falls back to DemoScanner. The
                // real/demo flag above still stays false.
                if (System.Enum.IsDefined(typeof(ScannerFamilyType), val))
                {
                    ScannerFamily = (ScannerFamilyType)val;
                }
                else
                {
                    Log.WriteLine(Log.Level.Error, "Retrieved the family value " + val + " from the scanner, but it does not match any values in the SCANNERFAMILY enumeration");
                    ScannerFamily = ScannerFamilyType.DemoScanner;
                }

                int grayMode = (int)GetValue("galretiaScannerProp_naGrayscaleBitModes");
                int colorMode = (int)GetValue("galretiaScannerProp_naColorBitModes");

                if (colorMode != grayMode)
                {
                    Log.WriteLine(Log.Level.Error, string.Format("Bit mode levels differs. Color {0}, Grayscale {1}", colorMode, grayMode));
                }

                // Only the color bit modes decide 16-bit support. A mismatch with the grayscale
                // modes is logged but otherwise ignored.
                Supports16BitDataFromFw = ((colorMode & BitModeLevel8And16Bit) == BitModeLevel8And16Bit);
                HasAutoSizeSensors = IsSupported("galretiaScannerProp_propDetectedMaxPaperWidth");
            }

            BrightnessRange.GetPropertyRange(this, "galretiaScannerProp_propBrightness");
            ContrastRange.GetPropertyRange(this, "galretiaScannerProp_propContrast");
            GammaRange.GetPropertyRange(this, "galretiaScannerProp_propGammaValue");
            WhitePointRange.GetPropertyRange(this, "galretiaScannerProp_propWhitePoint");
            BlackPointRange.GetPropertyRange(this, "galretiaScannerProp_propBlackPoint");
            EnhanceWhiteRange.GetPropertyRange(this, "galretiaScannerProp_propDummyCLCEnhanceWhite");
            EnhanceBlackRange.GetPropertyRange(this, "galretiaScannerProp_propDummyCLCEnhanceBlack");
            UnsharpRadiusRange.GetPropertyRange(this, "galretiaScannerProp_propUnsharpRadius");
            UnsharpIntensityRange.GetPropertyRange(this, "galretiaScannerProp_propUnsharpIntensity");
            UnsharpThresholdRange.GetPropertyRange(this, "galretiaScannerProp_propUnsharpThreshold");
            SmoothenRange.GetPropertyRange(this, "galretiaScannerProp_propBlur");
            SaturationRange.GetPropertyRange(this, "galretiaScannerProp_propSaturation");
            BwThresholdRange.GetPropertyRange(this, "galretiaScannerProp_propThreshold");
            BwAdaptiveLevelRange.GetPropertyRange(this, "galretiaScannerProp_propBWAdaptiveLevel");
            DespeckleRange.GetPropertyRange(this, "galretiaScannerProp_Despeckle");
            HolefillRange.GetPropertyRange(this, "galretiaScannerProp_Holefill");
            BwAdaptiveLevel2012Range.GetPropertyRange(this, "galretiaScannerProp_propBWAdaptiveLevel2012");

            InitializeALE();
            InitializeEHA();
            InitializeVerticalAdjustmentFactor();
            InitializeHorizontalAdjustmentFactor();
            InitializeHighQuality();
            InitializeIsCustomStitchingSupported();
            InitializeStitchOffset();
            InitializeAutoPaperLoadDelay();
            InitializeAutoPaperLoad();
            InitializeFastLoad();
            InitializeSoftLoad();
            InitializeScanSpeedAbs();
            InitializeAlignmentRange();
            InitializeMediaOffsetRanges();
        }

        private void InitializeAlignmentRange()
        {
            if(IsSupported("TE_AlignmentAngle"))
            {
                AlignmentRange.GetPropertyRange(this, "TE_AlignmentAngle");
                // An increment near zero would give the alignment control no usable step, so 0.1
                // is substituted.
                if (AlignmentRange.Inc < 0.0001)
                {
                    AlignmentRange.Inc = 0.1;
                }
            }
            else
            {
                AlignmentRange.Min = 0;
                AlignmentRange.Max = 0;
                AlignmentRange.Inc = 0;
            }
        }

        private void InitializeScanSpeedAbs()
        {
            ScanSpeedLimitAbs.Supported = IsSupported("galretiaScannerProp_propScanSpeedAbs");
            if (!ScanSpeedLimitAbs.Supported) return;

            ScanSpeedLimitAbs.Range = new PropertyRange<double>();

            ScanSpeedLimitAbs.Range.GetPropertyRange(this, "galretiaScannerProp_propScanSpeedAbs");

            ScanSpeedLimitAbs.Value = (double)GetValue("galretiaScannerProp_propScanSpeedAbs");
            ScanSpeedLimitAbs.Default = (double)GetDefault("galretiaScannerProp_propScanSpeedAbs");

            ScanSpeedLimitAbs.UpdateSynchronizedValue();
        }

        private void InitializeHighQuality()
        {
            HQ.Supported = IsSupported("galretiaScannerProp_propHighQuality");
            if (!HQ.Supported) return;

            HQ.Value = (bool)GetValue("galretiaScannerProp_propHighQuality");
            HQ.Default = false;

            HQ.UpdateSynchronizedValue();
        }

        private void InitializeALE()
        {
            // Currently we do not support this on BVFL24 and BVFL24 scanners because the Canon FW assigned the
            // same flashaddress which is already in use by the EHA property.
            ALE.Supported = ((int)GetValue("galretiaScannerProp_naLensCorrection") != 0) && IsSupported("galretiaScannerProp_propALE");
            if (!ALE.Supported) return;

            ALE.Value = (1 == (int)GetValue("galretiaScannerProp_propALE"));
            ALE.Default = false;

            ALE.UpdateSynchronizedValue();
        }

        private void InitializeEHA()
        {
            // Currently we do not support this on BVFL24 and BVFL24 scanners because the Canon FW assigned the
            // same flashaddress which is already in use by the ALE property.
            EHA.Supported = ((int)GetValue("galretiaScannerProp_naLensCorrection") != 0) && IsSupported("galretiaScannerProp_propEHA");
            if (!EHA.Supported) return;

            EHA.Value = (1 == (int)GetValue("galretiaScannerProp_propEHA"));
            EHA.Default = false;

            EHA.UpdateSynchronizedValue();
        }

        private void InitializeIsCustomStitchingSupported()
        {
            // Custom stitching needs at least two cameras. Thin and thick share the same support
            // flag.
            StitchThin.Supported = StitchThick.Supported = ((NumberOfCameras > 1) && ((int)GetValue("galretiaScannerProp_naIsCustomStitchingSupported") == 1));
            if (!StitchThin.Supported) return;

            GetValue("galretiaScannerProp_propStitchThick");
            StitchThick.Value = (1 == (int)GetValue("galretiaScannerProp_propStitchThick"));
            StitchThick.Default = true;

            StitchThick.UpdateSynchronizedValue();

            StitchThin.Value = (1 == (int)GetValue("galretiaScannerProp_propStitchThin"));
            StitchThin.Default = false;

            StitchThin.UpdateSynchronizedValue();
        }

        // Many scanners have multiple stitch offman adjustments.  This function determines how
        // many stitch offsets are supported and initializes the appropriate values.
        private void InitializeStitchOffset()
        {
            StitchCorrections = new List<AdvancedScannerProperty<int>>();
            // A scanner with N cameras has N-1 seams. Zero or one camera yields an empty list, and
            // the range sync below is skipped.
            for (int i = 0; i < NumberOfCameras - 1; i++)
            {
                StitchCorrections.Add(new AdvancedScannerProperty<int>());
            }

            for (int i = 0; i < StitchCorrections.Count; i++)
            {
                string propertyName = GetStitchPropertyName(i);

                StitchCorrections[i].Supported = IsSupported(propertyName);
                if (StitchCorrections[i].Supported)
                {
                    StitchCorrections[i].Range.GetPropertyRange(this, propertyName);

                    StitchCorrections[i].Value = (int)GetValue(propertyName);
                    switch (ScannerFamily)
                    {
                        case ScannerFamilyType.NoSoftwareScanner:
                            // Only this family reads its default from the device; every other
                            // family uses 0.
                            StitchCorrections[i].Default = (int)GetDefault(propertyName);
                            break;
                        default:
                            StitchCorrections[i].Default = 0;
                            break;
                    }

                    StitchCorrections[i].UpdateSynchronizedValue();
                }
            }

            if (StitchCorrections.Count > 0)    //Sync up the vertical stitch ranges for the UI
            {
                // The ranges are narrowed to their intersection: the largest minimum and the
                // smallest maximum. For ranges [-10,20] and [-5,30], every offset becomes [-5,20].
                // An unsupported entry still contributes its default empty range.
                int min = StitchCorrections.Select(p => p.Range.Min).Max();
                int max = StitchCorrections.Select(p => p.Range.Max).Min();

                foreach (AdvancedScannerProperty<int> stitch in this.StitchCorrections)
                {
                    stitch.Range.Min = min;
                    stitch.Range.Max = max;
                }
            }

        }

        // Initializes the vertical adjustment factor properties
        private void InitializeVerticalAdjustmentFactor()
        {
            object value = null;
            if (IsSupported("galretiaScannerProp_propVertAdjFactor"))
            {
                value = GetValue("galretiaScannerProp_propVertAdjFactor");
            }

            VerticalAdjustmentFactor.Supported = (value != null);
            if (!VerticalAdjustmentFactor.Supported) return;

            int min, max, inc;
            this.GetRange("galretiaScannerProp_propVertAdjFactor", out min, out max, out inc);
            // The device range is stored in thousandths and converted to the factor scale the UI
            // edits. For example, a maximum of 1050 becomes 1.05.
            VerticalAdjustmentFactor.Range.Min = min / 1000.0;
            VerticalAdjustmentFactor.Range.Max = max / 1000.0;
            VerticalAdjustmentFactor.Range.Inc = inc / 1000.0;

            VerticalAdjustmentFactor.Value = (int)value / 1000.0;

            switch (ScannerFamily)
            {
                case ScannerFamilyType.XWing24:
                case ScannerFamilyType.XWing44:
                case ScannerFamilyType.NoSoftwareScanner:
                    // These scanners have a sep. vert adjustment ratio than others do
                    // The vert adjustment should be Limiited to +-5% otherwise we will have 
                    // Mechanical issue with cable wearout
                    VerticalAdjustmentFactor.Default = (int)GetDefault("galretiaScannerProp_propVertAdjFactor") / 1000.0;
                    break;
                default:
                    VerticalAdjustmentFactor.Default = 0.0; //no default listed
                    break;
            }
            
            VerticalAdjustmentFactor.UpdateSynchronizedValue();
        }

        // Initializes the horizontal adjustment factor properties
        private void InitializeHorizontalAdjustmentFactor()
        {
            object value = null;
            if (IsSupported("galretiaScannerProp_propHorizAdjFactor"))
            {
                value = GetValue("galretiaScannerProp_propHorizAdjFactor");
            }

            HorizontalAdjustmentFactor.Supported = (value != null);
            if (!HorizontalAdjustmentFactor.Supported) return;

            int min, max, inc;
            this.GetRange("galretiaScannerProp_propHorizAdjFactor", out min, out max, out inc);
            HorizontalAdjustmentFactor.Range.Min = min / 1000.0;
            HorizontalAdjustmentFactor.Range.Max = max / 1000.0;
            HorizontalAdjustmentFactor.Range.Inc = inc / 1000.0;

            HorizontalAdjustmentFactor.Value = (int)value / 1000.0;
            HorizontalAdjustmentFactor.Default = 0.0;   //No default listed for horiz adj

            HorizontalAdjustmentFactor.UpdateSynchronizedValue();
        }

        // Initializes the auto paper load delay properties
        private void InitializeAutoPaperLoadDelay()
        {
            AutoPaperLoadDelay.Supported = IsSupported("galretiaScannerProp_propMediaLoadTimeout");
            if (!AutoPaperLoadDelay.Supported) return;

            int min, max, inc;
            this.GetRange("galretiaScannerProp_propMediaLoadTimeout", out min, out max, out inc);
            AutoPaperLoadDelay.Range.Min = min / 10.0;
            AutoPaperLoadDelay.Range.Max = max / 10.0;
            AutoPaperLoadDelay.Range.Inc = inc / 10.0;

            AutoPaperLoadDelay.Value = (int)GetValue("galretiaScannerProp_propMediaLoadTimeout") / 10.0;
            // This fixed 1.0 stands in for the device default, in the same tenths scale as Value.
            AutoPaperLoadDelay.Default = 1.0; //No listed default for timeout

            AutoPaperLoadDelay.UpdateSynchronizedValue();
        }

        // Initializes the auto paper load properties
        private void InitializeAutoPaperLoad()
        {
            AutoPaperLoad.Supported = IsSupported("galretiaScannerProp_propMediaLoadMode");
            if (!AutoPaperLoad.Supported) return;

            AutoPaperLoad.Value = ((int)GetValue("galretiaScannerProp_propMediaLoadMode") == MediaLoadModeAuto);
            AutoPaperLoad.Default = true;   //no default listed for this

            AutoPaperLoad.UpdateSynchronizedValue();
        }

        // Initializes the fast load properties
        private void InitializeFastLoad()
        {
            FastLoad.Supported = IsSupported("galretiaScannerProp_propFastLoad");
            if (!FastLoad.Supported) return;

            FastLoad.Value = ((int)GetValue("galretiaScannerProp_propFastLoad") == FlagOn);
            FastLoad.Default = false; //no default listed for fastload

            FastLoad.UpdateSynchronizedValue();
        }

        // Initializes the soft load properties
        private void InitializeSoftLoad()
        {
            SoftLoad.Supported = IsSupported("galretiaScannerProp_propSoftLoad");
            if (!SoftLoad.Supported) return;

            SoftLoad.Value = ((int)GetValue("galretiaScannerProp_propSoftLoad") == FlagOn);
            SoftLoad.Default = false; //no default listed for softload

            SoftLoad.UpdateSynchronizedValue();
        }

        // Initializes the media offset properties
        private void InitializeMediaOffsetRanges()
        {
            this.TopMediaOffsetRange.GetPropertyRange(this, "galretiaScannerProp_propMediaOffsetTopNoFlash");
            this.LeftMediaOffsetRange.GetPropertyRange(this, "galretiaScannerProp_propMediaOffsetLeftNoFlash");
            this.BottomMediaOffsetRange.GetPropertyRange(this, "galretiaScannerProp_propMediaOffsetBottomNoFlash");
        }

        // Determines the resolution methods the scanner offers
        private void SetValidResolutionMethods()
        {
            List<string> dpiModes = this.GetEnumeration<string>("galretiaScannerProp_propDPIMode", false);
            validResolutionMethods.Clear();

            if (dpiModes.Contains("DPIModeNormal"))
            {
                validResolutionMethods.Add(ResolutionMethodType.NORMAL);
            }
            // Turbo is withheld from these two families even when the device reports it.
            if (dpiModes.Contains("DPIModeTurbo") && ScannerFamily != ScannerFamilyType.TopWing42 && ScannerFamily != ScannerFamilyType.eFlex)
            {
                validResolutionMethods.Add(ResolutionMethodType.TURBO);
            }
            if (dpiModes.Contains("DPIModeAntialiasing"))
            {
                validResolutionMethods.Add(ResolutionMethodType.ANTIALIASING);
            }
        }

        // Reads the fixed resolutions that lie within the current resolution range
        private void SetFixedResolutions()
        {
            // The first call's result is discarded. The list keeps only values within the current
            // resolution range, with duplicates removed. An empty result makes FixedResolutions
            // query again on every access.
            this.GetEnumeration<short>("galretiaScannerProp_propFixedResolutions", false);
            fixedResolutions = this.GetEnumeration<short>("galretiaScannerProp_propFixedResolutions", false)
                .Select(x => (int)x)
                .Where(x => x >= ResolutionMinX && x <= ResolutionMaxX)
                .Distinct()
                .ToList();
        }

        #region Custom Properties/Methods

        /// <summary>
        /// Tracks one scanner setting against the value last read from or written to the device.
        /// Changed compares Value with that synchronized copy, so UpdateSynchronizedValue must be
        /// called after every successful read or write, or the setting is rewritten on every flush.
        /// </summary>
        public class AdvancedScannerProperty<T> where T : System.IEquatable<T>
        {
            private T synchronizedValue;

            // Indicates if the current property is supported on the currently connected scanner.
            public bool Supported
            {
                get;
                internal set;
            }    // Hiding

            // Represents the default value of this setting.
            public T Default
            {
                get;
                internal set;
            }

            /// Gets a boolean value indicating if the propery value has changed since the instance was created.
            internal bool Changed
            {
                get 
                { 
                    // When Supported is false, Value reads as default(T). The comparison is then
                    // against whatever was last synchronized, which stays default(T) because
                    // unsupported properties are never initialized.
                    return !this.Value.Equals(this.synchronizedValue);
                }
            }

            /// Updates the synchronized value to the current value
            internal void UpdateSynchronizedValue()
            {
                // This copies the backing field, not the Value getter. An unsupported property
                // therefore synchronizes its stored value and ignores the default(T) that Value
                // would report.
                this.synchronizedValue = this.value;
            }

            private T value;

            /// <summary>
            /// Gets or sets the property value.
            /// </summary>
            public T Value
            {
                get
                {
                    if (!this.Supported)
                    {
                        return default(T);
                    }

                    return this.value;
                }
                set
                {
                    // Writes to unsupported settings are silently dropped, so callers can assign
                    // freely without checking Supported first.
                    if (!this.Supported)
                    {
                        return;
                    }
                
                    if (value.Equals(this.value))
                    {
                        return;
                    }

                    //SPECIAL CASE: Check that we havent changed doubles ever so slightly
                    if (typeof(T) == typeof(double) && (Math.Abs((double)(object)this.value - (double)(object)value) < 0.000000001))
                    {
                        return;
                    }
                    
                    this.value = value;
                }
            }

            /// <summary>
            /// Gets or sets the range for the property.
            /// </summary>
            public PropertyRange<T> Range
            {
                get { return range; }
                set { range = value; }
            }
            /// <summary>
            /// Every instance starts with its own empty range, so the range initializers can fill
            /// Min and Max in place without allocating one.
            /// </summary>
            private PropertyRange<T> range = new PropertyRange<T>();
        }
        #endregion
    }
}
