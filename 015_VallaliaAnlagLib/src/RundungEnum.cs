using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Values follow declaration order (Aufrunden 0, Abrunden 1, Kaumfmaennisch 2), so a default
    /// value means Aufrunden. Callers use the member name exactly as spelled.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum RundungEnum
    {
        /// <summary> In Richtung positiver Unendlichkeit. </summary>
        [Description("Aufrunden")]
        Aufrunden,
        /// <summary> In Richtung negativer Unendlichkeit. </summary>
        [Description("Abrunden")]
        Abrunden,
        /// <summary> Klassisch jenseits der 5 rundet auf, darunter ab. Ist es genau 5 aber nicht die letzte Ziffer (ist noch eine 0 dahinter), so wird auf die nächste gerade Ziffer gerundet (0 bleibt 0, beide Folgevarianten werden auf 2 gerundet).</summary>
        [Description("Kaufmännisch")]
        Kaumfmaennisch,
    }
}
