namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Hält die Versionsnummer des Indizierungsdienstes.
    /// </summary>
    static class AppInfo
    {
        /// <summary>
        /// Komponentenversion des Indizierungsdienstes.
        /// </summary>
        internal const string ServiceLibVersionString = "1.0.23.0";
    }
}
