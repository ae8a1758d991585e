using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using C1.C1Zip;
using Vallalia.Serialization;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Basisklasse der vom Messaging-System transportierbaren Nachrichten.
    /// </summary>
    [Serializable]
    public abstract class BroadcastMessage
    {
        /// <summary>
        /// Ruft die eindeutige Kennzeichnung der Nachricht ab.
        /// </summary>
        public Guid MessageId { get; private set; }

        /// <summary>
        /// Gibt den Erstellungszeitpunkt der Nachricht auf dem lokalen Client an.
        /// </summary>
        public DateTime CreationTime { get; private set; }

        /// <summary>
        /// Initialisiert eine neue Instanz der Broadcast-Nachricht. Abgeleitete Typen sollten eine entsprechende Initialisierung durchführen.
        /// </summary>
        protected BroadcastMessage()
        {
            MessageId = Guid.NewGuid();
            CreationTime = DateTime.Now;
        }

        /// <summary>
        /// Gibt an, ob die Nachricht für die Übertragung komprimiert werden soll.
        /// </summary>
        [DefaultValue(false)]
        protected virtual bool Compress
        {
            get
            {
                return false;
            }
        }

        protected internal byte[] Serialize()
        {
            var serializer = new BinaryFormatter();
            var serializeSw = Stopwatch.StartNew();
            using (var target = new MemoryStream())
            {
                using (var zipStream = Compress ? new C1ZStreamWriter(target, CompressionLevelEnum.BestSpeed) : null)
                {
                    if (Compress)
                    {
                        // First byte: compressed or not
                        target.WriteByte(1);
                        serializer.Serialize(zipStream, this);
                        zipStream.Close();
                    }
                    else
                    {
                        target.WriteByte(0);
                        serializer.Serialize(target, this);
                    }
                    return target.ToArray();
                }
            }
        }

        protected internal static BroadcastMessage Deserialize(byte[] data)
        {
            try
            {
                object target;
                bool isCompressed;
                using (var msSource = new MemoryStream(data))
                {
                    // First byte: compressed or not
                    isCompressed = msSource.ReadByte() == 1;
                    using (var readZipStream = isCompressed ? new C1ZStreamReader(msSource) : null)
                    {
                        BinaryFormatter formatterR = new BinaryFormatter { Binder = new AllowedTypesBinder() };
                        if (isCompressed)
                        {
                            target = formatterR.Deserialize(readZipStream);
                        }
                        else
                        {
                            target = formatterR.Deserialize(msSource);
                        }
                    }
                }
                return target as BroadcastMessage;
            }
            catch (Exception ex)
            {
                Trace.TraceError("BroadcastMessage.Deserialize: {0}", ex);
                return null;
            }
        }
    }
}
