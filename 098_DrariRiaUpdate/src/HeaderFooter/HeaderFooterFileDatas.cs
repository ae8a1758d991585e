namespace DrariRia.Update.HeaderFooter {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using DrariRia;

    /// <summary>
    /// Kapselt die Kopf-/Fußzeilen, welche später in eine Datei serialisiert werden.
    /// </summary>
    /// <seealso cref="System.Runtime.Serialization.ISerializable" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class HeaderFooterFileDatas : ISerializable {

        private readonly List<HeaderFooter> headerFooters;
        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderFooterFileDatas"/> class.
        /// </summary>
        internal HeaderFooterFileDatas() {
            this.headerFooters = new List<HeaderFooter>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderFooterFileDatas"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal HeaderFooterFileDatas(SerializationInfo info, StreamingContext context) : this() {
            Int32 hfCount = info.GetInt32("hfCount");
            for(Int32 i = 0; i < hfCount; i++) {
                var hf = (HeaderFooter)info.GetValue($"hf{i}", typeof(HeaderFooter));
                this.headerFooters.Add(hf);
            }
        }

        /// <summary>Füllt ein <see cref="T:System.Runtime.Serialization.SerializationInfo" /> mit den Daten, die benötigt werden, um das Zielobjekt zu serialisieren.</summary>
        /// <param name="info">Die zu füllende <see cref="T:System.Runtime.Serialization.SerializationInfo" />.</param>
        /// <param name="context">Das Ziel der Serialisierung (siehe <see cref="T:System.Runtime.Serialization.StreamingContext" />).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("hfCount", this.headerFooters.Count);
            Int32 count = 0;
            foreach(HeaderFooter hf in this.headerFooters) {
                info.AddValue($"hf{count}", hf, typeof(HeaderFooter));
                count++;
            }
        }

        public List<HeaderFooter> HeaderFooters => this.headerFooters;
    }
}
