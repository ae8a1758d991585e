namespace Vallalia.Data.Stammdaten.Models
{
    /// <summary>
    /// Daten einer Firma aus der alten SB-Personalisierung.
    /// </summary>
    public interface IOldSbFirmenData
    {
        /// <summary>
        /// Gibt an, ob die Datenbank der Firma erreichbar ist.
        /// </summary>
        bool IsFirmaDbAvailable { get; }
    }
}
