using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Die Dateisystem-Umleitung eines 32-Bit-Prozesses unter 64-Bit-Windows (kernel32).
	/// </summary>
	internal static partial class NativeMethods
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool Wow64DisableWow64FsRedirection(ref IntPtr oldValue);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);
	}
}
