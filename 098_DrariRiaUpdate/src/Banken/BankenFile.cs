/*
 * Keeps one binary-serialized StammdatenUpdate in an in-memory buffer that the base binary file
 * writes and reads under the header tag BankenListe. To write, call SetContentData and then Save.
 * GetContentData fills the buffer, deserializes it through a type binder and returns only its
 * Banken dictionary. Dispose releases the buffer. BankFileDatas separately holds entries keyed by
 * string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.BankFinaGem.Loader;
using Vallalia.IO;
using Vallalia.Serialization;

namespace DrariRia.Update.Banken
{
    public class BankenFile : VallaliaBinaryFile
    {
        private MemoryStream contentStream;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public BankenFile(String fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
            contentStream = new MemoryStream();
        }

        protected override String CustomHeaderData
        {
            get { return "BankenListe"; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetContentData(StammdatenUpdate fileDatas)
        {
            if (fileDatas == null)
                throw new ArgumentNullException("fileDatas");

            // Truncating first keeps a shorter payload clean: if the buffer held 500 bytes and the
            // new graph serializes to 300, skipping this would leave 200 stale bytes after it.
            contentStream.SetLength(0);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(contentStream, fileDatas);
        }

        public void Save()
        {
            // Serialize leaves the position at the end, so rewinding lets the base save read the
            // whole buffer.
            contentStream.Position = 0L;
            base.Save(contentStream);
        }

        [System.CLSCompliant(false)]
        public Dictionary<BankKey, BankDaten> GetContentData()
        {
            contentStream.Position = 0L;
            LoadContentData(contentStream);

            // Rewound again so deserialization starts at the first byte, whatever position
            // LoadContentData left.
            contentStream.Position = 0L;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new AllowedTypesBinder();
            StammdatenUpdate fileDatas = (StammdatenUpdate)binaryFormatter.Deserialize(contentStream);
            return fileDatas.Banken;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
                if (contentStream != null)
                {
                    contentStream.Dispose();
                    contentStream = null;
                }
			}
			base.Dispose(disposing);
		}
    }

    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class BankFileDatas
    {
        private readonly Dictionary<String, BankFileData> banken;

        internal BankFileDatas()
        {
            // Keys match ignoring case, so "abc" and "ABC" are one entry.
            banken = new Dictionary<string, BankFileData>(StringComparer.OrdinalIgnoreCase);
        }
        
        public Dictionary<String, BankFileData> Banken
        {
            get { return banken; }
        }
    }
}
