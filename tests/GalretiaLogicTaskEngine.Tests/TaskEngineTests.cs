using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.IO;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Galretia.Logic.TaskEngine.StatusInterface;
using Xunit;

namespace Galretia.Logic.TaskEngine.Tests {
	// One class: the scanner's original is named by a process-wide environment variable.
	public class TaskEngineTests : IDisposable {
		const string Printer = "Galretia File Printer";
		readonly string dir = Path.Combine (Path.GetTempPath (), "TaskEngineTests-" + Guid.NewGuid ().ToString ("N"));
		readonly ManagedTaskEngine engine = new ManagedTaskEngine ();
		readonly List<uint> errors = new List<uint> ();

		public TaskEngineTests () {
			Directory.CreateDirectory (dir);
			// A 2 x 1 inch colour original at 300 dpi (the stand-in's dpi for a file that records none).
			Environment.SetEnvironmentVariable ("GALRETIA_SCANNER_ORIGINAL", MakeImage ("original.bmp", 600, 300, 300, ImageFormat.Bmp));
			engine.Open (TaskType.ScanToFile);
			engine.Error += (code, message) => { lock (errors) errors.Add (code); };
		}

		public void Dispose () {
			engine.Dispose ();
			Directory.Delete (dir, true);
		}

		string MakeImage (string name, int width, int height, float dpi, ImageFormat format) {
			string path = Path.Combine (dir, name);
			using (var bitmap = new Bitmap (width, height, PixelFormat.Format24bppRgb)) {
				bitmap.SetResolution (dpi, dpi);
				using (var g = Graphics.FromImage (bitmap)) {
					g.Clear (Color.Red);
					g.FillRectangle (Brushes.Black, 0, 0, width / 2, height);
				}
				bitmap.Save (path, format);
			}
			return path;
		}

		// xunit's context waits for every AsyncOperation, and the one of a synchronous DoTask is never
		// completed (it posts nothing), so DoTask runs outside that context.
		void DoTask (TaskType task) {
			var context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext (null);
			try {
				engine.DoTask (task);
			} finally {
				SynchronizationContext.SetSynchronizationContext (context);
			}
		}

		static Func<TaskCompleteEventArgs> Completion (ManagedTaskEngine e) {
			var done = new TaskCompletionSource<TaskCompleteEventArgs> ();
			e.TaskComplete += (s, a) => done.TrySetResult (a);
			return () => { Assert.True (done.Task.Wait (20000)); return done.Task.Result; };
		}

		FileWriterPropertyInterface Writer (string depth, string format, string file) {
			var writer = new FileWriterPropertyInterface (engine);
			Assert.True (writer.SetValue ("IMG_IO_W_ColorDepth", depth, false));
			Assert.True (writer.SetValue ("IMG_IO_W_Format", format, false));
			Assert.True (writer.SetValue ("IMG_IO_W_FileName", Path.Combine (dir, file)));
			return writer;
		}

		PrinterPropertyInterface Printers () {
			var paths = PathGroup.Create (Path.Combine (dir, "user"), Path.Combine (dir, "admin"), Path.Combine (dir, "predefined"));
			return new PrinterPropertyInterface (engine, paths, "", "");
		}

		static void AssertImage (string path, int width, int height, PixelFormat format) {
			using (var image = Image.FromFile (path)) {
				Assert.Equal (new Size (width, height), image.Size);
				Assert.Equal (format, image.PixelFormat);
			}
		}

		[Fact]
		public void OpenAsyncInitializesTheEngineAndReportsInitialized () {
			using (var e = new ManagedTaskEngine ()) {
				var done = Completion (e);
				e.OpenAsync (TaskType.ScanToDataManager);
				var args = done ();
				Assert.Equal (TaskType.Initialized, args.Task);
				Assert.Null (args.Error);
				Assert.True (e.IsOpen);
				Assert.Equal ("SingWing 36", e.Properties.GetValue ("galretiaScannerProp_propScanner"));
			}
		}

