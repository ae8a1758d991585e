namespace DrariRia.Update.HeaderFooter {
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    using Vallalia.IO;
    using Vallalia.Serialization;

    /// <summary>
    /// Format, in dem die Kopf-/Fußzeilen serialisiert gespeichert werden. 
    /// </summary>
    public class HeaderFooterFile : VallaliaBinaryFile {
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public HeaderFooterFile(String fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare) : base(fileName, fileMode, fileAccess, fileShare) {
        }

        /// <summary>Gets the custom header data.</summary>
        protected override String CustomHeaderData => "HfBase";

        /// <summary>Gets the compression type.</summary>
        public override CompressionTypes CompressionType => CompressionTypes.Gzip;

        /// <summary>
        /// Serialisiert die übergebenen Daten der Kopf-/Fußzeilen in die Datei.
        /// </summary>
        /// <param name="fileDatas">
        /// Daten welche die Kopf-/Fußzeilen haben.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(HeaderFooterFileDatas fileDatas) {
            if(fileDatas == null) {
                throw new ArgumentNullException(nameof(fileDatas));
            }

            using(Stream contentStream = this.GetContentStream(true)) {
                var formatter = new BinaryFormatter();
                formatter.Serialize(contentStream, fileDatas);
                contentStream.Flush();
            }
        }

        /// <summary>
        /// Gibt die Daten der Kopf-/Fußzeilen zurück.
        /// </summary>
        /// <returns>Die Kopf-/Fußzeilen in einem Objekt gekapselt.</returns>
        public HeaderFooterFileDatas GetContentData() {
            using(Stream contentStream = this.GetContentStream(false)) {
                var formatter = new BinaryFormatter();
                formatter.Binder = new AllowedTypesBinder();
                return (HeaderFooterFileDatas)formatter.Deserialize(contentStream);
            }
        }
    }
}
