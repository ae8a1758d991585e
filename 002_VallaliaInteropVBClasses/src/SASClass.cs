/*
 * Exposes a creatable COM import component. Its one method takes a window handle and a drive
 * string by reference, so the call may rewrite both, and it returns a 16-bit result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("88165A57-E797-4B79-98D0-F264597D33FA")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class SASClass : _SAS, SAS
    {
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern short SASImport([In(), Out()] ref int ParentHandle, [In(), Out(), MarshalAs(UnmanagedType.BStr)] ref string LW);
    }
}
