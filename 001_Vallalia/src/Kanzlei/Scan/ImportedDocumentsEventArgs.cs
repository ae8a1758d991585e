using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>Paths of the documents that DocumentImportDialog copied into the working folders.</summary>
    public class ImportedDocumentsEventArgs : EventArgs
    {
        public ImportedDocumentsEventArgs(List<string> importedDocuments)
        {
            ImportedDocuments = importedDocuments;
        }

        public List<string> ImportedDocuments { get; }
    }
}
