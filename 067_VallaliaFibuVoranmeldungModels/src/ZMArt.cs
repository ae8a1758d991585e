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
        InnergemeinschaftlicheDreiecksgeschaefte = 0x3,
        // guess: other-version names of 088 UStVASecondWerteManager, which sums both for the ZM threshold of section 18a UStG;
        // pointed at the two kinds that count for it
        [Browsable(false)] OhneMehrwertsteuer = InnergemeinschaftlicheWarenlieferungen,
        [Browsable(false)] MitMehrwertsteuer = InnergemeinschaftlicheDreiecksgeschaefte
    }
}
