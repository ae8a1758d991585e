namespace Vallalia.Kanzlei {
    /// <summary>
    /// An object that holds one attachment.
    /// </summary>
    public interface IAttachmentContainer {
        IAttachment Attachment { get; }
    }
}
