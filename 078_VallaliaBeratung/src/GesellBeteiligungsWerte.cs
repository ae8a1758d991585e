/*
 * Chooses how a share is shown: numerator/denominator, the numerator alone, or the denominator
 * alone.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung {

    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum GesellBeteiligungsWerte {
        [Description("Zähler/Nenner")]
        ZaehlerNenner,
        [Description("Zähler")]
        Zaehler,
        Nenner
    }
}
