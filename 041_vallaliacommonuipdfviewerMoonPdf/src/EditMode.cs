/*
 * Mode values that IMoonPdfPanel.SetItemsSource receives; Standard is the default zero value.
 */
namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	public enum EditMode
	{
		Standard,
		Edit,
		Create
	}
}
