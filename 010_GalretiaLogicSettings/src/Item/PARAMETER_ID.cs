/*
 * Assigns a fixed integer id to every parameter the settings layer can name, grouped into
 * hex-numbered regions that are each bracketed by a FIRST_ID and a LAST_ID marker entry. Most
 * settings have two ids: one for the value and a companion IN_PRESET id, but the order and the gap
 * between the two change from region to region. Almost every member has an explicit value, so
 * reordering lines does not renumber them. C# accepts duplicate enum values without complaint, so
 * a new id must be checked by hand against the numbers already used.
 */
using AMS.Profile;

namespace Galretia.Logic.Settings.Item
{
    /*!
        This contains all possible parameters in the system that can be identified, but are not limited to user settable parameters.
        */
    public enum PARAMETER_ID
    {
        /// <summary>
        /// As the zero member, this is what default(PARAMETER_ID) and any unassigned field of this
        /// type read as.
        /// </summary>
        NONE = 0,

        /// <summary>
        /// Here the value id comes first and its IN_PRESET flag follows at value plus one, 0x0001
        /// then 0x0002.
        /// </summary>
        TASK = 0x0001,
        TASK_IN_PRESET = 0x0002,
        
        #region Batch

        /// <summary>
        /// These ids sit below BATCH_FIRST_ID (0x20), so they are outside every FIRST_ID/LAST_ID
        /// bracket, and 0x17 to 0x1E are unused.
        /// </summary>
        SCAN_PRESET = 0x0010,
        FILE_PRESET = 0x0011,
        SCAN_REGION = 0x0012,
        HISTORY_GROUP = 0x0013,
        INPUTSIZE_HISTORY_GROUP = 0x0014,
        OUTPUTSIZE_HISTORY_GROUP = 0x0015,
        INPUTOUTPUTSIZE_HISTORY_GROUP =0x0016,


        /// <summary>
        /// 0x1F is one below BATCH_FIRST_ID, so a range test against the batch bracket does not
        /// include it.
        /// </summary>
        PRESET_GUID = 0x001F,

        /// <summary>
        /// Both value ids come first (0x21, 0x22) and their IN_PRESET flags follow as a block
        /// (0x23, 0x24), so a flag here is value plus two, not plus one.
        /// </summary>
        BATCH_FIRST_ID = 0x0020,
        BATCH_SCAN = 0x0021,
        BATCH_VIEW = 0x0022,
        BATCH_SCAN_IN_PRESET = 0x0023,
        BATCH_VIEW_IN_PRESET = 0x0024,
        BATCH_APPLY_FILTERS_TO_BATCH_CONVERT = 0x0025,
        BATCH_APPLY_FILTERS_TO_BATCH_CONVERT_IN_PRESET = 0x0026,
        BATCH_APPLY_FILTERS_TO_BATCH_PRINT = 0x0027,
        BATCH_APPLY_FILTERS_TO_BATCH_PRINT_IN_PRESET = 0x0028,
        /// <summary>
        /// The marker is one above the last real batch id (0x28), so real members lie strictly
        /// between 0x20 and 0x29.
        /// </summary>
        BATCH_LAST_ID = 0x0029,
        #endregion

        #region Custom
        /// <summary>
        /// CUSTOM_TOUCH_IMAGE_IN_PRESET has no value partner, while the later pairs put the value
        /// first and the IN_PRESET flag at value plus one, e.g. 0x38 and 0x39.
        /// </summary>
        CUSTOM_FIRST_ID = 0x0030,

        CUSTOM_TOUCH_IMAGE_IN_PRESET = 0x0031,
        CUSTOM_MANUAL_SIZE = 0x0032,
        CUSTOM_CURRENT_TYPE_PRESET = 0x0033,
        CUSTOM_ACCEPT_BEFORE_PRINT = 0x0034,
        CUSTOM_RESOLUTION_BACKUP_SCAN = 0x0035,
        CUSTOM_RESOLUTION_BACKUP_COPY = 0x0036,
        CUSTOM_DESTINATION_SETTINGS_ID = 0x0037,
        CUSTOM_CURRENT_PRESET = 0x0038,
        CUSTOM_CURRENT_PRESET_IN_PRESET = 0x0039,
        CUSTOM_MEMORY_RESIDENT_TWAIN = 0x003A,
        CUSTOM_MEMORY_RESIDENT_TWAIN_IN_PRESET = 0x003B,
        CUSTOM_CURRENT_MEDIA_WIDTH = 0x003C,
        CUSTOM_CURRENT_MEDIA_WIDTH_IN_PRESET = 0x003D,
        

