namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines a file format type.
    /// </summary>
    public enum FormatType
    {
        /// <summary>
        /// Define the format type to BMP (Windows Bitmap).
        /// </summary>
        Bmp = 0,

        /// <summary>
        /// Define the format type to CALS (Continuous Acquisition and Life-Cycle Support).
        /// </summary>
        Cals = 1,

        /// <summary>
        /// Define the format type to Jpg (Joint Photographic Experts Group).
        /// </summary>
        Jpeg = 2,

        /// <summary>
        /// Define the format type to Jpg2000 (Joint Photographic Experts Group 2000).
        /// </summary>
        Jpeg2000 = 3,

        /// <summary>
        /// Define the format type to Pdf (Portable Document Format).
        /// </summary>
        Pdf = 4,

        /// <summary>
        /// Define the format type to Tiff (Tagged Image File Format).
        /// </summary>
        Tiff = 5,

        /// <summary>
        /// Define the format type to Dwf (Design Web Format).
        /// </summary>
        Dwf = 6,

        /// <summary>
        /// Define the format type to Png (Portable Network Graphics).
        /// </summary>
        Png = 7
    }
}
