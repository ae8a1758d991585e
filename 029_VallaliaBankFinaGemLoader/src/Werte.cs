namespace Vallalia.BankFinaGem.Loader {
    /// <summary>
    /// Process-wide settings whose setters are internal, so only this assembly can change them.
    /// </summary>
    public static class Werte {
        /// <summary>
        /// lokales Windows-Verzeichnis auf dem Fileserver
        /// </summary>
        public static string ProgLw { get; internal set; }


        /// <summary>
        /// Einstellungsdatei für GemAdr, GemHeb
        /// </summary>
        public static string GemEinstellungsDatei { get; internal set; }

        /// <summary>
        /// Länge im GemAdr-Satz
        /// </summary>
        public static uint satzlaengeStammdatei { get; internal set; }

        /// <summary>
        /// Standardname der standardmäßig genutzten Datenbank für GemAdr
        /// </summary>
        public static string GemStrukturDB { get; internal set; }

        /// <summary>
        /// Einstellungsdatei für FinaDaten (seit 2020/01)
        /// </summary>
        public static string FADatEinstellungsDatei { get; internal set; }

        /// <summary>
        /// Standardname der standardmäßig genutzten Datenbank für FinaDaten (seit 2020/01)
        /// </summary>
        public static string FADatStrukturDB { get; internal set; }
    }
}
