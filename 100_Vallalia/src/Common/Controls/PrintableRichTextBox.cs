using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Vallalia.Interop;
using System.Drawing.Printing;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Eine RichTextBox, die das brauchbare Drucken auf
	/// einen bestimmten Bereich eingeschränkt bereit stellt.
	/// </summary>
	[DesignerCategory("code")]
	[ToolboxBitmap(typeof(PrintableRichTextBox), "PrintableRichTextBox.bmp")]
	[Description("Ein druckbarer RichTextBox.")]
	public class PrintableRichTextBox : RichTextBox
	{
		/// <summary>
		/// Druckt den Text innerhalb der angegebenen Begrenzungen.
		/// </summary>
		/// <param name="charFrom">Startindex im zu druckenden Text.</param>
		/// <param name="charTo">Endindex im zu druckenden Text.</param>
		/// <param name="destRectangle">Zu nutzende Seitenfläche in Inch.</param>
		/// <param name="e">Information dieser Druckseite.</param>
		/// <returns>Endindex der tatsächlich gedruckten Daten.</returns>
		public int Print(int charFrom, int charTo, Rectangle destRectangle, PrintPageEventArgs e)
		{
			RECT printLocation;
			// PrintPageEventArgs bounds are in hundredths of an inch, and EM_FORMATRANGE expects
			// twips, so ×14.4 converts them. For example, 850 becomes 12240, which is 1440 × 8.5.
			// destRectangle gets the same factor.
			printLocation.Top = (int)(destRectangle.Top * anInch);
			printLocation.Bottom = (int)(destRectangle.Bottom * anInch);
			printLocation.Left = (int)(destRectangle.Left * anInch);
			printLocation.Right = (int)(destRectangle.Right * anInch);

			RECT formatRangeRect;
			formatRangeRect.Top = (int)(e.PageBounds.Top * anInch);
			formatRangeRect.Bottom = (int)(e.PageBounds.Bottom * anInch);
			formatRangeRect.Left = (int)(e.PageBounds.Left * anInch);
			formatRangeRect.Right = (int)(e.PageBounds.Right * anInch);

			// Draw text to Graphics object
			IntPtr hdc = e.Graphics.GetHdc();

			FORMATRANGE fmtRange = new FORMATRANGE();
			// A charTo of -1 prints to the end of the text, as in Render.
			fmtRange.chrg.cpMax = charTo;
			fmtRange.chrg.cpMin = charFrom;
			fmtRange.hdc = hdc;
			// Using the same device for measuring and drawing lays the text out with the printer's
			// own metrics.
			fmtRange.hdcTarget = hdc;
			fmtRange.rc = printLocation;
			fmtRange.rcPage = formatRangeRect;

			// A nonzero wParam draws the text, while zero would only measure it.
			IntPtr wParam = new IntPtr(1);
			IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
			Marshal.StructureToPtr(fmtRange, lParam, false);
			// The result is the index of the first character that did not fit. Pass it as charFrom
			// for the next page to continue printing.
			IntPtr res = NativeMethods.SendMessage(Handle, EM_FORMATRANGE, wParam, lParam);

			Marshal.FreeCoTaskMem(lParam);


			// A zero wParam and lParam free the layout information the control cached for the
			// formatting calls.
			NativeMethods.SendMessage(Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);

			e.Graphics.ReleaseHdc(hdc);
			return res.ToInt32();
		}
        
		/// <summary>
		/// Rendert den Text auf dem angegebenem Bereich.
		/// </summary>
		/// <param name="destRectangle">Zu nutzender Bereich in Pixeln.</param>
		/// <param name="graphics"><see cref="Graphics"/> zur Rückgabe oder Bitmap zur Speicherung.</param>
		public void Render(Rectangle destRectangle, Graphics graphics)
		{
			// The destRectangle defines the drawing area in logical units,
			// i.e.: twips. To convert pixels to twips, the pixels must be
			// multiplied by 1440 and devided with DpiX and DpiY.
			RECT rectRenderArea;
			// Example at 96 DPI: a Left of 480 pixels becomes 480 × 1440 / 96 = 7200 twips.
			rectRenderArea.Left = (int)((destRectangle.Left * TWIPS_PER_INCH) / graphics.DpiX);
			rectRenderArea.Top = (int)((destRectangle.Top * TWIPS_PER_INCH) / graphics.DpiY);
			rectRenderArea.Right = (int)((destRectangle.Right * TWIPS_PER_INCH) / graphics.DpiX);
			rectRenderArea.Bottom = (int)((destRectangle.Bottom * TWIPS_PER_INCH) / graphics.DpiY);

			// Get the HDC from the graphics-object
			IntPtr hdc = graphics.GetHdc();
			try
			{
				// tell the EM_FORMATRANGE which chars to print,
				// in case of RichTextBox cpMax = -1 and cpMin = 0
				// will do all the work
				FORMATRANGE fmtRange = new FORMATRANGE();
				fmtRange.chrg.cpMax = -1;
				fmtRange.chrg.cpMin = 0;
				fmtRange.hdc = hdc;
				fmtRange.hdcTarget = hdc;
				fmtRange.rc = rectRenderArea;
				// rcPage equals rc, so the page is exactly the render area.
				fmtRange.rcPage = rectRenderArea;

				// allocation the necessary memory for the rectangle so
				// EM_FORMATRANGE can accept them
				IntPtr wParam = new IntPtr(1);
				IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
				Marshal.StructureToPtr(fmtRange, lParam, false);
				// if wParam is TRUE, EM_FORMATRANGE will render the text
				NativeMethods.SendMessage(Handle, EM_FORMATRANGE, wParam, lParam);

				// release allocated memory
				Marshal.FreeCoTaskMem(lParam);

				// release cached information for ongoing EM_FORMATRANGE calls
				NativeMethods.SendMessage(Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
			}
			finally
			{
				// release the HDC
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// This stays Rectangle.Empty until the control first raises ContentsResized.
		/// </summary>
		private Rectangle requestedSize;

		/// <summary>
		/// Gibt die minimale Rechteckigkeit zurück, die für die Anzeige des Textes nötig ist.
		/// </summary>
		public Rectangle RequestedSize { get { return requestedSize; } }

		/// <summary>
		/// Setzt den Text zurück.
		/// </summary>
		public override void ResetText()
		{
			// There's a bug in RichTextBox that allows the control to
			// set focus to itself even when all other conditions are wrong.
			// This bug, however, !DOES NOT! happen on first time focusing.
			// The solution is to set some irrelevent text to RTF before
			// calling ResetText.
			Rtf = Vallalia.Text.Rtf.AddRtfHeader(" ");
			Text = string.Empty;
			Modified = false;
			base.ResetText();
		}

		/// <summary>
		/// Event wird gesetzt bei Änderung der Größe des RichTextBox-Inhaltes.
		/// </summary>
		protected override void OnContentsResized(ContentsResizedEventArgs e)
		{
			requestedSize = e.NewRectangle;
			base.OnContentsResized(e);
		}

		private const double anInch = 14.4;
		/// <summary>
		/// 1081 is WM_USER (1024) + 57.
		/// </summary>
		private const int EM_FORMATRANGE = 1081;
		private const int TWIPS_PER_INCH = 1440;

		/// <summary>
		/// Field order and types of these three structs must match the native rich edit layout,
		/// because StructureToPtr copies the fields in declaration order.
		/// </summary>
		private struct CHARRANGE
		{
			public int cpMin;
			public int cpMax;
		}

		private struct FORMATRANGE
		{
			public IntPtr hdc;
			public IntPtr hdcTarget;
			public RECT rc;
			public RECT rcPage;
			public CHARRANGE chrg;
		}

		private struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}
	}
}
