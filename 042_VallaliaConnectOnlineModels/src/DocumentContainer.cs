using System.Collections.Generic;

namespace Vallalia.ConnectOnline.Models
{
    /// <summary>
    /// A category of accounting receipts, kept in the folder of its name under the accounting root.
    /// Written from its caller (DocumentsManager).
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(string name)
        {
            Name = name;
            Documents = new DocumentList();
        }

        /// <summary>Name of the category and of its folder.</summary>
        public string Name { get; }

        /// <summary>The receipts in the category's folder.</summary>
        public DocumentList Documents { get; }
    }

    /// <summary>
    /// Receipts of a category.
    /// </summary>
    public class DocumentList : List<Document>
    {
        /// <summary>
        /// Removes the given documents (the same objects) from the list and returns how many were removed.
        /// </summary>
        public int RemoveAll(IEnumerable<Document> documents)
        {
            var remove = new HashSet<Document>(documents);
            return RemoveAll(remove.Contains);
        }
    }
}
