/*
 * Declares Windows interop constants and layouts: integer enums for product types, storage formats
 * and access modes, taskbar preview and progress flags, a sequential thumbnail-button structure
 * and a parameterless clipboard callback. Nothing here runs. The enum values and the struct's
 * field order and marshalling attributes fix how values map to native integers and memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vallalia.Interop;
using Vallalia.Win32;

namespace Vallalia.Interop
{
	/// <summary>
	/// Members are not in numeric order and some numbers are skipped, so a native value outside
	/// this list still casts to ProductType but matches no named member.
	/// </summary>
	[Serializable]
	enum ProductType
	{

		PRODUCT_UNDEFINED = 0x00000000,


		PRODUCT_ULTIMATE = 0x00000001,


		PRODUCT_HOME_BASIC = 0x00000002,


		PRODUCT_HOME_PREMIUM = 0x00000003,


		PRODUCT_ENTERPRISE = 0x00000004,


		PRODUCT_HOME_BASIC_N = 0x00000005,


		PRODUCT_BUSINESS = 0x00000006,


		PRODUCT_STANDARD_SERVER = 0x00000007,


		PRODUCT_DATACENTER_SERVER = 0x00000008,


		PRODUCT_SMALLBUSINESS_SERVER = 0x00000009,


		PRODUCT_ENTERPRISE_SERVER = 0x0000000A,


		PRODUCT_STARTER = 0x0000000B,


		PRODUCT_DATACENTER_SERVER_CORE = 0x0000000C,


		PRODUCT_STANDARD_SERVER_CORE = 0x0000000D,


		PRODUCT_ENTERPRISE_SERVER_CORE = 0x0000000E,


		PRODUCT_ENTERPRISE_SERVER_IA64 = 0x0000000F,


		PRODUCT_BUSINESS_N = 0x00000010,


		PRODUCT_WEB_SERVER = 0x00000011,


		PRODUCT_CLUSTER_SERVER = 0x00000012,

		PRODUCT_HOME_PREMIUM_N = 0x0000001A,

		PRODUCT_ENTERPRISE_N = 0x0000001B,

		PRODUCT_ULTIMATE_N = 0x0000001C,

		PRODUCT_SERVER_FOR_SMALLBUSINESS = 0x00000018,


		PRODUCT_SMALLBUSINESS_SERVER_PREMIUM = 0x00000019,



		PRODUCT_STORAGE_EXPRESS_SERVER = 0x00000014,


		PRODUCT_STORAGE_STANDARD_SERVER = 0x00000015,


		PRODUCT_STORAGE_WORKGROUP_SERVER = 0x00000016,


		PRODUCT_STORAGE_ENTERPRISE_SERVER = 0x00000017,

		PRODUCT_SERVER_FOR_SMALLBUSINESS_V = 0x00000023,


		PRODUCT_STANDARD_SERVER_V = 0x00000024,


		PRODUCT_DATACENTER_SERVER_V = 0x00000025,


		PRODUCT_ENTERPRISE_SERVER_V = 0x00000026,


		PRODUCT_DATACENTER_SERVER_CORE_V = 0x00000027,


		PRODUCT_STANDARD_SERVER_CORE_V = 0x00000028,


		PRODUCT_ENTERPRISE_SERVER_CORE_V = 0x00000029,


		PRODUCT_HYPERV = 0x0000002A,



		PRODUCT_STARTER_E = 0x00000042,


		PRODUCT_HOME_BASIC_E = 0x00000043,


		PRODUCT_HOME_PREMIUM_E = 0x00000044,


		PRODUCT_PROFESSIONAL_E = 0x00000045,


		PRODUCT_ENTERPRISE_E = 0x00000046,


		PRODUCT_ULTIMATE_E = 0x00000047,

		PRODUCT_SERVER_FOUNDATION = 0x00000021,


		PRODUCT_MEDIUMBUSINESS_SERVER_MANAGEMENT = 0x0000001E,

		PRODUCT_MEDIUMBUSINESS_SERVER_SECURITY = 0x0000001F,

		PRODUCT_MEDIUMBUSINESS_SERVER_MESSAGING = 0x00000020,

		PRODUCT_SOLUTION_EMBEDDEDSERVER = 0x00000038,


		PRODUCT_PROFESSIONAL = 0x00000030,


		PRODUCT_PROFESSIONAL_N = 0x00000031,



		PRODUCT_STARTER_N = 0x0000002F,

		PRODUCT_WEB_SERVER_CORE = 0x0000001D,


		/// <summary>
		/// The literal exceeds int.MaxValue, so unchecked is needed to keep its bit pattern, which
		/// makes this member negative.
		/// </summary>
		PRODUCT_UNLICENSED = unchecked((int)0xABCDABCD)
	}
}

namespace Vallalia.Interop
{
	/// <summary>
	/// Values are not consecutive, so casting 1 or 2 gives an unnamed value.
	/// </summary>
	enum STGFMT : int
	{

		STORAGE = 0,


		FILE = 3,


		ANY = 4,


		DOCFILE = 5
	}
}

namespace Vallalia.Interop
{
	enum STPFLAG : int
	{

		STPF_NONE = 0,


		/// <summary>
		/// Each member after STPF_NONE is a distinct single bit, so members can be OR-combined.
		/// </summary>
		STPF_USEAPPTHUMBNAILALWAYS = 0x00000001,


		STPF_USEAPPTHUMBNAILWHENACTIVE = 0x00000002,


		STPF_USEAPPPEEKALWAYS = 0x00000004,


		STPF_USEAPPPEEKWHENACTIVE = 0x00000008
	}
}

namespace Vallalia.Interop
{
	[Serializable, Flags]
	enum STGMFlags : uint
	{

		CONVERT = 0x00020000,


		CREATE = 0x00001000,


		DELETEONRELEASE = 0x04000000,


		/// <summary>
		/// DIRECT, FAILIFTHERE and READ are all zero, so OR-ing them in changes nothing and HasFlag
		/// on any of them is always true.
		/// </summary>
		DIRECT = 0x00000000,


		DIRECT_SWMR = 0x00400000,


		FAILIFTHERE = 0x00000000,


		NOSCRATCH = 0x00100000,


		NOSNAPSHOT = 0x00200000,


		PRIORITY = 0x00040000,


		READ = 0x00000000,


		READWRITE = 0x00000002,


		/// <summary>
		/// Masks the two low access bits: READWRITE | SHARE_EXCLUSIVE is 0x12, and masking with 0x3
		/// leaves 0x2.
		/// </summary>
		READWRITE_Bits = 0x00000003,


		SHARE_DENY_NONE = 0x00000040,


		SHARE_DENY_READ = 0x00000030,


		SHARE_DENY_WRITE = 0x00000020,


		SHARE_EXCLUSIVE = 0x00000010,


		SIMPLE = 0x08000000,



		TRANSACTED = 0x00010000,


		WRITE = 0x00000001
	}
}

namespace Vallalia.Interop
{
	enum TBPFLAG : int
	{

		TBPF_NOPROGRESS = 0,


		TBPF_INDETERMINATE = 0x1,


		TBPF_NORMAL = 0x2,


		TBPF_ERROR = 0x4,


		TBPF_PAUSED = 0x8
	}
}

namespace Vallalia.Win32
{
	/// <summary>
	/// Specifies the current state of the progress button displayed
	/// in the taskbar representation of an application.
	/// </summary>
	[Flags]
	public enum TaskbarProgressBarState
	{

		/// <summary>
		/// Each member has the same value as the matching TBPFLAG member, so casting between the
		/// two enums keeps the value.
		/// </summary>
		NoProgress = 0,


		Indeterminate = 0x1,


		Normal = 0x2,


		Error = 0x4,


		Paused = 0x8
	}
}

namespace Vallalia.Interop
{
	/// <summary>
	/// Sequential layout keeps the declared field order in native memory. CharSet.Auto decides
	/// whether szTip is marshalled as ANSI or Unicode.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	struct THUMBBUTTON
	{
		/// <summary>
		/// Both enum fields are marshalled as 4-byte unsigned integers.
		/// </summary>
		[MarshalAs(UnmanagedType.U4)]
		internal THUMBBUTTONMASK dwMask;
		internal uint iId;
		internal uint iBitmap;
		internal IntPtr hIcon;
		/// <summary>
		/// szTip is copied into a fixed inline buffer of 260 characters, including the terminator,
		/// so longer text is cut short.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		internal string szTip;
		[MarshalAs(UnmanagedType.U4)]
		internal THUMBBUTTONFLAGS dwFlags;
	}
	/// <summary>
	/// Single-bit values for dwMask. For example, THB_ICON | THB_TOOLTIP gives 0x6.
	/// </summary>
	[Serializable, Flags]
	enum THUMBBUTTONMASK : int
	{

		THB_BITMAP = 0x0001,


		THB_ICON = 0x0002,


		THB_TOOLTIP = 0x0004,


		THB_FLAGS = 0x0008
	}
}

namespace Vallalia.Win32
{
	/// <summary>
	/// Handler for clipboard updates.
	/// </summary>
	public delegate void ClipboardChangedCallback();
}
