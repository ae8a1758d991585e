using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Bankverbindungswerte für den Bankverbindungsbaustein
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Editor(typeof(Design.DescriptiveEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    enum BausteinFinanzamtBankverbindung
    {
        /// <summary>
        /// undefiniert
        /// </summary>
        [Description("Nichts")]
        None = 0,
        /// <summary>
        /// The numbering differs from BankverbindungsWerte. Kontonummer is 3 in both, but BIC and
        /// IBAN are 4 and 5 here and 5 and 6 there. A value must never be cast from one enum to the
        /// other.
        /// </summary>
        Bankleitzahl = 1,
        Bankname = 2,
        Kontonummer = 3,
        BIC = 4,
        IBAN = 5,
    }

    /// <summary>
    /// Steuerart
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Editor(typeof(Design.DescriptiveEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    enum BausteinSteuerarten : byte
    {
        /// <summary>
        /// Unbekannt / nicht definiert
        /// </summary>
        [Description("Unbekannt")]
        Unknown = 0,

        /// <summary>
        /// Einkommensteuer
        /// </summary>
        [Description("Einkommensteuer")]
        ESt
    }

    /// <summary>
    /// Art des Steuerwertes
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Editor(typeof(Design.DescriptiveEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    enum BausteinSteuerWert : byte
    {
        /// <summary>
        /// Text
        /// </summary>
        [Description("Text")]
        Text = 0,

        /// <summary>
        /// Datum
        /// </summary>
        [Description("Datum")]
        Datum,

        /// <summary>
        /// Betrag
        /// </summary>
        [Description("Betrag")]
        Betrag,

        /// <summary>
        /// Ganzzahl
        /// </summary>
        [Description("Ganzzahl")]
        Ganzzahl,
    }

    /// <summary>   Values that represent BausteinKontoArten. </summary>
    internal enum BausteinKontoArten : byte
    {
        /// <summary>   Type unbekannt. </summary>
        Unknow = 0,
        /// <summary>   Baustein Standard. </summary>
        Default = 1,
        /// <summary>   Baustein EBWert. </summary>
        EBWert = 2,
        /// <summary>   Baustein Soll. </summary>
        Soll = 3,
        /// <summary>   Baustein Haben. </summary>
        Haben = 4,
        /// <summary>   Baustein Umbuchung_Soll. </summary>
        Umbuchung_Soll = 5,
        /// <summary>   Baustein Umbuchung_Haben. </summary>
        Umbuchung_Haben = 6,
        /// <summary>   Baustein Saldo_Fibu. </summary>
        Saldo_Fibu = 7,
        /// <summary>   Baustein Saldo_Jahr. </summary>
        Saldo_Jahr = 8,
        /// <summary> Saldo Clearingkonto </summary>
        SaldoClearing = 9,
    }

    /// <summary>   Bezeichnet die Programmkategorie zu einem Berichtsheft. </summary>    
    [Flags]
    public enum BausteinProgrammKategorien : int
    { 
        /// <summary>   Nicht definiert. </summary>
        None = 0,
        
        /// <summary>   Baustein Standardbaustein. </summary>
        Standard = 1 << 0,

        /// <summary>   Baustein Das NZB. </summary>
        Bericht = 1 << 1,

        /// <summary>   Baustein Die Mahnung. </summary>
        Mahnung = 1 << 2,

        /// <summary>   Baustein Der Gesellschafter Brief. </summary>
        GesAnschreiben = 1 << 3,

        /// <summary>   Baustein Ihr Vorteil. </summary>
        BeratungsManager = 1 << 4,

        /// <summary>   Baustein Steuern 2. </summary>
        Steuern2 = 1 << 5,

        /// <summary>   Baustein Afa.net. </summary>
        AfaNet = 1 << 6,

        /// <summary>   Baustein Artikelmanager. </summary>
        Artikel = 1 << 7,

        /// <summary>   Bausteine für die Release 2015. </summary>
        Bericht2015 = 1 << 8,

        /// <summary>   Standardbausteine BWA. </summary>
        GruppeBWA = Bericht|BeratungsManager|Steuern2,
        
        /// <summary>   Standardbausteine Gesellschafter. </summary>
        GruppeGesellschafter = Bericht|GesAnschreiben|BeratungsManager,

        /// <summary>   Standardbausteine Geschäftsführer. </summary>
        GruppeGeschaeftsfuehrer = Bericht|BeratungsManager,

        /// <summary>
        /// Group values are ORs of single bits. For example GruppeBWA =
        /// Bericht|BeratungsManager|Steuern2 = 2|16|32 = 50. Here GruppeMandant = 2|8|16|32 = 58.
        /// Standard, Artikel and Bericht2015 belong to no group. Test membership with a bitwise AND
        /// against a single bit; comparing with == against a group matches only that exact
        /// combination.
        /// </summary>
        GruppeMandant = Bericht|GesAnschreiben|BeratungsManager|Steuern2,

        /// <summary>   Standardbausteine  Adressen. </summary>
        GruppeAdresse = Bericht|Mahnung|BeratungsManager|Steuern2,

        /// <summary>   Standardbausteine Finanzämter. </summary>
        GruppeFinanzaemter = Bericht|Mahnung|GesAnschreiben|BeratungsManager|Steuern2,

        /// <summary>   Standardbausteine Zeiträume. </summary>
        GruppeZeitraeume = Bericht|Mahnung|BeratungsManager|Steuern2,

        /// <summary>   Standardbausteine Steuerdaten. </summary>
        GruppeSteuern2 = Steuern2|AfaNet
    }

    /// <summary>   Programme. </summary>
    public enum BausteinProgramme : int
    {
        /// <summary>   Unbekanntes Programm. </summary>
        Unknown = 0,

        /// <summary> NZB. </summary>
        Bericht = 1,

        /// <summary>   Auswertungen. </summary>
        Auswertungen = 2,

        // guess: the two programs the client placeholders name (values appended)
        Winhmd = 3,
        Winbilanz = 4,
        Rechnungswesen, // guess: appended for 025
    }
}
