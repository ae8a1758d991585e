/*
 * Declares the shell thumbnail-extraction interface: GetLocation sets up path, size, colour depth
 * and flags, then Extract returns a native bitmap handle as IntPtr.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Interop
{
    [ComImport]
    [Guid("BB2E617C-0920-11d1-9A0B-00C04FC2D6C1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IExtractImage
    {
        void GetLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszPathBuffer, int cch, ref int pdwPriority, ref SIZE prgSize, int dwRecClrDepth, ref int pdwFlags);
        void Extract(out IntPtr phBmpThumbnail);
    }
}
