namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Service control manager calls of ServiceHelper, the desktop window and the network drive lookup of SysInfoLoader.
	/// </summary>
	internal static partial class NativeMethods
	{
		internal enum DWINFO_LEVEL : uint
		{
			SERVICE_CONFIG_DESCRIPTION = 1,
			SERVICE_CONFIG_FAILURE_ACTIONS = 2,
			SERVICE_CONFIG_DELAYED_AUTO_START_INFO = 3
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SERVICE_DELAYED_AUTO_START_INFO
		{
			[MarshalAs(UnmanagedType.Bool)]
			public bool fDelayedAutostart;
		}

		/// <summary>Results of the WNet (mpr.dll) calls.</summary>
		internal enum NetworkResult
		{
			NO_ERROR = 0,
			ERROR_MORE_DATA = 234
		}

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDesktopWindow();

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr OpenSCManager(string machineName, string databaseName, int desiredAccess);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr OpenService(IntPtr scManager, string serviceName, int desiredAccess);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ChangeServiceConfig2(IntPtr service, uint infoLevel, ref SERVICE_DELAYED_AUTO_START_INFO info);

		[DllImport("advapi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool CloseServiceHandle(IntPtr scObject);

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		internal static extern NetworkResult WNetGetConnection(string localName, StringBuilder remoteName, ref int length);
	}
}
