using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using AMS.Profile;
using Galretia.Errors;
using Galretia.Logic.Features;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Settings.Preset;
using Xunit;

namespace Galretia.Logic.Settings.Tests {
	[Collection ("History")]
	public class SettingsTests : IDisposable {
		readonly Groups g = new Groups ();
		static HistoryActionManager History { get { return HistoryActionManager.Instance; } }

		public void Dispose () { g.Dispose (); }

		SettingsOriginal NewOriginal () {
			return new SettingsOriginal ("ORIGINAL", new SettingsOriginal.SettingsOriginalSetup {
				Mode = SettingsOriginal.ModeType.Scan, PreferenceSettings = g.Preferences, ScannerInterface = g.ScannerInterface });
		}

		[Fact]
		public void ResetRestoresDefaultsAndAProfileCarriesAGroupToAFreshOne () {
			var original = g.Original;
			original.OverSize.Value = 5;
			original.Width.ValueInternal = 300;
			original.Reset ();
			Assert.Equal (0, original.OverSize.Value);
			Assert.Equal (g.ScannerInterface.MaxWidth, original.Width.Value, 6);

			original.OverSize.Value = 5;
			original.Width.ValueInternal = 300;
			original.Length.ValueInternal = 420;
			original.YOffset.ValueInternal = 40; // in ParamsNotToSaveAndLoad for a scan original
			string file = Path.Combine (g.Dir, "profile.xml");
			var profile = new Xml (file);
			original.SaveSettings (profile);

			var fresh = NewOriginal ();
			fresh.LoadSettings (new Xml (file), true);
			Assert.Equal (5, fresh.OverSize.Value);
			Assert.Equal (300, fresh.Width.Value, 6);
			Assert.Equal (420, fresh.Length.Value, 6);
			Assert.Equal (0, fresh.YOffset.Value);
			Assert.Contains ("ORIGINAL_WIDTH", profile.GetEntryNames ("ORIGINAL"));
			Assert.DoesNotContain ("ORIGINAL_YOFFSET", profile.GetEntryNames ("ORIGINAL"));
		}

		[Fact]
		public void ScannerSettingsFileKeepsTheSettingsAndColourMapOfTheScanner () {
			var scanner = g.Scanner;
			var map = new IndexedColorMap ();
			map.Add (Color.Red);
			map.Add (Color.Blue);
			scanner.BwThreshold.Value = 100;
			scanner.BalanceR.Value = 30;
			scanner.FillColor.Value = Color.Red.ToArgb ();
			scanner.IndexedColorMap.Value = map;
			scanner.SettingsCurrentScannerSave ();
			string file = Path.Combine (g.SettingsPath, "SingWing 36.xml");
			Assert.True (File.Exists (file));
			Assert.True (File.Exists (file + ".ScanIndexColors.xml"));

			scanner.Reset ();
			Assert.Equal (0, scanner.BalanceR.Value);
			Assert.True (scanner.SettingsCurrentScannerLoad (true));
			Assert.Equal (100, scanner.BwThreshold.Value);
			Assert.Equal (30, scanner.BalanceR.Value);
			Assert.Equal (Color.Red.ToArgb (), scanner.FillColor.Value);
			Assert.True (map.Equals (scanner.IndexedColorMap.Value));
		}

		[Fact]
		public void ChangingTheScannerSwitchesItsSettingsFileAndOneUndoBringsTheOldOneBack () {
			var scanner = g.Scanner;
			scanner.BwThreshold.Value = 100;
			scanner.ChangeScanner ("SingWing 36 #2");
			Assert.Equal ("SingWing 36 #2", scanner.Scanner.Value);
			Assert.Equal ("SingWing 36 #2", g.ScannerInterface.GetValue ("galretiaScannerProp_propScanner"));
			Assert.Equal (2, scanner.CurrentScannerHandle);
			Assert.True (File.Exists (Path.Combine (g.SettingsPath, "SingWing 36.xml")));
			Assert.Equal (150, scanner.BwThreshold.Value); // no settings file yet: the defaults

			Assert.True (History.Undo ());
			Assert.Equal ("SingWing 36", scanner.Scanner.Value);
			Assert.Equal ("SingWing 36", g.ScannerInterface.GetValue ("galretiaScannerProp_propScanner"));
			Assert.Equal (100, scanner.BwThreshold.Value);
		}

		[Fact]
		public void AnUnreadableScannerSettingsFileIsReportedDroppedAndGivesTheDefaults () {
			string file = Path.Combine (g.SettingsPath, "SingWing 36 #2.xml");
			File.WriteAllText (file, "<profile><section");
			var errors = new List<uint> ();
			g.Scanner.OnError += (message, code) => errors.Add (code);
			g.Scanner.BwThreshold.Value = 100;
			g.Scanner.ChangeScanner ("SingWing 36 #2");
			var expected = GalretiaLogicErrors.CreateGalretiaResult (GalretiaLogicErrors.GalretiaLogicErrorValue.CouldNotReadSettingsFile).Code;
			Assert.Equal (new[] { expected }, errors);
			Assert.Equal (150, g.Scanner.BwThreshold.Value);
			Assert.False (File.Exists (file));
		}

