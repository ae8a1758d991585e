/*
 * TWAIN capability identifiers, stored as short and cast to UInt16 when written into a Capability.
 */
namespace Vallalia.Kanzlei.Scan.Twain {
    // http://source.winehq.org/git/wine.git/blob/HEAD:/dlls/twain_32/dsm.c
    internal enum Capabilities : short {
        /// <summary>
        /// Transfer count is 0x0001. Image capabilities start at 0x0100 and general device
        /// capabilities start at 0x1000.
        /// </summary>
        XferCount = 0x0001
        ,ICompression = 0x0100
        ,IPixelType = 0x0101
        ,IUnits = 0x0102
        ,IXferMech = 0x0103

        ,CapAuthor = 0x1000
        ,CapCaption = 0x1001
        ,CapFeederEnabled = 0x1002
        ,CapFeederLoaded = 0x1003
        ,CapTimeDate = 0x1004
        ,CapSupportedCaps = 0x1005
        ,CapExtendedCaps = 0x1006
        ,CapAutoFeed = 0x1007
        ,CapClearPage = 0x1008
        ,CapFeedPage = 0x1009
        ,CapRewindPage = 0x100a
        ,CapIndicators = 0x100b
        ,CapIndicatorsMode = 0x100c
        ,CapSupportedCapsExt = 0x100c
        ,CapPaperDetectable = 0x100d
        ,CapUiControllable = 0x100e
        ,CapDeviceOnline = 0x100f
        ,CapAutoScan = 0x1010
        ,CapThumbnailsEnabled = 0x1011
        ,CapDuplex = 0x1012
        ,CapDuplexEnabled = 0x1013
        ,CapEnableDSUserInterface = 0x1014
        ,CapEnablededUserInterface = 0x1015
        ,CapCustomDSData = 0x1111

        ,IYResolution = 0x1119
        ,IXResolution = 0x1118

        ,ICapFrames = 0x1114
    }
}
