namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// This has the same member order as the older Zusatzauswertung, and Keine is again the zero
    /// default.
    /// </summary>
    public enum Zusatzauswertung
    {
        /// <summary>
        /// Keine Zusatzauswertung
        /// </summary>
        Keine,
        /// <summary>
        /// Anlagespiegel
        /// </summary>
        Anlagespiegel,
        /// <summary>
        /// Eigenkapitalspiegel
        /// </summary>
        Kapitalspiegel
    }
}
