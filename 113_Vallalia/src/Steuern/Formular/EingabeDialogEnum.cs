/*
 * A byte enum with consecutive values 0 to 18 in declaration order, and a Description text on
 * every member. Unlike EUeRStatus it names no TypeConverter, so these texts are seen only by code
 * that reads DescriptionAttribute itself.
 */
using System.ComponentModel;

namespace Vallalia.Steuern.Formular
{
    /// <summary>
    /// Aufzählung zugehörig zu in den Formularen definiertenEingabedialogen
    /// </summary>
    public enum EingabeDialogEnum : byte
    {
        [Description("Kein Eingabedialog")]
        KeinEingabeDialog = 0, //aus org. in eine 0 geändert um nicht in jedem Feld die 0 angeben zu müssen organisational,
        [Description("Steuer oder Ehegatte")]
        SteuerpflichtigerOderEhegatte = 1,
        [Description("Förderung Wohneigentum")]
        FoerderungWohneigentum = 2,
        [Description("Mehraufwendungen für Verpflegung")]
        MehraufwendungenFuerVerpflegung = 3,
        [Description("Ausländischer Arbeitslohn")]
        AuslaendischerArbeitslohn = 4,
        [Description("Kirchensteuer")]
        Kirchensteuer = 5,
        [Description("Beteiligungen")]
        Beteiligungen = 6,
        [Description("Betrag mit Erläuterungstext (bspw. für Elster)")]
        BetragPlusText = 7,
        [Description("ein Eingabedialog, der nach Beenden der Eingabe in einem Formularfeld erscheint")]
        FolgeEingaben = 8,
        [Description("Erläuterungstext")]
        ExtraText = 9,
        [Description("Zusätzliche Angaben Anlage V")]
        ZusatzAngabenAnlageV = 10,
        [Description("Sprung zum Dialog für Mantelbogen Seite 1")]
        SprungDialogMantel1 = 11,
        [Description("Sprung zum Dialog für Mantelbogen Seite 2")]
        SprungDialogMantel2 = 12,
        [Description("Sprung zum Dialog für Anlage FE-KBK")]
        SprungDialogKbk = 13,
        [Description("Dialog für Elster (FST) ab 2012 Land und Forstwirtschaft (Milch)")]
        LadUndForstwirtschaftMilch = 14, // = VallaliaProzent wird bis jetzt ja noch verwendet :( 
        [Description("Dialog Prozent-Bezeichnung")]
        ProzentBezeichnung = 15,
        [Description("Dialog Gem1 SolmeRex (Ab 2012)")]
        Gem1AuswahlBezeichnung = 16,
        [Description("Dialog in den man einen Zähler oder Nenner oder Prozent eintragen kann")]
        ZaehlerNenner = 17,
        /// <summary>
        /// Einzelaufstellung = 18 is the highest value, so the next free one is 19, and the byte
        /// base type caps members at 255. C# accepts a repeated enum value without error, so check
        /// a new member's value against this list.
        /// </summary>
        [Description("Dialog für eine Einzelaufstellung zu einer Zelle")]
        Einzelaufstellung = 18
    }
}
