namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the different scanner families.
    /// </summary>
    public enum ScannerFamilyType
    {
        /// <summary>
        /// Define the scanner family to ScanWing.
        /// </summary>
        ScanWing = 0,

        /// <summary>
        /// Define the scanner family to XWing24.
        /// </summary>
        XWing24 = 1,

        /// <summary>
        /// Define the scanner family to XWing44.
        /// </summary>
        XWing44 = 2,

        /// <summary>
        /// Define the scanner family to LightWing.
        /// </summary>
        LightWing = 3,

        /// <summary>
        /// Define the scanner family to CISTestJig.
        /// </summary>
        CISTestJig = 4,

        /// <summary>
        /// Define the scanner family to TopWing42.
        /// </summary>
        TopWing42 = 5,

        /// <summary>
        /// Define the scanner family to DragonWing.
        /// </summary>
        DragonWing = 6,

        /// <summary>
        /// Define the scanner family to SingWing.
        /// </summary>
        SingWing = 7,

        /// <summary>
        /// Define the scanner family to EWing24.
        /// </summary>
        EWing24 = 8,

        /// <summary>
        /// Define the scanner family to EWing44.
        /// </summary>
        EWing44 = 9,

        /// <summary>
        /// Define the scanner family to LightWing2.
        /// </summary>
        LightWing2 = 10,

        /// <summary>
        /// Define the scanner family to eFlex.
        /// </summary>
        eFlex = 11,

        /// <summary>
        /// Define the scanner family to DualLed24.
        /// </summary>
        DualLed24 = 12,

        /// <summary>
        /// Define the scanner family to DualLed44.
        /// </summary>
        DualLed44 = 13,

        /// <summary>
        /// Define the scanner family to a demo scanner.
        /// </summary>
        DemoScanner = 254,

        /// <summary>
        /// No scanner.
        /// </summary>
        NoSoftwareScanner = 255
    }
}
