/*
 * P/Invoke declarations for the TWAIN source manager, Win32 global memory, message information,
 * GDI drawing and GDI+ bitmap creation. Every TWAIN entry binds to ordinal 1 of twain_32.dll under
 * a different managed signature. These signatures differ only in how the last argument is
 * marshalled, whether a window handle, an identity, a status, a capability, an image handle or an
 * image information record, which matches what the data group, attribute and message select.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain {
    // http://source.winehq.org/git/wine.git/blob/HEAD:/dlls/twain_32/dsm.c
    internal class UnsafeNativeMethods {

        #region Twain

        /// <summary>
        /// The last argument is passed by reference, so the entry point gets the address of a
        /// pointer-sized value, for example a parent window handle.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceManagerParent([In, Out] Identity origin, IntPtr zeroptr, DataGroups dg, DataAttributes dat, Messages msg, ref IntPtr refptr);

        /// <summary>
        /// The second identity is both input and output, so the manager can fill it in, for example
        /// when a source is selected or opened.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceManagerIdentity([In, Out] Identity origin, IntPtr zeroptr, DataGroups dg, DataAttributes dat, Messages msg, [In, Out] Identity idds);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceManagerStatus([In, Out] Identity origin, IntPtr zeroptr, DataGroups dg, DataAttributes dat, Messages msg, [In, Out] Status dsmstat);

        /// <summary>
        /// Addressed to a source: the second argument is the destination identity instead of a null
        /// pointer.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceUserInterface([In, Out] Identity origin, [In, Out] Identity dest, DataGroups dg, DataAttributes dat, Messages msg, UserInterface guif);

        /// <summary>
        /// The event record is passed by reference so the source can return its message to the
        /// caller.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceEvent([In, Out] Identity origin, [In, Out] Identity dest, DataGroups dg, DataAttributes dat, Messages msg, ref EventMessage evt);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceStatus([In, Out] Identity origin, [In]Identity dest, DataGroups dg, DataAttributes dat, Messages msg, [In, Out]Status dsmstat);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceCapability([In, Out] Identity origin, [In]Identity dest, DataGroups dg, DataAttributes dat, Messages msg, [In, Out] Capability capa);

        /// <summary>
        /// On return, hbitmap holds a handle to the transferred image, which the caller must then
        /// release.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceImageXfer([In, Out] Identity origin, [In]Identity dest, DataGroups dg, DataAttributes dat, Messages msg, ref IntPtr hbitmap);

        /// <summary>
        /// The pending-transfer record is filled in by the source, which reports how many transfers
        /// are still waiting.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourcePendingXfer([In, Out] Identity origin, [In]Identity dest, DataGroups dg, DataAttributes dat, Messages msg, [In, Out] PendingXfers pxfr);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        internal static extern ReturnCodes DataSourceImageInfo([In, Out] Identity origin, [In] Identity destination, 
            DataGroups dataGroup, DataAttributes dataAttributeType, Messages message, [In, Out] ImageInfo imageInfo);
        #endregion

        #region Kernel32

        /// <summary>
        /// Returns a handle to a block of global memory. Capability uses a movable,
        /// zero-initialized block, so the memory must be locked before it is written.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalAlloc(int flags, int size);

        /// <summary>
        /// The pointer returned stays valid only until GlobalUnlock is called on the same handle.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern bool GlobalUnlock(IntPtr handle);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalFree(IntPtr handle);
 
        [DllImport("kernel32.dll", ExactSpelling = true)]
        public static extern int GetLastError();

        #endregion

        #region User32

        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern int GetMessagePos();

        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern int GetMessageTime();

        #endregion

        #region Gdi

        [DllImport("gdi32.dll", ExactSpelling = true)]
        internal static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

        /// <summary>
        /// No exact spelling is given, so CharSet.Auto lets the runtime pick the ANSI or Unicode
        /// export.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr CreateDC(string szdriver, string szdevice, string szoutput, IntPtr devmode);

        [DllImport("gdi32.dll", ExactSpelling = true)]
        internal static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Copies a device-independent bitmap's pixels into a rectangle on a device context,
        /// stretching them when the source and destination sizes differ.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern int StretchDIBits(IntPtr DeviceContextPointer, int DestinationX, int DestinationY, int DestinationWidth, int DestinationHeight, int SourceX, int SourceY, int SourceWidth, int SourceHeight, IntPtr BitmapBits, IntPtr BitmapData, int Usage, int RasterOperationCode);

        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern IntPtr SelectObject(IntPtr deviceContextPointer, IntPtr objectPointer);

        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern bool DeleteObject(IntPtr objectPointer);

        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr deviceContextPointer);

        #endregion

        /// <summary>
        /// Builds a GDI+ bitmap from a bitmap info header and its pixel bits. The int result is a
        /// GDI+ status, where 0 means success.
        /// </summary>
        [DllImport("GdiPlus.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern int GdipCreateBitmapFromGdiDib(IntPtr pBIH, IntPtr pPix, out IntPtr pBitmap);

    }
}
