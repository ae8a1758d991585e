/*
 * Declares a COM dual interface with a single Report method that an external COM object carries
 * out and that returns a double.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("3D5B2911-880E-4598-9A17-8DA208BFAD48")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Report
    {
        /// <summary>
        /// All four arguments are in/out, so the object may overwrite each of them and the caller
        /// sees those changes. C# therefore needs assignable variables here, not literals.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        double Report([In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string AppLw, [In(), Out()] ref double MandantenNummer, [In(), Out()] ref int PapaHwnd, [In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string FibuStr);
    }
}
