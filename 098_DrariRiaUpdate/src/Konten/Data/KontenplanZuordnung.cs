using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DrariRia.Update.Konten.Data
{
    /// <summary>Gibt die Kontenplanzuordnung eines jeweiligen Kontos an.</summary>
    [Serializable]
    internal class KontenplanZuordnung : ISerializable
    {
        /// <summary>
        /// Every label is read with GetString without a presence check, so each of the four names
        /// must exist in every stored record.
        /// </summary>
        private readonly string bezeichnungFibu;
        private readonly string bezeichnungJAB;
        private readonly string bezeichnungFremd;
        private readonly string bezeichnungFremdJAB;

        /// <summary>
        /// Values are stored unchanged; null labels are allowed and serialize as null.
        /// </summary>
        internal KontenplanZuordnung(string bezeichnungFibu, string bezeichnungJAB, string bezeichnungFremd, string bezeichnungFremdJAB)
        {
            this.bezeichnungFibu = bezeichnungFibu;
            this.bezeichnungJAB = bezeichnungJAB;
            this.bezeichnungFremd = bezeichnungFremd;
            this.bezeichnungFremdJAB = bezeichnungFremdJAB;
        }

        /// <summary>Erstellt eine neue Instanz von <see cref="KontenplanZuordnung"/> aus einem <see cref="SerializationInfo"/>.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal KontenplanZuordnung(SerializationInfo info, StreamingContext context)
        {
            // Entry names must match GetObjectData exactly; renaming one makes older files fail to
            // load.
            this.bezeichnungFibu = info.GetString("bezfibu");
            this.bezeichnungJAB = info.GetString("bezjab");
            this.bezeichnungFremd = info.GetString("bezfremd");
            this.bezeichnungFremdJAB = info.GetString("bezfremdjab");
        }

        /// <summary>Serialisiert das <see cref="KontenplanZuordnung"/> in die übergebene <see cref="SerializationInfo"/>.</summary>
        /// <param name="info">Ziel-<see cref="SerializationInfo"/>.</param>
        /// <param name="context">Kontext, in den serialisiert wird.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These four names form the stored format shared with the deserializing constructor.
            info.AddValue("bezfibu", this.bezeichnungFibu);
            info.AddValue("bezjab", this.bezeichnungJAB);
            info.AddValue("bezfremd", this.bezeichnungFremd);
            info.AddValue("bezfremdjab", this.bezeichnungFremdJAB);
        }

        /// <summary>Gibt die FIBU-Bezeichnung an.</summary>
        public string BezeichnungFibu
        {
            get { return this.bezeichnungFibu; }
        }

        /// <summary>Gibt die JAB-Bezeichnung an.</summary>
        public string BezeichnungJAB
        {
            get { return this.bezeichnungJAB; }
        }

        /// <summary>Gibt die Fremdbezeichnung an.</summary>
        public string BezeichnungFremd
        {
            get { return this.bezeichnungFremd; }
        }

        /// <summary>Gibt die Fremd-JAB-Bezeichnung an.</summary>
        public string BezeichnungFremdJAB
        {
            get { return this.bezeichnungFremdJAB; }
        }
    }
}
