using System.ComponentModel;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// This has the same members and order as the older AuswertungsVerdichtung. Keep both in step
    /// if values are cast between them.
    /// </summary>
    public enum AuswertungsVerdichtung
    {
        /// <summary>
        /// Undefinierter Wert
        /// </summary>
        Undefiniert,
        /// <summary>
        /// Variante Kurzform
        /// </summary>
        Kurzform,
        /// <summary>
        /// Variante Hauptverdichtung
        /// </summary>
        Hauptverdichtung,
        /// <summary>
        /// Variante Gruppenverdichtung
        /// </summary>
        Gruppenverdichtung,
        /// <summary>
        /// Variante ohne Kontenausweis
        /// </summary>
        [Description("Ohne Kontenausweis")]
        OhneKontenausweis,
        /// <summary>
        /// Variante mit Kontenausweis
        /// </summary>
        [Description("Mit Kontenausweis")]
        MitKontenausweis,
        // guess: other-version forms the placeholder editor names (values appended)
        Keine,
        Kontoorientiert,
        LeerzeilenKontoorientiert,
    }
}
