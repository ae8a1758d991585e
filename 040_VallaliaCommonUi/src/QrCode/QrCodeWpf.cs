using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.QrCode
{
	/// <summary>
	///     <para>
	///         Bietet den Grafik-Export für QrCodeData-Objekte (QrCodeData-Objekte werden durch QrCodeGenerator erstellt).
	///         Unterstützt frei wählbare Farben sowie eine abgerundete Darstellung.
	///     </para>
	///     <para>
	///         <b>Hinweis:</b>
	///         Diese Implementierung setzt die Abhängigkeit <c>System.Windows.Presentation</c> voraus und funktioniert
	///         nur mit .Net Framework (nicht jedoch mit der .Net Core-Basic-Library)
	///     </para>
	/// </summary>
	/// <example>
	///     Using this QR code generator(s)
	///     <code>
	///                 using Vallalia.Common.Ui.QrCode;
	/// 
	///                 {
	///                     QrCodeWpf qrCode = new QrCodeWpf(data);
	///                     BitmapSource bmp = qrCode.GetGraphic(20);
	///                     imgQr.Source = bmp; // show a image...
	/// 
	///                 }
	///     </code>
	/// </example>
	/// <seealso cref="QrCodeData" />
	/// <seealso cref="QrCodeGenerator" />
	public sealed class QrCodeWpf : AbstractQrCode<BitmapSource>, IDisposable
	{
		private const double LogoPenToTileRatio = 32.0;

		private const double LogoInsetRatio = 16.0;

		private const double LogoCornerRadiusRatio = 8.0;

		private readonly bool _fancyOutput;

		/// <summary>
		///     Erstellt eine QrCodeWpf-Instanz aus einem QrCodeData-Objekt
		/// </summary>
		public QrCodeWpf(QrCodeData data, bool fancyOutput = false) : base(data)
		{
			_fancyOutput = fancyOutput;
		}

		/// <summary>
		///     Generiert die BitmapSource in den Standardfarben
		/// </summary>
		/// <param name="pixelsPerModule">Anzahl an Pixeln als Kanten-Größe pro Barcode-Modul</param>
		/// <returns>Barcode als BitmapSource-Objekt</returns>
		public override BitmapSource GetGraphic(int pixelsPerModule)
		{
			return GetGraphic(pixelsPerModule, Main.VallaliaForegroundColor, Main.VallaliaBackgroundColor, true);
		}


		/// <summary>
		///     Generiert die BitmapSource
		/// </summary>
		/// <param name="pixelsPerModule">Anzahl an Pixeln als Kanten-Größe pro Barcode-Modul</param>
		/// <param name="darkColorHtmlHex">HTML-Hex-Code für eine dunkle Farbe, z.B. "#33ff00"</param>
		/// <param name="lightColorHtmlHex">HTML-Hex-Code für eine helle Farbe, z.B. "#fefefe"</param>
		/// <param name="drawQuietZones">Zeichenbereich freihalten um den QR-Code herum</param>
		/// <returns>Barcode als BitmapSource-Objekt</returns>
		public BitmapSource GetGraphic(
			int pixelsPerModule,
			string darkColorHtmlHex,
			string lightColorHtmlHex,
			bool drawQuietZones = true)
		{
			return GetGraphic(
				pixelsPerModule,
				BrushCache.ToColor(darkColorHtmlHex),
				BrushCache.ToColor(lightColorHtmlHex),
				drawQuietZones);
		}

		/// <summary>
		///     Generiert die BitmapSource
		/// </summary>
		/// <param name="pixelsPerModule">Anzahl an Pixeln als Kanten-Größe pro Barcode-Modul</param>
		/// <param name="darkColor">Farbe der dunklen Anteile des Barcodes</param>
		/// <param name="lightColor">Farbe der hellen Farbanteile des Barcodes (Zellen-Hintergrund)</param>
		/// <param name="drawQuietZones">Zeichenbereich freihalten um den QR-Code herum</param>
		/// <returns>Barcode als BitmapSource-Objekt</returns>
		public BitmapSource GetGraphic(
			int pixelsPerModule,
			Color darkColor,
			Color lightColor,
			bool drawQuietZones = true)
		{
			return GetGraphic(pixelsPerModule, darkColor, lightColor, null, 0, 0, drawQuietZones);
		}

		/// <summary>
		/// Draws one square per module, then lays the optional icon centred on a rounded plate over
		/// the modules.
		/// </summary>
		public BitmapSource GetGraphic(
			int pixelsPerModule,
			Color darkColor,
			Color lightColor,
			BitmapSource icon = null,
			int iconSizePercent = 15,
			int iconBorderWidth = 6,
			bool drawQuietZones = true)
		{
			var moduleCountPerRow = QrCodeData.ModuleMatrix.Count;

			// The matrix carries a 4-module border on each side. Without quiet zones, 8 modules
			// come off the size and drawing shifts by 4. Example: 29 modules at 10 px give 290 px,
			// or 210 px with offset 40.
			var sizePx = (moduleCountPerRow - (drawQuietZones ? 0 : 8)) * pixelsPerModule;
			var offset = drawQuietZones ? 0 : 4 * pixelsPerModule;

			var drawingVisual = new DrawingVisual();
			// Integer division: 290 px at 15 percent gives 43 px.
			var icoSize = sizePx * iconSizePercent / 100;

			// Fancy output ignores the passed colours and always uses white light modules and a
			// fixed dark colour.
			var lightBrush = _fancyOutput ? Brushes.White : new SolidColorBrush(lightColor);

			var whiteBlackPen = _fancyOutput
				? new Pen(Brushes.Black, pixelsPerModule / LogoPenToTileRatio)
				: null;

			var logoBrush = _fancyOutput
				? new SolidColorBrush(Color.FromRgb(0xE2, 0x00, 0x26))
				: new SolidColorBrush(darkColor);

			using (var dc = drawingVisual.RenderOpen())
			{
				for (var y = 0; y < sizePx + offset; y += pixelsPerModule)
				{
					// In fancy mode with quiet zones, border rows and columns are skipped, so
					// nothing is painted there.
					if (_fancyOutput && drawQuietZones && y < pixelsPerModule * 4 ||
						_fancyOutput && drawQuietZones && y >= sizePx + offset - pixelsPerModule * 4)
						continue;

					for (var x = 0; x < sizePx + offset; x += pixelsPerModule)
					{
						if (_fancyOutput && drawQuietZones && x < pixelsPerModule * 4 ||
							_fancyOutput && drawQuietZones && x >= sizePx + offset - pixelsPerModule * 4)
							continue;

						// This equals y / pixelsPerModule, the module row. The column comes from x
						// the same way.
						var module = QrCodeData.ModuleMatrix[(y + pixelsPerModule) / pixelsPerModule - 1][
							(x + pixelsPerModule) / pixelsPerModule - 1];

						// With quiet zones off, subtracting the offset pushes the first 4 border
						// modules outside the bitmap.
						var rect = new Rect(x - offset, y - offset, pixelsPerModule, pixelsPerModule);

						if (_fancyOutput)
						{
							// Shrinks each tile by 1/16 of a module on every side and rounds the
							// corners by 1/8. At 16 px that is a 1 px gap and a 2 px radius. Only
							// light tiles get the thin outline pen.
							var insetValue = -(pixelsPerModule / LogoInsetRatio);
							rect.Inflate(insetValue, insetValue);
							var cornerRadius = pixelsPerModule / LogoCornerRadiusRatio;
							dc.DrawRoundedRectangle(
								module ? logoBrush : lightBrush,
								module ? null : whiteBlackPen,
								rect, cornerRadius, cornerRadius);
						}
						else
						{
							dc.DrawRectangle(module ? logoBrush : lightBrush, null, rect);
						}
					}
				}

				// A percentage of 0, or of 100 and above, skips the icon.
				if (icon != null && iconSizePercent > 0 && iconSizePercent < 100)
				{
					var borderPen = _fancyOutput
						? new Pen(Brushes.Black, pixelsPerModule / 4.0)
						: new Pen(logoBrush, pixelsPerModule / 4.0);
					var icoCoord = new Rect(
						(sizePx - icoSize) / 2d, (sizePx - icoSize) / 2d,
						icoSize, icoSize);
					dc.DrawRoundedRectangle(
						lightBrush, borderPen, icoCoord,
						pixelsPerModule, pixelsPerModule);
					// Keeps the image 2 px inside the plate so its border stays visible.
					icoCoord.Inflate(-2, -2);
					dc.DrawImage(icon, icoCoord);
				}
			}

			// At 96 dpi one device-independent unit is one pixel, so the bitmap is exactly sizePx
			// wide.
			var bitmap = new RenderTargetBitmap(sizePx, sizePx, 96, 96, PixelFormats.Default);
			bitmap.Render(drawingVisual);

			return bitmap;
		}

		public void Dispose()
		{
			// This only drops the data reference.
			QrCodeData = null;
		}
	}
}
