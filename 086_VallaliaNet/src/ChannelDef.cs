using System;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
    /// <summary>
    /// A channel definition as VirtualChannelInit takes it (CHANNEL_DEF: 8 ANSI characters, options).
    /// </summary>
    [CLSCompliant(false)]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ChannelDef
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public String Name;

        public ChannelOption Options;
    }
}
