/*
 * Choice between a single page row and continuous rows; SinglePageRow is the default.
 */
namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	public enum PageRowDisplayType
	{
		SinglePageRow,
		ContinuousPageRows
	}
}
