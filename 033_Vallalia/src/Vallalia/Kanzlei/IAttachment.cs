using System;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// A file attached to a document, a note or an asset: its id, file name, date and size, the
    /// local copy if there is one, and whether it may be renamed or deleted.
    /// </summary>
    public interface IAttachment {
       long Id { get; }
       string FileName { get; set; }
       DateTime Datum { get; }
       int Size { get; }
       string LocalFileName { get; }
       bool IsDeleted { get; set; }
       bool RenameAllowed { get; }
       bool DeleteAllowed { get; }
    }
}
