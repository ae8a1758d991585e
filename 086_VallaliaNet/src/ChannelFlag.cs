using System;

namespace Vallalia.Net
{
    /// <summary>
    /// Flags of a virtual channel PDU (CHANNEL_FLAG_*): which part of a message a chunk is.
    /// </summary>
    [Flags]
    [CLSCompliant(false)]
    public enum ChannelFlag : uint
    {
        Middle = 0x00,
        First = 0x01,
        Last = 0x02,
        Only = First | Last,
        ShowProtocol = 0x10,
        Suspend = 0x20,
        Resume = 0x40,
        Fail = 0x100
    }
}
