/*
 * Lists the values of a tax assessment that can be selected: the calculated and assessed amounts,
 * tax data, the client's bank details, assessment dates and deadlines, and the tax office and
 * municipality with their bank details. Every member has an explicit number from 0 to 27 with no
 * gaps, so each stored number stays tied to its member even if declarations are reordered.
 */
using System.ComponentModel;

using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.DALC;
using Vallalia.Korrespondenz.Controls;

namespace Vallalia.Beratung {
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum Bescheidwerte {
        // Anzeigen
        [Description("Wert laut Berechnung")]
        Berechnungswert = 0,
        [Description("Wert laut Bescheid")]
        Bescheidwert = 1,
        Auftrag = 2,
        Steuernummer = 3,
        Steuerart = 4,

        // Mandantenbankverbindung
        [Description("Bankleitzahl Mandant")]
        MdBankleitzahl = 5,
        [Description("Kontonummer Mandant")]
        MdKontonummer = 6,
        [Description("Bankname Mandant")]
        MdBankname = 7,

        Bescheiddatum = 8,
        Bescheidtyp = 9,
        [Description("Bescheidtyp Kurz")]
        BescheidtypKurz = 10,
        Bescheidart = 11,
        Erledigung = 12,
        [Description("Frist Beginn")]
        FristBeginn = 13,
        [Description("Frist Ablauf")]
        FristAblauf = 14,
        [Description("Beginn Festsetzung")]
        BeginnFestsetzung = 15,
        [Description("Ablauf Festsetzung")]
        AblaufFestsetzung = 16,

        // FA Bankverbindung
        [Description("Finanzamtsnummer")]
        FinNr = 17,
        [Description("Finanzamtsname")]
        FinName = 18,
        [Description("Bankleitzahl Finanzamt")]
        FinBLZ = 19,
        [Description("Kontonummer Finanzamt")]
        FinKto = 20,
        [Description("Bankname Finanzamt")]
        FinBankName = 21,
        
        // Adresse Gemeinde
        [Description("Gemeindenummer")]
        GemNr = 22,
        Kassenzeichen = 23,
        [Description("Gemeindename")]
        GemName = 24,
        [Description("Bankleitzahl Gemeinde")]
        GemBLZ = 25,
        [Description("Kontonummer Gemeinde")]
        GemKto = 26,
        [Description("Bankname Gemeinde")]
        GemBankName = 27,
    }
}
