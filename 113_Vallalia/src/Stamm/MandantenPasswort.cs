/*
 * Checks a client ("Mandant") password against two stored copies: one in the Mandanten table of
 * the central organisation database and one in the client's own database. A static constructor
 * loads a native module from the local install directory and binds two encryption functions as
 * delegates. The entered password is encrypted with these functions and compared as text with the
 * stored values. All public overloads lead to the four-argument LoginMandant, which runs under one
 * lock, tries the central copy first and then the client database copy.
 */
namespace Vallalia.Stamm
{
	using System;
	using System.ComponentModel;
	using System.Data.Common;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Text;
	using Vallalia.Config;
	using Vallalia.Data;
	using Vallalia.Security;

	/// <summary>
	/// Behandlung von Mandantenkennworten
	/// </summary>
	[CLSCompliant(false)]
	public static class MandantenPasswort
	{
		/// <summary>
		/// Held for the whole of each four-argument LoginMandant call, so checks, including the
		/// native encryption calls and any temporary pool, run one at a time.
		/// </summary>
		private static readonly object syncRoot = new object();
		private static readonly SafeLibraryHandle libHandle;
		private static readonly CryptDelegate cryptString;
		private static readonly CryptMandantenDelegate cryptMandanten;

		static MandantenPasswort()
		{
			// Wird nur einmal benötigt.
			libHandle = NativeMethods.LoadLibraryEx(Path.Combine(Winmenue.LocalVallaliaDir, "hmdcfunc.dll"), IntPtr.Zero, NativeMethods.LOAD_WITH_ALTERED_SEARCH_PATH);
			// If the module cannot be loaded, the constructor throws, and every later use of this
			// class fails with a TypeInitializationException.
			if (libHandle.IsInvalid)
			{
				throw new ApplicationException(
					"Mandantenpasswörter können nicht geprüft werden, da ein erforderliches Modul nicht geladen werden konnte.",
					new Win32Exception(Marshal.GetLastWin32Error())
				);
			}
			// libHandle must already be set here, because GetDelegate resolves exports from it; a
			// missing export also aborts the type initialisation.
			cryptString = GetDelegate<CryptDelegate>("CryptString");
			cryptMandanten = GetDelegate<CryptMandantenDelegate>("CryptMandantenString");
		}