		[Fact]
		public void ASettingChangeAndAGroupedChangeAreUndoneAndRedoneAsOneStepEach () {
			var scanner = g.Scanner;
			scanner.BwThreshold.Value = 100;
			scanner.SetBalance (10, 20, 30);

			Assert.True (History.Undo ());
			Assert.Equal (new[] { 0, 0, 0 }, new[] { scanner.BalanceR.Value, scanner.BalanceG.Value, scanner.BalanceB.Value });
			Assert.Equal (100, scanner.BwThreshold.Value);
			Assert.True (History.Undo ());
			Assert.Equal (150, scanner.BwThreshold.Value);

			Assert.True (History.Redo ());
			Assert.Equal (100, scanner.BwThreshold.Value);
			Assert.Equal (0, scanner.BalanceR.Value);
			Assert.True (History.Redo ());
			Assert.Equal (new[] { 10, 20, 30 }, new[] { scanner.BalanceR.Value, scanner.BalanceG.Value, scanner.BalanceB.Value });
		}

		[Fact]
		public void AUserScanPresetIsListedAppliedAsOneStepTrackedAndDeleted () {
			var scanner = g.Scanner;
			var presets = g.Presets;
			scanner.BwThreshold.Value = 100;
			scanner.BalanceR.Value = 40; // not in the chosen groups
			g.SizePolicy.ChangeInputSize (0, 0, 210, 297);
			g.SizePolicy.ChangeOutputScaleOnly (50);
			Assert.True (presets.CreatePreset ("Bright", new PresetGroups { LevelsAndThresholding = true, InputSize = true, Resize = true }));
			Assert.Contains ("Bright", presets.PresetsAll);

			scanner.Reset ();
			g.SizePolicy.ChangeInputSize (0, 0, 400, 500);
			g.SizePolicy.ChangeOutputScaleOnly (100);
			presets.CurrentPresetClear ();
			presets.CurrentPreset = "Bright";
			Assert.Equal ("Bright", presets.CurrentPreset);
			Assert.Equal (100, scanner.BwThreshold.Value);
			Assert.Equal (0, scanner.BalanceR.Value);
			Assert.Equal (new[] { 210d, 297, 50, 105 }, g.Sizes);
			Assert.False (presets.IsChangedFromCurrentPreset);

			Assert.True (History.Undo ());
			Assert.Null (presets.CurrentPreset);
			Assert.Equal (150, scanner.BwThreshold.Value);
			Assert.Equal (new[] { 400d, 500, 100, 400 }, g.Sizes);
			Assert.True (History.Redo ());

			// What a user interface does on a change: compare with the preset's value and mark the id.
			scanner.BwThreshold.Value = 120;
			object presetValue = presets.GetPresetValueFromId (PARAMETER_ID.SCAN_THRESHOLD);
			presets.SetPresetIdChangeState (PARAMETER_ID.SCAN_THRESHOLD, scanner.IsThisAChangedValueYouKnow (PARAMETER_ID.SCAN_THRESHOLD, ref presetValue) == 1);
			Assert.True (presets.IsChangedFromCurrentPreset);
			// A setting that holds no value yet differs from any value a preset holds.
			object name = "Me";
			Assert.Equal (1, g.Preferences.IsThisAChangedValueYouKnow (PARAMETER_ID.PREF_EMAIL_FROM_DISPLAY_NAME, ref name));

			presets.DeleteCustomPreset ("Bright");
			Assert.DoesNotContain ("Bright", presets.PresetsAll);
			Assert.Null (presets.CurrentPreset);
			Assert.Null (presets.GetPresetValueFromId (PARAMETER_ID.SCAN_THRESHOLD));
			Assert.Empty (Directory.GetFiles (g.PresetPaths.User).Concat (Directory.GetFiles (g.PresetPaths.Admin)));
		}

		[Fact]
		public void AFileThatIsNotAPresetIsNeitherListedNorApplied () {
			File.WriteAllText (Path.Combine (g.PresetPaths.User, "Junk.xml"), "<profile><section name=\"Image adjust settings\"><entry name=\"THRESHOLD\">50</entry></section></profile>");
			Assert.DoesNotContain ("Junk", g.Presets.PresetsAll);
			g.Presets.CurrentPreset = "Junk";
			Assert.Null (g.Presets.CurrentPreset);
			Assert.Equal (150, g.Scanner.BwThreshold.Value);
		}

