using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Eine Datei im Zwischenablageformat „FileGroupDescriptorW“ (shell32, FILEDESCRIPTORW).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct FILEDESCRIPTOR
	{
		public FileDescriptorFlags dwFlags;
		public Guid clsid;
		public int sizelcx;
		public int sizelcy;
		public int pointlx;
		public int pointly;
		public uint dwFileAttributes;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
		public uint nFileSizeHigh;
		public uint nFileSizeLow;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
	}

	/// <summary>
	/// Welche Angaben eines <see cref="FILEDESCRIPTOR"/> gelten (FD_*).
	/// </summary>
	[Flags]
	internal enum FileDescriptorFlags : uint
	{
		ATTRIBUTES = 0x00000004,
		CREATETIME = 0x00000008,
		ACCESSTIME = 0x00000010,
		WRITESTIME = 0x00000020,
		FILESIZE = 0x00000040,
		PROGRESSUI = 0x00004000,
	}
}