        /// <summary>
        /// One past 0x3D, the last real custom id; 0x3F to 0x4F are unused, which leaves room
        /// before the next bracket.
        /// </summary>
        CUSTOM_LAST_ID = 0x003E,

        /// <summary>
        /// A second, separate bracket inside the Custom region, so the ids 0x51 to 0x54 lie outside
        /// CUSTOM_FIRST_ID..CUSTOM_LAST_ID.
        /// </summary>
        CUSTOM_ORIGINAL_FIRST_ID = 0x0050,

        CUSTOM_ORIGINAL_IN_PRESET = 0x0051,
        CUSTOM_ORIGINAL_SCANRESOLUTIONFAST = 0x0052,
        CUSTOM_ORIGINAL_SCANRESOLUTIONNORMAL = 0x0053,
        CUSTOM_ORIGINAL_SCANRESOLUTIONBEST = 0x0054,
        CUSTOM_ORIGINAL_LAST_ID = 0x0055,

        #endregion

        /// <summary>
        /// Stands alone between the custom ids and the scanner block and belongs to no bracket.
        /// </summary>
        PAPERLIST = 0x100,

        #region Scanner

        /// <summary>
        /// From this region on, each region starts at a round base (0x200, 0x300, 0x500, ...), so
        /// the hundreds hex digit names the region: 0x265 lies in the 0x200 scanner block.
        /// </summary>
        SCAN_FIRST_ID = 0x0200,

