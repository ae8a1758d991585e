using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Vallalia.Common.Ui.Colors;

namespace Vallalia.Common.Ui.QrCode
{
    /// <summary>
    /// Zeichnet einen QR-Code als <see cref="Bitmap"/>.
    /// </summary>
    public sealed class QrCode : AbstractQrCode<Bitmap>, IDisposable
    {
        /// <summary>Die Ruhezone, die <see cref="QrCodeData"/> rings um den Code enthält, in Modulen.</summary>
        private const int QuietZone = 4;

        public QrCode(QrCodeData data) : base(data)
        {
        }

        /// <summary>
        /// Dunkle Module in Main.VallaliaForegroundColor, helle in Main.VallaliaBackgroundColor.
        /// </summary>
        public override Bitmap GetGraphic(int pixelsPerModule)
        {
            return GetGraphic(pixelsPerModule, Main.VallaliaForegroundColor.ToDrawingColor(), Main.VallaliaBackgroundColor.ToDrawingColor(), true);
        }

        public Bitmap GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor, bool drawQuietZones = true)
        {
            var matrix = QrCodeData.ModuleMatrix;
            int offset = drawQuietZones ? 0 : QuietZone;
            int modules = matrix.Count - 2 * offset;
            var bitmap = new Bitmap(modules * pixelsPerModule, modules * pixelsPerModule);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var dark = new SolidBrush(darkColor))
            {
                graphics.Clear(lightColor);
                for (int y = 0; y < modules; y++)
                {
                    for (int x = 0; x < modules; x++)
                    {
                        if (matrix[y + offset][x + offset])
                        {
                            graphics.FillRectangle(dark, x * pixelsPerModule, y * pixelsPerModule, pixelsPerModule, pixelsPerModule);
                        }
                    }
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Wie <see cref="GetGraphic(int, Color, Color, bool)"/>, mit dem Symbol mittig darüber: iconSizePercent ist
        /// seine Breite in Prozent der Codebreite, iconBorderWidth der helle Rand um das Symbol in Pixeln.
        /// </summary>
        public Bitmap GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor, Bitmap icon, int iconSizePercent = 15, int iconBorderWidth = 6, bool drawQuietZones = true)
        {
            var bitmap = GetGraphic(pixelsPerModule, darkColor, lightColor, drawQuietZones);
            if (icon == null || iconSizePercent <= 0 || iconSizePercent > 100)
            {
                return bitmap;
            }
            float width = bitmap.Width * iconSizePercent / 100f;
            float height = width * icon.Height / icon.Width;
            float x = (bitmap.Width - width) / 2f;
            float y = (bitmap.Height - height) / 2f;
            using (var graphics = Graphics.FromImage(bitmap))
            using (var light = new SolidBrush(lightColor))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.FillRectangle(light, x - iconBorderWidth, y - iconBorderWidth, width + 2 * iconBorderWidth, height + 2 * iconBorderWidth);
                graphics.DrawImage(icon, x, y, width, height);
            }
            return bitmap;
        }

        public void Dispose()
        {
            QrCodeData = null;
        }
    }
}
