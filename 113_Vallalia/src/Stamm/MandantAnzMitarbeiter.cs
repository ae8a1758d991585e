/*
 * Staff size bands as byte values numbered from 0 in declaration order, so Ab_500_MA is 7. Each
 * band keeps its display text in a Description attribute, and no type converter is attached to
 * this enum.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    [Serializable()]
    public enum MandantAnzMitarbeiter : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("0 - 4 Mitarbeiter")]
        Von_0_Bis_4_MA,
        [Description("5 - 9 Mitarbeiter")]
        Von_5_Bis_9_MA,
        [Description("10 - 19 Mitarbeiter")]
        Von_10_Bis_19_MA,
        [Description("20 - 49 Mitarbeiter")]
        Von_20_Bis_49_MA,
        [Description("50 - 99 Mitarbeiter")]
        Von_50_Bis_99_MA,
        [Description("100 - 499 Mitarbeiter")]
        Von_100_Bis_499_MA,
        [Description("> 500 Mitarbeiter")]
        Ab_500_MA
    }
}
