using System.Collections.Generic;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>
    /// Ein Stapel einer Kategorie (Debitoren, Kreditoren oder Belege) mit seinen Dokumenten.
    /// Dokumente mit mehr Seiten als erlaubt werden nicht aufgenommen, sondern als Fehler gemeldet.
    /// </summary>
    internal class StackCategoryItem
    {
        private readonly List<StackDocument> _documents = new List<StackDocument>();
        private readonly List<string> _errors = new List<string>();

        /// <param name="categoryType">Die Kategorie des Stapels.</param>
        /// <param name="maxDocumentSize">Größte erlaubte Seitenzahl eines Dokuments (die maximale Stapelgröße der Anmeldung); 0 oder -1 heißt ohne Grenze.</param>
        public StackCategoryItem(BmCategoryType categoryType, long maxDocumentSize = -1)
        {
            CategoryType = categoryType;
            MaxDocumentSize = maxDocumentSize;
        }

        public BmCategoryType CategoryType { get; }

        public long MaxDocumentSize { get; }

        public IEnumerable<StackDocument> Documents => _documents;

        /// <summary>
        /// Anzahl der Einträge aller Dokumente des Stapels.
        /// </summary>
        public int CountItems
        {
            get
            {
                var count = 0;
                foreach (var document in _documents)
                    count += document.DocumentItems.Count;
                return count;
            }
        }

        /// <summary>
        /// Die Meldungen zu Dokumenten, die nicht aufgenommen wurden.
        /// </summary>
        public IEnumerable<string> Errors => _errors;

        /// <summary>
        /// Nimmt das Dokument auf und gibt ihm die nächste Nummer; ein Dokument mit zu vielen Seiten wird als Fehler gemeldet.
        /// </summary>
        public void AddDocument(StackDocument document)
        {
            if (MaxDocumentSize > 0 && document.PageCount > MaxDocumentSize)
            {
                _errors.Add("Das Dokument \"" + document.DocumentPath + "\" hat mehr als " + MaxDocumentSize + " Seiten.");
                document.Dispose();
                return;
            }
            _documents.Add(document);
            document.Id = _documents.Count;
        }

        internal void RemoveDocument(StackDocument document)
        {
            if (_documents.Remove(document))
                document.Dispose();
        }

        /// <summary>
        /// Nummeriert die Dokumente in ihrer Reihenfolge neu ab 1.
        /// </summary>
        public void ResetIds()
        {
            for (var i = 0; i < _documents.Count; i++)
                _documents[i].Id = i + 1;
        }
    }
}
