using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks the client for its drives.
    /// </summary>
    [Serializable]
    public class DriveInfoRequest : VirtualChannelRequestMessage
    {
    }
}
