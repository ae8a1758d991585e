using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Saves the given content as a file on the client.
    /// </summary>
    [Serializable]
    public class TransferSaveFileRequest : VirtualChannelRequestMessage
    {
        public TransferSaveFileRequest(String filePath, Byte[] binary)
        {
            this.FilePath = filePath;
            this.Binary = binary;
        }

        public String FilePath { get; private set; }

        public Byte[] Binary { get; private set; }
    }
}
