// The first page is drawn blank: the MuPDF renderer behind the viewer is not here (a renderer is not rebuilt).
// Password check, page count and page size are read from the file with PdfPig.
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Exceptions;

namespace vallalia.common.ui.pdfviewer
{
    /// <summary>
    /// Thumbnail of the first page of a PDF file.
    /// </summary>
    public static class PdfThumbnail
    {
        /// <summary>
        /// True when the file can only be opened with a password.
        /// </summary>
        public static bool IsPasswordRequired(string file)
        {
            try
            {
                using (PdfDocument.Open(file)) { }
                return false;
            }
            catch (PdfDocumentEncryptedException)
            {
                return true;
            }
        }

        public static ImageSource CreateThumbnail(string file, SecureString password)
        {
            return CreateThumbnail(file, password, out _);
        }

        public static ImageSource CreateThumbnail(string file, SecureString password, out int? pages)
        {
            var options = new ParsingOptions();
            if (password != null)
                options.Password = ToPlain(password);
            using (var doc = PdfDocument.Open(file, options))
            {
                pages = doc.NumberOfPages;
                var page = doc.GetPage(1);
                // one pixel per point, as the caller scales to its thumbnail size
                int width = Math.Max(1, (int)Math.Round(page.Width));
                int height = Math.Max(1, (int)Math.Round(page.Height));
                var pixels = new byte[width * height * 4];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = 0xFF;
                var bmp = BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null, pixels, width * 4);
                bmp.Freeze();
                return bmp;
            }
        }

        private static string ToPlain(SecureString value)
        {
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
