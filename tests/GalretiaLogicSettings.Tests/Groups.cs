using System;
using System.IO;
using System.Linq;
using Galretia.Logic.Features;
using Galretia.Logic.Features.PaperSeries;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Primitives.IO;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Settings.Preset;
using Galretia.Logic.Settings.SizePolicy;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Xunit;

namespace Galretia.Logic.Settings.Tests {
	// Tests share HistoryActionManager.Instance (a static singleton): they run one at a time.
	[CollectionDefinition ("History", DisableParallelization = true)]
	public class HistoryCollection { }

	/// <summary>
	/// The settings groups on the stand-in engine, built in the order their constructors ask:
	/// PaperSeries -> Preferences -> Scanner -> Destination -> Original -> SizePolicy -> Presets -> OneTouch.
	/// </summary>
	public sealed class Groups : IDisposable {
		public readonly string Dir = Path.Combine (Path.GetTempPath (), "SettingsTests-" + Guid.NewGuid ().ToString ("N"));
		public readonly ManagedTaskEngine Engine = new ManagedTaskEngine ();
		public readonly ScannerPropertyInterface ScannerInterface;
		public readonly FileReaderPropertyInterface FileReaderInterface;
		public readonly DetectionResults Detection;
		public readonly PaperSeries PaperSeries;
		public readonly PathGroup PresetPaths;
		public readonly SettingsPreferences Preferences;
		public readonly SettingsScanner Scanner;
		public readonly SettingsDestination Destination;
		public readonly SettingsOriginal Original;
		public readonly InputOutputSizePolicy SizePolicy;
		public readonly SettingsCustom Custom = new SettingsCustom ();
		public readonly SettingsCustomOriginal CustomOriginal = new SettingsCustomOriginal ();
		public readonly SettingsAccounting Accounting = new SettingsAccounting ();
		public readonly GalretiaPresets Presets;
		public readonly SettingsOneTouch OneTouch;
		public readonly SettingsFileAdjust FileAdjust;

		public string SettingsPath { get { return Path.Combine (Dir, "settings"); } }

		/// <param name="fileMode">false: scan presets and one-touch; true: file presets on the file groups.</param>
		public Groups (bool fileMode = false) {
			var manager = HistoryActionManager.Instance;
			manager.HistoryActions.Clear ();
			manager.HistoryEnabled = manager.AddNextToHistory = true;
			GalretiaUnits.CurrentUnits = unitType.Millimeter;

			Directory.CreateDirectory (SettingsPath);
			Engine.Open (fileMode ? TaskType.FileToFile : TaskType.ScanToFile);
			ScannerInterface = new ScannerPropertyInterface (Engine);
			FileReaderInterface = new FileReaderPropertyInterface (Engine);
			Detection = new DetectionResults (Engine.Properties);
			PaperSeries = new PaperSeries (PathGroup.Create (Sub ("paper/user"), Sub ("paper/admin"),
				Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "PaperFormats")));
			PresetPaths = PathGroup.Create (Sub ("presets/user"), Sub ("presets/admin"), Sub ("presets/predefined"));
			Sub ("presets/predefined/CCD-2012"); // the scan presets' sub-folder for the stand-in's colour CCD scanner
			var printers = new PrinterPropertyInterface (Engine, PathGroup.Create (Sub ("printers/user"), Sub ("printers/admin"), Sub ("printers/predefined")), "", "");

			Preferences = new SettingsPreferences (ScannerInterface, PaperSeries);
			Scanner = new SettingsScanner (ScannerInterface, Detection, SettingsPath);
			if (fileMode)
				FileAdjust = new SettingsFileAdjust (FileReaderInterface, Detection);
			Destination = new SettingsDestination (new FileWriterPropertyInterface (Engine), printers, ScannerInterface, Scanner,
				Engine.Properties, fileMode ? "FILE-DESTINATION" : "DESTINATION", !fileMode);
			Original = new SettingsOriginal (fileMode ? "FILE-ORIGINAL" : "ORIGINAL", new SettingsOriginal.SettingsOriginalSetup {
				Mode = fileMode ? SettingsOriginal.ModeType.File : SettingsOriginal.ModeType.Scan,
				PreferenceSettings = Preferences, ScannerInterface = ScannerInterface, FileReaderInterface = FileReaderInterface });
			SizePolicy = new TIInputOutputSizePolicy (new InputOutputSizePolicy.SizePolicySetup {
				FileMode = fileMode, FileReaderInterface = FileReaderInterface, ScannerInterface = ScannerInterface,
				OriginalSettings = Original, DestinationSettings = Destination, PaperSeries = PaperSeries,
				PreferenceSettings = Preferences, DetectionResults = Detection,
				Units = fileMode ? GalretiaUnits.File : GalretiaUnits.Scan });
			var setup = new GalretiaPresets.PresetSetup {
				FileMode = fileMode, PresetPathsRoot = PresetPaths,
				PresetSetting = fileMode ? Preferences.m_FileModePreset : Preferences.m_ScanCopyModePreset,
				ScannerSettings = Scanner, OriginalSettings = Original, FileAdjustmentSettings = FileAdjust,
				DestinationSettings = Destination, PreferenceSettings = Preferences, AccountingSettings = Accounting,
				CustomSettings = Custom, CustomOriginalSettings = CustomOriginal, ScannerInterface = ScannerInterface, SizePolicy = SizePolicy };
			if (fileMode)
				Presets = new GalretiaFilePresets (setup);
			else {
				Presets = new GalretiaScanPresets (setup);
				OneTouch = new SettingsOneTouch ((GalretiaScanPresets)Presets);
			}
		}

		/// <summary>Input width and length, output scale and width, rounded.</summary>
		public double[] Sizes {
			get { return new[] { Original.Width.Value, Original.Length.Value, Destination.OutputScale.Value, Destination.OutputWidth.Value }.Select (v => Math.Round (v, 6)).ToArray (); }
		}

		string Sub (string path) {
			return Directory.CreateDirectory (Path.Combine (Dir, path)).FullName;
		}

		public void Dispose () {
			Engine.Dispose ();
			Directory.Delete (Dir, true);
		}
	}
}
