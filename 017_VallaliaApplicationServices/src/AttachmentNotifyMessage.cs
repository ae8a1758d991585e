/*
 * Turns attachment change notices into a flat binary record and back, and rebuilds attachment
 * objects from received records. FromNewAttachment builds a Created message from a
 * VorgangAttachment. Serialize writes a fixed sequence of ints, doubles and the name, then lets
 * the subclass append its own bytes. The static Deserialize picks the subclass from the message
 * id, and the instance Deserialize reads the same sequence before handing the reached offset to
 * that subclass. GetAttachment maps the decoded fields back to a Vorgang, Postbuch or
 * Mandant-level attachment. Serialize and Deserialize must keep the same field order, because
 * values are read back purely by position.
 */
namespace Vallalia.ApplicationServices
{
    using System;

    [Serializable]
    internal abstract class AttachmentNotifyMessage : NotifyMessage
    {
        /// <summary>
        /// FromNewAttachment sets this to Created; Deserialize rejects Undefined and any number
        /// with no named AttachmentState member.
        /// </summary>
        protected AttachmentState State;
        /// <summary>
        /// Deserialize fills these fields directly by ref, which properties would not allow.
        /// </summary>
        private int bereichNr;
        private int attachmentId;
        private AttachmentTypes attachmentType;
        private uint mdNummer;
        private int vorgangId;
        private int postbuchId;
        private int belegId;
        /// <summary>
        /// The Fibu values travel as doubles and are only turned into integer types in
        /// GetAttachment.
        /// </summary>
        protected double FibuErfassungNr;
        /// <summary>
        /// For Mandant attachments this one field selects the class in GetAttachment: it holds
        /// either a Fibu Erfassungsart or a process id.
        /// </summary>
        protected int FibuErfassungArt;
        protected int ZeitraumNummer;
        protected double Kontonummer;
        protected double Gegenkonto;
        protected double Wirtschaftsgut;
        protected double Kostenstelle;
        private string name;

        protected AttachmentNotifyMessage()
        {}

        /// <summary>
        /// Only a VorgangAttachment is accepted: any other type throws NotSupportedException and
        /// null throws ArgumentNullException. MdNummer, PostbuchId, BelegId and the Fibu values are
        /// not set here.
        /// </summary>
        internal static AttachmentCreatedNotifyMessage FromNewAttachment(AttachmentBase attachment)
        {
            if (attachment == null) throw new ArgumentNullException("attachment");

            AttachmentCreatedNotifyMessage notifyMessage = new AttachmentCreatedNotifyMessage();
            VorgangAttachment vorgangAttachment = attachment as VorgangAttachment;

            if (vorgangAttachment != null)
            {
                // The shortcut flag is folded into the type, so GetAttachment can restore
                // IsShortcut from AttachmentType alone.
                notifyMessage.AttachmentType = vorgangAttachment.IsShortcut ? AttachmentTypes.VorgangShortcut : AttachmentTypes.VorgangFile;
                notifyMessage.BereichNr = vorgangAttachment.BereichNr;
                notifyMessage.VorgangId = vorgangAttachment.VorgangId;
            }
            else
            {
                throw new NotSupportedException("Anhänge vom Typ " + attachment.GetType().Name + " werden nicht unterstützt.");
            }

            notifyMessage.AttachmentId = attachment.Id;
            notifyMessage.Name = attachment.Name;
            notifyMessage.State = AttachmentState.Created;

            return notifyMessage;
        }

        public AttachmentTypes AttachmentType
        {
            get { return this.attachmentType; }
            set { this.attachmentType = value; }
        }

        public uint MdNummer
        {
            get {return this.mdNummer;}
            set {this.mdNummer = value;}
        }

        public int AttachmentId
        {
            get {return this.attachmentId;}
            set {this.attachmentId = value;}
        }

        public int BereichNr
        {
            get { return this.bereichNr; }
            set { this.bereichNr = value; }
        }

        public string Name
        {
            get {return this.name;}
            set {this.name = value;}
        }

        public int BelegId
        {
            get { return this.belegId; }
            set { this.belegId = value; }
        }

        public int PostbuchId
        {
            get { return this.postbuchId; }
            set { this.postbuchId = value; }
        }

        public int VorgangId
        {
            get { return this.vorgangId; }
            set { this.vorgangId = value; }
        }

