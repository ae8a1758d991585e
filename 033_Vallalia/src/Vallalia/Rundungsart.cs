/*
 * Rounding method: undefined (0), commercial rounding (1), rounding down (2) or rounding up (3),
 * values following declaration order.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Rundungsart
    {
        [Description("Undefiniert")]
        None = 0,
        [Description("kaufmännisches Runden")]
        Kaufmaennisch,
        [Description("Abrunden")]
        Abrunden,
        [Description("Aufrunden")]
        Aufrunden
    }
}
