/*
 * Values 0 to 3, with DescriptiveEnumConverter as type converter. Only
 * EhegattenMitunternehmerschaft has a Description, which adds the hyphenated text.
 */
using System.ComponentModel;

namespace Vallalia.Steuern.EUeR
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum EUeRZuordnung
    {
        Unbekannt = 0,
        Steuerpflichtiger = 1,
        Ehefrau = 2,
        [Description("Ehegatten-Mitunternehmerschaft")]
        EhegattenMitunternehmerschaft = 3
    }
}
