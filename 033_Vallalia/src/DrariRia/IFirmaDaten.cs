namespace DrariRia
{
    /// <summary>
    /// Wird von Firma implementiert und gibt Zugriff auf Felder, welche auch von der Klasse Mandant implementiert werden.
    /// </summary>
    public interface IFirmaDaten
    {
        long FirmaId { get; }
        short FirmenNr { get; }
        string FirmenName { get; }
        /// <summary>
        /// Aktiv and Nummer are the only members callers may set.
        /// </summary>
        bool Aktiv { get; set; }
        int Nummer { get; set; }
    }
}
