namespace Vallalia.Net
{
    /// <summary>
    /// Events the remote-desktop client reports to a channel plug-in (CHANNEL_EVENT_*).
    /// </summary>
    public enum ChannelEvent
    {
        CHANNEL_EVENT_INITIALIZED = 0,
        CHANNEL_EVENT_CONNECTED = 1,
        CHANNEL_EVENT_V1_CONNECTED = 2,
        CHANNEL_EVENT_DISCONNECTED = 3,
        CHANNEL_EVENT_TERMINATED = 4,
        CHANNEL_EVENT_DATA_RECEIVED = 10,
        CHANNEL_EVENT_WRITE_COMPLETE = 11,
        CHANNEL_EVENT_WRITE_CANCELLED = 12
    }
}
