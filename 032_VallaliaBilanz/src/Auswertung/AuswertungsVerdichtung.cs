using System.ComponentModel;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Undefiniert is zero, so a field left at its default reads as undefined, not as Kurzform.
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
        MitKontenausweis
    }
}
