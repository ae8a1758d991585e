/*
 * Declares the managed view of a COM authentication agent: two interfaces with identical members
 * but separate IIDs, the result enums the agent and its collections return, and coclass wrappers
 * that the runtime creates from their CLSIDs. Each extern method on AuthAgentClass or
 * PrivilegeCollectionClass is carried into the COM object by the runtime, with strings crossing as
 * BSTR and arrays arriving as managed arrays. Rights can be asked of the agent, which answers with
 * AccessResults that also report session state, or of a privilege collection, which answers with a
 * plain RightMask.
 */
namespace Vallalia.Security.Interop {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    
    /// <summary>
    /// The Guid is the IID the runtime passes to QueryInterface, so it must match the server
    /// exactly. Member order and DispIds must match the server's vtable and dispatch table, so
    /// members cannot be reordered or renumbered without breaking calls.
    /// </summary>
    [Guid("223F8710-5DE3-4C86-B0EB-D94604126F0C")]
    [ComImport()]
    [TypeLibType(((short)(16)))]
    public interface AuthAgent___v0 {
        
        [DispId(0x6003000A)]
        void Initialize([In(), MarshalAs(UnmanagedType.BStr)] string AppDrv, [In(), MarshalAs(UnmanagedType.Interface)] ClientInstance Client);
        
        [DispId(0x6003000C)]
        void Disconnect();
        
        /// <summary>
        /// The flag value 64 hides Ping from type-library browsers, but callers can still use it.
        /// </summary>
        [TypeLibFunc(((short)(64)))]
        [DispId(0x6003000D)]
        void Ping();
        
        /// <summary>
        /// Each property carries the same DispId on the property and on its accessor, so late-bound
        /// IDispatch callers and early-bound callers reach the same member.
        /// </summary>
        [DispId(1745027081)]
        bool UserDbExists {
            [DispId(1745027081)]
            get;
        }
        
        /// <summary>
        /// UserloginActive is the only property here with a setter, and [In] marks the assigned
        /// value as passed only into the server.
        /// </summary>
        [DispId(1745027080)]
        bool UserloginActive {
            [DispId(1745027080)]
            get;
            [DispId(1745027080)]
            [param: In()]
            set;
        }
        
        [DispId(1745027079)]
        bool NeedsRefresh {
            [DispId(1745027079)]
            get;
        }
        
        [DispId(0x6003000E)]
        void Reload();
        
        [DispId(0x6003000F)]
        Group[] GetGroups();
        
        [DispId(0x60030010)]
        Sachbearbeiter[] GetSachbearbeiter();
        
        [DispId(0x60030011)]
        LoginResults ShowLoginDialog();
        
        [DispId(1745027078)]
        bool IsLoggedIn {
            [DispId(1745027078)]
            get;
        }
        
        [DispId(1745027077)]
        int LoggedInSBNr {
            [DispId(1745027077)]
            get;
        }
        
