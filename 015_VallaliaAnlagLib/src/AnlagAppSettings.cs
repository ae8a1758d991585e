/*
 * Exposes per-user Anlag settings as static properties, each stored in one of two places chosen by
 * AspMode. Under classic ASP authentication the values live in the current user's registry key
 * RegKeyName; otherwise they go through the user settings of one shared config instance bound to
 * AnlagPro.cfg. Registry flags are DWords that read back as true only when equal to 1, and a
 * missing key yields the default. The ini path groups values into the Programmstart, Ansicht and
 * Buchungscontrol sections, often under key names that differ from the registry value names, so
 * the two stores never share data.
 */
using System;
using Vallalia.Config;
using Vallalia.Security;
using Microsoft.Win32;

namespace Vallalia.Anlag.Lib
{
    public class AnlagAppSettings : IniApplicationConfig
    {
        /// <summary>
        /// Shared by every non-ASP getter and setter. Static initializers run in textual order, so
        /// this exists before AspMode is evaluated.
        /// </summary>
        private static readonly AnlagAppSettings instance = GetInstance<AnlagAppSettings>(Winmenue.ZentralesLaufwerk, "AnlagPro.cfg");
        protected static readonly string Programmstart = "Programmstart";
        /// <summary>
        /// Evaluated once at type initialization, so a later change of AuthContext.Mode does not
        /// switch the storage these properties use.
        /// </summary>
        protected static readonly bool AspMode = AuthContext.Mode == AuthenticationMode.ClassicASP;
        protected static readonly string Ansicht = "Ansicht";

        /// <summary>
        /// Key below HKEY_CURRENT_USER, used only in ASP mode; each access opens and disposes its
        /// own handle.
        /// </summary>
        private const string RegKeyName = @"Software\vallalia\Vallalia.Anlag.Stamm";

        /// <summary>
        /// Private so callers cannot create instances with new; outside code uses the static
        /// properties only.
        /// </summary>
        private AnlagAppSettings()
        {
        }