		[Fact]
		public void TheOutputSizeFollowsTheInputSizeAtTheScaleAndTheScaleSetsTheSize () {
			var policy = g.SizePolicy;
			policy.ChangeOutputScaleOnly (50);
			policy.ChangeInputSize (0, 0, 210, 297);
			Assert.Equal (SizeMethodType.SizeIsMinimumSize, g.Original.SizeMethod.Value);
			Assert.Equal (210, g.Original.Width.Value, 6);
			Assert.Equal (297, g.Original.Length.Value, 6);
			Assert.Equal (SizeMethodType.KeepOriginalSize, g.Destination.OutputSizeMethod.Value);
			Assert.Equal (105, g.Destination.OutputWidth.Value, 6);
			Assert.Equal (148.5, g.Destination.OutputLength.Value, 6);

			policy.ChangeOutputScaleOnly (200);
			Assert.Equal (200, g.Destination.OutputScale.Value, 6);
			Assert.Equal (420, g.Destination.OutputWidth.Value, 6);
			Assert.Equal (594, g.Destination.OutputLength.Value, 6);
			// One size change is one history step.
			Assert.True (History.Undo ());
			Assert.Equal (50, g.Destination.OutputScale.Value, 6);
			Assert.Equal (105, g.Destination.OutputWidth.Value, 6);
		}

		[Fact]
		public void AScaleOutsideItsRangeIsLimitedBeforeTheOutputSizeIsComputed () {
			var policy = g.SizePolicy;
			policy.ChangeInputSize (0, 0, 500, 700);
			policy.ChangeOutputScaleOnly (20000);
			double max = g.Destination.OutputScale.Max;
			Assert.Equal (max, g.Destination.OutputScale.Value, 6);
			Assert.Equal (500 * max / 100, g.Destination.OutputWidth.Value, 6);
		}

		[Fact]
		public void TheScannersMediaOffsetsTakeValuesWithinItsRange () {
			g.Scanner.TopOffset.Value = 12.7;
			g.Scanner.LeftOffset.Value = -12.7;
			Assert.Equal (12.7, g.Scanner.TopOffset.Value, 1);
			Assert.Equal (-12.7, g.Scanner.LeftOffset.Value, 1);
		}

		[Fact]
		public void ThePreferredUnitsAreTheUnitsEveryUnitSettingReports () {
			g.Preferences.Units.Value = unitType.Inch;
			Assert.Equal (unitType.Inch, GalretiaUnits.CurrentUnits);
			Assert.Equal (36, g.Original.Width.Value, 6);
			g.Preferences.Units.Value = unitType.Centimeter;
			Assert.Equal (unitType.Centimeter, GalretiaUnits.CurrentUnits);
			Assert.Equal (91.44, g.Original.Width.Value, 6);
		}

		[Fact]
		public void OneTouchKeysKeepToPresetsThatExist () {
			var presets = g.Presets;
			Assert.True (presets.CreatePreset ("One-Touch Scan", Path.Combine (g.PresetPaths.Predefined, "CCD-2012"), new PresetGroups (), false));
			Assert.True (presets.CreatePreset ("Mine", new PresetGroups ()));
			var oneTouch = g.OneTouch;
			oneTouch.Reset ();
			oneTouch.AppKey1PresetName.Value = "Mine";
			oneTouch.AppKey2PresetName.Value = "Gone";
			oneTouch.EnsureValid ();
			Assert.Equal ("Mine", oneTouch.AppKey1PresetName.Value);
			Assert.Equal ("One-Touch Scan", oneTouch.AppKey2PresetName.Value);
		}

		[Fact]
		public void GammaAndBalanceConvertIntoEachOther () {
			for (int balance = -100; balance <= 100; balance++)
				Assert.Equal (balance, SettingsAdjustBase.Gamma2Balance (SettingsAdjustBase.Balance2Gamma (balance)));
			g.Scanner.BalanceR.Value = 50;
			Assert.Equal (g.Scanner.Gamma.Value * 1.5 * 2, g.Scanner.GammaWithBalanceR (2), 9);
		}
	}

	[Collection ("History")]
	public class FilePresetTests : IDisposable {
		readonly Groups g = new Groups (true);

		public void Dispose () { g.Dispose (); }

		[Fact]
		public void AFilePresetIsCreatedAndApplied () {
			g.FileAdjust.BalanceR.Value = 25;
			g.SizePolicy.ChangeInputSize (0, 0, 210, 297);
			g.SizePolicy.ChangeOutputScaleOnly (50);
			Assert.True (g.Presets.CreatePreset ("File bright", new PresetGroups { ColorAndPalette = true, InputSize = true, Resize = true }));
			g.FileAdjust.Reset ();
			g.SizePolicy.ChangeInputSize (0, 0, 400, 500);
			g.SizePolicy.ChangeOutputScaleOnly (100);
			g.Presets.CurrentPreset = "File bright";
			Assert.Equal ("File bright", g.Preferences.m_FileModePreset.Get ());
			Assert.Equal (25, g.FileAdjust.BalanceR.Value);
			Assert.Equal (new[] { 210d, 297, 50, 105 }, g.Sizes);
		}
	}
}
