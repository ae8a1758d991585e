using Vallalia.Security.Diagnostics;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Vallalia.Diagnostics;
using System.Net.Sockets;
using System.IO;
using Vallalia.Data;
using System.ComponentModel;
using DrariRia;
using System.Threading;
using System.Security.Cryptography;
using System.Runtime.Remoting;
using System.Resources;
using System.Reflection;
using System.Security;
using Vallalia;

namespace Vallalia.Security
{
	/// <summary>
	/// Server for user authtentication and account configuraton
	/// </summary>
    public sealed class AuthServerClient : IDisposable
	{
		#region Singleton management
		
		/// <summary>
		/// One client per drive letter; keys compare case-insensitively, so "c:" and "C:" share one
		/// instance.
		/// </summary>
		private static readonly Dictionary<string, AuthServerClient> agents =
			new Dictionary<string, AuthServerClient>(StringComparer.OrdinalIgnoreCase);
		private static readonly object syncRoot = new Object();
		
		/// <summary>
		/// Retrieves the connection object for auth services for a specific drive.
		/// </summary>
		/// <param name="laufwerk">Drive letter.</param>
		/// <returns></returns>
		public static AuthServerClient GetAgent(string laufwerk)
		{
			lock (syncRoot)
			{
				AuthServerClient agent;

				if (!agents.TryGetValue(laufwerk, out agent))
				{
					agent = new AuthServerClient(laufwerk);
					agents.Add(laufwerk, agent);
				}

				// The first lookup in client mode fetches the current account from the server, so
				// a freshly created client already knows who is signed in.
				if (!agent.firstConnectDone && AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter) agent.QueryLoggedInUser();
				return agent;
			}
		}

		#endregion

		/// <summary>
		/// Fires after the user has changed.
		/// </summary>
		public event EventHandler<UserChangedEventArgs> LoggedInUserChanged;

		/// <summary>
		/// Fires when the server is about to shut down. Raised on all clients.
		/// </summary>
		public event EventHandler ServerClosing;

		/// <summary>
		/// Fires when an other instance has requested the current client to quite.
		/// </summary>
		public event EventHandler QuitRequested;

        private static RemoteAuthServer server;
        private readonly string laufwerk;
		private readonly VallaliaCfg vallaliaCfg;
		private IAccount loggedInAccount;
		private bool firstConnectDone;

		/// <summary>
		/// Static auth module initializer.
		/// </summary>
		static AuthServerClient()
		{
			// Only registered when running on a CLR older than 4; under version 4 or later no
			// redirect is installed.
			if (Environment.Version.Major < 4)
			{
				AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
				Tracer.TraceVerbose("Assembly resolver for CLR {0} registered.", Environment.Version);
			}
		}

		private AuthServerClient(string laufwerk)
		{
			this.laufwerk = laufwerk;
			this.vallaliaCfg = VallaliaCfgCache.GetCfg(laufwerk);
		}

		/// <summary>
		/// Gets the drive on this client connection is working.
		/// </summary>
		public string Laufwerk
		{
			get { return this.laufwerk; }
		}

		/// <summary>
		/// Gets the logged on user.
		/// </summary>
		public IAccount LoggedInUser
		{
			get
			{
				lock (syncRoot)
				{
					// A null server means ExitServer or Disconnect ran; the account is queried
					// again before it is returned, which also reconnects.
					if (!firstConnectDone || server == null)
					{
						QueryLoggedInUser();
					}

					return this.loggedInAccount;
				}
			}
		}

