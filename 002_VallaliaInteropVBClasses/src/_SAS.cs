/*
 * Declares a COM dual interface with one import method, carried out by an external COM object,
 * that returns a 16-bit short.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("8539F56B-6244-44A7-84DB-BEE77C557C9A")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _SAS
    {
        /// <summary>
        /// ParentHandle and LW are passed by reference, so the callee can change both. The window
        /// handle travels as a 32-bit int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        short SASImport([In(), Out()] ref int ParentHandle, [In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string LW);
    }
}
