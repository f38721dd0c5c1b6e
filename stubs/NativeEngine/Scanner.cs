// Stand-in for the native engine's COM interop (CTXTASKENGINECOMPLib): the scanner behind the
// native engine. One simulated device, a SingWing 36 (36 inch CCD wide format, 600 dpi optical,
// USB, Default software option). Its "paper" is the image file that the environment variable
// GALRETIA_SCANNER_ORIGINAL names; a scan reads it at the scan mode and resolution set.
namespace CTXTASKENGINECOMPLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;

    using CTXIMAGEIOCOMPLib;
    using CTXPROPERTYINTERFACESCOMPLib;

    public partial class GalretiaTaskEngine
    {
        /// <summary>Environment variable naming the image file in the scanner.</summary>
        public const string OriginalVariable = "GALRETIA_SCANNER_ORIGINAL";

        private const string Scanner = "galretiaScannerProp_";
        private const string Model = "SingWing 36";
        private const int PhysicalDpi = 600;

        private static readonly object[] Modes = { "ModeBWThreshold", "ModeGraytone", "ModeRGB24bit" };
        private static readonly object[] ModeNames = { "Black & White", "Grayscale", "Color" };

        // Image adjustments: scanner name, file mode (FM_) name, default, min, max, increment. Their
        // ranges are the device's; only the thresholds are applied to the page.
        private static readonly object[][] Adjustments =
        {
            new object[] { "propBrightness", "propBrightness", 0, -100, 100, 1 },
            new object[] { "propContrast", "propContrast", 0, -100, 100, 1 },
            new object[] { "propGammaValue", "propGammaValue", 2.2, 0.1, 5.0, 0.1 },
            new object[] { "propWhitePoint", "propWhitePoint", 255, 0, 255, 1 },
            new object[] { "propBlackPoint", "propBlackPoint", 0, 0, 255, 1 },
            new object[] { "propDummyCLCEnhanceWhite", "propDummyCLCEnhanceWhite", 0, 0, 255, 1 },
            new object[] { "propDummyCLCEnhanceBlack", "propDummyCLCEnhanceBlack", 0, 0, 255, 1 },
            new object[] { "propUnsharpRadius", "propUnsharpRadius", 1.0, 0.0, 10.0, 0.1 },
            new object[] { "propUnsharpIntensity", "propUnsharpIntensity", 0, 0, 100, 1 },
            new object[] { "propUnsharpThreshold", "propUnsharpThreshold", 0, 0, 255, 1 },
            new object[] { "propBlur", "propBlur", 0, 0, 10, 1 },
            new object[] { "propSaturation", "propSaturation", 0, -100, 100, 1 },
            new object[] { "propThreshold", "propThreshold", 128, 0, 255, 1 },
            new object[] { "propBWAdaptiveLevel", "propAdaptiveLevel", 0, 0, 100, 1 },
            new object[] { "propBWAdaptiveLevel2012", "propAdaptiveLevel2012", 0, 0, 100, 1 },
            new object[] { "Despeckle", "propDespeckle", 0, 0, 10, 1 },
            new object[] { "Holefill", "propHolefill", 0, 0, 10, 1 },
        };

        private Property dpi;
        private volatile bool scanning;

        private void AddScanner()
        {
            var specs = new Dictionary<string, object>
            {
                { "naIsRealScanner", 1 }, { "naIsSoftwareScanner", 0 }, { "naScannerFamily", 7 /* SingWing */ },
                { "naType", 0 /* wide format CCD */ }, { "naHardwareConnectionType", 1 /* USB */ },
                { "naSoftwareOption", 0 /* Default */ }, { "propSoftwareOptionText", "" },
                { "naGeneration", 2 }, { "naNumberOfCameras", 1 }, { "naLensCorrection", 0 },
                { "naMaxScanWidth", 36 * 96 }, { "naMaxScanLength", 15000 * 96 * 10 / 254 }, // 1/96 inch (004's (unitType)3): 36 in by 15 m
                { "naPhysicalDpiX", PhysicalDpi }, { "naPhysicalDpiY", PhysicalDpi },
                { "naColorSupport", 1 }, { "naGrayscaleBitModes", 1 }, { "naColorBitModes", 1 },
                { "naIsFastBatchModeSupported", 0 }, { "naIsCentered", 1 },
                { "propSupportsMultipleColorSpaces", false }, { "propSupportsOffsetLoad", false },
                { "saFirmwareRevision", "7" }, { "saFirmwareRelease", "2014-06-02" }, { "saIccFileTemplate", "" },
                { "propScannerMode", 4 /* Ready */ },
            };
            foreach (var spec in specs)
                store.Add(Scanner + spec.Key, spec.Value, false);

            // A second SingWing 36 on the engine (same simulated device), so the front end can switch scanners.
            store.Add(Scanner + "propScanner", Model).Choices(new object[] { Model, Model + " #2" }, null);
            store.Add(Scanner + "propScannerHandle", 1, false).Choices(new object[] { 1, 2 }, null);
            store.Add(Scanner + "propScanMode", "ModeRGB24bit").Choices(Modes, ModeNames).Changed = x => UpdateDpiRange();
            store.Add(Scanner + "propDPIMode", "DPIModeNormal").Choices(new object[] { "DPIModeNormal", "DPIModeTurbo" }, new object[] { "Normal", "Turbo" }).Changed = x => UpdateDpiRange();
            dpi = store.Add(Scanner + "propDPI", 300);
            UpdateDpiRange();
            var fixedResolutions = new short[] { 75, 100, 150, 200, 300, 400, 600, 1200, 2400 };
            store.Add(Scanner + "propFixedResolutions", fixedResolutions[0], false).Choices(fixedResolutions.Cast<object>().ToArray(), null);
            foreach (var row in Adjustments)
                store.Add(Scanner + row[0], row[2]).Range(row[3], row[4], row[5]);
            // Media offsets in 1/96 inch, up to 2 inches either way.
            foreach (var edge in new[] { "Top", "Left", "Bottom" })
                store.Add(Scanner + "propMediaOffset" + edge + "NoFlash", 0).Range(-192, 192, 1);
            // Transport speed in inches a second.
            store.Add(Scanner + "propScanSpeedAbs", 20.0).Range(0.5, 20.0, 0.5);
            store.Add(Scanner + "propScanCount", 0, false);
            // Edges of the paper a scan found, in pixels of the scan; -1 for an edge not found.
            foreach (var edge in new[] { "Left", "Right", "Top", "Bottom" })
                store.Add(Scanner + "propAutoSizeFound" + edge, -1);
            store.Add(Scanner + "propOriginalStatus", 0, false).Get =
                () => scanning ? 0x24 /* Busy_ScanningOriginal */ : File.Exists(OriginalPath ?? "") ? 0x30 /* Ready_Loaded */ : 0 /* NoMedia */;
        }

        private static string OriginalPath
        {
            get { return Environment.GetEnvironmentVariable(OriginalVariable); }
        }

        /// <summary>Optical resolution doubled by interpolation, halved in turbo, doubled again for B/W.</summary>
        private void UpdateDpiRange()
        {
            int max = PhysicalDpi * ((string)store[Scanner + "propDPIMode"] == "DPIModeTurbo" ? 1 : 2)
                * ((string)store[Scanner + "propScanMode"] == "ModeBWThreshold" ? 2 : 1);
            dpi.Range(50, max, 1);
            dpi.Value = Math.Max(50, Math.Min((int)dpi.Value, max));
        }

        private void CheckOriginal()
        {
            if (!File.Exists(OriginalPath ?? ""))
                throw HResult.Fail(HResult.NotReady, "No original in the scanner: " + OriginalVariable + " names no image file");
        }

        private Bitmap Scan()
        {
            CheckOriginal();
            int resolution = (int)store[Scanner + "propDPI"];
            string mode = (string)store[Scanner + "propScanMode"];
            double lengthInches;
            using (var paper = Imaging.Load(OriginalPath))
            using (var rgb = new Bitmap(
                Math.Max(1, (int)Math.Round(paper.Width * resolution / Imaging.DpiX(paper))),
                Math.Max(1, (int)Math.Round(paper.Height * resolution / Imaging.DpiY(paper))),
                PixelFormat.Format24bppRgb))
            {
                lengthInches = paper.Height / Imaging.DpiY(paper);
                rgb.SetResolution(resolution, resolution);
                using (var graphics = Graphics.FromImage(rgb))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(paper, new Rectangle(0, 0, rgb.Width, rgb.Height));
                }

                // The original passes the camera at the transport speed.
                scanning = true;
                try
                {
                    Wait(TimeSpan.FromSeconds(lengthInches / (double)store[Scanner + "propScanSpeedAbs"]));
                }
                finally
                {
                    scanning = false;
                }

                var page = Imaging.Convert(rgb, Imaging.DepthOfMode(mode), (int)store[Scanner + "propThreshold"]);
                store.Put(Scanner + "propScanCount", (int)store[Scanner + "propScanCount"] + 1);
                // The whole original is the paper found.
                store.Put(Scanner + "propAutoSizeFoundLeft", 0);
                store.Put(Scanner + "propAutoSizeFoundRight", page.Width);
                store.Put(Scanner + "propAutoSizeFoundTop", 0);
                store.Put(Scanner + "propAutoSizeFoundBottom", page.Height);
                return page;
            }
        }
    }
}
