using System;
using Vallalia.Config;

namespace DrariRia
{
    /// <summary>
    /// Die Einstellungen der Stammdaten je Benutzer (Datei stammdaten.cfg auf dem Laufwerk): welche Kontenpläne die
    /// Kontenliste ausblendet und in welcher Reihenfolge sie sie zeigt, und die eigene Kontendatei.
    /// </summary>
    public class StammdatenConfig : IniApplicationConfig
    {
        private const string KontenListSection = "KontenList";

        private StammdatenConfig()
        {
        }

        public static StammdatenConfig GetInstance(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Installationslaufwerk angegeben.", "laufwerk");
            // guess: the file name; no other file names these settings.
            return GetInstance<StammdatenConfig>(laufwerk, "stammdaten.cfg");
        }

        /// <summary>Die ausgeblendeten Kontenpläne der Kontenliste, wie ihr Spaltenfilter sie schreibt.</summary>
        public string KontenListHiddenKontenplaene
        {
            get { return GetUserSetting(KontenListSection, "HiddenKontenplaene", string.Empty); }
            set { SetUserSetting(KontenListSection, "HiddenKontenplaene", value); }
        }

        /// <summary>Die Reihenfolge der Kontenpläne der Kontenliste, wie ihr Spaltenfilter sie schreibt.</summary>
        public string KontenListOrderKontenplaene
        {
            get { return GetUserSetting(KontenListSection, "OrderKontenplaene", string.Empty); }
            set { SetUserSetting(KontenListSection, "OrderKontenplaene", value); }
        }

        /// <summary>Die Kontendatei des Benutzers; leer für die des Updates.</summary>
        public string UserVallaliaKontenHbf
        {
            get { return GetUserSetting(KontenListSection, "KontenHbf", string.Empty); }
            set { SetUserSetting(KontenListSection, "KontenHbf", value); }
        }
    }
}
