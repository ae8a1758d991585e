namespace Vallalia.Kanzlei {
    /// <summary>
    /// An attachment view that wraps a stored attachment and hands it out.
    /// </summary>
    public interface IAttachmentContainer {
        IAttachment Attachment { get; }
    }
}
