namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the status of a scanner.
    /// </summary>
    public enum OriginalStatusType
    {
        //NotReady Enumerations
        #region Scanner Status Is Not Ready Enumerations
        /// <summary>
        /// Media is not loaded in the scanner.
        /// </summary>
        NoMedia = 0x00,

        /// <summary>
        /// Original has been ejected.
        /// </summary>
        NotReady_OriginalEjected = 0x10,

        /// <summary>
        /// Original has been inserted.
        /// </summary>
        NotReady_OriginalInserted = 0x11,

        /// <summary>
        /// Original position is unknown.
        /// </summary>
        NotReady_OriginalPositionUnknown = 0x12,

        /// <summary>
        /// The original paper has jammed.
        /// </summary>
        NotReady_PaperJam = 0x13,

        /// <summary>
        /// The scanner lid is open.
        /// </summary>
        NotReady_LidOpen = 0x14,
        #endregion

        //Busy Enumerations
        #region Scanner Status Is Busy Enumerations
        /// <summary>
        /// Scanner is busy loading the original.
        /// </summary>
        Busy_LoadingOriginal = 0x20,

        /// <summary>
        /// Scanner is busy moving the original.
        /// </summary>
        Busy_MovingOriginal = 0x21,

        /// <summary>
        /// Scanner is busy positioning the original.
        /// </summary>
        Busy_PositioningOriginal = 0x22,

        /// <summary>
        /// Scanner is busy ejecting the original.
        /// </summary>
        Busy_EjectingOriginal = 0x23,

        /// <summary>
        /// Scanner is busy scanning the original.
        /// </summary>
        Busy_ScanningOriginal = 0x24,

        /// <summary>
        /// Scanner is busy performing basic calibration.
        /// </summary>
        Busy_BasicCalibration = 0x25,
        #endregion

        //Ready Enumerations
        #region Scanner Status Is Ready Enumerations
        /// <summary>
        /// Scanner has loaded the original and is ready.
        /// </summary>
        Ready_Loaded = 0x30,

        /// <summary>
        /// Paper has moved.
        /// </summary>
        Ready_PaperMoved = 0x31
        #endregion
    }
}
