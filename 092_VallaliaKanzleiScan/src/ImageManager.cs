/*
 * Writes scanned pages as TIFF files, either through the GDI+ TIFF encoder or through LibTiff;
 * GetMultipageTiff and CreateTiff choose between them by Settings.IsLibTiffDisabled. In both paths
 * a page's pixel format decides its compression: 1 bpp pages use CCITT4 (Fax4), and other pages
 * use LZW, JPEG or the encoder default, depending on the method. The GDI+ multipage path keeps one
 * call order: Save the first page with a MultiFrame flag, SaveAdd each further page with
 * FrameDimensionPage, then SaveAdd a Flush to close the file. Several methods write temp files and
 * return Image objects loaded from them, which keep those files open until disposed.
 */
using Vallalia.Drawing;
using Vallalia.Drawing.TiffLib;
using BitMiracle.LibTiff.Classic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FileSystem = Vallalia.IO;

namespace Vallalia.Kanzlei.Scan
{
    public static class ImageManager
    {
        /// <summary>
        /// Keys for GetEncoderParameters; the numeric values serve only as switch labels, and
        /// Multiframe = 3 moves the later members to 4 through 7.
        /// </summary>
        enum EncoderParams
        {
            /// <summary>
            /// Has no case in GetEncoderParameters, so it yields null there.
            /// </summary>
            Unknown,
            Ccitt4,
            Multiframe = 3,
            FrameDimensionPage,
            MultiframeCcitt4,
            FrameDimensionPageCcitt4,
            Flush
        }

        /// <summary>
        /// Fügt die Bilder der Liste zu einem Multipages-Tiff mit CCITT4-Kompression zusammen.
        /// </summary>
        /// <param name="images">Einzelbilder.</param>
        /// <returns>Dateipfad des fertigen Bildes.</returns>
        [Obsolete("Speicherbedarf kann je nach Anzahl Bilder sehr steigen.")]
        public static string GetMultipageTiff(Image[] images)
        {
            if (images == null)
                throw new ArgumentNullException("images", "Keine Bilder für ein Multipagetiff übergeben.");
            // Declared outside the try so the catch can delete a partly written temp file before
            // rethrowing; an empty array fails inside SaveMultipage and takes this path too.
            string file = null;
            try
            {
                file = FileSystem.Path.CreateTempFileName(Path.GetTempPath(), "hmdscan", "tif");
                Trace.TraceInformation("{0} Bilder werden zu dem Pfad ({1}) gespeichert.", images.Length, file);

                SaveMultipage(images, file, ImageFormat.Tiff);
                return file;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    File.Delete(file);
                throw;
            }
        }

        /// <summary>
        /// Combines image files into a new temp TIFF and returns its path. With LibTiff enabled,
        /// MergeTiffs copies every directory of each source unchanged, so the sources must already
        /// be TIFF files; otherwise CreateTiff re-encodes each file through GDI+. Only the GDI+
        /// branch deletes the temp file here, because MergeTiffs removes it itself on failure.
        /// </summary>
        public static string GetMultipageTiff(String[] images)
        {
            if (images == null)
                throw new ArgumentNullException("images", "Keine Bilder für ein Multipagetiff übergeben.");
            if (images.Length == 0)
                throw new ArgumentException("Keine Quellbilder angegeben.", "images");
            var destinationFileName = FileSystem.Path.CreateTempFileName(Path.GetTempPath(), "hmdscan", "tif");
            Trace.TraceInformation("{0} Bilder werden zu dem Pfad ({1}) gespeichert.", images.Length, destinationFileName);
            if (Settings.IsLibTiffDisabled)
            {
                try
                {
                    // CreateTiff reads the same setting and takes its GDI+ branch, where the
                    // quality argument plays no part.
                    CreateTiff(destinationFileName, 75, images);
                    return destinationFileName;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString()); 
                    if (!string.IsNullOrEmpty(destinationFileName) && File.Exists(destinationFileName))
                        File.Delete(destinationFileName);
                    throw;
                }
            }

