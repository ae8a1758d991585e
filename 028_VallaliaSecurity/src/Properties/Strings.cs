namespace Vallalia.Security.Properties
{
	/// <summary>
	/// Die Meldungstexte der Authentifizierung.
	/// </summary>
	internal static class Strings
	{
		internal static string WrongAuthenticationMode
		{
			get { return "Diese Methode ist im aktuellen Authentifizierungsmodus nicht zulässig."; }
		}

		// guess: the text is not in the first commit (AspMandantAuthenticator)
		internal static string NoASPProfile
		{
			get { return "Für den Windows-Benutzer ist kein ASP-Profil eingerichtet."; }
		}

		internal static string NotLoggedIn
		{
			get { return "Es ist kein Benutzer angemeldet."; }
		}

		internal static string MissingBasiseinrichtung
		{
			get { return "Die Basiseinrichtung wurde noch nicht durchgeführt: es gibt keine Firmen oder keine Sachbearbeiter in der Datenbank."; }
		}

		internal static string UnknownInstallDrive
		{
			get { return "Das Installationslaufwerk ist keiner Firma in der Datenbank zugeordnet."; }
		}

		internal static string DuplicateSbNum
		{
			get { return "Die Sachbearbeiternummer ist in der Datenbank mehrfach vergeben."; }
		}

		internal static string NoDbAccount
		{
			get { return "Für die Sachbearbeiternummer gibt es kein Datenbankkonto."; }
		}

		internal static string GenericAccessDenied
		{
			get { return "Der Zugriff auf die Datenbank wurde verweigert."; }
		}
	}
}
