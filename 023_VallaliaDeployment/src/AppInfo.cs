/*
 * Holds the constants and lazily created paths that the deployment code shares. These cover
 * product identity, the named-pipe endpoints of the update and install services, the environment
 * keys used to pass parameters to child processes, the lock-file and event names, and the file set
 * the installer host needs. The install directory is read from the 32-bit view of HKLM on each
 * call. The data and log directories sit under common application data, are created on first
 * access and are then cached in static fields. Reading LogDirectory first also creates
 * DataDirectory, because it is built on top of it.
 */
using System;
using System.IO;

using Microsoft.Win32;

namespace Vallalia.Deployment
{
    internal static class AppInfo
    {
        internal const string VersionString = "1.0.7.0";
        internal const string ProductName = "vallalia.aspclient";
        internal const string UpgradeCode = "{045B3177-3770-4A7D-8581-2475CEDCA795}";
        internal const string ServiceName = "vallalia.aspclient.update";
        internal const string ServiceDisplayName = "vallalia.aspclient Updatedienst";
        internal const string UpdateServiceUri = "net.pipe://localhost/4B62DB6C-F090-4152-AD21-099C2D5C5927";
        internal const string InstallServiceUri = "net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7";

        #region App environment strings
        // The command line arguments passed to a process are vulnerable for modification by a third-party, that's why
        // we encode the arguments into the environment block of the process.

        internal const string ServiceProcessIdEnvToken = "HACSU\tServiceProcessId";
        /// <summary>
        /// Each environment key has a tab character between a prefix and a name, so the exact
        /// string, tab included, must match on both the setting and the reading side.
        /// </summary>
        internal const string MsiNameEnvToken = "HACU\tMsiName";
        internal const string NoCopyEnvToken = "HACU\tNoTempCopy";
        internal const string SessionIdEnvToken = "HACU\tSessionId";
        #endregion

        internal const string LockFileName = "update.lock";
        internal const int LockTimeout = 5;
        internal const string ClientExeName = "aspclient.exe";
        internal const string UpdateClientName = "Vallalia.ASPClient.Update.exe";
        internal const string SvcUpdateReadyEventName = @"Global\AspUpdSvcReady_{94253C51-8355-411B-AE67-1AB7312B2EF2}";

        /// <summary>
        /// Parsed once from VersionString when the class is first used. The string must stay in a
        /// dotted numeric form that Version accepts, or type initialization fails.
        /// </summary>
        internal static readonly Version Version = new(VersionString);
        /// <summary>
        /// InstallerHost.Start copies every entry here and runs element 0 as the host executable,
        /// so the executable must remain first in the array.
        /// </summary>
        internal static readonly string[] InstallerHostComponents = new[]
        {
            "Vallalia.ASPClient.InstallerHost.exe", "Vallalia.dll", "Vallalia.Stubs.dll"
        };

        #region Install directory and registry entries
        private const string MsiName = "aspclient.msi";
        private const string RegKeyName = @"Software\vallalia\ASP.Client";
        private const string InstallDirRegValueName = "InstallDir";
        internal const string UpdateDirName = "Update";

        /// <summary>
        /// Opens RegistryView.Registry32, so on 64-bit Windows this reads the 32-bit (WOW6432Node)
        /// view. It returns null when the key or value is missing, or when the value is not a
        /// string.
        /// </summary>
        internal static string GetInstallDirectory()
        {
            using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            if(baseKey == null)
                return null;

            using var regKey = baseKey.OpenSubKey(RegKeyName);

            return regKey?.GetValue(InstallDirRegValueName) as string;
        }

        /// <summary>
        /// Stays null until DataDirectory is first read, then keeps the combined path for later
        /// reads.
        /// </summary>
        private static string dataDirectory;

        internal static string DataDirectory
        {
            get
            {
                if(dataDirectory == null)
                {
                    // With SpecialFolderOption.Create the common folder is created if it is
                    // missing. The result is, for example,
                    // C:\ProgramData\vallalia-software\vallalia.aspclient.
                    dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.Create), "vallalia-software", ProductName);
                    Directory.CreateDirectory(dataDirectory);
                }
                return dataDirectory;
            }
        }

        /// <summary>
        /// Reading DataDirectory here makes sure the folder exists before the MSI path is used.
        /// </summary>
        internal static string LocalMsiName => Path.Combine(DataDirectory, MsiName);

        private static string logDirectory;

        internal static string LogDirectory
        {
            get
            {
                if(logDirectory == null)
                {
                    // The log folder is a subfolder of the data directory, e.g.
                    // ...\vallalia-software\vallalia.aspclient\Logs.
                    logDirectory = Path.Combine(DataDirectory, "Logs");
                    Directory.CreateDirectory(logDirectory);
                }
                return logDirectory;
            }
        }
        #endregion
    }
}