        /// <summary>
        /// In this first part of the scanner block the IN_PRESET flag comes before its value:
        /// SCAN_MODE_IN_PRESET 0x206 is SCAN_MODE 0x207 minus one.
        /// </summary>
        SCAN_SCANNER_IN_PRESET = 0x0201,
        SCAN_SCANNER = 0x0202,
        SCAN_RESOLUTION_IN_PRESET = 0x0203,
        /// <summary>
        /// One flag, 0x203, comes before two values, SCAN_RESOLUTIONMETHOD 0x204 and
        /// SCAN_RESOLUTION 0x205.
        /// </summary>
        SCAN_RESOLUTIONMETHOD = 0x0204,
        SCAN_RESOLUTION = 0x0205,
        SCAN_MODE_IN_PRESET = 0x0206,
        SCAN_MODE = 0x0207,
        SCAN_INVERT_IN_PRESET = 0x0208,
        SCAN_INVERT = 0x0209,
        SCAN_MIRROR_IN_PRESET = 0x020A,
        SCAN_MIRROR = 0x020B,
        SCAN_THRESHOLD_IN_PRESET = 0x020C,
        SCAN_THRESHOLD = 0x020D,
        SCAN_BLUR_IN_PRESET = 0x020E,
        SCAN_BLUR = 0x020F,
        SCAN_LEVEL_IN_PRESET = 0x0210,
        SCAN_LEVEL = 0x0211,
        /// <summary>
        /// A single IN_PRESET id, 0x212, comes before four value ids, 0x213 through 0x216; the
        /// unsharp and balance groups below are laid out the same way.
        /// </summary>
        SCAN_BWPOINT_IN_PRESET = 0x0212,
        SCAN_WHITEPOINT = 0x0213,
        SCAN_BLACKPOINT = 0x0214,
        SCAN_AUTO_WHITEPOINT = 0x0215,
        SCAN_AUTO_BLACKPOINT = 0x0216,
        SCAN_UNSHARP_IN_PRESET = 0x0217,
        SCAN_UNSHARP_RADIUS = 0x0218,
        SCAN_UNSHARP_INTENSITY = 0x0219,
        SCAN_UNSHARP_THRESHOLD = 0x021A,
        SCAN_GAMMA_IN_PRESET = 0x021B,
        SCAN_GAMMA = 0x021C,
        SCAN_INDEXCOLOR_IN_PRESET = 0x021D,
        SCAN_INDEXCOLOR_MAP = 0x021E,
        SCAN_INDEXCOLOR_SHOW_IN_VIEWER = 0x021F,
        SCAN_AUTO_INDEXCOLOR = 0x0220, 
        SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS= 0x0221,
        SCAN_LUTFILE_IN_PRESET = 0x0222,
        SCAN_SATURATION_IN_PRESET = 0x0223,
        SCAN_SATURATION = 0x0224,
        SCAN_BALANCE_IN_PRESET = 0x0225,
        SCAN_BALANCE = 0x0226,
        SCAN_BALANCER = 0x0227,
        SCAN_BALANCEG = 0x0228,
        SCAN_BALANCEB = 0x0229,
        SCAN_BRIGHTNESS_IN_PRESET = 0x022A,
        SCAN_BRIGHTNESS = 0x022B,
        SCAN_CONTRAST_IN_PRESET = 0x022C,
        SCAN_CONTRAST = 0x022D,
        SCAN_DESPECLE_IN_PRESET = 0x022E,
        SCAN_DESPECLE = 0x022F,
        SCAN_HOLEFILLING_IN_PRESET = 0x0230,
        SCAN_HOLEFILLING = 0x0231,
        /// <summary>
        /// From here on the order reverses and the value comes first: SCAN_SOFTLOAD 0x244 is
        /// followed by SCAN_SOFTLOAD_IN_PRESET 0x245.
        /// </summary>
        SCAN_ENHANCE_GRAY = 0x0232,
        SCAN_ENHANCE_GRAY_IN_PRESET = 0x0233,
        SCAN_AUTO_ENHANCE_WHITE = 0x0234,
        SCAN_AUTO_ENHANCE_WHITE_IN_PRESET = 0x0235,
        SCAN_AUTO_ENHANCE_BLACK = 0x0236,
        SCAN_AUTO_ENHANCE_BLACK_IN_PRESET = 0x0237,
        SCAN_ENHANCE_WHITE = 0x0238,
        SCAN_ENHANCE_WHITE_IN_PRESET = 0x0239,
        SCAN_ENHANCE_BLACK = 0x023A,
        SCAN_ENHANCE_BLACK_IN_PRESET = 0x023B,
        SCAN_AUTOALIGN = 0x023C,
        SCAN_AUTOALIGN_IN_PRESET = 0x023D,
        SCAN_ALIGN = 0x023E,
        SCAN_ALIGN_IN_PRESET = 0x023F,
        SCAN_FIXED_ROTATION = 0x0240,
        SCAN_FIXED_ROTATION_IN_PRESET = 0x0241,
        SCAN_FILLCOLOR = 0x0242,
        SCAN_FILLCOLOR_IN_PRESET = 0x0243,
        SCAN_SOFTLOAD = 0x0244,
        SCAN_SOFTLOAD_IN_PRESET = 0x0245,
        SCAN_EJECTMETHOD = 0x0246,
        SCAN_EJECTMETHOD_IN_PRESET = 0x0247,
        /// <summary>
        /// The ids from 0x248 to 0x261 have no IN_PRESET partner of their own; the only flag among
        /// them is SCAN_OPTION_SETTINGS_IN_PRESET at 0x25D.
        /// </summary>
        SCAN_ALE = 0x0248,
        SCAN_HIGHQUALITY = 0x0249,
        SCAN_AUTOPAPERLOAD = 0x24A,
        SCAN_AUTOLOADDELAY = 0x24B,
        SCAN_STITCHINGAB = 0x24C,
        SCAN_STITCHINGBC = 0x24D,
        SCAN_STITCHINGCD = 0x24E,
        SCAN_STITCHINGDE = 0x24F,
        SCAN_STITCHINGEF = 0x250,
        SCAN_STITCHINGFG = 0x251,
        SCAN_STITCHINGGH = 0x252,
        SCAN_VERTICALADJUSTMENTFACTOR = 0x253,
        SCAN_TOPOFFSET = 0x254,
        SCAN_LEFTOFFSET = 0x255,
        SCAN_BOTTOMOFFSET = 0x256,
        SCAN_SCANSPEEDLIMITUSB = 0x257,
        SCAN_SCANSPEEDLIMITFIREWIRE = 0x258,
        SCAN_SCANSPEEDLIMITETHERNET = 0x259,
        SCAN_STITCHTHIN = 0x25A,
        SCAN_STITCHTHICK = 0x25B,
        SCAN_FASTLOAD = 0x25C,
        SCAN_OPTION_SETTINGS_IN_PRESET = 0x25D,
        SCAN_HORIZONTALADJUSTMENTFACTOR = 0x25E,
        SCAN_EHA = 0x25F,
        SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS = 0x260,
        SCAN_LIGHT_SOURCE = 0x261,
        SCAN_LEVEL2012_IN_PRESET = 0x262,
        SCAN_LEVEL2012 = 0x263,
        SCAN_BWAMETHOD_IN_PRESET = 0x264,
        SCAN_BWAMETHOD = 0x265,
        /// <summary>
        /// One above SCAN_BWAMETHOD (0x265), the last real scanner id.
        /// </summary>
        SCAN_LAST_ID = 0x0266,

