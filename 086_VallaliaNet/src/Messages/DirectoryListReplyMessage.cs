using System;
using Vallalia.Net.IO;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// One part of the entries of a directory; the part flagged Last ends the answer.
    /// </summary>
    [Serializable]
    public class DirectoryListReplyMessage : MultiPartResponseMessage
    {
        [CLSCompliant(false)]
        public DirectoryListReplyMessage(Int32 requestId, DataFlag partFlag, RemoteFileSystemInfo[] entries) : base(requestId, partFlag)
        {
            this.Entries = entries;
        }

        public RemoteFileSystemInfo[] Entries { get; private set; }
    }
}
