/*
 * A list of transfer documents with lazy, filtered views: by concrete document subtype, by that
 * subtype's type or category value, or by having upload errors.
 */
using System.Collections.Generic;

namespace Vallalia.Portal.Connection
{
    public class TransferDocuments : List<TransferDocumentBase>
    {
        /// <summary>
        /// Each getter uses yield return, so the filter runs only when the result is enumerated,
        /// against the list's contents at that moment; changing the list during that enumeration
        /// makes the List enumerator throw.
        /// </summary>
        public IEnumerable<TransferDocumentBM> GetByFibuBelegTyp(FibuBelegTypEnum belegTyp)
        {
            foreach (var doc in this)
            {
                if (doc is TransferDocumentBM bmDoc && bmDoc.Typ == belegTyp)
                    yield return bmDoc;
            }
        }

        public IEnumerable<TransferDocumentBM> GetByFibuBeleg()
        {
            foreach (var doc in this)
            {
                if (doc is TransferDocumentBM bmDoc)
                    yield return bmDoc;
            }
        }

        public IEnumerable<TransferDocumentDTS> GetDtsDocumente()
        {
            foreach (var doc in this)
            {
                if (doc is TransferDocumentDTS bmDoc)
                    yield return bmDoc;
            }
        }

        public IEnumerable<TransferDocumentBase> GetDocumentsWithUploadErrors()
        {
            foreach (var doc in this)
            {
                // A null Error makes the comparison false, so documents with a null or empty Error
                // collection are both skipped.
                if (doc.Error?.Count > 0)
                    yield return doc;
            }
        }

        public IEnumerable<TransferDocumentDTS> GetDtsDocumente(DtsCategoryEnum category)
        {
            foreach (var doc in this)
            {
                if (doc is TransferDocumentDTS bmDoc && bmDoc.Category == category)
                    yield return bmDoc;
            }
        }
    }
}
