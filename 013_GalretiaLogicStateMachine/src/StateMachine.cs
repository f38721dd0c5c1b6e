using System.IO;
using System.Threading;

using Galretia.Logic.Features.FilePattern;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;

namespace Galretia.Logic.StateMachine
{
    /// <summary>
    /// The job states of the business engine. Each state runs its task on the scan or file
    /// engine and raises its exit event when the task has ended.
    /// </summary>
    public class StateMachine
    {
        public enum State
        {
            /// <summary>Scan into the scan engine's data manager.</summary>
            ImportingScan,
            /// <summary>The scan engine's data manager to the scan destination.</summary>
            ExportingScan,
            /// <summary>The file reader's current file into the file engine's data manager.</summary>
            ImportingFile,
            /// <summary>The file engine's data manager to the file destination.</summary>
            ExportingFile
        }

        public delegate void StateChangeHandler();

        public event StateChangeHandler NotifyExitExportingScan;
        public event StateChangeHandler NotifyExitImportingScan;
        public event StateChangeHandler NotifyExitExportingFile;
        public event StateChangeHandler NotifyExitImportingFile;

        private readonly BusinessEngine business;

        internal StateMachine(BusinessEngine business)
        {
            this.business = business;
        }

        /// <summary>
        /// Runs the state's task and returns when it has ended (done, failed or cancelled
        /// through TaskEngine.TaskCancelAsync), after the state's exit event. A scan is made at
        /// the resolution of the scanner settings.
        /// </summary>
        public void Enter(State state)
        {
            GalretiaScanOperations scan = business.ScanOperations;
            GalretiaFileOperations file = business.FileOperations;
            switch (state)
            {
                case State.ImportingScan:
                    if (scan.TaskEngine.IsOpen)
                        scan.TaskEngine.Properties.SetValue("galretiaScannerProp_propDPI", scan.ScannerSettings.Resolution.Value, false);
                    business.TaskNotStarted = !Run(scan.TaskEngine, TaskType.ScanToDataManager);
                    DestinationType destination = scan.DestinationSettings.Destination.Value;
                    scan.ExportNeeded = !business.TaskNotStarted && !scan.TaskEngine.TaskCanceled && destination != DestinationType.VIEWER && destination != DestinationType.DataManager;
                    Raise(NotifyExitImportingScan);
                    break;
                case State.ExportingScan:
                    business.TaskNotStarted = !Run(scan.TaskEngine, Export(scan.TaskEngine, scan.DestinationSettings));
                    Raise(NotifyExitExportingScan);
                    scan.ExportNeeded = false;
                    break;
                case State.ImportingFile:
                    business.TaskNotStarted = string.IsNullOrEmpty(file.FileReaderInterface.CurrentFile) || !Run(file.TaskEngine, TaskType.FileToDataManager);
                    Raise(NotifyExitImportingFile);
                    break;
                case State.ExportingFile:
                    business.TaskNotStarted = !Run(file.TaskEngine, Export(file.TaskEngine, file.DestinationSettings));
                    Raise(NotifyExitExportingFile);
                    break;
            }
        }

        /// <summary>
        /// The export task for the destination; for a file, sets the writer's format and the
        /// output file: the destination's folder and file name pattern with the format's
        /// extension, tags and counter expanded.
        /// </summary>
        private static TaskType Export(ManagedTaskEngine engine, SettingsDestination destination)
        {
            switch (destination.Destination.Value)
            {
                case DestinationType.PRINTER:
                case DestinationType.DataManagerAndPrinter:
                    return TaskType.DataManagerToPrinter;
                case DestinationType.TWAIN:
                case DestinationType.DataManagerAndTwain:
                    return TaskType.DataManagerToTwain;
            }
            if (engine.IsOpen)
            {
                string format = FileWriterPropertyInterface.SanitizeFormat(destination.FileFormat.Value);
                engine.Properties.SetValue("IMG_IO_W_Format", format, false);
                string extension = engine.Properties.GetEnumeration<string>("IMG_IO_W_Extension", false)[engine.Properties.GetEnumeration<string>("IMG_IO_W_Format", false).IndexOf(format)].Split(';')[0];
                engine.Properties.SetValue("IMG_IO_W_FileName", FilePatternFormat.FormatString(Path.Combine(destination.FilePath.Value, destination.FileNameWithoutExtension.Value + "." + extension)), false);
            }
            return TaskType.DataManagerToFile;
        }

        /// <summary>
        /// Runs the task and waits for its TaskComplete; false when it could not be started.
        /// </summary>
        private static bool Run(ManagedTaskEngine engine, TaskType task)
        {
            if (!engine.IsOpen)
                return false;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                System.EventHandler<TaskCompleteEventArgs> completed = (sender, args) => { if (args.Task == task) done.Set(); };
                // The caller waits here, so the completion must not be posted to its context.
                SynchronizationContext context = SynchronizationContext.Current;
                engine.TaskComplete += completed;
                try
                {
                    SynchronizationContext.SetSynchronizationContext(null);
                    engine.DoTaskAsync(task);
                    SynchronizationContext.SetSynchronizationContext(context);
                    done.WaitOne();
                    return true;
                }
                catch (System.ArgumentException)
                {
                    // The same task is already running.
                    return false;
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                    engine.TaskComplete -= completed;
                }
            }
        }

        private static void Raise(StateChangeHandler handler)
        {
            if (handler != null)
                handler();
        }
    }
}
