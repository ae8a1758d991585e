/*
 * Reads the DTS upload timeout from a Settings.cfg INI file in the user's application data folder
 * and falls back to 120 seconds.
 */
using System;
using System.IO;
using Vallalia.Utils.Ini;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    internal static class Settings
    {
        internal const int DTSSTANDARDUPLOADTIMEOUT = 120000; //Millisekunden!

        /// <summary>
        /// UPLOAD_TIMEOUT is given in seconds and returned in milliseconds. For example, 90 gives
        /// 90000 and 0 gives -1 for no limit, while a negative or non-numeric value, or a missing
        /// DTS section, gives the default.
        /// </summary>
        internal static int DtsUploadTimeout()
        {
            if (CfgExists())
            {
                var iniDoc = new IniDocument();
                iniDoc.Load(CfgPath());
                var section = iniDoc.Sections["DTS"];
                if (section == null)
                {
                    return DTSSTANDARDUPLOADTIMEOUT;
                }
                int timeout = DTSSTANDARDUPLOADTIMEOUT;
                // When parsing fails, TryParse sets timeout to 0, so control skips the unlimited
                // branch and falls through to the default at the end.
                if (int.TryParse(section.GetValue("UPLOAD_TIMEOUT"), out timeout))
                {
                    if (timeout == 0)
                    {
                        //unlimited upload timeout
                        return -1;
                    }
                    if (timeout < 0)
                    {
                        return DTSSTANDARDUPLOADTIMEOUT;
                    }
                    return timeout *= 1000;
                }
            }

            return DTSSTANDARDUPLOADTIMEOUT;
        }

        private static bool CfgExists()
        {
            var settingsPath = CfgPath();
            return File.Exists(settingsPath);
        }

        /// <summary>
        /// Creates the folder as a side effect, so even the existence check in CfgExists leaves the
        /// folder on disk.
        /// </summary>
        private static string CfgPath()
        {
            var settingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "vallalia");
            settingsPath = Path.Combine(settingsPath, "ASP.Client");
            if (!Directory.Exists(settingsPath))
            {
                Directory.CreateDirectory(settingsPath);
            }
            settingsPath = Path.Combine(settingsPath, "Settings.cfg");
            return settingsPath;
        }
    }
}
