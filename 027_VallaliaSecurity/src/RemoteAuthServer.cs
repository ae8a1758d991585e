using Vallalia.Security.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;
using Vallalia.Diagnostics;

namespace Vallalia.Security
{
	/// <summary>
	/// Verbindung eines Programms zur Anmeldeanwendung (AuthServer) über Remoting (aus dem Aufrufer
	/// <see cref="AuthServerClient"/> geschrieben). Meldet sich beim Server als <see cref="IAuthClient"/>
	/// an und reicht dessen Benachrichtigungen an die übergebenen Ereignisbehandler weiter.
	/// </summary>
	internal sealed class RemoteAuthServer : MarshalByRefObject, IAuthClient, IDisposable
	{
		private readonly IAuthServer server;
		private readonly EventHandler<UserChangedEventArgs> loggedInUserChanged;
		private readonly EventHandler hostClosing;
		private readonly EventHandler quitRequest;
		private bool disposed;

		internal RemoteAuthServer(EventHandler<UserChangedEventArgs> loggedInUserChanged,
			EventHandler hostClosing, EventHandler quitRequest)
		{
			this.loggedInUserChanged = loggedInUserChanged;
			this.hostClosing = hostClosing;
			this.quitRequest = quitRequest;

			server = AuthHostManager.Connect();
			server.RegisterClient(this);
		}

		/// <summary>Gibt an, ob der Server noch antwortet.</summary>
		internal bool IsAlive
		{
			get
			{
				if (disposed) return false;
				try
				{
					server.Ping();
					return true;
				}
				catch (Exception x)
				{
					Tracer.TraceWarning("AuthServer antwortet nicht: {0}", x.Message);
					return false;
				}
			}
		}

		internal IAccount GetLoggedInUser(string laufwerk, out long standardFirmaId)
		{
			return server.GetLoggedInUser(this, laufwerk, out standardFirmaId);
		}

		internal IAccount AuthenticateBySID(string laufwerk, out long standardFirmaId)
		{
			return server.AuthenticateBySID(this, laufwerk, out standardFirmaId);
		}

		internal IAccount AuthenticateSachbearbeiter(string laufwerk, int nummer, string passwordHash,
			SecurityIdentifier bindToUser, out long standardFirmaId, ref long firmaId, out bool boundToSID)
		{
			return server.AuthenticateSachbearbeiter(this, laufwerk, nummer, passwordHash,
				bindToUser == null ? null : bindToUser.Value, out standardFirmaId, ref firmaId, out boundToSID);
		}

		internal IAccount LoginStandardSachbearbeiter(string laufwerk)
		{
			return server.LoginStandardSachbearbeiter(this, laufwerk);
		}

		internal void ClearCredentialCache()
		{
			server.ClearCredentialCache(this);
		}

		internal void Logout(string laufwerk)
		{
			server.Logout(this, laufwerk);
		}

		internal void ChangeUserPassword(string laufwerk, IEntity account, string oldPassword, string newPassword)
		{
			server.ChangeUserPassword(this, laufwerk, account, oldPassword, newPassword);
		}

		internal void SetUserPassword(string laufwerk, IEntity account, string newPassword)
		{
			server.SetUserPassword(this, laufwerk, account, newPassword);
		}

		internal List<IAccessSachbearbeiter> GetSachbearbeiterList(string laufwerk)
		{
			return server.GetSachbearbeiterList(this, laufwerk);
		}

		/// <summary>Der Server hält die Verbindung, solange der Client lebt.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			try
			{
				server.UnregisterClient(this);
			}
			catch (Exception x)
			{
				Tracer.TraceWarning("Abmelden beim AuthServer fehlgeschlagen: {0}", x.Message);
			}
		}

		#region IAuthClient

		int IAuthClient.ProcessId
		{
			get { using (var p = Process.GetCurrentProcess()) return p.Id; }
		}

		int IAuthClient.SessionId
		{
			get { using (var p = Process.GetCurrentProcess()) return p.SessionId; }
		}

		string IAuthClient.Name
		{
			get { return AppDomain.CurrentDomain.FriendlyName; }
		}

		string IAuthClient.ExecutableName
		{
			get { using (var p = Process.GetCurrentProcess()) return p.MainModule.FileName; }
		}

		void IAuthClient.Ping()
		{
		}

		void IAuthClient.OnLoggedInUserChanged(UserChangedEventArgs e)
		{
			if (loggedInUserChanged != null) loggedInUserChanged(this, e);
		}

		void IAuthClient.RequestQuit()
		{
			if (quitRequest != null) quitRequest(this, EventArgs.Empty);
		}

		void IAuthClient.OnServerClosing()
		{
			if (hostClosing != null) hostClosing(this, EventArgs.Empty);
		}

		#endregion
	}
}
