using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks the client for its scanners.
    /// </summary>
    [Serializable]
    public class DsGetSourceRequest : VirtualChannelRequestMessage
    {
    }
}
