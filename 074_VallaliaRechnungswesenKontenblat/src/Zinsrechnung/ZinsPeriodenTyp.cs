/*
 * Interest period lengths with German display names; the values 0, 2, 4 and 5 are not consecutive,
 * so code must not assume contiguous ordinals.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    [PublicAPI]
    internal enum ZinsPeriodenTyp
    {
        [Description("Monat")]
        Monatlich = 0,

        [Description("Quartal")]
        ViertelJaehrlich = 2,

        [Description("Halbjahr")]
        HalbJaehrlich = 4,

        [Description("Jahr")]
        Jaehrlich = 5

    }
}
