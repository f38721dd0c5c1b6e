namespace Galretia.Logic.TaskEngine
{
    /// <summary>
    /// Defines the light settings for a scanner.
    /// </summary>
    public enum LightSourceType
    {
        /// <summary>
        /// Define the light source to come from both the top and bottom CCD/CIS element.
        /// </summary>
        Dual = 0,

        /// <summary>
        /// Define the light source to come from the bottom CCD/CIS element.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Define the light source to come from the top CCD/CIS element.
        /// </summary>
        Top = 2
    }
}
