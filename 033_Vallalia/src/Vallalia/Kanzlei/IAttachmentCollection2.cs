namespace Vallalia.Kanzlei {
    /// <summary>
    /// An attachment list that adds one file with a description and returns the new attachment.
    /// </summary>
    public interface IAttachmentCollection2 {
        IAttachment Add(string fileName, string description);
    }
}
