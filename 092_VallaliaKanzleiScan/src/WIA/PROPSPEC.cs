/*
 * Describes one property for the property storage calls, either by numeric WIA id or by a pointer
 * to a wide-character name.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct PROPSPEC
	{
		[FieldOffset(0)]
		[MarshalAs(UnmanagedType.I4)]
		public PropSpecKind ulKind;
		/// <summary>
		/// PropertyId and lpwstr share offset 4, so only the one matching ulKind holds a meaningful
		/// value.
		/// </summary>
		[FieldOffset(4)]
		[MarshalAs(UnmanagedType.I4)]
		public WiaProperty PropertyId;
		[FieldOffset(4)]
		public IntPtr lpwstr;
	}
	internal enum PropSpecKind
	{
		String,
		Id
	}
}
