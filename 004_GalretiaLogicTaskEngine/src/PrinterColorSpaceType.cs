namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines what kind of colors to use.
    /// </summary>
    public enum PrinterColorSpaceType
    {
        /// <summary>
        /// Define the printer color space type to SRGB (Standard Red Green Blue).
        /// </summary>
        SRGB = 0,

        /// <summary>
        /// Define the printer color space type to AdobeRGB (Adobe Red Green Blue).
        /// </summary>
        AdobeRGB = 1,

        /// <summary>
        /// Define the printer color space type to DeviceRGB.
        /// </summary>
        DeviceRGB = 2
    }
}
