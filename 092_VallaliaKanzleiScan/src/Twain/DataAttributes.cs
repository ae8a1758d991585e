namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TWAIN data argument types (DAT_*), the TW_UINT16 that names the structure passed to DSM_Entry.
    /// </summary>
    internal enum DataAttributes : ushort
    {
        Null = 0x0000,
        Capability = 0x0001,
        Event = 0x0002,
        Identity = 0x0003,
        Parent = 0x0004,
        PendingXfers = 0x0005,
        SetupMemXfer = 0x0006,
        SetupFileXfer = 0x0007,
        Status = 0x0008,
        UserInterface = 0x0009,
        XferGroup = 0x000a,

        ImageInfo = 0x0101,
        ImageLayout = 0x0102,
        ImageMemXfer = 0x0103,
        ImageNativeXfer = 0x0104,
        ImageFileXfer = 0x0105,
    }
}
