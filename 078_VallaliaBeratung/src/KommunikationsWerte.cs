/*
 * Lists the communication channels a value can be taken from: telephone, fax, e-mail and web
 * address.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung {

    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum KommunikationsWerte {

        Telefon,
        Fax,
        [Description("E-Mail")]
        EMail,
        [Description("Web-Adresse")]
        Webadresse
    }
}
