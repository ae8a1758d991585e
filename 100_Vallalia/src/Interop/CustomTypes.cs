using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;

namespace Vallalia.Interop
{
    /// <summary>
    /// Sequential layout with two 32-bit ints, so the field order must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SIZE
    {
        public int cx;
        public int cy;
    }

    /// <summary>
    /// The field order must match the native message record. The point is split into Pt_x and Pt_y
    /// so the layout stays flat.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    internal struct MSG
    {
        /// <summary>Die Nachricht, mit der ein inaktives Fenster per Mausklick aktiviert wird.</summary>
        internal const int WM_MOUSEACTIVATE = 0x0021;

        public IntPtr Hwnd;
        public int Message;
        public IntPtr WParam;
        public IntPtr LParam;
        public int time;
        public int Pt_x;
        public int Pt_y;
    }

    /// <summary>
    /// NOSEND is zero, so a bitwise test for it is always true. Compare the whole value to NOSEND
    /// instead.
    /// </summary>
    [Flags]
    internal enum InSendMessage
	{
		NOSEND = 0x0,
		SEND = 0x1,
		NOTIFY = 0x2,
		CALLBACK = 0x4,
		REPLIED = 0x8
	}

    [Serializable, Flags]
    internal enum OLEMISC : uint
    {
        RECOMPOSEONRESIZE = 1,
        ONLYICONIC = 2,
        INSERTNOTREPLACE = 4,
        STATIC = 8,
        CANTLINKINSIDE = 0x10,
        CANLINKBYOLE1 = 0x20,
        ISLINKOBJECT = 0x40,
        INSIDEOUT = 0x80,
        ACTIVATEWHENVISIBLE = 0x100,
        RENDERINGISDEVICEINDEPENDENT = 0x200,
        INVISIBLEATRUNTIME = 0x400,
        ALWAYSRUN = 0x800,
        ACTSLIKEBUTTON = 0x1000,
        ACTSLIKELABEL = 0x2000,
        NOUIACTIVATE = 0x4000,
        ALIGNABLE = 0x8000,
        SIMPLEFRAME = 0x10000,
        SETCLIENTSITEFIRST = 0x20000,
        IMEMODE = 0x40000,
        IGNOREACTIVATEWHENVISIBLE = 0x80000,
        WANTSTOMENUMERGE = 0x100000,
        SUPPORTSMULTILEVELUNDO = 0x200000
    }

    [Serializable]
    internal enum OLERENDER
    {
        NONE,
        DRAW,
        FORMAT,
        ASIS
    }

    [Serializable, Flags]
    internal enum SHGNO
    {
        NORMAL = 0,
        INFOLDER = 1,
        FOREDITING = 0x1000,
        FORADDRESSBAR = 0x4000,
        FORPARSING = 0x8000,
    }

