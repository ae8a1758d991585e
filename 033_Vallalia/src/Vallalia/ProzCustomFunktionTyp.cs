/*
 * Names the input kind of a user-defined process function: none, a value, text, yes/no, a date, a
 * custom choice list, a function group, or a pick of a staff member or document. KeineEingabe is 0
 * and therefore the default. Values count up by one in declaration order, so new kinds go last.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Angabe des Typs einer Benutzerdefinierten Funktion
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Typ einer Benutzerdefinierten Funktion")]
    public enum ProzCustomFunktionTyp
    {
        [Description("Keine Eingabe")]
        KeineEingabe,
        [Description("Eingabe Wert")]
        EingabeWert,
        [Description("Eingabe Text")]
        EingabeText,
        [Description("Ja/Nein Auswahl")]
        EingabeJaNein,
        [Description("Eingabe Datum")]
        EingabeDatum,
        [Description("Eigene Auswahl")]
        Auswahl,
        [Description("Funktionsgruppe")]
        Gruppe,
        [Description("Auswahl Sachbearbeiter")]
        Sachbearbeiter,
        [Description("Auswahl Dokument")]
        Dokument
    }
}
