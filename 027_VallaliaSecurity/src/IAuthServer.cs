using System.Collections.Generic;

namespace Vallalia.Security
{
	/// <summary>
	/// Interface for authentication server.
	/// Indirectly accessed by a <see cref="AuthServerClient"/> instance.
	/// </summary>
	public interface IAuthServer
	{
		/// <summary>
		/// Process ID of authentication host.
		/// </summary>
		int ProcessId { get; }

		/// <summary>
		/// Keeps the session alive.
		/// </summary>
		void Ping();

		/// <summary>
		/// Registers the client connection to propagate certain events. Any such
		/// client must neccessarily unregister eventually.
		/// </summary>
		void RegisterClient(IAuthClient client);

		/// <summary>
		/// Unregisters a formerly registered client.
		/// </summary>
		/// <param name="client"></param>
		/// <returns><see langword="true"/> if client was found and removed. <see langword="false"/> otherwise.</returns>
		bool UnregisterClient(IAuthClient client);

		/// <summary>
		/// Retrieves the authenticated account associated with the given drive letter.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		/// <param name="standardFirmaId">Receives the firma selected by user with highest privlege or 0.</param>
		/// <returns>Authenticated account or <see langword="null"/> if authentication for the drive had not been performed yet.</returns>
		IAccount GetLoggedInUser(IAuthClient client, string laufwerk, out long standardFirmaId);

		/// <summary>
		/// Authenticates an SB account.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		/// <param name="nummer">Sb number.</param>
		/// <param name="passwordHash">SHA-1 hash of the password.</param>
		/// <param name="bindToUserSid">SID to which the SB is bound to or empty string.</param>
		/// <param name="standardFirmaId">Receues the user's standard firma.</param>
		/// <param name="firmaId">ID of currently assigned Firma or 0. May be changed by the server.</param>
		/// <param name="boundToSID">Receives whether account is bound to the specified SID or not.</param>
		IAccount AuthenticateSachbearbeiter(IAuthClient client, string laufwerk,
			int nummer, string passwordHash, string bindToUserSid, out long standardFirmaId, ref long firmaId, out bool boundToSID);

		/// <summary>
		/// Authenticates the client via its logged in user.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		/// <param name="standardFirmaId"></param>
		IAccount AuthenticateBySID(IAuthClient client, string laufwerk, out long standardFirmaId);
		
		/// <summary>
		/// Authenticates the Standard-Sachbearbeiter account.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		/// <exception cref="AuthenticationFailedException">No standard Sachbearbeiter was set at the Mandant level.</exception>
		IAccount LoginStandardSachbearbeiter(IAuthClient client, string laufwerk);

		/// <summary>
		/// Wipes out any cached credential or session information.
		/// </summary>
		/// <param name="client">Client object.</param>
		[System.Runtime.Remoting.Messaging.OneWay()]
		void ClearCredentialCache(IAuthClient client);

		/// <summary>
		/// Performs a logoff.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		void Logout(IAuthClient client, string laufwerk);

		/// <summary>
		/// Changes the password for a specified user.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		/// <param name="account"></param>
		/// <param name="oldPassword">Old password for verification.</param>
		/// <param name="newPassword">New password to be set.</param>
		void ChangeUserPassword(IAuthClient client, string laufwerk, IEntity account,
			string oldPassword, string newPassword);

		/// <summary>
		/// Sets the password for a specified user.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter</param>
		/// <param name="account"></param>
		/// <param name="newPassword">New password to be set.</param>
		void SetUserPassword(IAuthClient client, string laufwerk, IEntity account,
			string newPassword);

		/// <summary>
		/// Gets a list of Sachbearbeiter numbers on the server.
		/// </summary>
		/// <param name="client">Client object.</param>
		/// <param name="laufwerk">Drive letter.</param>
		/// <returns></returns>
		List<IAccessSachbearbeiter> GetSachbearbeiterList(IAuthClient client, string laufwerk);
	}
}
