using System.Collections.Generic;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Die Seiten eines Belegs: die im Stapel-Control gewählten Bilder in ihrer Reihenfolge.
    /// Written for this build from its callers (DocumentAllocWindow, Extern/DocumentForm).
    /// </summary>
    internal sealed class StapelScanSelection
    {
        private readonly List<StapelScanImage> _documents;

        public StapelScanSelection(IEnumerable<StapelScanImage> documents)
        {
            _documents = new List<StapelScanImage>(documents);
        }

        public StapelScanSelection(StapelScanImage document)
        {
            _documents = new List<StapelScanImage> { document };
        }

        public int Count => _documents.Count;

        /// <summary>
        /// A copy, so the caller may remove pages while it walks through them.
        /// </summary>
        public StapelScanImage[] GetDocuments() => _documents.ToArray();

        public void AddDocument(StapelScanImage document) => _documents.Add(document);

        public bool Remove(StapelScanImage document) => _documents.Remove(document);

        /// <summary>
        /// True when a page of the same file is in the selection (the loader makes new images for
        /// the same files on every reload).
        /// </summary>
        public bool Contains(string path) =>
            _documents.Exists(d => string.Equals(d.Path, path, System.StringComparison.OrdinalIgnoreCase));
    }
}