		/// <summary>
		/// Mandantenkennwort prüfen.
		/// </summary>
		/// <param name="Mandant">Mandant, dessen Kennwort zu prüfen ist.</param>
		/// <param name="Passwort">Kennwort.</param>
		/// <returns>
		/// <c>LOGIN_SUCCESS</c>, wenn Zugriff gewährt werden kann, ansonsten <c>LOGIN_WRONG_PASSWORD</c>.
		/// </returns>
		[Obsolete("Überladung mit Laufwerk verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public static LoginMandantEnum LoginMandant(uint Mandant, string Passwort)
		{
			// Marked obsolete with error, so new code cannot compile against it; it checks against
			// the central drive.
			return LoginMandant(Winmenue.ZentralesLaufwerk, Mandant, Passwort);
		}

		/// <summary>
		/// Mandantenkennwort prüfen.
		/// </summary>
		/// <param name="vallaliaLw">Laufwerk, auf dem die Datenbank des Mandanten liegt.</param>
		/// <param name="Mandant">Mandant, dessen Kennwort zu prüfen ist.</param>
		/// <param name="Passwort">Kennwort.</param>
		/// <returns>
		/// <c>LOGIN_SUCCESS</c>, wenn Zugriff gewährt werden kann, ansonsten <c>LOGIN_WRONG_PASSWORD</c>.
		/// </returns>
		public static LoginMandantEnum LoginMandant(string vallaliaLw, uint Mandant, string Passwort)
		{
			// A normal client password is assumed.
			return LoginMandant(vallaliaLw, Mandant, Passwort, MandantPasswortArt.Normal);
		}

		/// <summary>
		/// Mandantenkennwort prüfen.
		/// </summary>
		/// <param name="vallaliaLw">Laufwerk, auf dem die Datenbank des Mandanten liegt.</param>
		/// <param name="mandant">Mandant, dessen Kennwort zu prüfen ist.</param>
		/// <param name="passwort">Kennwort.</param>
		/// <param name="art">Art des Kennworts.</param>
		/// <returns>
		/// <c>LOGIN_SUCCESS</c>, wenn Zugriff gewährt werden kann, ansonsten <c>LOGIN_WRONG_PASSWORD</c>.
		/// </returns>
		public static LoginMandantEnum LoginMandant(string vallaliaLw, uint mandant, string passwort, MandantPasswortArt art)
		{
			lock (syncRoot)
			{
				string password;
				string encrypted;
				string rewPassword;
				// The number is later cast to int for encryption and the database path; 2147483648
				// would become -2147483648, so such values are rejected first.
				if (mandant > int.MaxValue)
				{
					throw new ArgumentOutOfRangeException("mandant",
						string.Format("Mandantennummer {0} zu groß.", mandant));
				}
				VallaliaConnectionPool pool = VallaliaConnectionPool.GetPool(vallaliaLw);
				bool kill;
				// A pool created here belongs to this call alone; kill makes the finally block
				// dispose it, while an existing pool stays open.
				if (pool == null)
				{
					pool = new VallaliaConnectionPool(vallaliaLw);
					kill = true;
				}
				else kill = false;
				try
				{
					// An unknown client number gives a wrong password without looking at the
					// client database.
					if (!GetOrgPw(pool.GetOrg(0u), mandant, out password))
					{
						return LoginMandantEnum.LOGIN_WRONG_PASSWORD;
					}
					// A match against the central copy succeeds at once; a mismatch or an empty
					// value falls through, so the client database copy can still grant access.
					if (art == MandantPasswortArt.Normal &&
						!string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(passwort))
					{
						encrypted = EncryptMdString(passwort, (int)mandant);
						if (encrypted == password)
						{
							return LoginMandantEnum.LOGIN_SUCCESS;
						}
					}
					// Datenbank existent?
					if (!GetRewPw(vallaliaLw, mandant, art, out rewPassword))
					{
						// Ausnahme für Club-Version ohne Datenimport
						if (art == MandantPasswortArt.Normal &&
							((Config.VallaliaCfg)VallaliaCfgCache.GetCfg(vallaliaLw)).EnableCentralOnlyMdPwCheck)
						{
							// Central-only mode when the client database is missing: success only
							// if no central password is set.
							if (string.IsNullOrEmpty(password))
							{
								return LoginMandantEnum.LOGIN_SUCCESS;
							}
							return LoginMandantEnum.LOGIN_WRONG_PASSWORD;
						}
						// Without that mode, a missing client database is an error, not a wrong
						// password.
						throw new AccessDeniedException(
							"Auf die Datenbank des Mandanten " + mandant + " kann nicht zugegriffen werden, Kennwortprüfung nicht möglich.");
					}
				}
				finally
				{
					// Runs on every early return inside try as well.
					if (kill && pool != null)
					{
						pool.Dispose();
					}
				}
				
				// rewPassword is null when no row or no database path was found; this counts as
				// "no password" only if the central copy is empty too, or for non-normal password
				// types.
				if (string.IsNullOrEmpty(rewPassword))
				{
					// wenn gar kein Kennwort eingetragen ist, ok
					if (string.IsNullOrEmpty(password) || (art != MandantPasswortArt.Normal))
					{
						return LoginMandantEnum.LOGIN_SUCCESS;
					}
				}
				if (string.IsNullOrEmpty(passwort))
				{
					return LoginMandantEnum.LOGIN_WRONG_PASSWORD;
				}
				// The client database copy uses CryptString without the client number, unlike the
				// central copy.
				encrypted = EncryptString(passwort);
				if (rewPassword == encrypted)
				{
					return LoginMandantEnum.LOGIN_SUCCESS;
				}
				return LoginMandantEnum.LOGIN_WRONG_PASSWORD;
			}
		}

		/// <summary>
		/// Succeeds only on LOGIN_SUCCESS; the int is cast to MandantPasswortArt without a range
		/// check.
		/// </summary>
		[Obsolete("Wird nur intern von VallaliaSecAgent.dll verwendet.", true)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool LoginMandant(string vallaliaLw, uint mandant, int art, string passwort)
		{
			return (LoginMandant(vallaliaLw, mandant, passwort, (MandantPasswortArt)art) == LoginMandantEnum.LOGIN_SUCCESS);
		}

		private static string EncryptString(string text)
		{
			// Fixed 255-character buffer that the native function fills.
			char[] chars = new char[255];
			cryptString(text, chars);
			return JoinChars(chars);
		}

		private static string EncryptMdString(string text, int mandant)
		{
			char[] chars = new char[255];
			cryptMandanten(text, mandant, chars);
			return JoinChars(chars);
		}

		/// <summary>
		/// Reads up to the first NUL; ['a','b','\0',…] gives "ab", and a buffer without NUL gives
		/// all 255 characters.
		/// </summary>
		private static string JoinChars(char[] chars)
		{
			string password = "";
			for (int i = 0; i < chars.Length; i++)
			{
				if (chars[i] == 0)
					break;
				password = password + chars[i].ToString();
			}
			return password;
		}

		/// <summary>
		/// Returns true whenever a row exists, even if its password is empty; false only when the
		/// client number has no row.
		/// </summary>
		private static bool GetOrgPw(VallaliaDbConnection org, uint Mandant, out string password)
		{
			using (DbDataReader dr = org.ExecuteReader(
				"SELECT Passwort FROM Mandanten WHERE Mandantennummer = " + Mandant))
			{
				if (dr.Read())
				{
					password = VallaliaSQLValues.GetString(dr, 0);
					return true;
				}
			}
			password = null;
			return false;
		}

		[UsesTable(VallaliaDbTypEnum.Mandant, TableName = "Passwort", DisableAssemblyAttributes = true)]
		[UsesTable(VallaliaDbTypEnum.Mandant, TableName = "Passwoerter", DisableAssemblyAttributes = true)]
		private static bool GetRewPw(string vallaliaLw, uint mandant, MandantPasswortArt art, out string password)
		{
			// True means the check may go on, with password null if nothing is stored; false means
			// the client database does not exist.
			password = null;
			string path = VallaliaDbUtils.GetDatabasePath(VallaliaDbTypEnum.Mandant, vallaliaLw, (int)mandant, false);
			if (string.IsNullOrEmpty(path))
			{
				return true;
			}
			string dir = Path.GetDirectoryName(path);
			// An existing parent directory without the client directory is treated as a client
			// with no password.
			if (Directory.Exists(Directory.GetParent(dir).FullName) && (!Directory.Exists(dir)))
			{
				return true;
			}
			if (!VallaliaConnection.DatabaseExists(VallaliaDbTypEnum.Mandant, vallaliaLw, mandant))
			{
				return false;
			}
			using (var conn = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, true))
			{
				// Only the first row is read; with no row the password stays null.
				if (art == MandantPasswortArt.Normal)
				{
					using (DbDataReader dr = conn.ExecuteReader("SELECT MandantenPW FROM Passwort"))
					{
						if (dr.Read())
						{
							password = VallaliaSQLValues.GetString(dr, 0);
						}
					}
				}
				else
				{
					using (DbDataReader dr = conn.ExecuteReader("SELECT Passwort FROM Passwoerter WHERE Art = @Art", (int)art))
					{
						if (dr.Read())
						{
							password = VallaliaSQLValues.GetString(dr, 0);
						}
					}
				}
			}
			return true;
		}

		private static T GetDelegate<T>(string entryPoint)
			where T : class
		{
			// Resolves the export by name in the loaded module.
			IntPtr address = NativeMethods.GetProcAddress(libHandle, entryPoint);
			if (address == IntPtr.Zero)
			{
				throw new EntryPointNotFoundException("Installation unvollständig. Bitte Arbeitsplatz-Setup oder Internet-Update ausführen.");
			}
			// Yields null if T is not a delegate type matching the pointer.
			return Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T;
		}

		// ReSharper disable InconsistentNaming
		private delegate int CryptDelegate(string inString,
			[Out] char[] retString);

		/// <summary>
		/// The [Out] buffer is copied back to the caller after the native call.
		/// </summary>
		private delegate int CryptMandantenDelegate(string inString,
			int mandantenNr,
			[Out] char[] retString);
		// ReSharper restore InconsistentNaming
	}
}
