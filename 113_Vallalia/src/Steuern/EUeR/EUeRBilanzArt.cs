/*
 * Unbekannt = 0 is the default; VierStrichDrei carries the description text 4/3.
 */
using System.ComponentModel;

namespace Vallalia.Steuern.EUeR
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum EUeRBilanzArt
    {
        Unbekannt = 0,
        [Description("4/3")]
        VierStrichDrei = 1,
        Bilanz = 2,
    }
}
