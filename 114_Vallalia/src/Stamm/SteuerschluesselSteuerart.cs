/*
 * Lists tax kinds as int values numbered implicitly from Undefiniert = 0 to Sondermeldung = 9,
 * each with a Description attribute.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Stamm
{
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum SteuerschluesselSteuerart
    {
        [Description("Undefiniert")]
        Undefiniert,

        [Description("Vorsteuer")]
        Vorsteuer,

        [Description("Umsatzsteuer")]
        Umsatzsteuer,

        [Description("EG mit Vorsteuerabzug")]
        EG,

        [Description("§13b mit Vorsteuerabzug")]
        Par13b_mit_Vorsteuerabzug,

        [Description("§13b ohne Vorsteuerabzug")]
        Par13b_ohne_Vorsteuerabzug,

        [Description("§13a")]
        Par13a,

        [Description("Steuersperre")]
        Steuersperre,

        /// <summary>
        /// EGoVST is 8 while EG is 3. Steuersperre is 7 here but 1 in Steuerbereich, so casting a
        /// value between the two enums yields a different member.
        /// </summary>
        [Description("EG ohne Vorsteuerabzug")]
        EGoVST,

        [Description("Sondermeldung")]
        Sondermeldung,
    }
}
