/*
 * Filter for legal forms: all, custom or predefined; there is no zero member, so
 * default(RechtsformenSearchType) matches no name.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    public enum RechtsformenSearchType
    {
        [Description("Alle Rechtsformen")]
        All = 1,
        [Description("Benutzerdefinierte")]
        Custom = 2,
        [Description("Vordefinierte")]
        Predefined = 3
    }
}
