/*
 * Kinds of letter template with explicit values 0–6: unknown, dunning letter, four WP risk levels
 * and info letter; the risk levels rise from 2 (none) to 5 (high).
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum ReweVorlagenTypen
    {
        [Description("Unbekannt")]
        Unknown = 0,
        Mahnbrief = 1,
        [Description("Kein WP-Risiko")]
        WpRisikoKein = 2,
        [Description("Geringes WP-Risiko")]
        WpRisikoGering = 3,
        [Description("Mittleres WP-Risiko")]
        WpRisikoMittel = 4,
        [Description("Hoches WP-Risiko")]
        WpRisikoHoch = 5,
        [Description("Info-Brief")]
        InfoBrief = 6,
    }
}
