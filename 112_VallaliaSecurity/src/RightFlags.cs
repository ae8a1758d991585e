namespace Vallalia.Security
{
    #region RightFlags
    /// <summary>
    /// Enumeration, die den Zugriff eines Benutzers auf eine Berechtigung anzeigt
    /// </summary>
    public enum RightFlags
    {
        /// <summary>
        /// Wert, der einen verbotenen Zugriff anzeigt
        /// </summary>
        Denied = -1,
        /// <summary>
        /// Wert, der anzeigt, daß für einen Benutzer noch keine
        /// Entscheidung über die Berechtigung gefällt wurde
        /// </summary>
        None = 0,
        /// <summary>
        /// Wert, der einen gültigen Zugriff anzeigt
        /// </summary>
        Allowed = 1,
    }
    #endregion // RightFlags
}
