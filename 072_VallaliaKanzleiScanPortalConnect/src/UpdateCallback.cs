namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Receives the download address when the portal answers a sign-in with an update notice.
    /// </summary>
    public delegate void UpdateCallback(string url);
}
