using System;
using System.IO;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Opens a file on the client; later file requests name it by this request's Id.
    /// </summary>
    [Serializable]
    public class OpenFileRequest : VirtualChannelRequestMessage
    {
        public OpenFileRequest(String path, FileMode mode, FileAccess access, FileShare share, Int32 bufferSize)
        {
            this.Path = path;
            this.Mode = mode;
            this.Access = access;
            this.Share = share;
            this.BufferSize = bufferSize;
        }

        public String Path { get; private set; }

        public FileMode Mode { get; private set; }

        public FileAccess Access { get; private set; }

        public FileShare Share { get; private set; }

        public Int32 BufferSize { get; private set; }
    }
}
