/*
 * Data types of a stored value numbered 0 to 5: nothing, number, currency, date, text and yes/no,
 * each displayed through DescriptiveEnumConverter.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Wertespeicher Datentypen")]
    public enum WertespeicherWertetypen {
        [Description("Nichts")]
        None = 0,
        Numerisch = 1,
        [Description("Währung")]
        Waehrung = 2,
        Datum = 3,
        Text = 4,
        [Description("Ja / Nein")]
        JaNein = 5,
    }
}
