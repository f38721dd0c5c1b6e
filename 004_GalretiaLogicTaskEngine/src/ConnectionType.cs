namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines what class of connection a printer (or scanner) uses.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Define the printer connection type to Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Define the printer connection type to USB (Universal Serial Bus).
        /// </summary>
        Usb = 1,

        /// <summary>
        /// Define the printer connection type to SCSI (Small Computer Systems Interface).
        /// </summary>
        Scsi = 2,

        /// <summary>
        /// Define the printer connection type to Firewire (IEEE 1394).
        /// </summary>
        Firewire = 3,

        /// <summary>
        /// Define the printer connection type to Ethernet.
        /// </summary>
        Ethernet = 4
    }
}
