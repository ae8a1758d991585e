/*
 * Defines message and attachment types for the notification layer. NotifyMessageVorgangDeleted
 * carries two integers in the flat layout built by NotifyMessageSerializer, writing and reading
 * them in the same order. The obsolete BroadcastMessage instead serializes its whole object graph
 * with BinaryFormatter and compresses it, and is read back through FromCompressedData rather than
 * Deserialize. PostbuchAttachment and ProzessAttachment hold data whose ToString output summarizes
 * their identifiers, and ProzessAttachment keeps its own properties in members inherited from
 * MandantAttachment.
 */
using System.ComponentModel;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using C1.C1Zip;
using Vallalia.Serialization;

namespace Vallalia.ApplicationServices
{
    #region NotifyMessageVorgangDeleted
    [Serializable]
    public class NotifyMessageVorgangDeleted : NotifyMessage
    {
        private int bereichNr;
        private int vorgangId;

        public NotifyMessageVorgangDeleted() { }

        public NotifyMessageVorgangDeleted(int bereichNr, int vorgangId)
        {
            this.bereichNr = bereichNr;
            this.vorgangId = vorgangId;
        }

        public int VorgangId {
            get { return vorgangId; }
            set { this.vorgangId = value; }
        }

        public int BereichNr
        {
            get { return bereichNr; }
            set { bereichNr = value; }
        }

        internal override NotifyMessageIds MessageId {
            get { return NotifyMessageIds.VorgDeleted; }
        }


        /// <summary>
        /// Reads bereichNr and then vorgangId, matching the order in Serialize; when false is
        /// returned, bereichNr may already hold a value read before the data ran out.
        /// </summary>
        internal override bool Deserialize(byte[] data)
        {
            int offset = 0;

            if (!NotifyMessageSerializer.GetInt(data, ref offset, ref bereichNr)) {
                return false;
            }

            if (!NotifyMessageSerializer.GetInt(data, ref offset, ref vorgangId)) {
                return false;
            }

            return true;
        }

        internal override byte[] Serialize()
        {
            byte[] result = new byte[8];  // 2 Integer = je 4 byte = 8 Byte
            int offset = 0;

            NotifyMessageSerializer.AddBytes(result, ref offset, bereichNr);
            NotifyMessageSerializer.AddBytes(result, ref offset, vorgangId);

            return result;
        }
    }
    #endregion

    #region Postbuch-Attachment
    /// <summary>
    /// In the debugger an entry shows "E" when Eingang is true and "A" otherwise, followed by the
    /// document, Postbuch and attachment IDs and the name.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplayAttribute("{Eingang ? \"E\" : \"A\", nq} Beleg {BelegId} im Pb {PostbuchId}, {Id}: {Name}")]
    public class PostbuchAttachment : AttachmentBase
    {
        private int postbuchId;
        private int belegId;
        private bool eingang;

        public PostbuchAttachment()
        {
        }

        public virtual int PostbuchId
        {
            get => postbuchId;
            set => postbuchId = value;
        }

        public virtual int BelegId {
            get => belegId;
            set => belegId = value;
        }

        public virtual bool Eingang {
            get => eingang;
            set => eingang = value;
        }

        public virtual DateTime GeaendertAm { get; set; }

        public override string ToString()
        {
            string postbuch;

            switch (PostbuchId) {
                case 0:
                    postbuch = "E";
                    break;
                case 1:
                    postbuch = "I";
                    break;
                case 2:
                    postbuch = "V";
                    break;
                default:
                    postbuch = "?";
                    break;
            }

            return string.Format("Postbuchanhang ID {0}, Beleg {1}/{2}, Name: '{3}'", Id, postbuch, BelegId, Name);
        }
    }
    #endregion

    #region ProzessAttachment
    [Serializable]
    public class ProzessAttachment : MandantAttachment
    {
        /// <summary>
        /// The override adds browsing attributes, so the inherited value appears in editors and
        /// property grids; get and set pass straight to the base property.
        /// </summary>
        [EditorBrowsable]
        [Browsable(true)]
        public override int Zeitraumsnummer {
            get {
                return base.Zeitraumsnummer;
            }
            set {
                base.Zeitraumsnummer = value;
            }
        }

