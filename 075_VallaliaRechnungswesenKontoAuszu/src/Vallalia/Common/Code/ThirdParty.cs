/*
 * Reads version and host details from the local machine. It finds the versions of programs
 * registered for some file extensions, install details from fixed registry keys, and the physical
 * address of the fastest network adapter. GetVersion follows an extension's registry entry to its
 * open command, strips the arguments and reads the executable's product version. The other version
 * getters and GetOfficeVersions only pass it extension and executable pairs.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;

namespace Vallalia.Common.Code
{
    internal static class ThirdParty
    {
        #region -=[ GetMacAddress ]=-

        /// <summary>
        /// Computed on first access and kept for the life of the process. An empty result is cached
        /// as well, since only null triggers the lookup.
        /// </summary>
        static string _macAddress;
        public static string MacAddress => _macAddress ?? (_macAddress = GetMacAddress());

        #endregion

        #region -=[ MS-Office ]=-

        public static Version GetMsWordVersion() => GetVersion(".doc", "winword.exe");

        public static Version GetMsExcelVersion() => GetVersion(".xls", "excel.exe");

        public static Version GetMsAccessVersion() => GetVersion(".mdb", "msaccess.exe");

        public static Version GetMsOutlookVersion() => GetVersion(".msg", "outlook.exe");

        public static Version GetOoWriterVersion() => GetVersion(".odt", "swriter.exe");

        public static Version GetOoCalcVersion() => GetVersion(".ods", "scalc.exe");

        /// <summary>
        /// Builds a string such as MW:16.0.1234.0; with one key:version pair for each program
        /// found. Programs not found are left out, so finding none gives an empty string.
        /// </summary>
        public static string GetOfficeVersions()
        {
            var sb = new StringBuilder();
            var exes = new Dictionary<string, List<string>>();
            exes.Add("MW", new List<string> { ".doc", "winword.exe" });
            exes.Add("ME", new List<string> { ".xls", "excel.exe" });
            exes.Add("MA", new List<string> { ".mdb", "msaccess.exe" });
            exes.Add("MO", new List<string> { ".msg", "outlook.exe" });
            exes.Add("OW", new List<string> { ".odt", "swriter.exe" });
            exes.Add("OC", new List<string> { ".ods", "scalc.exe" });
            var versions = new Dictionary<string, Version>();
            foreach (var kv in exes)
            {
                versions[kv.Key] = GetVersion(kv.Value[0], kv.Value[1]);
            }
            foreach (var version in versions)
            {
                if (version.Value != null)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", version.Key, version.Value);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns null unless every step resolves. The extension key's default value must name a
        /// class key, which must have a Shell\Open\Command default. The extracted path must exist
        /// and end with the expected executable name, compared case-insensitively.
        /// </summary>
        public static Version GetVersion(string ext, string exe)
        {
            using (var rkExt = Registry.ClassesRoot.OpenSubKey(ext))
            {
                if (rkExt?.GetValue("") is string entry && !string.IsNullOrEmpty(entry))
                {
                    using (var rkEntry = Registry.ClassesRoot.OpenSubKey(entry))
                    {
                        using (var rkCmd = rkEntry?.OpenSubKey(@"Shell\Open\Command"))
                        {
                            if (rkCmd?.GetValue("") is string cmd && !string.IsNullOrEmpty(cmd))
                            {
                                cmd = SchälPath(cmd);
                                if (!File.Exists(cmd)) return null;
                                if (!cmd.EndsWith(exe, StringComparison.InvariantCultureIgnoreCase)) return null;
                                var version = FileVersionInfo.GetVersionInfo(cmd);
                                // Built from the product version parts, not the file version.
                                return new Version(
                                    version.ProductMajorPart,
                                    version.ProductMinorPart,
                                    version.ProductBuildPart,
                                    version.ProductPrivatePart);
                            }
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region -=[ TORDEREL ]=-

        /// <summary>
        /// Returns an empty string when the version value is missing. Otherwise it returns
        /// Dv:&lt;version&gt;,P:&lt;prog&gt;,D:&lt;data&gt;;, with each drive part present only
        /// when its value is set.
        /// </summary>
        public static string GetTorderelVersion()
        {
            var sb = new StringBuilder();
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DATEVeG\InstallInfos\CDUsage"))
            {
                if (key?.GetValue("Version") is string version && !string.IsNullOrEmpty(version))
                {
                    sb.Append("Dv:" + version);
                }
                else return "";
            }
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DATEVeG\InstallInfos\LocalDrives"))
            {
                var prog = key?.GetValue("DefaultProgDrive") as string;
                var dat = key?.GetValue("DefaultDataDrive") as string;
                if (!string.IsNullOrEmpty(prog))
                {
                    sb.Append(",P:" + prog);
                }
                if (!string.IsNullOrEmpty(dat))
                {
                    sb.Append(",D:" + dat);
                }
            }
            sb.AppendFormat(";");
            return sb.ToString();
        }

        #endregion

        #region -=[ Private ]=-

        /// <summary>
        /// Picks the adapter with the highest reported speed among those whose physical address
        /// prints as at least 12 characters. On equal speeds the first adapter enumerated is kept,
        /// and if none qualifies the result is an empty string.
        /// </summary>
        public static string GetMacAddress()
        {
            var ret = string.Empty;
            var speed = -1L;
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                var tempMac = nic.GetPhysicalAddress().ToString();
                if (nic.Speed > speed && !string.IsNullOrEmpty(tempMac) && tempMac.Length >= 12)
                {
                    speed = nic.Speed;
                    ret = tempMac;
                }
            }
            return ret;
        }


        /// <summary>
        /// Cuts the executable path out of a command line. A quoted path yields the text between
        /// the first two quotes, and an unquoted one everything before the first space, e.g.
        /// C:\Tools\a.exe %1 gives C:\Tools\a.exe.
        /// </summary>
        private static string SchälPath(string path)
        {
            if (path.StartsWith("\"", StringComparison.Ordinal))
            {
                var ende = path.IndexOf('"', 1);
                return path.Substring(1, ende - 1);
            }

            var pos = path.IndexOf(' ');
            return pos < 0 ? path : path.Substring(0, pos);
        }

        #endregion
    }
}
