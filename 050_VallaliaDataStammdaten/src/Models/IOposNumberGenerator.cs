namespace Vallalia.Data.Stammdaten.Models
{
    /// <summary>
    /// Generiert eine OPOS Buchungsnummer.
    /// </summary>
    public interface IOposNumberGenerator
    {
        /// <summary>
        /// Generiert die Nummer.
        /// </summary>
        /// <returns>Generierte Nummer.</returns>
        string Generate();
    }
}
