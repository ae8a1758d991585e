/*
 * Holds the constants and paths shared by the update programs: product and service names, pipe
 * addresses, environment variable names, a global event name and the file names to copy.
 * GetInstallDirectory reads the install location from the 32-bit view of HKLM. DataDirectory and
 * LogDirectory build folders under the common application data folder on first use and create them
 * on disk.
 */
using System;
using System.IO;

namespace Vallalia.Deployment
{
	static class AppInfo
	{
		#region Fields
		/// <summary>
		/// VersionString is a constant, so it already has its value when this static field is
		/// initialized, even though it is declared below.
		/// </summary>
		internal static readonly Version Version = new Version(VersionString);
		internal const String VersionString = "1.0.7.0"; 
		internal const String ProductName = "vallalia.aspclient";
		internal const String UpgradeCode = "{045B3177-3770-4A7D-8581-2475CEDCA795}";
		internal const String ServiceName = "vallalia.aspclient.update";
		internal const String ServiceDisplayName = "vallalia.aspclient Updatedienst";
		internal const String UpdateServiceUri = "net.pipe://localhost/4B62DB6C-F090-4152-AD21-099C2D5C5927";
		internal const String InstallServiceUri = "net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7";

		private const String MsiName = "aspclient.msi";
		private const String RegKeyName = @"Software\vallalia\ASP.Client";
		private const String InstallDirRegValueName = "InstallDir";

		/// <summary>
		/// These names contain a tab character. ServiceProcessIdEnvToken names the variable through
		/// which InstallerHost.Start passes a process id and ProgArgs.FromEnvironment reads it.
		/// </summary>
		internal const String ServiceProcessIdEnvToken = "HACSU\tServiceProcessId";
		internal const String MsiNameEnvToken = "HACU\tMsiName";
		internal const String NoCopyEnvToken = "HACU\tNoTempCopy";
		internal const String SessionIdEnvToken = "HACU\tSessionId";
		
		internal const String LockFileName = "update.lock";
		internal const Int32 LockTimeout = 5;
		internal const String ClientExeName = "aspclient.exe";
		internal const String UpdateClientName = "Vallalia.ASPClient.Update.exe";
		internal const String SvcUpdateReadyEventName = "Global\\AspUpdSvcReady_{94253C51-8355-411B-AE67-1AB7312B2EF2}";

		internal const String UpdateDirName = "Update";

		internal static readonly String[] InstallerHostComponents = new String[] { "Vallalia.ASPClient.InstallerHost.exe", "Vallalia.dll", "Vallalia.Stubs.dll" };
		#endregion

		#region Methods

		/// <summary>
		/// Returns null when the key or the value is missing, or when the value is not a string.
		/// </summary>
		internal static String GetInstallDirectory()
		{
			using (var hklm = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
			{
				if (hklm == null)
					return null;
				using (var progKey = hklm.OpenSubKey(RegKeyName))
				{
					return progKey?.GetValue(InstallDirRegValueName) as String;
				}
			}
		}

		private static String dataDirectory;

		internal static String DataDirectory
		{
			get
			{
				if(dataDirectory == null)
				{
					dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.Create), "vallalia-software", AppInfo.ProductName);
					// CreateDirectory does nothing if the folder already exists, so the first call
					// is always safe to repeat.
					Directory.CreateDirectory(dataDirectory);
				}
				return dataDirectory;
			}
		}

		/// <summary>
		/// Only the directory is created here; the file itself may not exist.
		/// </summary>
		internal static String LocalMsiName => Path.Combine(AppInfo.DataDirectory, MsiName);
			

		private static String logDirectory;
		internal static String LogDirectory
		{
			get
			{
				if (logDirectory == null)
				{
					logDirectory = Path.Combine(AppInfo.DataDirectory, "Logs");
					Directory.CreateDirectory(logDirectory);
				}
				return logDirectory;
			}
		}
		#endregion
	}
}
