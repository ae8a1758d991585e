namespace Vallalia.Beratung
{
    /// <summary>
    /// Indikator welche Anschrift verwendet werden soll
    /// </summary>
    public enum UsePostfachTypes : byte
    {
        /// <summary>
        /// 0 means nothing is chosen; Ja/Nein cover one address, the Alle variants apply the choice
        /// to all persons.
        /// </summary>
        None = 0,
        /// <summary>
        /// Postfach
        /// </summary>
        Ja = 1,
        /// <summary>
        /// Postfachanschrift für alle Personen oder Kanglei
        /// </summary>
        JaAlle = 2,
        /// <summary>
        /// Normale Anschrift
        /// </summary>
        Nein = 3,
        NeinAlle = 4
    }
}
