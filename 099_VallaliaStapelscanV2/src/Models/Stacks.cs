/*
 * Holds a scan stack's three document categories, Debitor, Kreditor and Beleg, each a
 * StackCategoryItem. It runs operations across all three: counting items, gathering errors,
 * resizing thumbnails, resetting ids, finding colored TIFF pages and moving documents between
 * categories. Each operation delegates per category in that order. Moving a document also moves
 * its file into the target category's folder taken from the properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using Vallalia.Common;

namespace Vallalia.Stapelscan.V2.Models
{
    [Serializable]
    internal class Stacks
    {
        private readonly StapelscanProperties _properties;
        private readonly StackCategoryItem _debitor;
        private readonly StackCategoryItem _kreditor;
        private readonly StackCategoryItem _beleg;

        /// <summary>
        /// maxDocumentSize is passed unchanged to all three categories, with -1 as the default.
        /// </summary>
        public Stacks(StapelscanProperties properties, long maxDocumentSize = -1)
        {
            _properties = properties;
            _debitor  = new StackCategoryItem(BmCategoryType.Debitor, maxDocumentSize);
            _kreditor = new StackCategoryItem(BmCategoryType.Kreditor, maxDocumentSize);
            _beleg    = new StackCategoryItem(BmCategoryType.Beleg, maxDocumentSize);

        }

        // Get

        public StapelscanProperties Properties => _properties;
        public StackCategoryItem Debitor => _debitor;
        public StackCategoryItem Kreditor => _kreditor;
        public StackCategoryItem Beleg => _beleg;
        public int CountItems => Debitor.CountItems + Kreditor.CountItems + Beleg.CountItems;

        /// <summary>
        /// Builds a new dictionary on each read, with copied lists; only categories with at least
        /// one error get a key, so a stack with no errors returns an empty dictionary.
        /// </summary>
        public Dictionary<BmCategoryType, List<string>> Errors
        {
            get
            {
                var errors = new Dictionary<BmCategoryType, List<string>>();

                var debitor = new List<string>(Debitor.Errors);
                var kreditor = new List<string>(Kreditor.Errors);
                var beleg = new List<string>(Beleg.Errors);

                if (debitor.Count > 0)
                {
                    errors.Add(BmCategoryType.Debitor, debitor);
                }
                if (kreditor.Count > 0)
                {
                    errors.Add(BmCategoryType.Kreditor, kreditor);
                }
                if (beleg.Count > 0)
                {
                    errors.Add(BmCategoryType.Beleg, beleg);
                }
                return errors;
            }
        }

        // Public

        /// <summary>
        /// Setzen der der neuen Miniaturbildgröße.
        /// </summary>
        public void NewThumbnailSize(int size, ProgressChangedDelegate progressChangedDelegate)
        {
            // Categories are processed in turn, Debitor, Kreditor, then Beleg, with progress
            // reported for each page.
            SetNewThumbnailSize(Debitor, size, progressChangedDelegate);
            SetNewThumbnailSize(Kreditor, size, progressChangedDelegate);
            SetNewThumbnailSize(Beleg, size, progressChangedDelegate);
        }

        /// <summary>
        /// Setzen der der neuen Miniaturbildgröße.
        /// </summary>
        private void SetNewThumbnailSize(StackCategoryItem category, int size, ProgressChangedDelegate progressChangedDelegate)
        {
            foreach (var document in category.Documents)
            {
                foreach (var item in document.DocumentItems)
                {
                    // Each page reports its own path in the message and -2 as the progress value.
                    progressChangedDelegate?.Invoke("Miniaturbild \"" + item.DocumentPath + "\" wird angepasst.", -2);
                    item.ThumbnailResize(size);
                }
            }
        }

        public void ResetIds()
        {
            Debitor.ResetIds();
            Kreditor.ResetIds();
            Beleg.ResetIds();
        }

        /// <summary>
        /// Documents already in the target category are skipped. For each other one, the file is
        /// moved to the target folder under its own name. A new StackDocument is then built from
        /// the new path with the current thumbnail size and added to the target, and the old item
        /// is removed last.
        /// </summary>
        public void MoveDocuments(IEnumerable<StackDocumentItem> docs, BmCategoryType to)
        {
            foreach (StackDocumentItem doc in docs)
            {
                if (doc.DocumentParent.CategoryParent.CategoryType != to)
                {
                    string path = Path.Combine(Properties.GetCategoryPath(to), doc.Name);
                    // File.Move throws when the target file exists; the exception ends the loop,
                    // and documents moved before it stay moved.
                    File.Move(doc.DocumentPath, path);
                    switch (to)
                    {
                        case BmCategoryType.Kreditor:
                            Kreditor.AddDocument(new StackDocument(path, Kreditor, Properties.ThumbnailSize));
                            break;
                        case BmCategoryType.Debitor:
                            Debitor.AddDocument(new StackDocument(path, Debitor, Properties.ThumbnailSize));
                            break;
                        case BmCategoryType.Beleg:
                            Beleg.AddDocument(new StackDocument(path, Beleg, Properties.ThumbnailSize));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(to));
                    }
                    // Removal from the old category happens only after the copy has been added to
                    // the target category.
                    doc.Remove();
                }
            }
        }

        public bool HasColoredTiffDocuments()
        {
            // All three categories are checked; the results are combined only afterwards.
            bool hasDebitorItems = HasColoredTiffDocuments(Debitor);
            bool hasKreditorItems = HasColoredTiffDocuments(Kreditor);
            bool hasBelegItems = HasColoredTiffDocuments(Beleg);
            return hasDebitorItems || hasKreditorItems || hasBelegItems;
        }

        private bool HasColoredTiffDocuments(StackCategoryItem stackCategoryItem)
        {
            if (stackCategoryItem == null)
            {
                return false;
            }

            foreach (var document in stackCategoryItem.Documents)
            {
                foreach (var item in document.DocumentItems)
                {
                    // A page counts as colored when it is a TIFF whose pixel format is anything
                    // but 1-bit indexed; the first such page ends the search for this category.
                    if (item.IsTiff && item.TiffPixelFormat != PixelFormat.Format1bppIndexed)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
