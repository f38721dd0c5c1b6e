namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the current state of the scanner.
    /// </summary>
    public enum ScanStatusType
    {
        /// <summary>
        /// Scanner is in an unknown state.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Scanner is in programming mode.
        /// </summary>
        ProgrammingMode = 1,

        /// <summary>
        /// Scanner is initializing.
        /// </summary>
        Initializing = 2,

        /// <summary>
        /// Scanner is warming up.
        /// </summary>
        WarmingUp = 3,

        /// <summary>
        /// Scanner is ready.
        /// </summary>
        Ready = 4,

        /// <summary>
        /// Scanner is in an error state.
        /// </summary>
        Error = 5,

        /// <summary>
        /// Scanner is in a testing mode.
        /// </summary>
        TestMode = 6,

        /// <summary>
        /// Scanner is running a self test.
        /// </summary>
        SelfTest = 7,

        /// <summary>
        /// Scanner is calibrating.
        /// </summary>
        Calibrating = 8,

        /// <summary>
        /// Scanner is automatically adjusting.
        /// </summary>
        AutoAdjusting = 9,

        /// <summary>
        /// Scanner is in a standby state.
        /// </summary>
        Standby = 10
    }
}
