/*
 * Four posting states with explicit values 0 to 3, so a stored number keeps its meaning even if
 * members are reordered.
 */
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum FibubuchungStatusEnum
    {
        [Description("In Bearbeitung")]
        InBearbeitung = 0,
        [Description("Erledig")]
        Erledigt = 1,
        [Description("Nicht Verknüpft")]
        NichtVerknuepft = 2,
        [Description("Ungültig")]
        Ungueltig = 3
    }
}
