/*
 * Classifies a record as tax, commercial or calculatory, with normal or special depreciation; the
 * explicit values 0 to 5 fix each member's number, and None at 0 is the default value.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum ContaxSatzart
    {
        [Description("Unbekannt")]
        None = 0,
        [Description("Steuerrechtlich (Normal AfA)")]
        Steuerlich = 1,
        [Description(" Kalkulatorisch")]
        Kalkulatorisch = 2,
        [Description("Handelsrechtlich (Normal AfA)")]
        Handelsrechtlich = 3,
        /// <summary>
        /// Values 4 and 5 repeat the tax and commercial kinds of 1 and 3 for special depreciation.
        /// </summary>
        [Description("Steuerrechtlich (Sonder AfA)")]
        SonderAfaSteuerlich = 4,
        [Description("Handelsrechtlich (Sonder AfA)")]
        SonderAfaHandelsrechtlich = 5,
    }
}
