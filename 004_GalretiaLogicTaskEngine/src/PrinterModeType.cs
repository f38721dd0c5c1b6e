using System;

namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the printer mode.
    /// </summary>
    [Flags]
    public enum PrinterModeType
    {
        /// <summary>
        /// There is no printer.
        /// </summary>
        None = 0,

        /// <summary>
        /// This printer uses the USB connection.
        /// </summary>
        Usb = 1,

        /// <summary>
        /// This printer uses the default connection.
        /// </summary>
        Default = 2
    }
}
