namespace Vallalia.Common
{
	using System;
	using System.IO;
	using Microsoft.Win32;

	/// <summary>
	/// Where the installed office programs are. OpenOffice registers the path of its soffice.exe under
	/// SOFTWARE\OpenOffice.org\OpenOffice.org\&lt;version&gt;\Path (32-bit installs on 64-bit Windows under Wow6432Node).
	/// </summary>
	public static class OfficeHelper
	{
		private static readonly string[] OpenOfficeKeys =
		{
			@"SOFTWARE\OpenOffice.org\OpenOffice.org",
			@"SOFTWARE\Wow6432Node\OpenOffice.org\OpenOffice.org"
		};

		/// <summary>The full path of soffice.exe of the newest OpenOffice version installed, else null.</summary>
		public static string GetOOExe()
		{
			Version newest = null;
			string exe = null;
			foreach (string keyName in OpenOfficeKeys)
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, false))
				{
					if (key == null)
						continue;
					foreach (string versionName in key.GetSubKeyNames())
					{
						Version version;
						if (!Version.TryParse(versionName, out version) || (newest != null && version <= newest))
							continue;
						using (RegistryKey versionKey = key.OpenSubKey(versionName, false))
						{
							string path = versionKey == null ? null : versionKey.GetValue("Path") as string;
							if (!string.IsNullOrEmpty(path))
							{
								newest = version;
								exe = path;
							}
						}
					}
				}
			}
			return exe;
		}

		/// <summary>The folder of soffice.exe (OpenOffice's program folder, which holds setup.ini), else null.</summary>
		public static string GetOpenOfficePath()
		{
			string exe = GetOOExe();
			return string.IsNullOrEmpty(exe) ? null : Path.GetDirectoryName(exe);
		}

		/// <summary>Path of an installed Microsoft Office program, registered under App Paths by its exe name, else null
		/// (version None). The version is the exe's major file version where OfficeVersions names it, else Unknown.</summary>
		private static string GetAppPath(string exeName, out Vallalia.Stamm.Kanzlei.OfficeVersions version)
		{
			version = Vallalia.Stamm.Kanzlei.OfficeVersions.None;
			string path;
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + exeName, false))
				path = key == null ? null : key.GetValue(null) as string;
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			int major = System.Diagnostics.FileVersionInfo.GetVersionInfo(path).FileMajorPart;
			version = Enum.IsDefined(typeof(Vallalia.Stamm.Kanzlei.OfficeVersions), major) && major > 1
				? (Vallalia.Stamm.Kanzlei.OfficeVersions)major : Vallalia.Stamm.Kanzlei.OfficeVersions.Unknown;
			return path;
		}

		internal static string GetWordPath(out Vallalia.Stamm.Kanzlei.OfficeVersions version) { return GetAppPath("WINWORD.EXE", out version); }
		internal static string GetExcelPath(out Vallalia.Stamm.Kanzlei.OfficeVersions version) { return GetAppPath("EXCEL.EXE", out version); }
		internal static string GetAccessPath(out Vallalia.Stamm.Kanzlei.OfficeVersions version) { return GetAppPath("MSACCESS.EXE", out version); }
		internal static string GetPowerPointPath(out Vallalia.Stamm.Kanzlei.OfficeVersions version) { return GetAppPath("POWERPNT.EXE", out version); }
		internal static string GetFrontPagePath(out Vallalia.Stamm.Kanzlei.OfficeVersions version) { return GetAppPath("FRONTPG.EXE", out version); }

		/// <summary>The version as the product names it ("2010", "XP"); "unbekannt" for a version OfficeVersions does not name.</summary>
		internal static string OfficeVersionName(Vallalia.Stamm.Kanzlei.OfficeVersions version)
		{
			string name = version.ToString();
			return version == Vallalia.Stamm.Kanzlei.OfficeVersions.Unknown || !name.StartsWith("Office") ? "unbekannt" : name.Substring("Office".Length);
		}
	}
}