        [System.ComponentModel.DefaultValue(false)]
        public static bool LadeFibuBuchungen
        {
            get
            {
                // ASP path: a missing key returns false. GetValue falls back to 0 when the value
                // is absent, and object.Equals compares the boxed int with 1, so only a stored
                // DWord 1 gives true.
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }
                        return object.Equals(key.GetValue("LadeFibuBuchungen", 0), 1);
                    }
                }
                else
                {
                    // The ini path stores the flag as int 1 or 0 under the key Fibubuchungen, not
                    // under the registry value name.
                    return instance.GetUserSetting<int>(Programmstart, "Fibubuchungen", 0) == 1;
                }
            }
            set
            {
                if (AspMode)
                {
                    // CreateSubKey opens the key for writing and creates it if it is absent, so
                    // setters work on a fresh profile, while getters use the read-only OpenRegKey.
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("LadeFibuBuchungen", value ? 1 : 0, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<int>(Programmstart, "Fibubuchungen", value ? 1 : 0);
                }
            }
        }

        [System.ComponentModel.DefaultValue(550)]
        public static int BuchungenBuchungsart
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return 0;
                        }
                        // Returns 0 when the value is missing; the stored object is cast straight
                        // to int, so it has to be a DWord.
                        return (int)key.GetValue("BuchungenBuchungsart", 0);
                    }
                }
                else
                {
                    // The ini path uses the Buchungscontrol section with key Buchungsart and
                    // default 0.
                    return instance.GetUserSetting<int>("Buchungscontrol", "Buchungsart", 0);
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("BuchungenBuchungsart", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<int>("Buchungscontrol", "Buchungsart", value);
                }
            }
        }

        /// <summary>
        /// Sort column name plus a bool flag. In ASP mode it is fixed to (Datum, true) and never
        /// persisted.
        /// </summary>
        public static Tuple<string, bool> SortedBuchungspoolSpalte
        {
            get
            {
                Tuple<string, bool> result = null;
                if (AspMode)
                {
                    return new Tuple<string, bool>("Datum", true);
                }

                // Stored format is one or more [name,flag] entries joined by ';'; this default
                // applies when nothing is stored yet.
                string def = "[Datum,true]";
                string[] tupleStrings = instance.GetUserSetting("Buchungscontrol", "SortedColumn", def).Split(';');
                bool sortOrder = false;

                // An empty stored string leaves result null. Otherwise every entry is parsed and
                // the last one wins: "[Betrag,false]" loses its brackets, splits into Betrag and
                // false, and yields (Betrag, false).
                if (!String.IsNullOrEmpty(tupleStrings[0]))
                {
                    for (int i = 0; i < tupleStrings.Length; i++)
                    {
                        string[] temp = tupleStrings[i].Replace("[", "").Replace("]", "").Split(',');
                        // An unparsable flag leaves sortOrder false instead of throwing.
                        Boolean.TryParse(temp[1], out sortOrder);

                        result = new Tuple<string, bool>(temp[0], sortOrder);
                    }

                }
                return result;
            }

            set
            {
                // In ASP mode the value is dropped, matching the fixed getter result.
                if (!AspMode)
                {
                    Tuple<string, bool> tuple = value;
                    string res = "";
                    // Builds a leading separator and then strips it: (Datum, true) gives
                    // ";[Datum,true]" and then "[Datum,true]", the format the getter parses.
                    // ToLower turns True into true.
                    res += ";[" + tuple.Item1 + "," + tuple.Item2.ToString().ToLower() + "]";

                    if (res.Length > 1)
                    {
                        res = res.Substring(1, res.Length - 1);
                    }
                    else
                    {
                        res = ";";
                    }

                    instance.SetUserSetting("Buchungscontrol", "SortedColumn", res);
                }
            }
        }

        /// <summary>
        /// Setzen lädt zusätzlich Dateinamen wenn im archiv vohanden
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public static bool LadeFibuAttachments
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }
                        return object.Equals(key.GetValue("LadeFibuAttachments", 0), 1);
                    }
                }
                else
                {
                    // The ini key is FibuAttachments in the Programmstart section.
                    return instance.GetUserSetting<int>(Programmstart, "FibuAttachments", 0) == 1;
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        // Unlike LadeFibuBuchungen, this passes the bool itself with DWord kind;
                        // the getter still compares the stored value against 1.
                        key.SetValue("LadeFibuAttachments", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<int>(Programmstart, "FibuAttachments", value ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Browsable(false) keeps this property and HideAbgeschriebenePoolsAusVorjahren out of
        /// property-grid editors. Both live in the Ansicht section on the ini path.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(false)]
        public static bool HideAbgaengeVorjahre
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }

                        return object.Equals(key.GetValue("HideAbgaengeVorjahre", 0), 1);
                    }
                }
                else
                {
                    // Read as int 1 or 0 with default 0; any other stored number counts as false.
                    return instance.GetUserSetting<int>(Ansicht, "HideAbgaengeVorjahre", 0) == 1;
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("HideAbgaengeVorjahre", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<int>(Ansicht, "HideAbgaengeVorjahre", value ? 1 : 0);
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(false)]
        public static bool HideAbgeschriebenePoolsAusVorjahren
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }

                        return object.Equals(key.GetValue("HideAbgeschriebenePoolsAusVorjahren", 0), 1);
                    }
                }
                else
                {
                    return instance.GetUserSetting<int>(Ansicht, "HideAbgeschriebenePoolsAusVorjahren", 0) == 1;
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("HideAbgeschriebenePoolsAusVorjahren", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<int>(Ansicht, "HideAbgeschriebenePoolsAusVorjahren", value ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Setzen zeigt als Berechnungziel die monatlichen Beträge
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public static bool BerechnungMonatlich
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }
                        return object.Equals(key.GetValue("BerechnungMonatlich", 0), 1);
                    }
                }
                else
                {
                    // Here the ini key matches the registry value name, in the Programmstart
                    // section.
                    return instance.GetUserSetting<int>(Programmstart, "BerechnungMonatlich", 0) == 1;
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("BerechnungMonatlich", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<int>(Programmstart, "BerechnungMonatlich", value ? 1 : 0);
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public static bool ShowIabPanel
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }
                        return object.Equals(key.GetValue("ShowIabPanel", 0), 1);
                    }
                }
                else
                {
                    // The ini path stores a bool rather than an int 1 or 0, unlike the flags
                    // above; the registry path still uses the DWord check against 1.
                    return instance.GetUserSetting<bool>(Ansicht, "ShowIabPanel", false);
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("ShowIabPanel", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<bool>(Ansicht, "ShowIabPanel", value);
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public static bool ShowHiddenNoAnlagBuchungen
        {
            get
            {
                if (AspMode)
                {
                    using (RegistryKey key = OpenRegKey())
                    {
                        if (key == null)
                        {
                            return false;
                        }
                        return object.Equals(key.GetValue("ShowHiddenNoAnlagBuchungen", 0), 1);
                    }
                }
                else
                {
                    // Same bool storage in the Ansicht section as ShowIabPanel.
                    return instance.GetUserSetting<bool>(Ansicht, "ShowHiddenNoAnlagBuchungen", false);
                }
            }
            set
            {
                if (AspMode)
                {
                    using (RegistryKey key = CreateRegKey())
                    {
                        key.SetValue("ShowHiddenNoAnlagBuchungen", value, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    instance.SetUserSetting<bool>(Ansicht, "ShowHiddenNoAnlagBuchungen", value);
                }
            }
        }

        /// <summary>
        /// Read-only open; it returns null when the key does not exist, which each getter turns
        /// into its default.
        /// </summary>
        protected static RegistryKey OpenRegKey()
        {
            return Registry.CurrentUser.OpenSubKey(RegKeyName, false);
        }

        /// <summary>
        /// Opens the key for writing and creates the path if needed; callers dispose the handle
        /// through using.
        /// </summary>
        protected static RegistryKey CreateRegKey()
        {
            return Registry.CurrentUser.CreateSubKey(RegKeyName);
        }
    }
}
