/*
 * Declares numeric constants named after Windows Shell API flags and identifiers, for use in
 * native shell calls through interop. Each enum fixes its underlying type so the values keep the
 * native width. The uint enums hold values with the top bit set, such as 0x80000000, which would
 * not fit in int. Some enums are bit sets combined with |, others are single choices. Several
 * members equal zero and stand only for the absence of other bits.
 */
using System;

namespace NORNERIO.Utility.Shell
{
    /// <summary>
    /// Bits are combined with | even without [Flags]; SHGSI_ICON | SHGSI_SMALLICON is 0x101.
    /// </summary>
    public enum SHGSI : uint
    {
        SHGSI_ICON = 0x000000100,
        /// <summary>
        /// SHGSI_ICONLOCATION and SHGSI_LARGEICON are both zero, so they compare equal and (value
        /// &amp; SHGSI_LARGEICON) != 0 is never true; they are selected by leaving the other bits
        /// out.
        /// </summary>
        SHGSI_ICONLOCATION = 0,
        SHGSI_LARGEICON = 0x000000000,
        SHGSI_LINKOVERLAY = 0x000008000,
        SHGSI_SELECTED = 0x000010000,
        SHGSI_SHELLICONSIZE = 0x000000004,
        SHGSI_SMALLICON = 0x000000001,
        SHGSI_SYSICONINDEX = 0x000004000,
    }

    /// <summary>
    /// Members are listed by name, not value, and the values leave gaps, so a loop over a numeric
    /// range hits numbers with no member; Enum.GetValues yields only the named ones.
    /// </summary>
    public enum SHSTOCKICONID : int
    {
        SIID_APPLICATION = 2,
        SIID_AUDIODVD = 111,
        SIID_AUDIOFILES = 71,
        SIID_AUTOLIST = 49,
        SIID_BLURAY = 116,
        SIID_DELETE = 84,
        SIID_DESKTOPPC = 94,
        SIID_DEVICEAUDIOPLAYER = 102,
        SIID_DEVICECAMERA = 100,
        SIID_DEVICECELLPHONE = 99,
        SIID_DEVICEVIDEOCAMERA = 101,
        SIID_DOCASSOC = 1,
        SIID_DOCNOASSOC = 0,
        SIID_DRIVE35 = 6,
        SIID_DRIVE525 = 5,
        SIID_DRIVECD = 11,
        SIID_DRIVEDVD = 59,
        SIID_DRIVEFIXED = 8,
        SIID_DRIVENET = 9,
        SIID_DRIVENETDISABLED = 10,
        SIID_DRIVERAM = 12,
        SIID_DRIVEREMOVE = 7,
        SIID_DRIVEUNKNOWN = 58,
        SIID_DVDPLUSR = 118,
        SIID_DVDPLUSRW = 119,
        SIID_ENHANCEDCD = 113,
        SIID_ENHANCEDDVD = 114,
        SIID_ERROR = 80,
        SIID_FIND = 22,
        SIID_FOLDER = 3,
        SIID_FOLDERBACK = 75,
        SIID_FOLDERFRONT = 76,
        SIID_FOLDEROPEN = 4,
        SIID_HDDVD = 115,
        SIID_HELP = 23,
        SIID_IMAGEFILES = 72,
        SIID_INFO = 79,
        SIID_INTERNET = 104,
        /// <summary>
        /// The only negative member; an unsigned underlying type could not hold it.
        /// </summary>
        SIID_INVALID = -1,
        SIID_KEY = 81,
        SIID_LINK = 29,
        SIID_LOCK = 47,
        SIID_MAX = 121,
        SIID_MAX_ICONS = 107,
        SIID_MEDIAAUDIODVD = 85,
        SIID_MEDIABLANKCD = 69,
        SIID_MEDIABLURAY = 90,
        SIID_MEDIACDAUDIO = 40,
        SIID_MEDIACDAUDIOPLUS = 65,
        SIID_MEDIACDBURN = 68,
        SIID_MEDIACDR = 67,
        SIID_MEDIACDROM = 70,
        SIID_MEDIACDRW = 66,
        SIID_MEDIACOMPACTFLASH = 98,
        SIID_MEDIADVD = 60,
        SIID_MEDIADVDPLUSR = 92,
        SIID_MEDIADVDPLUSRW = 93,
        SIID_MEDIADVDR = 63,
        SIID_MEDIADVDRAM = 61,
        SIID_MEDIADVDROM = 64,
        SIID_MEDIADVDRW = 62,
        SIID_MEDIAENHANCEDCD = 87,
        SIID_MEDIAENHANCEDDVD = 88,
        SIID_MEDIAHDDVD = 89,
        SIID_MEDIAMOVIEDVD = 86,
        SIID_MEDIASMARTMEDIA = 97,
        SIID_MEDIASVCD = 56,
        SIID_MEDIAVCD = 91,
        SIID_MIXEDFILES = 74,
        SIID_MOBILEPC = 95,
        SIID_MOVIEDVD = 112,
        SIID_MYNETWORK = 17,
        SIID_NETWORKCONNECT = 103,
        SIID_PRINTER = 16,
        SIID_PRINTERFAX = 52,
        SIID_PRINTERFAXNET = 53,
        SIID_PRINTERFILE = 54,
        SIID_PRINTERNET = 50,
        SIID_RECYCLER = 31,
        SIID_RECYCLERFULL = 32,
        SIID_RENAME = 83,
        SIID_SERVER = 15,
        SIID_SERVERSHARE = 51,
        SIID_SETTINGS = 106,
        SIID_SHARE = 28,
        SIID_SHIELD = 77,
        SIID_SLOWFILE = 30,
        SIID_SOFTWARE = 82,
        SIID_STACK = 55,
        SIID_STUFFEDFOLDER = 57,
        SIID_USERS = 96,
        SIID_VCD = 117,
        SIID_VIDEOFILES = 73,
        SIID_VIEWSLIDESHOW = 108,
        SIID_WARNING = 78,
        SIID_WORLD = 13,
        SIID_ZIPFILE = 105
    }

