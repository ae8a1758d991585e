namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// An entry of the scan manager's document list: a scanned document or one of its pages.
    /// </summary>
    internal interface IScanElement
    {
    }
}
