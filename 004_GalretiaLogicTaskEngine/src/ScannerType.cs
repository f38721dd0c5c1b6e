namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the kind of scanner.
    /// </summary>
    public enum ScannerType
    {
        /// <summary>
        /// Define the scanner to a wide format scanner.
        /// </summary>
        WideFormat = 0,

        /// <summary>
        /// Define the scanner to a flatbed scanner.
        /// </summary>
        Flatbed = 1
    }
}
