/*
 * Declares the delegate type for PDF password change handlers.
 */
namespace vallalia.workflow3.ui.Controls
{
  internal delegate void PdfPasswordChangedHandlerEx(object sender, PdfPasswordChangedEventArgsEx args);
}
