/*
 * Offen = 3 sorts after Fertig = 2 when ordered by value. Only InArbeit carries a Description.
 */
using System.ComponentModel;

namespace Vallalia.Steuern.EUeR
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum EUeRStatus
    {
        Unbekannt = 0,
        [Description("In Arbeit")]
        InArbeit = 1,
        Fertig = 2,
        Offen = 3
    }
}
