using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Galretia.Logic.StateMachine;
using Galretia.Logic.Settings.Group;
using Xunit;
using State = Galretia.Logic.StateMachine.StateMachine.State;

namespace Galretia.Logic.StateMachine.Tests
{
    // One class, so that the tests run one after another: BusinessEngine.Instance and the
    // scanner's original are process-wide.
    public class StateMachineTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "StateMachineTests-" + Guid.NewGuid().ToString("N"));
        readonly BusinessEngine business;
        readonly List<string> exits = new List<string>();

        public StateMachineTests()
        {
            Directory.CreateDirectory(dir);
            // A 200 x 100 pixel original at 96 dpi.
            Environment.SetEnvironmentVariable("GALRETIA_SCANNER_ORIGINAL", MakeImage("original.png", ImageFormat.Png));
            business = BusinessEngine.Start(Path.Combine(dir, "settings"));
            business.StateMachine.NotifyExitImportingScan += () => exits.Add("ImportingScan");
            business.StateMachine.NotifyExitExportingScan += () => exits.Add("ExportingScan");
            business.StateMachine.NotifyExitImportingFile += () => exits.Add("ImportingFile");
            business.StateMachine.NotifyExitExportingFile += () => exits.Add("ExportingFile");
        }

        public void Dispose()
        {
            BusinessEngine.Stop();
            Directory.Delete(dir, true);
        }

        string MakeImage(string name, ImageFormat format)
        {
            string path = Path.Combine(dir, name);
            using (var bitmap = new Bitmap(200, 100, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(96, 96);
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.Red);
                bitmap.Save(path, format);
            }
            return path;
        }

        static void Destination(SettingsDestination destination, string folder, string name, string format)
        {
            destination.FilePath.Value = folder;
            destination.FileNameWithoutExtension.Value = name;
            destination.FileFormat.Value = format;
        }

        static Size SizeOf(string path)
        {
            using (var image = Image.FromFile(path))
                return image.Size;
        }

        [Fact]
        public void ScanJobScansIntoTheDataManagerAndExportsToTheDestinationFile()
        {
            Destination(business.ScanOperations.DestinationSettings, dir, "scan <001>", "PNG");
            business.ScanOperations.ScannerSettings.Resolution.Value = 192;

            business.StateMachine.Enter(State.ImportingScan);
            Assert.True(business.ScanOperations.ExportNeeded);
            business.StateMachine.Enter(State.ExportingScan);

            Assert.Equal(new[] { "ImportingScan", "ExportingScan" }, exits);
            Assert.False(business.TaskNotStarted || business.ScanOperations.TaskEngine.TaskCanceled);
            Assert.False(business.ScanOperations.ExportNeeded);
            Assert.Equal(new Size(400, 200), SizeOf(Path.Combine(dir, "scan 001.png")));

            BusinessEngine.Stop();
            Assert.True(File.Exists(Path.Combine(dir, "settings", "SingWing 36.xml")));
        }

        [Fact]
        public void FileJobConvertsTheReadersFileToTheDestinationFile()
        {
            // No input file: the import never starts, and still ends its state.
            business.StateMachine.Enter(State.ImportingFile);
            Assert.True(business.TaskNotStarted);

            Destination(business.FileOperations.DestinationSettings, dir, "page <01>", "BMP");
            business.FileOperations.FileReaderInterface.CurrentFile = MakeImage("in.tif", ImageFormat.Tiff);
            business.StateMachine.Enter(State.ImportingFile);
            Assert.False(business.TaskNotStarted);
            business.StateMachine.Enter(State.ExportingFile);

            Assert.Equal(new[] { "ImportingFile", "ImportingFile", "ExportingFile" }, exits);
            Assert.False(business.TaskNotStarted || business.FileOperations.TaskEngine.TaskCanceled);
            Assert.Equal(new Size(200, 100), SizeOf(Path.Combine(dir, "page 01.bmp")));
        }
    }
}
