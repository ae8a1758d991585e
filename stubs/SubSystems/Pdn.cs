// Stand-in for SubSystems' PDF writer (SubSystems.PD.Pdn, an outside PDF library that no registry serves): the calls
// the scan's PdfManager makes (start a document, pages sized in twips, one metafile per page, end) written on
// PDFsharp 6. The metafile is drawn onto a bitmap at its own resolution and placed to fill the page.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace SubSystems.PD
{
    public class Pdn
    {
        private PdfDocument document;
        private PdfPage page;
        private XGraphics graphics;
        private string fileName;

        public string LicenseKey { get; set; }
        public bool PdfA3Compliant { get; set; }
        public bool InWebServer { get; set; }
        public bool DoCaching { get; set; }

        public void PdcStartDoc(string fileName)
        {
            this.fileName = fileName;
            document = new PdfDocument();
        }

        /// <summary>Width and height in twips (1440 per inch, 20 per point).</summary>
        public void PdcStartPage(int width, int height)
        {
            if (document == null) throw new InvalidOperationException("PdcStartDoc was not called.");
            page = document.AddPage();
            page.Width = XUnit.FromPoint(width / 20.0);
            page.Height = XUnit.FromPoint(height / 20.0);
            graphics = XGraphics.FromPdfPage(page);
        }

        public void PdcDrawMetafile(Metafile metafile, int xResolution, int yResolution)
        {
            if (graphics == null) throw new InvalidOperationException("PdcStartPage was not called.");
            using (Bitmap bitmap = new Bitmap(Math.Max(1, metafile.Width), Math.Max(1, metafile.Height)))
            {
                bitmap.SetResolution(xResolution, yResolution);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.DrawImage(metafile, 0, 0, bitmap.Width, bitmap.Height);
                }
                MemoryStream stream = new MemoryStream();
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                XImage image = XImage.FromStream(stream);
                graphics.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
            }
        }

        public void PdcEndPage()
        {
            graphics?.Dispose();
            graphics = null;
            page = null;
        }

        public void PdcEndDoc()
        {
            if (document == null) throw new InvalidOperationException("PdcStartDoc was not called.");
            PdcEndPage();
            document.Save(fileName);
            document.Dispose();
            document = null;
        }
    }
}
