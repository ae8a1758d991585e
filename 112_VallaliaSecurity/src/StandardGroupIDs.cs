namespace Vallalia.Security
{
    #region StandardGroupIDs

    /// <summary>
    /// Enumeration über die Standard-Gruppen des Sicherheitssystems
    /// </summary>
    internal enum StandardGroupIDs
    {
        /// <summary>
        /// Die Gruppe der Kanzleiinhaber
        /// </summary>
        Kanzleiinhaber = 1,
        /// <summary>
        /// Die Gruppe der Teamleiter
        /// </summary>
        Teamleiter = 2,
        /// <summary>
        /// Die Gruppe der Sachbearbeiter
        /// </summary>
        Sachbearbeiter = 3,
    }
    #endregion // StandardGroupIDs
}