		[Fact]
		public void ScanToFileWritesThePageAtTheResolutionAndDepthSet () {
			var scanner = new ScannerPropertyInterface (engine);
			Assert.True (scanner.SetValue ("galretiaScannerProp_propScanMode", ScanModeType.BWTHRESHOLD.ToModeString (), true));
			Assert.True (scanner.SetValue ("galretiaScannerProp_propDPI", 50, true));
			Writer ("B/W", "PNG", "scan.png");
			DoTask (TaskType.ScanToFile);
			Assert.Empty (errors);
			AssertImage (Path.Combine (dir, "scan.png"), 100, 50, PixelFormat.Format1bppIndexed);
			Assert.Equal (1, scanner.ScanCount);
		}

		[Fact]
		public void FileToFileWritesTheInputInTheModeAndDepthSet () {
			var reader = new FileReaderPropertyInterface (engine);
			reader.CurrentFile = MakeImage ("in.png", 120, 80, 150, ImageFormat.Png);
			reader.CurrentScanMode = ScanModeType.GRAYTONE;
			Writer ("Gray", "BMP", "out.bmp");
			DoTask (TaskType.FileToFile);
			Assert.Empty (errors);
			AssertImage (Path.Combine (dir, "out.bmp"), 120, 80, PixelFormat.Format8bppIndexed);
		}

		[Fact]
		public void DoTaskAsyncRaisesTaskCompleteWithThePageInTheDataManager () {
			var done = Completion (engine);
			engine.DoTaskAsync (TaskType.ScanToDataManager);
			var args = done ();
			Assert.Equal (TaskType.ScanToDataManager, args.Task);
			Assert.Null (args.Error);
			Assert.False (args.Cancelled);
			// 2 x 1 inch at the default 300 dpi, as 002 reads it.
			Assert.Equal (600, engine.Properties.GetValue ("TE_DataManagerImageWidth"));
			Assert.Equal (300, engine.Properties.GetValue ("TE_DataManagerImageLength"));
		}

		[Fact]
		public void TaskCancelAsyncEndsARunningScanWithOneCancelledCompletion () {
			var scanner = new ScannerPropertyInterface (engine);
			Assert.True (scanner.SetValue ("galretiaScannerProp_propScanSpeedAbs", 0.5, false));
			Writer ("Color", "PNG", "cancelled.png");
			int completions = 0;
			engine.TaskComplete += (s, a) => Interlocked.Increment (ref completions);
			var done = Completion (engine);
			engine.DoTaskAsync (TaskType.ScanToFile);
			Assert.True (SpinWait.SpinUntil (() => scanner.IsScanning, 10000));
			// A task type runs once at a time.
			Assert.Throws<ArgumentException> (() => engine.DoTaskAsync (TaskType.ScanToFile));
			engine.TaskCancelAsync ();
			var args = done ();
			Assert.True (args.Cancelled);
			Assert.Null (args.Error);
			Assert.True (engine.TaskCanceled);
			Thread.Sleep (300);
			Assert.Equal (1, completions);
			Assert.False (File.Exists (Path.Combine (dir, "cancelled.png")));
		}

		[Fact]
		public void AnEngineFailureReachesTheErrorEventWithItsCode () {
			Environment.SetEnvironmentVariable ("GALRETIA_SCANNER_ORIGINAL", Path.Combine (dir, "missing.png"));
			var done = Completion (engine);
			engine.DoTaskAsync (TaskType.ScanToDataManager);
			var args = done ();
			// HRESULT_FROM_WIN32(ERROR_NOT_READY): no original in the scanner.
			Assert.Equal (new[] { 0x80070015u }, errors);
			Assert.Equal (0x80070015u, engine.LastErrorCode);
			Assert.Equal (unchecked ((int) 0x80070015), Assert.IsType<COMException> (args.Error).ErrorCode);
			Assert.True (engine.TaskCanceled);
		}

