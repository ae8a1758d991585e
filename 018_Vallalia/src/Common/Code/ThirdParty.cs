/*
 * Looks up installed programs through the Windows registry and the version resources of their
 * executables, and picks one physical network address for the machine. GetVersion follows a file
 * extension's association in HKEY_CLASSES_ROOT to its open command, trims that command to an
 * executable path with SchälPath and reads the file's product version. The per-program getters and
 * GetOfficeVersions all go through GetVersion. GetTorderelVersion reads fixed values under
 * HKEY_LOCAL_MACHINE, and the results come back as Version objects or as compact 'key:value;'
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using Microsoft.Win32;

namespace Vallalia.Common.Code
{
    /// <summary>
    /// Sammelklasse für Funktionen, die Software Dritter ausführen sollen
    /// </summary>
    static class ThirdParty
    {
        /// <summary>
        /// Filled by GetMacAddress on the first read of MacAddress and then reused; an empty result
        /// is cached too, because only null triggers a new lookup.
        /// </summary>
        private static string _macAddress;
        /// <summary>
        /// Zuerst erfaßte CMAC-Adresse des PCs
        /// </summary>
        public static string MacAddress => _macAddress ?? (_macAddress = GetMacAddress());

        /// <summary>
        /// Each getter below passes an extension and the expected executable to GetVersion, so it
        /// returns null unless that extension opens exactly that program.
        /// </summary>
        public static Version GetMsWordVersion()
        {
            return GetVersion(".doc", "winword.exe");
        }
        
        public static Version GetMsExcelVersion()
        {
            return GetVersion(".xls", "excel.exe");
        }
        
        public static Version GetMsAccessVersion()
        {
            return GetVersion(".mdb", "msaccess.exe");
        }
        
        public static Version GetMsOutlookVersion()
        {
            return GetVersion(".msg", "outlook.exe");
        }
        
        public static Version GetOoWriterVersion()
        {
            return GetVersion(".odt", "swriter.exe");
        }
        
        public static Version GetOoCalcVersion()
        {
            return GetVersion(".ods", "scalc.exe");
        }

        public static string GetOfficeVersions()
        {
            var sb = new StringBuilder();
            // Maps each key to the extension and executable passed to GetVersion; the key is
            // written as it stands into the result.
            var def = new Dictionary<string, List<string>>
            {
                {"MW", new List<string>{ ".doc", "winword.exe" }},
                {"ME", new List<string>{ ".xls", "excel.exe" }},
                {"MA", new List<string>{ ".mdb", "msaccess.exe" }},
                {"MO", new List<string>{ ".msg", "outlook.exe" }},
                {"OW", new List<string>{ ".odt", "swriter.exe" }},
                {"OC", new List<string>{ ".ods", "scalc.exe" }}
            };
            var res = new Dictionary<string, Version>();
            foreach (var kv in def)
            {
                res[kv.Key] = GetVersion(kv.Value[0], kv.Value[1]);
            }
            foreach (var kv in res)
            {
                if (!Equals(kv.Value, null))
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", kv.Key, kv.Value);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns null at the first missing link instead of throwing: the extension key, then the
        /// class key named by its default value, then that key's Shell\Open\Command default value,
        /// then the executable file itself.
        /// </summary>
        public static Version GetVersion(string ext, string exe)
        {
            using (var rkExt = Registry.ClassesRoot.OpenSubKey(ext))
            {
                if (!(rkExt?.GetValue("") is string clsid) || string.IsNullOrEmpty(clsid)) return null;
                using (var rkType = Registry.ClassesRoot.OpenSubKey(clsid))
                using (var rkLaunch = rkType?.OpenSubKey(@"Shell\Open\Command"))
                {
                    // The command usually carries arguments: '"C:\Apps\winword.exe" /n "%1"' is
                    // reduced by SchälPath to 'C:\Apps\winword.exe'.
                    if (!(rkLaunch?.GetValue("") is string path) || string.IsNullOrEmpty(path)) return null;
                    path = SchälPath(path);
                    if (!File.Exists(path)) return null;
                    // The case-insensitive suffix check rejects an association that points to a
                    // different program, such as a .doc extension opened by another word
                    // processor.
                    if (!path.EndsWith(exe, StringComparison.InvariantCultureIgnoreCase)) return null;
                    var vInfo = FileVersionInfo.GetVersionInfo(path);
                    return new Version(vInfo.ProductMajorPart, vInfo.ProductMinorPart, vInfo.ProductBuildPart, vInfo.ProductPrivatePart);
                }
            }
        }

        /// <summary>
        /// Returns empty text when the version value is missing; otherwise 'Dv:&lt;version&gt;',
        /// optionally followed by ',P:&lt;drive&gt;' and ',D:&lt;drive&gt;', and closed by ';'.
        /// </summary>
        public static string GetTorderelVersion()
        {
            var sb = new StringBuilder();
            using (var rkVersion = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DATEVeG\InstallInfos\CDUsage"))
            {
                if (!(rkVersion?.GetValue("Version") is string torderelVersion) || string.IsNullOrEmpty(torderelVersion)) return "";
                sb.Append("Dv:" + torderelVersion);
            }
            using (var rkDrives = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DATEVeG\InstallInfos\LocalDrives"))
            {
                var mainProgDrive = rkDrives?.GetValue("DefaultProgDrive") as string;
                var mainDataDrive = rkDrives?.GetValue("DefaultDataDrive") as string;
                if (!string.IsNullOrEmpty(mainProgDrive))
                {
                    sb.Append(",P:" + mainProgDrive);
                }
                if (!string.IsNullOrEmpty(mainDataDrive))
                {
                    sb.Append(",D:" + mainDataDrive);
                }
            }
            sb.AppendFormat(";");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the hexadecimal address of the adapter that reports the highest Speed, or empty
        /// text when no adapter qualifies.
        /// </summary>
        public static string GetMacAddress()
        {
            var macAddresses = string.Empty;
            long maxSpeed = -1;
            
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                var tempMac = nic.GetPhysicalAddress().ToString();
                // Only a strictly higher speed replaces the current pick, so among equally fast
                // adapters the first one enumerated wins; empty addresses and those shorter than
                // 12 hex digits (six bytes) are skipped.
                if (!(nic.Speed > maxSpeed) || string.IsNullOrEmpty(tempMac) || tempMac.Length < 12) continue;
                
                maxSpeed = nic.Speed;
                macAddresses = tempMac;
            }

            return macAddresses;
        }

        /// <summary>
        /// A command that starts with a quote yields the text between the first two quotes;
        /// otherwise it yields everything before the first space, or the whole string if there is
        /// no space, so an unquoted path containing spaces fails the later File.Exists check.
        /// </summary>
        private static string SchälPath(string path)
        {
            int pos;
            if (path.StartsWith("\"", StringComparison.Ordinal))
            {
                pos = path.IndexOf('"', 1);
                return path.Substring(1, pos - 1);
            }
            pos = path.IndexOf(' ');
            return pos < 0 ? path : path.Substring(0, pos);
        }
    }
}