		/// <summary>
		/// Retrieves the actual account information from the server.
		/// </summary>
		public IAccount QueryLoggedInUser()
		{
			lock (syncRoot)
			{
				long firmaId;

				try
				{
					// A RemotingException means the cached proxy died; the second call goes
					// through ServerInstance again, which builds a fresh connection. A second
					// failure propagates to the caller.
					this.loggedInAccount = ServerInstance.GetLoggedInUser(laufwerk, out firmaId);
				}
				catch (RemotingException)
				{
					// server closed
					this.loggedInAccount = ServerInstance.GetLoggedInUser(laufwerk, out firmaId);
				}

				// When the server has no session for this drive yet, the client falls back to
				// authenticating by the Windows user's SID, which fills firmaId as well.
				if (loggedInAccount == null) loggedInAccount = ServerInstance.AuthenticateBySID(laufwerk, out firmaId);
				// The authenticated user is only pushed into AuthContext when it differs from the
				// one already stored for this drive, compared by reference.
				if (this.loggedInAccount != AuthContext.GetAuthenticatedUser(laufwerk, false))
					AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, laufwerk, firmaId, this.loggedInAccount);
				this.firstConnectDone = true;

				return loggedInAccount;
			}
		}

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			lock (syncRoot)
			{
				agents.Remove(this.laufwerk);
				// The remote connection is shared, so it is closed only when the last per-drive
				// client goes away.
				if (agents.Count == 0) Disconnect();
			}
		}

		#region Authentication methods

		/// <summary>
		/// Wipes out any cached credential or session information.
		/// </summary>
		public void ClearCredentialCache()
		{
			lock (syncRoot)
			{
				try
				{
					ServerInstance.ClearCredentialCache();
				}
				catch (RemotingException)
				{
					ServerInstance.ClearCredentialCache();
				}
			}
		}

		/// <summary>
		/// Authenticates an SB account. Stores the account for later use in the calling thread.
		/// </summary>
		/// <param name="sbNummer">Sb number.</param>
		/// <param name="passwordHash">SHA-1 hash of the password.</param>
		/// <param name="bindToUser">SID to which the SB is bound to or <see langword="null"/></param>
		/// <param name="firmaId">ID of currently assigned Firma or 0. May be changed by the server.</param>
		/// <exception cref="AuthenticationFailedException">Authentication failed as stated in the message.</exception>
		/// <exception cref="AccessDeniedException">The account has ben disabled.</exception>
		/// <exception cref="UnauthorizedAccessException">Action of member state can not be performed.</exception>
		/// <exception cref="PasswordExpiredException">The password expired.</exception>
		public IAccount Authenticate(int sbNummer, string passwordHash, SecurityIdentifier bindToUser, ref long firmaId)
		{
			long stdFirmaId;
			bool tmpBool;

			return Authenticate(sbNummer, passwordHash, bindToUser, out stdFirmaId, ref firmaId, out tmpBool);
		}

		/// <summary>
		/// Authenticates an SB account. Stores the account for later use in the calling thread.
		/// </summary>
		/// <param name="sbNummer">Sb number.</param>
		/// <param name="passwordHash">SHA-1 hash of the password.</param>
		/// <param name="bindToUser">SID to which the SB is bound to or <see langword="null"/></param>
		/// <param name="stdFirma">The user's standard Firma.</param>
		/// <param name="firmaId">ID of currently assigned Firma or 0. May be changed by the server.</param>
		/// <param name="boundToSID">Receives whether account is bound to the specified SID or not.</param>
		/// <exception cref="AuthenticationFailedException">Authentication failed as stated in the message.</exception>
		/// <exception cref="AccessDeniedException">The account has ben disabled.</exception>
		/// <exception cref="UnauthorizedAccessException">Action of member state can not be performed.</exception>
		/// <exception cref="LicenceExhaustedException">The maximum number of registered sb accounts has been reached.</exception>
		/// <exception cref="PasswordExpiredException">The password expired.</exception>
		public IAccount Authenticate(int sbNummer, string passwordHash, SecurityIdentifier bindToUser,
			out long stdFirma, ref long firmaId, out bool boundToSID)
		{
			lock (syncRoot)
			{
				IAccount account;

				try
				{
					account = ServerInstance.AuthenticateSachbearbeiter(laufwerk, sbNummer, passwordHash, bindToUser,
						out stdFirma, ref firmaId, out boundToSID);
				}
				catch (RemotingException)
				{
					// retry after server crash
					account = ServerInstance.AuthenticateSachbearbeiter(laufwerk, sbNummer, passwordHash, bindToUser,
						out stdFirma, ref firmaId, out boundToSID);
				}
				catch (LicenceExhaustedException ex)
				{
					// The exception is rethrown as a new local instance carrying only the message,
					// so callers never hold a remoted exception object.
					throw new LicenceExhaustedException(ex.Message);
				}

				if (account != null)
				{
					this.loggedInAccount = account;
					AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, laufwerk, stdFirma, account);
					// Raised synchronously on the calling thread while syncRoot is held; handlers
					// that wait on another thread calling into this class would deadlock.
					OnLoggedInUserChanged(new UserChangedEventArgs(laufwerk, stdFirma, account), false);
				}

				return account;
			}
		}

		/// <summary>
		/// Authenticates the client via its logged in user.
		/// </summary>
		public IAccount AuthenticateBySID()
		{
			lock (syncRoot)
			{
				IAccount account;
				long stdFirma;

				try
				{
					account = ServerInstance.AuthenticateBySID(laufwerk, out stdFirma);
				}
				catch (RemotingException)
				{
					// retry after server crash
					account = ServerInstance.AuthenticateBySID(laufwerk, out stdFirma);
				}
				catch (LicenceExhaustedException ex)
				{
					throw new LicenceExhaustedException(ex.Message);
				}

				if (account != null)
				{
					this.loggedInAccount = account;
					AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, laufwerk, stdFirma, account);
				}

				return account;
			}
		}
		
		/// <summary>
		/// Authenticates the Standard-Sachbearbeiter account.
		/// </summary>
		/// <seealso cref="IAccount.IsFallbackAccount"/>
		/// <exception cref="AuthenticationFailedException">No standard Sachbearbeiter was set at the Mandant level.</exception>
		public bool EnterFallbackMode()
		{
			lock (syncRoot)
			{
				IAccount account;
				try
				{
					account = ServerInstance.LoginStandardSachbearbeiter(laufwerk);
				}
				catch (RemotingException)
				{
					// retry after server crash
					account = ServerInstance.LoginStandardSachbearbeiter(laufwerk);
				}

				if (account != null)
				{
					this.loggedInAccount = account;
					// The fallback account has no standard Firma, so -1 is stored as the Firma ID,
					// the same value used after logout.
					AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, laufwerk, -1, account);
				}

				return account != null;
			}
		}
		
		#endregion

		/// <summary>
		/// Changes the password.
		/// </summary>
		/// <param name="account">Account.</param>
		/// <param name="oldPassword">Old password.</param>
		/// <param name="newPassword">New password.</param>
		public void ChangeUserPassword(IEntity account, string oldPassword, string newPassword)
		{
			lock (syncRoot)
			{
				try
				{
					ServerInstance.ChangeUserPassword(laufwerk, account, oldPassword, newPassword);
				}
				catch (RemotingException)
				{
					// retry after server crash
					ServerInstance.ChangeUserPassword(laufwerk, account, oldPassword, newPassword);
				}
			}
		}

		/// <summary>
		/// Sets the password of a user. Current password is not required.
		/// </summary>
		/// <param name="account">Account.</param>
		/// <param name="newPassword">New password.</param>
		public void SetUserPassword(IEntity account, string newPassword)
		{
			lock (syncRoot)
			{
				try
				{
					ServerInstance.SetUserPassword(laufwerk, account, newPassword);
				}
				catch (RemotingException)
				{
					// retry after server crash
					ServerInstance.SetUserPassword(laufwerk, account, newPassword);
				}
				catch (NotSupportedException ex)
				{
					throw new NotSupportedException(ex.Message);
				}
			}
		}
		
		/// <summary>
		/// Gets a list of Sachbearbeiter numbers on the server.
		/// </summary>
		/// <returns></returns>
		public List<IAccessSachbearbeiter> GetSachbearbeiterList()
		{
			lock (syncRoot)
			{
				try
				{
					return ServerInstance.GetSachbearbeiterList(laufwerk);
				}
				catch (RemotingException)
				{
					// retry after server crash
					return ServerInstance.GetSachbearbeiterList(laufwerk);
				}
			}
		}

		/// <summary>
		/// Checks the given Mandant based admin password against the one entered.
		/// </summary>
		/// <param name="mandantId">ID of the Mandant.</param>
		/// <param name="password">Password to be checked.</param>
		/// <returns><see langword="true"/> if password matches and admin password found, <see langword="false"/> otherwise.</returns>
		public bool VerifyMandantAdminPassword(long mandantId, SecureString password, out IProtectedMandant mandant)
		{
			lock (syncRoot)
			{
				mandant = null;
				IAccount account = LoggedInUser;
				if (account == null) return false;
				ISupportMandantProtection sup = account as ISupportMandantProtection;
				if (sup == null) return false;
				var mandants = sup.ProtectedMandanten;
				// No protected Mandanten, or the given ID not among them, means no admin password
				// applies and the check passes.
				if (mandants == null) return true;
				if (!mandants.TryGetValue(mandantId, out mandant)) return true;
				// A protected Mandant never accepts an empty or null password.
				if (password == null || password.Length == 0) return false;
			
				// The hash depends on both the Mandant ID and the password, so the same password
				// yields different hashes for different Mandanten.
				byte[] passHash = MandantSecurity.ComputeAdminPassHash(mandantId, password, mandant.PassHash);
				return ArrayEquals(mandant.PassHash, passHash);
			}
		}

		/// <summary>
		/// Exits the server process.
		/// </summary>
		public void ExitServer()
		{
			lock (syncRoot)
			{
				if (server != null)
				{
					server.Dispose();
					server = null;
				}

				// Reset so the next LoggedInUser access queries the server again after the host
				// has been asked to quit.
				firstConnectDone = false;
				AuthHostManager.RequestQuit();
			}
		}
		
		/// <summary>
		/// Logs out of the active session.
		/// </summary>
		public void Logout()
		{
			lock (syncRoot)
			{
				try
				{
					ServerInstance.Logout(laufwerk);
				}
				catch (RemotingException)
				{
					// retry after server crash
					ServerInstance.Logout(laufwerk);
				}

				this.loggedInAccount = null;
				// The local state is cleared only after the server call returned; if both attempts
				// throw, the client keeps its account.
				AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, laufwerk, -1, null);
			}
		}

		/// <summary>
		/// Reloads the logged in account from the current database and sets it as the authenticated user.
		/// </summary>
		[Obsolete("Nur vallalia-interne Verwendung.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OverrideAuthenticatedUser()
		{
			// Only concrete Account objects can be rebuilt; other IAccount implementations leave
			// the authenticated user unchanged.
			Account currentAccount = this.LoggedInUser as Account;
			if (currentAccount == null) return;

			UserAccounts ua;
			long firmaId;
			Sachbearbeiter sb;
			List<InternalUserGroup> userGroups;
			Account account;

			using (ManagerPool mp = new ManagerPool(this.Laufwerk, true))
			{
				ua = mp.GetManager<UserManager>().LoadAccounts(true, false, false);
				firmaId = mp.StandardFirmaId;
			}

			// The clerk is looked up under the database's standard Firma, not the Firma stored
			// with the current session.
			sb = ua.FindSachbearbeiter(firmaId, currentAccount.SBNummer, false);
			if (sb == null)
				throw new AccessDeniedException
					(string.Format("Der Sachbearbeiter Nummer {0} wurde im aktuellen PostgreSQL-Datenbank nicht gefunden.",
						currentAccount.SBNummer));

			// convert user groups
			userGroups = new List<InternalUserGroup>();
			foreach (IGroup group in ua.GetGroupsOf(sb))
			{
				userGroups.Add(new InternalUserGroup(group));
			}

			// copy account
			account = new Account(
				currentAccount.AccessSachbearbeiter,
				sb, userGroups.ToArray(), ua.ProtectedMandanten)
				{LoginStatus = currentAccount.LoginStatus};

			AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, this.Laufwerk, firmaId, account);
		}

		#region Event handling

		/// <summary>
		/// Callbacks from the server raise the event asynchronously so the remoting callback thread
		/// is not blocked by handlers; local sign-ins raise it synchronously.
		/// </summary>
		private void OnLoggedInUserChanged(UserChangedEventArgs e, bool async)
		{
			EventHandler<UserChangedEventArgs> handler = this.LoggedInUserChanged;
			if (handler != null)
			{
				if (async)
					RaiseEventAsync(handler, e);
				else
					handler(this, e);
			}
		}

		private void OnServerClosing(EventArgs e)
		{
			EventHandler handler = this.ServerClosing;
			if (handler != null) RaiseEventAsync(handler, e);
		}

		private void LoggedInChangedCallback(UserChangedEventArgs e)
		{
			this.loggedInAccount = e.Account;
			AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, this.laufwerk, e.StandardFirmaId, this.loggedInAccount);
			OnLoggedInUserChanged(e, true);
		}

		private void ServerClosingCallback()
		{
			// Cleared before notifying so that any LoggedInUser access from a handler reconnects
			// instead of returning stale data.
			firstConnectDone = false;
			this.loggedInAccount = null;
			LoggedInChangedCallback(new UserChangedEventArgs(laufwerk, -1, null));
			OnServerClosing(EventArgs.Empty);
		}

		private void OnQuitRequest()
		{
			if (QuitRequested != null) QuitRequested(this, EventArgs.Empty);
		}

		private void RaiseEventAsync(EventHandler handler, EventArgs e)
		{
			// Each subscriber is queued separately, so one handler that throws or blocks does not
			// stop the others; exceptions are only traced.
			var invocationList = handler.GetInvocationList();
			foreach (var d in invocationList)
			{
				ThreadPool.QueueUserWorkItem(delegate(object s)
				{
					EventHandler handlerCopy = (EventHandler)s;
					try
					{
						handlerCopy(this, e);
					}
					catch (Exception ex)
					{
						Tracer.TraceWarning("Event handler {0} on {1} caused an error:\r\n{2}",
							handlerCopy.Method, handlerCopy.Target, ex);
					}
				}, d);
			}
		}

		private void RaiseEventAsync<T>(EventHandler<T> handler, T e)
			where T : EventArgs
		{
			var invocationList = handler.GetInvocationList();
			foreach (var d in invocationList)
			{
				ThreadPool.QueueUserWorkItem(delegate(object s)
				{
					EventHandler<T> handlerCopy = (EventHandler<T>)s;
					try
					{
						handlerCopy(this, e);
					}
					catch (Exception ex)
					{
						Tracer.TraceWarning("Event handler {0} on {1} caused an error:\r\n{2}",
							handlerCopy.Method, handlerCopy.Target, ex);
					}
				}, d);
			}
		}

		#endregion

		internal static void Disconnect()
		{
			lock (syncRoot)
			{
				if (server != null)
				{
					server.Dispose();
					server = null;
				}
			}
		}

		private static RemoteAuthServer ServerInstance
		{
			get
			{
				lock (syncRoot)
				{
					// The remote server object is static and shared by all drive clients; a dead
					// proxy is disposed and replaced here, so each call after a server restart
					// reconnects once.
					if (server == null || !server.IsAlive)
					{
						try
						{
							// create instance, will connect to server
							if (server == null)
							{
								server = new RemoteAuthServer
                                    (OnServerLoggedInUserChanged, OnHostClosing, OnQuitRequest);
							}
							else if (!server.IsAlive)
							{
								server.Dispose();
								server = new RemoteAuthServer
									(OnServerLoggedInUserChanged, OnHostClosing, OnQuitRequest);
							}
						}
						catch (TimeoutException ex)
						{
							throw ex;
						}
						catch (FileNotFoundException ex)
						{
							throw ex;
						}
					}
				}

				return server;
			}
		}

		private static void OnServerLoggedInUserChanged(object sender, UserChangedEventArgs e)
		{
			lock (syncRoot)
			{
				foreach (var agent in agents.Values)
				{
					// Server notifications cover all drives; only the client whose drive matches,
					// ignoring case, updates its account.
					if (string.Equals(agent.laufwerk, e.Laufwerk, StringComparison.OrdinalIgnoreCase))
						agent.LoggedInChangedCallback(e);
				}
			}
		}

		private static void OnHostClosing(object sender, EventArgs e)
		{
			lock (syncRoot)
			{
				foreach (var agent in agents.Values)
				{
					agent.ServerClosingCallback();
				}
			}
		}

		private static void OnQuitRequest(object sender, EventArgs e)
		{
			lock (syncRoot)
			{
				foreach (var agent in new List<AuthServerClient>(agents.Values))
				{
					agent.OnQuitRequest();
				}
			}
		}
		
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			AssemblyName asmName = new AssemblyName(args.Name);
			// Only requests for System with a major version above 2 are redirected; all other
			// names return null so normal resolution continues.
			if (string.Equals(asmName.Name, "System", StringComparison.OrdinalIgnoreCase) && asmName.Version != null && asmName.Version.Major > 2)
			{
				#region Redirect System.dll (net3.5) to mscorlib.dll (net4.0)

				// in .NET 4.0, the namespace's System.Diagnostics, System.IO 
				// and System.Data contained in the old 3.5-based System.dll 
				// assembly have been placed in mscorlib.dll.
				// Let's load an assembly from earlier on, which definitely 
				// lies in the same assembly as these namespaces

				return typeof(System.Diagnostics.Debug).Assembly;
				#endregion
			}

			return null;
		} 

		/// <summary>
		/// Both arrays must be non-null; a stored hash of a different length never matches.
		/// </summary>
		private static bool ArrayEquals(byte[] a, byte[] b)
		{
			if (a.Length != b.Length) return false;

			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i]) return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Application result codes.
	/// </summary>
	public enum AuthHostExitCode
	{
		/// <summary>Program has sucessfully completed.</summary>
		Ok = 0,
		/// <summary>Error in program has occured.</summary>
		Error = 1,
		/// <summary>Program has determined that another instance is already running.</summary>
		AlreadyRunning = 2,
		/// <summary>Running instance has sucessfully surrender quit request</summary>
		QuitRequestSent = 3,
		/// <summary>Running instance has not surrender quit request.</summary>
		QuitRequestNotSent = 4,
		/// <summary>Installtion drive has not been able to determined.</summary>
		NoInstallDrive = 5
	}
}
