using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Splits multi-page TIFF files into one file per page with GDI+.
    /// </summary>
    internal class ImageConverter
    {
        /// <summary>
        /// Gibt einen Pfad auf eine existierende TIFF-Datei und teilt diese in einzelne TIFF-Dateien auf
        /// </summary>
        /// <param name="tiffPfad">Pfad auf die TIFF-Datei die gesplittet werden soll!</param>
        /// <param name="outPutDirectory">Pfad zum Ausgabe Verzeichnis für die gesplitteten TIFF-Dateien</param>
        /// <param name="deleteFromFile">Wenn auf true gesetzt, wird das TIFF nach dem Splittvorgang gelöscht!</param>
        public static List<string> SplitTiffImage(string tiffPfad, string outPutDirectory, bool deleteFromFile)
        {
            // Example: "scan.tif" with three pages gives scan_0.tif, scan_1.tif and scan_2.tif in
            // outPutDirectory.
            return SplitTiffImage(new FileInfo(tiffPfad), outPutDirectory, deleteFromFile);
        }

        /// <summary>
        /// Gibt die FileInfo auf eine existierende TIFF-Datei und teilt diese in einzelne TIFF-Dateien auf
        /// </summary>
        /// <param name="fileFrom">FileInfo zur TIFF-Datei die gesplittet werden soll!</param>
        /// <param name="outPutDirectory">Pfad zum Ausgabe Verzeichnis für die gesplitteten TIFF-Dateien</param>
        /// <param name="deleteFromFile">Wenn auf true gesetzt, wird das TIFF nach dem Splittvorgang gelöscht!</param>
        public static List<string> SplitTiffImage(FileInfo fileFrom, string outPutDirectory, bool deleteFromFile)
        {
            List<string> files = new List<string>();
            try
            {
                // Image.FromFile keeps the file locked until disposal, so the source can only be
                // deleted after this block.
                using (Image imgPhoto = Image.FromFile(fileFrom.FullName))
                {
                    // Only the first frame dimension is used, which for TIFF holds the pages.
                    FrameDimension dimension = new FrameDimension(imgPhoto.FrameDimensionsList[0]);

                    int frameNum = imgPhoto.GetFrameCount(dimension);

                    int index = 0;
                    for (int ff = 0; ff < frameNum; ff++)
                    {
                        imgPhoto.SelectActiveFrame(dimension, index);
                        EncoderParameters encoderParms = new EncoderParameters(1);

                        // One-bit images get CCITT Group 4 compression, everything else LZW; the
                        // pixel format is read after the frame is selected.
                        switch (imgPhoto.PixelFormat)
                        {
                            case PixelFormat.Format1bppIndexed:
                                encoderParms.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                                break;
                            default:
                                encoderParms.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
                                break;
                        }
                        
                        ImageCodecInfo tiffEnconderInfo = GetEncoderInfo("image/tiff");

                        string name = string.Format("{0}_{1}.tif", Path.GetFileNameWithoutExtension(fileFrom.Name), ff.ToString());
                        // Existing files with the same name in the output directory are
                        // overwritten.
                        imgPhoto.Save(Path.Combine(outPutDirectory, name), tiffEnconderInfo, encoderParms);
                        files.Add(Path.Combine(outPutDirectory, name));
                        index++;
                    }
                }

                if (deleteFromFile)
                {
                    fileFrom.Delete();
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced: the returned list holds the pages written so far and the
                // source is kept.
                Trace.TraceError("ImageConverter -> SplittTiffImage: {0}", ex);
            }

            return files;
        }

        private static ImageCodecInfo GetEncoderInfo(string mimetype)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo enc in encoders)
            {
                // The MIME type is compared in lower case, so the argument must be lower case.
                if (enc.MimeType.ToLower().Equals(mimetype))
                {
                    return enc;
                }
            }

            return null;
        }

    }
}
