/*
 * Renders QR data as an image and returns it as a Base64 string. The constructor builds one QrCode
 * renderer from the data, and every GetGraphic overload leads to it. The renderer draws a Bitmap,
 * which is encoded into memory in the chosen format, converted to Base64 and then disposed. The
 * overload without colors takes the application theme colors, and the string overload parses HTML
 * color strings. Only the last overload adds a center icon, sized as a percentage of the code and
 * given a border.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Vallalia.Common.Ui.QrCode
{
    using Colors;

    public sealed class Base64QrCode : AbstractQrCode<string>, IDisposable
    {
        public enum ImageType
        {
            Gif,
            Jpeg,
            Png,
        }

        private QrCode _qr;
        public Base64QrCode(QrCodeData data) : base(data)
        {
            _qr = new QrCode(data);
        }

        /// <summary>
        /// Dark modules use Main.VallaliaForegroundColor and light modules use
        /// Main.VallaliaBackgroundColor.
        /// </summary>
        public override string GetGraphic(int pixelsPerModule)
        {
            return GetGraphic(pixelsPerModule, Main.VallaliaForegroundColor.ToDrawingColor(), Main.VallaliaBackgroundColor.ToDrawingColor());
        }

        public string GetGraphic(int pixelsPerModule, string darkColorHtmlHex, string lightColorHtmlHex, bool drawQuietZones = true, ImageType imgType = ImageType.Png)
        {
            // ColorTranslator.FromHtml accepts forms such as "#1A2B3C" or color names, and it
            // throws on a string it can't parse before any drawing starts.
            return GetGraphic(pixelsPerModule, ColorTranslator.FromHtml(darkColorHtmlHex), ColorTranslator.FromHtml(lightColorHtmlHex), drawQuietZones, imgType);
        }

        public string GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor, bool drawQuietZones = true, ImageType imgType = ImageType.Png)
        {
            // The bitmap lives only while it is encoded, and the returned string doesn't depend on
            // it.
            using (Bitmap bitmap = _qr.GetGraphic(pixelsPerModule, darkColor, lightColor, drawQuietZones))
                return BitmapToBase64(bitmap, imgType);
        }

        public string GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor, Bitmap icon, int iconSizePercent = 15, int iconBorderWidth = 6, bool drawQuietZones = true, ImageType imgType = ImageType.Png)
        {
            using (Bitmap bitmap = _qr.GetGraphic(pixelsPerModule, darkColor, lightColor, icon, iconSizePercent, iconBorderWidth, drawQuietZones))
                return BitmapToBase64(bitmap, imgType);
        }

        private string BitmapToBase64(Bitmap bmp, ImageType imgType)
        {
            ImageFormat imgFormat;
            switch (imgType)
            {
                case ImageType.Gif:
                    imgFormat = ImageFormat.Gif;
                    break;
                case ImageType.Jpeg:
                    imgFormat = ImageFormat.Jpeg;
                    break;
                case ImageType.Png:
                // Any enum value outside the three named cases falls back to PNG.
                default:
                    imgFormat = ImageFormat.Png;
                    break;
            }

            using (var stream = new MemoryStream())
            {
                bmp.Save(stream, imgFormat);
                // Base64FormattingOptions.None gives one unbroken string with no line breaks.
                return Convert.ToBase64String(stream.ToArray(), Base64FormattingOptions.None);
            }
        }

        public void Dispose()
        {
            QrCodeData = null;
        }
    }
}
