/*
 * Document type: unknown (0), then Angebot, Entwurf and Rechnung at implicit values 1–3.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof (ComponentModel.DescriptiveEnumConverter))]
    public enum RgTyp
    {
        [Description("unbekannt")]
        None = 0,
        Angebot,
        Entwurf,
        Rechnung
    }
}
