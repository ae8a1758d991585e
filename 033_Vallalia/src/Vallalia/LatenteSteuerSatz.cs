/*
 * Selects which tax rate deferred taxes use; the combined rate is 0, so it is the default.
 */
using System.ComponentModel;

namespace Vallalia
{
    [Description("Steuersatz latente Steuern")]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum LatenteSteuerSatz
    {
        [Description("Gesamtsteuersatz")]
        Gesamt = 0,

        Gewerbesteuer,

        [Description("Körperschaftsteuer")]
        Koerperschaftsteuer,
    }
}
