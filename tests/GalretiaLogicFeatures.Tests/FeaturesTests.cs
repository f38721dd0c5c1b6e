using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Galretia.Logic.Features;
using Galretia.Logic.Features.FilePattern;
using Galretia.Logic.Features.PaperSeries;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.InputOutputFormat;
using Galretia.Logic.Primitives.IO;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.TaskEngine;
using Xunit;
using Series = Galretia.Logic.Features.PaperSeries.PaperSeries;

namespace Galretia.Logic.Features.Tests
{
	// One class: the current unit is process-wide.
	public class FeaturesTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "FeaturesTests-" + Guid.NewGuid().ToString("N"));

		public FeaturesTests()
		{
			Directory.CreateDirectory(dir);
			GalretiaUnits.CurrentUnits = unitType.Millimeter;
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		Series NewSeries()
		{
			string predefined = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaperFormats");
			return new Series(PathGroup.Create(Path.Combine(dir, "User"), Path.Combine(dir, "Admin"), predefined));
		}

		static InputOutputFormatSize Size(string name, SizeMethodType method, double width, double length)
		{
			return new InputOutputFormatSize(name, PaperSeriesType.Generic, method, width, length, unitType.Millimeter);
		}

		[Fact]
		public void PaperSeriesFindsSnapsScalesAndKeepsUserFormats()
		{
			var series = NewSeries();
			Assert.Equal(10, series.AllFormats.Count);
			var a3 = series.FindSizeFormat("a3");
			Assert.Equal(420, a3.Length, 9);
			// ANSI A is stored in 1/96 inch: 8.5 x 11 in.
			Assert.Equal("ANSI A", series.FindSizeFormatName(216, 279, 1));

			double width = 550, offset = 100;
			series.SnapWidthAndOffset(ref width, ref offset, AutoSizeMethodType.SnapToIsoA, 1000, true);
			Assert.Equal(594, width, 9);
			Assert.Equal(78, offset, 9);
			width = 800;
			series.SnapWidthAndOffset(ref width, ref offset, AutoSizeMethodType.SnapToIsoA, 841, false);
			Assert.Equal(594, width, 9);

			var scale = new InputOutputFormatScale("fit", 0, true);
			Assert.True(Series.RecalculateOutputScale(a3, series.FindSizeFormat("A4"), ref scale));
			Assert.Equal(210.0 / 297 * 100, scale.Scale, 9);
			Assert.False(scale.AutoScale);
			var output = Size("out", SizeMethodType.KeepOriginalSize, 0, 0);
			Assert.True(Series.RecalculateOutputSize(a3, new InputOutputFormatScale("half", 50, false), ref output));
			Assert.Equal(148.5, output.Width, 9);
			Assert.Equal(210, output.Length, 9);
			Assert.Equal(SizeMethodType.SizeIsMinimumSize, output.SizeMethod);

			Assert.True(series.SaveProfile(new XmlProfilePaperSeries(Size("Poster", SizeMethodType.SizeIsMinimumWidth, 508, 0))));
			GalretiaUnits.CurrentUnits = unitType.Inch;
			Assert.Equal(20, series.FindSizeFormat("Poster").Width, 9);
			Assert.True(series.IsDeletable("Poster"));
			Assert.True(series.DeleteProfile("Poster"));
			Assert.Null(series.FindSizeFormat("Poster"));
			Assert.False(series.IsDeletable("A4"));
			Assert.False(series.DeleteProfile("A4"));
		}

		[Fact]
		public void UserFormatHidesAdminFormatOfTheSameName()
		{
			new XmlProfilePaperSeries(Size("Roll", SizeMethodType.SizeIsMinimumWidth, 900, 0)).Save(Path.Combine(dir, "Admin", "Roll.xml"));
			new XmlProfilePaperSeries(Size("Roll", SizeMethodType.SizeIsMinimumWidth, 600, 0)).Save(Path.Combine(dir, "User", "Roll.xml"));
			Assert.Equal(new double[] { 600 }, NewSeries().AllFormats.Where(x => x.Name == "Roll").Select(x => x.Width));
		}

		[Fact]
		public void OutputScaleIsAutomaticWhenTheInputDoesNotFixTheMatchedSide()
		{
			var scale = new InputOutputFormatScale("s", 100, false);
			var input = Size("in", SizeMethodType.KeepOriginalSize, 0, 0);
			var output = Size("out", SizeMethodType.SizeIsMinimumWidth, 210, 0);
			Assert.True(Series.RecalculateOutputScale(input, output, ref scale));
			Assert.True(scale.AutoScale);
			Assert.True(Series.RecalculateOutputSize(input, scale, ref output));
			Assert.Equal(210, output.Width, 9);

			// An input that lacks the side its method fixes is refused and changes nothing.
			scale = new InputOutputFormatScale("s", 100, false);
			Assert.False(Series.RecalculateOutputScale(Size("bad", SizeMethodType.SizeIsMinimumSize, 210, 0), output, ref scale));
			Assert.Equal(100, scale.Scale);
		}

		[Fact]
		public void FilePatternExpandsDateAndNextCounterAndRejectsBadCounters()
		{
			string date = DateTime.Now.ToString("yyyy'-'MM'-'dd");
			File.WriteAllText(Path.Combine(dir, "scan_" + date + "_007.tif"), "");
			string pattern = Path.Combine(dir, "scan_<date>_<001>.tif");
			Assert.True(FilePatternFormat.IsFormatValid(pattern));
			Assert.Equal(Path.Combine(dir, "scan_" + date + "_008.tif"), FilePatternFormat.FormatString(pattern));
			// A bare file name is counted in the current folder.
			string current = Environment.CurrentDirectory;
			Environment.CurrentDirectory = dir;
			try { Assert.Equal("scan_" + date + "_008.tif", FilePatternFormat.FormatString("scan_<date>_<001>.tif")); }
			finally { Environment.CurrentDirectory = current; }

			Assert.False(FilePatternFormat.IsFormatValid("scan_<01>_<02>.tif"));
			var e = Assert.Throws<FileTagFormatException>(() => FilePatternFormat.FormatString(Path.Combine(dir, "<001>", "scan.tif")));
			Assert.Equal(FileTagFormatError.AUTO_COUNT_IN_FOLDER, e.Error);
		}

		[Fact]
		public void FilePatternNamesTheFaultOfAMalformedTag()
		{
			Func<string, FileTagFormatError> error = p => Assert.Throws<FileTagFormatException>(() => FilePatternFormat.FormatString(Path.Combine(dir, p))).Error;
			Assert.Equal(FileTagFormatError.UNKNOWN_TAG, error("scan_<DAT>.tif"));
			Assert.Equal(FileTagFormatError.UNKNOWN_TAG, error("scan_<001.tif"));
			Assert.Equal(FileTagFormatError.EMPTY_TAG, error("scan_<>.tif"));
		}

		// A synchronous DoTask creates an AsyncOperation it never completes, which xunit's context would wait for.
		static void DoTask(ManagedTaskEngine engine, TaskType task)
		{
			var context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(null);
			try
			{
				engine.DoTask(task);
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(context);
			}
		}

		[Fact]
		public void DetectionResultsSaveWhatTheEngineDetectsOnAScanAndClear()
		{
			// A 1 x 2 inch light grey original at 300 dpi, the scan's default, with a dark grey upper half.
			string original = Path.Combine(dir, "original.bmp");
			using (var bitmap = new Bitmap(300, 600, PixelFormat.Format24bppRgb))
			{
				bitmap.SetResolution(300, 300);
				using (var g = Graphics.FromImage(bitmap))
				using (var dark = new SolidBrush(Color.FromArgb(12, 12, 12)))
				{
					g.Clear(Color.FromArgb(240, 240, 240));
					g.FillRectangle(dark, 0, 0, 300, 300);
				}
				bitmap.Save(original, ImageFormat.Bmp);
			}
			Environment.SetEnvironmentVariable("GALRETIA_SCANNER_ORIGINAL", original);
			using (var engine = new ManagedTaskEngine())
			{
				engine.Open(TaskType.ScanToDataManager);
				foreach (var task in new[] { TaskType.ScanToDataManager, TaskType.DetectAlignment, TaskType.DetectBWPoint })
					DoTask(engine, task);
				GalretiaUnits.CurrentUnits = unitType.Inch;
				var results = new DetectionResults(engine.Properties);
				results.AlignmentSave();
				results.BwPointSave();
				results.SizeSave(300, ScannerType.WideFormat);
				Assert.True(results.AlignmentDetected && results.AutoBwPointDetected && results.SizeDetected);
				Assert.Equal(0, results.Alignment);
				Assert.Equal(new[] { 12, 240 }, new[] { results.BlackPoint, results.WhitePoint });
				Assert.Equal(new[] { 0, 1, 0, 2.0 }, new[] { results.Size.Left, results.Size.Width, results.Size.Top, results.Size.Length }.Select(x => Math.Round(x, 9)));

				results.ClearAll();
				Assert.False(results.AlignmentDetected || results.AutoBwPointDetected || results.SizeDetected);
				Assert.Equal(new[] { 0, 255 }, new[] { results.BlackPoint, results.WhitePoint });
			}
		}

		[Fact]
		public void DetectionResultsRoundTheAngleAndFallBackToTheImageForUndetectedEdges()
		{
			using (var engine = new ManagedTaskEngine())
			{
				engine.Open(TaskType.ScanToDataManager);
				GalretiaUnits.CurrentUnits = unitType.Inch;
				foreach (var value in new Dictionary<string, object> { { "TE_PreviewAlignment", 1.26 },
					{ "galretiaScannerProp_propAutoSizeFoundLeft", 100 }, { "galretiaScannerProp_propAutoSizeFoundRight", 700 },
					{ "galretiaScannerProp_propAutoSizeFoundTop", -1 }, { "galretiaScannerProp_propAutoSizeFoundBottom", 1250 } })
					Assert.True(engine.Properties.SetValue(value.Key, value.Value), value.Key);
				var results = new DetectionResults(engine.Properties);
				results.AlignmentSave();
				Assert.Equal(1.3, results.Alignment, 9);
				// No top edge: the length is the data manager's, which holds no image, and so one inch.
				results.SizeSave(200, ScannerType.WideFormat);
				Assert.Equal(new[] { 0.5, 3, 0, 1 }, new[] { results.Size.Left, results.Size.Width, results.Size.Top, results.Size.Length }.Select(x => Math.Round(x, 9)));

				// A flatbed reads no top and bottom edges, and one edge not found gives no width.
				Assert.True(engine.Properties.SetValue("galretiaScannerProp_propAutoSizeFoundLeft", -1));
				Assert.True(engine.Properties.SetValue("galretiaScannerProp_propAutoSizeFoundTop", 50));
				results.SizeSave(200, ScannerType.Flatbed);
				Assert.False(results.SizeDetected);
				Assert.Equal(1, results.Size.Length, 9);

				// A palette, then an empty one: no colour map is detected any more.
				Assert.True(engine.Properties.SetValue("TE_IndexColorPalette", new object[] { (byte)255, (byte)0, (byte)0 }));
				results.ColorMapSave();
				Assert.True(results.ColorMapDetected);
				Assert.True(engine.Properties.SetValue("TE_IndexColorPalette", new object[0]));
				results.ColorMapSave();
				Assert.False(results.ColorMapDetected);
			}
		}

		static readonly Color Red = Color.FromArgb(255, 0, 0), Blue = Color.FromArgb(0, 0, 255), Green = Color.FromArgb(0, 255, 0);

		[Fact]
		public void IndexedColorMapEditsRestoresAndSaves()
		{
			var map = new IndexedColorMap();
			Assert.True(map.Add(Red) && map.Add(Blue) && map.Add(Green));
			Assert.False(map.Add(Color.FromArgb(128, Red)));

			Assert.True(map.Merge(new[] { 0, 1 }));
			Assert.Equal(Color.FromArgb(127, 0, 127).ToArgb(), map.GetPalette()[1].ToArgb());
			Assert.Equal(map.DictInput2Index[Color.FromArgb(0, Red).ToArgb()], map.DictInput2Index[Color.FromArgb(0, Blue).ToArgb()]);
			Assert.True(map.Restore(1));
			Assert.Equal(3, map.DictIndex2Output.Count);

			Assert.True(map.SetColor(0, Color.White));
			Assert.True(map.Restore(0));
			Assert.False(map.Restore(0));
			Assert.Equal(Green.ToArgb(), map.GetPalette()[map.DictInput2Index[Color.FromArgb(0, Green).ToArgb()]].ToArgb());

			Assert.True(map.Remove(0));
			Assert.Equal(2, map.DictInput2Index.Count);

			string file = Path.Combine(dir, "map.IndexColors.xml");
			Assert.True(new XmlProfileGalretiaIndexedColor { IndexedColorMap = map }.Save(file));
			Assert.True(new XmlProfileGalretiaIndexedColor(file).IndexedColorMap.Equals(map));
		}

		[Fact]
		public void RestoreAndSortOrdersColorsByNearestNeighbour()
		{
			var map = new IndexedColorMap();
			foreach (var c in new[] { Color.White, Color.Black, Color.Gray })
				map.Add(c);
			map.RestoreAndSortColors(Color.Black);
			Assert.Equal(new[] { Color.Black, Color.Gray, Color.White }.Select(x => x.ToArgb()),
				Enumerable.Range(0, 3).Select(i => map.GetPalette()[i].ToArgb()));
		}
	}
}
