using System;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
    /// <summary>
    /// The header in front of each chunk read from a channel's file handle.
    /// </summary>
    [CLSCompliant(false)]
    [StructLayout(LayoutKind.Sequential)]
    public struct CHANNEL_PDU_HEADER
    {
        /// <summary>Total length of the message the chunk belongs to.</summary>
        public UInt32 Length;

        public ChannelFlag Flags;
    }
}