        /// <summary>
        /// SchrittId has no field of its own: it is kept in the inherited Kontonummer, cast to
        /// ulong on set and back to int on get.
        /// </summary>
        public int SchrittId {
            get {
                return (int)base.Kontonummer;
            }
            set {
                base.Kontonummer = (ulong)value;
            }
        }

        /// <summary>
        /// ProzessId is likewise kept in the inherited Erfassungsnummer and cast to int when read.
        /// </summary>
        public int ProzessId {
            get {
                return (int)base.Erfassungsnummer;
            }
            set {
                base.Erfassungsnummer = value;
            }
        }

        public override string ToString()
        {
            return string.Format("Prozess-Anhang Id {0}, Mandant {1}, Herkunft: {2}, ZR: {3}, Prozess: {4}, Schritt: {5}, Name: '{6}'", Id, MdNummer, Herkunft, Zeitraumsnummer, ProzessId, SchrittId, Name);
        }
    }
    #endregion

    #region BroadcastMessage (OBSOLETE)
    /// <summary>
    /// Nachrichtenklasse, die via ERP-interner Nachrichtenschicht an alle ERP-Clients auf diesem Computer
    /// verteilt wird.
    /// </summary>    
    [Serializable]
    [Obsolete("Wenn möglich, Vallalia.Messaging.BroadcastMessage in vallalia.Messaging.dll verwenden.", false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BroadcastMessage : NotifyMessage
    {
        internal override NotifyMessageIds MessageId
        {
            get { return NotifyMessageIds.BroadcastMessage; }
        }

        /// <summary>
        /// BinaryFormatter writes the whole object, including fields of derived classes, into a
        /// compressing C1ZStreamWriter over a memory stream. The writer is disposed before ToArray
        /// so that its compressed output has reached the stream.
        /// </summary>
        internal override byte[] Serialize()
        {
            BinaryFormatter formatter = new BinaryFormatter();

            using (MemoryStream ms = new MemoryStream()) {
                using (C1ZStreamWriter bw = new C1ZStreamWriter(ms, CompressionLevelEnum.BestCompression)) {
                    formatter.Serialize(bw, this);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Always false: broadcast messages are not read through the flat byte layout but through
        /// FromCompressedData.
        /// </summary>
        internal override bool Deserialize(byte[] data)
        {
            return false;
        }

        /// <summary>
        /// Deserialisiert eine komprimierte Nachricht aus einem Byte-Array.
        /// </summary>
        internal static BroadcastMessage FromCompressedData(byte[] data)
        {
            try
            {
                // Decompresses the data and deserializes it with an AllowedTypesBinder as the
                // formatter's binder. Any exception is traced and turned into null, and a result
                // that is not a BroadcastMessage also yields null, so callers only need a null
                // check.
                object result = null;

                using (MemoryStream ms = new MemoryStream(data))
                using (C1ZStreamReader br = new C1ZStreamReader(ms))
                {
                    BinaryFormatter formatter = new BinaryFormatter { Binder = new AllowedTypesBinder() };
                    result = formatter.Deserialize(br);
                }

                return result as BroadcastMessage;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Invalid serialized broadcast message:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Gibt an, ob ein Objekt mit BinaryFormatter serialisiert werden kann
        /// </summary>
        public static bool IsSerializable(object value)
        {
            System.Runtime.Serialization.SerializationException error;
            return IsSerializable(value, out error);
        }

        /// <summary>
        /// Gibt an, ob ein Objekt mit BinaryFormatter serialisiert wird, und sammelt eventuelle Fehler im als Out-Parameter übergebenen Fehlerobjekt.
        /// </summary>
        public static bool IsSerializable(object value, out System.Runtime.Serialization.SerializationException error)
        {
            // A null value counts as serializable, and a type without the Serializable flag is
            // rejected at once, without attempting serialization.
            error = null;
            if (null == value)
                return true;

            var type = value.GetType();
            if (!type.IsSerializable)
                return false;

            var formatter = new BinaryFormatter();
            // Serializing into a throwaway stream is the actual test; only SerializationException
            // is caught and returned through error, while other exceptions propagate to the
            // caller.
            try
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    formatter.Serialize(ms, value);
                }
                return true;
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                error = ex;
                return false;
            }
        }
    }
    #endregion
}
