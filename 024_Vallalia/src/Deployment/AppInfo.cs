/*
 * Central constants and lazily resolved paths used by the update service: product and service
 * names, named-pipe addresses, environment-variable keys handed to child processes, the
 * installer-host file list and lock settings. The install directory is read from the 32-bit view
 * of HKLM on every call. The data and log directories are computed once, created on disk on first
 * access and cached in static fields. LogDirectory and LocalMsiName both build on DataDirectory,
 * so reading either also creates the data folder.
 */
using System;
using System.IO;

using Microsoft.Win32;

namespace Vallalia.Deployment
{
    internal static class AppInfo
    {
        internal const string VersionString = "1.0.7.0";
        /// <summary>
        /// Parsed from VersionString during type initialization, so that string must stay a valid
        /// dotted version or the whole type fails to load.
        /// </summary>
        internal static readonly Version Version = new Version(VersionString);
        internal const string ProductName = "vallalia.aspclient";
        internal const string UpgradeCode = "{045B3177-3770-4A7D-8581-2475CEDCA795}";
        internal const string ServiceName = ProductName + ".update";
        internal const string ServiceDisplayName = ProductName + " Updatedienst";
        private const string MsiName = "aspclient.msi";
        internal const string UpdateServiceUri = "net.pipe://localhost/4B62DB6C-F090-4152-AD21-099C2D5C5927";
        internal const string InstallServiceUri = "net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7";
        internal const string ServiceProcessIdEnvToken = "HACSU\tServiceProcessId";
        internal const string MsiNameEnvToken = "HACU\tMsiName";
        internal const string NoCopyEnvToken = "HACU\tNoTempCopy";
        internal const string SessionIdEnvToken = "HACU\tSessionId";
        internal const string LockFileName = "update.lock";
        internal const int LockTimeout = 5;                 // in Minuten
        internal const string ClientExeName = "aspclient.exe";
        internal const string UpdateClientName = @"Vallalia.ASPClient.Update.exe";
        internal static readonly string[] InstallerHostComponents =
        {
            @"Vallalia.ASPClient.InstallerHost.exe",
            @"Vallalia.AuthLib.dll",
            @"Vallalia.ASPClient.UpdateLib.dll",
            @"Vallalia.System.dll",
            @"Microsoft.Deployment.WindowsInstaller.dll",
            @"Microsoft.Deployment.Compression.dll",
            @"Microsoft.Deployment.Compression.Cab.dll",
            @"Microsoft.Deployment.WindowsInstaller.Package.dll"
        };
        internal const string SvcUpdateReadyEventName = @"Global\AspUpdSvcReady_{94253C51-8355-411B-AE67-1AB7312B2EF2}";
        private const string RegKeyName = @"Software\vallalia\ASP.Client";
        private const string InstallDirRegValueName = "InstallDir";
        internal const string UpdateDirName = "Update";
        /// <summary>
        /// Cache for DataDirectory; it stays null until the property is first read.
        /// </summary>
        private static string dataDirectory;
        private static string logDirectory;

        /// <summary>
        /// Returns null when the key or the InstallDir value is missing, or when the value is not a
        /// string. Opening the 32-bit registry view makes 32-bit and 64-bit processes read the same
        /// location.
        /// </summary>
        internal static string GetInstallDirectory()
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                if (hklm == null)
                    return null;

                using (var key = hklm.OpenSubKey(RegKeyName))
                    return key?.GetValue(InstallDirRegValueName) as string;
            }
        }

        internal static string DataDirectory
        {
            get
            {
                if (dataDirectory == null)
                {
                    // SpecialFolderOption.Create creates the common application-data folder if it
                    // is missing. CreateDirectory then adds the two product subfolders and does
                    // nothing when they already exist.
                    dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData,
                        Environment.SpecialFolderOption.Create), "vallalia-software", ProductName);
                    Directory.CreateDirectory(dataDirectory);
                }

                return dataDirectory;
            }
        }

        /// <summary>
        /// Fixed path where PrepareUpdate writes the package received from the client; each new
        /// package overwrites the previous one.
        /// </summary>
        internal static string LocalMsiName => Path.Combine(DataDirectory, MsiName);

        internal static string LogDirectory
        {
            get
            {
                if (logDirectory == null)
                {
                    logDirectory = Path.Combine(DataDirectory, "Logs");
                    Directory.CreateDirectory(logDirectory);
                }

                return logDirectory;
            }
        }
    }
}
