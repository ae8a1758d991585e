/*
 * Wraps a creatable COM class with one call, ShowExport. It takes an int handle and a string by
 * ref and returns an int, and both arguments can come back changed.
 */
namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("D2991016-8CB2-4987-AB3B-4948B70BC03F"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None)]
    public class ExportEurodataClass : _ExportEurodata, ExportEurodata
    {
        [DispId(0x60050002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ShowExport([In, Out] ref int ParentHandle, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string LW);
    }
}
