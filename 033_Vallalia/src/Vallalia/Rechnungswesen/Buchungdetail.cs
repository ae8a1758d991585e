/*
 * Holds read-only metadata of a booking: ids, numbers, who created or changed it and when, plus
 * three display flags for hiding timestamps and the editor. Its ISerializable implementation
 * writes short keys. It always writes the ids, numbers and creation data, and writes the optional
 * strings and change date only when they are set. The deserializing constructor reads the
 * always-present keys directly, and reads each optional key only after finding its name among the
 * stored entries, so a stream without them still loads with those properties at their defaults.
 * The Hide flags are not serialized, so they come back false.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Text;
    using Vallalia.Interfaces;
    using Vallalia.ComponentModel;

    [Serializable()]
    public class Buchungdetail : ISerializable
    {
        #region Member

        public Buchungdetail()
        {
        }

        public long BuchungId { get; internal set; }

        public long HauptBuchungId { get; internal set; }

        public long MandantId { get; internal set; }

        /// <remarks>Setzt die Firma, von der aus eine Steuerberater-Buchung erstellt wurde</remarks>
        public string ErstelltVonFirma { get; internal set; }


        public long Nummer { get; internal set; }

        public long HauptNummer { get; internal set; }


        [TypeConverter(typeof(DateConverter))]
        public DateTime ErstelltAm { get; internal set; }

        public string ErstelltVon { get; internal set; }


        [TypeConverter(typeof(DateConverter))]
        public DateTime GeaendertAm { get; internal set; }

        public string GeaendertVon { get; internal set; }


        public string ErstelltDurch { get; internal set; }


        public string VbErstellung { get; internal set; }

        public bool HideErstelltAm { get; set; }

        public bool HideGeaendertAm { get; set; }

        public bool HideGeaenderVon { get; set; }

        /// <summary>
        /// Sets all three hide flags at once; the individual setters are the only way to clear them
        /// again.
        /// </summary>
        public void SetHideTHH()
        {
            this.HideErstelltAm = true;
            this.HideGeaendertAm = true;
            this.HideGeaenderVon = true;
            return;
        }

        #endregion

        #region Serilisierung
        protected Buchungdetail(SerializationInfo info, StreamingContext context)
            : this()
        {
            // These five keys are read without a presence check, so SerializationInfo throws when
            // one of them is missing.
            this.BuchungId = info.GetInt64("bid");
            this.MandantId = info.GetInt64("mid");
            this.Nummer = info.GetInt64("nr");
            this.ErstelltAm = info.GetDateTime("ea");
            this.ErstelltVon = info.GetString("ev");

            // GetSerializationMembers rebuilds the name list on each call, once for every optional
            // key.
            if (GetSerializationMembers(info).Contains("evf"))
            {
                this.ErstelltVonFirma = info.GetString("evf");
            }

            if (GetSerializationMembers(info).Contains("ga"))
            {
                this.GeaendertAm = info.GetDateTime("ga");
            }
            if (GetSerializationMembers(info).Contains("gv"))
            {
                this.GeaendertVon = info.GetString("gv");
            }
            if (GetSerializationMembers(info).Contains("ed"))
            {
                this.ErstelltDurch = info.GetString("ed");
            }
            // hbbid and hbnr are always written by GetObjectData but read only when present, so
            // streams without them load with HauptBuchungId and HauptNummer at 0.
            if (GetSerializationMembers(info).Contains("hbbid"))
            {
                this.HauptBuchungId = info.GetInt64("hbbid");
            }
            if (GetSerializationMembers(info).Contains("hbnr"))
            {
                this.HauptNummer = info.GetInt64("hbnr");
            }
            if (GetSerializationMembers(info).Contains("vb"))
            {
                this.VbErstellung = info.GetString("vb");
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("bid", this.BuchungId);
            info.AddValue("hbbid", this.HauptBuchungId);
            info.AddValue("mid", this.MandantId);
            info.AddValue("nr", this.Nummer);
            info.AddValue("hbnr", this.HauptNummer);
            info.AddValue("ea", this.ErstelltAm);
            info.AddValue("ev", this.ErstelltVon);
            // Null or empty strings are skipped, so after a round trip they come back as null.
            if (!String.IsNullOrEmpty(this.ErstelltVonFirma))
            {
                info.AddValue("evf", this.ErstelltVonFirma);
            }
            // DateTime.MinValue marks an unset change date and is not written; reading then leaves
            // GeaendertAm at MinValue.
            if (this.GeaendertAm != DateTime.MinValue)
            {
                info.AddValue("ga", this.GeaendertAm);
            }
            if (!String.IsNullOrEmpty(this.GeaendertVon))
            {
                info.AddValue("gv", this.GeaendertVon);
            }
            if (!String.IsNullOrEmpty(this.ErstelltDurch))
            {
                info.AddValue("ed", this.ErstelltDurch);
            }
            if (!String.IsNullOrEmpty(this.VbErstellung))
            {
                info.AddValue("vb", this.VbErstellung);
            }
        }

        /// <summary>
        /// Collects the names of all stored entries so the constructor can test which optional keys
        /// are present.
        /// </summary>
        private static List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            List<string> results = new List<string>();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                results.Add(entry.Name);
            }
            return results;
        }
        #endregion
    }
}
