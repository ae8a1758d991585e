namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;
	using Vallalia.Security;

	/// <summary>
	/// Account, logon, credential dialog and token calls of WindowsUserManager.
	/// </summary>
	internal static partial class NativeMethods
	{
		internal const int CREDUI_MAX_USERNAME_LENGTH = 513;
		internal const int ERROR_INSUFFICIENT_BUFFER = 122;

		[Flags]
		internal enum ACCESS_MASK : uint
		{
			SERVICE_CHANGE_CONFIG = 0x00000002,
			MAXIMUM_ALLOWED = 0x02000000
		}

		internal enum UserPrivilege
		{
			GUEST = 0,
			USER = 1,
			ADMIN = 2
		}

		internal enum NetApiStatus
		{
			NERR_Success = 0,
			ERROR_ACCESS_DENIED = 5,
			ERROR_INVALID_PARAMETER = 87,
			ERROR_MEMBER_IN_ALIAS = 1378,
			ERROR_NO_SUCH_MEMBER = 1387,
			ERROR_INVALID_MEMBER = 1388,
			NERR_GroupNotFound = 2220
		}

		/// <summary>USER_INFO_2 of lmaccess.h; a class, so NetUserAdd gets a pointer to it.</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal sealed class USER_INFO_2
		{
			public string Name;
			public IntPtr Password;
			public int PasswordAge;
			public UserPrivilege Priv;
			public string HomeDir;
			public string Comment;
			public UserFlag Flags;
			public string ScriptPath;
			public int AuthFlags;
			public string FullName;
			public string UsrComment;
			public string Parms;
			public string Workstations;
			public int LastLogon;
			public int LastLogoff;
			/// <summary>TIMEQ_FOREVER: the account does not expire.</summary>
			public uint AcctExpires = 0xFFFFFFFF;
			/// <summary>USER_MAXSTORAGE_UNLIMITED.</summary>
			public uint MaxStorage = 0xFFFFFFFF;
			public int UnitsPerWeek;
			public IntPtr LogonHours;
			public int BadPwCount;
			public int NumLogons;
			public string LogonServer;
			public int CountryCode;
			public int CodePage;
		}

		internal enum SID_NAME_USE
		{
			SidTypeUser = 1,
			SidTypeGroup,
			SidTypeDomain,
			SidTypeAlias,
			SidTypeWellKnownGroup,
			SidTypeDeletedAccount,
			SidTypeInvalid,
			SidTypeUnknown,
			SidTypeComputer,
			SidTypeLabel
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct CREDUI_INFO
		{
			public int cbSize;
			public IntPtr hwndParent;
			public string pszMessageText;
			public string pszCaptionText;
			public IntPtr hbmBanner;
		}

		[Flags]
		internal enum CREDUIWIN_FLAGS
		{
			GENERIC = 0x1,
			CHECKBOX = 0x2,
			AUTHPACKAGE_ONLY = 0x10,
			IN_CRED_ONLY = 0x20,
			ENUMERATE_ADMINS = 0x100,
			ENUMERATE_CURRENT_USER = 0x200,
			SECURE_PROMPT = 0x1000,
			PACK_32_WOW = 0x10000000
		}

		[Flags]
		internal enum CREDUI_FLAGS
		{
			INCORRECT_PASSWORD = 0x1,
			DO_NOT_PERSIST = 0x2,
			REQUEST_ADMINISTRATOR = 0x4,
			EXCLUDE_CERTIFICATES = 0x8,
			REQUIRE_CERTIFICATE = 0x10,
			SHOW_SAVE_CHECK_BOX = 0x40,
			ALWAYS_SHOW_UI = 0x80,
			REQUIRE_SMARTCARD = 0x100,
			PASSWORD_ONLY_OK = 0x200,
			VALIDATE_USERNAME = 0x400,
			COMPLETE_USERNAME = 0x800,
			PERSIST = 0x1000,
			SERVER_CREDENTIAL = 0x4000,
			EXPECT_CONFIRMATION = 0x20000,
			GENERIC_CREDENTIALS = 0x40000,
			USERNAME_TARGET_CREDENTIALS = 0x80000,
			KEEP_USERNAME = 0x100000
		}

		internal enum CredUIReturnCodes
		{
			NO_ERROR = 0,
			ERROR_INVALID_PARAMETER = 87,
			ERROR_INSUFFICIENT_BUFFER = 122,
			ERROR_INVALID_FLAGS = 1004,
			ERROR_NOT_FOUND = 1168,
			ERROR_CANCELLED = 1223,
			ERROR_NO_SUCH_LOGON_SESSION = 1312,
			ERROR_INVALID_ACCOUNT_NAME = 1315
		}

		internal enum SECURITY_IMPERSONATION_LEVEL
		{
			Anonymous = 0,
			Identification = 1,
			Impersonation = 2,
			Delegation = 3
		}

		internal enum TokenType
		{
			TokenPrimary = 1,
			TokenImpersonation = 2
		}

		[Flags]
		internal enum DuplicateHandleFlags
		{
			CloseSource = 0x1,
			SameAccess = 0x2
		}

		/// <summary>SECURITY_ATTRIBUTES without a security descriptor; a class, so it is passed as a pointer.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal sealed class SECURITY_ATTRIBUTES
		{
			public int nLength;
			public IntPtr lpSecurityDescriptor;
			[MarshalAs(UnmanagedType.Bool)]
			public bool bInheritHandle;

			public SECURITY_ATTRIBUTES(bool inheritHandle)
			{
				nLength = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
				bInheritHandle = inheritHandle;
			}
		}

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		internal static extern NetApiStatus NetUserAdd(string serverName, int level, [In] USER_INFO_2 buffer, ref int parmErr);

		/// <summary>At level 0 the buffer is one LOCALGROUP_MEMBERS_INFO_0, a pointer to the SID: ref byte[] passes just that.</summary>
		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		internal static extern NetApiStatus NetLocalGroupAddMembers(string serverName, string groupName, int level, ref byte[] buffer, int totalEntries);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool LookupAccountName(string systemName, string accountName, [Out] byte[] sid, ref int sidLength, StringBuilder referencedDomainName, ref int domainLength, out SID_NAME_USE use);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool LogonUser(string userName, string domain, IntPtr password, int logonType, int logonProvider, ref IntPtr token);

		[DllImport("credui.dll", CharSet = CharSet.Unicode)]
		internal static extern uint CredUIPromptForWindowsCredentials(ref CREDUI_INFO uiInfo, int authError, ref uint authPackage, IntPtr inAuthBuffer, uint inAuthBufferSize, out IntPtr outAuthBuffer, out uint outAuthBufferSize, [MarshalAs(UnmanagedType.Bool)] ref bool save, CREDUIWIN_FLAGS flags);

		[DllImport("credui.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool CredUnPackAuthenticationBuffer(int flags, IntPtr authBuffer, uint authBufferSize, StringBuilder userName, ref int maxUserName, StringBuilder domainName, ref int maxDomainName, IntPtr password, ref int maxPassword);

		[DllImport("credui.dll", CharSet = CharSet.Unicode)]
		internal static extern CredUIReturnCodes CredUIPromptForCredentials(ref CREDUI_INFO uiInfo, string targetName, IntPtr reserved, int authError, StringBuilder userName, int maxUserName, IntPtr password, int maxPassword, [MarshalAs(UnmanagedType.Bool)] ref bool save, CREDUI_FLAGS flags);

		[DllImport("advapi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DuplicateTokenEx(IntPtr existingToken, int desiredAccess, SECURITY_ATTRIBUTES tokenAttributes, SECURITY_IMPERSONATION_LEVEL impersonationLevel, TokenType tokenType, out SafeTokenHandle newToken);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DuplicateHandle(IntPtr sourceProcess, IntPtr sourceHandle, IntPtr targetProcess, out SafeTokenHandle targetHandle, int desiredAccess, [MarshalAs(UnmanagedType.Bool)] bool inheritHandle, DuplicateHandleFlags options);
	}
}
