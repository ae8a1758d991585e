using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Config;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using Vallalia.Interop;
using DrariRia;

namespace Vallalia.Security
{
	/// <summary>
	/// EventArgs für das CacheChanged-Event
	/// </summary>
	public sealed class CacheChangedEventArgs : EventArgs
	{
		private int cachedCount;
		internal CacheChangedEventArgs( int currentCount )
		{
			cachedCount = currentCount;
		}

		/// <summary>
		/// Gibt die Anzahl der im Cache eingetragenen
		/// Kennwörter an
		/// </summary>
		public int CachedCount
		{
			get { return cachedCount; }
		}
	}

	/// <summary>
	/// Stellt Zugangsschlüssel für das Passwortsystem für Programmteile unabhängig
	/// vom aktuellen Vorgang bereit.
	/// </summary>
	public class CentralAuthKey : ProgAuthKey
	{
		internal CentralAuthKey( PasswordKeys key, string programName )
			: base( key, programName )
		{
		}

		/// <summary>
		/// Gibt an, ob die Art der Authentifizierung einen verschlüsselten
		/// Bereich benötigt.
		/// </summary>
		/// <remarks>
		/// <para>Immer <b>false</b>.</para>
		/// </remarks>
		public override bool NeedsBereich
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Zugangsschlüssel für die zentralen Stammdaten
		/// </summary>
		public static readonly CentralAuthKey ZentraleStammdaten = 
			new CentralAuthKey( PasswordKeys.ZentraleStammdaten, "Zentrale Stammdaten" );

		/// <summary>
		/// Zugangsschlüssel zur Installierung von Programm-Updates
		/// </summary>
		public static readonly CentralAuthKey UpdateProgramm = 
			new CentralAuthKey( PasswordKeys.Programmupdate, "Programm-Update" );

		/// <summary>
		/// Zugangsschlüssel zur Datenübernahme zwischen verschiedenen Mandanten
		/// </summary>
		public static readonly CentralAuthKey DatenUebernahme = 
			new CentralAuthKey( PasswordKeys.Datenuebernahme, "Datenübernahme" );

		/// <summary>
		/// Zugangsschlüssel zum Erzeugen und Einspielen von Archiv-Dateien
		/// </summary>
		public static readonly CentralAuthKey ErstellenArchiv = 
			new CentralAuthKey( PasswordKeys.ErstellenArchiv, "Erstellen Archiv" );

		/// <summary>
		/// Zugangsschlüssel für Zeitkonten
		/// </summary>
		public static readonly CentralAuthKey Zeitkonto = 
			new CentralAuthKey( PasswordKeys.Zeitkonto, "Zeitkonto" );

		/// <summary>
		/// Zugangsschlüssel für das InfoSystem
		/// </summary>
		/// <remarks>
		/// Im InfoSystem können Bereiche und Kennwortarten frei definiert
		/// werden, daher existiert die InfoSystem-Passwortart in keiner
		/// Offline-Auswertung.
		/// </remarks>
		public static readonly CentralAuthKey InfoSystem =
			new CentralAuthKey( PasswordKeys.InfoSystem, "vallalia.infosystem" );

		/// <summary>
		/// Zugangsschlüssel für die Bearbeitung der Ausschlussliste
		/// </summary>
		public static readonly CentralAuthKey Kontenausschlussliste =
			new CentralAuthKey( PasswordKeys.Kontenausschlussliste, "Kontenausschlussliste" );

		/// <summary>
		/// Löschen von REWE-Dokumenten
		/// </summary>
		public static readonly CentralAuthKey FibuDokLoeschen =
			new CentralAuthKey( PasswordKeys.FibuDokLoeschen, "REWE Dokumente löschen" );
	}

