/*
 * Booking kinds of a stack with explicit values; None (0) is the only member without a Description
 * attribute.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.AspClient.Stacks;

[TypeConverter(typeof(DescriptiveEnumConverter))]
internal enum BelegTyp

{
    None = 0,
    [Description("Lieferanten")]
    Kreditor = 1,
    [Description("Kunden")]
    Debitor = 2,
    [Description("Kosten")]
    Beleg = 3,
}
