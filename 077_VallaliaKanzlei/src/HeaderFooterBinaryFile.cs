/*
 * Saves and loads a HeaderFooter object in a binary file by running BinaryFormatter over the
 * content stream from the base file class. Writing serializes a clone, and reading deserializes
 * with a custom binder. The constructor is private, so each file instance lives only inside one
 * static call and is disposed there.
 */
namespace Vallalia.Kanzlei
{
    using DrariRia;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using Vallalia.Serialization;

    public sealed class HeaderFooterBinaryFile : Vallalia.IO.VallaliaBinaryFile
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private HeaderFooterBinaryFile(string fileName, System.IO.FileMode fileMode, System.IO.FileAccess fileAccess, System.IO.FileShare fileShare) : base(fileName, fileMode, fileAccess, fileShare)
        {
        }
        protected override string CustomHeaderData { get { return "HfBinFile"; } }
        public override CompressionTypes CompressionType { get { return CompressionTypes.Compress; } }


        public static void WriteFile(string fileName, HeaderFooter fileData)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new System.ArgumentException("Keine Datei angegeben.");
            if (fileData == null)
                throw new System.ArgumentNullException("fileData");
            // The serialized object is a copy made by Clone(true), not the caller's instance.
            fileData = (HeaderFooter)fileData.Clone(true);
            // OpenOrCreate creates a missing file, and the Read and Delete sharing flags let other
            // handles read or delete it while it is being written.
            using (HeaderFooterBinaryFile file = new HeaderFooterBinaryFile(fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read | System.IO.FileShare.Delete))
                file.Save(fileData);
        }
        private void Save(HeaderFooter fileData)
        {
            // The true argument is used for writing and false for reading.
            using (System.IO.Stream str = this.GetContentStream(true))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(str, fileData);
                str.Flush();
            }
        }


        public static HeaderFooter ReadFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new System.ArgumentException("Keine Datei angegeben.");
            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException("Datei existiert nicht.", fileName);
            using (HeaderFooterBinaryFile file = new HeaderFooterBinaryFile(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read | System.IO.FileShare.Delete))
                return file.GetContentData() as HeaderFooter;
        }
        private object GetContentData()
        {
            using (System.IO.Stream str = this.GetContentStream(false))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder is set before Deserialize, so it takes part in every type lookup for
                // the stream.
                formatter.Binder = new AllowedTypesBinder();
                return formatter.Deserialize(str);
            }
        }
    }
}
