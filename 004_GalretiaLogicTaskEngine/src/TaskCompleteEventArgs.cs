namespace Galretia.Logic.TaskEngine
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Class TaskCompleteEventArgs.
    /// </summary>
    public class TaskCompleteEventArgs : AsyncCompletedEventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCompleteEventArgs"/> class.
        /// </summary>
        /// <param name="task">Currently running task.</param>
        /// <param name="error">Error status in a case of exception.</param>
        /// <param name="canceled">if set to <c>true</c> the <see cref="TaskCompleteEventArgs" /> was canceled.</param>
        /// <param name="userState">The user state.</param>
        internal TaskCompleteEventArgs(TaskType task, Exception error, bool canceled, object userState)
            : base(error, canceled, userState)
        {
            // Records which task finished so handlers sharing one completion event can tell tasks
            // apart.
            this.Task = task;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the current task.
        /// </summary>
        public TaskType Task { get; private set; }

        #endregion
    }
}
