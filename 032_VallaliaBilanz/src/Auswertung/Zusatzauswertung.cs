namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Keine is zero, so a field that was never assigned means no additional report.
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
