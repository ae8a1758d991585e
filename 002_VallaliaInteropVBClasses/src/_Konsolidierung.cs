#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Default interface of KonsolidierungClass, with the members the class implements. Its type library GUID is not
    /// known here, so it is declared without one.
    /// </summary>
    public interface _Konsolidierung
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        short Konsolidiere(ref int ParentHandle, [MarshalAs(UnmanagedType.BStr)] ref string LW, ref double MdNr);
    }
}
