/*
 * Mailing exclusion reasons numbered 0 to 2, with Sonstige at 0 as the default value.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum WaKriMailingAusschluss {
        Sonstige = 0,

        [Description("Unbekannt Verzogen")]
        UnbekanntVerzogen = 1,
        Verstorben = 2,
    }
}
