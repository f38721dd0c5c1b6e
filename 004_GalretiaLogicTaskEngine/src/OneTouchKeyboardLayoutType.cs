namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines a control panel layout.
    /// </summary>
    public enum OneTouchKeyboardLayoutType
    {
        /// <summary>
        /// Defines a control panel with three buttons: 1, 2 and 3.
        /// </summary>
        SDButtons_1And2And3 = 0,

        /// <summary>
        /// Defines a control panel with the buttons Scan, Copy, and Send To Email.
        /// </summary>
        HDButtons_ScanCopyEmail = 1,

        /// <summary>
        /// Defines a control panel with a dotted button and the buttons Scan, Copy, and Send to Email.
        /// </summary>
        TWButtons_DottedScanCopyEmail = 2
    }
}
