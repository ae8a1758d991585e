/*
 * Authenticates the current Windows user for a drive through ASP profiles. Authenticate reads the
 * user's permitted mandants through a RemotableManager obtained from the X86Activator. It then
 * opens an admin ManagerPool to load the standard firm, ensure the user's master row, load all
 * accounts and resolve mandant numbers to ids. Finally it builds an AspAccount and stores it in
 * AuthContext. Register must be called first so that AuthContext routes ClassicASP authentication
 * requests to the callback.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Diagnostics;
using Vallalia.Security.Diagnostics;
using DrariRia;
using System.Security.Principal;
using System.ComponentModel;

namespace Vallalia.Security {
    /// <summary>
    /// Stellt die Methoden zur Authentifizierung des Benutzeres bei ASP-Lauwerken.
    /// </summary>
	public static class AspMandantAuthenticator {
        /// <summary>
        /// Führt die Authentifizierung eines ASP-Benutzers bei einem ASP Mandanten am angegebenen Laufwerk durch.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk, für das die Authentifikation durchgeführt werden soll.</param>
        /// <returns>Ein IAccount-Objekt mit den Benutzerinformationen.</returns>
        /// <exception cref="AccessDeniedException">Das Laufwerk ist kein ASP-Laufwerk, der Benutzer ist Inaktiv oder hat kein gültiges Profil.</exception>
        public static IAccount Authenticate(string laufwerk) {
            // The SID string of this identity is the key for both the profile lookup and the user
            // master row.
            using(WindowsIdentity windowsUser = WindowsIdentity.GetCurrent()) {
            List<ASPUserMand> allowedMandanten;
            using(Vallalia.Interop.X86Activator activator = new Vallalia.Interop.X86Activator(false, Tracer.TraceSource)) {
                RemotableManager rm = activator.CreateInstance<RemotableManager>(laufwerk);
                // An AccessDeniedException for a missing profile is not caught here and leaves
                // Authenticate, and with it the callback.
                allowedMandanten = rm.LoadAspMandanten(windowsUser.User.ToString());
            }

            Firma standardFirma;
            ASPUser user;
            UserAccounts ua;
            using(ManagerPool adminPool = new ManagerPool(laufwerk, true)) {
                standardFirma = adminPool.GetManager<FirmaManager>().LoadFull<Firma>(adminPool.StandardFirmaId);
                // This runs before the accounts are loaded, so a user created or restored here is
                // already among them.
                user = EnsureASPUser(windowsUser, adminPool);
                MandantManager mamgr = adminPool.GetManager<MandantManager>();
                ua = adminPool.GetManager<UserManager>().LoadAccounts(false, true, false);
                // Mandant numbers from the profile are turned into ids while the admin pool is
                // still open.
                foreach(ASPUserMand mnd in allowedMandanten) {
                    mnd.MandantId = mamgr.FindMandant(mnd.Nummer);
                }
            }
            // The instance from the loaded accounts replaces the ensured one, so that group lookup
            // works on the same collection.
            user = ua.FindAspUser(windowsUser.User);
            if(user == null) {
                Tracer.TraceError("ASP Benutzer für das Konto {0} wurde nach Anlegen nicht gefunden.", windowsUser.User);
                // Returns null instead of throwing, and the callback reports that as failed
                // authentication.
                return null;
            }
            user.SetAllowedMandanten(allowedMandanten);
            AspAccount account = new AspAccount(user, ua.GetGroupsOf(user));
            account.ActiveFirma = standardFirma;
            // The firm id falls back to 0 when no standard firm was loaded.
            AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicASP, laufwerk, standardFirma == null ? 0 : standardFirma.Id, account);
            return account;
            }
        }

        /// <summary>
        /// Registriert den AspMandantAuthenticator als zentrale AuthenticationCallback-Funktion in der AuthContext-Klasse.
        /// </summary>
        /// <remarks>
        /// Die statische Methode muss dabei aufgerufen worden sein, der Wert von <see cref="AuthContext.Mode"/> wird nicht überprüft.
        /// </remarks>
        public static void Register() {
            // The mode is set before the callback is registered.
            AuthContext.Mode = AuthenticationMode.ClassicASP;
            AuthContext.RegisterAuthCallback(AuthenticationCallback);
        }
        private static bool AuthenticationCallback(string laufwerk, AuthenticationMode mode) {
            // Any other mode is rejected without attempting authentication.
            if(mode != AuthenticationMode.ClassicASP) {
                return false;
            }
            return Authenticate(laufwerk) != null;
        }

        #region Hilfefunktionen

        /// <summary>
        /// Reads the master row by SID. If none exists it inserts a new one built from the
        /// identity, and if the row is marked deleted it restores it. It then checks the database
        /// user profile, all inside one transaction.
        /// </summary>
        private static ASPUser EnsureASPUser(WindowsIdentity windowsUser, ManagerPool adminPool) {
            // Stammdaten prüfen
            ASPUser result;
            // This is true only when an existing row was read.
            bool allOk = false;

            string select = "SELECT " + ASPUserBaseManager.StandardFieldList + " FROM " + ASPUserBaseManager.StandardFromList + " WHERE sid = @sid";
            using(var reader = adminPool.Connection.ExecuteReader(System.Data.CommandBehavior.SingleRow, select, windowsUser.User.ToString())) {
                if(reader.Read()) {
                    result = new ASPUser();
                    ASPUserBaseManager.LoadFromReader(reader, result, 0);
                    allOk = true;
                }
                else {
                    // This object exists only in memory until it is inserted below.
                    result = new ASPUser(windowsUser);
                }
            }

            using(VallaliaDbTransaction trans = adminPool.StartTransaction()) {
                if(!allOk) {
                    adminPool.GetManager<ASPUserBaseManager>().InsertNew(result);
                    Tracer.TraceInformation("Stammdaten für ASP-Benutzer {0} erstellt.", result);
                }
                else if(result.Geloescht) {
                    adminPool.GetManager<ASPUserBaseManager>().Undelete(result.Id);
                    result.Geloescht = false;
                    // Changed is cleared after resetting Geloescht so the restored object does not
                    // count as modified.
                    result.Changed = false;
                    Tracer.TraceInformation("Stammdaten des gelöschten ASP-Benutzers {0} wiederhergestellt.", result);
                }

                // ASP-Benutzerprofil
                PsqlUserManager.CheckUser(adminPool.Laufwerk, adminPool.Connection, result, false);
                // StartTransaction may yield null, in which case there is nothing to commit.
                if(trans != null)
                    trans.Commit();
            }
            return result;
        }

        #endregion
        
        #region interne Helferklasse

        /// <summary>
        /// The constructor is private, so instances come from the activator's CreateInstance call,
        /// which receives the drive.
        /// </summary>
        private class RemotableManager : MarshalByRefObject {
            private readonly string laufwerk;
            private RemotableManager(string laufwerk) {
                this.laufwerk = laufwerk;
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            public List<ASPUserMand> LoadAspMandanten(string sid) {
                List<ASPUserMand> result = new List<ASPUserMand>();
                using(VallaliaDbConnection conn = new VallaliaDbConnection(this.laufwerk, VallaliaDbTypEnum.PostgreSQLAsp, true)) {
                    int profil = conn.ExecuteScalarInt("SELECT ProfilID FROM AspUserProfiles WHERE UserSID = @SID", sid);
                    // A result of 0 or below means the user has no ASP profile, and access is
                    // denied.
                    if(profil < 1) {
                        throw new AccessDeniedException(Properties.Strings.NoASPProfile);
                    }
                    using(var reader = conn.ExecuteReader(System.Data.CommandBehavior.SingleResult | System.Data.CommandBehavior.SequentialAccess, "SELECT MdNr, RightMask FROM ProfilMandanten WHERE ProfilId = @ProfilId", profil)) {
                        while(reader.Read()) {
                            int mnd = VallaliaSQLValues.GetInt(reader, 0);
                            int flags = VallaliaSQLValues.GetInt(reader, 1);
                            // Bit 0 set makes the second argument true, and bit 1 clear makes the
                            // third true; for example, RightMask 1 gives (true, true) and
                            // RightMask 3 gives (true, false).
                            result.Add(new ASPUserMand(mnd, (flags & 0x01) == 0x01, (flags & 0x02) == 0x00));
                        }
                    }
                }
                return result;
            }
            /// <summary>
            /// Returning null gives the remoted object an unlimited lease, so it stays alive while
            /// the proxy is in use.
            /// </summary>
            public override object InitializeLifetimeService() {
                return null;
            }
        }

        #endregion
    }
}
