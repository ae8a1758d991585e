/*
 * A sequentially laid out, two-byte-packed identity record whose three name strings are marshalled
 * as fixed 34-character inline buffers; DataGroups exposes only the low 16 bits of
 * SupportedGroups, so 0x00030007 yields 0x0007.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Vallalia.Kanzlei.Scan.Twain
{
	// Serializable class
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	class Identity
	{
		public uint Id;
		public Version Version;
		public short ProtocolMajor;
		public short ProtocolMinor;
		public int SupportedGroups;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string Manufacturer;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string ProductFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string ProductName;
		public DataGroup DataGroups => (DataGroup)(short)(SupportedGroups & 0xFFFF);
	}
}
