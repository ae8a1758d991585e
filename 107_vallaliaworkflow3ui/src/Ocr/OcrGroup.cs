namespace vallalia.workflow3.ui.Ocr
{
    /// <summary>
    /// A group of OCR results of a document (WorkflowItemModel keeps two of them for the preview's
    /// OCR box). Nothing reads a member of it yet.
    /// </summary>
    internal sealed class OcrGroup
    {
    }
}
