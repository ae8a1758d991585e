/*
 * Lists three ways an asset moves between asset circles; each member's Description holds its
 * German display text, and the type converter is named on the enum.
 */
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Mögliche Transfers von Anlagegütern zwischen Anlagekreisen. </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaWgTransferTyp
    {
        [Description("Übergabe in anderen Betrieb")]
        UebergabeInAnderenBetrieb,
        [Description("Ergänzungsbilanz")]
        Ergaenzungsbilanz,
        [Description("Sonderbilanz")]
        Sonderbilanz,
    }
}
