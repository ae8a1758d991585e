/*
 * Chooses how a register evaluation value is obtained: taken from a value column, entered by hand,
 * or summed from earlier columns or rows.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum RegAuswertungFunktion
    {
        [Description("Wert aus Wertespalte/Position")]
        Auto = 0,
        [Description("Manuelle Eingabe")]
        Manuell = 1,
        [Description("Summe aus vorherigen Spalten/Zeilen")]
        Summe = 2
    }
}
