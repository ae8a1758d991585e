/*
 * German federal states with explicit numbers that do not follow alphabetical order
 * (Schleswig_Holstein is 1, Thueringen is 16), so each stored number stays tied to its state
 * however the members are listed. Each member carries a Description with the display spelling,
 * using hyphens and umlauts where the identifiers use underscores and ue or oe.
 */
namespace Vallalia.Common
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    /// <summary>
    /// Entspricht der Tabelle TBL_Bundesland
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Serializable]
    public enum BundeslandEnum
    {
        /// <summary>
        /// Zero is the only value outside 1 to 16 and stands for an unset state.
        /// </summary>
        [Description("nicht definiert")]
        Undefiniert = 0,
        /// <summary>
        /// Identifier and description differ only in spelling; the number, not the position,
        /// identifies the state.
        /// </summary>
        [Description("Baden-Württemberg")]
        Baden_Wuerttemberg = 8,
        [Description("Bayern")]
        Bayern = 9,
        [Description("Berlin")]
        Berlin = 11,
        [Description("Brandenburg")]
        Brandenburg = 12,
        [Description("Bremen")]
        Bremen = 4,
        [Description("Hamburg")]
        Hamburg = 2,
        [Description("Hessen")]
        Hessen = 6,
        [Description("Mecklenburg-Vorpommern")]
        Mecklenburg_Vorpommern = 13,
        [Description("Niedersachsen")]
        Niedersachsen = 3,
        [Description("Nordrhein-Westfalen")]
        Nordrhein_Westfalen = 5,
        [Description("Rheinland-Pfalz")]
        Rheinland_Pfalz = 7,
        [Description("Saarland")]
        Saarland = 10,
        [Description("Sachsen")]
        Sachsen = 14,
        [Description("Sachsen-Anhalt")]
        Sachsen_Anhalt = 15,
        [Description("Schleswig-Holstein")]
        Schleswig_Holstein = 1,
        [Description("Thüringen")]
        Thueringen = 16,
    } // BundeslandEnum
}
