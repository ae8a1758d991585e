/*
 * Registers or unregisters a COM DLL in process. It loads the library, looks up its
 * DllRegisterServer or DllUnregisterServer export and calls it through a stdcall delegate. The
 * returned HRESULT is turned into a boolean or an exception. The module handle lives in a
 * LoadLibrarySafeHandle inside a using block, so FreeLibrary runs after the export returns or
 * throws.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;


namespace Vallalia.Kanzlei.Scan {
	public static class COMRegistrationServices
	{
		const uint SevError = 1;
		const uint FacItf = 4;
		/// <summary>
		/// Gives the first self-registration error code: (1 &lt;&lt; 31) | (4 &lt;&lt; 16) | 0x200
		/// = 0x80040200, so SELFREG_E_TYPELIB is 0x80040200 and SELFREG_E_CLASS is 0x80040201.
		/// </summary>
		const uint SelfregEFirst = SevError << 31 | FacItf << 16 | 0x200;

		/// <summary>
		/// The uint base lets the delegates return the raw HRESULT, so failure codes with the high
		/// bit set compare directly against these members.
		/// </summary>
		private enum ReturnCodes : uint
		{
			S_OK = 0x00000000u,
			S_FALSE = 0x00000001u,
			E_OUTOFMEMORY = 0x8007000Eu,
			E_UNEXPECTED = 0x8000FFFFu,
			SELFREG_E_TYPELIB = SelfregEFirst,
			SELFREG_E_CLASS   = SelfregEFirst + 1
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate ReturnCodes DllRegisterServerDelegate();
		
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate ReturnCodes DllUnregisterServerDelegate();

		/// <summary>
		/// Returns true only for S_OK. Every other result, S_FALSE included, throws, so this method
		/// never returns false.
		/// </summary>
		public static bool Register(string fileName)
		{
			using (LoadLibrarySafeHandle libraryHandle = LoadLibrary(fileName))
							{
				IntPtr procAddress = UnsafeNativeMethods.GetProcAddress(libraryHandle, "DllRegisterServer");
								// GetLastWin32Error is meaningful here because GetProcAddress is
								// declared with SetLastError.
								if (procAddress == IntPtr.Zero)
					throw new Win32Exception(Marshal.GetLastWin32Error(), "Entry point not found.");

				// The delegate points into the loaded module, so it must be called before the
				// using block frees the library.
				var dllRegisterServer = (DllRegisterServerDelegate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(DllRegisterServerDelegate));
			
				ReturnCodes result = dllRegisterServer();
				switch (result)
					{
							case ReturnCodes.S_OK:
								return true;
							case ReturnCodes.SELFREG_E_TYPELIB:
								throw new Win32Exception("TypeLib");
							case ReturnCodes.SELFREG_E_CLASS:
								throw new Win32Exception("Class");
							case ReturnCodes.E_OUTOFMEMORY:
								throw new OutOfMemoryException();
							case ReturnCodes.E_UNEXPECTED:
								throw new Win32Exception("Fatal error registering.");
							default:
								throw new Win32Exception(string.Format("Unknown result from DllRegisterServer: {0}",result));
				}
			}
		}

		/// <summary>
		/// Unlike Register, S_FALSE counts as success, and the two self-registration errors return
		/// false instead of throwing.
		/// </summary>
		public static bool Unregister(string fileName)
		{
			using (LoadLibrarySafeHandle libraryHandle = LoadLibrary(fileName))
							{
				IntPtr procAddress = UnsafeNativeMethods.GetProcAddress(libraryHandle, "DllUnregisterServer");
								if (procAddress == IntPtr.Zero)
					throw new Win32Exception(Marshal.GetLastWin32Error(), "Entry point not found.");

				var dllUnregisterServer = (DllUnregisterServerDelegate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(DllUnregisterServerDelegate));
			
				ReturnCodes result = dllUnregisterServer();
				switch (result)
					{
						case ReturnCodes.S_OK:
						case ReturnCodes.S_FALSE:
							return true;
						case ReturnCodes.SELFREG_E_TYPELIB:
						case ReturnCodes.SELFREG_E_CLASS:
							return false;
						case ReturnCodes.E_OUTOFMEMORY:
							throw new OutOfMemoryException();
						case ReturnCodes.E_UNEXPECTED:
							throw new Win32Exception("Fatal error unregistering.");
						default:
							throw new Win32Exception("Unknown result from DllUnregisterServer");
					}
			}
		}

		/// <summary>
		/// Throws with the Win32 error code when the module cannot be loaded, so callers only ever
		/// receive a handle that loaded.
		/// </summary>
		private static LoadLibrarySafeHandle LoadLibrary(string fileName)
		{
			IntPtr moduleHandle = UnsafeNativeMethods.LoadLibrary(fileName);
						if (moduleHandle == IntPtr.Zero)
				throw new Win32Exception(Marshal.GetLastWin32Error());
			
			return new LoadLibrarySafeHandle(moduleHandle);
		}
	}

}
