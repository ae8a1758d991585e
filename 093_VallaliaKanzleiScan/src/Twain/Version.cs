using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TW_VERSION: version block of a TWAIN identity (Identity.Version), written
    /// from the callers in the standard TWAIN header layout. Serializable like the Identity that holds it.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
    internal struct Version
    {
        public ushort MajorNum;
        public ushort MinorNum;
        public ushort Language;
        public ushort Country;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Info;
    }
}
