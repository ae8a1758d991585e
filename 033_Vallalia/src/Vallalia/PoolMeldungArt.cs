using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// die Art der Meldung im Pool (UStVA, ZM, ...)
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("die Art der Meldung im Pool (UStVA, ZM, ...)")]
    public enum PoolMeldungArt
    {
        /// <summary>
        /// The numbers are explicit. 0 means no type given, and ZM and UStVA are fixed at 1 and 2.
        /// </summary>
        [Description("keine Art angegeben")]
        Unbestimmt = 0,
        [Description("für Zusammenfassende Meldungen")]
        ZM = 1,
        [Description("für Umsatzsteuer-Voranmeldungen")]
        UStVA = 2
    }
}
