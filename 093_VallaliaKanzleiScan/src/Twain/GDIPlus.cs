using System;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Turns the DIB handle of a TWAIN native transfer into a bitmap, written from
    /// InternalTwainController.TransferPictures. After a native transfer the application owns the
    /// handle, so it is freed here once the pixels are copied.
    /// </summary>
    internal static class GDIPlus
    {
        internal static Bitmap BitmapFromDIB(IntPtr dibHandle)
        {
            if (dibHandle == IntPtr.Zero)
                return null;

            TwainMemManager memManager = TwainMemManager.FromIdentity(new Identity());
            try
            {
                return ImageHelper.BitmapFormDibHandle(dibHandle, memManager);
            }
            finally
            {
                memManager.FreeMem(dibHandle);
            }
        }
    }
}
