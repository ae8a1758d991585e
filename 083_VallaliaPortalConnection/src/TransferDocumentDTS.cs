/*
 * Extends a transfer document with a DtsCategoryEnum category and a file type string, both set at
 * construction and read-only afterwards.
 */
namespace Vallalia.Portal.Connection
{
    public class TransferDocumentDTS : TransferDocumentBase
    {
        private DtsCategoryEnum category;
        private string filetyp;

        /// <summary>
        /// FileTyp is stored as given, with no check against the file's extension.
        /// </summary>
        public TransferDocumentDTS(string Filename, DtsCategoryEnum Category, string FileTyp) : base(Filename)
        {
            category = Category;
            filetyp = FileTyp;
        }

        public DtsCategoryEnum Category
        {
            get
            {
                return category;
            }
        }

        public string FileTyp
        {
            get
            {
                return filetyp;
            }
        }
    }

    


}
