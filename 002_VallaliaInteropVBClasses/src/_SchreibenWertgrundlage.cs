/*
 * Declares a COM dual interface with one method that passes a value, its scope and flags to an
 * external COM object and gets an int back.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("E687F9AA-D230-4941-AFD3-E945CB78C860")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _SchreibenWertgrundlage
    {
        /// <summary>
        /// Wert is marshaled as COM CURRENCY, so it must fit within about ±922 trillion with four
        /// decimals, or conversion throws an OverflowException. VeranlagungsZR is single precision.
        /// Bezeichnung, Cleanup and WGInEuro default to an empty string and false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809349)]
        int SchreibenWertgrundlage([In()][MarshalAs(UnmanagedType.BStr)] string PrgLw, [In()] double CurMandant, [In()] int ProcAuftrId, [In()] int Einkunftsart, [In()] float VeranlagungsZR, [In()][MarshalAs(UnmanagedType.Currency)] decimal Wert, [In()][MarshalAs(UnmanagedType.BStr)] string Bezeichnung = "", [In()] bool Cleanup = false, [In()] bool WGInEuro = false);
    }
}
