using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Tabellarisch {

    /// <summary>
    /// Gets or sets alignment of text in a column.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum SpaltenTextAlign {

        /// <summary>
        /// Default alignment.
        /// </summary>
        Standard,

        /// <summary>
        /// Top left.
        /// </summary>
        [Description("Links Oben")]
        LinksOben,

        /// <summary>
        /// Bottom left.
        /// </summary>
        [Description("Links Unten")]
        LinksUnten,

        /// <summary>
        /// Middle left.
        /// </summary>
        [Description("Links Zentriert")]
        LinksZentriert,

        /// <summary>
        /// Top right.
        /// </summary>
        [Description("Rechts Oben")]
        RechtsOben,

        /// <summary>
        /// Bottom right.
        /// </summary>
        [Description("Rechts Unten")]
        RechtsUnten,

        /// <summary>
        /// Middle right.
        /// </summary>
        [Description("Rechts Zentriert")]
        RechtsZentriert
    }
}
