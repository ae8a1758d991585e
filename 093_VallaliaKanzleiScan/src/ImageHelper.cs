using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Vallalia.IO;
using System.IO;


namespace Vallalia.Kanzlei.Scan
{
    internal static class ImageHelper
    {
        /// <summary>
        /// Erhält die für das Bild max mögliche Größe für ein PictureBox
        /// </summary>
        /// <param name="src">Grösse des Bildes</param>
        /// <param name="dest">Max. Grösse der PictureBox</param>
        /// <returns></returns>
        public static Size GetScaledSize(Size src, Size dest)
        {
            if (src.Width > dest.Width || src.Height > dest.Height)
            {
                float ratio = (float)Math.Min((float)dest.Width / (float)src.Width, (float)dest.Height / (float)src.Height);
                int width = (int)Math.Truncate((src.Width - 0f) * ratio);
                int height = (int)Math.Truncate((src.Height - 0f) * ratio);
                return new Size(width, height);
            }

            return src;
        }

        /// <summary>
        /// Konvertiert das Bild von 32Bits in ein 1Bit Bild
        /// Nach Zeichnung wird das Eingabe-Bildmaterial geschlossen
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Bitmap ConvertToBitonal(Bitmap original)
        {
            Bitmap source = null;

            //Erste wenn das Original nicht im 32-Bit Format vorliegt, konvertieren
            if (original.PixelFormat != PixelFormat.Format32bppArgb)
            {
                // Non-32-bit sources are first drawn onto a 32bpp ARGB copy at the same resolution
                // so the pixel loop can assume 4 bytes per pixel.
                source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
                source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                using (Graphics graphics = Graphics.FromImage(source))
                    graphics.DrawImageUnscaled(original, 0, 0);
            }
            else source = original;

            //Daten des 32-Bit Bildes abrufen
            BitmapData data32 = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int size = data32.Stride * data32.Height;
            byte[] data = new byte[size];
            Marshal.Copy(data32.Scan0, data, 0, size);
            source.UnlockBits(data32);

            //Neues 1-Bit Bild erzeugen
            Bitmap dest = new Bitmap(source.Width, source.Height, PixelFormat.Format1bppIndexed);
            dest.SetResolution(source.HorizontalResolution, source.VerticalResolution);

            //Daten aus dem 1-Bit Bild holen
            BitmapData data1 = dest.LockBits(new Rectangle(0, 0, dest.Width, dest.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            size = data1.Stride * data1.Height;
            byte[] result = new byte[size];

            int o32 = 0;
            int o1 = 0;

            int thresc = 500;
            int width = source.Width;
            int height = source.Height;
            int tmp_d;
            int c = 128;
            byte val = 0;

            for (int y = 0; y < height; y++)
            {
                // Rows are addressed by stride because stride can exceed width times bytes per
                // pixel.
                o32 = y * data32.Stride;
                o1 = y * data1.Stride;
                val = 0;
                c = 128;

                for (int x = 0; x < width; x++)
                {
                    // Bytes at offsets 0 to 2 (blue, green, red) of each 4-byte pixel are added;
                    // the alpha byte at offset 3 is left out.
                    tmp_d = data[o32] + data[o32 + 1] + data[o32 + 2];
                    if (tmp_d > thresc)
                        val += (byte)c;

                    // Bits are packed from the most significant bit; after 8 pixels the byte is
                    // stored and the mask restarts at 128.
                    if (c == 1)
                    {
                        result[o1] = val;
                        o1++;
                        val = 0;
                        c = 128;
                    }
                    else
                        c >>= 1;

                    o32 += 4;
                }

                // A partly filled last byte of the row is still written out when the width is not
                // a multiple of 8.
                if (c != 128)
                    result[o1] = val;
            }

            Marshal.Copy(result, 0, data1.Scan0, size);
            dest.UnlockBits(data1);

            // When the input was already 32bpp ARGB, source is the original itself, so the
            // caller's bitmap is disposed here.
            source.Dispose();
            source = null;
            GC.Collect();
            return dest;
        }

        /// <summary>
        /// Returns null when no installed encoder matches the format.
        /// </summary>
        public static ImageCodecInfo GetCodec(ImageFormat format)
        {
            ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < info.Length; i++)
            {
                ImageCodecInfo cur = info[i];
                if (cur.FormatID == format.Guid)
                    return cur;
            }
            return null;
        }


        /// <summary>
        /// Löscht Seiten aus der Datei
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="pages"></param>
        public static void DeletePages(string filename, System.Collections.Generic.List<int> pages)
        {
            Image img;

            img = Image.FromFile(filename);
            System.Collections.Generic.List<Image> frames = new System.Collections.Generic.List<Image>();

            int pagecount = img.GetFrameCount(FrameDimension.Page);

            for (int k = 0; k < pagecount; k++)
            {
                if (pages.Contains(k) == false)
                {
                    //Das Prinzip: immer nur einen Frame gleichzeitig beachten
                    //Das ist schneller und weniger Speicherhungrig
                    img.SelectActiveFrame(FrameDimension.Page, k);
                    // Each kept page is copied into its own bitmap while its frame is active.
                    frames.Add(new Bitmap(img));
                } 
            }

            string newname = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), "hmdscan", ".tif");
            // If every page is deleted no new file is written, and the original is only moved
            // away.
            if (frames.Count > 0)
                ImageManager.SaveMultipage(frames, newname, ImageFormat.Tiff);

            img.Dispose();
            foreach (Image frame in frames)
                frame.Dispose();

            System.IO.File.Move(filename, Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), "hmdscan_orig", ".tif"));
            if (frames.Count > 0)
                System.IO.File.Move(newname, filename);
        }

    }
}
