// Stands in for the COM interop assembly Microsoft.mshtml (namespace mshtml): a range of document text.
namespace mshtml
{
    public interface IHTMLTxtRange
    {
        /// <summary>The plain text of the range.</summary>
        string text { get; set; }

        /// <summary>The HTML source of the range.</summary>
        string htmlText { get; }
    }
}
