using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Interop
{
	/// <summary>
	/// Laufwerks- und Freigabefunktionen der Win32-API (kernel32.dll, netapi32.dll).
	/// </summary>
	internal static partial class NativeMethods
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct SHARE_INFO_2
		{
			public string shi2_netname;
			public uint shi2_type;
			public string shi2_remark;
			public uint shi2_permissions;
			public uint shi2_max_uses;
			public uint shi2_current_uses;
			public string shi2_path;
			public string shi2_passwd;
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int QueryDosDevice(string deviceName, StringBuilder targetPath, int max);

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		internal static extern int NetShareGetInfo(string serverName, string netName, int level, out IntPtr bufPtr);

		[DllImport("netapi32.dll")]
		internal static extern int NetApiBufferFree(IntPtr buffer);
	}
}
