/*
 * Kinds of value store numbered 0 to 4, with None at 0 shown as "Nichts", and an enum-level
 * description.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Wertespeicherarten")]
    public enum WertespeicherArten {
        [Description("Nichts")]
        None = 0,
        vallalia = 1,
        Kanzlei = 2,
        Person = 3,
        Adivision = 4,
    }
}
