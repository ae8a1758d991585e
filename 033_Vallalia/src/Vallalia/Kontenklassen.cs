/*
 * Names the ten account classes of a chart of accounts, with None (value 0) meaning that no class
 * is assigned.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Kontenklassen
    {
        [Description("keine Belegung")]
        None = 0,

        /// <summary>
        /// Each class's number is its digit plus one, because None takes 0: for example, Klasse0 is
        /// 1 and Klasse9 is 10.
        /// </summary>
        [Description("Kontenklasse 0")]
        Klasse0,

        [Description("Kontenklasse 1")]
        Klasse1,

        [Description("Kontenklasse 2")]
        Klasse2,

        [Description("Kontenklasse 3")]
        Klasse3,

        [Description("Kontenklasse 4")]
        Klasse4,

        [Description("Kontenklasse 5")]
        Klasse5,

        [Description("Kontenklasse 6")]
        Klasse6,

        [Description("Kontenklasse 7")]
        Klasse7,

        [Description("Kontenklasse 8")]
        Klasse8,

        [Description("Kontenklasse 9")]
        Klasse9
    }
}
