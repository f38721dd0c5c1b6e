namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the camera type of a scanner.
    /// </summary>
    public enum CameraTechnologyType
    {
        /// <summary>
        /// Define the camera type to CCD (Charged Couple Device).
        /// </summary>
        CCD = 0,

        /// <summary>
        /// Define the camera type to CIS (Contact Image Sensor).
        /// </summary>
        CIS = 1
    }
}
