/*
 * Flags selecting which tax-account items a query covers: debits raised, payments made and open
 * amounts at 1, 2 and 4, so they combine, e.g. SollStellungen | offeneBetraege = 5; Keine (0)
 * selects nothing.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel.Design;
using vallaliaMasken = Vallalia.ComponentModel.Design;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
    [System.Flags]
    public enum SteuerkontoAbfrageArt
    {
        [Description("keine")]
        Keine = 0,
        [Description("Soll-Stellungen")]
        SollStellungen = 1,
        [Description("geleistete Zahlungen")]
        geleisteteZahlungen = 2,
        [Description("offene Beträge")]
        offeneBetraege = 4
    }
}
