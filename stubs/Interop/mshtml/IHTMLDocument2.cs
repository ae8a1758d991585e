// Stands in for the COM interop assembly Microsoft.mshtml (namespace mshtml): the HTML document of the browser
// control. No COM server exists here, so nothing implements it unless a browser host hands one in.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        /// <summary>The user's current selection in the document.</summary>
        IHTMLSelectionObject selection { get; }
    }
}
