// Stand-in for the outside image library BmImageProcessing (no package serves it): the blank-page check that the WIA
// scan (092 WIAController) calls to drop empty pages. Counts the dark pixels of the page; the quality level the
// caller passes (its enum, taken as its number) makes the check stricter for higher levels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BmImageProcessing
{
    public static class ImageExtensions
    {
        /// <summary>True when at most a small share of the page's pixels is dark (ink).</summary>
        public static bool IsBlankPage(this Bitmap bitmap, Enum quality)
        {
            if (bitmap == null) throw new ArgumentNullException(nameof(bitmap));

            // Share of dark pixels up to which a page counts as blank: 0.3 %, less for higher levels.
            double limit = 0.003 / (1 + Math.Max(0, Convert.ToInt32(quality)));

            using (Bitmap argb = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(argb))
                {
                    g.Clear(Color.White);
                    g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
                }

                BitmapData data = argb.LockBits(new Rectangle(0, 0, argb.Width, argb.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    byte[] row = new byte[argb.Width * 4];
                    long dark = 0;
                    for (int y = 0; y < argb.Height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                        for (int x = 0; x < row.Length; x += 4)
                        {
                            // luminance of B, G, R
                            int lum = (row[x] * 114 + row[x + 1] * 587 + row[x + 2] * 299) / 1000;
                            if (lum < 128) dark++;
                        }
                    }
                    return dark <= limit * argb.Width * argb.Height;
                }
                finally
                {
                    argb.UnlockBits(data);
                }
            }
        }
    }
}