        /// <summary>
        /// Reads the common part in the same order Serialize writes it. The first failed read, or
        /// an enum value that is undefined or Undefined, returns false, and any fields read before
        /// that point keep their new values.
        /// </summary>
        internal override bool Deserialize(byte[] data)
        {
            int offset = 0;
            int iValue = 0;

            if(NotifyMessageSerializer.GetInt(data, ref offset, ref iValue) == false) return false;
            // Enum.IsDefined rejects numbers with no named member, for example 9 for
            // AttachmentState.
            if(Enum.IsDefined(typeof(AttachmentState), iValue) == false) return false;

            this.State = (AttachmentState)iValue;
            if(this.State == AttachmentState.Undefined) return false;

            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.bereichNr) == false) return false;
            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.attachmentId) == false) return false;

            if(NotifyMessageSerializer.GetInt(data, ref offset, ref iValue) == false) return false;
            if(Enum.IsDefined(typeof(AttachmentTypes), iValue) == false) return false;

            this.attachmentType = (AttachmentTypes)iValue;
            if(this.AttachmentType == AttachmentTypes.Undefined) return false;

            if(NotifyMessageSerializer.GetUInt(data, ref offset, ref this.mdNummer) == false) return false;
            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.vorgangId) == false) return false;
            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.postbuchId) == false) return false;
            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.belegId) == false) return false;
            if(NotifyMessageSerializer.GetDouble(data, ref offset, ref this.FibuErfassungNr) == false) return false;
            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.FibuErfassungArt) == false) return false;
            if(NotifyMessageSerializer.GetInt(data, ref offset, ref this.ZeitraumNummer) == false) return false;
            if(NotifyMessageSerializer.GetDouble(data, ref offset, ref this.Kontonummer) == false) return false;
            if(NotifyMessageSerializer.GetDouble(data, ref offset, ref this.Gegenkonto) == false) return false;
            if(NotifyMessageSerializer.GetDouble(data, ref offset, ref this.Wirtschaftsgut) == false) return false;
            if(NotifyMessageSerializer.GetDouble(data, ref offset, ref this.Kostenstelle) == false) return false;
            if(NotifyMessageSerializer.GetVarString(data, ref offset, ref this.name) == false) return false;

            // The subclass reads its trailing data from the offset reached here, and this call
            // happens even when its ExtraSerializedSize is 0.
            return this.Deserialize(data, offset);
        }

        /// <summary>
        /// Writes the common part first and any subclass data after it, matching the read order in
        /// Deserialize.
        /// </summary>
        internal override byte[] Serialize()
        {
            // 4 Bytes für State, 4 für BereichNr, 4 für attachmentId, 4 für attachmentTypeId, 4 für MdNummer, 4 für pgId, 4 für pbId 4 für belegId + x für Serialize und x für Name
            int size = 84;
            // With 4-byte ints and 8-byte doubles, the ten int and five double values written
            // below take 80 of the 84 bytes. The name adds its character count; a null or empty
            // name adds nothing.
            if (string.IsNullOrEmpty(this.name) == false) size += this.name.Length;

            // Room for the subclass's trailing data; when this is 0, the subclass Serialize is not
            // called below.
            int extraSize = this.ExtraSerializedSize;
            byte[] data = new byte[size + extraSize];
            int offset = 0;

            NotifyMessageSerializer.AddBytes(data, ref offset, (int)this.State);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.BereichNr);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.AttachmentId);
            NotifyMessageSerializer.AddBytes(data, ref offset, (int)this.AttachmentType);
            // The unchecked cast keeps the bit pattern, so a uint above int.MaxValue, such as
            // 4294967295, is written as -1.
            NotifyMessageSerializer.AddBytes(data, ref offset, (int)this.MdNummer);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.VorgangId);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.PostbuchId);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.BelegId);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.FibuErfassungNr);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.FibuErfassungArt);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.ZeitraumNummer);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.Kontonummer);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.Gegenkonto);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.Wirtschaftsgut);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.Kostenstelle);
            NotifyMessageSerializer.AddBytes(data, ref offset, this.Name);

            if(extraSize > 0) this.Serialize(data, offset);

            return data;
        }

        /// <summary>
        /// Rebuilds an attachment from the decoded fields. The class comes from AttachmentType and,
        /// for Mandant, from FibuErfassungArt. Returns null for Undefined, for unknown types and
        /// for FibuErfassungArt values that are not listed.
        /// </summary>
        internal AttachmentBase GetAttachment()
        {
            AttachmentBase att;

            switch(this.attachmentType)
            {
                    //Vorgangsverwaltung
                case AttachmentTypes.VorgangFile:
                case AttachmentTypes.VorgangShortcut:
                    VorgangAttachment vorgangAttachment = new VorgangAttachment();
                    att = vorgangAttachment;

                    vorgangAttachment.BereichNr = this.bereichNr;
                    vorgangAttachment.VorgangId = this.vorgangId;
                
                    vorgangAttachment.IsShortcut = (this.attachmentType == AttachmentTypes.VorgangShortcut);
                    break;

                    //Postbuch
                case AttachmentTypes.Postbuch:
                    PostbuchAttachment postbuchAttachment = new PostbuchAttachment();
                    att = postbuchAttachment;

                    // Postbuch attachments carry over only PostbuchId and BelegId besides Id and
                    // Name.
                    postbuchAttachment.PostbuchId = this.PostbuchId;
                    postbuchAttachment.BelegId = this.belegId;

                    break;

                    //Fibu auf Mandantenebene
                case AttachmentTypes.Mandant:
                    MandantAttachment newAttachment;
                    // Erfassungsarten values build a FibuAttachment, the listed process ids build
                    // a plain MandantAttachment, and -10 builds a ProzessAttachment.
                    switch(this.FibuErfassungArt)
                    {
                        case (int)FibuAttachment.Erfassungsarten.Normal:
                        case (int)FibuAttachment.Erfassungsarten.Umbuchung:
                        case (int)FibuAttachment.Erfassungsarten.JVZ_EB:                            
                            FibuAttachment fibu = new FibuAttachment();
                            newAttachment = fibu;
                            fibu.Erfassungsart = (FibuAttachment.Erfassungsarten)this.FibuErfassungArt;
                            break;

                        case (int)Prozesse.ProzessBase.ProzessId.Ank_Anlagenkartei: //-11
                        case (int)Prozesse.ProzessBase.ProzessId.AR_Anlagerechner: // -5
                        case (int)Prozesse.ProzessBase.ProzessId.BEN_BenAuswertungen: //-8
                        case (int)Prozesse.ProzessBase.ProzessId.BEN_BenRegister: //-7
                        case (int)Prozesse.ProzessBase.ProzessId.Deb_Debitoren_alle: // -4
                        case (int)Prozesse.ProzessBase.ProzessId.Deb_Debitoren_t: // -3
                        case (int)Prozesse.ProzessBase.ProzessId.FiB_Fibubelege: // -9
                        case (int)Prozesse.ProzessBase.ProzessId.Gkto_Gegenkonto: // -1
                        case (int)Prozesse.ProzessBase.ProzessId.Kkto_Kontenplan: // -2
                        case (int)Prozesse.ProzessBase.ProzessId.PostBuch: // -6  
                            newAttachment = new MandantAttachment();
                            break;

                        case -10:
                            newAttachment = new ProzessAttachment();
                            break;

                        // Undefiniert and every unlisted value return null at once, without
                        // setting Id or Name.
                        case (int)Prozesse.ProzessBase.ProzessId.Undefiniert:
                        default:
                            return null;
                    }

                    att = newAttachment;
                    // A FibuAttachment stores Erfassungsart in ProgId, so this assignment repeats
                    // the value set above rather than changing it.
                    newAttachment.ProgId = this.FibuErfassungArt;
                    newAttachment.Zeitraumsnummer = this.ZeitraumNummer;
                    newAttachment.MdNummer = this.mdNummer;
                    // Casting the doubles drops any fraction; for example, 1200.9 becomes 1200.
                    newAttachment.Kontonummer = (ulong)this.Kontonummer;
                    newAttachment.Gegenkonto = (ulong)this.Gegenkonto;
                    newAttachment.Wirtschaftsgut = (ulong)this.Wirtschaftsgut;
                    newAttachment.Erfassungsnummer = (long)this.FibuErfassungNr;

                    break;

                default:
                    return null;
            }

            // Id and Name are common to every class built above.
            att.Id = this.attachmentId;
            att.Name = this.name;
            return att;
        }

        /// <summary>
        /// Maps a message id to its subclass and parses the data into it. Unknown ids and data that
        /// fails to parse both give null.
        /// </summary>
        internal static AttachmentNotifyMessage Deserialize(NotifyMessageIds notifyMessageIds, byte[] data)
        {
            AttachmentNotifyMessage message;

            switch(notifyMessageIds)
            {
                case NotifyMessageIds.AttachmentLockChanged:
                    message = new AttachmentLockChangedNotifyMessage();
                    break;

                case NotifyMessageIds.AttachmentCreated:
                    message = new AttachmentCreatedNotifyMessage();
                    break;

                case NotifyMessageIds.AttachmentDeleted:
                    message = new AttachmentDeletedNotifyMessage();
                    break;

                default:
                    return null;
            }

            return message.Deserialize(data) ? message : null;
        }

        /// <summary>
        /// Each subclass reports how many bytes it appends, then writes and reads them at the
        /// offset where the common part ends.
        /// </summary>
        internal abstract int ExtraSerializedSize { get; }
        internal abstract bool Deserialize(byte[] data, int offset);
        internal abstract bool Serialize(byte[] data, int offset);

        /// <summary>
        /// Written as ints; Undefined (0) is rejected on read.
        /// </summary>
        public enum AttachmentTypes
        {
            Undefined=0,
            VorgangFile=1,
            Postbuch=2,
            Mandant=3,
            VorgangShortcut=4
        }

        /// <summary>
        /// Undefined (0) is rejected on read.
        /// </summary>
        protected enum AttachmentState
        {
            Undefined=0,
            Opening=1,
            Closed=2,
            Deleted=3,
            Created=4
        }
    }
}