		[Fact]
		public void ScannerSpecsAreReadThroughScannerPropertyInterface () {
			GalretiaUnits.CurrentUnits = unitType.Inch;
			var scanner = new ScannerPropertyInterface (engine);
			Assert.Equal ("SingWing 36", scanner.ScannerName);
			Assert.Equal (ScannerFamilyType.SingWing, scanner.ScannerFamily);
			Assert.False (scanner.IsDemoScanner);
			Assert.True (scanner.CanBatchScan);
			Assert.Equal (SoftwareOptionType.Default, scanner.SoftwareOption);
			Assert.Equal (ConnectionType.Usb, scanner.Connection);
			Assert.Equal (36.0, scanner.MaxWidth, 6);
			Assert.Equal (7, scanner.FirmwareRevision);
			Assert.Equal (new[] { ScanModeType.BWTHRESHOLD, ScanModeType.GRAYTONE, ScanModeType.COLOR24BIT }, scanner.ScanModes.ToArray ());
			Assert.Equal (new[] { ResolutionMethodType.NORMAL, ResolutionMethodType.TURBO }, scanner.ValidResolutionMethods.ToArray ());
			Assert.Equal (1200, scanner.FixedResolutions.Max ());
			Assert.Equal (OriginalStatusType.Ready_Loaded, scanner.OriginalStatus);
			// Turbo halves the colour range; the scan mode is put back afterwards.
			scanner.CurrentScanMode = ScanModeType.COLOR24BIT;
			scanner.ResetResolutionSpecs (ResolutionMethodType.TURBO);
			Assert.Equal (600, scanner.ResolutionMaxX);
			Assert.Empty (errors);
		}

		[Fact]
		public void ValuesAreCorrectedToTheRangeOrSetBeforeTheyAreSet () {
			var scanner = new ScannerPropertyInterface (engine);
			// An interval value out of range takes the default; CheckAndSetProperty clamps instead.
			Assert.True (scanner.SetValue ("galretiaScannerProp_propDPI", 5000, true));
			Assert.Equal (300, scanner.GetValue ("galretiaScannerProp_propDPI"));
			Assert.True (scanner.CheckAndSetProperty ("galretiaScannerProp_propDPI", 5000));
			Assert.Equal (1200, scanner.GetValue ("galretiaScannerProp_propDPI"));
			// A set value not offered takes the first setting.
			Assert.True (scanner.SetValue ("galretiaScannerProp_propScanMode", "ModeRGB8bitIndexed", true));
			Assert.Equal ("ModeBWThreshold", scanner.GetValue ("galretiaScannerProp_propScanMode"));
			Assert.Empty (errors);
		}

		[Fact]
		public void InputFileInfoIsReadThroughFileReaderPropertyInterface () {
			var reader = new FileReaderPropertyInterface (engine);
			reader.CurrentFile = MakeImage ("in.bmp", 300, 150, 300, ImageFormat.Bmp);
			Assert.True (reader.CanColor);
			Assert.Equal ("BMP", reader.FileFormat);
			Assert.Equal (300, reader.Resolution);
			Assert.Equal (300, reader.WidthInPixels);
			Assert.Equal (150, reader.LengthInPixels);
			Assert.Equal (45000, reader.Pixels);
			Assert.Equal (1, reader.PageCount);
			Assert.Equal (ScanModeType.COLOR24BIT, reader.NativeScanMode);
			Assert.Throws<FileNotFoundException> (() => reader.CurrentFile = Path.Combine (dir, "missing.bmp"));
			Assert.Empty (errors);
		}

