namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines a software option.
    /// </summary>
    public enum SoftwareOptionType
    {
        /// <summary>
        /// Define to Default.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Define to HP_T520.
        /// </summary>
        HP_T520 = 1,

        /// <summary>
        /// Define to HP_T7100.
        /// </summary>
        HP_T7100 = 2, 

        /// <summary>
        /// Define to HP_PRINTERS.
        /// </summary>
        HP_PRINTERS = 3,

        /// <summary>
        /// Define to CANON_PRINTERS.
        /// </summary>
        CANON_PRINTERS = 4,

        /// <summary>
        /// Define to EPSON_PRINTERS.
        /// </summary>
        EPSON_PRINTERS = 5,

        /// <summary>
        /// Define to MUTOH_PRINTERS.
        /// </summary>
        MUTOH_PRINTERS = 6
    }
}
