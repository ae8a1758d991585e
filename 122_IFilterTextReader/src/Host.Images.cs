using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;

namespace IFilterTextReader
{
    public static partial class Host
    {
        /// <summary>
        /// The images embedded in a page, for OCR. Images that cannot be decoded are skipped with a
        /// trace entry. The reader is the one the page was read from.
        /// </summary>
        private static List<Image> GetImagesFromPdfDict(Vallalia.Pdftools.Tools.Text.Pdf.PdfDictionary dict, Vallalia.Pdftools.Tools.Text.Pdf.PdfReader doc)
        {
            var images = new List<Image>();
            foreach (var pdfImage in dict.Page.GetImages())
            {
                try
                {
                    // PNG where the image data can be decoded, else the raw bytes (a JPEG stream).
                    var bytes = pdfImage.TryGetPng(out var png) ? png : pdfImage.RawBytes.ToArray();
                    using (var stream = new MemoryStream(bytes))
                    using (var image = Image.FromStream(stream))
                        images.Add(new Bitmap(image));
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning("Eingebettete Grafik konnte nicht gelesen werden: {0}", ex.Message);
                }
            }
            return images;
        }
    }
}
