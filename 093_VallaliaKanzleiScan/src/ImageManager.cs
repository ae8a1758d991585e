/*
 * Writes scanned images as TIFF, either to a file or into a byte array, and makes a copy of an
 * image by encoding it to TIFF and decoding it again. GetMultipageTiff picks a temporary file name
 * and passes it to SaveMultipage. SaveMultipage runs each page through
 * ImageHelper.ConvertToBitonal and encodes it with CCITT4. When there are several pages, the first
 * converted image holds the multi-frame encode open until the final flush. SaveImage, CloneImage
 * and CloneImageBytes use LZW for any pixel format other than 1 bpp indexed and CCITT4 for 1 bpp.
 * They change the resolution of the caller's image to 300 dpi wherever they call SetResolution.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Scan
{
    public class ImageManager
    {
        /// <summary>
        /// Erstellt eine temporäre TIFF-Datei aus den angegeben <see cref="Image"/>-Objekten.
        /// </summary>
        /// <param name="images">Ein Array mit <see cref="Image"/>-Objekten, die in die Datei gespeichert werden.</param>
        /// <returns>Der Name der erstellten Datei.</returns>
        /// <exception cref="ArgumentException"><paramref name="images"/> enthält keine Elemente.</exception>
        public static string GetMultipageTiff(Image[] images)
        {
            // The caller owns the returned file and has to delete it, because nothing here removes
            // it after a successful save.
            string tempFile = null;
            try
            {
                tempFile = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "hmdscan", "tif");
                SaveMultipage(images, tempFile, ImageFormat.Tiff);
                return tempFile;
            }
            catch
            {
                // Any failure deletes the partly written file, including the ArgumentException
                // thrown for an empty array. The bare throw then rethrows the original exception
                // with its stack trace. The null check covers a failure inside CreateTempFileName,
                // when tempFile has not been set yet.
                if (!String.IsNullOrEmpty(tempFile) && File.Exists(tempFile))
                    File.Delete(tempFile);
                throw;
            }
        }

        public static void SaveMultipage(IEnumerable<Image> images, string destinationFileName, ImageFormat format)
        {
           // The encoder is looked up before the input is read, so an unsupported format throws
           // NotSupportedException even when the sequence is empty.
           ImageCodecInfo encoder = ImageHelper.GetCodec(format);
            if (encoder == null)
                throw new NotSupportedException(String.Format("Ein Encoder für das Format {0} wurde nicht gefunden.", format));
            // Copying into a list enumerates the sequence once and gives the count that chooses
            // between the single-page and multi-frame paths. Each element is cast to Bitmap, so an
            // Image that is not a Bitmap throws InvalidCastException. The input images are never
            // disposed here.
            List<Image> imageList = new List<Image>(images);
            if (imageList.Count == 0)
                throw new ArgumentException("Es wurden keine Bilder angegeben.");

            // A single page needs no save flags: one Save with CCITT4 writes the whole file, and
            // the converted copy is disposed right after.
            if (imageList.Count == 1)
            {
                EncoderParameters parameters = new EncoderParameters(1);
                Encoder enc = Encoder.Compression;
                EncoderParameter p = new EncoderParameter(enc, (long)EncoderValue.CompressionCCITT4);
                parameters.Param[0] = p;
                using (Image result = ImageHelper.ConvertToBitonal((Bitmap)imageList[0]))
                    result.Save(destinationFileName, encoder, parameters);
            }
            else
            {
                Encoder saveFlag = Encoder.SaveFlag;
                Encoder enc = Encoder.Compression;

                // Multi-frame TIFF needs this sequence: Save with MultiFrame for the first page,
                // SaveAdd with FrameDimensionPage for each further page, and a final SaveAdd with
                // Flush to close the file.
                EncoderParameter sps = new EncoderParameter(saveFlag, (long)EncoderValue.MultiFrame);
                EncoderParameter p = new EncoderParameter(enc, (long)EncoderValue.CompressionCCITT4);

                EncoderParameters parameters = new EncoderParameters(2);
                parameters.Param[0] = p;
                parameters.Param[1] = sps;          //first image

                // Removes any earlier file at the destination before the first frame is written.
                // File.Delete does nothing when the file does not exist.
                File.Delete(destinationFileName);
                // firstImage has to stay undisposed until after the flush, because every SaveAdd
                // appends through the encoder that its Save opened.
                Image firstImage = ImageHelper.ConvertToBitonal((Bitmap)imageList[0]);
                firstImage.Save(destinationFileName, encoder, parameters);
                for (int x = 1; x < imageList.Count; x++)
                {
                    // New parameters are built for every page. For three images the loop runs with
                    // x = 1 and x = 2, which appends pages two and three.
                    sps = new EncoderParameter(saveFlag, (long)EncoderValue.FrameDimensionPage);
                    p = new EncoderParameter(enc, (long)EncoderValue.CompressionCCITT4);

                    parameters.Param[0] = p;
                    parameters.Param[1] = sps;                                          //all other 

                    using (Image imageToAdd = ImageHelper.ConvertToBitonal((Bitmap)imageList[x]))
                        firstImage.SaveAdd(imageToAdd, parameters);
                }
                sps = new EncoderParameter(saveFlag, (long)EncoderValue.Flush);
                parameters.Param[0] = sps;
                firstImage.SaveAdd(parameters);      //flush
                firstImage.Dispose();
            }
        }

        public static void SaveImage(string fileName, Image img)
        {
            ImageCodecInfo codec = ImageHelper.GetCodec(ImageFormat.Tiff);
            EncoderParameters encParams = new EncoderParameters(1);
            PixelFormat pf = img.PixelFormat;
            // Only the 1 bpp branch sets 300 dpi, and it sets it on the caller's image. Other
            // formats keep their resolution and are stored with LZW.
            if (pf != PixelFormat.Format1bppIndexed)
            {
                encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
                img.Save(fileName, codec, encParams);
            }
            else
            {
                encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                ((Bitmap)img).SetResolution(300, 300);
                img.Save(fileName, codec, encParams);
            }
        }

        public static Image CloneImage(Image img)
        {
            ImageCodecInfo codec = ImageHelper.GetCodec(ImageFormat.Tiff);
            EncoderParameters encParams = new EncoderParameters(1);

            // Path.GetTempFileName creates an empty file in the temp folder. The image is encoded
            // into that file and decoded back, so the result shares no bitmap data with img. Both
            // branches set the caller's image to 300 dpi before saving.
            string TempPath = Path.GetTempFileName();

            PixelFormat pf = img.PixelFormat;
            if (pf != PixelFormat.Format1bppIndexed)
            {
                encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
                ((Bitmap)img).SetResolution(300, 300);
                img.Save(TempPath, codec, encParams);
            }
            else
            {
                encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                ((Bitmap)img).SetResolution(300, 300);
                img.Save(TempPath, codec, encParams);
            }
            // Image.FromFile keeps the temp file open for as long as the returned image lives, so
            // the caller has to dispose the image to release the file.
            img = Image.FromFile(TempPath);
            return img;
        }

        public static byte[] CloneImageBytes(Image img)
        {
            ImageCodecInfo codec = ImageHelper.GetCodec(ImageFormat.Tiff);
            EncoderParameters encParams = new EncoderParameters(1);

            // Uses the same compression choice and 300 dpi setting as CloneImage but writes to
            // memory. ToArray returns the complete encoded TIFF as a new array.
            using (MemoryStream stream = new MemoryStream())
            {
                PixelFormat pf = img.PixelFormat;
                if (pf != PixelFormat.Format1bppIndexed)
                {
                    encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
                    ((Bitmap)img).SetResolution(300, 300);
                    img.Save(stream, codec, encParams);
                }
                else
                {
                    encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                    ((Bitmap)img).SetResolution(300, 300);
                    img.Save(stream, codec, encParams);
                }

                stream.Position = 0;
                return stream.ToArray();
            }
        }
    }
}
