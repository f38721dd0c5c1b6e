namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the individual types of image data providers.
    /// </summary>
    public enum ImageDataProvider
    {
        /// <summary>
        /// Define the image provider to a hardware scanner.
        /// </summary>
        Scanner = 0,

        /// <summary>
        /// Define the image provider to a disk file.
        /// </summary>
        FileInput = 1,

        /// <summary>
        /// Define the image provider to a disk file ready to be written to.
        /// </summary>
        FileOutput = 2,

        /// <summary>
        /// Define the image provider to a hardware printer.
        /// </summary>
        Printer = 3,

        /// <summary>
        /// Define the image provider to be used for filter data.
        /// </summary>
        FilterData = 4,

        /// <summary>
        /// Define the image provider from another source/destination.
        /// </summary>
        Progress = 5
    }
}
