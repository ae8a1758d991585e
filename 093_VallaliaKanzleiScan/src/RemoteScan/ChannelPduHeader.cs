/*
 * Sequential native layout of a channel packet header: a uint length followed by ChannelFlags.
 */
using Vallalia.RemoteScan;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct ChannelPduHeader
    {
        public uint Length;
        public ChannelFlags Flags;
    }
}
