/*
 * Page layout choices; the panel's GetCurrentPageIndex takes one of these values.
 */
namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	public enum ViewType
	{
		SinglePage,
		Facing,
		BookView
	}
}
