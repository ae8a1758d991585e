/*
 * Declares a hidden dual COM interface with a single method whose result comes back as a VARIANT.
 */
namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden), Guid("546101E2-21EB-44A3-B050-EEB8FD660058")]
    [ComImport]
    public interface _Rating
    {
        /// <summary>
        /// All four arguments are passed by reference in both directions, so values the server
        /// writes back replace the caller's variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030000)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object RatingUebersicht([In, Out, MarshalAs(UnmanagedType.I4)] ref int HWnd, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string LW, [In, Out, MarshalAs(UnmanagedType.R8)] ref double MdNr, [In, Out] ref int SbNr);
    }
}
