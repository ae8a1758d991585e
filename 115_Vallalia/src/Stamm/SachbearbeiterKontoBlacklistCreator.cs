using System.Windows.Forms;
using Vallalia.Security;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Zeigt den Dialog für Benutzer-Blacklisten an.
	/// </summary>
	public static class SachbearbeiterKontoBlacklistCreator
	{
		/// <summary>
		/// Zeigt den Dialog an. Löst eine Authentifizierung aus. Schlägt diese fehl wird der Dialog nicht angezeigt.
		/// </summary>
		/// <param name="owner">Fenster, dem das Dialogfenster unterzuordnen ist. Darf null sein.</param>
		/// <param name="laufwerk">Laufwerksbuchstabe, auf dem der Mandant steckt.</param>
		/// <param name="mandant">Mandantennummer.</param>
		/// <returns>Gibt true zurück bei erfolgreicher Authentifizierung und Okklick auf dem Dialog.
		/// Wenn nicht genau dann gibt's false. </returns>
		public static bool ShowSachbearbeiterKontoBlackListDialog(IWin32Window owner, string laufwerk, int mandant)
		{
			// The dialog is never created or shown unless authentication succeeds; a failed or
			// cancelled login returns false just like Cancel on the dialog.
			if (! AuthAgent.GetAgent(laufwerk).Authenticate(owner, CentralAuthKey.Kontenausschlussliste))
				return false;

			using (SachbearbeiterKontenBlacklistDialog d = new SachbearbeiterKontenBlacklistDialog(laufwerk, mandant))
			{
				// Disposal happens after the result is read, so the return value reflects only the
				// button that closed the dialog.
				return d.ShowDialog(owner) == DialogResult.OK;
			}
		}
	}
}
