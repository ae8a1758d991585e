using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Konstante für Anlagen.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Anlagen
    {
        /// <summary> Keine Anlage gefordert. </summary>
        [Description("Keine Anlage")]
        Keine,
        /// <summary> Anlage N für Steuerpflichtigen. </summary>
        [Description("Anlage N")]
        AnlageN,
        /// <summary> Anlage N für den Steuerpflichtigen. </summary>
        [Description("Anlage N Steuerpflichtiger")]
        AnlageNSpfl,
        /// <summary> Anlage N für den Ehepartner. </summary>
        [Description("Anlage N Ehepartner")]
        AnlageNEp,
        /// <summary> Anlage V + V. </summary>
        [Description("Anlage V + V")]
        AnlageVV,
        ///<summary> Anlage V + V beweglich </summary>
        [Description("Anlage V + V beweglich")]
        AnlageVVBeweglich,
        /// <summary> Anlage auf Seite 1 Gewerbebetrieb. </summary>
        [Description("Anlage Gewerbebetrieb")]
        AnlageG,
        /// <summary> Anlage auf Seite 1 Selbständige Arbeit. </summary>
        [Description("Anlage Selbständige Arbeit")]
        AnlageS,
        /// <summary> Anlage auf Seite 1 Land- und Forstwirtschaft. </summary> 
        [Description("Anlage Land- und Forstwirtschaft")]
        AnlageL,
        /// <summary> Alle Anlagen. </summary>
        [Description("Alle Anlagen")]
        Alle,
        /// <summary> Anlage V + Verhöhte Abschreibung. </summary>
        [Description("Anlage V + V erhöhte Abschreibung")]
        AnlageVVErhoeht,
        /// <summary> Anlage V + V Fördermittel. </summary>
        [Description("Anlage V + V Fördermittel")]
        AnlageVVFoerder,
        Anlage1, // guess: appended for 025
        Anlage2, // guess: appended for 025
        Anlage3, // guess: appended for 025
        Anlage4, // guess: appended for 025
        Anlage5, // guess: appended for 025
        Anlage6, // guess: appended for 025
        Anlage7, // guess: appended for 025
        Anlage8, // guess: appended for 025
        AnlageEx4, // guess: appended for 025
        AnlageEx5, // guess: appended for 025
    }
}
