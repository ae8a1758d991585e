/*
 * Rounding precision from 1 cent to 1000 euros; None is 0 and the steps take implicit values in
 * rising magnitude, Cent1 = 1 through Euro1000 = 6.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Rundengenauigkeit
    {
        [Description("Undefiniert")]
        None = 0,
        [Description("1 Cent")]
        Cent1,
        [Description("10 Cent")]
        Cent10,
        [Description("1 Euro")]
        Euro1,
        [Description("10 Euro")]
        Euro10,
        [Description("100 Euro")]
        Euro100,
        [Description("1000 Euro")]
        Euro1000
    }
}
