using System;
using System.Security;

namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	/// <summary>
	/// Carries the new password of a document; null when the document no longer has one.
	/// </summary>
	public sealed class PdfPasswordChangedEventArgs : EventArgs
	{
		public PdfPasswordChangedEventArgs(SecureString password)
		{
			Password = password;
		}

		public SecureString Password { get; }
	}
}
