using System.Drawing;

using Vallalia.Kanzlei.Scan;

namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// Wandelt eine (mehrseitige) TIFF-Datei in ein PDF-Dokument um, eine Seite je TIFF-Seite.
    /// </summary>
    internal static class TiffToPdf
    {
        public static void ConvertTiff(string tiffFileName, string pdfFileName)
        {
            using (Image tiff = Image.FromFile(tiffFileName))
            {
                PdfManager.CreatePdf(pdfFileName, new[] { tiff });
            }
        }
    }
}
