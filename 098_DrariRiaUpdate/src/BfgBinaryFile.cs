using System;
using System.IO;
using Vallalia.IO;

namespace DrariRia.Update
{
    /// <summary>
    /// Reads the master-data update files of banks, tax offices and municipalities (*.hbf); the content is a
    /// serialized StammdatenUpdate that the caller deserializes.
    /// </summary>
    public class BfgBinaryFile : VallaliaBinaryFile
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public BfgBinaryFile(String fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
        }

        // guess: the header of BankenFile, the only writer of an *.hbf file in the tree
        protected override String CustomHeaderData
        {
            get { return "BankenListe"; }
        }

        /// <summary>
        /// The unpacked content of the file, positioned at its start.
        /// </summary>
        public Stream GetContentData()
        {
            return GetContentStream(false);
        }
    }
}
