using System;
using System.Runtime.InteropServices;

namespace Vallalia.Win32
{
	/// <summary>
	/// The true version of Windows: Environment.OSVersion reports Windows 8 to programs without a
	/// compatibility manifest, so on Windows the version is read with RtlGetVersion.
	/// </summary>
	public static class MyOSVersion
	{
		private static OperatingSystem osVersion;
		private static Common.SuiteMask suiteMask;

		/// <summary>
		/// The operating system with its true version and service pack.
		/// </summary>
		public static OperatingSystem OSVersion
		{
			get
			{
				if (osVersion == null)
				{
					var os = Environment.OSVersion;
					if (os.Platform == PlatformID.Win32NT)
					{
						var info = new OSVERSIONINFOEX { dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX)) };
						if (RtlGetVersion(ref info) == 0) {
							suiteMask = (Common.SuiteMask)info.wSuiteMask;
							os = new OperatingSystem(PlatformID.Win32NT, new Version(info.dwMajorVersion, info.dwMinorVersion, info.dwBuildNumber, (info.wServicePackMajor << 16) | info.wServicePackMinor));
						}
					}
					osVersion = os;
				}
				return osVersion;
			}
		}

		/// <summary>
		/// The product suites of this Windows (none elsewhere).
		/// </summary>
		public static Common.SuiteMask SuiteMask
		{
			get
			{
				// reading OSVersion fills the mask
				return OSVersion != null ? suiteMask : 0;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct OSVERSIONINFOEX
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public ushort wServicePackMajor;
			public ushort wServicePackMinor;
			public ushort wSuiteMask;
			public byte wProductType;
			public byte wReserved;
		}

		[DllImport("ntdll.dll")]
		private static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);
	}
}
