using System;
using System.Diagnostics;
using System.Management;

namespace Vallalia.Common.OsTools.Os
{
    /// <summary>
    /// Facts about the running Windows: its version and its optional features.
    /// </summary>
    public static class OsInfo
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// True on Windows 7 (NT 6.1) or newer.
        /// </summary>
        public static bool IsWindows7OrNewer => IsWindows && Environment.OSVersion.Version >= new Version(6, 1);

        /// <summary>
        /// True when the optional Windows feature of that name is enabled (Win32_OptionalFeature, InstallState 1).
        /// False outside Windows or when the feature list can't be read.
        /// </summary>
        public static bool IsWindowsFeatureInstalled(string featureName)
        {
            if (!IsWindows || string.IsNullOrEmpty(featureName))
                return false;
            try
            {
                var query = new SelectQuery("Win32_OptionalFeature", "Name = '" + featureName.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
                using (var searcher = new ManagementObjectSearcher(query))
                using (var results = searcher.Get())
                {
                    foreach (ManagementBaseObject feature in results)
                    {
                        if (Convert.ToUInt32(feature["InstallState"]) == 1)
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Windows feature " + featureName + " not readable: " + ex.Message);
            }
            return false;
        }
    }
}
