/*
 * Reads the DTS upload timeout from Settings.cfg, an INI file in the user's roaming application
 * data folder, falling back to 120 seconds.
 */
using System.IO;

namespace Vallalia.Portal.Connection
{
  using Vallalia.Utils.Ini;
  using System;
  
	internal static class Settings
	{
		internal const int DTSSTANDARDUPLOADTIMEOUT = 120000;

		/// <summary>
		/// UPLOAD_TIMEOUT is in seconds and returned in milliseconds: 30 gives 30000, 0 gives -1
		/// (the value of Timeout.Infinite), while negative, non-numeric or absent values give the
		/// 120000 default.
		/// </summary>
		internal static int DtsUploadTimeout()
		{
			if (CfgExists())
			{
				var iniFile = new IniDocument();
				iniFile.Load(CfgPath());
				var section = iniFile.Sections["DTS"];

				if (section == null) return DTSSTANDARDUPLOADTIMEOUT;

				var timeout = DTSSTANDARDUPLOADTIMEOUT;
				if (Int32.TryParse(section.GetValue("UPLOAD_TIMEOUT"), out timeout))
				{
					if (timeout == 0)
						return -1;
					else if (timeout < 0)
						return DTSSTANDARDUPLOADTIMEOUT;
					else
						return timeout = timeout * 1000;
				}
				else
					return DTSSTANDARDUPLOADTIMEOUT;
			}

			return DTSSTANDARDUPLOADTIMEOUT;
		}


		private static bool CfgExists()
		{
			return File.Exists(CfgPath());
		}

		/// <summary>
		/// Creates the vallalia\ASP.Client folder as a side effect, even when only checking whether
		/// the file exists.
		/// </summary>
		private static string CfgPath()
		{
			var o = Environment.SpecialFolder.ApplicationData;
			var path = Environment.GetFolderPath(o);
			var vallaliaFolder = Path.Combine(path, "vallalia");
			path = Path.Combine(vallaliaFolder, "ASP.Client");
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			path = Path.Combine(path, "Settings.cfg");
			return path;
		}
	}

}
