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
	}
}
