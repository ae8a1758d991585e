/*
 * Declares a COM dual interface with a single method that returns a double and takes most of its
 * arguments as VARIANTs. The external COM object decides how it interprets their types.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("3F2CFBF0-2202-4C3A-98D3-257663233322")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Sachkonten
    {
        /// <summary>
        /// Each optional argument is a by-reference VARIANT, so the caller may pass a value of any
        /// type. Because each one is in/out, the callee can write back a value of a different type.
        /// Omitted arguments are sent as missing, not as empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        double ShowSachkontenDaten([In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string AppLw, [In(), Out()][Optional()][MarshalAs(UnmanagedType.Struct)] ref object SkontoNr, [In(), Out()][Optional()][MarshalAs(UnmanagedType.Struct)] ref object MdNr, [In(), Out()][Optional()][MarshalAs(UnmanagedType.Struct)] ref object Kontenplan, [In(), Out()][Optional()][MarshalAs(UnmanagedType.Struct)] ref object BearbeitenErlauben, [In(), Out()][Optional()][MarshalAs(UnmanagedType.Struct)] ref object Selektion, [In(), Out()][Optional()][MarshalAs(UnmanagedType.Struct)] ref object titel);
    }
}
