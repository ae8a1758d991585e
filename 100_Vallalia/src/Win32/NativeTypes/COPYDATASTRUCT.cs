using System;
using System.Runtime.InteropServices;

namespace Vallalia.Win32.NativeTypes
{
	/// <summary>
	/// The data that WM_COPYDATA hands to another process: an id and a block of bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct COPYDATASTRUCT
	{
		public UIntPtr dwData;
		public int cbData;
		public IntPtr lpData;
	}
}
