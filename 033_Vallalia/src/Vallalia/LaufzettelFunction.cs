/*
 * Names the special behaviour of a routing slip field. None, described as standard, is 0, and the
 * functions count up in declaration order.
 */
using System.ComponentModel;

namespace Vallalia
{
    [Description("Laufzettelfunktionen")]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum LaufzettelFunction
    {
        [Description("Standard")]
        None = 0,

        [Description("Auswahl Kostenstelle")]
        AuswahlKostenstelle,

        [Description("Auswahl Konto")]
        AuswahlKonto,

        [Description("Eingabe Betragaufteilung")]
        EingabeBetragAufteilung,

        [Description("Ausgabe Rechnungsbetrag")]
        AusgabeRechnungsbetrag,
        /// <summary>
        /// Unlike most members, Buchen, Buchungstext and Erfassungsnummer carry no description.
        /// </summary>
        Buchen,

        [Description("Ausgabe Differenz Rechnung / Aufteilung")]
        AusgabeRechnungDifferenz,

        [Description("Auswahl Kostenträger")]
        AuswahlKostentraeger,
        Buchungstext,
        Erfassungsnummer
    }
}
