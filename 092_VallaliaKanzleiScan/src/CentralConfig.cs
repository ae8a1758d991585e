/*
 * Reads scan settings for resolution, colour format and file format from an INI file under the
 * installation drive. Load reads the firm's own section first and falls back to the central
 * section when nothing usable was found there. Each value must be integer text that names a
 * defined enum member. GetIniName and GetSectionName build the file path and the section name that
 * Load reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Kanzlei.Scan
{
    [CLSCompliant(true)]
    [DebuggerDisplay("{FileFormat} {Resolution} {ColorFormat}")]
    public class CentralConfig
    {
        /// <summary>
        /// Instances come only from Load. ColorFormat is set to None here, while Resolution and
        /// FileFormat keep their enum defaults until Load assigns them.
        /// </summary>
        private CentralConfig()
        {
            ColorFormat = ColorFormat.None;
        }

        [DefaultValue(typeof(CommonResolution), "None")]
        public CommonResolution Resolution
        {
            get;
            set;
        }

        [DefaultValue(typeof(ColorFormat), "None")]
        public ColorFormat ColorFormat
        {
            get;
            set;
        }

        [DefaultValue(typeof(FileFormat), "None")]
        public FileFormat FileFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Load uses this as the sign that a section gave nothing usable, so a section with even
        /// one valid key counts as configured and stops the fallback.
        /// </summary>
        public bool IsEmpty => Resolution == CommonResolution.None &&
            ColorFormat == ColorFormat.None &&
            FileFormat == FileFormat.None;

        /// <summary>
        /// Set only by Load. It keeps the requested firm id when the firm section and the central
        /// section are both empty.
        /// </summary>
        public long FirmaId
        {
            get;
            private set;
        }

        /// <summary>
        /// Lädt die Konfiguration zum angegebenen Installationslaufwerk. Falls ein FirmaId
        /// angegeben wird und für diese Firma eine Konfitrguration definiert ist, wird nur die
        /// Konfiguration der Firma zurückgegeben. Falls jedoch die Konfiguration der Firma fehlt
        /// wird die zentrale Konfiguration zurückgegeben und ihre FirmaId bleibt auf 0.
        /// </summary>
        public static CentralConfig Load(string laufwerk, long firmaId = 0)
        {

            var iniFile = new Vallalia.Config.IniFile(GetIniName(laufwerk));
            var values = iniFile.GetValues(GetSectionName(firmaId));
            var cfg = new CentralConfig();

            // A zero or negative id reads the "Central" section and leaves FirmaId at 0.
            if (firmaId > 0)
            {
                cfg.FirmaId = firmaId;
            }

            Load(cfg, values);

            // For example, Load("D:\", 5) reads section Firma5. If none of the three keys parse,
            // section Central is read into the same object. FirmaId is reset to 0 only if Central
            // supplied something, otherwise it stays 5.
            if (cfg.IsEmpty && firmaId > 0)
            {
                values = iniFile.GetValues(GetSectionName(0));
                Load(cfg, values);
                if (!cfg.IsEmpty)
                {
                    cfg.FirmaId = 0;
                }
            }

            return cfg;
        }

        /// <summary>
        /// Keys are matched by property name. Text that is not an integer, or a number that is not
        /// a defined member (for example Resolution=7 when 7 is not defined), is skipped and leaves
        /// the previous value in place.
        /// </summary>
        private static void Load(CentralConfig cfg, IDictionary<string, string> values)
        {
            if (values.TryGetValue(nameof(Resolution), out string valStr))
            {
                if (int.TryParse(valStr, out int val) && Enum.IsDefined(typeof(CommonResolution), val))
                {
                    cfg.Resolution = (CommonResolution)val;
                }
            }

            if (values.TryGetValue(nameof(ColorFormat), out valStr))
            {
                if (int.TryParse(valStr, out int val) && Enum.IsDefined(typeof(ColorFormat), val))
                {
                    cfg.ColorFormat = (ColorFormat)val;
                }
            }

            if (values.TryGetValue(nameof(FileFormat), out valStr))
            {
                if (int.TryParse(valStr, out int val) && Enum.IsDefined(typeof(FileFormat), val))
                {
                    cfg.FileFormat = (FileFormat)val;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static string GetSectionName(long firmaId)
        {
            // For example, 0 or -3 gives "Central" and 42 gives "Firma42".
            if (firmaId <= 0)
            {
                return "Central";
            }
            return "Firma" + firmaId;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static string GetIniName(string laufwerk)
        {
            // A null or empty drive fails here, before any file is opened.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Installationslaufwerk angegeben.", nameof(laufwerk));
            }

            // Example: drive "D:\" gives D:\winhmd\daten\cfg\vallalia.scan.cfg.
            return Path.Combine(laufwerk, @"winhmd\daten\cfg", "vallalia.scan.cfg");
        }
    }

}
