/*
 * Reads and writes the settings of a cfg file placed under the given root. Each getter asks for
 * its key with a sentinel default, returns the stored value when there is one, and otherwise
 * writes a default back to the file before returning it, so a first read creates the entry.
 * Setters write straight through.
 */
using System.IO;

using Vallalia.Common.OsTools.Io;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public sealed class Ini : IniFile
    {
        private const string LadeStaBeimCheckKey = "LadeStaBeimCheck";
        private const string IgnoreUmsaetzeBetrag0Key = "IgnoreUmsaetzeBetrag0";
        private const string StaVerzeichnisKey = "StaVerzeichnis";
        private const string OptionsSection = "Options";
        private const string OverridesSection = "Overrides";
        /// <summary>
        /// Used as the Read default; getting it back is taken to mean that no value was stored,
        /// which keeps a stored empty string apart from a missing entry.
        /// </summary>
        private const string SehrKurzerString = "\0";

        /// <summary>
        /// The settings file path is built from the given drive or root as
        /// winhmd/daten/cfg/vallalia.kontoauszumanager.cfg.
        /// </summary>
        public Ini(string laufwerk) : base(Path.Combine(laufwerk, "winhmd", "daten", "cfg"
                                                         , "vallalia.kontoauszumanager.cfg"))
        {
        }

        public string StaVerzeichnis
        {
            get
            {
                var result = Read(OverridesSection, StaVerzeichnisKey, SehrKurzerString);
                if (!Equals(result, SehrKurzerString))
                {
                    return result;
                }
                // A missing directory entry is written as empty, so later reads return the stored
                // empty string without another write.
                Write(OverridesSection, StaVerzeichnisKey, string.Empty);
                result = string.Empty;
                return result;
            }
            set => Write(OverridesSection, StaVerzeichnisKey, value);
        }

        public bool LadeStaBeimCheck
        {
            get
            {
                var result = Read(OptionsSection, LadeStaBeimCheckKey, SehrKurzerString);
                // bool.TryParse accepts "true" or "False" in any casing, while a value such as "1"
                // or "yes" fails and is overwritten with "False".
                if (!Equals(result, SehrKurzerString) && bool.TryParse(result, out var parsed))
                {
                    return parsed;
                }
                Write(OptionsSection, LadeStaBeimCheckKey, false.ToString());
                return false;
            }

            set => Write(OptionsSection, LadeStaBeimCheckKey, value.ToString());
        }

        public bool DeleteUmsaetzeBetrag0
        {
            get
            {
                // This property reads and writes the IgnoreUmsaetzeBetrag0 key, not a key named
                // after the property.
                var result = Read(OptionsSection, IgnoreUmsaetzeBetrag0Key, SehrKurzerString);
                if (!Equals(result, SehrKurzerString) && bool.TryParse(result, out var parsed))
                {
                    return parsed;
                }
                Write(OptionsSection, IgnoreUmsaetzeBetrag0Key, false.ToString());
                return false;
            }

            set => Write(OptionsSection, IgnoreUmsaetzeBetrag0Key, value.ToString());
        }
    }
}
