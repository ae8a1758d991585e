/*
 * Declares a COM dual interface with three methods served by an external COM object. Two return
 * amounts for a numbered entry, and one opens a window under a parent handle. The amounts come
 * back as COM CURRENCY and arrive as decimal.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("21A255F2-3678-40CD-BA43-62160E62A3DC")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Sachbearbeiter
    {
        /// <summary>
        /// CURRENCY is a 64-bit fixed-point value with four decimal places, so the returned decimal
        /// never has more than four fractional digits. AppDrv is by reference and may be changed by
        /// the callee.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal VSatzExtern([In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string AppDrv, [In()] int Nummer);

        /// <summary>
        /// Has the same signature as VSatzExtern; only the vtable slot and DispId tell the two
        /// apart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal VSatzIntern([In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string AppDrv, [In()] int Nummer);

        /// <summary>
        /// SbNr and NurAuswahl are optional without defaults, so omitting them sends 0 and false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        int ShowStamm([In()] int ParentHandle, [In()][MarshalAs(UnmanagedType.BStr)] string AppLw, [In(), Optional()] int SbNr, [In(), Optional()] bool NurAuswahl);
    }
}