    [Flags]
    public enum SIIGBF : int
    {
        SIIGBF_BIGGERSIZEOK = 0x00000001,
        SIIGBF_CROPTOSQUARE = 0x00000020,
        SIIGBF_ICONBACKGROUND = 0x00000080,
        SIIGBF_ICONONLY = 0x00000004,
        SIIGBF_INCACHEONLY = 0x00000010,
        SIIGBF_MEMORYONLY = 0x00000002,
        /// <summary>
        /// Zero, so it is what remains when no other bit is set, and HasFlag(SIIGBF_RESIZETOFIT) is
        /// true for every value.
        /// </summary>
        SIIGBF_RESIZETOFIT = 0x00000000,
        SIIGBF_SCALEUP = 0x00000100,
        SIIGBF_THUMBNAILONLY = 0x00000008,
        SIIGBF_WIDETHUMBNAILS = 0x00000040
    }

    /// <summary>
    /// SICHINT_DISPLAY is zero, the default when neither bit 28 (SICHINT_CANONICAL) nor bit 31
    /// (SICHINT_ALLFIELDS) is set.
    /// </summary>
    public enum SICHINT : uint
    {
        SICHINT_ALLFIELDS = 0x80000000,
        SICHINT_CANONICAL = 0x10000000,
        SICHINT_DISPLAY = 0x00000000,
    }

    /// <summary>
    /// Each value names one display-name form and is passed alone, not ORed with others.
    /// </summary>
    public enum SIGDN : uint
    {
        SIGDN_DESKTOPABSOLUTEEDITING = 0x8004c000,
        SIGDN_DESKTOPABSOLUTEPARSING = 0x80028000,
        SIGDN_FILESYSPATH = 0x80058000,
        SIGDN_NORMALDISPLAY = 0x00000000,
        SIGDN_PARENTRELATIVEEDITING = 0x80031001,
        SIGDN_PARENTRELATIVEFORADDRESSBAR = 0x8007c001,
        SIGDN_PARENTRELATIVEPARSING = 0x80018001,
        SIGDN_URL = 0x80068000,
    }

    /// <summary>
    /// Tells which part of a STRRET holds the string: STRRET_WSTR uses pOleStr, STRRET_OFFSET uses
    /// uOffset, STRRET_CSTR uses bytes stored inline after uType.
    /// </summary>
    public enum STRRET_TYPE : uint
    {
        STRRET_CSTR = 2,
        STRRET_OFFSET = 1,
        STRRET_WSTR = 0,
    }

    [Flags]
    public enum SLR : uint
    {
        SLR_ANY_MATCH = 0x00000002,
        SLR_INVOKE_MSI = 0x00000080,
        SLR_NO_UI = 0x00000001,
        SLR_NOLINKINFO = 0x00000040,
        SLR_NOSEARCH = 0x00000010,
        SLR_NOTRACK = 0x00000020,
        SLR_NOUPDATE = 0x00000008,
        SLR_UPDATE = 0x00000004,
    }

    public enum SLGP : uint
    {
        SLGP_RAWPATH = 0x00000004,
        SLGP_SHORTPATH = 0x00000001,
        SLGP_UNCPRIORITY = 0x00000002,
    }
}
