using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galretia.Logic.StateMachine;
using Galretia.Logic.TaskEngine;
using Xunit;
using State = Galretia.Logic.StateMachine.StateMachine.State;

namespace JalreTix.Tests
{
    public class UsageStatisticsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "UsageStatisticsTests-" + Guid.NewGuid().ToString("N"));
        readonly BusinessEngine business;

        public UsageStatisticsTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GALRETIA_SCANNER_ORIGINAL", MakeImage("original.png"));
            business = BusinessEngine.Start(Path.Combine(dir, "settings"));
            business.FileOperations.DestinationSettings.FilePath.Value = dir;
        }

        public void Dispose()
        {
            UsageStatistics.Stop();
            BusinessEngine.Stop();
            Directory.Delete(dir, true);
        }

        // 200 x 100 pixels at 96 dpi.
        string MakeImage(string name)
        {
            string path = Path.Combine(dir, name);
            using (var bitmap = new Bitmap(200, 100, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(96, 96);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        int Count(string element)
        {
            return int.Parse(XDocument.Load(Path.Combine(dir, "CUS.xml")).Descendants().Single(x => x.Name.LocalName == element).Value);
        }

        void ConvertFile()
        {
            business.FileOperations.FileReaderInterface.CurrentFile = MakeImage("in.png");
            business.StateMachine.Enter(State.ImportingFile);
            business.StateMachine.Enter(State.ExportingFile);
        }

        [Fact]
        public async Task FileJobsCancelledScansAndEngineErrorsAreCountedInCusXml()
        {
            UsageStatistics.Start(dir);
            ConvertFile();

            // The original passes the scanner at 0.5 inch a second: cancel the scan on its way.
            var scan = business.ScanOperations;
            scan.ScannerInterface.SetValue("galretiaScannerProp_propScanSpeedAbs", 0.5, true);
            var scanning = Task.Run(() => business.StateMachine.Enter(State.ImportingScan));
            while (!scanning.IsCompleted && scan.ScannerInterface.OriginalStatus != OriginalStatusType.Busy_ScanningOriginal)
                Thread.Sleep(10);
            scan.TaskEngine.TaskCancelAsync();
            await scanning;

            // Nothing was scanned: exporting the empty data manager fails in the engine.
            business.StateMachine.Enter(State.ExportingScan);

            Assert.Equal(1, Count("FilesOpened"));
            Assert.Equal(1, Count("Saves"));
            Assert.Equal(1, Count("CancelledScan"));
            Assert.Equal(0, Count("Scans"));
            // The cancelled scan (E_ABORT) and the failed export (E_FAIL), both Windows codes.
            Assert.Equal(2, Count("WindowsErrors"));
            Assert.Equal(0, UsageStatistics.GetDataAge());
        }

        [Fact]
        public void StopSavesAndTheNextStartAddsToTheCountsRead()
        {
            UsageStatistics.Start(dir);
            ConvertFile();
            UsageStatistics.Stop();
            Assert.False(UsageStatistics.IsRunning);

            // The data were created three days ago; a count stored under its element name is read too.
            var cus = XDocument.Load(Path.Combine(dir, "CUS.xml"));
            cus.Descendants().Single(x => x.Name.LocalName == "FileCreationDate").Value = DateTime.UtcNow.AddDays(-3).ToString("u");
            cus.Descendants().Single(x => x.Name.LocalName == "UpTo8.5").Value = "7";
            cus.Save(Path.Combine(dir, "CUS.xml"));

            UsageStatistics.Start(dir);
            Assert.Equal(3, UsageStatistics.GetDataAge());
            ConvertFile();
            Assert.Equal(2, Count("FilesOpened"));
            Assert.Equal(2, Count("Saves"));
            Assert.Equal(7, Count("UpTo8.5"));
        }
    }

    public class UsageStatisticsConfigurationTests
    {
        [Fact]
        public void ParticipationAndInstallGuidAreSavedAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "CusConfiguration-" + Guid.NewGuid().ToString("N"));
            try
            {
                UsageStatisticsConfiguration.SetOutputPath(dir);
                // No file yet: the defaults and a new install GUID are written.
                UsageStatisticsConfiguration.ReadData();
                Guid guid = UsageStatisticsConfiguration.CusGuid;
                Assert.NotEqual(Guid.Empty, guid);
                Assert.Equal(CusParticipation.NotSet, UsageStatisticsConfiguration.Participation);

                UsageStatisticsConfiguration.Participation = CusParticipation.LogOnly;
                Assert.True(UsageStatisticsConfiguration.WriteData());
                UsageStatisticsConfiguration.Participation = CusParticipation.NoLogging;
                UsageStatisticsConfiguration.CusGuid = Guid.Empty;

                UsageStatisticsConfiguration.ReadData();
                Assert.Equal(CusParticipation.LogOnly, UsageStatisticsConfiguration.Participation);
                Assert.Equal(guid, UsageStatisticsConfiguration.CusGuid);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ANullStringIsWrittenEmptyAndTheFieldsAfterItAreKept()
        {
            var data = new DataAdapterSummaryData();
            data.SystemData.CurrentOS = null;
            data.SystemData.CurrentOSBitDepth = 64;
            var xml = XDocument.Parse(Helpers.SerializeObject(data, typeof(DataAdapterSummaryData)).TrimStart('\uFEFF'));
            Assert.Equal("", xml.Descendants().Single(x => x.Name.LocalName == "CurrentOS").Value);
            Assert.Equal("64", xml.Descendants().Single(x => x.Name.LocalName == "CurrentOSBitDepth").Value);
        }
    }
}
