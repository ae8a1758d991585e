using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Optionen von LoadLibraryEx.
	/// </summary>
	[Flags]
	internal enum LoadLibraryFlags : uint
	{
		DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
		LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
		LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
	}

	/// <summary>
	/// Laden und Freigeben von Bibliotheken und ihren Einsprungspunkten (kernel32).
	/// </summary>
	internal static partial class NativeMethods
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern SafeLibraryHandle LoadLibraryEx(string fileName, IntPtr file, uint flags);

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		internal static extern IntPtr GetProcAddress(SafeLibraryHandle module, string procName);

		[DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
		internal static extern IntPtr GetProcAddress(SafeLibraryHandle module, IntPtr ordinal);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool FreeLibrary(IntPtr module);
	}
}
