using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Vallalia.Serialization;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// A message over a virtual channel, sent as its binary serialization.
    /// </summary>
    [Serializable]
    public abstract class VirtualChannelMessage
    {
        private static Int32 lastId;

        private readonly Int32 id;

        protected VirtualChannelMessage()
        {
            this.id = Interlocked.Increment(ref lastId);
        }

        /// <summary>
        /// Numbers the messages of this process; a reply names its request by it.
        /// </summary>
        public Int32 Id
        {
            get { return this.id; }
        }

        public Byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, this);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads one message of type T from the whole stream; false when the data is no such message.
        /// </summary>
        public static Boolean TryDeserialize<T>(Stream stream, out T message) where T : VirtualChannelMessage
        {
            message = null;
            try
            {
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }

                message = new BinaryFormatter { Binder = new AllowedTypesBinder(typeof(Exception)) }.Deserialize(stream) as T;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Nachricht konnte nicht gelesen werden: {0}", ex.Message);
            }

            return message != null;
        }
    }
}
