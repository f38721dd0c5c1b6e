namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the color mode a scanner uses.
    /// </summary>
    public enum ScanModeType
    {
        /// <summary>
        /// The scanner uses the threshold mode.
        /// </summary>
        BWTHRESHOLD = 0,

        /// <summary>
        /// The scanner uses the adaptive threshold mode.
        /// </summary>
        BWADAPTIVE = 1,

        /// <summary>
        /// The scanner uses the adaptive grayscale mode.
        /// </summary>
        GRAYTONE = 2,

        /// <summary>
        /// The scanner uses the 24 bit color mode.
        /// </summary>
        COLOR24BIT = 100,

        /// <summary>
        /// The scanner uses the 8 bit color indexed mode.
        /// </summary>
        COLORINDEXED = 101
    }
}