        #endregion

        #region Original

        /// <summary>
        /// 0x400 is never used, so the original block (0x300) is followed directly by the file
        /// block (0x500).
        /// </summary>
        ORIGINAL_FIRST_ID = 0x0300,

        ORIGINAL_SIZEMETHOD_IN_PRESET = 0x0301,
        ORIGINAL_SIZEMETHOD = 0x0302,
        ORIGINAL_OVERSIZE_IN_PRESET = 0x0303,
        ORIGINAL_OVERSIZE = 0x0304,
        ORIGINAL_WIDTH_IN_PRESET = 0x0305,
        ORIGINAL_WIDTH = 0x0306,
        ORIGINAL_LENGHT_IN_PRESET = 0x0307,
        ORIGINAL_LENGHT = 0x0308,
        ORIGINAL_YOFFSET_IN_PRESET = 0x0309,
        ORIGINAL_YOFFSET = 0x030A,
        ORIGINAL_XOFFSET_IN_PRESET = 0x030B,
        ORIGINAL_XOFFSET = 0x030C,
        ORIGINAL_PAPERSIZE_IN_PRESET = 0x030D,
        ORIGINAL_PAPERSIZE = 0x030E,
        /// <summary>
        /// From here the value comes before its flag, the reverse of the pairs above: 0x30F then
        /// 0x310.
        /// </summary>
        ORIGINAL_AUTOWIDTHLIMIT = 0x030F,
        ORIGINAL_AUTOWIDTHLIMIT_IN_PRESET = 0x0310,
        ORIGINAL_USE_AUTOWIDTHLIMIT = 0x0311,
        ORIGINAL_USE_AUTOWIDTHLIMIT_IN_PRESET = 0x0312,
        ORIGINAL_AUTOSIZEMETHOD = 0x0313,
        ORIGINAL_OFFSETLOAD = 0x0314,
        ORIGINAL_OFFSETLOAD_IN_PRESET = 0x0315,
        

        ORIGINAL_LAST_ID = 0x0316,

        #endregion

        #region File

        /// <summary>
        /// Many names repeat the scanner block, but there is no fixed offset between the two:
        /// SCAN_MODE 0x207 to FILE_MODE 0x502 is 0x2FB, while SCAN_LEVEL2012 0x263 to
        /// FILE_LEVEL2012 0x540 is 0x2DD.
        /// </summary>
        FILE_FIRST_ID = 0x500,

        FILE_MODE_IN_PRESET = 0x0501,
        FILE_MODE = 0x0502,
        /// <summary>
        /// This id has no scanner counterpart and no IN_PRESET partner, and it sits between the
        /// mode pair and the invert pair.
        /// </summary>
        FILE_INPUTOUTPUT_SIZE = 0x0503,
        FILE_INVERT_IN_PRESET = 0x0504,
        FILE_INVERT = 0x0505,
        FILE_MIRROR_IN_PRESET = 0x0506,
        FILE_MIRROR = 0x0507,
        FILE_THRESHOLD_IN_PRESET = 0x0508,
        FILE_THRESHOLD = 0x0509,
        FILE_BLUR_IN_PRESET = 0x050A,
        FILE_BLUR = 0x050B,
        FILE_LEVEL_IN_PRESET = 0x050C,
        FILE_LEVEL = 0x050D,
        FILE_BWPOINT_IN_PRESET = 0x050E,
        FILE_WHITEPOINT = 0x050F,
        FILE_BLACKPOINT = 0x0510,
        FILE_AUTO_WHITEPOINT = 0x0511,
        FILE_AUTO_BLACKPOINT = 0x0512,
        FILE_UNSHARP_IN_PRESET = 0x0513,
        FILE_UNSHARP_RADIUS = 0x0514,
        FILE_UNSHARP_INTENSITY = 0x0515,
        FILE_UNSHARP_THRESHOLD = 0x0516,
        FILE_GAMMA_IN_PRESET = 0x0517,
        FILE_GAMMA = 0x0518,
        FILE_INDEXCOLOR_IN_PRESET = 0x0519,
        FILE_INDEXCOLOR_MAP = 0x051A,
        FILE_INDEXCOLOR_SHOW_IN_VIEWER = 0x051B,
        FILE_AUTO_INDEXCOLOR = 0x051C,
        FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS = 0x051D,
        FILE_SATURATION_IN_PRESET = 0x051E,
        FILE_SATURATION = 0x051F,
        FILE_BALANCE_IN_PRESET = 0x0520,
        FILE_BALANCE = 0x0521,
        FILE_BALANCER = 0x0522,
        FILE_BALANCEG = 0x0523,
        FILE_BALANCEB = 0x0524,
        FILE_BRIGHTNESS_IN_PRESET = 0x0525,
        FILE_BRIGHTNESS = 0x0526,
        FILE_CONTRAST_IN_PRESET = 0x0527,
        FILE_CONTRAST = 0x0528,
        FILE_DESPECLE_IN_PRESET = 0x0529,
        FILE_DESPECLE = 0x052A,
        FILE_HOLEFILLING_IN_PRESET = 0x052B,
        FILE_HOLEFILLING = 0x052C,

