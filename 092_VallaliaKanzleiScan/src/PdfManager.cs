/*
 * Builds a PDF file from images. The constructor starts a document at the given path. Each AddPage
 * call adds one image as one page, and EndDoc finishes the document. The pdn field marks an open
 * document: EndDoc clears it, and after that AddPage throws ObjectDisposedException. Disposing
 * while it is still set ends the document, ignoring errors, and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

using Vallalia.IO;

using SubSystems;
using SubSystems.PD;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Diese Klasse verwaltet die Erstellung PDF-Dokumenten.
    /// </summary>
    internal sealed class PdfManager : IDisposable
    {
        private SubSystems.PD.Pdn pdn;
        /// <summary>
        /// Stays true until the first page is started; EndDoc uses it to add a blank page so the
        /// finished document has at least one page.
        /// </summary>
        private bool isEmpty;

        internal PdfManager(string fileName)
        {
            if(string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Kein Dateiname angegeben.", "fileName");

            pdn = new SubSystems.PD.Pdn();
            pdn.LicenseKey = Kanzlei.Scan.Properties.Resources.WinPdfLicKey;
            pdn.PdfA3Compliant = true;
            pdn.InWebServer = true;
            pdn.DoCaching = false;
            pdn.PdcStartDoc(fileName);
            FileName = fileName;
            isEmpty = true;
        }

        public string FileName { get; }

        public void AddPage(Image image)
        {
            if(image == null)
                throw new ArgumentNullException("image");
            if(pdn == null)
                throw new ObjectDisposedException("PdfManager");

            // Page size is the image size in inches times 1440, truncated; 2480 pixels at 300 dpi
            // gives 8.2667 inches, so a width of 11904.
            int width = (int) (image.Width / image.HorizontalResolution * 1440);
            int height = (int) (image.Height / image.VerticalResolution * 1440);
            pdn.PdcStartPage(width, height);
            // Cleared as soon as a page is started, even if drawing fails, because the finally
            // block still closes that page.
            isEmpty = false;
            try
            {
                int imageWidth = image.Width;
                int imageHeight = image.Height;
                using(Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // The image is redrawn at its pixel size into an EMF metafile tied to the
                    // screen device context, and that metafile is placed on the page.
                    using(Metafile mf = new Metafile(screen.GetHdc(), new Rectangle(0, 0, imageWidth, imageHeight), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
                    {
                        using(Graphics graphics = Graphics.FromImage(mf))
                            graphics.DrawImage(image, 0, 0, imageWidth, imageHeight);
                        pdn.PdcDrawMetafile(mf, (int) mf.HorizontalResolution, (int) mf.VerticalResolution);
                    }
                    // Pairs the GetHdc call above and runs after the metafile has been disposed.
                    screen.ReleaseHdc();
                }
            }
            finally
            {
                // Closes the page opened above so start and end calls stay paired even when
                // drawing throws.
                pdn.PdcEndPage();
            }
        }

        public void AddPage(string imageName)
        {
            if(string.IsNullOrEmpty(imageName))
                throw new ArgumentException("Kein Dateiname angegeben.", "imageName");
            if(pdn == null)
                throw new ObjectDisposedException("PdfManager");

            // Only the active frame, the first after loading, becomes a page; the image is
            // disposed once the page is written.
            using(Image image = Image.FromFile(imageName))
                AddPage(image);
        }

        public void EndDoc()
        {
            EndDoc(false);
        }

        private void EndDoc(bool ignoreErrors)
        {
            if(pdn == null)
                return;

            try
            {
                if(isEmpty)
                {
                    // With no pages added, a 1440 by 1440 page is written, one inch square by the
                    // factor AddPage uses.
                    pdn.PdcStartPage(24 * 60, 24 * 60);
                    pdn.PdcEndPage();
                }
                pdn.PdcEndDoc();
            }
            catch
            {
                if(!ignoreErrors)
                    throw;
            }
            finally
            {
                // Cleared whether ending succeeded or not, so later EndDoc calls return at once
                // and Dispose no longer deletes the file.
                pdn = null;
            }
        }

        public void Dispose()
        {
            if(pdn != null)
            {
                EndDoc(true);
                // Reached only when EndDoc never ran, so an unfinished document is removed.
                Path.TryDeleteFile(FileName, true);
            }
        }

        public static void CreatePdf(string fileName, IEnumerable<Image> images)
        {
            using(PdfManager pdfManager = new PdfManager(fileName))
            {
                foreach(Image image in images)
                {
                    // Each page frame of each image becomes one page, in enumeration order; the
                    // frame is selected before AddPage reads it.
                    int pageCount = image.GetFrameCount(FrameDimension.Page);
                    for(int i = 0; i < pageCount; i++)
                    {
                        image.SelectActiveFrame(FrameDimension.Page, i);
                        pdfManager.AddPage(image);
                    }
                }
                // Ending here clears pdn, so the surrounding Dispose keeps the file; an exception
                // before this point makes Dispose delete it.
                pdfManager.EndDoc();
            }
        }
    }
}
