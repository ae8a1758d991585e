/*
 * Shared checks for the messaging code. GetHResult reads an exception's HResult by reflection.
 * CheckLaufwerk throws for any drive argument that is not a bare, existing installation root,
 * before any broadcaster or data directory is looked up.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Diese Klasse stellt nützliche Funktionen zur Abarbeitung von Exceptions zur Verfügung.
    /// </summary>
    internal static class ExceptionHelper
    {
        /// <summary>
        /// Ermittelt den HResult-Wert von der angegebenen Exception.
        /// </summary>
        /// <param name="error">Die Exception, aus der der HResult-Wert ausgelesen werden soll.</param>
        internal static int GetHResult(Exception error)
        {
            // Only a non-public instance int property without parameters matches; if none is
            // found, -1 is returned instead of throwing.
            PropertyInfo hresult = typeof(Exception).GetProperty("HResult", BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(int), new Type[0], null);
            if (hresult != null) return (int)hresult.GetValue(error, null);
            return -1;
        }

        internal static void CheckLaufwerk(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            // The value must be exactly its own root. For example, C:\ passes, while C:\winhmd
            // fails here because its root is C:\.
            if (!string.Equals(System.IO.Path.GetPathRoot(laufwerk), laufwerk, StringComparison.OrdinalIgnoreCase)) throw new InvalidInstallDriveException("Das angegebene Laufwerk '" + laufwerk + "' kann kein Installationslaufwerk sein.", "laufwerk");
            // A value like C: still passes the root test, but GetFullPath turns it into the
            // current directory on that drive, so it is rejected here.
            if (!string.Equals(System.IO.Path.GetFullPath(laufwerk), laufwerk, StringComparison.OrdinalIgnoreCase)) throw new InvalidInstallDriveException("Das angegebene Laufwerk '" + laufwerk + "' kann kein Installationslaufwerk sein.", "laufwerk");
            if (!System.IO.Directory.Exists(System.IO.Path.Combine(laufwerk, "winhmd\\\\programm"))) throw new InvalidInstallDriveException("Auf dem Laufwerk " + laufwerk + " wurde keine vallalia-Installation gefunden.", "laufwerk");
        }
    }
}
