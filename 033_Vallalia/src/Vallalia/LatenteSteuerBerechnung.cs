/*
 * Selects the legal basis for computing deferred taxes, with the HGB rule as the default.
 */
using System.ComponentModel;

namespace Vallalia
{
    [Description("Berechnungsmethoden latente Steuern")]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum LatenteSteuerBerechnung
    {
        [Description("§ 274 HGB")]
        HGB = 0,

        [Description("§ 249 HGB (IDW)")]
        IDW,

        [Description("§ 249 HGB (BStBK)")]
        BStBK
    }
}
