/*
 * XBRL programs with the implicit values 0 and 1, described as E-Bilanz and a digital financial
 * report.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("XBRL Programme")]
    public enum XbrlPrograms {
        [Description("E-Bilanz")]
        EBilanz,
        [Description("digitaler Finanzbericht")]
        DiFin,
    }
}
