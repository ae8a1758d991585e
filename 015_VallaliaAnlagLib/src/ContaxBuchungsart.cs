using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// ContaxBuchungsart
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ContaxBuchungsart
    {
        /// <summary>
        /// (c)Jahresübernahme (1er-0er)
        /// </summary>
        [Description("Jahresübernahme")]
        Jahresübernahme = 0,
        /// <summary>
        /// (c)Neuzugang (1er-10er)
        /// </summary>
        [Description("Neuzugang")]
        Neuzugang = 10,
        /// <summary>
        /// (c)Neuzugang Sonderafa (1er-12er)
        /// </summary>
        [Description("Neuzugang Sonderafa")]
        NeuzugangSonderafa = 12,
        /// <summary>
        /// (c)Altbestand-Vortrag (1er-15er)
        /// </summary>
        [Description("Altbestand-Vortrag")]
        AltbestandVortrag = 15,
        /// <summary>
        /// (c)Altbestand-Vortrag Sonderafa (1er-17er)
        /// </summary>
        [Description("Altbestand-Vortrag Sonderafa")]
        AltbestandVortragSonderafa = 17,
        /// <summary>
        /// (c)AfA nach Paragraph 7c (1er-18er)
        /// </summary>
        [Description("AfA nach Paragraph 7c")]
        AfAnachParagraph7c = 18,
        /// <summary>
        /// (c)Nachaktivierung (1er-20er)
        /// </summary>
        [Description("Nachaktivierung")]
        Nachaktivierung = 20,
        /// <summary>
        /// (c)GWG Sammelposten (1er-22er)
        /// </summary>
        [Description("GWG Sammelposten")]
        GWGSammelposten = 22,
        /// <summary>
        /// (c)Zuschreibung bei Korrektur abge. AfA (1er-25er)
        /// </summary>
        [Description("Zuschreibung bei Korrektur abge. AfA")]
        ZuschreibungBeiKorrekturAbgeAfA = 25,
        /// <summary>
        /// (c)Zuschreibung AHK (1er-26er)
        /// </summary>
        [Description("Zuschreibung AHK")]
        ZuschreibungAHK = 26,
        /// <summary>
        /// (c)Zuschreibung bei Korrektur abg. So/E (1er-30er)
        /// </summary>
        [Description("Zuschreibung bei Korrektur abg. So/E")]
        ZuschreibungBeiKorrekturAbgSoE = 30,
        /// <summary>
        /// (c)AHK-Zugang durch Umbuchung (1er-35er)
        /// </summary>
        [Description("AHK-Zugang durch Umbuchung")]
        AhkZugangDurchUmbuchung = 35,
        /// <summary>
        /// (c)AHK-Abgang durch Umbuchung (1er-40er)
        /// </summary>
        [Description("AHK-Abgang durch Umbuchung")]
        AhkAbgangDurchUmbuchung = 40,
        /// <summary>
        /// (c)Vollabgang mit vorherigem AfA-Abzug (1er-45er)
        /// </summary>
        [Description("Vollabgang mit vorherigem AfA-Abzug")]
        VollabgangMitVorherigemAfaAbzug = 45,
        /// <summary>
        /// (c)Vollabgang mit manuellem AfA-Abzug (1er-46er)
        /// </summary>
        [Description("Vollabgang mit manuellem AfA-Abzug")]
        VollabgangMitManuellemAfaAbzug = 46,
        /// <summary>
        /// (c)Vollabgang ohne vorherigen AfA-Abzug (1er-47er)
        /// </summary>
        [Description("Vollabgang ohne vorherigen AfA-Abzug")]
        VollabgangOhneVorherigenAfaAbzug = 47,
        /// <summary>
        /// (c)Teilabg. AHK-Betrag (Afa-Berechnung) (1er-51er)
        /// </summary>
        [Description("Teilabg. AHK-Betrag (Afa-Berechnung)")]
        TeilabgAhkBetrag = 51,
        /// <summary>
        /// (c)AHK-Abzug nach Paragraph 6 b (1er-60er)
        /// </summary>
        [Description("AHK-Abzug nach Paragraph 6 b")]
        AhkAbzugNachParagraph6b = 60,
        /// <summary>
        /// (c)AHK-Zugangsminderung durch Rabatte (1er-65er)
        /// </summary>
        [Description("AHK-Zugangsminderung durch Rabatte")]
        AhkZugangsminderungDurchRabatte = 65,
        /// <summary>
        /// (c)Vorüberg. abweichende monatl. AfA (1er-70er)
        /// </summary>
        [Description("Vorüberg. abweichende monatl. AfA")]
        VorüberAbweichendMonatlAfA = 70,
        /// <summary>
        /// (c)Zusätzl. anzus. monatl. Schicht-AfA (1er-75er)
        /// </summary>
        [Description("Zusätzl. anzus. monatl. Schicht-AfA")]
        ZusätzlAnzusMonatlSchichtAfA = 75,
        /// <summary>
        /// (c)Teilwert-Abschreibung (1er-80er)
        /// </summary>
        [Description("Teilwert-Abschreibung")]
        TeilwertAbschreibung = 80,
        /// <summary>
        /// (c)Bewertung/Abschreibung (Afa-Art 90/95) (1er-81er)
        /// </summary>
        [Description("Bewertung/Abschreibung (Afa-Art 90/95)")]
        BewertungAbschreibungAfaArt90_95 = 81,
        /// <summary>
        /// (c)Ind. AfA  (ohne Rundung, ohne Aufteilung bei Rwj-Ende) (1er-83er)
        /// </summary>
        [Description("Ind. AfA  (ohne Rundung, ohne Aufteilung bei Rwj-Ende)")]
        IndAfAohneRundungOhneAufeilungBeiRwjEnde = 83,
        /// <summary>
        /// (c)Ind. BMG  (ohne Rundung) (1er-84er)
        /// </summary>
        [Description("Ind. BMG  (ohne Rundung)")]
        IndBmgOhneRundung = 84,
        /// <summary>
        /// (c)Ind. AfA  (ohne Rundung) (1er-85er)
        /// </summary>
        [Description("Ind. AfA  (ohne Rundung)")]
        IndAfAOhneRundung = 85,
        /// <summary>
        /// (c)Ind. RND  (ohne Rundung) (1er-86er)
        /// </summary>
        [Description("Ind. RND  (ohne Rundung)")]
        IndRndOhneRundung = 86,
        /// <summary>
        /// (c)Ind. AfA-Prozent? (1er-88er)
        /// </summary>
        [Description("Ind. AfA-Prozent")]
        IndAfaProzent = 88,
        /// <summary>
        /// Umstellung degressiv auf linear.
        /// </summary>
        [Description("Umstellung degressiv auf linear")]
        UmstellungDegressivLinear = 91,
    }
}
