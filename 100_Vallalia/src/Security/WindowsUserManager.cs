/*
 * Creates, finds and deletes Windows user accounts, either in the local account database through
 * NetUserAdd or in Active Directory through System.DirectoryServices, and grants, lists or removes
 * LSA account rights. Name lookups start from GetUsersContainer, and FindADUser is the shared step
 * that CreateADUser and DeleteADUser build on. A second path prompts for credentials with the
 * Windows credential dialog, logs the user on through LogonUser, and turns the token into an
 * identity, an impersonation context or a duplicated handle. Passwords travel as SecureString and
 * are copied into unmanaged buffers only around the native call, then zeroed and freed.
 */
namespace Vallalia.Security {
	using Vallalia.Interop;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.DirectoryServices;
	using System.IO;
	using System.Reflection;
	using System.Runtime.ConstrainedExecution;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Security.Cryptography.X509Certificates;
	using System.Security.Permissions;
	using System.Security.Principal;
	using System.Text;
	using System.Windows.Forms;
	using System.Web.Security;

	public static class WindowsUserManager {

		/// <summary>
		/// Obsolete as an error, so any call site fails to compile; the body only turns the plain
		/// string into a read-only SecureString and forwards to the SecureString overload.
		/// </summary>
		[Obsolete("Überladung mit SecureString für Kennwort verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public static void CreateUser(string userName, string servername, string password, string fullName, string comment) {
			SecureString passwd = new SecureString();

			// A null or empty password becomes null, which the other overload turns into
			// IntPtr.Zero so NetUserAdd gets no password.
			if (string.IsNullOrEmpty(password)) {
				passwd = null;
			} else {
				passwd = new SecureString();
				foreach (var c in password) {
					passwd.AppendChar(c);
				}
				passwd.MakeReadOnly();
			}

			CreateUser(userName, servername, passwd, fullName, comment);
		}
		//
		// Summary:
		//     Creates a new Benutzer.
		//
		// Parameters:
		//   userName:
		//     A String that contains the name of the Benutzer to add. The userName parameter cannot contain
		//     the following characters: " / \ [ ] : ; | = , + * ? < >.
		//
		//   servername:
		//     If Null is specified, the Local computer is assumed.
		//
		//   password:
		//     A String that contains the password for the new Benutzer.
		//
		//   fullName:
		//     A String that contains the real Name, if known, for the Benutzer associated with
		//     the new Benutzer name.
		//
		//   comment:
		//     A String that contains an Administrator-selected comment associated with the
		//     Benutzer name.
		public static void CreateUser(string userName, string servername, SecureString password, string fullName, string comment) {
			// Unmanaged UTF-16 copy of the password; it stays IntPtr.Zero for a null or empty
			// SecureString, which tells the finally block there is nothing to wipe.
			IntPtr passwordPtr;
			// SecureStringToCoTaskMemUnicode: Since the native buffer is being temporarily painted, we can use CoTask instead of BSTR
			if (password == null || password.Length == 0) {
				passwordPtr = IntPtr.Zero;
			} else {
				passwordPtr = Marshal.SecureStringToCoTaskMemUnicode(password);
			}
			try {
				// Level-2 user record; the level argument 2 passed to NetUserAdd below must match
				// this structure type.
				NativeMethods.USER_INFO_2 userInfo = new NativeMethods.USER_INFO_2();
				userInfo.Name = userName;
				userInfo.Password = passwordPtr;
				userInfo.Priv = NativeMethods.UserPrivilege.USER;
				userInfo.HomeDir = null;
				userInfo.Comment = comment;
				userInfo.Flags = UserFlag.SCRIPT | UserFlag.PASSWD_CANT_CHANGE | UserFlag.DONT_EXPIRE_PASSWD;
				userInfo.ScriptPath = null;
				userInfo.FullName = fullName;

				// On ERROR_INVALID_PARAMETER NetUserAdd writes here the index of the field it
				// rejected, and that number goes into the ArgumentException message, e.g.
				// "Parameter Nr. 3 ungültig.".
				int parmErr = 0;
				NativeMethods.NetApiStatus errCode = NativeMethods.NetUserAdd(servername, 2, userInfo, ref parmErr);
				if (errCode != NativeMethods.NetApiStatus.NERR_Success) {
					// HINWEIS: Hier wird Platform.Invoke verwendet, daher MesssageID direkt lokalisieren.
					if (errCode == NativeMethods.NetApiStatus.ERROR_INVALID_PARAMETER) {
						throw new ArgumentException("Parameter Nr. " + parmErr + " ungültig.");
					} else {
						throw new Win32Exception((int)errCode);
					}
				}
			} finally {
				// Runs whether NetUserAdd succeeded or threw, so the plain-text password copy is
				// wiped as soon as the call is over.
				if (passwordPtr != IntPtr.Zero) {
					Marshal.ZeroFreeCoTaskMemUnicode(passwordPtr);
				}
			}
		}

		/// <summary>
		/// The users container opened for the search is disposed here; the returned user entry, or
		/// null when not found, belongs to the caller.
		/// </summary>
		public static DirectoryEntry FindADUser(string userName) {
			DirectoryEntry usersContainer = null;
			try {
				return FindADUser(userName, out usersContainer);
			} finally {
				if (usersContainer != null) {
					usersContainer.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns true when reading the rootDSE naming context and building the container entry do
		/// not throw; any exception, not only directory errors, is traced as a warning and turned
		/// into false.
		/// </summary>
		public static bool CheckActiveDirectory() {
			try {
				GetUsersContainer();
				return true;
			} catch (Exception e) {
				Trace.TraceWarning("Active Directory ist nicht verfügbar: {0}", e.ToString());
				return false;
			}
		}

		public static DirectoryEntry GetUsersContainer() {
			using (DirectoryEntry rootDse = new DirectoryEntry("LDAP://rootDSE")) {
				return new DirectoryEntry("LDAP://CN=Users," + rootDse.Properties["defaultNamingContext"].Value);
			}
		}

		/// <summary>
		/// Finds only a direct child of class user named CN=&lt;userName&gt; in the Users
		/// container, so accounts in other containers are not found. usersContainer is handed out
		/// even when null is returned, because CreateADUser adds the new account to it; the caller
		/// must dispose it.
		/// </summary>
		public static DirectoryEntry FindADUser(string userName, out DirectoryEntry usersContainer) {
			if (string.IsNullOrEmpty(userName)) {
				throw new ArgumentException("Kein Benutzername angegeben.", "userName");
			}

			usersContainer = GetUsersContainer();
			string cn = "CN=" + userName;

			try {
				return usersContainer.Children.Find(cn, "user");
			} catch (DirectoryServicesCOMException e) {
				// Only the two not-found codes become null; 0x208F becomes an ArgumentException
				// naming userName, and every other directory error is traced and rethrown
				// unchanged.
				switch (e.ExtendedError) {
					// Benutzer wurde nicht gefunden
					case 0x2030:
					case 0x208D:
						return null;
					case 0x208F:
						throw new ArgumentException(e.Message, "userName", e.InnerException);
					default:
						Trace.TraceError("Fehler bei der Suche nach einem Benutzer mit dem Namen {0}: {1}", userName, e.ToString());
						throw;
				}
			}
		}

		public static DirectoryEntry FindADUser(SecurityIdentifier sid) {
			if (sid == null) {
				throw new ArgumentNullException("sid");
			}
			
			// Binds to the object by SID with the <SID=...> path form, so the user is found
			// wherever it sits in the domain, unlike the name lookup.
			var root = new DirectoryEntry(string.Format("LDAP://<SID={0}>", sid.Value));
			try {
				// DirectoryEntry binds lazily; RefreshCache forces the bind now, so a missing SID
				// fails here, where it can be turned into null, and not at the caller's first
				// property access.
				root.RefreshCache();
				return root;
			} catch (DirectoryServicesCOMException e) {
				// Disposed before the switch, so the entry is released both when null is returned
				// and when the error is rethrown.
				root.Dispose();
				// http://forums.asp.net/t/966494.aspx/1/10
				switch (e.ExtendedError) {
					// Benutzer wurde nicht gefunden
					case 0x2030:
					case 0x208D:
						return null;
					default:
						Trace.TraceError("Fehler bei der Suche nach einem Benutzer mit der SID {0}: {1}", sid, e.ToString());
						throw;
				}
			}
		}

		/// <summary>
		/// Sets the password through reflection with a plain string, where the SecureString
		/// overload passes a BSTR to IADsUser.
		/// </summary>
		[Obsolete("Überladung mit SecureString für Kennwort verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public static bool CreateADUser(string userName, string password, string description) {
			DirectoryEntry usersContainer;
			DirectoryEntry user = FindADUser(userName, out usersContainer);
			bool created;
			if (user == null) {
				string cn = "CN=" + userName;
				user = usersContainer.Children.Add(cn, "user");
				user.Properties["sAMAccountName"].Value = userName;
				user.CommitChanges();

				created = true;
			} else {
				created = false;
			}

			try {
				user.Invoke("SetPassword", password);
			} catch (TargetInvocationException e) {
				UnauthorizedAccessException unauthorizedAccess = e.InnerException as UnauthorizedAccessException;
				if (unauthorizedAccess != null) {
					throw unauthorizedAccess;
				} else if (e.InnerException != null) {
					throw e.InnerException;
				} else {
					throw e;
				}
			}

			user.Properties["description"].Value = description;
			UserFlag uac = (UserFlag)user.Properties["userAccountControl"].Value;
			// Während der Accounterstellung deaktivieren und Kennwortänderung blockieren
			uac |= UserFlag.ACCOUNTDISABLE | UserFlag.PASSWD_NOTREQD | UserFlag.PASSWD_CANT_CHANGE | UserFlag.DONT_EXPIRE_PASSWD;
			// Muss gelöscht werden, damit die UAC gesetzt wird
			uac ^= UserFlag.ACCOUNTDISABLE | UserFlag.PASSWD_NOTREQD;
			// Account reaktivieren
			uac = UserFlag.PASSWD_CANT_CHANGE | UserFlag.DONT_EXPIRE_PASSWD | UserFlag.NORMAL_ACCOUNT;
			user.Properties["userAccountControl"].Value = (int)uac;

			user.CommitChanges();

			return created;
		}

		// HINWEIS: Punkte 6, 7, 8, 9, 16, 17, 18 und 21 [http://msdn.microsoft.com/en-us/library/aa746390(VS.85).aspx] beziehen sich im Wesentlichen auf Informationen, die für Clustereinrichtung benötigt werden. Da diese Informationen auch nachträglich in einer bestehenden Installation gesetzt werden können, können diese zu einem späteren Zeitpunkt ergänzt werden.
		// Return zeigt an, ob der Benutzer erzeugt wurde (true) oder geändert (false)
		public static bool CreateADUser(string userName, SecureString password, string description) {
			// Both the found or created user entry and the container are disposed in the outer
			// finally, on success and on any exception.
			DirectoryEntry usersContainer;
			DirectoryEntry user = FindADUser(userName, out usersContainer);
			try {
				bool created;
				// A new account is created with only its CN and sAMAccountName and committed at
				// once, so the object exists in the directory before the password and flags are
				// applied to it.
				if (user == null) {
					string cn = "CN=" + userName;
					user = usersContainer.Children.Add(cn, "user");
					user.Properties["sAMAccountName"].Value = userName;
					user.CommitChanges();

					created = true;
				} else {
					created = false;
				}

				// BSTR copy for IADsUser.SetPassword, made only for a non-empty password; with
				// null or empty, an existing account keeps its current password.
				IntPtr passwordPtr = IntPtr.Zero;
				try {
					if (password != null && password.Length > 0) {
						passwordPtr = Marshal.SecureStringToBSTR(password);
						((Vallalia.Interop.IADsUser)user.NativeObject).SetPassword(passwordPtr);
					}

					user.Properties["description"].Value = description;
					// userAccountControl is read as the account's current value and written back
					// as int.
					UserFlag uac = (UserFlag)user.Properties["userAccountControl"].Value;
					// Während der Accounterstellung deaktivieren und Kennwortänderung blockieren
					uac |= UserFlag.ACCOUNTDISABLE | UserFlag.PASSWD_NOTREQD | UserFlag.PASSWD_CANT_CHANGE | UserFlag.DONT_EXPIRE_PASSWD;
					// Muss gelöscht werden, damit die UAC gesetzt wird
					uac ^= UserFlag.ACCOUNTDISABLE | UserFlag.PASSWD_NOTREQD;
					// Account reaktivieren
					uac = UserFlag.PASSWD_CANT_CHANGE | UserFlag.DONT_EXPIRE_PASSWD | UserFlag.NORMAL_ACCOUNT;
					user.Properties["userAccountControl"].Value = (int)uac;

					// Second commit: writes description and userAccountControl in one update after
					// the password has been set.
					user.CommitChanges();
				} finally {
					// The BSTR is zeroed and freed even if SetPassword or CommitChanges throws.
					if (passwordPtr != IntPtr.Zero) {
						Marshal.ZeroFreeBSTR(passwordPtr);
					}
				}

				return created;
			} finally {
				if (user != null) {
					user.Dispose();
				}

				if (usersContainer != null) {
					usersContainer.Dispose();
				}
			}
		}


		/// <summary>
		/// Deletes a user from local account database/The Active Directory.
		/// </summary>
		/// <param name="sid">SID of the user.</param>
		/// <returns>True if the user is deleted from database false if the user does not exists.</returns>
		/// <exception cref="ArgumentNullException">Occurs if <paramref name="sid"/> is null.</exception>
		public static bool DeleteADUser(SecurityIdentifier sid) {
			// DeleteTree removes the object together with any child objects; the entry is disposed
			// right after.
			DirectoryEntry entry = FindADUser(sid);
			if (entry == null) {
				return false;
			}

			using (entry) {
				entry.DeleteTree();
			}

			return true;
		}

		/// <summary>
		/// Deletes a user from local account database/The Active Directory.
		/// </summary>
		/// <param name="userName">Name of the user on the specified domain.</param>
		/// <returns>True if the user is deleted from database false if the user does not exists.</returns>        
		public static bool DeleteADUser(string userName) {
			// The name lookup only searches the Users container, so an account elsewhere is
			// reported as not existing (false).
			DirectoryEntry entry = FindADUser(userName);
			if (entry == null) {
				return false;
			}

			using (entry) {
				entry.DeleteTree();
			}

			return true;
		}

		public static void GrantServiceLogonRight(string userName, string serverName, bool denyInteractiveLogon) {
			// Resolves the name on the same server first, so an unknown account fails with
			// IdentityNotMappedException from LookupAccount before any right changes.
			GrantServiceLogonRight(LookupAccount(userName, serverName), serverName, denyInteractiveLogon);
		}

		public static void GrantServiceLogonRight(SecurityIdentifier sid, string serverName, bool denyInteractiveLogon) {
			// Adds the service logon right and, on request, both deny rights combined in one call;
			// the using block closes the policy handle even if a call throws.
			using (LSAPolicy lsaPolicy = new LSAPolicy(serverName, LSAPolicy.ACCESS_MASK.POLICY_CREATE_ACCOUNT | LSAPolicy.ACCESS_MASK.POLICY_LOOKUP_NAMES)) {
				lsaPolicy.AddAccountRights(sid, LSAAccountRights.ServiceLogon);
				if (denyInteractiveLogon) {
					lsaPolicy.AddAccountRights(sid, LSAAccountRights.DenyInteractiveLogon | LSAAccountRights.DenyRemoteInteractiveLogon);
				}
			}
		}

		public static void AddAccountLSARights(string userName, string serverName, LSAAccountRights rights) {
			AddAccountLSARights(LookupAccount(userName, serverName), serverName, rights);
		}

		public static void AddAccountLSARights(SecurityIdentifier sid, string serverName, LSAAccountRights rights) {
			using (LSAPolicy lsaPolicy = new LSAPolicy(serverName, LSAPolicy.ACCESS_MASK.POLICY_CREATE_ACCOUNT | LSAPolicy.ACCESS_MASK.POLICY_LOOKUP_NAMES)) {
				lsaPolicy.AddAccountRights(sid, rights);
			}
		}

		public static string[] EnumerateAccountLSARights(SecurityIdentifier sid, string serverName) {
			using (LSAPolicy lsaPolicy = new LSAPolicy(serverName, LSAPolicy.ACCESS_MASK.POLICY_LOOKUP_NAMES)) {
				// Copying into a list runs the whole enumeration while the policy is still open.
				List<string> rightsList = new List<string>(lsaPolicy.EnumerateRights(sid));
				return rightsList.ToArray();
			}
		}

		public static bool RemoveAccountLSARights(SecurityIdentifier sid, string serverName, LSAAccountRights rights) {
			using (LSAPolicy lsaPolicy = new LSAPolicy(serverName, LSAPolicy.ACCESS_MASK.POLICY_LOOKUP_NAMES)) {
				return lsaPolicy.RemoveRights(sid, rights);
			}
		}

		/// <summary>
		/// Gets the name of a built-in windows group
		/// </summary>
		/// <returns>name of the localized (!) Benutzergruppe or <c>Null</c> if the requested group does not exists.</returns>
		/// <exception cref="ArgumentException">Is thrown when the argument does not represent a built-in user group.</exception>
		public static string GetLocalGroupName(WindowsBuiltInRole role) {
			// Each supported role maps to its builtin group SID; translating the SID instead of
			// using a fixed name returns the name in the system language.
			WellKnownSidType group;
			switch (role) {
				case WindowsBuiltInRole.AccountOperator:
					group = WellKnownSidType.BuiltinAccountOperatorsSid;
					break;
				case WindowsBuiltInRole.Administrator:
					group = WellKnownSidType.BuiltinAdministratorsSid;
					break;
				case WindowsBuiltInRole.BackupOperator:
					group = WellKnownSidType.BuiltinBackupOperatorsSid;
					break;
				case WindowsBuiltInRole.Guest:
					group = WellKnownSidType.BuiltinGuestsSid;
					break;
				case WindowsBuiltInRole.PowerUser:
					group = WellKnownSidType.BuiltinPowerUsersSid;
					break;
				case WindowsBuiltInRole.PrintOperator:
					group = WellKnownSidType.BuiltinPrintOperatorsSid;
					break;
				case WindowsBuiltInRole.Replicator:
					group = WellKnownSidType.BuiltinReplicatorSid;
					break;
				case WindowsBuiltInRole.SystemOperator:
					group = WellKnownSidType.BuiltinSystemOperatorsSid;
					break;
				case WindowsBuiltInRole.User:
					group = WellKnownSidType.BuiltinUsersSid;
					break;
				default:
					throw new ArgumentException("Die angegebene Rolle ist ungültig.", "role");
			}

			// Builtin SIDs do not depend on a domain, so no domain SID is passed.
			SecurityIdentifier groupSID = new SecurityIdentifier(group, null);
			try {
				string fullAccountName = groupSID.Translate(typeof(NTAccount)).ToString();
				// Translate yields DOMAIN\Name, and only the part after the first backslash is
				// returned: BUILTIN\Administrators gives Administrators. A name without a
				// backslash is traced as an error but still returned whole.
				int index = fullAccountName.IndexOf('\\');
				if (index > -1) {
					return fullAccountName.Substring(index + 1);
				} else {
					Trace.TraceError("Name der Gruppe {0} {1} enthält keinen Domänennamen.", role, fullAccountName);
					return fullAccountName;
				}
			} catch (IdentityNotMappedException) {
				return null;
			}
		}

		/// <summary>
		/// Whether the account is a member of this computer's Administrators group; with
		/// recursive, membership through nested groups counts too.
		/// </summary>
		public static bool IsUserMemberOfLocalAdmins(SecurityIdentifier user, bool recursive, string userName) { // guess: the flag means recursive
			// userName is used only in this message; the check itself goes by SID.
			if (user == null) {
				throw new ArgumentNullException("user", "Keine SID für " + userName + " angegeben.");
			}
			// Located by its well-known SID, so the check works whatever the group is called
			// locally.
			var adminsSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
			using (var context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine))
			using (var group = System.DirectoryServices.AccountManagement.GroupPrincipal.FindByIdentity(context, System.DirectoryServices.AccountManagement.IdentityType.Sid, adminsSid.Value)) {
				if (group == null) {
					throw new InvalidOperationException("Die lokale Gruppe der Administratoren wurde nicht gefunden.");
				}
				// Each principal is disposed as soon as it has been compared, and the loop stops
				// at the first SID match.
				foreach (var member in group.GetMembers(recursive)) {
					using (member) {
						if (user.Equals(member.Sid)) {
							return true;
						}
					}
				}
			}
			return false;
		}

		public static bool AddUserToGroup(SecurityIdentifier user, string groupname) {
			if (user == null) {
				throw new ArgumentNullException("user");
			}
			if (string.IsNullOrEmpty(groupname)) {
				throw new ArgumentException("Kein Gruppenname angegeben.", "groupname");
			}

			// NetLocalGroupAddMembers at level 0 takes each member as a raw SID, so the
			// SecurityIdentifier is serialized into exactly BinaryLength bytes; the server
			// argument null targets the local computer and the final 1 is the member count.
			byte[] sidBytes = new byte[user.BinaryLength];
			user.GetBinaryForm(sidBytes, 0);
			NativeMethods.NetApiStatus errCode = NativeMethods.NetLocalGroupAddMembers(null, groupname, 0, ref sidBytes, 1);

			// An account already in the group returns false instead of throwing, so true means a
			// member was added. The other known codes become argument or access exceptions, and
			// any remaining code becomes a Win32Exception.
			switch (errCode) {
				case NativeMethods.NetApiStatus.NERR_Success:
					return true;
				case NativeMethods.NetApiStatus.NERR_GroupNotFound:
					throw new ArgumentException("Eine Gruppe mit dem Namen '" + groupname + "' wurde nicht gefunden.", "groupname");
				case NativeMethods.NetApiStatus.ERROR_ACCESS_DENIED:
					throw new UnauthorizedAccessException();
				case NativeMethods.NetApiStatus.ERROR_NO_SUCH_MEMBER:
					throw new ArgumentException("Ein Benutzer mit der angegebenen SID wurde nicht gefunden.", "user");
				case NativeMethods.NetApiStatus.ERROR_MEMBER_IN_ALIAS:
					return false;
				case NativeMethods.NetApiStatus.ERROR_INVALID_MEMBER:
					throw new ArgumentException("Die angegebene SID gehört nicht einem Benutzer.", "user");
				default:
					throw new Win32Exception((int)errCode);
			}
		}

		public static SecurityIdentifier LookupAccount(string userName, string systemName) {
			string domainName;
			return LookupAccount(userName, systemName, out domainName);
		}

		public static SecurityIdentifier LookupAccount(string userName, string systemName, out string domainName) {
			// Fixed 1024-byte SID buffer and 1024-character domain buffer; the call is made once
			// with no resize and retry.
			int sidLength = 1024;
			byte[] sid = new byte[sidLength];
			int domainLength = 1024;
			StringBuilder domain = new StringBuilder(domainLength);
			NativeMethods.SID_NAME_USE use;
			bool succeeded = NativeMethods.LookupAccountName(systemName, userName, sid, ref sidLength, domain, ref domainLength, out use);
			if (!succeeded) {
				int err = Marshal.GetLastWin32Error();
				// This code is reported as IdentityNotMappedException naming the account and the
				// system; any other failure becomes a Win32Exception.
				if (err == unchecked((int)0x534)) {
					throw new IdentityNotMappedException(string.Format("Ein Benutzerkonto mit dem Namen {0} wurde auf {1} nicht gefunden.", userName, string.IsNullOrEmpty(systemName) ? "dem lokalen System" : systemName));
				} else {
					throw new Win32Exception(err);
				}
			}

			domainName = domain.ToString();
			// The SID is parsed from offset 0 of the buffer the call filled.
			return new SecurityIdentifier(sid, 0);
		}

		public static IntPtr LogonUserWithDialog(IntPtr hwndParent, string title, string message, ref int authErrorCode) {
			string userName, domainName;
			SecureString password;
			return LogonUserWithDialog(hwndParent, title, message, out userName, out domainName, out password, ref authErrorCode);
		}

		public static IntPtr LogonUserWithDialog(IntPtr hwndParent, string title, string message, out string username, out string domain, out SecureString password, ref int authErrorCode) {
			return LogonUserWithDialog(hwndParent, title, message, LogonType.Interactive, out username, out domain, out password, ref authErrorCode);
		}

		/// <summary>
		/// Prompts again and again until LogonUser accepts the credentials or the user cancels.
		/// Each failure stores its Win32 error in authErrorCode, and the next prompt gets it so the
		/// dialog can show why the last attempt failed. On success the raw token is returned and
		/// the caller must close it; on cancel the result is IntPtr.Zero.
		/// </summary>
		public static IntPtr LogonUserWithDialog(IntPtr hwndParent, string title, string message, LogonType logonType, out string username, out string domain, out SecureString password, ref int authErrorCode) {
			// Caps the caption at 128 and the message at 32767 characters: a 200-character title
			// keeps its first 128.
			if (!string.IsNullOrEmpty(title) && title.Length > 128) {
				title = title.Substring(0, 128);
			}
			if (!string.IsNullOrEmpty(message) && message.Length > 32767) {
				message = message.Substring(0, 32767);
			}


			while (GetCredentials(hwndParent, title, message, authErrorCode, out username, out domain, out password)) {
				if (string.IsNullOrEmpty(domain)) {
					SplitFQDN(username, out domain, out username);
				}
				IntPtr userToken = IntPtr.Zero;
				// A fresh unmanaged copy for each attempt, wiped in the finally whether logon
				// succeeds or fails.
				IntPtr passwordPtr = Marshal.SecureStringToCoTaskMemUnicode(password);
				try {
					if (NativeMethods.LogonUser(username, domain, passwordPtr, (int)logonType, 0, ref userToken)) {
						authErrorCode = 0;
						return userToken;
					} else {
						authErrorCode = Marshal.GetLastWin32Error();
					}
				} finally {
					// Clear memory
					Marshal.ZeroFreeCoTaskMemUnicode(passwordPtr);
				}
			}

			return IntPtr.Zero;
		}

		/// <summary>
		/// Shows the dialog once with no earlier error code; true means the user confirmed, false
		/// that they cancelled.
		/// </summary>
		public static bool ShowCredentialsDialog(HandleRef parentHandle, string title, string message, out string userName, out string domain, out SecureString password) {
			return GetCredentials(parentHandle.Handle, title, message, 0, out userName, out domain, out password);
		}

		/// <summary>
		/// Tries CredUIPromptForWindowsCredentials first and falls back to
		/// CredUIPromptForCredentials when that entry point is missing. Both paths share
		/// passwordBuffer, a UTF-16 buffer of outCredBufferSize characters at two bytes each, which
		/// the outer finally frees on every path. The password is copied char by char from
		/// unmanaged memory into a SecureString, so no managed string holds it.
		/// </summary>
		private static bool GetCredentials(IntPtr hwndParent, string title, string message, int authErrorCode, out string userName, out string domain, out SecureString password) {
			// The copy loops read two bytes per character, which only fits when the default
			// character size is two bytes.
			if (Marshal.SystemDefaultCharSize != 2) {
				throw new PlatformNotSupportedException();
			}

			StringBuilder userNameStr = new StringBuilder(NativeMethods.CREDUI_MAX_USERNAME_LENGTH);

			NativeMethods.CREDUI_INFO uiInfo = new NativeMethods.CREDUI_INFO();
			// cbSize must be the marshalled size of the structure.
			uiInfo.cbSize = Marshal.SizeOf(uiInfo);
			uiInfo.hwndParent = hwndParent;
			uiInfo.pszCaptionText = title;
			uiInfo.pszMessageText = message;

			bool save = false;

			// Aus Gründen der Rückwärtskompatibilität verwenden wir zunähst die CredUIPromptForWindowsCredentials-Methode, die Benutzernamen und Kennwort in ein Native-Frankenstein'sches Interopmonster verwandelt, welches es uns nicht möglich macht, dieses im Garbage-Collected-Heap zu speichern.
			IntPtr inCredBuffer = IntPtr.Zero;
			uint inCredBufferSize = 0;
			int outCredBufferSize = 257;
			IntPtr passwordBuffer = Marshal.AllocCoTaskMem(outCredBufferSize * 2);

			try {
				try {
					NativeMethods.CREDUIWIN_FLAGS uiFlags = NativeMethods.CREDUIWIN_FLAGS.GENERIC;
					uint pAuthPackage = 0;
					uint ret = NativeMethods.CredUIPromptForWindowsCredentials(ref uiInfo, authErrorCode, ref pAuthPackage, IntPtr.Zero, 0, out inCredBuffer, out inCredBufferSize, ref save, uiFlags);
					switch (ret) {
						case (uint)NativeMethods.CredUIReturnCodes.NO_ERROR:
							StringBuilder domainStr = new StringBuilder(337);
							int cchMaxPassword, cchMaxUserName, cchMaxDomain;
							// Capacities go in as buffer sizes and come back as needed or used
							// lengths. On ERROR_INSUFFICIENT_BUFFER the builders and password
							// buffer grow to the reported sizes and the unpack is retried; any
							// other error ends the loop with a Win32Exception.
							do {
								cchMaxPassword = outCredBufferSize;
								cchMaxUserName = userNameStr.Capacity;
								cchMaxDomain = domainStr.Capacity;

								if (NativeMethods.CredUnPackAuthenticationBuffer(1, inCredBuffer, inCredBufferSize, userNameStr, ref cchMaxUserName, domainStr, ref cchMaxDomain, passwordBuffer, ref cchMaxPassword)) {
									userName = userNameStr.ToString();
									domain = domainStr.ToString();

									password = new SecureString();
									// The returned password count includes the terminating null,
									// hence the -1: a count of 4 copies three characters.
									for (int i = 0; i < cchMaxPassword - 1; i++) {
										char c = (char)Marshal.ReadInt16(passwordBuffer, i * 2);
										password.AppendChar(c);
									}
									// Wipes the plain-text characters at once, before the outer
									// finally frees the buffer.
									NativeMethods.ZeroMemory(passwordBuffer, (uint)(cchMaxPassword * 2));

									password.MakeReadOnly();
									return true;
								}

								int err = Marshal.GetLastWin32Error();
								if (err == NativeMethods.ERROR_INSUFFICIENT_BUFFER) {
									domainStr.EnsureCapacity(cchMaxDomain);
									userNameStr.EnsureCapacity(cchMaxUserName);
									outCredBufferSize = cchMaxPassword;
									// ReAllocCoTaskMem may move the block, so the new pointer
									// replaces the old one and the outer finally frees the current
									// allocation.
									passwordBuffer = Marshal.ReAllocCoTaskMem(passwordBuffer, outCredBufferSize * 2);
								} else {
									throw new Win32Exception(err);
								}
							} while (true);
						// Cancelling is not an error: the out values are null and false tells the
						// caller to stop prompting.
						case (uint)NativeMethods.CredUIReturnCodes.ERROR_CANCELLED:
							userName = null;
							domain = null;
							password = null;
							return false;
						default:
							throw new Win32Exception((int)ret);
					}
				} finally {
					// Inmemorykennwort in nicht-geverwaltetem Speicher im physischen Speicher wird nun ungültig gemacht (= überschrieben).
					if (inCredBuffer != IntPtr.Zero) {
						// The dialog allocated this buffer; it is wiped with its reported size and
						// freed here, before the fallback catch runs.
						NativeMethods.ZeroMemory(inCredBuffer, inCredBufferSize);
						Marshal.FreeCoTaskMem(inCredBuffer);
					}
				}
			} catch (EntryPointNotFoundException) {

				// Fallback für Windows XP.
				NativeMethods.CREDUI_FLAGS flags = NativeMethods.CREDUI_FLAGS.DO_NOT_PERSIST | NativeMethods.CREDUI_FLAGS.ALWAYS_SHOW_UI | NativeMethods.CREDUI_FLAGS.GENERIC_CREDENTIALS;
				// http://msdn.microsoft.com/en-us/library/aa375579(VS.85).aspx
				// Null-Terminieren
				Marshal.WriteInt16(passwordBuffer, 0x0000);
				NativeMethods.CredUIReturnCodes code = NativeMethods.CredUIPromptForCredentials(ref uiInfo, null, IntPtr.Zero, authErrorCode, userNameStr, userNameStr.Capacity, passwordBuffer, outCredBufferSize, ref save, flags);

				switch (code) {
					case NativeMethods.CredUIReturnCodes.NO_ERROR:
						password = new SecureString();
						userName = userNameStr.ToString();
						domain = null;
						// Reads until the first null or the buffer end, so a, b, c, 0 yields abc;
						// then zeroes two bytes per copied character.
						for (int i = 0; i < outCredBufferSize; i++) {
							char c = (char)Marshal.ReadInt16(passwordBuffer, i * 2);
							if (c == '\0') {
								break;
							}
							password.AppendChar(c);
						}
						NativeMethods.ZeroMemory(passwordBuffer, (uint)(2 * password.Length));

						password.MakeReadOnly();
						return true;
					case NativeMethods.CredUIReturnCodes.ERROR_CANCELLED:
						userName = null;
						domain = null;
						password = null;
						return false;
					default:
						throw new Win32Exception((int)code);
				}
			} finally {
				Marshal.FreeCoTaskMem(passwordBuffer);
			}
		}

		public static WindowsImpersonationContext CreateImpersonationContext(IntPtr dialogOwner, string title, string message) {
			IntPtr userToken;
			return CreateImpersonationContext(dialogOwner, title, message, out userToken);
		}

		/// <summary>
		/// Logs on through the prompt loop and starts impersonating that user at once; the caller
		/// must Undo the returned context, and userToken is handed to the caller. Null means the
		/// user cancelled and no impersonation started.
		/// </summary>
		public static WindowsImpersonationContext CreateImpersonationContext(IntPtr dialogOwner, string title, string message, out IntPtr userToken) {
			int err = 0;
			userToken = LogonUserWithDialog(dialogOwner, title, message, ref err);
			if (userToken != IntPtr.Zero) {
				return new WindowsIdentity(userToken).Impersonate();
			}

			return null;
		}

		// HINWEIS: Das Standardlogonverfahren bekommt Argumente, welche Windows NIEMALS nativ übernehmen kann (Methode arbeitet mit Unicodestrings zusammen).
		// Daher besser den Speicherort des Kennwortes, sowie des ermittelten Windowsidentitätstokens "von Hand" verwalten.
		public static WindowsIdentity LogonUser(string username, string domain, SecureString password, LogonType logonType) {
			IntPtr userToken = IntPtr.Zero;
			// Unmanaged password copy for the call; the finally wipes it and closes the token if
			// it is still held.
			IntPtr passwordPtr = Marshal.SecureStringToGlobalAllocUnicode(password);
			try {
				if (NativeMethods.LogonUser(username, domain, passwordPtr, (int)logonType, 0, ref userToken)) {
					WindowsIdentity identity = new WindowsIdentity(userToken);
					// WindowsIdentity holds its own copy of the token, so the original is closed here.
					NativeMethods.CloseHandle(userToken);
					// Cleared so the finally does not close the handle a second time.
					userToken = IntPtr.Zero;
					return identity;
				}
			} finally {
				// Kennwort im Speicher löschen.
				Marshal.ZeroFreeGlobalAllocUnicode(passwordPtr);

				if (userToken != IntPtr.Zero) {
					NativeMethods.CloseHandle(userToken);
				}
			}
			// Windows 2000 does not throw in every case: http://support.microsoft.com/kb/195442/en-us
			throw new Win32Exception();
		}

		/// <summary>
		/// Duplicates token as an impersonation token with the maximum access the caller may get;
		/// inheritable decides whether child processes can inherit the handle. The returned
		/// SafeHandle owns the copy and closes it when disposed.
		/// </summary>
		public static SafeHandle DuplicateUserToken(IntPtr token, bool inheritable) {
			SafeTokenHandle newToken;
			if (NativeMethods.DuplicateTokenEx(token, (int)NativeMethods.ACCESS_MASK.MAXIMUM_ALLOWED, new NativeMethods.SECURITY_ATTRIBUTES(inheritable), NativeMethods.SECURITY_IMPERSONATION_LEVEL.Impersonation, NativeMethods.TokenType.TokenImpersonation, out newToken)) {
				return newToken;
			} else {
				throw new Win32Exception();
			}
		}

		internal static SafeHandle DuplicateInheritedToken(int sourceProcessId, IntPtr token) {
			using (Process currentProcess = Process.GetCurrentProcess())
			using (Process originalProcess = Process.GetProcessById(sourceProcessId)) {
				SafeTokenHandle duplicate;
				// token is a handle value of process sourceProcessId; DuplicateHandle copies it
				// into this process with the same access and marked inheritable. Both Process
				// objects are disposed afterwards.
				if (NativeMethods.DuplicateHandle(originalProcess.Handle, token, currentProcess.Handle, out duplicate, 0, true, NativeMethods.DuplicateHandleFlags.SameAccess)) {
					return duplicate;
				} else {
					throw new Win32Exception();
				}
			}
		}

		/// <summary>
		/// Any call fails to compile; the body forwards to SplitFQDN.
		/// </summary>
		[Obsolete("UPN Benutzernamen können nicht ohne weiteres gesplittet und wieder als FQDN zusammengesetzt werden. Daher SplitFQDN verwenden.", true)]
		public static void SplitDomainUserName(string fqdnOrUpn, out string domain, out string userName) {
			SplitFQDN(fqdnOrUpn, out domain, out userName);
		}

		/// <summary>
		/// Splits at the first backslash: CORP\svc gives CORP and svc. With a leading backslash
		/// (index 0) or no backslash, the whole string becomes userName and domain is null, so
		/// user@domain is not split; null or empty input gives null for both.
		/// </summary>
		public static void SplitFQDN(string fqdn, out string domain, out string userName) {
			if (string.IsNullOrEmpty(fqdn)) {
				domain = null;
				userName = null;
				return;
			}
			int index = fqdn.IndexOf('\\');
			if (index > 0) {
				domain = fqdn.Substring(0, index);
				userName = fqdn.Substring(index + 1);
			} else {
				userName = fqdn;
				domain = null;
			}
		}
	}
}
