/*
 * Extension method that asks the Windows shell for the icon associated with a file and returns it
 * as a large or small Bitmap. A zero return from SHGetFileInfo gives null, and any exception is
 * traced and also turned into null.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Os;

namespace Vallalia.Common.OsTools.Io
{
    [PublicAPI]
    public static class FileExtensionsEx
    {
        /// <summary>
        /// Ermittelt das dem Filetyp zugeordnete Icon
        /// </summary>
        /// <param name="fileName">Name einer Datei, von der das Icon ermittelt werden soll</param>
        /// <param name="large">false=Klein, true=Gross</param>
        /// <returns>Bitmap vom Icon oder null, falls keins ermittelt werden konnte</returns>
        public static Bitmap GetFileIcon(this string fileName, bool large)
        {
            try
            {
                NativeMethods.ShFileInfo shinfo = new NativeMethods.ShFileInfo();
                // The struct size is passed so the shell knows how much of shinfo it may fill.
                int cbFileInfo = Marshal.SizeOf(shinfo);
                NativeMethods.ShGetFileInfoFlags flags;
                if (large)
                {
                    flags = NativeMethods.ShGetFileInfoFlags.Icon;
                }
                else
                {
                    flags = (NativeMethods.ShGetFileInfoFlags.Icon | NativeMethods.ShGetFileInfoFlags.SmallIcon);
                }

                IntPtr retVal = NativeMethods.SHGetFileInfo(fileName, 128, ref shinfo, (uint)cbFileInfo, flags);
                if (retVal == IntPtr.Zero)
                {
                    return null;
                }

                // The Bitmap is created before the native icon handle is destroyed, so the caller
                // receives a standalone Bitmap and no icon handle is left open.
                Icon i = Icon.FromHandle(shinfo.hIcon);
                Bitmap b = i.ToBitmap();
                NativeMethods.DestroyIcon(i.Handle);
                i.Dispose();
                return b;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Error getting icon: {ex}");
                return null;
            }
        }
    }
}
