/*
 * Checks whether a URL scheme is registered as a protocol handler under HKEY_CLASSES_ROOT.
 */
using System;
using Microsoft.Win32;

namespace Vallalia.Win32
{
    internal static class ProtocolHandler
    {
        internal static bool IsRegistered(String scheme)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(scheme))
            {
                // A missing key gives false; a present "URL Protocol" value counts even when it is
                // empty.
                return key?.GetValue("URL Protocol") != null;
            }
        }
    }
}
