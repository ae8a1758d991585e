/*
 * Payment method: undefined (0), bank transfer (1) or direct debit (2), values implicit in order.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum RgZahlungsart
    {
        [Description("undefiniert")]
        None = 0,
        [Description("Überweisung")]
        Ueberweisung,
        Lastschrift
    }
}
