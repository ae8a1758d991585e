namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// Rechnet die Bildqualität einer Scanquelle in die JPEG-Qualität der gespeicherten Seiten um.
    /// </summary>
    public static class PictureQualityExtensions
    {
        /// <summary>
        /// 75 is the quality for normal pages; below 200 dpi a page keeps more detail per pixel, so it
        /// is compressed less.
        /// </summary>
        public static int ToJpegQuality(this PictureQuality quality, int dpi)
        {
            // guess: the levels (50/75/90) and the low-resolution bonus of 10
            int jpegQuality;
            switch (quality)
            {
                case PictureQuality.Low:
                    jpegQuality = 50;
                    break;
                case PictureQuality.High:
                    jpegQuality = 90;
                    break;
                default:
                    jpegQuality = 75;
                    break;
            }

            if (dpi > 0 && dpi < 200)
                jpegQuality += 10;

            return jpegQuality > 100 ? 100 : jpegQuality;
        }
    }
}
