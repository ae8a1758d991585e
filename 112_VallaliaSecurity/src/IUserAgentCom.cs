using System;
using System.Runtime.InteropServices;

namespace Vallalia.Security
{
	/// <summary>
	/// COM-Schnittstelle des <see cref="UserAgent"/> für VB-Programme (aus der Implementierung
	/// in <see cref="UserAgent"/> geschrieben). Fenster werden als HWND übergeben.
	/// </summary>
	[ComVisible(true)]
	public interface IUserAgentCom
	{
		/// <summary>Meldet den Benutzer an, falls er noch nicht angemeldet ist.</summary>
		Boolean EnsureLoggedIn(Int32 OwnerHWnd);

		/// <summary>Zeigt den Anmeldedialog an.</summary>
		Boolean ShowLoginDialog(Int32 OwnerHWnd);

		/// <summary>Prüft eine Berechtigung des angemeldeten Benutzers.</summary>
		Boolean CheckPermission(PrivilegeIDs PrivilegeId, Int32 BereichNr, Int32 Mandant, Boolean ShowAccessDenied, Int32 OwnerHWnd);

		/// <summary>Liefert die Datenbank-Id des Mandanten mit der angegebenen Nummer.</summary>
		Decimal FindPsqlMandantId(Int32 mandantennummer);

		/// <summary>Zeigt die Meldung "Zugriff verweigert." an.</summary>
		void ShowAccessDenied(Int32 OwnerHWnd, String message);

		/// <summary>Leert die zwischengespeicherten Anmeldedaten.</summary>
		void ClearCache();
	}
}