        /// <summary>
        /// The order changes inside the enhance group: the gray and white pairs put the flag first,
        /// the auto pairs put the value first, and the black pair goes back to flag first.
        /// </summary>
        FILE_ENHANCE_GRAY_IN_PRESET = 0x052D,
        FILE_ENHANCE_GRAY = 0x052E,
        FILE_ENHANCE_WHITE_IN_PRESET = 0x052F,
        FILE_ENHANCE_WHITE = 0x0530,
        FILE_AUTO_ENHANCE_WHITE = 0x0531,
        FILE_AUTO_ENHANCE_WHITE_IN_PRESET = 0x0532,
        FILE_AUTO_ENHANCE_BLACK = 0x0533,
        FILE_AUTO_ENHANCE_BLACK_IN_PRESET = 0x0534,
        FILE_ENHANCE_BLACK_IN_PRESET = 0x0535,
        FILE_ENHANCE_BLACK = 0x0536,
        FILE_AUTOALIGN = 0x0537,
        FILE_AUTOALIGN_IN_PRESET = 0x0538,
        FILE_ALIGN = 0x0539,
        FILE_ALIGN_IN_PRESET = 0x053A,
        FILE_FIXED_ROTATION = 0x053B,
        FILE_FIXED_ROTATION_IN_PRESET = 0x053C,
        FILE_FILLCOLOR = 0x053D,
        FILE_FILLCOLOR_IN_PRESET = 0x053E,
        FILE_LEVEL2012_IN_PRESET = 0x053F,
        FILE_LEVEL2012 = 0x0540,
        FILE_BWAMETHOD_IN_PRESET = 0x0541,
        FILE_BWAMETHOD = 0x0542,

        FILE_LAST_ID = 0x543,

        #endregion

        #region Destination

        /// <summary>
        /// Pairs here mostly put the value first, but two flags are spelled INPRESET without the
        /// underscore, so any search for the IN_PRESET suffix would not find them.
        /// </summary>
        DEST_FIRST_ID = 0x600,

