/*
 * None = 0 is the default and carries the display text Sonstiges. Values 1 to 5 are given
 * explicitly.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Stamm.Kanzlei
{

    /// <summary>
    /// Definiert verschiedene Steuerfälle, die an Mandate/Mandanten etc.
    /// vergeben werden können.
    /// </summary>
    [Serializable, TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum Steuerfaelle
    {
        [Description("Sonstiges")]
        None = 0,

        /// <summary>
        /// Members without a Description attribute, such as this one, carry no separate text.
        /// </summary>
        Einkommensteuer = 1,

        Umsatzsteuer = 2,

        Gewerbesteuer = 3,

        [Description("Körperschaftsteuer")]
        Koerperschaftsteuer = 4,

        [Description("Feststellungserklärung")]
        Feststellungserklaerung= 5,
    }
}
