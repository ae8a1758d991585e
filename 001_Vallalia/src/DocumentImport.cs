using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Vallalia.Portal; namespace Vallalia.Kanzlei.Scan { internal static class DocumentImport { public const int MIN_CONVERT_SIZE = 150000; public static List<Size> allowedSize = new List<Size>() { new Size(300,300), new Size(200, 200), new Size(150, 150) };

        #region public methoden

        /// <summary>
        /// Kopiert und konvertiert das Dokument in den Zielordner
        /// </summary>
        public static bool ImportAndConvertDocument(FileInfo FileFrom, string FileTo, bool MoveFile)
        {
            // The extension comparison ignores case, so ".PDF" also counts as a PDF. PDFs skip the
            // resolution check and are always moved or copied unchanged below.
            bool isPdf = (string.Compare(FileFrom.Extension, ".pdf", true) == 0);

            // A non-PDF must have one of the allowedSize resolutions: 300, 200 or 150 in both
            // directions. CheckDPI loads the file with Image.FromFile outside any try block, so a
            // file that is not a readable image throws here instead of returning false.
            if (!isPdf && !CheckDPI(FileFrom))
                return false;

            // gibt es die Datei schon? -> Index anhängen
            string path = Path.GetDirectoryName(FileTo);
            // The index goes between the name and the extension. For example, "scan.tif" becomes
            // "scan_1.tif", then "scan_2.tif", until a free name is found. Each attempt is built
            // from the original name, so suffixes never pile up as "scan_1_2.tif".
            string pureFileName = Path.GetFileNameWithoutExtension(FileTo);
            string fileNameExt = Path.GetExtension(FileTo);
            int k = 1;
            while (File.Exists(FileTo))
            {
                string fileTo = pureFileName + "_" + k.ToString() + fileNameExt;
                FileTo = Path.Combine(path, fileTo);
                k++;
            }
            // Files smaller than MIN_CONVERT_SIZE (150000 bytes) and all PDFs are transferred byte
            // for byte. Larger images are re-encoded as a black-and-white multi-page TIFF at
            // FileTo.
            if (FileFrom.Length < MIN_CONVERT_SIZE || isPdf)
            {
                if (MoveFile)
                    FileFrom.MoveTo(FileTo);
                else
                    FileFrom.CopyTo(FileTo, true);
            }
            else
            {
                // Bild-Datei mit geringem Speicherbedarf stark verkleinern
                try
                {
                    // Image.FromStream needs its stream to stay open while the image is used, so
                    // both using blocks span the whole page loop.
                    using (FileStream fs = FileFrom.OpenRead())
                    using (Image img = Image.FromStream(fs, true, true))
                    {
                        // A single-page image reports one frame, so the loop below also handles
                        // plain one-page files.
                        int imgCount = img.GetFrameCount(FrameDimension.Page);

                        // The first Save carries SaveFlag MultiFrame so that later pages can be
                        // appended with SaveAdd. CCITT4 compression accepts only bilevel images,
                        // which is why every page is turned into Format1bppIndexed before saving.
                        EncoderParameter epMultiframe = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                        EncoderParameter epCompression = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                        EncoderParameters epsMultiframe = new EncoderParameters(2);
                        epsMultiframe.Param[0] = epCompression;
                        epsMultiframe.Param[1] = epMultiframe;
                        // getEncoderInfo lowercases only the encoder's MIME type, so the argument
                        // must already be lowercase. It returns null when no TIFF encoder matches.
                        ImageCodecInfo ici = getEncoderInfo("image/tiff");

                        Bitmap first = null;
                        for (int i = 0; i < imgCount; i++)
                        {
                            // Selecting the frame decides which page the Bitmap copy on the next
                            // line takes its pixels from.
                            img.SelectActiveFrame(FrameDimension.Page, i);
                            Bitmap frame = new Bitmap(img);
                            // The copy is given the source resolution so that the dpi value
                            // survives resizing and the 1bpp conversion.
                            frame.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                            // resizeImage either returns the frame object itself or disposes it
                            // and returns a new bitmap. After this call, only page may be used.
                            Bitmap page = resizeImage(frame);
                            if (page.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
                            {
                                // The converted copy replaces page, and the colour version is
                                // disposed right away to free its memory.
                                Bitmap mono = convertTo1bbpIndexed(page);
                                page.Dispose();
                                page = mono;
                            }

                            // The first page stays alive as the anchor of the output file. Every
                            // later page is appended to it with SaveAdd.
                            if (i == 0) //save first
                            {
                                first = page;
                                first.Save(FileTo, ici, epsMultiframe);
                            }
                            else //save the others
                            {
                                // Pages after the first use SaveFlag FrameDimensionPage, which
                                // tells the encoder to add them as new pages of the file opened by
                                // the first Save.
                                epMultiframe = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                                epCompression = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                                epsMultiframe.Param[0] = epCompression;
                                epsMultiframe.Param[1] = epMultiframe;
                                first.SaveAdd(page, epsMultiframe);
                                page.Dispose();
                            }
                        }
                        // first stays null only when the image reports zero frames.
                        if (first != null)
                            first.Dispose();
                    }

                    // The source is deleted only after every page has been written. Any exception
                    // skips this step and leaves the source in place.
                    if (MoveFile)
                        FileFrom.Delete();
                }
                catch
                {
                    // Every failure during conversion is reported as false, whether an unreadable
                    // image, a missing encoder or a write error.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Wraps the path in a FileInfo and delegates to the overload below.
        /// </summary>
        public static List<string> SplitTiffImage(string tiffPfad, string outPutDirectory, bool deleteFromFile)
        {
            return SplitTiffImage(new FileInfo(tiffPfad), outPutDirectory, deleteFromFile);
        }

        /// <summary>
        /// Writes each frame as its own TIFF named "&lt;name&gt;_&lt;i&gt;.tif" in outPutDirectory
        /// and returns the full paths in page order. For example, a three-page "akte.tif" yields
        /// akte_0.tif, akte_1.tif and akte_2.tif.
        /// </summary>
        public static List<string> SplitTiffImage(FileInfo fileFrom,string outPutDirectory,bool deleteFromFile)
        {
            List<string> result = new List<string>();
            try
            {
                using (Image img = Image.FromFile(fileFrom.FullName))
            {
                // Frames are counted along the image's first frame dimension rather than assuming
                // the page dimension.
                System.Drawing.Imaging.FrameDimension fd = new System.Drawing.Imaging.FrameDimension(img.FrameDimensionsList[0]);
                int framesNumber = img.GetFrameCount(fd);
                int index = 0;
                for (int i = 0; i < framesNumber; i++)
                {
                        // index and i grow together, so frame i is selected on each pass.
                        img.SelectActiveFrame(fd, index);                        
                        EncoderParameters ep = new EncoderParameters(1);

                        // Bilevel pages get CCITT4 compression, and everything else gets LZW,
                        // because CCITT4 accepts only 1bpp images. saveImage uses the same rule.
                        switch (img.PixelFormat)
                        {
                            case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                                break;
                            default:
                                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);
                                break;
                        }

                        
                        
                        ImageCodecInfo ici = getEncoderInfo("image/tiff");
                    string fileName = string.Format("{0}_{1}.tif", Path.GetFileNameWithoutExtension(fileFrom.Name), i.ToString());
                    img.Save(Path.Combine(outPutDirectory, fileName), ici, ep);
                        result.Add(Path.Combine(outPutDirectory, fileName));
                        index++;
                    }
                }
                // Image.FromFile keeps the file locked until the image is disposed, so the source
                // is deleted only after the using block has closed it.
                if (deleteFromFile)
                fileFrom.Delete();
            }
            catch (Exception)
            {
                // Exceptions reach the caller unchanged, so a partial list of written files is
                // never returned.
                throw;
            }
            return result;
        }

        /// <summary>
        /// Counts frames the same way SplitTiffImage does, using the first frame dimension.
        /// </summary>
        private static int GetPageNumber(string imagePath)
        {
            using (Image img = Image.FromFile(imagePath))
            {
                System.Drawing.Imaging.FrameDimension fd = new System.Drawing.Imaging.FrameDimension(img.FrameDimensionsList[0]);
                return img.GetFrameCount(fd);
            }
        }

        /// <summary>
        /// Passes only when both resolutions equal one allowed pair exactly. For example, 300x300
        /// passes, while 300x200 or 299.5x299.5 fails. An empty allowedSize list makes every file
        /// fail.
        /// </summary>
        public static bool CheckDPI(FileInfo FileFrom)
        {
            bool valid = false;
            using (Image image = Image.FromFile(FileFrom.FullName, true))
            {
                foreach (Size s in allowedSize)
                {
                    if ((image.HorizontalResolution == s.Width) && (image.VerticalResolution == s.Height))
                    {
                        valid = true; break;
                    }
                }
            }
            return valid;
        }
										
        /// <summary>
        /// Chooses compression by pixel format as SplitTiffImage does: CCITT4 for 1bpp and LZW
        /// otherwise.
        /// </summary>
        private static void saveImage(Image img, string path)
        {
            ImageCodecInfo ici = getEncoderInfo("image/tiff");
            EncoderParameters eps = new EncoderParameters(1);
            switch (img.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                    eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                    img.Save(path, ici, eps);
                    break;
                default:
                    eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);
                    img.Save(path, ici, eps);
                    break;
            }
        }

        private static ImageCodecInfo getEncoderInfo(String mimetype)
        {
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo encoder in encoders)
            {
                // Only the encoder side is lowercased, so an argument such as "IMAGE/TIFF" never
                // matches.
                if (encoder.MimeType.ToLower().Equals(mimetype))
                {
                    return encoder;
                }
            }
            return null;
        }

        /// <summary>
        /// A portrait image up to 2480x3508 or a landscape image up to 3508x2480 is returned
        /// unchanged. Square images match neither test and are always redrawn.
        /// </summary>
        private static Bitmap resizeImage(Image img)
        {
            // differs borders, if no resizing should be done
            if (img.Height > img.Width)
                if (img.Height <= 3508 && img.Width <= 2480)
                    return (Bitmap)img;
            if (img.Height < img.Width)
                if (img.Height <= 2480 && img.Width <= 3508)
                    return (Bitmap)img;

            // Once a copy is made, the argument is disposed here. The caller must then use only
            // the returned bitmap.
            using (img)
            {
                // The new bitmap keeps the original pixel size. The scaled picture is drawn at the
                // top-left corner, and the rest stays white from the Clear call.
                Bitmap newImage = new Bitmap(img.Width, img.Height);
                newImage.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                int borderWidth;
                int borderHeight;

                if (img.Height < img.Width)
                {
                    borderWidth = 3508;
                    borderHeight = 2480;
                }
                else
                {
                    borderWidth = 2480;
                    // For a square image, both bounds become 2480.
                    borderHeight = img.Width < img.Height ? 3508 : 2480;
                }

                // Taking the larger ratio makes both sides fit their bounds. For a 4000x3000
                // landscape image, the ratios are 4000/3508≈1.140 and 3000/2480≈1.210, so
                // divider≈1.210.
                decimal divider = Math.Max((decimal)img.Width / (decimal)borderWidth, (decimal)img.Height / (decimal)borderHeight);
                // Continuing the example, the width becomes min(3508, ceil(3306.67)) = 3307. For
                // the height, Min caps any rounding overshoot from Ceiling at 2480.
                borderWidth = (int)Math.Min(borderWidth, Math.Ceiling((decimal)img.Width / divider));
                borderHeight = (int)Math.Min(borderHeight, Math.Ceiling((decimal)img.Height / divider));

                using (Graphics gr = System.Drawing.Graphics.FromImage(newImage))
                {
                    gr.Clear(Color.White);
                    gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    gr.DrawImage(img, 0, 0, borderWidth, borderHeight);
                }
                return newImage;
            }
        }

        // Converts an image to a 1bpp with cutoff lum
        private static Bitmap convertTo1bbpIndexed(Bitmap src)
        {
            // Uses a cutoff of 128, the middle of the 0–255 luminance range.
            return convertTo1bbpIndexed(src, 128);
        }

        // Converts an image to a 1bpp with cutoff in the first parameter - this version requires unsafe
        private static unsafe Bitmap convertTo1bbpIndexed(Bitmap src, int luminanceCutOff)
        {
            uint w = (uint)src.Width;
            uint h = (uint)src.Height;
            Bitmap monoimg = new Bitmap((int)w, (int)h, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
            monoimg.SetResolution(src.HorizontalResolution, src.VerticalResolution);

            //lock the bitmap for writing
            Rectangle rect = new Rectangle(0, 0, (int)w, (int)h);
            // Every pixel bit is set or cleared explicitly in the loop, so the earlier contents of
            // the locked buffer do not affect the image pixels.
            System.Drawing.Imaging.BitmapData data = monoimg.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);

            //Figure out the offsets - in reality these aren't going to change, but it still seems
            //risky because they could change in the future.
            IntPtr scan0 = data.Scan0;
            byte* ptr0;
            // With a negative stride, ptr0 is moved by h-1 rows. Rows can then be addressed below
            // with the positive width bytesPerWidth.
            if (data.Stride > 0)
                ptr0 = (byte*)scan0.ToPointer();
            else
                ptr0 = (byte*)scan0.ToPointer() + (data.Stride * (h - 1));

            uint bytesPerWidth = (uint)Math.Abs(data.Stride);

            //Do it for real
            for (uint y = 0; y < h; y++)
            {
                for (uint x = 0; x < w; x++)
                {
                    // Reading with GetPixel works for any source pixel format, at the cost of one
                    // call per pixel.
                    Color c = src.GetPixel((int)x, (int)y);

                    // Eight pixels share a byte, with the leftmost pixel in the highest bit. For
                    // example, x=10 lands in byte 1 with mask 0x80>>2 = 0x20.
                    byte* pixelPtr = ptr0 + (y * bytesPerWidth) + (x / 8);
                    byte mask = (byte)(0x80 >> (int)(x % 8));

                    // Weighted luminance decides the bit. White (255,255,255) gives 255 and sets
                    // the bit, while pure red (255,0,0) gives about 76.2 and clears it. A set bit
                    // selects palette entry 1, which is white in the default 1bpp palette.
                    if (((double)c.R) * 0.299 + ((double)c.G) * 0.587 + ((double)c.B) * 0.114 >= (double)luminanceCutOff)
                    {
                        *pixelPtr = (byte)(*pixelPtr | mask);
                    }
                    else
                    {
                        *pixelPtr = (byte)(*pixelPtr & ~mask);
                    }
                }
            }
            // The written bits become part of the bitmap only after UnlockBits, so it must run
            // before monoimg is returned.
            monoimg.UnlockBits(data);

            return monoimg;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each getter builds a new list, so a caller may change it without affecting other
        /// callers. The entries are lowercase with a leading dot, in the same form as
        /// FileInfo.Extension, so callers comparing extensions must handle case themselves.
        /// </summary>
        public static List<string> AllowedBmExtensions
        {
            get
            {
                return new List<string>(new List<string>()
                               {
                                   ".tif",
                                   ".tiff",
                                   ".pdf"
                               }
                );
            }
        }

        /// <summary>
        /// The same rules apply here: a fresh lowercase list on every read, holding image, text and
        /// several other extensions.
        /// </summary>
        public static List<string> AllowedDtsExtensions
        {
            get
            {
                return new List<string>(new List<string>()
                               {
                                   ".tif",
                                   ".tiff",
                                   ".pdf",
                                   ".gif",
                                   ".jpg",
                                   ".png",
                                   ".bmp",
                                   ".txt",
                                   ".sta",
                                   ".mdb",
									".hia"
                               }
                );
            }
        }

        /// <summary>
        /// This is the widest list. It adds office, archive and XML formats to the image and text
        /// types, again as a fresh lowercase copy on every read.
        /// </summary>
        public static List<string> AllowedDtsWithOfficeDocsExtensions
        {
            get
            {
                return new List<string>(new List<string>()
                               {
                                   ".tif",
                                   ".tiff",
                                   ".pdf",
                                   ".gif",
                                   ".jpg",
                                   ".png",
                                   ".bmp",
                                   ".txt",
                                   ".csv",
                                   ".rar",
                                   ".tar",
                                   ".7zip",
                                   ".zip",
                                   ".xml",
                                   ".rtf",
                                   ".doc",
                                   ".docx",
                                   ".docm",
                                   ".xls",
                                   ".xlsx",
                                   ".xlsm",
                                   ".ppt",
                                   ".pptx",
                                   ".pps",
                                   ".pptm",
                                   ".ppsm",
                                   ".odt",
                                   ".ods",
                                   ".odp",
                                   ".dat",
                                   ".xps",
                                   ".sta",
								   ".mdb",
								   ".hia"

                               }
                );
            }
        }

        #endregion
    }
}
