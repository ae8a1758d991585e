using System.ComponentModel;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// Kinds of EU sales listing; each Description is the label shown.
    /// </summary>
    public enum ZMArt
    {
        [Description("Undefiniert")]
        Undefiniert = 0x0,
        [Description("Innergemeinschaftliche Warenlieferungen")]
        InnergemeinschaftlicheWarenlieferungen = 0x1,
        [Description("Sonstige Leistungen")]
        SonstigeLeistungen = 0x2,
        /// <summary>
        /// Undefiniert stays 0 so an unset value falls back to it.
        /// </summary>
        [Description("Innergemeinschaftliche Dreiecksgeschäfte")]
        InnergemeinschaftlicheDreiecksgeschaefte = 0x3
    }
}
