namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// The interface a scan source is driven through; ScanController picks the scan path by it.
    /// </summary>
    public enum ScanInterfaceType
    {
        WIA,
        Twain,
        Remote
    }
}
