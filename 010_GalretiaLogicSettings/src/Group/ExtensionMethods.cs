/*
 * Gives enum helpers for settings. ToLocalizedString maps each known colour space to its resource
 * text. IsTwain tells whether a destination type includes TWAIN.
 */
using Galretia.Logic.Primitives;
using DalneRio;
using Resource = Galretia.Logic.Settings.Properties.Resource;

namespace Galretia.Logic.Settings.Group
{
    public static class ExtensionMethods
    {
        public static string ToLocalizedString(this ColorSpaceType colorSpace)
        {
            switch (colorSpace)
            {
                // An unknown colour space is logged as a warning and returned by its enum name, so
                // callers still get text to show.
                default:
                    Log.WriteLine(Log.Level.Warning,
                                  string.Format("Unknown color space ({0})", colorSpace));
                    return colorSpace.ToString();
                case ColorSpaceType.sRGB:
                    return Resource.ColorSpace_sRGB;
                case ColorSpaceType.AdobeRGB:
                    return Resource.ColorSpace_AdobeRGB;
                case ColorSpaceType.DeviceRGB:
                    return Resource.ColorSpace_DeviceRGB;
            }
        }

        public static bool IsTwain(this DestinationType destinationType)
        {
            // Both the plain TWAIN destination and the combined DataManagerAndTwain one count as
            // TWAIN, and every other destination returns false.
            switch (destinationType)
            {
                    case DestinationType.TWAIN:
                    case DestinationType.DataManagerAndTwain:
                    return true;
                default:
                    return false;
            }
        }
    }
}
