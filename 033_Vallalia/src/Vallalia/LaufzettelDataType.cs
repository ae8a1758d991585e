/*
 * Names the data type a routing slip field holds, from None (0) to Integer (5). Each type has a
 * German description.
 */
using System.ComponentModel;

namespace Vallalia
{
    [Description("Laufzetteldatentypen")]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum LaufzettelDataType
    {
        [Description("Keiner")]
        None = 0,

        [Description("Text")]
        String,

        [Description("Ja / Nein")]
        Boolean,

        [Description("Numerisch")]
        Decimal,

        [Description("Datum")]
        Date,

        [Description("Ganzzahl")]
        Integer
    }
}
