/*
 * Collects facts about the local Windows machine from the registry and network adapters and packs
 * them into short, semicolon-terminated strings. Office application versions are found by
 * following a file extension's association to its open command and reading the product version of
 * the executable it names. The Torderel string comes from fixed LocalMachine keys, and the MAC
 * address is taken from the fastest adapter. The only shared state is the cached MAC address,
 * filled on first access. An enum pairs numeric release values with English and German description
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Microsoft.Win32;

namespace Vallalia.Common.Code
{
    internal static class ThirdParty
    {
        #region office version json

        /// <summary>
        /// Backing cache for MacAddress; it stays null until the first read of that property.
        /// </summary>
        private static string _macAddress;

        /// <summary>
        /// gets the microsoft word version, if available
        /// </summary>
        public static Version GetMsWordVersion()
        {
            // Each of these wrappers passes an extension and an expected executable name to
            // GetVersion and returns null when any lookup step fails.
            return GetVersion(".doc", "winword.exe");
        }

        /// <summary>
        /// gets the microsoft excel version, if available
        /// </summary>
        public static Version GetMsExcelVersion()
        {
            return GetVersion(".xls", "excel.exe");
        }

        /// <summary>
        /// gets the microsoft access version, if available
        /// </summary>
        public static Version GetMsAccessVersion()
        {
            return GetVersion(".mdb", "msaccess.exe");
        }

        /// <summary>
        /// gets the microsoft outlook version, if available
        /// </summary>
        public static Version GetMsOutlookVersion()
        {
            return GetVersion(".msg", "outlook.exe");
        }

        /// <summary>
        /// gets the OpenOffice version for Writer, if available
        /// </summary>
        public static Version GetOoWriterVersion()
        {
            return GetVersion(".odt", "swriter.exe");
        }

        /// <summary>
        /// gets the OpenOffice version for Calc, if available
        /// </summary>
        public static Version GetOoCalcVersion()
        {
            return GetVersion(".ods", "scalc.exe");
        }

        public static string GetOfficeVersions()
        {
            var versions = new StringBuilder();

            // Keys become the prefixes in the output string, and each list holds the extension at
            // index 0 and the executable at index 1, as GetVersion expects.
            var exts = new Dictionary<string, List<string>> {
                    {"MW", new List<string>{".doc", "winword.exe"}}, {"ME", new List<string>{".xls", "excel.exe"}},
                    {"MA", new List<string>{".mdb", "msaccess.exe"}}, {"MO", new List<string> {".msg", "outlook.exe"}},
                    {"OW", new List<string>{".odt", "swriter.exe"}}, {"OC", new List<string>{".ods", "scalc.exe"}}
                };

            var vdic = new Dictionary<string, Version>();

            foreach (var kvp in exts)
            {
                vdic[kvp.Key] = GetVersion(kvp.Value[0], kvp.Value[1]);
            }

            foreach (var kvp in vdic.Where(v => v.Value != null))
            {
                // Invariant culture keeps the format independent of the machine's regional
                // settings.
                versions.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", kvp.Key, kvp.Value);
            }

            return versions.ToString();
        }

        /// <summary>
        /// Walks the association chain: the extension key's default value names a class key, whose
        /// Shell\Open\Command default holds the open command line. Any missing key or empty value
        /// returns null instead of throwing.
        /// </summary>
        public static Version GetVersion(string ext, string exe)
        {
            using (var key1 = Registry.ClassesRoot.OpenSubKey(ext))
            {
                var ooType = key1?.GetValue("") as string;
                if (string.IsNullOrEmpty(ooType)) {
                    return null;
                }

                using (var key2 = Registry.ClassesRoot.OpenSubKey(ooType))
                using (var key3 = key2?.OpenSubKey(@"Shell\Open\Command"))
                {
                    var ooPath = key3?.GetValue("") as string;
                    if (string.IsNullOrEmpty(ooPath)) {
                        return null;
                    }

                    // The command line usually carries quotes and arguments such as "%1", so only
                    // the executable path is kept before the file checks.
                    ooPath = SchälPath(ooPath);

                    if (!File.Exists(ooPath)) {
                        return null;
                    }

                    // Rejects associations that point to a different program, so a file type taken
                    // over by another application yields null rather than that program's version.
                    if (!ooPath.EndsWith(exe, StringComparison.InvariantCultureIgnoreCase)) {
                        return null;
                    }

                    var verInfo = FileVersionInfo.GetVersionInfo(ooPath);

                    // Builds the version from the product version parts, not the file version
                    // parts.
                    return new Version(verInfo.ProductMajorPart, verInfo.ProductMinorPart, verInfo.ProductBuildPart,
                        verInfo.ProductPrivatePart);
                }
            }
        }
        #endregion

        #region torderel version json

        /// <summary>
        /// Returns "" when the Version value is missing. Otherwise it returns "Dv:&lt;version&gt;",
        /// then ",P:&lt;drive&gt;" and ",D:&lt;drive&gt;" only for non-empty values, then ";". For
        /// example, Version "1.2" with only DefaultProgDrive "C" gives "Dv:1.2,P:C;".
        /// </summary>
        public static string GetTorderelVersion()
        {
            StringBuilder sb = new StringBuilder();
            using (var key1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DATEVeG\InstallInfos\CDUsage"))
            {
                var ver = key1?.GetValue("Version") as string;
                if (string.IsNullOrEmpty(ver))
                {
                    return "";
                }
                sb.Append("Dv:" + ver);
            }

            // A missing LocalDrives key leaves both drive values null, so only the version part
            // and the terminator are written.
            using (var key2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DATEVeG\InstallInfos\LocalDrives"))
            {
                var prg = key2?.GetValue("DefaultProgDrive") as string;
                var dat = key2?.GetValue("DefaultDataDrive") as string;
                if (!string.IsNullOrEmpty(prg))
                {
                    sb.Append(",P:" + prg);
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


        #region mac address json

        /// <summary>
        /// Gets the mac address of the fastest network card.
        /// </summary>
        public static string GetMacAddress()
        {
            var mac = string.Empty;

            // Starting at -1 lets the first adapter with a usable address and a non-negative speed
            // be taken.
            long speed = -1;

            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // PhysicalAddress.ToString gives hex digits without separators, so a six-byte
                // address is 12 characters; shorter results are skipped.
                var test = nic.GetPhysicalAddress().ToString();
                // The strict comparison keeps the earlier adapter when speeds tie, and the result
                // is "" when no adapter qualifies.
                if (nic.Speed <= speed || string.IsNullOrEmpty(test) || test.Length < 12)
                {
                    continue;
                }
                speed = nic.Speed;
                mac = test;
            }
            return mac;
        }

        /// <summary>
        /// The first read runs GetMacAddress and stores the result; later reads return the stored
        /// string, so adapter changes after that point are not seen.
        /// </summary>
        public static string MacAddress => _macAddress ?? (_macAddress = GetMacAddress());

        #endregion

        /// <summary>
        /// Extracts the executable path from a command line. A quoted path "C:\a b\x.exe" "%1"
        /// yields C:\a b\x.exe, taken between the first two quotes. An unquoted C:\x.exe /n is cut
        /// at the first space, giving C:\x.exe.
        /// </summary>
        private static string SchälPath(string path)
        {
            if (path.StartsWith("\"", StringComparison.Ordinal))
            {
                var idx = path.IndexOf('"', 1);
                // idx is the index of the closing quote, so idx - 1 characters starting after the
                // opening quote is exactly the quoted text.
                return path.Substring(1, idx - 1);
            }
            var idx2 = path.IndexOf(' ');
            // With no space, the whole string is returned unchanged.
            return idx2 < 0 ? path : path.Substring(0, idx2);
        }
    }

    /// <summary>
    /// Each member carries an English Description and a German DescriptionDe text, and Nothing = 0
    /// stands for no detected version. The values increase with each member, so numeric comparison
    /// orders them as listed.
    /// </summary>
    public enum Net45Version
    {
        [Description("No .NET Framework >= 4.5 detected")]
        [DescriptionDe("Kein .NET Framework >= 4.5 erkannt")]
        Nothing = 0,
        /// <summary>
        /// Where one release has two members, they differ only in the operating system named in the
        /// description, and each has its own numeric value.
        /// </summary>
        [Description(".NET Framework 4.5")]
        [DescriptionDe(".NET Framework 4.5")]
        V4_5 = 378389,
        [Description(".NET Framework 4.5.1 installed with Windows 8.1 or Windows Server 2012 R2")]
        [DescriptionDe(".NET Framework 4.5.1 auf Windows 8.1 or Windows Server 2012 R2")]
        V4_5_1_81 = 378675,
        [Description(".NET Framework 4.5.1 installed on Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        [DescriptionDe(".NET Framework 4.5.1 auf Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        V4_5_1 = 378758,
        [Description(".NET Framework 4.5.2")]
        [DescriptionDe(".NET Framework 4.5.2")]
        V4_5_2 = 379893,
        [Description(".NET Framework 4.6 On Windows 10 systems")]
        [DescriptionDe(".NET Framework 4.6 On Windows 10 systems")]
        V4_6_W10 = 393295,
        [Description(".NET Framework 4.6 On Prior Windows 10 systems")]
        [DescriptionDe(".NET Framework 4.6 auf Systemen vor Windows 10")]
        V4_6 = 393297,
        [Description(".NET Framework 4.6.1 On Windows 10 November Update systems")]
        [DescriptionDe(".NET Framework 4.6.1 auf Systemen mit Windows 10 November Update")]
        V4_6_1_W10 = 394254,
        [Description(".NET Framework 4.6.1 On Prior Windows 10 November Update systems")]
        [DescriptionDe(".NET Framework 4.6.1 auf Systemen vor Windows 10 November Update")]
        V4_6_1 = 394271,
        [Description(".NET Framework 4.6.2 On Windows 10 Anniversary Update systems")]
        [DescriptionDe(".NET Framework 4.6.2 auf Systemen mit Windows 10 Anniversary Update")]
        V4_6_2_W10 = 394802,
        [Description(".NET Framework 4.6.2 On Prior Windows 10 Anniversary Update systems")]
        [DescriptionDe(".NET Framework 4.6.2 auf Systemen vor Windows 10 Anniversary Update")]
        V4_6_2 = 394806,
        [Description(".NET Framework 4.7 On Windows 10 Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7 auf Systemen mit Windows 10 Creators Update")]
        V4_7_W10 = 460798,
        [Description(".NET Framework 4.7 On Prior Windows 10 Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7 auf Systemen vor Windows 10 Creators Update")]
        V4_7 = 460805,
        [Description(".NET Framework 4.7.1 On Windows 10 Fall Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7.1 auf Systemen mit Windows 10 Fall Creators Update")]
        V4_7_1_W10 = 461308,
        [Description(".NET Framework 4.7.1 On Prior Windows 10 Fall Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7.1 auf Systemen vor Windows 10 Fall Creators Update")]
        V4_7_1 = 461310,
        [Description(".NET Framework 4.7.2 On  Windows 10 April 2018 Update systems")]
        [DescriptionDe(".NET Framework 4.7.2 auf Systemen mit Windows 10 April 2018 Update")]
        V4_7_2_W10 = 461808,
        [Description(".NET Framework 4.7.2 On Prior Windows 10 April 2018 Update systems")]
        [DescriptionDe(".NET Framework 4.7.2 auf Systemen vor Windows 10 April 2018 Update")]
        V4_7_2 = 461814,
        [Description(".NET Framework 4.8 On Windows 10 May 2019 Update systems")]
        [DescriptionDe(".NET Framework 4.8 auf Systemen mit Windows 10 May 2019 Update")]
        V4_8_W10 = 528040,
        [Description(".NET Framework 4.8 On Prior Windows 10 May 2019 Update systems")]
        [DescriptionDe(".NET Framework 4.8 auf Systemen vor Windows 10 May 2019 Update")]
        V4_8 = 528049
    }
}