        DEST_SCANMODE = 0x0601,
        DEST_DESTINATION = 0x0602,
        DEST_DESTINATION_IN_PRESET = 0x0603,
        DEST_FILEDESTINATION = 0x0604,
        DEST_FILEDESTINATION_IN_PRESET = 0x0605,
        DEST_FILEFOLDER_IN_PRESET = 0x0606,
        DEST_FILEFOLDER = 0x0607,
        DEST_INHERIT_FILENAME_IN_PRESET = 0x0608,
        DEST_INHERIT_FILENAME = 0x0609,
        DEST_FILENAME_IN_PRESET = 0x060A,
        DEST_FILENAME = 0x060B,
        DEST_FILEFORMAT = 0x060C,
        DEST_FILEFORMAT_IN_PRESET = 0x060D,
        DEST_RECIPIENT_NAME = 0x060E,
        DEST_RECIPIENT_NAME_IN_PRESET = 0x060F,
        DEST_TOADDRESS = 0x0610,
        DEST_TOADDRESS_IN_PRESET = 0x0611,
        DEST_SUBJECT = 0x0612,
        DEST_SUBJECT_IN_PRESET = 0x0613,
        DEST_MESSAGE = 0x0614,
        DEST_MESSAGE_IN_PRESET = 0x0615,
        DEST_FILEMULTIPAGE = 0x0616,
        DEST_FILEMULTIPAGE_IN_PRESET = 0x0617,
        DEST_IFFILEEXISTS = 0x0618,
        DEST_IFFILEEXISTS_INPRESET = 0x0619,
        DEST_FILE_ICC_FILE = 0x61A,
        DEST_FILE_ICC_FILE_INPRESET = 0x61B,
        DEST_PRINTER = 0x61C,
        DEST_PRINTER_IN_PRESET = 0x61D,
        DEST_PRINTCOPIES = 0x61E,
        DEST_PRINTCOPIES_IN_PRESET = 0x61F,
        DEST_PRINTCOLORMANAGEMENTMODE = 0x620,
        DEST_PRINTCOLORMANAGEMENTMODE_IN_PRESET = 0x621,
        DEST_PRINTICCFILESOURCE = 0x622,
        DEST_PRINTICCFILESOURCE_IN_PRESET = 0x623,
        DEST_PRINTICCPROFILEDESTINATION = 0x624,
        DEST_PRINTICCPROFILEDESTINATION_IN_PRESET = 0x625,
        DEST_PRINTICCRENDERINTENT = 0x626,
        DEST_PRINTICCRENDERINTENT_IN_PRESET = 0x627,
        DEST_PRINTMEDIANAME = 0x628,
        DEST_PRINTMEDIANAME_IN_PRESET = 0x629,
        DEST_PRINTCLCPROFILE = 0x062A,
        DEST_PRINTCLCPROFILE_IN_PRESET = 0x062B,
        DEST_PRINTQUALITY = 0x62C,
        DEST_PRINTQUALITY_IN_PRESET = 0x62D,
        DEST_PRINTPAPERSOURCE = 0x62E,
        DEST_PRINTPAPERSOURCE_IN_PRESET = 0x62F,
        DEST_OUTPUTSCALE = 0x630,
        DEST_OUTPUTSCALE_IN_PRESET = 0x631,
        DEST_OUTPUTSIZEMETHOD = 0x632,
        DEST_OUTPUTSIZEMETHOD_IN_PRESET = 0x633,
        DEST_OUTPUTWIDTH = 0x634,
        DEST_OUTPUTWIDTH_IN_PRESET = 0x635,
        DEST_OUTPUTLENGTH = 0x636,
        DEST_OUTPUTLENGTH_IN_PRESET = 0x637,
        DEST_OUTPUTYOFFSET = 0x638,
        DEST_OUTPUTYOFFSET_IN_PRESET = 0x639,
        DEST_OUTPUTXOFFSET = 0x63A,
        DEST_OUTPUTXOFFSET_IN_PRESET = 0x63B,
        /// <summary>
        /// Three thumbnail values share one flag, DEST_THUMBNAIL_IN_PRESET at 0x63F.
        /// </summary>
        DEST_THUMBNAIL_FILENAME = 0x63C,
        DEST_THUMBNAIL_WIDTH = 0x63D,
        DEST_THUMBNAIL_ACTIVATED = 0x63E,
        DEST_THUMBNAIL_IN_PRESET = 0x63F,
        DEST_ADVANCED_PRINTER_PROP = 0x640,

        /// <summary>
        /// The format-specific ids 0x641 to 0x658 have no IN_PRESET partner.
        /// </summary>
        DEST_FILE_BMP_COMPRESSION = 0x641,
        DEST_FILE_BMP_DIRECTION = 0x642,
        DEST_FILE_CALS_ORIENTATION = 0x643,
        DEST_FILE_CALS_SUBTYPE = 0x644,
        DEST_FILE_JPEG_QUALITY = 0x645,
        DEST_FILE_JPEG_SMOOTHING = 0x646,
        DEST_FILE_JPEG2000_PROGRESSIVESCANLAYERS = 0x647,
        DEST_FILE_JPEG2000_COMPRESSIONMODE = 0x648,
        DEST_FILE_JPEG2000_RATIO = 0x649,
        DEST_FILE_JPEG2000_FILESIZE = 0x64A,
        DEST_FILE_PDF_ARCHIVE = 0x64B,
        DEST_FILE_PDF_QUALITY = 0x64C,
        DEST_FILE_PDF_SMOOTHING = 0x64D,
        DEST_FILE_TIFF_CREATE16BITFILEDUPLICATE = 0x64E,
        DEST_FILE_TIFF_BYTEORDER = 0x64F,
        DEST_FILE_TIFF_COMPRESSION = 0x650,
        DEST_FILE_TIFF_BWCOMPRESSION = 0x651,
        DEST_FILE_DWF_QUALITY = 0x652,
        DEST_FILE_DWF_SMOOTHING = 0x653,
        DEST_FILE_DWF_BWCOMPRESSION = 0x654,
        DEST_FILE_PNG_COMPRESSION = 0x655,

