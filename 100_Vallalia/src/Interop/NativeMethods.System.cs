using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Interop
{
	/// <summary>
	/// System-, Shell- und Klangfunktionen der Win32-API (kernel32, shell32, winmm).
	/// </summary>
	internal static partial class NativeMethods
	{
		internal const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
		internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
		internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
		internal const int LOCALE_ICOUNTRY = 0x00000005;

		[Flags]
		internal enum SoundFlags
		{
			None = 0,
			Sync = 0x0000,
			Async = 0x0001,
			NoDefault = 0x0002,
			Memory = 0x0004,
			Loop = 0x0008,
			NoStop = 0x0010,
			Alias = 0x00010000,
			FileName = 0x00020000,
			System = 0x00200000
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public Vallalia.Common.Win32.FlashWindowFlags dwFlags;
			public uint uCount;
			public int dwTimeout;

			public FLASHWINFO(IntPtr hwnd, Vallalia.Common.Win32.FlashWindowFlags flags, uint count, int timeout)
			{
				cbSize = (uint)Marshal.SizeOf(typeof(FLASHWINFO));
				this.hwnd = hwnd;
				dwFlags = flags;
				uCount = count;
				dwTimeout = timeout;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct PROCESSOR_INFO
		{
			public ushort wProcessorArchitecture;
			public ushort wReserved;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SYSTEM_INFO
		{
			public PROCESSOR_INFO uProcessorInfo;
			public uint dwPageSize;
			public IntPtr lpMinimumApplicationAddress;
			public IntPtr lpMaximumApplicationAddress;
			public UIntPtr dwActiveProcessorMask;
			public uint dwNumberOfProcessors;
			public uint dwProcessorType;
			public uint dwAllocationGranularity;
			public ushort wProcessorLevel;
			public ushort wProcessorRevision;
		}

		[DllImport("kernel32.dll", EntryPoint = "Beep", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool Win32Beep(int frequency, int duration);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool MessageBeep(int type);

		[DllImport("winmm.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool PlaySound(string sound, IntPtr module, SoundFlags flags);

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO fileInfo, uint cbFileInfo, SHGetFileInfoFlags flags);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

		[DllImport("user32.dll")]
		internal static extern int FlashWindowEx(ref FLASHWINFO info);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsIconic(HandleRef hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetForegroundWindow(HandleRef hWnd);

		internal const int THREAD_MODE_BACKGROUND_BEGIN = 0x00010000;

		[DllImport("kernel32.dll")]
		internal static extern IntPtr GetCurrentThread();

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetThreadPriority(IntPtr hThread, int nPriority);

		[DllImport("kernel32.dll")]
		internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO systemInfo);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetLocaleInfo(int locale, int lcType, StringBuilder data, int cchData);
	}
}
