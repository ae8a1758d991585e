// Stand-in for the PDF preview control of the MoonPdf viewer: the MuPDF renderer behind it is not here
// (a renderer is not rebuilt). It shows the file's name and page count (read with PdfPig) or the preview text.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using UglyToad.PdfPig;

namespace vallalia.common.ui.pdfviewer
{
	/// <summary>
	/// PDF preview (written from its caller 090 WpfPreviewControl): PdfFile, PreviewText, UseFullPageView.
	/// </summary>
	public class PdfPreviewControl : UserControl
	{
		public static readonly DependencyProperty PdfFileProperty = DependencyProperty.Register(
			nameof(PdfFile), typeof(string), typeof(PdfPreviewControl), new PropertyMetadata(null, (d, e) => ((PdfPreviewControl)d).Refresh()));

		public static readonly DependencyProperty PreviewTextProperty = DependencyProperty.Register(
			nameof(PreviewText), typeof(string), typeof(PdfPreviewControl), new PropertyMetadata(null, (d, e) => ((PdfPreviewControl)d).Refresh()));

		private readonly TextBlock text = new TextBlock { TextWrapping = TextWrapping.Wrap, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

		public PdfPreviewControl()
		{
			this.Content = this.text;
		}

		/// <summary>
		/// The PDF shown; null shows the preview text.
		/// </summary>
		public string PdfFile
		{
			get => (string)this.GetValue(PdfFileProperty);
			set => this.SetValue(PdfFileProperty, value);
		}

		/// <summary>
		/// Text shown while no PDF is.
		/// </summary>
		public string PreviewText
		{
			get => (string)this.GetValue(PreviewTextProperty);
			set => this.SetValue(PreviewTextProperty, value);
		}

		/// <summary>
		/// A new document password (107 PreviewControl hands it to its document). This stand-in asks
		/// for no password, so it never raises it.
		/// </summary>
		public event PdfPasswordChangedHandler PdfPasswordChanged;

		/// <summary>
		/// Whole pages (true) or page width.
		/// </summary>
		public bool UseFullPageView { get; set; }

		private void Refresh()
		{
			var file = this.PdfFile;
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
			{
				this.text.Text = this.PreviewText;
				return;
			}
			try
			{
				using (var doc = PdfDocument.Open(file))
					this.text.Text = $"{Path.GetFileName(file)} ({doc.NumberOfPages} Seite(n))";
			}
			catch (Exception ex)
			{
				this.text.Text = $"{Path.GetFileName(file)}: {ex.Message}";
			}
		}
	}
}
