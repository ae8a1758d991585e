namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Das vorgegebene Farbformat eines Scans (zentrale Scan-Einstellung oder Aufrufer); <see cref="None"/> lässt die
    /// Wahl im Scan-Dialog.
    /// </summary>
    public enum ColorFormat
    {
        None = 0,
        SchwarzWeiss = 1,
        Farbig = 2
    }
}
