namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Taxonomie einer Gliederung (<see cref="GliederungBase.TaxonomieTyp"/>, als Zahl gespeichert).
    /// Aus den Aufrufern abgeleitet; die Zahlen sind geraten.
    /// </summary>
    public enum TaxonomieTypes
    {
        /// <summary>Keine Taxonomie zugeordnet.</summary>
        None = 0,
        IFRS = 1, // guess: written for 087 GliederungCalculator
        Gobd = 2, // guess: written for 087 XbrlPositionen
    }
}
