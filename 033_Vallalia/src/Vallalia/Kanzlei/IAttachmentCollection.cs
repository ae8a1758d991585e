using System.Collections.Generic;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// The attachments of a document, a note or an asset as a list the attachment views edit: adding
    /// files, removing and recovering entries, and whether deleted entries are kept and shown.
    /// </summary>
    public interface IAttachmentCollection : IEnumerable<IAttachment> {
        void AddRange(IEnumerable<string> filenames);
        bool AllowAdd { get; }
        bool AllowRemove { get; }
        bool DeletedSupported { get; }
        bool IncludeDeleted { get; set; }
        void RemoveAll(IEnumerable<IAttachment> attachments);
        void RecoverAll(IEnumerable<IAttachment> attachments);
    }
}
