/*
 * Managed image of a TWAIN identity record, packed on 2-byte boundaries, with the three names as
 * fixed 34-character inline strings.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class Identity
    {
        public IntPtr Id;
        public Version Version;
        public Int16 ProtocolMajor;
        public Int16 ProtocolMinor;
        public Int32 SupportedGroups;      
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Manufacturer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string ProductFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string ProductName;
    }
}
