using System;
using System.Collections.Generic;
using Vallalia.Net.IO;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The client's drives.
    /// </summary>
    [Serializable]
    public class DriveInfoReplyMessage : VirtualChannelReplyMessage
    {
        public DriveInfoReplyMessage(Int32 requestId, List<RemoteDriveInfo> drives) : base(requestId)
        {
            this.Drives = drives;
        }

        public List<RemoteDriveInfo> Drives { get; private set; }
    }
}
