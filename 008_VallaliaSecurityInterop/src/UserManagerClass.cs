/*
 * Exposes a COM user-administration object to .NET. It creates, deletes and lists users and
 * groups, sets and changes passwords, manages group membership and assigns privileges. Every
 * member is an extern InternalCall, so no logic runs in managed code. The runtime forwards each
 * call to the COM object through the dispatch IDs it shares with _UserManager. Groups and
 * Sachbearbeiter come back as COM interface wrappers.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with ClassInterfaceType.None means no class interface is generated for this type.
    /// The GUID is the class ID used to create the COM object, and its members are reached through
    /// _UserManager and UserManager.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("8FB29E28-AC66-43D5-88B7-E9600A47211F"), TypeLibType((short) 2)]
    public class UserManagerClass : _UserManager, UserManager
    {
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.BStr)] string AppDrv);
        [DispId(0x60030007), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Ping();
        /// <summary>
        /// SpecialName marks this as the get accessor of a two-argument property. C# code therefore
        /// calls it as the method get_IsMemberOf, passing an SbNummer and a GroupID.
        /// </summary>
        [DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern bool get_IsMemberOf([In] int SbNummer, [In] int GroupID);
        [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InitializeUserDb();
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CreateUser([In] int SbNummer);
        [DispId(0x6003000A), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteUser([In] int SbNummer);
        [DispId(0x6003000B), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Group CreateGroup([In, MarshalAs(UnmanagedType.BStr)] string GroupName);
        [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool RenameGroup([In] int GroupID, [In, MarshalAs(UnmanagedType.BStr)] string NewName);
        [DispId(0x6003000D), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteGroup([In] int GroupID);
        [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern Group[] GetGroups();
        [DispId(0x6003000F), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern Sachbearbeiter[] GetUsers();
        [DispId(0x60030010), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern Sachbearbeiter[] GetSachbearbeiter();
        [DispId(0x60030011), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPassword([In] int SbNummer, [In, MarshalAs(UnmanagedType.BStr)] string NewPassword);
        [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ChangePassword([In] int SbNummer, [In, MarshalAs(UnmanagedType.BStr)] string OldPassword, [In, MarshalAs(UnmanagedType.BStr)] string NewPassword);
        [DispId(0x60030013), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddToGroup([In] int SbNummer, [In] int GroupID);
        [DispId(0x60030014), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveFromGroup([In] int SbNummer, [In] int GroupID);
        [DispId(0x60030015), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMembers([In] int GroupID, [In, Out] ref int[] UserIDs);
        [DispId(0x60030016), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPrivileges([In] int ID, [In] bool IsGroup, [In, Out] ref PrivilegeValue[] Privileges);
    }
}
