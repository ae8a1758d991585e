namespace DrariRia.Update.Gliederungen {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Vallalia.Rechnungswesen;

    /// <summary>
    /// Kapselt die Gliederungen, welche später in eine Datei serialisiert werden.
    /// </summary>
    /// <seealso cref="System.Runtime.Serialization.ISerializable"/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class GliederungenFileDatas : ISerializable {
        private readonly List<Gliederung> gliederungen;
        private readonly Dictionary<Gliederung, KeyValuePair<Int32, Int32>> gliederungenMitLizenz;

        /// <summary>
        /// Initializes a new instance of the <see cref="GliederungenFileDatas"/> class.
        /// </summary>
        internal GliederungenFileDatas() {
            this.gliederungen = new List<Gliederung>();
            this.gliederungenMitLizenz = new Dictionary<Gliederung, KeyValuePair<Int32, Int32>>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GliederungenFileDatas"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal GliederungenFileDatas(SerializationInfo info, StreamingContext context) : this() {
            Int32 glCount = info.GetInt32("glCount");
            for(Int32 i = 0; i < glCount; i++) {
                Gliederung gl = (Gliederung)info.GetValue($"gl{i}", typeof(Gliederung));
                this.gliederungen.Add(gl);
            }

            if(GetSerializationMembers(info).Contains("glLizCount")) {
                Int32 glLizCount = info.GetInt32("glLizCount");
                for(Int32 i = 0; i < glLizCount; i++) {
                    Gliederung gl = (Gliederung)info.GetValue($"glLiz{i}", typeof(Gliederung));
                    KeyValuePair<Int32, Int32> glLizNr = (KeyValuePair<Int32, Int32>)info.GetValue($"glLizNr{i}", typeof(KeyValuePair<Int32, Int32>));
                    this.gliederungenMitLizenz.Add(gl, glLizNr);
                }
            }
        }

        /// <summary>Füllt ein <see cref="T:System.Runtime.Serialization.SerializationInfo" /> mit den Daten, die benötigt werden, um das Zielobjekt zu serialisieren.</summary>
        /// <param name="info">Die zu füllende <see cref="T:System.Runtime.Serialization.SerializationInfo" />.</param>
        /// <param name="context">Das Ziel der Serialisierung (siehe <see cref="T:System.Runtime.Serialization.StreamingContext" />).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("glCount", this.gliederungen.Count);
            Int32 count = 0;
            foreach(Gliederung gl in this.gliederungen) {
                info.AddValue($"gl{count}", gl, typeof(Gliederung));
                count++;
            }

            info.AddValue("glLizCount", this.gliederungenMitLizenz.Count);
            count = 0;
            foreach(Gliederung gl in this.gliederungenMitLizenz.Keys) {
                info.AddValue($"glLiz{count}", gl, typeof(Gliederung));
                info.AddValue($"glLizNr{count}", this.gliederungenMitLizenz[gl], typeof(KeyValuePair<Int32, Int32>));
                count++;
            }
        }

        /// <summary>
        /// Gibt die Bezeichner aller in den Serialisierungsinformationen enthaltenen Datenfelder zurück.
        /// </summary>
        /// <param name="info">Serialisierungsinformationen.</param>
        /// <returns>Bezeichner der enthaltenen Datenfelder.</returns>
        /// <exception cref="ArgumentNullException">
        /// Wenn das angegebene <paramref name="info"/> <see langword="null"/> ist (<c>Nothing</c> in Visual Basic).
        /// </exception>
        private static List<String> GetSerializationMembers(SerializationInfo info) {
            if(info == null) {
                throw new ArgumentNullException(nameof(info));
            }

            List<String> members = new List<String>();

            var dataEnum = info.GetEnumerator();
            while(dataEnum.MoveNext()) {
                var data = dataEnum.Current;
                members.Add(data.Name);
            }

            return members;
        }

        /// <summary>Gets the gliederungen.</summary>
        public List<Gliederung> Gliederungen => this.gliederungen;

        /// <summary>Gets the gliederungen mit lizenz.</summary>
        public Dictionary<Gliederung, KeyValuePair<Int32, Int32>> GliederungenMitLizenz => this.gliederungenMitLizenz;
    }
}
