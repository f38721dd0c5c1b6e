/*
 * Declares the option sets used by the settings groups: scan bit depth, optimization, eject side,
 * output destination, file-exists handling, one-touch mode, color management and image-format
 * options. No member sets an explicit value, so each member's integer is its position counted from
 * zero, for example DestinationType.Stitcher is 8; inserting or reordering members changes the
 * numbers of those that follow.
 */
namespace Galretia.Logic.Settings.Group
{
    public enum ScanBitModeType
    {
        SCANMODE_8BIT,
        SCANMODE_24BIT
    }

    public enum OptimizeMethodType
    {
        SPEED,
        QUALITY
    }

    public enum EjectMethodType
    {
        EJECTBACK,
        EJECTFRONT
    }

    /// <summary>
    /// Combined destinations such as DataManagerAndFile are separate values, not flags:
    /// DataManagerAndFile is 5, not a bitwise mix of DataManager (4) and FILE (0).
    /// </summary>
    public enum DestinationType
    {
        FILE,
        VIEWER,
        PRINTER,
        TWAIN,
        DataManager,
        DataManagerAndFile,
        DataManagerAndPrinter,
        DataManagerAndTwain,
        Stitcher
    }

    public enum FileDestinationType
    {
        FOLDER,
        EMAIL
    }

    public enum IfFileExistsType
    {
        ASK,
        OVERWRITE,
        RENAME
    }

    /// <summary>
    /// Unknown is 0, so an unassigned OneTouchModeType field reads as Unknown.
    /// </summary>
    public enum OneTouchModeType
    {
        Unknown,
        Scan,
        Copy,
        Start
    }

    public enum ColorManagementType
    {
        OFF,
        ICC,
        CLC
    }

    public enum IccRenderIntentType
    {
        PERCEPTUAL,
        SATURATION,
        RELATIVE_COLORIMETRIC,
        ABSOLUTE_COLORIMETRIC
    }

    public enum ColorSpaceType
    {
        sRGB,
        AdobeRGB,
        DeviceRGB
    }

    public enum BwaMethodType
    {
        BWANormal,
        BWAGrayscale
    }

    public enum BmpCompressionType
    {
        Uncompressed,
        RunLengthEncoded
    }

    public enum BmpDirectionType
    {
        BottomUp,
        TopDown
    }

    public enum Jpeg2000CompressionModeType
    {
        FixedRatio,
        FixedFileSize,
        Lossless
    }

    public enum CalsSubTypeType
    {
        Type1,
        Type2,
        Type4
    }

    public enum CalsOrientationType
    {
        Deg0,
        Deg90,
        Deg180,
        Deg270
    }

    public enum TiffCompressionType
    {
        LZW,
        Packbit,
        Uncompressed
    }

    /// <summary>
    /// Packbit is 2 here but 1 in TiffCompressionType, so casting between the two enums does not
    /// preserve the name.
    /// </summary>
    public enum TiffBwCompressionType
    {
        Group3,
        Group4,
        Packbit,
        Uncompressed
    }

    public enum TiffByteOrderType
    {
        Intel,
        Motorola
    }

    public enum DwfBwCompressionType
    {
        Group3,
        Group4,
        LZW,
        Packbit,
        Uncompressed
    }
}
