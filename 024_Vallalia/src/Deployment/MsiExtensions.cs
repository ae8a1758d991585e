/*
 * Looks up a file's version text in the package's File table by file id and parses it, returning
 * null when there is no row, the value is not a string, or the lookup fails with error 259.
 */
using System;
using System.IO;

using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Package;

namespace Vallalia.Deployment
{
    internal static class MsiExtensions
    {
        internal static Version GetFileVersion(this InstallPackage msi, string fileId)
        {
            try
            {
                if (msi.ExecuteScalar("SELECT Version FROM File WHERE File = ?", fileId) is string ver)
                    return new Version(ver);
            }
            catch (InstallerException xc) when (xc.ErrorCode == 259)
            {   // Schlüssel wurde nicht gefunden
            }

            return null;
        }
    }
}
