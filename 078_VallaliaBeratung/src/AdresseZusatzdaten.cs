using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Only None carries a Description here. Abteilung and Position have none of their own.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    enum AdresseZusatzdaten
    {
        /// <summary>
        /// keine Auswahl
        /// </summary>
        [Description("keine Auswahl")]
        None,
        /// <summary>
        /// Abteilung
        /// </summary>
        Abteilung,
        /// <summary>
        /// Position
        /// </summary>
        Position
    }
}
