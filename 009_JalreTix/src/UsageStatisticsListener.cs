/*
 * Translates business-engine notifications into four events that UsageStatistics consumes. Error
 * and one-touch notifications pass straight through. Exits from the four importing and exporting
 * states are sorted into performed or cancelled. Scan states report both outcomes, while file
 * states report only completed work. Each Fire helper raises its event only when a handler is
 * attached.
 */
using System;
using Galretia.Logic.StateMachine;

namespace JalreTix {
    class UsageStatisticsListener {
        public event ErrorOccuredDelgate ErrorOccuredEvent;
        public event ActionPerformedDelgate ActionPerformedEvent;
        public event ActionCancelledDelgate ActionCancelledEvent;
        public event OneTouchPressedDelegate OneTouchPressedEvent;
        
        /// <summary>
        /// UsageStatistics uses these delegate types to attach its handlers.
        /// </summary>
        public delegate void ErrorOccuredDelgate(ErrorEventArgs e);
        public delegate void ActionPerformedDelgate(ActionEventArgs e);
        public delegate void ActionCancelledDelgate(ActionEventArgs e);
        public delegate void OneTouchPressedDelegate();

        /// <summary>
        /// Subscribes at construction, so engine notifications start arriving as soon as the object
        /// exists, before any consumer has attached.
        /// </summary>
        public UsageStatisticsListener() {
            BusinessEngine.Instance.Events.NotifyErrorMessage += new GalretiaBusinessLogicEvents.NotifyErrorMessageHandler(Events_NotifyErrorMessage);
            BusinessEngine.Instance.Events.NotifyOneTouchPressed += new GalretiaBusinessLogicEvents.NotifyOneTouchPressedHandler(Events_NotifyOneTouchPressed);

            BusinessEngine.Instance.StateMachine.NotifyExitExportingScan += new StateMachine.StateChangeHandler(OnExitExportingScan);
            BusinessEngine.Instance.StateMachine.NotifyExitImportingScan += new StateMachine.StateChangeHandler(OnExitImportingScan);
            BusinessEngine.Instance.StateMachine.NotifyExitExportingFile += new StateMachine.StateChangeHandler(OnExitExportingFile);
            BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += new StateMachine.StateChangeHandler(OnExitImportingFile);
        }

        /// <summary>
        /// A scan import counts as cancelled if the task never started or the scan task engine
        /// reports cancellation; otherwise it counts as performed. Exceptions from downstream
        /// handlers are logged here and do not reach the state machine.
        /// </summary>
        private void OnExitImportingScan() {
            try {
                if (BusinessEngine.Instance.TaskNotStarted || BusinessEngine.Instance.ScanOperations.TaskEngine.TaskCanceled) {
                    FireActionCancelled(UsageActionSimple.ImportingScan);
                }
                else {
                    FireActionPerformed(UsageActionSimple.ImportingScan);
                }
            }
            catch (Exception e) {
                Helpers.LogError(e);
            }
        }

        private void OnExitExportingScan() {
            try {
                if (BusinessEngine.Instance.TaskNotStarted || BusinessEngine.Instance.ScanOperations.TaskEngine.TaskCanceled) {
                    FireActionCancelled(UsageActionSimple.ExportingScan);
                }
                else {
                    FireActionPerformed(UsageActionSimple.ExportingScan);
                }
            }
            catch (Exception e) {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// File exits report only performed work; a file task that never started or was cancelled
        /// raises nothing. Cancellation is read from FileOperations.TaskEngine, not the scan
        /// engine.
        /// </summary>
        private void OnExitExportingFile() {
            try {
                if (!BusinessEngine.Instance.TaskNotStarted && !BusinessEngine.Instance.FileOperations.TaskEngine.TaskCanceled) {
                    FireActionPerformed(UsageActionSimple.ExportingFile);
                }
            }
            catch (Exception e) {
                Helpers.LogError(e);
            }
        }

        private void OnExitImportingFile() {
            try {
                if (!BusinessEngine.Instance.TaskNotStarted && !BusinessEngine.Instance.FileOperations.TaskEngine.TaskCanceled) {
                    FireActionPerformed(UsageActionSimple.ImportingFile);
                }
            }
            catch (Exception e) {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// Raises nothing when no handler is attached, as during construction of UsageStatistics.
        /// </summary>
        private void FireActionPerformed(UsageActionSimple action) {
            if (ActionPerformedEvent != null) {
                ActionPerformedEvent(new ActionEventArgs(action));
            }
        }

        private void FireActionCancelled(UsageActionSimple action) {
            if (ActionCancelledEvent != null) {
                ActionCancelledEvent(new ActionEventArgs(action));
            }
        }

        /// <summary>
        /// Only the code is forwarded; message and bDisplayErrorCode are dropped.
        /// </summary>
        private void Events_NotifyErrorMessage(string message, uint hresultErrcode, bool bDisplayErrorCode = true) {
            try {
                if (ErrorOccuredEvent != null) {
                    ErrorOccuredEvent(new ErrorEventArgs(hresultErrcode));
                }
            }
            catch (Exception e) {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one has no catch, so an exception thrown by a subscriber
        /// reaches the engine's caller.
        /// </summary>
        private void Events_NotifyOneTouchPressed() {
            if (OneTouchPressedEvent != null) {
                OneTouchPressedEvent();
            }
        }
    }

    public class ErrorEventArgs : EventArgs {
        public uint ErrCode;

        public ErrorEventArgs(uint errCode) {
            this.ErrCode = errCode;
        }
    }

    public class ActionEventArgs : EventArgs {
        public bool FileMode;
        public UsageActionSimple Action;

        public ActionEventArgs(UsageActionSimple action) {
            this.Action = action;
            // Computed once from the action: true for ExportingFile and ImportingFile, false for
            // the scan actions. It decides which settings UsageStatistics reads.
            this.FileMode = this.Action == UsageActionSimple.ExportingFile || this.Action == UsageActionSimple.ImportingFile;
        }
    }
}
