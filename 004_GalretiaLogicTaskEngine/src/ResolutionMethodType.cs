namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the method to scan to image anitaliasing.
    /// </summary>
    public enum ResolutionMethodType
    {
        /// <summary>
        /// Define the scan to image anitaliasing to Normal.
        /// </summary>
        NORMAL = 0,

        /// <summary>
        /// Define the scan to image anitaliasing to Turbo.
        /// </summary>
        TURBO = 1,

        /// <summary>
        /// Define the scan to image anitaliasing to Antialiasing.
        /// </summary>
        ANTIALIASING = 2
    }
}
