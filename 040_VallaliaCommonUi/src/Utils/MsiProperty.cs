/*
 * Names of Windows Installer properties for the installed product name and the version string.
 */
namespace Vallalia.Common.Ui.Utils
{
    public static class MsiProperty
    {
        public const string InstalledProductname = "InstalledProductName";
        public const string VersionString = "VersionString";
    }
}