	/// <summary>
	/// Repräsentiert einen Passwort-Agenten, der für die Authentifizierung von Programmen
	/// und Mandantenpasswörtern zuständig ist.
	/// </summary>
	/// 
	/// <remarks>
	/// <para><b>Wichtig:</b> Bevor die Einzelpasswortabfrage verwendet werden
	/// kann, muss sie mittels <see cref="RegisterAuthCallback"/> für Vallalia.Security
	/// angemeldet werden. Dafür benötigt man eine gültige Lizenz für die
	/// vallaliaSBAgent.lic.</para>
	/// 
	/// <para>Individuelle Anwendungen benötigen zur Anmeldung einen speziellen Schlüssel,
	/// den nur der Server kennt. Solche Anwendungen sollten allerdings die
	/// anderen Klassen dieser Assembly verwenden.</para>
	/// </remarks>
	/// 
	/// <example>
	/// Prüfung, ob der Anwender die Berechtigung für das Programm "Auswahl Artikel"
	/// hat, und ggf. Abfrage dieser Berechtigung
	/// vor dem Start:
	/// <code>
	/// internal static void ShowAuswahlArtikel( : IWin32Window owner)
	/// {
	///     if( AuthAgent.Authenticate( owner, wmDrive, ProgramPasswords.AuswahlArtikel ) )
	///         AuswahlArtikel.ShowDialog();
	/// }
	/// </code>
	/// </example>
	public sealed class AuthAgent : IDisposable
	{
		private readonly string laufwerk;
		/// <summary>
		/// Maps a client number to its lookup result: -1 means no company release, 0 means no
		/// database configured, and any other value is the company id used for permission checks.
		/// </summary>
		private readonly Dictionary<int, long> mandCache;

		/// <summary>
		/// Keyed by program key and area, or by password type and client. A null value records a
		/// verified empty password: it is a cache hit but is not counted in CachedPwCount.
		/// </summary>
		private readonly Dictionary<PasswordCacheKey, SecureString> cache;
		private readonly InternalAuth auth;
		private readonly MandAuth mdAuth;
		/// <summary>
		/// Holds one agent per drive, keyed by the lower-cased drive string and shared across the
		/// process.
		/// </summary>
		private static readonly Dictionary<string, AuthAgent> agents =
			new Dictionary<string, AuthAgent>();

		/// <summary>
		/// Wird ausgelöst, wenn sich der Inhalt des Kennwort-Caches ändert.
		/// </summary>
		public event EventHandler<CacheChangedEventArgs> CacheChanged;

		/// <summary>
		/// Wird ausgelöst, wenn ein Mandantenkennwort authentifiziert wurde.
		/// </summary>
		public event EventHandler<MandAuthorizedEventArgs> MandAuthorized;

		private AuthAgent( string wmDrive )
		{
			this.laufwerk = wmDrive;
			cache = new Dictionary<PasswordCacheKey, SecureString>( 20 );
			auth = new InternalAuth( wmDrive );
			mdAuth = new MandAuth( wmDrive );
			mandCache = new Dictionary<int, long>();
		}

		private Vallalia.Config.VallaliaCfg cfg;
		private int isEtlLizenz;

