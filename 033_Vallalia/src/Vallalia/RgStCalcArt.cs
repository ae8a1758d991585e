/*
 * Calculation mode: None (0, undefined), Vertikal (1) or Horizontal (2).
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum RgStCalcArt
    {
        [Description("undefiniert")]
        None,

        Vertikal,

        Horizontal
    }
}
