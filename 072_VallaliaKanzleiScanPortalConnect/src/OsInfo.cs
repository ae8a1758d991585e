/*
 * Tells whether the running Windows has major version 5 or lower.
 */
using System;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    internal static class OsInfo
    {
        internal static bool Xp2003OrLower()
        {
            return Environment.OSVersion.Version.Major <= 5;
        }
    }
}
