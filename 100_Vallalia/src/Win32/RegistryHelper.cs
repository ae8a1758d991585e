using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Vallalia.Win32
{
    /// <summary>
    /// Opens registry keys in a chosen view (32 or 64 bit) and watches keys for changes.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// Opens <paramref name="subKeyName"/> below the base key <paramref name="root"/> for reading in the given view,
        /// or returns null if it does not exist.
        /// </summary>
        public static RegistryKey OpenSubKey(RegistryKey root, string subKeyName, RegWow64Option options)
        {
            return OpenSubKey(root, subKeyName, options, false);
        }

        /// <summary>
        /// Opens <paramref name="subKeyName"/> in the 32-bit view, where 32-bit programs are registered on a 64-bit Windows.
        /// </summary>
        public static RegistryKey OpenX86SubKey(RegistryKey root, string subKeyName)
        {
            return OpenX86SubKey(root, subKeyName, false);
        }

        /// <summary>
        /// Opens <paramref name="subKeyName"/> in the 32-bit view, for writing if <paramref name="writable"/> is set.
        /// </summary>
        public static RegistryKey OpenX86SubKey(RegistryKey root, string subKeyName, bool writable)
        {
            return OpenSubKey(root, subKeyName, RegWow64Option.KEY_WOW64_32KEY, writable);
        }

        private static RegistryKey OpenSubKey(RegistryKey root, string subKeyName, RegWow64Option options, bool writable)
        {
            if (root == null) throw new ArgumentNullException("root");
            RegistryView view;
            switch (options)
            {
                case RegWow64Option.KEY_WOW64_32KEY:
                    view = RegistryView.Registry32;
                    break;
                case RegWow64Option.KEY_WOW64_64KEY:
                    view = RegistryView.Registry64;
                    break;
                default:
                    return root.OpenSubKey(subKeyName, writable);
            }
            if (root.View == view) return root.OpenSubKey(subKeyName, writable);
            using (var baseKey = RegistryKey.OpenBaseKey(GetHive(root), view))
            {
                return baseKey.OpenSubKey(subKeyName, writable);
            }
        }

        private static RegistryHive GetHive(RegistryKey root)
        {
            switch (root.Name.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": return RegistryHive.LocalMachine;
                case "HKEY_CURRENT_USER": return RegistryHive.CurrentUser;
                case "HKEY_CLASSES_ROOT": return RegistryHive.ClassesRoot;
                case "HKEY_USERS": return RegistryHive.Users;
                case "HKEY_CURRENT_CONFIG": return RegistryHive.CurrentConfig;
                case "HKEY_PERFORMANCE_DATA": return RegistryHive.PerformanceData;
                default: throw new ArgumentException("Kein Basisschlüssel der Registrierung: " + root.Name, "root");
            }
        }

        /// <summary>
        /// The native handle of an open key, for the Win32 registry functions.
        /// </summary>
        public static IntPtr GetRegKeyHandle(RegistryKey key)
        {
            if (key == null) throw new ArgumentNullException("key");
            return key.Handle.DangerousGetHandle();
        }

        /// <summary>
        /// Asks Windows to signal <paramref name="eventHandle"/> at the next change of the key; returns the Win32 error code (0 on success).
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int RegNotifyChangeKeyValue(IntPtr hKey, [MarshalAs(UnmanagedType.Bool)] bool watchSubtree, uint notifyFilter, SafeWaitHandle eventHandle, [MarshalAs(UnmanagedType.Bool)] bool asynchronous);
    }
}
