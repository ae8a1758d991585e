/*
 * Central constants and paths shared by the deployment code: product and service identity,
 * named-pipe endpoints, environment-variable names passed between processes, lock and event names,
 * and the file list that InstallerHost copies before launching its first entry. The install
 * location comes from the registry. The data and log folders are derived lazily under the common
 * application data folder and created on first access, with LogDirectory nested inside
 * DataDirectory.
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
        internal const string ServiceDisplayName = ProductName + " Updatedienst";

        internal const string UpdateServiceUri = "net.pipe://localhost/4B62DB6C-F090-4152-AD21-099C2D5C5927";
        internal const string InstallServiceUri = "net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7";

        /// <summary>
        /// These environment variable names contain a tab character; InstallerHost sets this one on
        /// the child process to the starting process's PID.
        /// </summary>
        internal const string ServiceProcessIdEnvToken = "HACSU\tServiceProcessId";

        private const string MsiName = "aspclient.msi";
        internal const string MsiNameEnvToken = "HACU\tMsiName";

        private const string RegKeyName = "Software\\vallalia\\ASP.Client";
        private const string InstallDirRegValueName = "InstallDir";

        internal const string NoCopyEnvToken = "HACU\tNoTempCopy";
        internal const string SessionIdEnvToken = "HACU\tSessionId";

        internal const string LockFileName = "update.lock";
        internal const int LockTimeout = 5;

        internal const string ClientExeName = "aspclient.exe";
        internal const string UpdateClientName = "Vallalia.ASPClient.Update.exe";

        internal const string SvcUpdateReadyEventName = "Global\\AspUpdSvcReady_{94253C51-8355-411B-AE67-1AB7312B2EF2}";

        internal const string UpdateDirName = "Update";

        internal static readonly Version Version = new Version(VersionString);

        /// <summary>
        /// Order matters: element 0 is the executable that InstallerHost.Start launches after
        /// copying every entry, so it must stay first.
        /// </summary>
        internal static readonly string[] InstallerHostComponents = 
            new []
            {
                "Vallalia.ASPClient.InstallerHost.exe",
                "Vallalia.AuthLib.dll",
                "Vallalia.ASPClient.UpdateLib.dll",
                "Vallalia.System.dll",
                "Microsoft.Deployment.WindowsInstaller.dll",
                "Microsoft.Deployment.Compression.dll",
                "Microsoft.Deployment.Compression.Cab.dll",
                "Microsoft.Deployment.WindowsInstaller.Package.dll"
            };

        /// <summary>
        /// Reads InstallDir from HKLM through the 32-bit registry view, so on 64-bit Windows the
        /// value is looked up in the WOW6432Node branch. Returns null when the key is missing or
        /// the value is absent or not a string.
        /// </summary>
        internal static string GetInstallDirectory()
        {
            using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                if (localMachine == null)
                {
                    return null;
                }

                using (var productKey = localMachine.OpenSubKey(RegKeyName))
                {
                    return productKey?.GetValue(InstallDirRegValueName) as string;
                }
            }
        }

        private static string dataDirectory;
        internal static string DataDirectory
        {
            get
            {
                if (dataDirectory == null)
                {
                    // Combined from the common application data folder, a fixed subfolder and
                    // ProductName, then created. CreateDirectory does nothing if the folder
                    // already exists, and the cached path skips both steps on later reads.
                    dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.Create), "vallalia-software", ProductName);
                    Directory.CreateDirectory(dataDirectory);
                }

                return dataDirectory;
            }
        }

        /// <summary>
        /// Computed on each read, and reading it creates DataDirectory if needed.
        /// </summary>
        internal static string LocalMsiName => Path.Combine(DataDirectory, MsiName);

        private static string logDirectory;
        internal static string LogDirectory
        {
            get
            {
                if (logDirectory == null)
                {
                    // Building this path first resolves DataDirectory, so both folders exist after
                    // the first access.
                    logDirectory = Path.Combine(DataDirectory, "Logs");
                    Directory.CreateDirectory(logDirectory);
                }

                return logDirectory;
            }
        }
    }
}
