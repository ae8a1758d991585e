using System;
using System.Collections.Generic;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>
    /// Ein Dokument (eine TIFF- oder PDF-Datei) in einem Stapel.
    /// </summary>
    internal class StackDocument : IDisposable
    {
        public StackDocument(string documentPath, StackCategoryItem categoryParent, int thumbnailSize)
        {
            DocumentPath = documentPath;
            CategoryParent = categoryParent;
            DocumentItems = new List<StackDocumentItem> { new StackDocumentItem(this, thumbnailSize) };
        }

        public string DocumentPath { get; }

        public StackCategoryItem CategoryParent { get; }

        /// <summary>
        /// Laufende Nummer im Stapel.
        /// </summary>
        public int Id { get; set; }

        public List<StackDocumentItem> DocumentItems { get; }

        /// <summary>
        /// Seitenzahl der Datei (TIFF); eine PDF-Datei zählt als eine Seite.
        /// </summary>
        public int PageCount => DocumentItems[0].PageCount;

        public void Dispose()
        {
            foreach (var item in DocumentItems)
                item.Dispose();
        }
    }
}
