namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	/// <summary>
	/// The source of a PDF document (a file or bytes) that a page panel loads; its callers name no member.
	/// </summary>
	public interface IPdfSource
	{
	}
}
