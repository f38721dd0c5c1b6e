namespace Galretia.Logic.TaskEngine
{
    using System;
    using System.ComponentModel;
    using System.Threading;

    /// <summary>
    /// Class TaskState.
    /// </summary>
    internal class TaskState
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskState"/> class.
        /// </summary>
        /// <param name="task">Running task.</param>
        /// <param name="asyncOp">The async operation.</param>
        public TaskState(TaskType task, AsyncOperation asyncOp)
        {
            // The task and its async operation are kept together so completion can be reported on
            // the caller's context.
            this.task = task;
            this.asyncOp = asyncOp;
            // Starts unsignaled; one Set releases a single waiter and then resets automatically,
            // so each wait matches one completion.
            this.completeEvent = new AutoResetEvent(false);
        }

        #endregion

        #region Fields

        /// <summary>
        /// The async operation
        /// </summary>
        public AsyncOperation asyncOp;

        /// <summary>
        /// Exception occurred during task execution.
        /// </summary>
        public Exception exception;

        /// <summary>
        /// Occurs when task is complete.
        /// </summary>
        public AutoResetEvent completeEvent;

        /// <summary>
        /// The current running task.
        /// </summary>
        public TaskType task;

        #endregion
    }
}
