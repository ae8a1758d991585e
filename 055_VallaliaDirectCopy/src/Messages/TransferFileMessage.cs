/*
 * Serves as both download request and reply: the request holds only a path with Binary left null,
 * and the reply carries the bytes that GetRemoteFiles writes to a temp file.
 */
using System;

namespace Vallalia.DirectCopy.Messages {
    [Serializable()]
    public class TransferFileMessage : VirtualChannelMessage {
        private String filename;
        private byte[] binary;

        public TransferFileMessage(String filename) {
            this.filename = filename;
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
