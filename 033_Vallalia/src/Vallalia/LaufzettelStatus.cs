/*
 * Tracks the working state of a routing slip; None (0) means no status.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum LaufzettelStatus
    {
        [Description("Kein Status")]
        None = 0,

        [Description("In Arbeit")]
        InArbeit,
        Fertig,
        Problem,
    }
}
