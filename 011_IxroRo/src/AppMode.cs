using System;

namespace IxroRo
{
    /// <summary>
    /// Application-wide display settings set by the host program.
    /// </summary>
    public static class AppMode
    {
        /// <summary>
        /// Touch screen mode: on-screen keyboards and larger touch targets.
        /// </summary>
        public static bool TouchMode { get; set; }

        /// <summary>
        /// Set while the host builds its screens; layout passes are skipped meanwhile.
        /// </summary>
        public static bool InitalizingUI { get; set; }

        public static double CurrentFontScaleFactor { get; set; } = 1.0;

        /// <summary>
        /// Scales a pixel value by the current font scale factor, for example 250 at 1.2 gives 300.
        /// </summary>
        public static int FontScaledValue(int value)
        {
            return Convert.ToInt32(value * CurrentFontScaleFactor);
        }
    }
}
