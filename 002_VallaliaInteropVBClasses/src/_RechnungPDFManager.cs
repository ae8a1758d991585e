/*
 * Declares a COM dual interface with two methods, Init and CreatePDF, both served by an external
 * COM object that reports success as a COM boolean. The shown code enforces no order between the
 * two calls.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.Guid("6764A890-AD8B-4B8C-B3C7-FE977062CA00")]
    public interface _RechnungPDFManager
    {
        /// <summary>
        /// These DispIds must stay equal to the type library's entries; they are not renumbered to
        /// match the sibling interfaces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        bool Init([In()][MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int Bereichsnummer);

        /// <summary>
        /// Vorl and Storniert arrive as COM booleans, and PDFFileName is passed as an input-only
        /// BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        bool CreatePDF([In()] int RgNr, [In()] int Firma, [In()] bool Vorl, [In()] bool Storniert, [In()][MarshalAs(UnmanagedType.BStr)] string PDFFileName);
    }
}
