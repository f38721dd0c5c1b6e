using System;
using System.IO;
using DalneRio;
using Xunit;

namespace DalneRio.Tests {
	public class LogTests {
		static readonly string file = Path.Combine (Path.GetTempPath (), "DalneRioTests-" + Guid.NewGuid ().ToString ("N"), "test.log");

		static LogTests () {
			LogFileSettings.FileFullPath = file;
			LogFileSettings.MaxFileSize = 4096;
			Log.TraceLevel = Log.Level.Verbose;
		}

		static string Text (string path) {
			if (!File.Exists (path))
				return "";
			using (var s = new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (var r = new StreamReader (s))
				return r.ReadToEnd ();
		}

		[Fact]
		public void LinesCarryLevelAndCallerAndRegionsIndent () {
			Log.WriteLine (Log.Level.Warning, "first line");
			using (new LogRegion ("inner")) {
				Log.WriteLine (Log.Level.Info, "indented line");
			}
			Log.TraceLevel = Log.Level.Error;
			Log.WriteLine (Log.Level.Info, "filtered line");
			Log.TraceLevel = Log.Level.Verbose;

			// the lines may straddle a backup
			string text = Text (file + ".bak") + Text (file);
			Assert.Matches (@"(^|\n)\d{4}/[^\n]* Warning: DalneRio.Tests.LogTests.LinesCarryLevelAndCallerAndRegionsIndent\(\) - first line", text);
			Assert.Matches (@"\n  \d{4}/\d\d/\d\d, [\d:.]+ Verbose: DalneRio\.Tests\.LogTests\.LinesCarryLevelAndCallerAndRegionsIndent\(\) - \(\.\.entering method\) - inner", text);
			Assert.Matches (@"\n  \d{4}/[^\n]* Info: [^\n]* - indented line", text);
			Assert.DoesNotContain ("filtered line", text);
		}

		[Fact]
		public void FileIsBackedUpAndRestartedAtMaxSize () {
			for (int i = 0; i < 60; i++) {
				Log.WriteLine (Log.Level.Info, "filling line " + i);
			}
			Assert.True (File.Exists (file + ".bak"));
			Assert.True (new FileInfo (file + ".bak").Length <= LogFileSettings.MaxFileSize);
			Assert.True (new FileInfo (file).Length < LogFileSettings.MaxFileSize);
			Assert.Contains ("filling line 59", Text (file));
		}
	}
}
