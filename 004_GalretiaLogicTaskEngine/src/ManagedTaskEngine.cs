/*
 * Wraps a COM task engine so managed callers can open it for one task type, run tasks either
 * blocking or in the background, cancel them and receive completion through an event. Opening and
 * each task run on a thread-pool thread through delegate BeginInvoke. The background paths create
 * an AsyncOperation on the calling thread and post results back through it to OnTaskComplete,
 * which raises TaskComplete. Running tasks are tracked in stateToLifetime, keyed by task type and
 * guarded by its SyncRoot, so a given task type can run only once at a time. Errors from the COM
 * calls go through HandleException, which records the last code and message, logs them and raises
 * Error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Collections.Specialized;
using System.ComponentModel;

using CTXTASKENGINECOMPLib;
using CTXPROPERTYINTERFACESCOMPLib;
using CTXDATAMANAGERCOMPLib;
using DalneRio;
using Galretia.Logic.Primitives;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Galretia.Errors;
using System.Reflection.Emit;

namespace Galretia.Logic.TaskEngine
{

    /// <summary>
    /// Represents the managed task engine.
    /// </summary>
    public class ManagedTaskEngine : IDisposable
    {

        /// <summary>
        /// Defines the signature for the error message handler.
        /// </summary>
        public delegate void ErrorMessageDelegate(uint hresultErrcode, string message);

        /// <summary>
        /// Parameterless worker run through BeginInvoke by Open and OpenAsync, so COM
        /// initialisation happens on a thread-pool thread.
        /// </summary>
        private delegate void TaskEngineWorkerDelegate();
               
        /// <summary>
        /// Represents the unmanaged task engine.
        /// </summary>
        private GalretiaTaskEngine UnmanagedEngine { get; set; }

        /// <summary>
        /// Property object taken from the unmanaged engine once opening succeeds, and set back to
        /// null on disposal.
        /// </summary>
        internal IGalretiaProperties UnmanagedProperties { get; private set; }

        public BasePropertyInterface Properties { get; private set; }

        internal object thisLock = new object();

        private bool disposed = false;
        /// <summary>
        /// Marshals a TaskCompleteEventArgs to OnTaskComplete and is passed to
        /// PostOperationCompleted by every completion path.
        /// </summary>
        private SendOrPostCallback onTaskCompleteDelegate;
        /// <summary>
        /// Task type given to Open or OpenAsync, stored only after Initialize succeeds;
        /// FinishCallbackMethod uses it to decide whether to look for scanner errors.
        /// </summary>
        private TaskType taskCreatedFor;

        /// <summary>
        /// Captured on the constructing thread and reapplied in OnTaskComplete, so event handlers
        /// run with the creator's UI culture whatever thread posts to them.
        /// </summary>
        private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

        private IAsyncResult _scannerOpenAsyncResult;
        /// <summary>
        /// Task last started by DoTask or DoTaskAsync; TaskCancelAsync acts on this one and
        /// OnTaskComplete resets it to None.
        /// </summary>
        private TaskType currentTask = TaskType.None;
        /// <summary>
        /// Maps each running TaskType to its TaskState. All access locks SyncRoot, and whether an
        /// entry is still present decides which of CompletionMethod or TaskCancelAsync posts the
        /// completion.
        /// </summary>
        private HybridDictionary stateToLifetime = new HybridDictionary();
        /// <summary>
        /// Handed to TaskWorker only by DoTaskAsync; where it is null, the worker skips
        /// CompletionMethod.
        /// </summary>
        private SendOrPostCallback completionMethodDelegate;
        /// <summary>
        /// Created by OpenAsync on the caller's thread so FinishCallbackMethod can post the result
        /// back to that thread's context.
        /// </summary>
        private AsyncOperation openAsyncOp;
        /// <summary>
        /// Set by the OpenAsync worker when initialisation throws and cleared before each OpenAsync
        /// starts.
        /// </summary>
        private Exception openException;

        public ManagedTaskEngine()
        {
            // Both callbacks are built once here and reused for every completion that is posted.
            onTaskCompleteDelegate = new SendOrPostCallback(OnTaskComplete);
            completionMethodDelegate = new SendOrPostCallback(CompletionMethod);
            this.Properties = new BasePropertyInterface(this, "");
        }


        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="ManagedTaskEngine" /> is reclaimed by garbage collection.
        /// </summary>
        ~ManagedTaskEngine()
        {
            // Finaliser path: only the COM objects and cached state are released, never managed
            // resources.
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by the <see cref="ManagedTaskEngine" />.
        /// Derived classes should override <see cref="M:Dispose(System.Boolean)" />
        /// to perform resource disposal for that type.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">If true, managed resources should also be disposed.
        /// if false, managed resources are not disposed, e.g. because this method is called
        /// by the finalizer.</param>
        private void Dispose(bool disposing)
        {
            // After the first call, repeated Dispose calls do nothing.
            if (!disposed)
            {

                if (disposing)
                {
                    // Dispose all managed resources
                    DisposeManagedResources();
                }

                // Dispose all unmanaged resources
                DisposeUnmanagedResources();

                disposed = true;
            }
        }

        /// <summary>
        /// Disposes all managed resources.
        /// </summary>
        private void DisposeManagedResources()
        {
            // nothing

        }

        /// <summary>
        /// Disposes all unmanaged resources.
        /// </summary>
        private void DisposeUnmanagedResources()
        {

            // Everything below needs an open engine, since both data manager getters call straight
            // into UnmanagedEngine.
            if (!IsOpen) return;

            // Each data manager getter asks the engine again, so the managers are emptied while
            // the engine is still held, before it is released below.
            if (this.DataManager != null)
            {
                this.DataManager.EmptyDataManager();
            }

            if (this.DataManagerProgress != null)
            {
                this.DataManagerProgress.EmptyDataManager();
            }

            if (UnmanagedProperties != null)
            {
                // FinalReleaseComObject drops all wrapper references at once instead of waiting
                // for garbage collection; the IsComObject check skips objects that are not COM
                // wrappers.
                if (System.Runtime.InteropServices.Marshal.IsComObject(UnmanagedProperties)) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(UnmanagedProperties);
                UnmanagedProperties = null;
            }

            if (UnmanagedEngine != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(UnmanagedEngine)) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(UnmanagedEngine);
                UnmanagedEngine = null;
            }

            // Cleared together with the task dictionary, so the engine keeps no further references
            // once closed.
            onTaskCompleteDelegate = null;
            completionMethodDelegate = null;

            stateToLifetime = null;

            IsOpen = false;
        }



        #region Public properties & methods

        /// <summary>
        /// Gets the data manager.
        /// </summary>
        /// <value>The data manager.</value>
        public CTXDATAMANAGERCOMPLib.ICtxDataManager DataManager
        {
            get
            {
                object manager;
                // The engine is asked on every access and nothing is cached; with a null
                // UnmanagedEngine this throws NullReferenceException.
                this.UnmanagedEngine.GetDataManager(out manager);
                return (CTXDATAMANAGERCOMPLib.ICtxDataManager)manager;
            }
        }

        /// <summary>
        /// Gets the data manager for the progress image.
        /// </summary>
        /// <value>The data manager for the progress image.</value>
        public CTXDATAMANAGERCOMPLib.ICtxDataManager DataManagerProgress
        {
            get
            {
                object manager;
                this.UnmanagedEngine.GetProgressDataManager(out manager);
                return (CTXDATAMANAGERCOMPLib.ICtxDataManager)manager;
            }
        }

        /// <summary>
        /// Gets the image data provider.
        /// </summary>
        /// <param name="type">The image data provider type.</param>
        /// <returns>Image data provider.</returns>
        public object GetImageDataProvider(ImageDataProvider type)
        {
            // Starts at IMG_PROGRESS, so an unknown value, after being logged, still yields the
            // progress provider.
            GalretiaImageDataProviderType newtype = GalretiaImageDataProviderType.IMG_PROGRESS;
            object result;

            switch (type)
            {
                case ImageDataProvider.Scanner:
                    newtype = GalretiaImageDataProviderType.IMG_SCANNER;
                    break;
                case ImageDataProvider.FileInput:
                    newtype = GalretiaImageDataProviderType.IMG_FILEIN;
                    break;
                case ImageDataProvider.FileOutput:
                    newtype = GalretiaImageDataProviderType.IMG_FILEOUT;
                    break;
                case ImageDataProvider.Printer:
                    newtype = GalretiaImageDataProviderType.IMG_PRINTER;
                    break;
                case ImageDataProvider.FilterData:
                    newtype = GalretiaImageDataProviderType.IMG_FILTER;
                    break;
                case ImageDataProvider.Progress:
                    newtype = GalretiaImageDataProviderType.IMG_PROGRESS;
                    break;
                default:
                    DalneRio.Log.WriteLine(Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "Invalid type ({0})", type));
                    newtype = GalretiaImageDataProviderType.IMG_PROGRESS;
                    break;
            }
            this.UnmanagedEngine.GetImageDataProvider(newtype, out result);
            return result;
        }

        /// <summary>
        /// Gets the last error message.
        /// </summary>
        /// <value>The last error message.</value>
        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// Gets the last error code.
        /// </summary>
        /// <value>The last error code.</value>
        public uint LastErrorCode { get; private set; }

        /// <summary>
        /// Occurs when an error occurs.
        /// </summary>
        public event ErrorMessageDelegate Error;

        #endregion


        /// <summary>
        /// Records and reports a failure: the message and code are kept for LastErrorMessage and
        /// LastErrorCode, the caller's name is logged with the optional info and the full
        /// exception, and Error is raised with the same code and message.
        /// </summary>
        internal void HandleException(Exception exception, string info = null)
        {
            this.LastErrorMessage = exception.Message;


            if(exception is System.Runtime.InteropServices.COMException)
            {                
                // The HRESULT is reinterpreted as unsigned, so for example -2147467259 becomes
                // 2147500037.
                this.LastErrorCode = (uint)(exception as System.Runtime.InteropServices.COMException).ErrorCode;
            }
            else
            {
                // Any exception that is not a COMException gets the generic unknown-error code.
                this.LastErrorCode = GalretiaLogicErrors.CreateGalretiaResult(GalretiaLogicErrors.GalretiaLogicErrorValue.UnknownError).Code;
            }

            // Frame 1 is the method that called HandleException, so the log names the failing
            // caller rather than this helper.
            MethodBase method = new StackTrace().GetFrame(1).GetMethod();
            DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, String.Format("{0}{1} - {2}", method.Name, string.IsNullOrEmpty(info) ? "" : " - " + info, exception.ToString()));
            // Copied to a local so that a handler removed on another thread between the null check
            // and the call cannot cause a null invocation.
            ErrorMessageDelegate errorHandler = this.Error;
            if (errorHandler != null)
                errorHandler(this.LastErrorCode, this.LastErrorMessage);
        }


        public bool IsOpen { get; private set; }



        #region Task Management

        /// <summary>
        /// Blocks until initialisation finishes on a worker thread. On failure the exception has
        /// already been reported through HandleException, IsOpen stays false, and nothing is thrown
        /// to the caller.
        /// </summary>
        public void Open(TaskType task)
        {
            Exception initError = null;
            TaskEngineWorkerDelegate handler = delegate
            {
                try
                {
                    // A new COM engine replaces any previous one, and the task type is stored only
                    // if Initialize returns normally.
                    UnmanagedEngine = new GalretiaTaskEngine();
                    UnmanagedEngine.Initialize(task.ToUnmanagedType());
                    this.taskCreatedFor = task;
                }
                catch (Exception exception)
                {
                    initError = exception;
                    HandleException(exception);
                }
            };

            // Calling BeginInvoke without a callback and then waiting on the handle makes this
            // call blocking, while the COM work still runs on a thread-pool thread.
            IAsyncResult ar = handler.BeginInvoke(null, null);
            ar.AsyncWaitHandle.WaitOne();

            // When initialisation threw, HandleException has already reported it and the engine
            // stays closed.
            if (initError != null) return;
            // The property object is fetched on the calling thread, and only after initialisation
            // succeeded.
            UnmanagedProperties = (CTXPROPERTYINTERFACESCOMPLib.IGalretiaProperties)UnmanagedEngine.Properties;
            IsOpen = true;

        }

        /// <summary>
        /// Starts initialisation in the background and returns at once. The outcome arrives as a
        /// TaskComplete event with TaskType.Initialized, carrying any initialisation or scanner
        /// error.
        /// </summary>
        public void OpenAsync(TaskType task)
        {
            TaskEngineWorkerDelegate handler = delegate
            {
                try
                {
                    UnmanagedEngine = new GalretiaTaskEngine();
                    UnmanagedEngine.Initialize(task.ToUnmanagedType());
                    this.taskCreatedFor = task;
                }
                catch (Exception exception)
                {
                    this.openException = exception;
                    HandleException(exception);
                }
            };

            // Reset before starting, so an error from an earlier attempt cannot be reported for
            // this one.
            this.openException = null;
            // Must be created here, on the caller's thread, so the completion is later posted to
            // that thread's synchronisation context.
            this.openAsyncOp = AsyncOperationManager.CreateOperation(TaskType.Initialized);
            _scannerOpenAsyncResult = handler.BeginInvoke(new AsyncCallback(FinishCallbackMethod), this);

        }


        /// <summary>
        /// Runs on the worker thread after the OpenAsync delegate returns. An initialisation error
        /// is posted as is and leaves IsOpen false. Otherwise the properties are fetched, scan
        /// tasks are checked for a reported scanner error, the engine is marked open even when such
        /// an error exists, and the completion is posted.
        /// </summary>
        private void FinishCallbackMethod(IAsyncResult ar)
        {
            if (this.openException != null)
            {
                this.openAsyncOp.PostOperationCompleted(this.onTaskCompleteDelegate, new TaskCompleteEventArgs(TaskType.Initialized, this.openException, false, null));
                return;
            }

            //get properties
            UnmanagedProperties = UnmanagedEngine.Properties as CTXPROPERTYINTERFACESCOMPLib.IGalretiaProperties;

            Exception exception = null;
            switch (this.taskCreatedFor)
            {
                case TaskType.ScanToDataManager:
                case TaskType.ScanToFile:
                case TaskType.ScanToDataManagerAndFile:
                    // For scan tasks the engine can open yet still report a scanner fault. A
                    // non-zero first error number turns the default error text and number into a
                    // GalretiaErrorException carried by the completion event.
                    if (this.Properties.IsSupported("galretiaScannerProp_propScannerErrorNumbers"))
                    {
                        List<Int32> galretiaCodes = this.Properties.GetEnumeration<int>("galretiaScannerProp_propScannerErrorNumbers", false);

                        if (galretiaCodes[0] != 0)
                        {
                            string scannerError = (string)this.Properties.GetDefault("galretiaScannerProp_propScannerErrors");
                            // The default comes back boxed as int, so it is unboxed to int first
                            // and then converted; unboxing straight to uint would throw
                            // InvalidCastException.
                            uint errorNbr = (uint)(int)this.Properties.GetDefault("galretiaScannerProp_propScannerErrorNumbers");
                            exception = new GalretiaErrorException(scannerError, new GalretiaResult(errorNbr));
                        }
                    }
                    break;
                default:
                    break;

            }

            this.IsOpen = true;
            TaskCompleteEventArgs completionEvent = new TaskCompleteEventArgs(TaskType.Initialized, exception, false, null);
            // The operation was created in OpenAsync, so the completion is posted through the
            // synchronisation context of the thread that called OpenAsync.
            AsyncOperation asyncOp = this.openAsyncOp;
            asyncOp.PostOperationCompleted(this.onTaskCompleteDelegate, completionEvent);

        }

        /// <summary>
        /// Worker signature shared by DoTask and DoTaskAsync; a null callback means no completion
        /// is posted.
        /// </summary>
        private delegate void TaskWorkerHandler(TaskState task, SendOrPostCallback completionMethodDelegate);

        /// <summary>
        /// Raised through OnTaskComplete on the thread whose context created the task's
        /// AsyncOperation.
        /// </summary>
        public event EventHandler<TaskCompleteEventArgs> TaskComplete;


        /// <summary>
        /// Runs a task and blocks until the COM call returns, and does nothing when the engine is
        /// not open. The null callback means CompletionMethod never runs on this path, so
        /// TaskComplete is not raised, and the state entry is removed here instead.
        /// </summary>
        public void DoTask(TaskType task)
        {
            using (LogRegion region = new LogRegion("Task: " + task.ToString()))
            {
                if (!IsOpen) return;

                // The lock is held for the whole run, so DoTaskAsync, CompletionMethod and
                // TaskCancelAsync wait on it until this task returns.
                lock (this.stateToLifetime.SyncRoot)
                {
                    // A task type already in the dictionary is still running, so starting it again
                    // throws.
                    if (this.stateToLifetime.Contains(task))
                        throw new ArgumentException("Task already exist", task.ToString());

                    // The task type itself is the operation's user state and also the dictionary
                    // key, which lets later lookups go through UserSuppliedState.
                    AsyncOperation taskOp = AsyncOperationManager.CreateOperation(task);
                    this.stateToLifetime[task] = new TaskState(task, taskOp);

                    currentTask = task;
                    TaskWorkerHandler worker = new TaskWorkerHandler(TaskWorker);
                    IAsyncResult ar = worker.BeginInvoke(this.stateToLifetime[task] as TaskState, null, null, null);
                    ar.AsyncWaitHandle.WaitOne();                    
                    this.stateToLifetime.Remove(taskOp.UserSuppliedState);
                    
                }
            }
        }

        /// <summary>
        /// Starts a task on a thread-pool thread and returns at once. CompletionMethod later
        /// removes its entry and posts TaskComplete, unless TaskCancelAsync has already done so. As
        /// with DoTask, a closed engine makes this a no-op and a running duplicate type throws
        /// ArgumentException.
        /// </summary>
        public void DoTaskAsync(TaskType task)
        {
            using (LogRegion region = new LogRegion("Task: " + task.ToString()))
            {
                if (!IsOpen) return;

                lock (this.stateToLifetime.SyncRoot)
                {
                    if (this.stateToLifetime.Contains(task))
                        throw new ArgumentException("Task already exist", task.ToString());

                    AsyncOperation taskOp = AsyncOperationManager.CreateOperation(task);
                    this.stateToLifetime[task] = new TaskState(task, taskOp);

                    currentTask = task;
                    TaskWorkerHandler worker = new TaskWorkerHandler(TaskWorker);
                    worker.BeginInvoke(this.stateToLifetime[task] as TaskState, this.completionMethodDelegate, null, null);
                }
            }

        }

        /// <summary>
        /// Runs the COM task on the worker thread. A failure sets TaskCanceled, stores the
        /// exception in the state for the completion event and reports it through HandleException.
        /// The callback, when given, runs in both cases.
        /// </summary>
        private void TaskWorker(TaskState state, SendOrPostCallback completionMethodDelegate)
        {
            try
            {
                // Reset at the start of every run, so TaskCanceled reflects only the most recent
                // task.
                TaskCanceled = false;
                UnmanagedEngine.DoTask(state.task.ToUnmanagedType());
            }
            catch (Exception exception)
            {
                TaskCanceled = true;
                state.exception = exception;
                HandleException(exception);
            }

            if( completionMethodDelegate != null)
                completionMethodDelegate(state);
        }



        private void CompletionMethod(object state)
        {
            TaskState task = state as TaskState;
            AsyncOperation operation = task.asyncOp;

            using (LogRegion region = new LogRegion("Task: " + operation.UserSuppliedState.ToString()))
            {
                TaskCompleteEventArgs completionEvent = new TaskCompleteEventArgs((TaskType)operation.UserSuppliedState, task.exception, false, operation.UserSuppliedState);
                // Signalled before the lock is taken, so a TaskCancelAsync that holds the lock
                // while waiting on this event can go on.
                task.completeEvent.Set();

                lock (this.stateToLifetime.SyncRoot)
                {

                    // HybridDictionary returns null for a missing key. An entry already removed by
                    // TaskCancelAsync therefore means the cancel path posted the completion, and
                    // this path posts nothing.
                    if (this.stateToLifetime[operation.UserSuppliedState] != null)
                    {
                        this.stateToLifetime.Remove(operation.UserSuppliedState);
                        operation.PostOperationCompleted(this.onTaskCompleteDelegate, completionEvent);
                    }
                }
            }
        }

        private void OnTaskComplete(object eventArg)
        {
            Thread.CurrentThread.CurrentUICulture = this.uiCulture;

            if (this.TaskComplete != null)
            {
                TaskCompleteEventArgs completionEvent = eventArg as TaskCompleteEventArgs;
                this.TaskComplete(this, completionEvent);
            }

            // Cleared after the handlers run; a later TaskCancelAsync then finds no state entry
            // under None and posts nothing.
            this.currentTask = TaskType.None;
        }

        public bool TaskCanceled
        {
            get; private set;
        }

        /// <summary>
        /// Sends the cancel command to the COM engine. If the current task still has a state entry,
        /// it then waits for that task's worker to signal completion, posts a cancelled
        /// TaskCompleteEventArgs carrying any cancel error, and removes the entry so
        /// CompletionMethod posts nothing more.
        /// </summary>
        public void TaskCancelAsync()
        {
            // Only the posted event is tied to this task type; the cancel command sent to the
            // engine names no task.
            TaskType task = this.currentTask;

            using (LogRegion region = new LogRegion("Task:" + task))
            {
                lock (this.stateToLifetime.SyncRoot)
                {
                    Exception error = null;
                    try
                    {
                        UnmanagedEngine.DoTask(GalretiaTaskType.CANCEL_TASK);
                        TaskCanceled = true;
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                        HandleException(error);
                    }
                    if (this.stateToLifetime[task] != null)
                    {
                        TaskState taskState = this.stateToLifetime[task] as TaskState;
                        TaskCompleteEventArgs completionEvent = new TaskCompleteEventArgs(task, error, true, taskState.asyncOp.UserSuppliedState);
                        WaitHandle.WaitAny(new WaitHandle[] { taskState.completeEvent });
                        taskState.asyncOp.PostOperationCompleted(this.onTaskCompleteDelegate, completionEvent);
                        this.stateToLifetime.Remove(taskState.asyncOp.UserSuppliedState);
                    }
                }
            }
        }
        #endregion
    }
}
