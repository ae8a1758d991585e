/*
 * Declares the COM interface of a group. It returns the group's members as a Sachbearbeiter array
 * and its privileges as a PrivilegeCollection wrapper.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("66ED6B92-AD30-49F4-BAEE-BE750720FE20"), TypeLibType((short) 0x10d0), ComImport]
    public interface _Group
    {
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        Sachbearbeiter[] GetMembers();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030007)][return: MarshalAs(UnmanagedType.Interface)]
        PrivilegeCollection GetPrivilegies();
    }
}
