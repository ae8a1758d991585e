namespace Vallalia
{
    using Vallalia.ComponentModel;
    using System.ComponentModel;

    /// <summary>
    /// Definiert welche Art Suchalgorithmus den Beleg / Op gefunden hat.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KAMVervollstaendigungsart
    {
        /// <summary>
        /// Zero means no search algorithm is recorded. With no Description the member name is shown
        /// as the label, while the other members carry explicit text. Numeric values are fixed
        /// because they are persisted, so a new member must take a fresh number.
        /// </summary>
        Unbekannt = 0,

        /// <summary>
        /// Beleg wurde mithilfe der Lerndatenbank gefunden.
        /// </summary>
        Lerndatenbank = 1,

        /// <summary>
        /// Beleg wurde über die Belegnummer gefunden.
        /// </summary>
        [Description("Belegnummernsuche")]
        Belegnummer = 2,

        /// <summary>
        /// Vollständige Zuweisung Beleg, Debitor (KAM im Zugriff in Schritt Einnahmen mit gelbem Dreieck (gefördert))
        /// </summary>
        [Description("Vollständige Zuweisung Debitor und Beleg (Opos)")]
        AutoDebitorenOpos = 3,

        /// <summary>
        /// Debitor gefunden, über die Lerndatenbank bzw Sphinx wird kein Beleg gefunden 
        /// (KAM im Zugriff in Schritt Einnahmen mit orangem Dreieck (gefördert mit sehr geringer Trefferwahrscheinlichkeit))
        /// </summary>
        [Description("Zuweisung ohne Opos. Kein Beleg gefunden")]
        AutoDebitorenKeinOpos = 4,

        /// <summary>
        /// KAM-Buchung wurde manuell verändert.
        /// </summary>
        [Description("KAM-Buchung wurde manuell verändert")]
        Manuell = 5
    }
}
