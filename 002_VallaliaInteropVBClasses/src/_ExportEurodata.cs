#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Default interface of ExportEurodataClass, with the members the class implements. Its type library GUID is not
    /// known here, so it is declared without one.
    /// </summary>
    public interface _ExportEurodata
    {
        [DispId(0x60050002), MethodImpl(MethodImplOptions.InternalCall)]
        int ShowExport([In, Out] ref int ParentHandle, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string LW);
    }
}
