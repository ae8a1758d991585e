/*
 * Austrian federal states numbered implicitly from Undefiniert = 0, so Burgenland is 1 and Wien is
 * 9; three members carry a Description with the umlaut spelling of their ASCII name.
 */
using System;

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
    public enum BundeslandAustriaEnum
    {
        Undefiniert = 0,
        /// <summary>
        /// Values follow declaration order, so inserting or reordering members shifts every later
        /// number.
        /// </summary>
        Burgenland,
        [Description("Kärnten")]
        Kaernten,
        [Description("Niederösterreich")]
        Niederoesterreich,
        [Description("Oberösterreich")]
        Oberoesterreich,
        Salzburg,
        Steiermark,
        Tirol,
        Vorarlberg,
        Wien,
    } // BundeslandAustriaEnum
}
