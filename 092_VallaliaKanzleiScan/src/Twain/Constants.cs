/*
 * Numeric codes for talking to a TWAIN source and to native Windows memory and drawing calls. Each
 * enum fixes its underlying type to the width the native side expects, so a value can be cast
 * straight into an interop field or argument. Changing a member's value or underlying type changes
 * what crosses the native boundary.
 */
using System;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Capability identifiers are grouped by high byte: 0x00xx for a few transfer basics, 0x10xx
    /// for general device settings, 0x11xx for image settings and 0x12xx for audio. The ushort type
    /// matches a 16-bit identifier, so no value above 0xFFFF can be added.
    /// </summary>
    internal enum Capabilities : ushort
    {
        XferCount = 0x0001,
        Compression = 0x0100,
        PixelType = 0x0101,
        Units = 0x0102,
        XferMech = 0x0103,
        Author = 0x1000,
        Caption = 0x1001,
        FeederEnabled = 0x1002,
        FeederLoaded = 0x1003,
        TimeDate = 0x1004,
        SupportedCaps = 0x1005,
        ExtendedCaps = 0x1006,
        AutoFeed = 0x1007,
        ClearPage = 0x1008,
        FeedPage = 0x1009,
        RewindPage = 0x100A,
        Indicators = 0x100B,
        SupportedCapsExt = 0x100C,
        PaperDetectable = 0x100D,
        UIControllable = 0x100E,
        DeviceOnline = 0x100F,
        AutoScan = 0x1010,
        ThumbnailsEnabled = 0x1011,
        Duplex = 0x1012,
        DuplexEnabled = 0x1013,
        EnableDSUIOnly = 0x1014,
        CustomDSData = 0x1015,
        EndOrSer = 0x1016,
        JobControl = 0x1017,
        Alarms = 0x1018,
        AlarmVolume = 0x1019,
        AutomaticCapture = 0x101A,
        TimeBeforeFirstCapture = 0x101B,
        TimeBetweenCaptures = 0x101C,
        ClearBuffers = 0x101D,
        MaxBatchBuffers = 0x101E,
        DeviceTimeDate = 0x101F,
        PowerSupply = 0x1020,
        CameraPreviewUI = 0x1021,
        DeviceEvent = 0x1022,
        PageMultipleAcquire = 0x1023,
        SerialNumber = 0x1024,
        FileSystem = 0x1025,
        Printer = 0x1026,
        PrinterEnabled = 0x1027,
        PrinterIndex = 0x1028,
        PrinterMode = 0x1029,
        PrinterString = 0x102A,
        PrinterSuffix = 0x102B,
        Language = 0x102C,
        FeederAlignment = 0x102D,
        FeederOrder = 0x102E,
        PaperBinding = 0x102F,
        ReAcquireAllowed = 0x1030,
        PassThru = 0x1031,
        BatteryMinutes = 0x1032,
        BatteryPercentage = 0x1033,
        PowerDownTime = 0x1034,
        AutoBright = 0x1100,
        Brightness = 0x1101,
        Contrast = 0x1103,
        CustHalfTone = 0x1104,
        ExposureTime = 0x1105,
        Filter = 0x1106,
        FlashUsed = 0x1107,
        Gamma = 0x1108,
        Halftones = 0x1109,
        Highlight = 0x110A,
        ImageFileFormat = 0x110C,
        LampState = 0x110D,
        LightSource = 0x110E,
        Orientation = 0x1110,
        PhysicalWidth = 0x1111,
        PhysicalHeight = 0x1112,
        Shadow = 0x1113,
        Frames = 0x1114,
        XNativeResolution = 0x1116,
        YNativeResolution = 0x1117,
        XResolution = 0x1118,
        YResolution = 0x1119,
        MaxFrames = 0x111A,
        Tiles = 0x111B,
        BITOrder = 0x111C,
        CCITTKFactor = 0x111D,
        LightPath = 0x111E,
        PixelFlavor = 0x111F,
        PlanarChunky = 0x1120,
        Rotation = 0x1121,
        SupportedSizes = 0x1122,
        ThresHold = 0x1123,
        XScaling = 0x1124,
        YScaling = 0x1125,
        BITorderCodes = 0x1126,
        PixelFlavorCodes = 0x1127,
        JPEGPixelType = 0x1128,
        TimeFill = 0x112a,
        BITDepth = 0x112b,
        BITDepthHRedution = 0x112c,
        UndefinedImageSize = 0x112d,
        ImageDataSet = 0x112e,
        ExtImageInfo = 0x112f,
        MinimumHeight = 0x1130,
        MinimumWidth = 0x1131,
        AutoDiscardBlankPages = 0x1134,
        FlipRotation = 0x1136,
        BarCodeDetectionEnabled = 0x1137,
        SupportedBarcodeTypes = 0x1138,
        BarCodeMaxSearchPriorities = 0x1139,
        BarCodeSearchPriorities = 0x113A,
        BarCodeSearchMode = 0x113B,
        BarCodeMaxRetries = 0x113C,
        BarCodeTimeout = 0x113D,
        ZoomFactor = 0x113E,
        PatchCodeDetectionEnabled = 0x113F,
        SupportedPatchCodeTypes = 0x1140,
        PatchCodeMaxSearchPriorities = 0x1141,
        PatchCodeSearchPriorities = 0x1142,
        PatchCodeSearchMode = 0x1143,
        PatchCodeMaxRetries = 0x1144,
        PatchCodeTimeout = 0x1145,
        FlashUsed2 = 0x1146,
        ImageFilter = 0x1147,
        NoiseFilter = 0x1148,
        Overscan = 0x1149,
        AutomaticBorderDetection = 0x1150,
        AutomaticDeskew = 0x1151,
        AutomaticRotate = 0x1152,
        AudioFilterFormat = 0x1201,
        AudioXferMech = 0x1202,
    }

    /// <summary>
    /// Compression schemes are consecutive codes from 0 to 12. The type is signed short, while
    /// Capabilities and Unit are ushort, so match the width of the field you read them from.
    /// </summary>
    internal enum Compression : short
    {
        None = 0,
        PackBits = 1,
        Group31d = 2,
        Group31DEOL = 3,
        Group32D = 4,
        Group4 = 5,
        JPEG = 6,
        LZW = 7,
        JBIG = 8,
        PNG = 9,
        RLE4 = 10,
        RLE8 = 11,
        BitFields = 12
    }

    /// <summary>
    /// Units run from 0 to 5, so Inches is also the value of an uninitialised Unit field.
    /// </summary>
    internal enum Unit : ushort
    {
        Inches = 0,
        Centimeters = 1,
        Picas = 2,
        Points = 3,
        Twips = 4,
        Pixels = 5
    }

    /// <summary>
    /// Bit flags for the operations a capability allows, and several can be set at once:
    /// Get|Set|GetCurrent is 0b1011 = 11.
    /// </summary>
    [Flags]
    internal enum SupportedOperations : uint
    {
        None = 0,
        Get = 0b0001,
        Set = 0b0010,
        GetDefault = 0b0100,
        GetCurrent = 0b1000,
        Reset = 0b10000,
        SetConstraint = 0b100000,
        Constrainable = 0b1000000,
        /// <summary>
        /// Failed uses the top bit, 0x80000000, which compiles only because the enum is uint; an
        /// int-based enum would reject this literal.
        /// </summary>
        Failed = 0x80000000,
    }

    /// <summary>
    /// Container kinds start at 3, so default(ContainerType), which is 0, names no member. DontCare
    /// is the all-ones 16-bit value.
    /// </summary>
    internal enum ContainerType : ushort
    {
        Array = 3,
        Enumeration = 4,
        OneValue = 5,
        Range = 6,
        DontCare = 0xffff
    }

    /// <summary>
    /// Rotation and orientation share one numbering: Portrait equals Rot0 and Landscape equals
    /// Rot270. ToString on 0 or 3 may therefore return either name, and a switch cannot list both
    /// names of the same value.
    /// </summary>
    internal enum Orientation : ushort
    {
        Rot0 = 0,
        Rot90 = 1,
        Rot180 = 2,
        Rot270 = 3,
        Portrait = 0,
        Landscape = 3,
        Auto = 4,
        Autotext = 5,
        Autopicture = 6
    }
    /// <summary>
    /// Each group is a single bit so groups can be combined; Control|Image gives 3.
    /// </summary>
    [Flags]
    internal enum DataGroup : short
    {
        Control = 0b001,
        Image = 0b010,
        Audio = 0b100
    }


    /// <summary>
    /// Raster operation codes for GDI block transfers. Each is a complete 32-bit code, passed
    /// unchanged, not an index or a bit to combine.
    /// </summary>
    internal enum RasterOperationCode : int
    {
        SourceCopy = 0x00CC0020,
        SourcePaint = 0x00EE0086,
        SourceAnd = 0x008800C6,
        SourceInvert = 0x00660046,
        SourceErase = 0x00440328,
        NotSourceCopy = 0x00330008,
        NotSourceErase = 0x001100A6,
        MergeCopy = 0x00C000CA,
        MergePaint = 0x00BB0226,
        PatCopy = 0x00F00021,
        PatPaint = 0x00FB0A09,
        PatInvert = 0x005A0049,
        DestinationInvert = 0x00550009,
        Blackness = 0x00000042,
        Whiteness = 0x00FF0062
    }

    /// <summary>
    /// GHND is GMEM_MOVEABLE|GMEM_ZEROINIT (0x0002|0x0040 = 0x0042). GPTR is
    /// GMEM_FIXED|GMEM_ZEROINIT, which equals GMEM_ZEROINIT because GMEM_FIXED is zero.
    /// </summary>
    [Flags]
    internal enum GlobalMemoryFlag : int
    {
        GHND = 0x0042,
        /// <summary>
        /// Because GMEM_FIXED is zero, HasFlag reports it present on every value, so recognise
        /// fixed memory by GMEM_MOVEABLE being absent.
        /// </summary>
        GMEM_FIXED = 0x0000,
        GMEM_MOVEABLE = 0x0002,
        GMEM_ZEROINIT = 0x0040,
        GPTR = 0x0040,
    }
}
