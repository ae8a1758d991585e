using System;
using System.Runtime.InteropServices;
using System.Text;
using Vallalia.Stubs.Win32;

namespace Vallalia.Common.OsTools.Os
{
    /// <summary>
    /// The Win32 functions of OsTools: the private-profile (INI) functions of kernel32 and the
    /// file icons of shell32. Outside Windows the profile functions run through the managed
    /// PrivateProfile stand-in.
    /// </summary>
    internal static class NativeMethods
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        [Flags]
        internal enum ShGetFileInfoFlags : uint
        {
            Icon = 0x000000100,
            SmallIcon = 0x000000001,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ShFileInfo
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref ShFileInfo psfi, uint cbFileInfo, ShGetFileInfoFlags uFlags);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool DestroyIcon(IntPtr hIcon);

        internal static uint GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, uint size, string fileName)
            => IsWindows ? Kernel32.GetPrivateProfileString(section, key, defaultValue, returnedString, size, fileName)
                : PrivateProfile.GetPrivateProfileString(section, key, defaultValue, returnedString, size, fileName);

        internal static uint GetPrivateProfileSection(string section, IntPtr returnedString, uint size, string fileName)
            => IsWindows ? Kernel32.GetPrivateProfileSection(section, returnedString, size, fileName)
                : PrivateProfile.GetPrivateProfileSection(section, returnedString, size, fileName);

        internal static uint GetPrivateProfileSectionNames(IntPtr returnedString, uint size, string fileName)
            => IsWindows ? Kernel32.GetPrivateProfileSectionNames(returnedString, size, fileName)
                : PrivateProfile.GetPrivateProfileSectionNames(returnedString, size, fileName);

        internal static bool WritePrivateProfileString(string section, string key, string value, string fileName)
            => IsWindows ? Kernel32.WritePrivateProfileString(section, key, value, fileName)
                : PrivateProfile.WritePrivateProfileString(section, key, value, fileName);

        private static class Kernel32
        {
            [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
            internal static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

            [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
            internal static extern uint GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);

            [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
            internal static extern uint GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

            [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
        }
    }
}
