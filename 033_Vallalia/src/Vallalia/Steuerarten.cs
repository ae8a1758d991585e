using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("unterstützte Steuerarten")]
    public enum Steuerarten
    {
        /// <summary>
        /// Unbekannt is zero and marks an unset tax type.
        /// </summary>
        Unbekannt = 0,
        Einkommensteuer = 1,
        Gewerbesteuer = 2,
        [Description("Körperschaftsteuer")]
        Koerperschaftsteuer = 3,
        Umsatzsteuer = 4,
        Erbschaftsteuer = 5,
        Grundsteuer = 6,
        /// <summary>
        /// The display text ESt1C differs from the member name EinkommensteuerBeschraenkt.
        /// </summary>
        [Description("ESt1C")]
        EinkommensteuerBeschraenkt = 7,
        [Description("EÜR")]
        Euer = 8,
        Kapitalertragsteuer = 9,
        [Description("gesonderte Feststellungserklärung ESt1D")]
        gesFeststellung = 10,
        [Description("gesonderte und einheitliche Feststellungserklärung ESt1B")]
        gueFeststellung = 11,
        [Description("Anlage 34a zur Tarifbegünstigung des nicht entnommenen Gewinns")]
        Anlage34a = 12,
        [Description("Anlage 34a zur Tarifbegünstigung des nicht entnommenen Gewinns, für beschränkt Steuerpflichtige")]
        Anlage34aBeschraenkt = 13,
        Betriebssteuer = 14,
        [Description("Betriebssteuer-Insolvenz")]
        BetriebssteuerInsolvenz = 15,
        [Description("Einkommensteuer Vorausberechnung")]
        Vorausberechnung = 16,
        Lohnsteuer = 17,
        /// <summary>
        /// Umsatzsteuervoranmeldung and Umsatzsteuervoranmeldung11tel have no Description, so they
        /// are shown by their bare names.
        /// </summary>
        Umsatzsteuervoranmeldung =18,
        Umsatzsteuervoranmeldung11tel =19,
        [Description("Zerlegung des Gew-St-MB")]
        GewerbesteuerZerlegung = 20,
        [Description("Zerlegung der Körperschaftsteuer")]
        KoerperschaftsteuerZerlegung = 21,
        [Description("Einkommensteuer ZV")]
        EinkommensteuerZusammenveranlagung = 22,
        /// <summary>
        /// Beteiligung, BelegNachreichung and Einspruch appear in the list of supported kinds but
        /// are not taxes; numbers up to 25 are in use, so new members need 26 or more.
        /// </summary>
        Beteiligung = 23,
        [Description("Nachreichung digitaler Anlagen")]
        BelegNachreichung = 24,
        [Description("Verarbeitung eines Einspruchs")]
        Einspruch = 25,
        AllEST = 26, // guess: appended for 015 AfaWgPosition.cs
        Alle = 27, // guess: appended for 015 AfaWgEstBereich.cs
        EStGSt = 28, // guess: appended for 015 BerichtsdatenLoader.cs
        StaetigBeschraenktSt = 29, // guess: appended for 015 BerichtsdatenLoader.cs
        GewStMg = 30, // guess: appended for 078 BausteinGeselMand.cs
        ESt2 = 31, // guess: appended for 078 BausteinGeselMand.cs
        Ertragsteuer = 32, // guess: appended for 078 BausteinGeselMand.cs
        ZM = 33, // guess: appended for 095 EditSteuerpflichtControl.cs (Zusammenfassende Meldung)
        PrivatA = 34, // guess: appended for 095 EditSteuerpflichtControl.cs (its three private tax kinds)
        PrivatB = 35, // guess: appended for 095 EditSteuerpflichtControl.cs
        PrivatC = 36, // guess: appended for 095 EditSteuerpflichtControl.cs
        Bauabzugssteuer = 37, // guess: appended for 095 PersonImporter (tax numbers of the predecessor's clients)
        GrESt = 38, // guess: appended for 095 PersonImporter (Grunderwerbsteuer)
        SteuerId = 39, // guess: appended for 095 PersonImporter (Steuer-Identifikationsnummer)
    }
}