        [DispId(1745027076)]
        string LoggedInSBName {
            [DispId(1745027076)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// BereichNr and Mandant are marked Optional, so late-bound callers may leave them out, and
        /// early-bound C# callers that omit them pass 0.
        /// </summary>
        [DispId(0x60030012)]
        AccessResults CheckRight([In()] int RightID, [In()] [Optional()] int BereichNr, [In()] [Optional()] int Mandant);
        
        [DispId(1745027075)]
        bool IsAdminLoggedIn {
            [DispId(1745027075)]
            get;
        }
        
        [DispId(0x60030013)]
        void LogOut();
        
        [DispId(0x60030014)]
        void LoginUser([In()] int SbNummer, [In(), MarshalAs(UnmanagedType.BStr)] string Password);
        
        [DispId(0x60030019)]
        bool IsActive([In(), MarshalAs(UnmanagedType.BStr)] string AppDrv);
        
        [DispId(1745027101)]
        string AppDrv {
            [DispId(1745027101)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    /// <summary>
    /// v1 repeats v0 member for member with the same DispIds and differs only in its IID, so
    /// switching between them changes only the cast.
    /// </summary>
    [Guid("C51FD705-97B9-4754-9CD4-9CFC78E66A73")]
    [ComImport()]
    [TypeLibType(((short)(16)))]
    public interface AuthAgent___v1 {
        
        [DispId(0x6003000A)]
        void Initialize([In(), MarshalAs(UnmanagedType.BStr)] string AppDrv, [In(), MarshalAs(UnmanagedType.Interface)] ClientInstance Client);
        
        [DispId(0x6003000C)]
        void Disconnect();
        
        [TypeLibFunc(((short)(64)))]
        [DispId(0x6003000D)]
        void Ping();
        
        [DispId(1745027081)]
        bool UserDbExists {
            [DispId(1745027081)]
            get;
        }
        
        [DispId(1745027080)]
        bool UserloginActive {
            [DispId(1745027080)]
            get;
            [DispId(1745027080)]
            [param: In()]
            set;
        }
        
        [DispId(1745027079)]
        bool NeedsRefresh {
            [DispId(1745027079)]
            get;
        }
        
        [DispId(0x6003000E)]
        void Reload();
        
        [DispId(0x6003000F)]
        Group[] GetGroups();
        
        [DispId(0x60030010)]
        Sachbearbeiter[] GetSachbearbeiter();
        
        [DispId(0x60030011)]
        LoginResults ShowLoginDialog();
        
        [DispId(1745027078)]
        bool IsLoggedIn {
            [DispId(1745027078)]
            get;
        }
        
        [DispId(1745027077)]
        int LoggedInSBNr {
            [DispId(1745027077)]
            get;
        }
        
        [DispId(1745027076)]
        string LoggedInSBName {
            [DispId(1745027076)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(0x60030012)]
        AccessResults CheckRight([In()] int RightID, [In()] [Optional()] int BereichNr, [In()] [Optional()] int Mandant);
        
        [DispId(1745027075)]
        bool IsAdminLoggedIn {
            [DispId(1745027075)]
            get;
        }
        
        [DispId(0x60030013)]
        void LogOut();
        
        [DispId(0x60030014)]
        void LoginUser([In()] int SbNummer, [In(), MarshalAs(UnmanagedType.BStr)] string Password);
        
        [DispId(0x60030019)]
        bool IsActive([In(), MarshalAs(UnmanagedType.BStr)] string AppDrv);
        
        [DispId(1745027101)]
        string AppDrv {
            [DispId(1745027101)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    /// <summary>
    /// The values are not contiguous: Denied is -1, while NotLoggedIn and NotActive are 3 and 4. A
    /// test such as result &gt; 0 would treat a caller who is not logged in like a granted one, so
    /// compare against Granted itself.
    /// </summary>
    [Guid("34B33133-B30D-4C84-98BF-0F2D16860C04")]
    public enum AccessResults {
        
        // Felder
        None = 0,
        
        Granted = 1,
        
        Denied = -1,
        
        NotLoggedIn = 3,
        
        NotActive = 4,
    }
    
    /// <summary>
    /// Returned by PrivilegeCollectionClass.CheckRight and stored in PrivilegeValue.Mask. It is a
    /// three-way answer with no session states, and Denied (-1) and None (0) are separate values
    /// that both mean not Allowed.
    /// </summary>
    [Guid("F2CEE56E-0565-4314-BCF4-F2D4DCFEC3D7")]
    public enum RightMask {
        
        // Felder
        Denied = -1,
        
        None = 0,
        
        Allowed = 1,
    }
    
    /// <summary>
    /// Returned by ShowLoginDialog. Two values, 1 and 2, name the two kinds of login, so a success
    /// check must accept both rather than only one.
    /// </summary>
    [Guid("125E9DD8-9937-4818-B4AD-59B7C677CC0B")]
    public enum LoginResults {
        
        // Felder
        None = 0,
        
        LoggedInAsUser = 1,
        
        LoggedInAsSachbearbeiter = 2,
        
        Cancel = 3,
        
        InProgress = 4,
    }

    /// <summary>
    /// Creating this coclass makes the runtime instantiate the COM object with this CLSID, and
    /// TypeLibType 2 marks it as creatable. ClassInterfaceType.None exposes no generated class
    /// interface. ComSourceInterfaces names __AuthAgent as the outgoing interface whose
    /// LoggedInUserChanged callback __AuthAgent_SinkHelper implements.
    /// </summary>
    [Guid("ED8A3637-F5FC-4404-8597-71C5CFE6C66B")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(((short)(2)))]
    [ComSourceInterfaces("Vallalia.Security.Interop.__AuthAgent\0\0")]
    [ComImport()]
    public class AuthAgentClass : _AuthAgent, AuthAgent, __AuthAgent_Event {
        
        // Methoden
        [DispId(0x6003000A)]
        public virtual extern void Initialize([In(), MarshalAs(UnmanagedType.BStr)] string AppDrv, [In(), MarshalAs(UnmanagedType.Interface)] ClientInstance Client);
        
        [DispId(0x6003000C)]
        public virtual extern void Disconnect();
        
        [TypeLibFunc(((short)(64)))]
        [DispId(0x6003000D)]
        public virtual extern void Ping();
        
        [DispId(0x6003000E)]
        public virtual extern void Reload();
        
        [DispId(0x6003000F)]
        public virtual extern Group[] GetGroups();
        
        [DispId(0x60030010)]
        public virtual extern Sachbearbeiter[] GetSachbearbeiter();
        
        [DispId(0x60030011)]
        public virtual extern LoginResults ShowLoginDialog();
        
        /// <summary>
        /// The agent's CheckRight returns AccessResults, while PrivilegeCollectionClass.CheckRight
        /// takes the same three ints and returns RightMask, so results from the two must not be
        /// compared directly.
        /// </summary>
        [DispId(0x60030012)]
        public virtual extern AccessResults CheckRight([In()] int RightID, [In()] [Optional()] int BereichNr, [In()] [Optional()] int Mandant);
        
        [DispId(0x60030013)]
        public virtual extern void LogOut();
        
        [DispId(0x60030014)]
        public virtual extern void LoginUser([In()] int SbNummer, [In(), MarshalAs(UnmanagedType.BStr)] string Password);
        
        [DispId(0x60030019)]
        public virtual extern bool IsActive([In(), MarshalAs(UnmanagedType.BStr)] string AppDrv);
    }
    
    /// <summary>
    /// Implements PrivilegeCollection, the type GetPrivilegies returns on groups and
    /// Sachbearbeiter. Rights in it can be tested with CheckRight or walked with foreach.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("96725723-6502-4D3F-8AB9-0F426E72E5F2")]
    [ComImport()]
    public class PrivilegeCollectionClass : _PrivilegeCollection, PrivilegeCollection, System.Collections.IEnumerable {
        
        // Methoden
        [DispId(0x60030001)]
        public virtual extern RightMask CheckRight([In()] int RightID, [In()] [Optional()] int BereichNr, [In()] [Optional()] int MandantNummer);
        
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM member. The custom marshaler wraps the server's
        /// IEnumVARIANT as an IEnumerator, which is what lets foreach walk the collection. Items
        /// arrive typed as object and must be cast.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(((short)(64)))]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Custo" +
            "mMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
}
