/*
 * Image rotation in quarter-turn steps; None is the default zero value.
 */
namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	public enum ImageRotation
	{
		None,
		Rotate90,
		Rotate180,
		Rotate270
	}
}
