/*
 * Invoice kind: gross at 0 and net at 1.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum WaKriRechnungsart {
        Brutto = 0,
        Netto = 1,
    }
}
