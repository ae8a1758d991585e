/*
 * Sprint states numbered 1–4 from open to closed; no member holds 0, so default(SprintStatus)
 * matches no named state.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Status")]
    public enum SprintStatus
    {
        [Description("Offen")]
        Offen = 1,
        [Description("In Arbeit")]
        InArbeit = 2,
        [Description("Test")]
        Test = 3,
        [Description("Abgeschlossen")]
        Abgeschlossen = 4
    }
}
