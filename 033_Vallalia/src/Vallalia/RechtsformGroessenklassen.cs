/*
 * Size classes, with Keine = 0 as the default. Kleinst is 4, above Gross (3), so numeric order is
 * not size order.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Grössen klassen
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Größenklassen")]
    public enum RechtsformGroessenklassen
    {
        Keine,
        Klein,
        Mittel,
        [Description("Groß")]
        Gross,
        Kleinst
    }
}
