// The host's part of a scan job: scans an image file on the stand-in scanner to a PNG file and
// converts that file to JPEG through the business engine's states, with usage statistics.
// Usage: Scan.exe <image file> <output folder>
using System;
using System.IO;

using DalneRio;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.StateMachine;
using Galretia.Logic.TaskEngine;
using JalreTix;
using State = Galretia.Logic.StateMachine.StateMachine.State;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("Usage: Scan.exe <image file> <output folder>");
            return 2;
        }
        string output = Directory.CreateDirectory(args[1]).FullName;
        LogFileSettings.FileFullPath = Path.Combine(output, "Scan.log");
        Log.TraceLevel = Log.Level.Warning;
        // The stand-in scanner's original.
        Environment.SetEnvironmentVariable("GALRETIA_SCANNER_ORIGINAL", Path.GetFullPath(args[0]));

        BusinessEngine business = BusinessEngine.Start(Path.Combine(output, "settings"));
        business.Events.NotifyErrorMessage += (message, code, display) => Console.Error.WriteLine("Error 0x{0:X8}: {1}", code, message);
        UsageStatistics.Start(Path.Combine(output, "statistics"));

        string scan = Run(business.ScanOperations.TaskEngine, business.ScanOperations.DestinationSettings, output, "scan <001>", "PNG", State.ImportingScan, State.ExportingScan);
        if (scan != null)
        {
            business.FileOperations.FileReaderInterface.CurrentFile = scan;
            Run(business.FileOperations.TaskEngine, business.FileOperations.DestinationSettings, output, "page <001>", "JPG", State.ImportingFile, State.ExportingFile);
        }

        UsageStatistics.Stop();
        BusinessEngine.Stop();
        Console.WriteLine("Usage statistics: " + Path.Combine(output, "statistics", "CUS.xml"));
        return scan != null ? 0 : 1;
    }

    /// <summary>Imports and exports to the destination; returns the file written, or null.</summary>
    static string Run(ManagedTaskEngine engine, SettingsDestination destination, string folder, string name, string format, State import, State export)
    {
        destination.FilePath.Value = folder;
        destination.FileNameWithoutExtension.Value = name;
        destination.FileFormat.Value = format;
        BusinessEngine.Instance.StateMachine.Enter(import);
        if (BusinessEngine.Instance.TaskNotStarted || engine.TaskCanceled)
            return null;
        BusinessEngine.Instance.StateMachine.Enter(export);
        string file = (string)engine.Properties.GetValue("IMG_IO_W_FileName");
        if (BusinessEngine.Instance.TaskNotStarted || engine.TaskCanceled || !File.Exists(file))
            return null;
        Console.WriteLine("{0}: {1} ({2} bytes)", export, file, new FileInfo(file).Length);
        return file;
    }
}