        DEST_FILE_DEVICE_ICC_FILE = 0x656, 
        DEST_FILE_RAW_ICC_FILE = 0x657, 
        DEST_FILE_COLOR_SPACE = 0x658, 

        DEST_COMPENSATE_FOR_MARGINS = 0x659,
        DEST_MARGINS_IN_PRESET = 0x65A,

        DEST_IS_USB_PRINTER = 0x65B,
        DEST_IS_USB_PRINTER_IN_PRESET = 0x65C,

        DEST_IP_ADDRESS = 0x65D,
        DEST_IP_ADDRESS_IN_PRESET = 0x65E,

        /// <summary>
        /// One above DEST_IP_ADDRESS_IN_PRESET (0x65E), the last real destination id.
        /// </summary>
        DEST_LAST_ID = 0x65F,
        #endregion

        #region Preferences
        /// <summary>
        /// Pairs here put the value first with the flag at value plus one, except that 0x709 and
        /// 0x70A share flag 0x70B, and 0x70C to 0x711 share flag 0x712.
        /// </summary>
        PREF_FIRST_ID = 0x700,

        PREF_AUTOSCANLENGTH = 0x0701,
        PREF_AUTOSCANLENGTH_IN_PRESET = 0x0702,
        PREF_PAPERSIZE_MAX_DEVIATION = 0x0703,
        PREF_PAPERSIZE_MAX_DEVIATION_IN_PRESET = 0x0704,
        PREF_UNITS = 0x0705,
        PREF_UNITS_IN_PRESET = 0x0706,
        PREF_DATAMANAGER_CACHE_LOCATION = 0x0707,
        PREF_DATAMANAGER_CACHE_LOCATION_IN_PRESET = 0x0708,
        PREF_FILE_DATAMANAGER_MEMORY_LIMIT_2014 = 0x709,
        PREF_SCAN_DATAMANAGER_MEMORY_LIMIT_2014 = 0x70A,
        PREF_DATAMANAGER_MEMORY_LIMIT_IN_PRESET = 0x70B,
        PREF_SHOW_PAPER_SERIES_ISO_A = 0x70C,
        PREF_SHOW_PAPER_SERIES_ISO_B = 0x70D,
        PREF_SHOW_PAPER_SERIES_ANSI = 0x70E,
        PREF_SHOW_PAPER_SERIES_ARCH = 0x70F,
        PREF_SHOW_PAPER_SERIES_CUSTOM = 0x710,
        PREF_SHOW_PAPER_SERIES_GENERIC = 0x711,
        PREF_SHOW_PAPER_SERIES_IN_PRESET = 0x712,
        PREF_SHOW_PREDEFINED_PRESETS = 0x713,
        PREF_SHOW_PREDEFINED_PRESETS_IN_PRESET = 0x714,
        PREF_LARGE_FILE_FOR_EMAIL_LIMIT = 0x715,
        PREF_LARGE_FILE_FOR_EMAIL_LIMIT_IN_PRESET = 0x716,

		/// <summary>
		/// The email ids 0x718 to 0x725 below this marker are numbered above it, so any test
		/// bounded by PREF_FIRST_ID and PREF_LAST_ID does not include them.
		/// </summary>
		PREF_LAST_ID = 0x717,

		PREF_EMAIL_FROM_ADDRESS = 0x718,
		PREF_EMAIL_FROM_ADDRESS_IN_PRESET = 0x719,
		PREF_EMAIL_FROM_DISPLAY_NAME = 0x71A,
		PREF_EMAIL_FROM_DISPLAY_NAME_IN_PRESET = 0x71B,
		PREF_EMAIL_SMTP_SERVER = 0x71C,
		PREF_EMAIL_SMTP_SERVER_IN_PRESET = 0x71D,
		PREF_EMAIL_PORT = 0x71E,
		PREF_EMAIL_PORT_IN_PRESET = 0x71F,
		PREF_EMAIL_USER_NAME = 0x720,
		PREF_EMAIL_USER_NAME_IN_PRESET = 0x721,
		PREF_EMAIL_PASSWORD = 0x722,
		PREF_EMAIL_PASSWORD_IN_PRESET = 0x723,
		PREF_EMAIL_ENABLE_SSL = 0x724,
		PREF_EMAIL_ENABLE_SSL_IN_PRESET = 0x725,

