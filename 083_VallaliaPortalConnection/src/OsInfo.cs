using System;

namespace Vallalia.Portal.Connection
{
    static class OsInfo
    {
        /// <summary>
        /// Returns true if running on Windows XP or Windows Server 2003 (or earlier).
        /// </summary>
        internal static bool Xp2003OrLower()
        {
            // Major version 5 covers 2000, XP and Server 2003; Vista starts at 6.
            return Environment.OSVersion.Version.Major <= 5;
        }
    }
}
