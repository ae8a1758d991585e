using System;

namespace Vallalia.Net
{
    /// <summary>
    /// Options of a virtual channel definition (CHANNEL_OPTION_*).
    /// </summary>
    [Flags]
    [CLSCompliant(false)]
    public enum ChannelOption : uint
    {
        None = 0,
        CHANNEL_OPTION_INITIALIZED = 0x80000000,
        CHANNEL_OPTION_ENCRYPT_RDP = 0x40000000,
        CHANNEL_OPTION_ENCRYPT_SC = 0x20000000,
        CHANNEL_OPTION_ENCRYPT_CS = 0x10000000,
        CHANNEL_OPTION_PRI_HIGH = 0x08000000,
        CHANNEL_OPTION_PRI_MED = 0x04000000,
        CHANNEL_OPTION_PRI_LOW = 0x02000000,
        CHANNEL_OPTION_COMPRESS_RDP = 0x00800000,
        CHANNEL_OPTION_COMPRESS = 0x00400000,
        CHANNEL_OPTION_SHOW_PROTOCOL = 0x00200000,
        CHANNEL_OPTION_REMOTE_CONTROL_PERSISTENT = 0x00100000,
        ShowProtocol = CHANNEL_OPTION_SHOW_PROTOCOL
    }
}
