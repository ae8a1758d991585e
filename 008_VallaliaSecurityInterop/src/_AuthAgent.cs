/*
 * Declares the COM interface of an authentication agent, which is initialized with an AppDrv
 * string and a ClientInstance. It logs a user in by dialog or by SbNummer and password, logs out,
 * answers right checks and lists groups and Sachbearbeiter. Each call reaches the COM object by
 * its dispatch ID.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("4D862EDA-A6C1-48EB-B0F1-BF853B4C42F7"), TypeLibType((short) 0x10d0)]
    public interface _AuthAgent
    {
        [DispId(0x6003000A), MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([MarshalAs(UnmanagedType.BStr), In] string AppDrv, [MarshalAs(UnmanagedType.Interface), In] ClientInstance Client);
        [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall)]
        void Disconnect();
        /// <summary>
        /// TypeLibFunc 0x40 is FHidden, which hides Ping from type-library browsers. It can still
        /// be called.
        /// </summary>
        [DispId(0x6003000D), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void Ping();
        [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall)]
        void Reload();
        [DispId(0x6003000F), MethodImpl(MethodImplOptions.InternalCall)]
        Group[] GetGroups();
        [DispId(0x60030010), MethodImpl(MethodImplOptions.InternalCall)]
        Sachbearbeiter[] GetSachbearbeiter();
        [DispId(0x60030011), MethodImpl(MethodImplOptions.InternalCall)]
        LoginResults ShowLoginDialog();
        /// <summary>
        /// BereichNr and Mandant carry only the Optional attribute, with no default value. C#
        /// callers that leave them out therefore pass 0.
        /// </summary>
        [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall)]
        AccessResults CheckRight([In] int RightID, [In, Optional] int BereichNr, [Optional, In] int Mandant);
        [DispId(0x60030013), MethodImpl(MethodImplOptions.InternalCall)]
        void LogOut();
        [DispId(0x60030014), MethodImpl(MethodImplOptions.InternalCall)]
        void LoginUser([In] int SbNummer, [MarshalAs(UnmanagedType.BStr), In] string Password);
        [DispId(0x60030019), MethodImpl(MethodImplOptions.InternalCall)]
        bool IsActive([In, MarshalAs(UnmanagedType.BStr)] string AppDrv);
    }
}