            MergeTiffs(destinationFileName, images);
            return destinationFileName;
        }

        /// <summary>
        /// Appends every directory (page) of each source TIFF, in argument order, to a new
        /// destination file by copying tags and strip data without re-encoding. Each page needs
        /// CopyTags, then CopyStrips, then WriteDirectory, which closes that page before the next
        /// one starts. A null or empty destination and an empty source list are rejected before the
        /// file is created.
        /// </summary>
        public static void MergeTiffs(string destination, params string[] sources)
        {
            if (string.IsNullOrEmpty(destination))
                throw new ArgumentException("Kein Zieldateiname angegeben.", "destination");
            if (sources.Length == 0)
                throw new ArgumentException("Keine Quelldateien angegeben.", "sources");

            using (var ds = new FileStream(destination, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                try
                {
                    using (var tdest = Tiff.ClientOpen("result", "w", ds, new TiffStream()))
                    {
                        using (var destErrors = TiffExtensions.RegisterErrorHandler(tdest))
                        {
                            foreach (var srcname in sources)
                            {
                                // FileShare.Read | FileShare.Delete lets other code read or delete
                                // a source while it is being copied.
                                using (var ss = new FileStream(srcname, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
                                {
                                    using (var tsrc = Tiff.ClientOpen("source", "r", ss, new TiffStream()))
                                    {
                                        using (var srcErrors = TiffExtensions.RegisterErrorHandler(tsrc))
                                        {
                                            // A null Tiff from ClientOpen is reported as an
                                            // invalid TIFF file, with the source name in the
                                            // message.
                                            if (tsrc == null)
                                                throw new TiffException("Die Datei " + srcname + " ist keine gültige Tiff-Datei.");

                                            var dircount = tsrc.NumberOfDirectories();
                                            for (short i = 0; i < dircount; i++)
                                            {
                                                // SetDirectory selects page i; on failure, the error
                                                // recorded by the registered handler is thrown.
                                                if (!tsrc.SetDirectory(i))
                                                    throw srcErrors.GetLastError("SetDirectory");
                                                TiffExtensions.CopyTags(tsrc, tdest);
                                                TiffExtensions.CopyStrips(tsrc, tdest);
                                                if (!tdest.WriteDirectory())
                                                    throw destErrors.GetLastError("WriteDirectory");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // The stream is closed before the delete because its open handle would block
                    // it; the surrounding using disposing it a second time does no harm.
                    ds.Dispose();
                    FileSystem.Path.TryDeleteFile(destination);
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves one image as a TIFF (from 093's version of this class, whose one addition this is; the scan
        /// client's clerk window saves its scans with it): LZW, or CCITT4 at 300 dpi for a 1 bpp image.
        /// </summary>
        public static void SaveImage(string fileName, Image img)
        {
            ImageCodecInfo codec = ImageHelper.GetCodec(ImageFormat.Tiff);
            EncoderParameters encParams = new EncoderParameters(1);
            if (img.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
            {
                encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);
                img.Save(fileName, codec, encParams);
            }
            else
            {
                // For a 1 bpp image the caller's own image gets 300 by 300 dpi before saving, and
                // it must be a Bitmap for the cast below.
                encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                ((Bitmap)img).SetResolution(300, 300);
                img.Save(fileName, codec, encParams);
            }
        }

        /// <summary>
        /// Vereinigt die Bilder zu einem Multipages-Tiff.
        /// </summary>
        [Obsolete("Speicherbedarf kann je nach Anzahl Bilder sehr steigen.")]
        public static void SaveMultipage(IEnumerable<Image> images, string destinationFileName, ImageFormat format)
        {

            ImageCodecInfo ici = ImageHelper.GetCodec(format);
            if (ici == null)
                throw new NotSupportedException(string.Format("Ein Encoder für das Format {0} wurde nicht gefunden.", format));

            // Copying into a list enumerates the images once and gives indexed access; an empty
            // sequence is rejected.
            var imageList = new List<Image>(images);
            if (imageList.Count == 0)
                throw new ArgumentException("Es wurden keine Bilder angegeben.");

            // The pixel format of each image decides its compression: CCITT4 for bitonal pages.
            if (imageList.Count == 1)
            {
                Image img = imageList[0];
                if (img.PixelFormat == PixelFormat.Format1bppIndexed)
                {
                    EncoderParameters epsBitonal = GetEncoderParameters(EncoderParams.Ccitt4);
                    // ConvertToBitonal builds a fresh 1 bpp copy from a 32 bpp intermediate, so
                    // the image passed in stays open and unchanged.
                    using (var tiff = ImageHelper.ConvertToBitonal((Bitmap) imageList[0]))
                    {
                        tiff.Save(destinationFileName, ici, epsBitonal);
                    }
                }
                else
                    img.Save(destinationFileName, ici, null);
            }
            else
            {
                var src = imageList[0];
                // The first page's format sets the compression for the MultiFrame save that opens
                // the file; e.g. a 1 bpp first page starts the file with CCITT4.
                var isBitonal = src.PixelFormat == PixelFormat.Format1bppIndexed;
                EncoderParameters eps =
                    GetEncoderParameters(isBitonal ? EncoderParams.MultiframeCcitt4 : EncoderParams.Multiframe);

                // Any existing file is removed so the multiframe save starts a new one;
                // File.Delete doesn't throw when the file is missing.
                File.Delete(destinationFileName);

                src.Save(destinationFileName, ici, eps);

                for (var i = 1; i < imageList.Count; i++)
                {
                    var imgX = imageList[i];

                    var eps1 =
                        GetEncoderParameters(imgX.PixelFormat == PixelFormat.Format1bppIndexed
                            ? EncoderParams.FrameDimensionPageCcitt4
                            : EncoderParams.FrameDimensionPage);
                    // SaveAdd on the first image appends imgX as a new page, and each page's own
                    // format decides whether it gets CCITT4 or the encoder default.
                    src.SaveAdd(imgX, eps1);
                }

                EncoderParameters epsF = GetEncoderParameters(EncoderParams.Flush);
                // The Flush call closes the multiframe file, so it has to come after the last
                // SaveAdd.
                src.SaveAdd(epsF);

                // The first image is disposed here, and callers must not use it afterwards; the
                // other images stay open. With a single image, nothing is disposed.
                src.Dispose();
            }

        }

        [Obsolete("Nur Tiff-Dateien können mehrere Bilder enthalten, daher ist ImageFormat überflüssig. CreateTiff(string, string[]) verwenden.")]
        public static void SaveMultipage(string[] imageFiles, string destinationFileName, ImageFormat format)
        {
            // The format argument is ignored: the files always become a TIFF, written with JPEG
            // quality 75 for non-bitonal pages when LibTiff is enabled.
            CreateTiff(destinationFileName, 75, imageFiles);
        }

        /// <summary>
        /// Builds the GDI+ parameter set for one EncoderParams key; the combined keys put the
        /// CCITT4 compression first and the save flag second.
        /// </summary>
        private static EncoderParameters GetEncoderParameters(EncoderParams ep)
        {
            EncoderParameters eps = null;
            switch (ep)
            {
                case EncoderParams.Ccitt4:
                    {
                        eps = new EncoderParameters(1);
                        var epa = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                        eps.Param[0] = epa;
                    }
                    break;

                case EncoderParams.Multiframe:
                    {
                        var epa = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                        eps = new EncoderParameters(1);
                        eps.Param[0] = epa;
                    }
                    break;
                case EncoderParams.FrameDimensionPage:
                    {
                        var epa = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                        eps = new EncoderParameters(1);
                        eps.Param[0] = epa;
                    }
                    break;
                case EncoderParams.MultiframeCcitt4:
                    {
                        var epa = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                        var epa2 = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                        eps = new EncoderParameters(2);
                        eps.Param[0] = epa2;
                        eps.Param[1] = epa;
                    }
                    break;
                case EncoderParams.FrameDimensionPageCcitt4:
                    {
                        var epa = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                        var epa2 = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                        eps = new EncoderParameters(2);
                        eps.Param[0] = epa2;
                        eps.Param[1] = epa;
                    }
                    break;
                case EncoderParams.Flush:
                    {
                        eps = new EncoderParameters(1);
                        var epa = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                        eps.Param[0] = epa;
                    }
                    break;
            }
            return eps;
        }

        /// <summary>
        /// Copies the opened multipage image into a separate
        /// file
        /// </summary>
        internal static Image CloneImage(Image img)
        {
            // Every input, colour included, is thresholded to 1 bpp here, since CCITT4 encodes
            // only bitonal data, and then stored at 300 dpi in a temp file from
            // ScanTempFileManager.
            ImageCodecInfo ici = ImageHelper.GetCodec(ImageFormat.Tiff);
            if (ici == null)
                throw new NotSupportedException("Ein Encoder für das Format TIFF wurde nicht gefunden.");
            EncoderParameters eps = new EncoderParameters(1);
            var epa = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
            eps.Param[0] = epa;
            var tmpImgName = ScanTempFileManager.GetTempFilePath();
            using (var tiff = ImageHelper.ConvertToBitonal(new Bitmap(img)))
            {
                tiff.SetResolution(300f, 300f);
                tiff.Save(tmpImgName, ici, eps);
            }
            // The returned image is loaded from that temp file and keeps it open until disposed;
            // the img passed in is not disposed.
            img = Image.FromFile(tmpImgName);
            return img;
        }

        /// <summary>
        /// Kopiert das Bild als byte[].
        /// </summary>
        public static byte[] CloneImageBytes(Image img)
        {
            // Same conversion as CloneImage, but the encoded TIFF bytes come back from memory
            // rather than from a temp file; only a bitonal 300 dpi copy is returned, never the
            // original pixel depth.
            var ici = ImageHelper.GetCodec(ImageFormat.Tiff);
            if (ici == null)
                throw new NotSupportedException("Ein Encoder für das Format TIFF wurde nicht gefunden.");

            var eps = new EncoderParameters(1);
            var epa = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
            eps.Param[0] = epa;

            using (var stream = new MemoryStream())
            {
                using (var tiff = ImageHelper.ConvertToBitonal(new Bitmap(img)))
                {
                    tiff.SetResolution(300f, 300f);
                    tiff.Save(stream, ici, eps);
                }
                stream.Position = 0;
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Saves a <see cref="System.Drawing.Bitmap"/> and returns an <see cref="System.Drawing.Image"/> object.
        /// Be aware of format restrictions in <see cref="System.Drawing.Image"/>
        /// </summary>
        /// <remarks>
        /// During Save() the ColorPalette are always resetted to a incorrect state for black and white images,
        /// so we can not save the image file from an <see cref="System.Drawing.Image"/> object. This
        /// can be verified with <see cref="System.Drawing.Image.Palette"/> it always contains color values even
        /// at black and white images. After saving the file correctly we're creating an <see cref="System.Drawing.Image"/>
        /// out of the saved image file.
        /// </remarks>
        /// <returns>inmemory <see cref="System.Drawing.Image"/></returns>
        internal static Image SetAndSaveImage(Bitmap bitmap, Twain.ImageInfo imageInfo, out string imgPath)
        {
            // Sends 1 bpp scans to CCITT4 and all others to the default TIFF encoder, using the
            // TWAIN image info's separate horizontal and vertical resolutions.
            if (bitmap.PixelFormat == PixelFormat.Format1bppIndexed)
                return CompressionCcitt4Tiff(bitmap, imageInfo.XResolution, imageInfo.YResolution, out imgPath);
            else
                return StandardTiff(bitmap, imageInfo.XResolution, imageInfo.YResolution, out imgPath);
        }

        internal static Image SetAndSaveImage(Bitmap bitmap, ScanSource scanSource, out string imgPath)
        {
            // This overload applies the scan source's single Dpi value to both axes.
            if (bitmap.PixelFormat == PixelFormat.Format1bppIndexed)
                return CompressionCcitt4Tiff(bitmap, scanSource.Dpi, scanSource.Dpi, out imgPath);
            else
                return StandardTiff(bitmap, scanSource.Dpi, scanSource.Dpi, out imgPath);
        }

        static Image StandardTiff(Bitmap bitmap, float xResolution, float yResolution, out string imgPath)
        {
            // Each call gets a new temp path, returned through imgPath so the caller can find the
            // file; the returned Image holds that file open.
            imgPath = ScanTempFileManager.GetTempFilePath();

            // The resolution is set on the caller's bitmap itself, so the caller sees the change
            // too.
            bitmap.SetResolution(xResolution, yResolution);

            bitmap.Save(imgPath, ImageFormat.Tiff);

            return Image.FromFile(imgPath);
        }

        static Image CompressionCcitt4Tiff(Bitmap bitmap, float xResolution, float yResolution, out string imgPath)
        {
            imgPath = ScanTempFileManager.GetTempFilePath();

            var encoderParameters = new EncoderParameters(1);
            var encoderParameter =
                new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
            encoderParameters.Param[0] = encoderParameter;

            // Setting the resolution before Save stores the scanner's dpi in the written file.
            bitmap.SetResolution(xResolution, yResolution);

            var ici = ImageHelper.GetCodec(ImageFormat.Tiff);
            bitmap.Save(imgPath, ici, encoderParameters);

            return Image.FromFile(imgPath);
        }

        /// <summary>
        /// Writes the given files as pages of one TIFF, in argument order. With LibTiff disabled
        /// the GDI+ encoder is used and jpegQuality plays no part; otherwise TiffExtensions
        /// re-encodes each page as Fax4 when it is 1 bpp and as JPEG at jpegQuality when it is not.
        /// A null or whitespace destination and a null or empty source list are rejected.
        /// </summary>
        public static void CreateTiff(string destinationFileName, int jpegQuality = 75, params string[] sourceNames)
        {
            if (string.IsNullOrWhiteSpace(destinationFileName))
                throw new ArgumentException("Kein Zieldateiname angegeben.", "destinationFileName");
            if (sourceNames == null || sourceNames.Length == 0)
                throw new ArgumentException("Keine Quelldateien angegeben.", "sourceNames");

            if (Settings.IsLibTiffDisabled)
            {
                var ici = ImageHelper.GetCodec(ImageFormat.Tiff);
                if (ici == null)
                    throw new NotSupportedException("Ein Encoder für das Format Tiff wurde nicht gefunden.");
                if (sourceNames.Length == 1)
                {
                    // Multipage ist gar nicht nötig
                    using (var src = Image.FromFile(sourceNames[0]))
                    {
                        if (src.PixelFormat == PixelFormat.Format1bppIndexed)
                        {
                            var epa = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                            var epsBitonal = new EncoderParameters(1);
                            epsBitonal.Param[0] = epa;
                            // ConvertToBitonal works on a 32 bpp copy here, so src stays valid
                            // until its using block ends.
                            using (var tiff = ImageHelper.ConvertToBitonal((Bitmap)src))
                                tiff.Save(destinationFileName, ici, epsBitonal);
                        }
                        else
                            src.Save(destinationFileName, ici, null);
                    }
                }
                else
                {
                    using (var img0 = Image.FromFile(sourceNames[0]))
                    {
                        // As in SaveMultipage, the first page's format picks the compression used
                        // when the file is opened.
                        var isBitonal = img0.PixelFormat == PixelFormat.Format1bppIndexed;

                        var eps = GetEncoderParameters(isBitonal ? EncoderParams.MultiframeCcitt4 : EncoderParams.Multiframe);

                        File.Delete(destinationFileName);

                        img0.Save(destinationFileName, ici, eps);

                        // Later pages are encoded with CCITT4 only when they are bitonal
                        // themselves.
                        for (var i = 1; i < sourceNames.Length; i++)
                        {
                            // Each later file is opened, appended and disposed in turn, so only
                            // the first image and one further page are loaded at a time.
                            using (var img = Image.FromFile(sourceNames[i]))
                            {
                                var eps1 = GetEncoderParameters(img.PixelFormat == PixelFormat.Format1bppIndexed ? EncoderParams.FrameDimensionPageCcitt4 : EncoderParams.FrameDimensionPage);

                                img0.SaveAdd(img, eps1);
                            }
                        }

                        var epa2 = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                        var epsF = new EncoderParameters(1);
                        epsF.Param[0] = epa2;
                        // The flush comes last while img0 is still open; its using disposes it
                        // right after.
                        img0.SaveAdd(epsF);
                    }
                }
            }
            else
            {
                try
                {
                    // The try sits outside the using blocks, so the stream is already closed when
                    // the catch deletes the partly written file.
                    using (var ds = new FileStream(destinationFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 128 * 1024))
                    {
                        using (var dtiff = Tiff.ClientOpen("result", "w", ds, new TiffStream()))
                        {
                            using (var errors = TiffExtensions.RegisterErrorHandler(dtiff))
                            {
                                foreach (var sourceName in sourceNames)
                                {
                                    using (var image = Image.FromFile(sourceName))
                                    {
                                        // LibTiff pages are built from Bitmap pixel data, so other
                                        // Image types such as metafiles are rejected.
                                        var src = image as Bitmap;
                                        if (src == null)
                                            throw new NotSupportedException("Bilder vom Typ " + image.GetType().Name + " werden nicht unterstützt.");
                                        if (image.PixelFormat == PixelFormat.Format1bppIndexed)
                                            TiffExtensions.AddFax4Page(dtiff, src);
                                        else
                                            TiffExtensions.AddJpegPage(dtiff, src, jpegQuality);
                                        // WriteDirectory closes each page before the next source
                                        // is added; a failure is thrown as the error handler's
                                        // last message.
                                        if (!dtiff.WriteDirectory())
                                            throw errors.GetLastError("WriteDirectory");
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    FileSystem.Path.TryDeleteFile(destinationFileName);
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes one bitmap as a single-page TIFF, as Fax4 for 1 bpp and as JPEG at jpegQuality
        /// otherwise, and deletes the destination when any step throws.
        /// </summary>
        public static void CreateTiff(Bitmap source, string destinationFileName, int jpegQuality = 75)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (string.IsNullOrWhiteSpace(destinationFileName))
                throw new ArgumentException("Kein Zieldateiname angegeben.", "destinationFileName");
  
            try
            {
				 using (var ds = new FileStream(destinationFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 128 * 1024))
	            {
	                using (var dtiff = Tiff.ClientOpen("result", "w", ds, new TiffStream()))
	                {
                        // Because of the nesting, the error handler registration is disposed
                        // before the Tiff, and the Tiff before the stream.
                        using (TiffExtensions.RegisterErrorHandler(dtiff))
                        {
                            if (source.PixelFormat == PixelFormat.Format1bppIndexed)
                                TiffExtensions.AddFax4Page(dtiff, source);
                            else
                                TiffExtensions.AddJpegPage(dtiff, source, jpegQuality);
                        }
	                }
				}
            }
            catch
            {
                FileSystem.Path.TryDeleteFile(destinationFileName);
                throw;
            }
        }
    }
}
