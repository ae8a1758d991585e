/*
 * Lists the German federal states as byte values, each with a display text that the descriptive
 * enum converter shows. The numbers do not follow declaration or alphabetical order:
 * Schleswig_Holstein is 1 and Thueringen is 16. Code that stores, sorts or compares these values
 * therefore has to rely on the explicit numbers and not on member position.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Bundesländer
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BundeslandEnum : byte
    {
        /// <summary>
        /// Undefiniert shows a single space rather than an empty text, so its display is never an
        /// empty string.
        /// </summary>
        [Description(" ")]
        Undefiniert = 0,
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
        Thueringen = 16
    }
}
