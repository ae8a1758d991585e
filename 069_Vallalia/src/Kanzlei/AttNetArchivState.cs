namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Das Ergebnis einer DMS-Archivierung.
    /// </summary>
    public enum AttNetArchivState
    {
        /// <summary>
        /// Es liegen keine Informationen zum Ergebnihs vor.
        /// </summary>
        None,
        /// <summary>
        /// Die Archivierung wurde erfolgreich abgeschlossen.
        /// </summary>
        Ok,
        /// <summary>
        /// Es wurde kein Text im Dokument gefunden (keine Volltextindexierung möglich). Eine Bildsuche ist aber denkbar.
        /// </summary>
        NoTextContent
    }
}
