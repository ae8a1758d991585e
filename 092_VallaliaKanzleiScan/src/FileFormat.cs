namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Das vorgegebene Dateiformat eines Scans; <see cref="None"/> lässt die Wahl im Scan-Dialog.
    /// </summary>
    public enum FileFormat
    {
        None = 0,
        PDF = 1
    }
}
