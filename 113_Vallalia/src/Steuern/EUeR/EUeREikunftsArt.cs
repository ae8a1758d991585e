/*
 * Values 0 to 3, with DescriptiveEnumConverter as type converter. Unbekannt and Gewerbebetrieb
 * have no Description attribute.
 */
using System.ComponentModel;

namespace Vallalia.Steuern.EUeR
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum EUeREikunftsart
    {
        Unbekannt = 0,
        [Description("Land- und Forstwirtschaft")]
        LandundForstwirtschaft = 1,
        Gewerbebetrieb = 2,
        [Description("Selbststaendige Arbeit")]
        SelbststaendigeArbeit = 3
    }
}
