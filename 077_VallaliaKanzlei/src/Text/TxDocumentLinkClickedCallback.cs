// Called when a document link in the text is clicked.
namespace Vallalia.Kanzlei.Text
{
	public delegate void TxDocumentLinkClickedCallback(ITxDocumentLink link);
}
