using System;

namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Felder der Bilanz / GuV, die <see cref="BilanzReportControl.DisabledFieldsListeGlied"/> abschalten kann
    /// (je ein Bit; <see cref="Default"/>: keines).
    /// </summary>
    [Flags]
    public enum ListeGliedFields
    {
        Default = 0,
        BereichAktiva = 1 << 0,
        BereichPassiva = 1 << 1,
        BereichAufwand = 1 << 2,
        BereichErtrag = 1 << 3,
        AnzahlVorjahre = 1 << 4,
        VorjahreBisStichtag = 1 << 5,
        VerdichtungskontoVerwenden = 1 << 6,
        TKonten = 1 << 7,
        Gliederungsauswahl = 1 << 8,
        PrintSteuerlGewinn = 1 << 9,
        PrintErgaenzendeAngaben = 1 << 10,
        Differenz = 1 << 11,
        DifferenzProzent = 1 << 12,
    }
}
