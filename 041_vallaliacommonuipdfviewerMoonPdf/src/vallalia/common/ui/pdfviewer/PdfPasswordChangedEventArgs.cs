/*
 * Signature for handlers of events that carry PdfPasswordChangedEventArgs.
 */
using vallalia.common.ui.pdfviewer.MoonPdf;

namespace vallalia.common.ui.pdfviewer
{ 
	public delegate void PdfPasswordChangedHandler(object sender, PdfPasswordChangedEventArgs args);
}
