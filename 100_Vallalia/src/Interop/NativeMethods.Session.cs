using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Rechte des Prozesses, Abmelden, Herunterfahren und Sperren der Sitzung sowie Angaben der
	/// Terminaldienste-Sitzung (advapi32, user32, wtsapi32).
	/// </summary>
	internal static partial class NativeMethods
	{
		internal static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

		[StructLayout(LayoutKind.Sequential)]
		internal struct LUID
		{
			public uint LowPart;
			public int HighPart;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct LUID_AND_ATTRIBUTES
		{
			public LUID Luid;
			public PrivilegeAttributes Attributes;
		}

		/// <summary>
		/// A token privilege list with one entry, as AdjustTokenPrivileges takes it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal sealed class TOKEN_PRIVILEGES
		{
			public int PrivilegeCount = 1;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
			public LUID_AND_ATTRIBUTES[] Privileges = new LUID_AND_ATTRIBUTES[1];
		}

		[DllImport("kernel32.dll")]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("advapi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool OpenProcessToken(HandleRef processHandle, TokenAccess desiredAccess, out IntPtr tokenHandle);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool LookupPrivilegeValue(string systemName, string name, ref LUID luid);

		[DllImport("advapi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, [MarshalAs(UnmanagedType.Bool)] bool disableAllPrivileges, [In] TOKEN_PRIVILEGES newState, int bufferLength, IntPtr previousState, out int returnLength);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ExitWindowsEx(ExitWindowsFlags flags, ShutdownReasonCodes reason);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool LockWorkStation();

		[DllImport("wtsapi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool WTSQuerySessionInformation(IntPtr server, int sessionId, WTS_INFO_CLASS infoClass, out IntPtr buffer, out int bytesReturned);

		[DllImport("wtsapi32.dll")]
		internal static extern void WTSFreeMemory(IntPtr memory);
	}

	/// <summary>Access rights on a process token.</summary>
	[Flags]
	internal enum TokenAccess
	{
		TOKEN_QUERY = 0x0008,
		TOKEN_ADJUST_PRIVILEGES = 0x0020,
	}

	/// <summary>What ExitWindowsEx does (EWX_*).</summary>
	[Flags]
	internal enum ExitWindowsFlags
	{
		LOGOFF = 0x00000000,
		SHUTDOWN = 0x00000001,
		REBOOT = 0x00000002,
		FORCE = 0x00000004,
		POWEROFF = 0x00000008,
	}

	/// <summary>The information WTSQuerySessionInformation returns.</summary>
	internal enum WTS_INFO_CLASS
	{
		WTSInitialProgram = 0,
		WTSApplicationName = 1,
		WTSWorkingDirectory = 2,
		WTSOEMId = 3,
		WTSSessionId = 4,
		WTSUserName = 5,
		WTSWinStationName = 6,
		WTSDomainName = 7,
		WTSConnectState = 8,
		WTSClientBuildNumber = 9,
		WTSClientName = 10,
		WTSClientDirectory = 11,
		WTSClientProductId = 12,
		WTSClientHardwareId = 13,
		WTSClientAddress = 14,
		WTSClientDisplay = 15,
		WTSClientProtocolType = 16,
	}
}
