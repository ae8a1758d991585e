/*
 * Lists the value sources a plan can draw on. Numbering starts at one, so a default zero matches
 * no member. The type is hidden from editor browsing and converted through
 * DescriptiveEnumConverter.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Beratung
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PlanValueTypEnum
    {
        Budget = 1,

        [Description("Bilanz Kontenwerte")]
        KontenwerteBilanz = 2,

        [Description("Fibu Kontenwerte")]
        KontenwerteFibu = 3,

        Kostenstellenwerte = 4,
    }
}
