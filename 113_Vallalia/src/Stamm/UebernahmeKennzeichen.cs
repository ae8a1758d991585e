/*
 * Flags that record where a value came from and whether it was checked, combined by OR: 1 means
 * automatic by vallalia, 2 means external, and 4 means checked.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, woher ein Wert stammt und ob er geprüft wurde.
    /// </summary>
    [Flags()]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum UebernahmeKennzeichen
    {
        /// <summary>
        /// Has no bit set, so Enum.HasFlag with this member returns true for every value.
        /// </summary>
        [Description("manuell, unverifiziert")]
        ManuellNichtGeprueft = 0,
        [Description("Wert wurde durch vallalia automatisch ermittelt und ist unverifiziert")]
        AutomaticVallaliaNichtGeprueft = 1,
        [Description("Wert wurde aus einer externen Umwandlung übernommen und ist unverifiziert")]
        AutomaticExternNichtGeprueft = 2,
        [Description("Wert wurde geprüft, ist manuell verifiziert")]
        Geprueft = 4,
        /// <summary>
        /// Value 5 is Geprueft (4) plus AutomaticVallaliaNichtGeprueft (1). Testing bit 4 therefore
        /// matches Geprueft, AutomaticVallaliaGeprueft and AutomaticExternGeprueft.
        /// </summary>
        [Description("automatisch durch vallalia, vom Bediener verifiziert")]
        AutomaticVallaliaGeprueft = 5,
        [Description("automatisch durch extern, vom Bediener verifiziert")]
        AutomaticExternGeprueft = 6
    }
}
