using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks the client for its <see cref="ClientInfo"/>; sent when the session opens a channel.
    /// </summary>
    [Serializable]
    public class ClientInfoRequestMessage : VirtualChannelRequestMessage
    {
    }
}