    /// <summary>
    /// The field order, the LPWStr strings and the 4-byte type must all match what the native call
    /// fills in. Reordering fields shifts every later value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SHARE_INFO_2
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string shi2_netname;
        [MarshalAs(UnmanagedType.I4)]
        public SharedResourceType shi2_type;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string shi2_remark;
        public int shi2_permissions;
        public int shi2_max_uses;
        public int shi2_current_uses;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string shi2_path;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string shi2_passwd;
    }

    internal enum ShareGetInfoError : int
    {
        NERR_Success = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INVALID_LEVEL = 124,
        ERROR_INVALID_PARAMETER = 87,
        ERROR_MORE_DATA = 234,
        ERROR_NOT_ENOUGH_MEMORY = 8,
        NERR_BufTooSmall = 2123,
        NERR_NetNameNotFound = 2310
    }

    /// <summary>
    /// Choose the level to match the struct that is read back. Info2 pairs with SHARE_INFO_2.
    /// </summary>
    internal enum ShareInfoLevel : int
    {
        Info0 = 0,
        Info1 = 1,
        Info2 = 2,
        Info501 = 501,
        Info502 = 502,
        /// <summary>
        /// Windows Server 2003, Windows XP, Windows 2000 Server, and Windows 2000 Professional:  This information level is not supported.
        /// </summary>
        [Obsolete("Windows Server 2003, Windows XP, Windows 2000 Server, and Windows 2000 Professional:  This information level is not supported.")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Info503 = 503,
        Info1005 = 1005,
    }

    internal enum SharedResourceType : int
    {
        DiskTree = 0,
        PrintQueue = 1,
        Device = 2,
        Ipc = 3
    }

#if ANDERE_VERSION // STGMFlags and STGFMT are built from 035_Vallalia/src/Interop/FormUtil.cs
    /// <summary>
    /// DIRECT, FAILIFTHERE and READ are zero, so they are the defaults and cannot be tested by bit.
    /// The access mode is the value masked with READWRITE_Bits. For example, 0x1012 &amp; 3 = 2
    /// means READWRITE.
    /// </summary>
    [Serializable, Flags]
    internal enum STGMFlags : uint
    {
        CONVERT = 0x20000,
        CREATE = 0x1000,
        DELETEONRELEASE = 0x04000000,
        DIRECT = 0,
        DIRECT_SWMR = 0x00400000,
        FAILIFTHERE = 0,
        NOSCRATCH = 0x00100000,
        NOSNAPSHOT = 0x00200000,
        PRIORITY = 0x00040000,
        READ = 0,
        READWRITE = 2,
        READWRITE_Bits = 3,
        SHARE_DENY_NONE = 0x40,
        SHARE_DENY_READ = 0x30,
        SHARE_DENY_WRITE = 0x20,
        SHARE_EXCLUSIVE = 0x10,
        SIMPLE = 0x08000000,
        TRANSACTED = 0x00010000,
        WRITE = 1,
    }

    internal enum STGFMT
    {
        STORAGE = 0,
        FILE = 3,
        ANY = 4,
        DOCFILE = 5
    }

#endif
    internal enum STGTY
    {
        STORAGE = 1,
        STREAM = 2,
        LOCKBYTES = 3,
        PROPERTY = 4
    }

    /// <summary>
    /// This struct and the one below differ only in the interface held in the second field. Use the
    /// one whose type agrees with tymed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct STGMEDIUMStorage
    {
        public System.Runtime.InteropServices.ComTypes.TYMED tymed;
        public IStorage stream;
        [MarshalAs(UnmanagedType.IUnknown)]
        public object pUnkForRelease;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct STGMEDIUMStream
    {
        public System.Runtime.InteropServices.ComTypes.TYMED tymed;
        public System.Runtime.InteropServices.ComTypes.IStream stream;
        [MarshalAs(UnmanagedType.IUnknown)]
        public object pUnkForRelease;
    }

    [Flags]
    internal enum LogonFlags
    {
        None,
        LOGON_NETCREDENTIALS_ONLY = 2,
        LOGON_WITH_PROFILE = 1,
    }

    /// <summary>
    /// A reason is one MAJOR value, plus one MINOR value, plus flags. For example, MAJOR_SOFTWARE |
    /// MINOR_HOTFIX | FLAG_PLANNED is 0x80030011. Compare the major part by value, not with
    /// HasFlag: MAJOR_SOFTWARE (0x30000) contains the bits of MAJOR_HARDWARE (0x10000).
    /// </summary>
    [Flags]
    internal enum ShutdownReasonCodes
    {
        MAJOR_APPLICATION = 0x00040000,
        MAJOR_HARDWARE = 0x00010000,
        MAJOR_LEGACY_API = 0x00070000,
        MAJOR_OPERATINGSYSTEM = 0x00020000,
        MAJOR_OTHER = 0x00000000,
        MAJOR_POWER = 0x00060000,
        MAJOR_SOFTWARE = 0x00030000,
        MAJOR_SYSTEM = 0x00050000,

        MINOR_BLUESCREEN = 0x0000000F,
        MINOR_CORDUNPLUGGED = 0x0000000b,
        MINOR_DISK = 0x00000007,
        MINOR_ENVIRONMENT = 0x0000000c,
        MINOR_HARDWARE_DRIVER = 0x0000000d,
        MINOR_HOTFIX = 0x00000011,
        MINOR_HOTFIX_UNINSTALL = 0x00000017,
        MINOR_HUNG = 0x00000005,
        MINOR_INSTALLATION = 0x00000002,
        MINOR_MAINTENANCE = 0x00000001,
        MINOR_MMC = 0x00000019,
        MINOR_NETWORK_CONNECTIVITY = 0x00000014,
        MINOR_NETWORKCARD = 0x00000009,
        MINOR_OTHER = 0x00000000,
        MINOR_OTHERDRIVER = 0x0000000e,
        MINOR_POWER_SUPPLY = 0x0000000a,
        MINOR_PROCESSOR = 0x00000008,
        MINOR_RECONFIG = 0x00000004,
        MINOR_SECURITY = 0x00000013,
        MINOR_SECURITYFIX = 0x00000012,
        MINOR_SECURITYFIX_UNINSTALL = 0x00000018,
        MINOR_SERVICEPACK = 0x00000010,
        MINOR_SERVICEPACK_UNINSTALL = 0x00000016,
        MINOR_TERMSRV = 0x00000020,
        MINOR_UNSTABLE = 0x00000006,
        MINOR_UPGRADE = 3,
        MINOR_WMI = 0x00000015,
        FLAG_USER_DEFINED = 0x40000000,
        /// <summary>
        /// The enum is a signed int, so the top bit 0x80000000 is written as int.MinValue.
        /// </summary>
        FLAG_PLANNED = -2147483648
    }

    [Flags]
    internal enum PrivilegeAttributes
    {
        ENABLED_BY_DEFAULT = 1,
        ENABLED = 2,
        REMOVED = 4,
        /// <summary>
        /// The unchecked cast keeps the top bit 0x80000000 in a signed int, which makes
        /// VALID_ATTRIBUTES 0x80000007.
        /// </summary>
        USED_FOR_ACCESS = unchecked((int)(Int64)(-2147483648)),

        VALID_ATTRIBUTES = ENABLED |
                           ENABLED_BY_DEFAULT |
                           REMOVED |
                           USED_FOR_ACCESS
    }
}