		[Fact]
		public void OutputFormatsFollowTheColourDepth () {
			var writer = Writer ("B/W", "PNG", "unused.png");
			Assert.Equal (new[] { "BMP", "PNG" }, writer.Formats);
			Assert.True (writer.SetValue ("IMG_IO_W_ColorDepth", "Color", false));
			Assert.Equal (new[] { "BMP", "JPG", "PNG", "TIFF" }, writer.Formats);
			// The multipage prefix is not sent to the engine.
			Assert.True (writer.SetValue ("IMG_IO_W_Format", "MULTIPAGE_JPG", false));
			writer.UpdateLastFormat ();
			Assert.Equal ("JPG", writer.LastFormat[ScanModeType.COLOR24BIT]);
			Assert.Equal ("CALS", writer.LastFormat[ScanModeType.BWTHRESHOLD]);
			Assert.Empty (errors);
		}

		[Fact]
		public void APrinterPresetIsSavedAndLoaded () {
			var printers = Printers ();
			Assert.Equal (new[] { Printer }, printers.PrinterPresets);
			printers.LoadPreset (Printer, false);
			string folder = Path.Combine (dir, "prints");
			Assert.True (printers.SetValue ("IMG_IO_P_OutputFolder", folder, false));
			printers.SavePreset ("Plotter", "");
			Assert.True (printers.SetValue (PrinterPropertyInterface.tagPrinter, "", true));
			Assert.True (printers.SetValue ("IMG_IO_P_OutputFolder", dir, false));

			Assert.Equal (new[] { Printer, "Plotter" }, printers.PrinterPresets);
			printers.LoadPreset ("Plotter", false);
			Assert.Equal (Printer, printers.GetValue (PrinterPropertyInterface.tagPrinter));
			Assert.Equal (folder, printers.GetValue ("IMG_IO_P_OutputFolder"));
			// A printer whose name starts a preset's name is still selected by its own name.
			printers.SavePreset (Printer + " Roll", "");
			Assert.True (printers.SetValue (PrinterPropertyInterface.tagPrinter, "", true));
			printers.LoadPreset (Printer, false);
			Assert.Equal (Printer, printers.GetValue (PrinterPropertyInterface.tagPrinter));
			Assert.Empty (errors);
		}

		[Fact]
		public void PrinterStatusIsDecodedFromTheStatusBits () {
			var printers = Printers ();
			var status = new PrinterStatusInterface (printers);
			// No printer chosen: PRINTER_STATUS_NOT_AVAILABLE, which also leaves toner and media unknown.
			status.Update ();
			Assert.Equal (StatusBase.Severity.Error, status.MostSevereStatus.SeverityLevel);
			Assert.Same (status.MostSeverePrinterStatus, status.MostSevereStatus);
			Assert.Equal ("Unknown external state", status.MostSevereTonerStatus.Description);
			Assert.Equal ("Unknown external state", status.MostSevereMediaStatus.Description);

			printers.LoadPreset (Printer, false);
			status.Update ();
			Assert.Equal (StatusBase.Severity.Info, status.MostSevereStatus.SeverityLevel);
			Assert.Equal ("Ready", status.MostSevereStatus.Description);
		}

		[Fact]
		public void APrintJobIsListedAndCancelledThroughPrintQueue () {
			var printers = Printers ();
			printers.LoadPreset (Printer, false);
			string folder = Path.Combine (dir, "prints");
			Assert.True (printers.SetValue ("IMG_IO_P_OutputFolder", folder, false));
			new FileReaderPropertyInterface (engine).CurrentFile = MakeImage ("in.png", 40, 20, 100, ImageFormat.Png);
			DoTask (TaskType.FileToPrinter);
			Assert.Empty (errors);

			var job = printers.QueueWrapper.Queue.Single ();
			Assert.Equal ("Galretia", job.DocumentName);
			Assert.Single (Directory.GetFiles (folder));
			printers.QueueWrapper.Cancel (job.JobId);
			Assert.Empty (printers.QueueWrapper.Queue);
			Assert.Empty (Directory.GetFiles (folder));
		}
	}
}
