/*
 * Direct debit kinds, with explicit values from 0 to 3.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum LastschriftArten
    {
        Unbekannt = 0,
        Keine = 1,

        [Description("SEPA-Alternative für Einzug")]
        BasisLastschrift = 2,

        [Description("SEPA-Alternative für Abbuchung")]
        FirmenLastschrift = 3,

        // Another version's names: SEPA core and B2B direct debit.
        [Browsable(false)]
        CORe = BasisLastschrift,
        /// <summary>
        /// CORe and B2B equal 2 and 3, so either name and its counterpart parse to the same value.
        /// </summary>
        [Browsable(false)]
        B2B = FirmenLastschrift
    }
}
