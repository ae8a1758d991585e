/*
 * Role of a stored value: input at 0, formula at 1 and output at 2.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Wertespeicherfunktionen")]
    public enum WertespeicherFunktionen {
        Eingabewert = 0,
        Rechenformel = 1,
        Ausgabewert = 2,
    }
}
