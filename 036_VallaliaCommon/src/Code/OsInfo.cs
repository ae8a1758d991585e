using System;
using System.Windows.Forms;

namespace Vallalia.Common.Code
{
    /// <summary>
    /// The operating system the program runs on, as the usage statistics record it.
    /// </summary>
    internal static class OsInfo
    {
        /// <summary>
        /// The version of the operating system.
        /// </summary>
        internal static Version Version => Environment.OSVersion.Version;

        /// <summary>
        /// True in a terminal-server (remote desktop) session.
        /// </summary>
        internal static bool IsTs => SystemInformation.TerminalServerSession;

        /// <summary>
        /// The full name of the operating system with its service pack and bitness.
        /// </summary>
        internal static new string ToString()
        {
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64 Bit)" : " (32 Bit)");
        }
    }
}
