using System;
using Microsoft.Win32;

namespace Vallalia.Common.Code
{
    /// <summary>
    /// Opens a registry hive in the 32-bit or 64-bit view, whatever the bitness of the process.
    /// </summary>
    public static class RegistryExtensions
    {
        public enum RegistryView
        {
            Default = 0,
            Registry64 = 0x0100,
            Registry32 = 0x0200,
        }

        [Flags]
        public enum RegistryAccessMask
        {
            QueryValue = 0x0001,
            SetValue = 0x0002,
            CreateSubKey = 0x0004,
            EnumerateSubKeys = 0x0008,
        }

        /// <summary>
        /// The root key of hive in the given view. Without SetValue or CreateSubKey in the access
        /// mask, the caller only reads, which the returned key's OpenSubKey(name) does.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive hive, RegistryView view, RegistryAccessMask access)
        {
            Microsoft.Win32.RegistryView netView;
            switch (view)
            {
                case RegistryView.Registry32:
                    netView = Microsoft.Win32.RegistryView.Registry32;
                    break;
                case RegistryView.Registry64:
                    netView = Microsoft.Win32.RegistryView.Registry64;
                    break;
                default:
                    netView = Microsoft.Win32.RegistryView.Default;
                    break;
            }

            return RegistryKey.OpenBaseKey(hive, netView);
        }
    }
}
