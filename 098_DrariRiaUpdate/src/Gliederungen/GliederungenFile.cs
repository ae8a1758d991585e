namespace DrariRia.Update.Gliederungen {
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    using Vallalia.IO;
    using Vallalia.Serialization;

    /// <summary>
    /// Format, in dem die Gliederungen serialisiert gespeichert werden.
    /// </summary>
    public class GliederungenFile : VallaliaBinaryFile {
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public GliederungenFile(String fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare) : base(fileName, fileMode, fileAccess, fileShare) {
        }

        /// <summary>Gets the custom header data.</summary>
        protected override String CustomHeaderData => "Glied.";

        /// <summary>Gets the compression type.</summary>
        public override CompressionTypes CompressionType => CompressionTypes.Gzip;

        /// <summary>
        /// Serialisiert die übergebenen Daten der Gliederungen in die Datei.
        /// </summary>
        /// <param name="fileDatas">
        /// Daten welche die Gliederungen haben.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(GliederungenFileDatas fileDatas) {
            if(fileDatas == null) {
                throw new ArgumentNullException("fileDatas");
            }

            using(Stream contentStream = this.GetContentStream(true)) {
                var formatter = new BinaryFormatter();
                formatter.Serialize(contentStream, fileDatas);
                contentStream.Flush();
            }
        }

        /// <summary>
        /// Gibt die Daten der Gliederungen zurück.
        /// </summary>
        /// <returns>Die Gliederungen in einem Objekt gekapselt.</returns>
        public GliederungenFileDatas GetContentData() {
            using(Stream contentStream = this.GetContentStream(false)) {
                var formatter = new BinaryFormatter();
                // Die Positionsdaten tragen ihre Ereignis-Abonnements mit.
                formatter.Binder = new AllowedTypesBinder(AllowedTypesBinder.DelegateTypes);
                return (GliederungenFileDatas)formatter.Deserialize(contentStream);
            }
        }
    }
}
