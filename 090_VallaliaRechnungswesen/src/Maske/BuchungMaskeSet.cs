namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// The result of <see cref="IBuchungMaskeBaseManagement.WriteField"/>.
    /// Gives information about what has been written.
    /// </summary>
    public enum BuchungMaskeSetResults
    {
        /// <summary>
        /// nothing has been written (currently not in use)
        /// </summary>
        False,
        /// <summary>
        /// the value has been written
        /// </summary>
        True,
        /// <summary>
        /// does not perform any action - neither model (<see cref="IBuchungMaskeBaseManagement.Buchung"/>) nor view (<see cref="IBuchungMaskeBaseManagement.MaskeSettings"/>)
        /// </summary>
        InvalidJumpKey,
    }

    /// <summary>
    /// Describes possible incomplete states on data that has been provided through <see cref="IBuchungMaskeBaseManagement.WriteField"/>
    /// </summary>
    public enum BuchungMaskeSetIncompleteActions
    {
        /// <summary>
        /// Data is complete.
        /// </summary>
        None,
        /// <summary>
        /// The konto could not be found, because a wildcard has been provided.
        /// </summary>
        KontoEditNummerzuordnung,
        /// <summary>
        /// The konto could not found, because it does not exist.
        /// </summary>
        KontoNeu,
        /// <summary>
        /// The date outside of the active wirtschaftsjahr.
        /// </summary>
        DatumAusserhalbWj,
    }
}
