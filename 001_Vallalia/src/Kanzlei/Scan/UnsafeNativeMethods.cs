/*
 * Kernel32 imports used to load a DLL, find one of its exports and free it again.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Vallalia.Kanzlei.Scan {
	[SuppressUnmanagedCodeSecurity]
	[ComVisible(false)]
	internal static class UnsafeNativeMethods
	{
		/// <summary>
		/// SetLastError lets COMRegistrationServices.LoadLibrary read the failure code through
		/// Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("Kernel32", BestFitMapping = false, CharSet = CharSet.Unicode, SetLastError=true, ThrowOnUnmappableChar = true)]
		public static extern System.IntPtr LoadLibrary(string name);
	
		[DllImport("Kernel32", BestFitMapping = false, CharSet = CharSet.Unicode)]
		public static extern uint FreeLibrary(System.IntPtr libName);

		/// <summary>
		/// No CharSet is given, so the entry point name is marshalled as ANSI, which is what
		/// GetProcAddress takes. Passing the safe handle keeps the module from being freed during
		/// the call.
		/// </summary>
		[DllImport("kernel32.dll", BestFitMapping = false, SetLastError=true, ThrowOnUnmappableChar = true)]
		public static extern System.IntPtr GetProcAddress(LoadLibrarySafeHandle hModule, string entryPoint);
	}
}
