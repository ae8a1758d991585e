/*
 * Declares the COM interface for user and group administration that UserManagerClass implements,
 * using the same dispatch IDs and signatures. Users are addressed by SbNummer and groups by
 * GroupID, and groups are created by name and returned as Group wrappers. Every method is an
 * InternalCall: strings marked BStr are marshaled as BSTRs, and each call is forwarded to the COM
 * object.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("3D7A1690-8FD3-4F90-A700-ADD2D8AC37E9"), TypeLibType((short) 0x10d0), ComImport]
    public interface _UserManager
    {
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In, MarshalAs(UnmanagedType.BStr)] string AppDrv);
        /// <summary>
        /// FHidden (0x40) hides Ping from type-library browsers but does not stop calls to it.
        /// </summary>
        [DispId(0x60030007), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void Ping();
        [DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        bool get_IsMemberOf([In] int SbNummer, [In] int GroupID);
        [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall)]
        void InitializeUserDb();
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        void CreateUser([In] int SbNummer);
        [DispId(0x6003000A), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteUser([In] int SbNummer);
        [DispId(0x6003000B), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        Group CreateGroup([In, MarshalAs(UnmanagedType.BStr)] string GroupName);
        [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall)]
        bool RenameGroup([In] int GroupID, [In, MarshalAs(UnmanagedType.BStr)] string NewName);
        [DispId(0x6003000D), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteGroup([In] int GroupID);
        [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall)]
        Group[] GetGroups();
        [DispId(0x6003000F), MethodImpl(MethodImplOptions.InternalCall)]
        Sachbearbeiter[] GetUsers();
        [DispId(0x60030010), MethodImpl(MethodImplOptions.InternalCall)]
        Sachbearbeiter[] GetSachbearbeiter();
        [DispId(0x60030011), MethodImpl(MethodImplOptions.InternalCall)]
        void SetPassword([In] int SbNummer, [In, MarshalAs(UnmanagedType.BStr)] string NewPassword);
        [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall)]
        void ChangePassword([In] int SbNummer, [MarshalAs(UnmanagedType.BStr), In] string OldPassword, [MarshalAs(UnmanagedType.BStr), In] string NewPassword);
        [DispId(0x60030013), MethodImpl(MethodImplOptions.InternalCall)]
        void AddToGroup([In] int SbNummer, [In] int GroupID);
        [DispId(0x60030014), MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveFromGroup([In] int SbNummer, [In] int GroupID);
        /// <summary>
        /// Passed by ref with both In and Out. The COM object receives UserIDs and may write a
        /// different array back into the caller's variable.
        /// </summary>
        [DispId(0x60030015), MethodImpl(MethodImplOptions.InternalCall)]
        void SetMembers([In] int GroupID, [Out, In] ref int[] UserIDs);
        /// <summary>
        /// ID is read together with IsGroup. Privileges is marshaled in and back out by reference,
        /// the same way as UserIDs in SetMembers.
        /// </summary>
        [DispId(0x60030016), MethodImpl(MethodImplOptions.InternalCall)]
        void SetPrivileges([In] int ID, [In] bool IsGroup, [In, Out] ref PrivilegeValue[] Privileges);
    }
}