		#region Authenticate

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <param name="bereichNr">Die relevante Bereichsnummer, falls der Zugangsschlüssel einen
		/// Bereich benötigt.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		/// <exception cref="ArgumentException"><paramref name="bereichNr"/> ist nicht
		/// angegeben, obwohl der Zugangsschlüssel <paramref name="key"/> einen Bereich benötigt.</exception>
		public bool Authenticate( IWin32Window owner, VorgAuthKey key,
			int bereichNr )
		{
			string pwDummy;
			return Authenticate( owner, key, bereichNr, out pwDummy );
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf und stellt das Kennwort
		/// des aktuellen Cache-Eintrags bereit.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <param name="bereichNr">Die relevante Bereichsnummer, falls der Zugangsschlüssel einen
		/// Bereich benötigt.</param>
		/// <param name="password">Kennwort für den aktuellen Cache-Eintrag.
		/// Bei ungültigem Bereich immer <b>null</b>.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		/// <exception cref="ArgumentException"><paramref name="bereichNr"/> ist nicht
		/// angegeben, obwohl der Zugangsschlüssel <paramref name="key"/> einen Bereich benötigt.</exception>
		public bool Authenticate( IWin32Window owner, VorgAuthKey key,
			int bereichNr, out string password )
		{
			return Authenticate( owner, (ProgAuthKey)key, bereichNr, out password );
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		public bool Authenticate( IWin32Window owner, CentralAuthKey key )
		{
			string pwDummy;
			return Authenticate( owner, key, out pwDummy );
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf und stellt das Kennwort
		/// des aktuellen Cache-Eintrags bereit.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <param name="password">Kennwort für den aktuellen Cache-Eintrag.
		/// Bei ungültigem Bereich immer <b>null</b>.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		public bool Authenticate( IWin32Window owner, CentralAuthKey key, out string password )
		{
			return Authenticate( owner, key, 0, out password );
		}

		/// <summary>
		/// Stellt fest, ob auf einen Mandanten mit Angabe seiner Nummer und der
		/// gewünschten Benutzungsart zugegriffen werden darf.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das Passwort-Eingabefenster des
		/// Anwenders besitzen soll.</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, auf den zugegriffen
		/// werden soll.</param>
		/// <param name="passwortArt">Die gewünschte Benutzungsart.</param>
		/// <returns>true, wenn der Zugriff auf den Mandanten entsprechend der
		/// Konfiguration zulässig ist.</returns>
		[CLSCompliant( false )]
		public bool Authenticate( IWin32Window owner, uint mandantennummer,
			MandantenPasswort passwortArt )
		{
			string pwDummy;
			return Authenticate( owner, mandantennummer, passwortArt, out pwDummy );
		}

		/// <summary>
		/// Stellt fest, ob auf einen Mandanten mit Angabe seiner Nummer und der
		/// gewünschten Benutzungsart zugegriffen werden darf und liefert die
		/// aktuelle Owner-PUK, falls der Zugriff zulässig ist.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das Passwort-Eingabefenster des
		/// Anwenders besitzen soll.</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, auf den zugegriffen
		/// werden soll.</param>
		/// <param name="passwortArt">Die gewünschte Benutzungsart.</param>
		/// <param name="password">Bei Zulässigkeit des Zugriffs die Owner-PUK, ansonsten null.</param>
		/// <returns>true, wenn der Zugriff auf den Mandanten entsprechend der
		/// Konfiguration zulässig ist.</returns>
		[CLSCompliant( false )]
		public bool Authenticate( IWin32Window owner, uint mandantennummer,
			MandantenPasswort passwortArt, out string password )
		{
			// The whole check runs under the cache lock, so the lookup, the cache update and the
			// dialog for this agent are never interleaved.
			lock( cache )
			{
				long mandant = FindMandant( (int)mandantennummer );
				switch( mandant )
				{
					case -1:
						// -1 means the lookup was denied, and no password is asked for.
						AccessDeniedDialog.ShowDialog( owner, "Sie haben keinen Zugriff auf den Mandanten "
							+ mandantennummer + " (keine Firmenfreigabe)." );
						password = null;
						return false;

					// 0 means no database is configured, so the password check below decides.
					case 0:
						break;

					// With a database, central permissions alone decide. No password is asked for
					// or returned.
					default:
						password = null;
						MandantPrivilege priv = GetPrivilege( passwortArt );
						if( AuthContext.CheckPermission( laufwerk, priv, 0, mandant, false ) )
							return true;
						
						AccessDeniedDialog.ShowDialog( owner, "Sie haben keinen Zugriff auf den Mandanten "
							+ mandantennummer + "." );
						return false;
				}
				PasswordCacheKey key = new PasswordCacheKey( passwortArt, mandantennummer );
				if( TryGetCachedPassword( key, out password ) )
					return true;

				// The empty password is tried first. If the client has none set, access is granted
				// without a dialog and cached as a null entry.
				password = "";

				// Passwort gegen DB prüfen
				if( mdAuth.VerifyPassword( passwortArt, mandantennummer, password ) )
				{
					CachePassword( key, password );
					OnMandAuthorized( mandantennummer, passwortArt );
					return true;
				}

				using( PasswordForm pwf = new PasswordForm( mdAuth, passwortArt, mandantennummer ) )
				{
					// Without an owner the dialog would have no taskbar entry and could be hidden
					// behind other windows.
					if( owner == null )
						pwf.ShowInTaskbar = true;
					if( pwf.ShowDialog( owner ) == DialogResult.OK )
					{
						password = pwf.Password;
						CachePassword( key, password );
						OnMandAuthorized( mandantennummer, passwortArt );
						return true;
					}
					else
					{
						password = null;
						return false;
					}
				}
			}
		}

		/// <summary>
		/// Only these three types map to a privilege. Any other type throws.
		/// </summary>
		private MandantPrivilege GetPrivilege( MandantenPasswort passwortArt )
		{
			switch( passwortArt )
			{
				case MandantenPasswort.Allgemein:
					return MandantPrivilege.Access;

				case MandantenPasswort.Fibu:
					return MandantPrivilege.FibuAuswertung;

				case MandantenPasswort.Bilanz:
					return MandantPrivilege.AbschlussAuswertungen;

				default:
					throw new NotImplementedException( "Kennwortart " + passwortArt + " nicht implementiert." );
			}
		}

		private long FindMandant( int nummer )
		{
			lock( cache )
			{
				long m;
				if( mandCache.TryGetValue( nummer, out m ) )
					return m;

				// The configuration is read once per agent and reused for every lookup.
				if( cfg == null )
					cfg = new global::Vallalia.Config.VallaliaCfg( laufwerk );

				if( cfg.DbServerConfigured && !string.IsNullOrEmpty( cfg.DatabaseName ) )
				{
					using( MandantManager manager = new MandantManager( laufwerk ) )
					{
						try
						{
							m = manager.FindMandant( nummer );
						}
						catch( AccessDeniedException )
						{
							// A denied lookup is stored as -1 and stays cached until ClearCache.
							m = -1;
						}
					}
				}
				else
					m = 0; // Proc-Datei

				mandCache[nummer] = m;
				return m;
			}
		}

		/// <summary>
		/// Stellt fest, ob eine bestimmte Art der Mandantenpasswörter bereits
		/// authentifiziert wurden.
		/// </summary>
		/// 
		/// <param name="mandantennummer"></param>
		/// <param name="passwortArt"></param>
		/// <returns></returns>
		[CLSCompliant( false )]
		public bool IsAuthorized( uint mandantennummer, MandantenPasswort passwortArt )
		{
			lock( cache )
			{
				string cachedPw;
				PasswordCacheKey key = new PasswordCacheKey( passwortArt, mandantennummer );
				if( TryGetCachedPassword( key, out cachedPw ) )
					return true;

				// An empty client password counts as authorized and is cached without prompting.
				cachedPw = "";
				if( mdAuth.VerifyPassword( passwortArt, mandantennummer, cachedPw ) )
				{
					CachePassword( key, cachedPw );
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="wmDrive">Laufwerksbuchstabe des WinWA-Hauptverzeichnisses.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <param name="bereichNr">Die relevante Bereichsnummer, falls der Zugangsschlüssel einen
		/// Bereich benötigt.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		/// <exception cref="ArgumentException"><paramref name="bereichNr"/> ist nicht
		/// angegeben, obwohl der Zugangsschlüssel <paramref name="key"/> einen Bereich benötigt.</exception>
		public static bool Authenticate( IWin32Window owner, string wmDrive,
			VorgAuthKey key, int bereichNr )
		{
			string pwDummy;
			return Authenticate( owner, wmDrive, key, bereichNr, out pwDummy );
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf und stellt das Kennwort des
		/// aktuellen Bereichs bereit.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="wmDrive">Laufwerksbuchstabe des WinWA-Hauptverzeichnisses.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <param name="bereichNr">Die relevante Bereichsnummer, falls der Zugangsschlüssel einen
		/// Bereich benötigt.</param>
		/// <param name="password">Kennwort für den aktuellen Cache-Eintrag.
		/// Bei ungültigem Bereich immer <b>null</b>.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		/// <exception cref="ArgumentException"><paramref name="bereichNr"/> ist nicht
		/// angegeben, obwohl der Zugangsschlüssel <paramref name="key"/> einen Bereich benötigt.</exception>
		public static bool Authenticate( IWin32Window owner, string wmDrive,
			VorgAuthKey key, int bereichNr, out string password )
		{
			return GetAgent( wmDrive ).Authenticate( owner, key, bereichNr, out password );
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="wmDrive">Laufwerksbuchstabe des WinWA-Hauptverzeichnisses.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		public static bool Authenticate( IWin32Window owner, string wmDrive,
			CentralAuthKey key )
		{
			string pwDummy;
			return Authenticate( owner, wmDrive, key, out pwDummy );
		}

		/// <summary>
		/// Stellt entsprechend der Konfiguration fest, ob das angegebene
		/// Programm gestartet werden darf und stellt das Kennwort des
		/// aktuellen Bereichs bereit.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das aufzurufende Programm besitzen soll
		/// bzw. das für den PasswordForm als Owner designiert werden soll.</param>
		/// <param name="wmDrive">Laufwerksbuchstabe des WinWA-Hauptverzeichnisses.</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <param name="password">Kennwort für den aktuellen Cache-Eintrag.
		/// Bei ungültigem Bereich immer <b>null</b>.</param>
		/// <returns>true, wenn das Programm gestartet werden darf.</returns>
		public static bool Authenticate( IWin32Window owner, string wmDrive,
			CentralAuthKey key, out string password )
		{
			return GetAgent( wmDrive ).Authenticate( owner, key, out password );
		}

		/// <summary>
		/// Stellt fest, ob auf einen Mandanten mit Angabe seiner Nummer und der
		/// gewünschten Benutzungsart zugegriffen werden darf.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das Passwort-Eingabefenster des
		/// Anwenders besitzen soll.</param>
		/// <param name="wmDrive">Laufwerksbuchstabe des WinWA-Hauptverzeichnisses.</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, auf den zugegriffen
		/// werden soll.</param>
		/// <param name="passwortArt">Die gewünschte Benutzungsart.</param>
		/// <returns>true, wenn der Zugriff auf den Mandanten entsprechend der
		/// Konfiguration zulässig ist.</returns>
		[CLSCompliant( false )]
		public static bool Authenticate( IWin32Window owner, string wmDrive, uint mandantennummer,
			MandantenPasswort passwortArt )
		{
			string pwDummy;
			return Authenticate( owner, wmDrive, mandantennummer, passwortArt, out pwDummy );
		}

		/// <summary>
		/// Stellt fest, ob auf einen Mandanten mit Angabe seiner Nummer und der
		/// gewünschten Benutzungsart zugegriffen werden darf und liefert die
		/// aktuelle Owner-PUK, falls der Zugriff zulässig ist.
		/// </summary>
		/// 
		/// <param name="owner">Das Fenster, das das Passwort-Eingabefenster des
		/// Anwenders besitzen soll.</param>
		/// <param name="wmDrive">Laufwerksbuchstabe des WinWA-Hauptverzeichnisses.</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, auf den zugegriffen
		/// werden soll.</param>
		/// <param name="passwortArt">Die gewünschte Benutzungsart.</param>
		/// <param name="password">Bei Zulässigkeit des Zugriffs die Owner-PUK, ansonsten null.</param>
		/// <returns>true, wenn der Zugriff auf den Mandanten entsprechend der
		/// Konfiguration zulässig ist.</returns>
		[CLSCompliant( false )]
		public static bool Authenticate( IWin32Window owner, string wmDrive, uint mandantennummer,
			MandantenPasswort passwortArt, out string password )
		{
			return GetAgent( wmDrive ).Authenticate( owner, mandantennummer, passwortArt, out password );
		}

		/// <summary>
		/// Ändern des Kennworts für einen ProgAuthKey
		/// </summary>
		/// <param name="owner">Window fürs Dialogfenster, optional</param>
		/// <param name="wmDrive">WM-Laufwerk</param>
		/// <param name="key">CentralAuthKey</param>
		/// <returns>true: Kennwort wurde neu vergeben, false: cancel</returns>
		public static bool ChangePassword( IWin32Window owner, string wmDrive,
			CentralAuthKey key )
		{
			return ChangePassword( owner, wmDrive, 0, key );
		}

		/// <summary>
		/// Ändern des Kennworts für einen VorgAuthKey
		/// </summary>
		/// <param name="owner">Window fürs Dialogfenster, optional</param>
		/// <param name="wmDrive">WM-Laufwerk</param>
		/// <param name="bereichNr">Bereichsnummer</param>
		/// <param name="key">Zugangsschlüssel für das aufzurufende Programm.</param>
		/// <returns>true: Kennwort wurde neu vergeben, false: cancel</returns>
		public static bool ChangePassword( IWin32Window owner, string wmDrive,
			int bereichNr, VorgAuthKey key )
		{
			// Area numbers start at 1.
			if( bereichNr < 1 )
				throw new ArgumentException( "Keine Bereichsnummer angegeben." );
			return ChangePassword( owner, wmDrive, bereichNr, (ProgAuthKey)key );
		}

		private static bool ChangePassword( IWin32Window owner, string wmDrive,
			int bereichNr, ProgAuthKey key )
		{
			using( ChangePasswordForm frm = new ChangePasswordForm( wmDrive, bereichNr, key ) )
			{
				return frm.ShowDialog( owner ) == DialogResult.OK;
			}
		}

		#endregion

		#region static members

		/// <summary>
		/// Gibt ein Agentobjekt in Abhängigkeit vom Laufwerk zurück
		/// </summary>
		/// <param name="wmDrive">Laufwerksbuchstabe</param>
		/// <returns>der Agent</returns>
		public static AuthAgent GetAgent( string wmDrive )
		{
			AuthAgent agent;
			lock( agents )
			{
				// Lower-casing lets "C:" and "c:" share one agent, but the constructor keeps the
				// caller's original casing.
				if( !agents.TryGetValue( wmDrive.ToLower(), out agent ) )
				{
					agent = new AuthAgent( wmDrive );
					agents[wmDrive.ToLower()] = agent;
				}
			}
			return agent;
		}

		/// <summary>
		/// Löscht den Kennwort-Cache in allen zurzeit aktiven AuthAgent-Instanzen.
		/// </summary>
		public static void ClearPasswordCache()
		{
			lock( agents )
			{
				foreach( AuthAgent agent in agents.Values )
				{
					agent.ClearCache();
				}
			}
		}

		#endregion

		/// <summary>
		/// Löscht den Kennwort-Cache für die Agent-Instanz.
		/// </summary>
		public void ClearCache()
		{
			lock( cache )
			{
				cache.Clear();
				// Lookup results are cleared too, so changed company releases are read again on
				// the next check.
				mandCache.Clear();
				OnCacheChanged();
			}
		}

		/// <summary>
		/// Löscht den Cache-Eintrag mit dem angegebenen ProgAuthKey und der
		/// Bereichsnummer
		/// </summary>
		/// <param name="key">Der Programmschlüssel</param>
		/// <param name="bereichNr">Die Bereichsnummer</param>
		public void RemovePassword( ProgAuthKey key, int bereichNr )
		{
			// Keys that need no area are always stored under area 0. This is the same
			// normalisation used by Authenticate and CachePassword, so the entry is found again.
			if( key.NeedsBereich )
			{
				if( bereichNr < 1 )
					throw new ArgumentException( "Kein Bereichsnummer angegeben." );
			}
			else
				bereichNr = 0;

			PasswordCacheKey ck = new PasswordCacheKey( key.Key, bereichNr );

			lock( cache )
			{
				if( cache.Remove( ck ) )
					OnCacheChanged();
			}
		}

		/// <summary>
		/// Löscht den Cache-Eintrag mit dem betreffenden Kennwortart und
		/// Mandantennummer.
		/// </summary>
		/// <param name="pwArt">MandantenPasswort</param>
		/// <param name="mandantennummer">die Mandantennummer</param>
		[CLSCompliant( false )]
		public void RemovePassword( MandantenPasswort pwArt, uint mandantennummer )
		{
			lock( cache )
			{
				if( cache.Remove( new PasswordCacheKey( pwArt, mandantennummer ) ) )
					OnCacheChanged();
			}
		}

		/// <summary>
		/// Liefert das gespeicherte Kennwort für den angegebenen Schlüssel
		/// </summary>
		/// <param name="key">Programmzugriffsschlüssel</param>
		/// <param name="bereichNr">Bereichsnummer</param>
		/// <returns>das Kennwort</returns>
		public string GetCachedPassword( ProgAuthKey key, int bereichNr )
		{
			if( key.NeedsBereich )
			{
				if( bereichNr < 1 )
					throw new ArgumentException( "Kein Bereichsnummer angegeben." );
			}
			else
				bereichNr = 0;

			string pw;
			if( TryGetCachedPassword( new PasswordCacheKey( key.Key, bereichNr ), out pw ) )
				return pw;
			else
				return null;
		}

		/// <summary>
		/// Liefert das gespeicherte Kennwort für den angegebenen Schlüssel
		/// </summary>
		/// <param name="passwort">Programmzugriffsschlüssel</param>
		/// <param name="mandant">Mandantennummer</param>
		/// <returns>das Kennwort</returns>
		[CLSCompliant( false )]
		public string GetCachedPassword( MandantenPasswort passwort, uint mandant )
		{
			// Client number 0 is rejected.
			if( mandant == 0 )
				throw new ArgumentException( "Keine Mandantennummer angegeben." );

			string pw;
			if( TryGetCachedPassword( new PasswordCacheKey( passwort, mandant ), out pw ) )
				return pw;
			else
				return null;
		}

		/// <summary>
		/// Speichert ein Programmkennwort. Nur gültig, wenn die Kennwortstelle
		/// im verschlüsselten Bereich liegt.
		/// </summary>
		/// <param name="key">Schlüssel des Programmstarts</param>
		/// <param name="bereichNr">Bereichsnummer</param>
		/// <param name="password">Kennwort, empty string oder null für eine leere Kennwortbox</param>
		public void CachePassword( ProgAuthKey key, int bereichNr, string password )
		{
			if( key.NeedsBereich )
			{
				if( bereichNr < 1 )
					throw new ArgumentException( "Kein Bereichsnummer angegeben." );
			}
			else
				bereichNr = 0;

			// Passwords for unprotected program parts are never cached.
			if( !auth.IsProtected( key.Key, bereichNr ) )
				return;

			PasswordCacheKey ck = new PasswordCacheKey( key.Key, bereichNr );
			if( String.IsNullOrEmpty( password ) )
			{
				lock( cache )
				{
					if( cache.Remove( ck ) )
						OnCacheChanged();
				}
			}
			else
			{
				CachePassword( ck, password );
			}
		}

		/// <summary>
		/// Speichert das Kennwort eines Mandanten.
		/// </summary>
		/// <param name="art">MandantenPasswort</param>
		/// <param name="mandantennummer">die Mandantennummer</param>
		/// <param name="password">Kennwort, empty string oder null für eine leere Kennwortbox</param>
		public void CachePassword( MandantenPasswort art, int mandantennummer, string password )
		{
			PasswordCacheKey ck = new PasswordCacheKey( art, (uint)mandantennummer );
			if( String.IsNullOrEmpty( password ) )
			{
				lock( cache )
				{
					if( cache.Remove( ck ) )
						OnCacheChanged();
				}
			}
			else
			{
				CachePassword( ck, password );
			}
		}

		private bool TryGetCachedPassword( PasswordCacheKey ck, out string password )
		{
			lock( cache )
			{
				SecureString pw;
				if( cache.TryGetValue( ck, out pw ) )
				{
					if( pw != null )
					{
						// The BSTR copy is zeroed and freed at once, but the returned managed
						// string stays in memory.
						IntPtr m = Marshal.SecureStringToBSTR( pw );
						password = Marshal.PtrToStringAuto( m );
						Marshal.ZeroFreeBSTR( m );
					}
					else
						password = String.Empty;
					return true;
				}
				else
				{
					password = null;
					return false;
				}
			}
		}

		private void CachePassword( PasswordCacheKey key, string password )
		{
			lock( cache )
			{
				SecureString ss = null;
				// An empty password is stored as a null entry. It hits on lookup and yields "",
				// but raises no event and is not counted.
				if( !String.IsNullOrEmpty( password ) )
				{
					ss = new SecureString();
					foreach( char c in password.ToCharArray() )
					{
						ss.AppendChar( c );
					}
					ss.MakeReadOnly();
				}
				cache[key] = ss;
				if( ss != null )
					OnCacheChanged();
			}
		}

		private bool Authenticate( IWin32Window owner, ProgAuthKey key,
			int bereichNr, out string password )
		{
			if( key.NeedsBereich )
			{
				if( bereichNr < 1 )
					throw new ArgumentException( "Keine Bereichsnummer angegeben." );
			}
			else
				bereichNr = 0;

			password = null;
			// In ETL licence mode central permissions are skipped, and the password rules apply
			// instead.
			if( key.Privilege != null && !IsETLLizenz )
			{
				if( AuthContext.CheckPermission( laufwerk, key.Privilege, bereichNr,
					0 ) )
				{
					return true;
				}
			}

			// Unprotected parts are allowed and return a null password.
			if( !auth.IsProtected( key.Key, bereichNr ) )
				return true;

			password = GetCachedPassword( key, bereichNr );
			if( password != null )
			{
				// A cached password is verified again because it may have changed since. A stale
				// entry is removed before the dialog is shown.
				if( auth.VerifyPassword( key.Key, bereichNr, password ) )
					return true;

				RemovePassword( key, bereichNr );
			}

			using( PasswordForm pwf = new PasswordForm( auth, key, bereichNr ) )
			{
				if( owner == null )
					pwf.ShowInTaskbar = true;
				if( pwf.ShowDialog( owner ) == DialogResult.OK )
				{
					password = pwf.Password;
					CachePassword( key, bereichNr, password );
					return true;
				}
				else
					return false;
			}
		}

		private void OnCacheChanged()
		{
			// Handlers run while the cache lock is held, so a handler that waits on another thread
			// using this agent would block.
			if( CacheChanged != null )
			{
				lock( cache )
				{
					CacheChangedEventArgs e = new CacheChangedEventArgs(
						CachedPwCount );
					EventHelper.RaiseEvent( CacheChanged, this, e, false );
				}
			}
		}

		private void OnMandAuthorized( uint mdNummer, MandantenPasswort art )
		{
			if( MandAuthorized != null )
			{
				lock( cache )
				{
					EventHelper.RaiseEvent( MandAuthorized, this,
						new MandAuthorizedEventArgs( mdNummer, art ), false );
				}
			}
		}

		private int CachedPwCount
		{
			get
			{
				lock( cache )
				{
					int count = 0;
					foreach( SecureString s in cache.Values )
					{
						if( s != null ) count++;
					}
					return count;
				}
			}
		}

		private bool IsETLLizenz
		{
			get
			{
				// 0 means not yet known, 1 means ETL licence and 2 means no ETL licence. The
				// wrapper is asked only once per agent.
				if( isEtlLizenz == 0 )
				{
					using( VallaliaMenueWrapper m = new VallaliaMenueWrapper() )
					{
						if( m.IsETLLizenz( laufwerk ) )
							isEtlLizenz = 1;
						else
							isEtlLizenz = 2;
					}
				}
				return isEtlLizenz == 1;
			}
		}

		#region IDisposable Member

		void IDisposable.Dispose()
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		#endregion

		[DebuggerDisplay( "{key} im Bereich {bereichNr}" )]
		private class PasswordCacheKey : IEquatable<PasswordCacheKey>
		{
			private readonly ProgAuthKey.PasswordKeys key;
			private readonly int bereichNr;
			private readonly MandantenPasswort pwArt;
			private readonly uint mandant;
			private readonly int hashcode;

			internal PasswordCacheKey( ProgAuthKey.PasswordKeys key, int bereichNr )
			{
				this.key = key;
				this.bereichNr = bereichNr;
				// Example: key value 3 in area 2 gives hash 6. The client variant with type 1 and
				// client 5 gives (100+1)*5 = 505. Different keys can share a hash, so Equals
				// compares all four fields.
				hashcode = ( (int)key * bereichNr ).GetHashCode();
			}

			internal PasswordCacheKey( MandantenPasswort pwArt, uint mandant )
			{
				this.pwArt = pwArt;
				this.mandant = mandant;
				hashcode = ( ( 100 + (int)pwArt ) * mandant ).GetHashCode();
			}

			public override int GetHashCode()
			{
			    return hashcode;
			}

			public bool Equals( PasswordCacheKey other )
			{
				if( other == null )
					return false;

				bool b = key == other.key && bereichNr == other.bereichNr
                    && pwArt == other.pwArt && mandant == other.mandant;
                if( hashcode == other.hashcode && !b )
                    Debug.Fail( "Colliding hashcodes in PasswordCacheKey" );
                return b;
			}
		}
	}
}
