// Stands in for the COM interop assembly Microsoft.mshtml (namespace mshtml): a document's selection.
namespace mshtml
{
    public interface IHTMLSelectionObject
    {
        /// <summary>A text range over the selection (an <see cref="IHTMLTxtRange"/> for a text selection).</summary>
        object createRange();
    }
}
