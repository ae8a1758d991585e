/*
 * Picks how deferrals are rounded: Keine (0), or up or down in either the first or the remaining
 * fiscal years. It is not a Flags enum, so one value holds exactly one choice.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Verschiedene Möglichen Berechnungsverfahren für Abgrenzungen
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum RechnungsabgrenzungRundung
    {
        Keine,
        [Description("Aufrunden erstes WJ")]
        AufrundenBeginn,
        [Description("Abrunden erstes WJ")]
        AbrundenBeginn,
        [Description("Aufrunden restliche WJ")]
        AufrundenRest,
        [Description("Abrunden restliche WJ")]
        AbrundenRest
    }
}
