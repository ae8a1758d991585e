namespace Vallalia.Net
{
    /// <summary>
    /// What WTSVirtualChannelQuery returns.
    /// </summary>
    public enum WTS_VIRTUAL_CLASS
    {
        VirtualClientData = 0,
        VirtualFileHandle = 1
    }
}
