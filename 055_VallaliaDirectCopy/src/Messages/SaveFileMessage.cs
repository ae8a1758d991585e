/*
 * Upload request that holds the target file name on the other side and the complete file bytes,
 * which PutRemoteFiles reads from the local file; the expected reply is an Ok command.
 */
using System;

namespace Vallalia.DirectCopy.Messages {
    [Serializable()]
    public class SaveFileMessage : VirtualChannelMessage {
        private String filename;
        private byte[] binary;

        public SaveFileMessage(String filename, byte[] binary) {
            this.filename = filename;
            this.binary = binary;
        }

        public String Filename {
            get { return this.filename; }
        }

        public byte[] Binary {
            get { return this.binary; }
            set { this.binary = value; }
        }
    }
}
