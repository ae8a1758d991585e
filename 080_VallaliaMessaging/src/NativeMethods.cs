/*
 * Declares Windows API entry points: resolving a local path to its network name through mpr.dll,
 * reading the current process id, and reading a value from an INI file through kernel32.dll.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Messaging
{
	internal sealed class NativeMethods
	{
		#region WNetGetUniversalName

		/// <remarks>
		/// +1 (UNC, if possible)/+2 (force UNC)
		/// </remarks>
		internal const int UNIVERSAL_NAME_INFO_LEVEL = 1;
		/// <summary>
		/// The info level passed as dwInfoLevel selects which structure WNetGetUniversalName writes
		/// into lpBuffer, which the caller allocates and whose size it passes by reference.
		/// </summary>
		internal const int REMOTE_NAME_INFO_LEVEL = 2;

		[DllImport("mpr.dll", CharSet = CharSet.Auto)]
		internal static extern NetworkResult WNetGetUniversalName(
			[MarshalAs(UnmanagedType.LPTStr)] string    lpLocalPath,
			int     dwInfoLevel,
			IntPtr  lpBuffer,   // ist echt IntPtr
			ref int lpBufferSize);

		[Serializable]
		internal enum NetworkResult
		{
			NO_ERROR = 0,
			ERROR_BAD_DEVICE = 0x4B0,
			ERROR_NOT_CONNECTED = 0x8CA,
			/// <summary>
			/// If lpBuffer was too small, lpBufferSize comes back holding the required size, so the
			/// caller can retry with a larger buffer.
			/// </summary>
			ERROR_MORE_DATA = 234,
			ERROR_CONNECTION_UNAVAIL = 0x4B1,
			ERROR_NO_NETWORK = 0x4C6,
			ERROR_EXTENDED_ERROR = 0x4B8,
			ERROR_NO_NET_OR_BAD_PATH = 0x4B3
		}

		#endregion WNetGetUniversalName

		#region GetCurrentProcessId

		[DllImport("kernel32.dll"    , CharSet=CharSet.Auto)]
		internal static extern int GetCurrentProcessId();

		#endregion GetCurrentProcessId
		
		#region GetProfileSection

		/// <summary>
		/// nSize should not exceed the StringBuilder's capacity; SetLastError lets callers read the
		/// failure code through Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("kernel32.dll", CharSet=CharSet.Unicode, SetLastError=true)]
		internal static extern int GetPrivateProfileString
		(
			[MarshalAs(UnmanagedType.LPTStr)] string lpAppName,
			[MarshalAs(UnmanagedType.LPTStr)] string lpKeyName,
			[MarshalAs(UnmanagedType.LPTStr)] string lpDefault,
			[MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpReturnedString,
			int nSize,
			[MarshalAs(UnmanagedType.LPTStr)] string lpFileName
		);

		#endregion GetProfileSection
	}
}
