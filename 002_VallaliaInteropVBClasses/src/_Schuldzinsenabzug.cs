/*
 * Declares a COM dual interface whose two methods exchange arrays of doubles with an external COM
 * object and return an int.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("1AE3297B-402F-4C60-8AA1-F308E97D3B08")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Schuldzinsenabzug
    {
        /// <summary>
        /// Each array is passed as a SAFEARRAY by reference, so the callee can fill or replace it.
        /// The caller's variable may then refer to a new array of a different length.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        int GetSpaltenWerte([In(), Out()] ref double[] SpaltenWerte, [In(), Out()] ref double[] Eingangswerte, [In(), Out()] ref double[] NichAbsetzbareBa);

        /// <summary>
        /// Jahr is a 16-bit short. PrgLw, Mandant and Jahr are all in/out, so the callee may change
        /// them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        int GetSpaltenWerteEx([In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string PrgLw, [In(), Out()] ref double Mandant, [In(), Out()] ref short Jahr, [In(), Out()] ref double[] SpaltenWerte);
    }
}
