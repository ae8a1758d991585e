/*
 * Defines the base type for everything sent over the virtual channel, along with its wire format.
 * A message is serialized with BinaryFormatter through a C1 zip stream, and the reverse path
 * decompresses and deserializes it. The sender uses ToCompressedData and the receiver uses
 * FromCompressedData, so both sides need the same serializable message types.
 * ExtendedBrowseMessage serves both as a browse request and as its reply, carrying the result in
 * Listing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using C1.C1Zip;
using Vallalia.Serialization;

namespace Vallalia.DirectCopy.Messages
{
    [Serializable()]
    public abstract class VirtualChannelMessage
    {
        protected VirtualChannelMessage()
        {

        }

        /// <summary>
        /// Creates VirtualChannelMessage from a buffer of zip-compressed data
        /// </summary>
        /// <param name="data">Contains Compressed Data</param>
        /// <returns>Created Message or NULL-Reference if this was not possible</returns>
        public static VirtualChannelMessage FromCompressedData(byte[] data)
        {
            try
            {
                object obj = null;
                BinaryFormatter formatter = new BinaryFormatter { Binder = new AllowedTypesBinder(typeof(Exception)) };
                using (MemoryStream sin = new MemoryStream(data))
                {
                    using (C1ZStreamReader rin = new C1ZStreamReader(sin))
                    {
                        obj = formatter.Deserialize(rin);
                    }
                }
                // A deserialized object of any other type also yields null through the as cast.
                return obj as VirtualChannelMessage;
            }
            catch (Exception)
            {
                // Corrupt, truncated or rejected input all end here, so callers see only null and
                // never the cause.
                return null;
            }

        }

        /// <summary>
        /// Creates zip compressed buffer from a message
        /// </summary>
        /// <returns>Array containing compressed data</returns>
        public byte[] ToCompressedData()
        {
            byte[] buffer;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream sout = new MemoryStream())
            {

                using (C1ZStreamWriter wout = new C1ZStreamWriter(sout, CompressionLevelEnum.BestCompression))
                {
                    formatter.Serialize(wout, this);
                }
                // The array is taken after the zip writer's using block ends, so everything the
                // writer emits on closing is included.
                buffer = sout.ToArray();
            }

            return buffer;
        }

    }

    [Serializable()]
    public class ExtendedBrowseMessage : VirtualChannelMessage
    {
        private string path;
        private List<string> filter;
        private BrowseCommand browseCommand;
        private List<string> listing;
        public ExtendedBrowseMessage(BrowseCommand browseCommand, string path, List<string> filter)
        {
            this.path = path;
            this.browseCommand = browseCommand;
            this.filter = filter;
            // Listing starts as an empty list, so a new message has a non-null Listing until the
            // setter replaces it.
            listing = new List<string>();
        }

        public BrowseCommand BrowseCommand
        {
            get { return browseCommand; }
        }


        public string Path
        {
            get { return path; }
        }

        public List<string> Listing
        {
            get { return listing; }
            set { listing = value; }
        }
        public List<string> Filter
        {
            get { return filter; }
            set { filter = value; }
        }
    }
}
