/*
 * Message carrying one file's bytes together with its bare name, built in memory so it can be
 * compressed and written to the virtual channel like any other message.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Vallalia.DirectCopy.Messages
{
    [Serializable()]
    public class FileTransferMessage : VirtualChannelMessage, IDisposable
    {
        private string filename;
        private byte[] data;


        public FileTransferMessage(byte[] data, string filename)
        {
            this.filename = filename;
            this.data = data;
        }

        public string Filename
        {
            get { return filename; }
        }

        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>
        /// Loads the whole file into memory and keeps only its name, so "C:\temp\a.txt" becomes
        /// Filename "a.txt".
        /// </summary>
        public static FileTransferMessage FromFile(string filename)
        {
            byte[] buffer = File.ReadAllBytes(filename);
            string justFilename = Path.GetFileName(filename);
            return new FileTransferMessage(buffer, justFilename);
        }

        #region IDisposable Members

        /// <summary>
        /// Only drops the reference to the byte array; Data returns null afterwards.
        /// </summary>
        public void Dispose()
        {
            data = null;
        }

        #endregion
    }

}