        #endregion

        #region Account

        /// <summary>
        /// Every pair here is an odd value followed by its even IN_PRESET flag, 0x801/0x802 through
        /// 0x815/0x816, so the flag is always the value plus one.
        /// </summary>
        ACCOUNT_FIRST_ID = 0x800,

        ACCOUNT_ADMINHASHEDPASSWORD = 0x801,
        ACCOUNT_ADMINHASHEDPASSWORD_IN_PRESET = 0x802,
        ACCOUNT_ADMINSALT = 0x803,
        ACCOUNT_ADMINSALT_IN_PRESET = 0x804,
        ACCOUNT_LASTACCOUNTNAME = 0x805,
        ACCOUNT_LASTACCOUNTNAME_IN_PRESET = 0x806,
        ACCOUNT_MINIMUM_PASSWORD_LENGTH = 0x807,
        ACCOUNT_MINIMUM_PASSWORD_LENGTH_IN_PRESET = 0x808,
        ACCOUNT_PROMPTBEFOREEVERYSCAN = 0x809,
        ACCOUNT_PROMPTBEFOREEVERYSCAN_IN_PRESET = 0x80A,
        ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN = 0x80B,
        ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN_IN_PRESET = 0x80C,
        ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES = 0x80D,
        ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES_IN_PRESET = 0x80E,
        ACCOUNT_USE_PASSWORD = 0x80F,
        ACCOUNT_USE_PASSWORD_IN_PRESET = 0x810,
        ACCOUNT_COMMENT = 0x811,
        ACCOUNT_COMMENT_IN_PRESET = 0x812,
        ACCOUNT_LAST_EXPORT_FOLDER = 0x813,
        ACCOUNT_LAST_EXPORT_FOLDER_IN_PRESET = 0x814,
        ACCOUNT_LAST_EXPORT_FILENAME = 0x815,
        ACCOUNT_LAST_EXPORT_FILENAME_IN_PRESET = 0x816,
        ACCOUNT_LAST_ID = 0x817,

        #endregion

        #region OneTouch   

        /// <summary>
        /// Same layout as the account block: an odd value and an even flag, 0x901/0x902 through
        /// 0x90B/0x90C, with the marker at 0x90D.
        /// </summary>
        ONETOUCH_FIRST_ID = 0x900,

        ONETOUCH_BUTTON1 = 0x901,
        ONETOUCH_BUTTON1_IN_PRESET = 0x902,
        ONETOUCH_BUTTON2 = 0x903,
        ONETOUCH_BUTTON2_IN_PRESET = 0x904,
        ONETOUCH_BUTTON3 = 0x905,
        ONETOUCH_BUTTON3_IN_PRESET = 0x906,
        ONETOUCH_BUTTON1_MODE = 0x907,
        ONETOUCH_BUTTON1_MODE_IN_PRESET = 0x908,
        ONETOUCH_BUTTON2_MODE = 0x909,
        ONETOUCH_BUTTON2_MODE_IN_PRESET = 0x90a,
        ONETOUCH_BUTTON3_MODE = 0x90b,
        ONETOUCH_BUTTON3_MODE_IN_PRESET = 0x90c,

        ONETOUCH_LAST_ID = 0x90d,

        #endregion

        /// <summary>
        /// Entries without an initializer take the previous value plus one, so SCAN2FILE is 0x0F01,
        /// COPY2SCAN is 0x0F04 and FILE2SCAN is 0x0F07, which leaves 0x0F02 and 0x0F05 unused.
        /// </summary>
        TASK_CHANGE_SCAN2COPY = 0x0f00,
        TASK_CHANGE_SCAN2FILE,

        TASK_CHANGE_COPY2FILE = 0x0F03,
        TASK_CHANGE_COPY2SCAN,

        TASK_CHANGE_FILE2COPY = 0x0f06,
        TASK_CHANGE_FILE2SCAN,

        /// <summary>
        /// Takes the implicit value 0x0F08, one above TASK_CHANGE_FILE2SCAN, so it is greater than
        /// every other member.
        /// </summary>
        PARAMETER_ID_LAST_ID
    }
}
