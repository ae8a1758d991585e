/*
 * Declares the COM interface of a Sachbearbeiter, whose one member returns that user's privileges
 * as a PrivilegeCollection wrapper.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType((short) 0x10d0), Guid("B69F279A-DA24-44F1-ABE9-C19E3F766B17"), ComImport]
    public interface _Sachbearbeiter
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000C)][return: MarshalAs(UnmanagedType.Interface)]
        PrivilegeCollection GetPrivilegies();
    }
}
