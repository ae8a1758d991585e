/*
 * Zoom mode: a fixed factor or fit to width or height; Fixed is the default.
 */
namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	public enum ZoomType
	{
		Fixed,
		FitToWidth,
		FitToHeight
	}
}
