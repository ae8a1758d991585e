using Vallalia.Security;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Definiert die Berechtigungen innerhalb des Rechnungswesens
    /// </summary>
    public static class RewePermission
    {
        /// <summary>
        /// Prüft ob der angemeldete Benutzer eine bestimmte Berechtigung für die REWE-Funktionen besitzt.
        /// </summary>
        /// <param name="pool">Der zu verwendende <see cref="ManagerPool"/>.</param>
        /// <param name="mandantId">ID des zu prüfenden Mandanten.</param>
        /// <param name="permission">Die zu prüfende Berechtigung.</param>
        /// <param name="deniedText">In dieser Variable wird die Fehlermeldung abgelegt, wenn die
        /// Methode False zurückgibt.</param>
        /// <returns>True wenn der Benutzer die Berechtigung besitzt, False
        /// wenn der Benutzer die Berechtigung nicht besitzt.</returns>
        public static bool CheckPermissionUserRegistered(ManagerPool pool, long mandantId, RewePermissionTypes permission, out string deniedText)
        {
            // pool is the only argument validated by exception; every other failure is reported
            // through the return value and deniedText.
            if (pool == null) throw new ArgumentNullException("pool");
            IAccount user;
            // In UniqueUser mode the user is taken without reference to the central drive; in
            // every other mode it is resolved against pool.Laufwerk, so pool is only needed for
            // that branch but is still checked up front.
            if (AuthContext.Mode == AuthenticationMode.UniqueUser)
            {
                user = AuthContext.GetAuthenticatedUser();
            }
            else
            {
                user = AuthContext.GetAuthenticatedUser(pool.Laufwerk, false);
            }
            return CheckPermissionUserDirect(user, mandantId, permission, out deniedText);
        }

        /// <summary>
        /// Prüft ob angegebener Benutzer eine bestimmte Berechtigung für die REWE-Funktionen besitzt.
        /// </summary>
        /// <param name="user">Der IAccount-Benutzer-Account zum prüfen der Berechtigungen.</param>
        /// <param name="mandantId">ID des zu prüfenden Mandanten.</param>
        /// <param name="permission">Die zu prüfende Berechtigung.</param>
        /// <param name="deniedText">In dieser Variable wird die Fehlermeldung abgelegt, wenn die
        /// Methode False zurückgibt.</param>
        /// <returns>True wenn der Benutzer die Berechtigung besitzt, False
        /// wenn der Benutzer die Berechtigung nicht besitzt.</returns>
        public static bool CheckPermissionUserDirect(Security.IAccount user, long mandantId, RewePermissionTypes permission, out string deniedText)
        {
            // A missing user yields false with a message rather than an exception, so callers that
            // only show deniedText keep working when authentication could not resolve a user.
            if (user == null)
            {
                deniedText = "Aktuell angemeldete Nutzer konnte nicht ermittelt werden.";
                return false;
            }
            // A client id of 0 is treated as "none given" and refused before any privilege lookup.
            if (mandantId == 0)
            {
                deniedText = "Keinen Mandanten angegeben.";
                return false;
            }
            // None is refused explicitly so it never reaches the lookup.
            if (permission == RewePermissionTypes.None)
            {
                deniedText = "Keine zu prüfende Berechtigung angegeben.";
                return false;
            }

            MandantPrivilege mandantPrivilege;
            // Maps each RewePermissionTypes value to the MandantPrivilege actually checked.
            // Several names differ between the two sides (UmbuchungErfassen checks
            // AbschlussUmbuchen, FibuManuellErfassen checks FibuErfassen), so a new permission
            // type must get an entry here or it is always refused.
            Dictionary<RewePermissionTypes, MandantPrivilege> dicPermissions = new Dictionary<RewePermissionTypes, MandantPrivilege>() { {RewePermissionTypes.ReweKommentare, MandantPrivilege.ReweKommentare},
                                                                                                                                         {RewePermissionTypes.ReweKommentareBearbeiten, MandantPrivilege.ReweKommentareBearbeiten},
                                                                                                                                         {RewePermissionTypes.FibuManuellErfassen, MandantPrivilege.FibuErfassen},
                                                                                                                                         {RewePermissionTypes.FibubuchungenKorrigieren, MandantPrivilege.BuchungKorrigieren},
                                                                                                                                         {RewePermissionTypes.FibubuchungenLoeschen, MandantPrivilege.BuchungLoeschen},
                                                                                                                                         {RewePermissionTypes.UmbuchungErfassen, MandantPrivilege.AbschlussUmbuchen},
                                                                                                                                         {RewePermissionTypes.UmbuchungKorrigieren, MandantPrivilege.AbschlussKorrigieren},
                                                                                                                                         {RewePermissionTypes.UmbuchungLoeschen, MandantPrivilege.AbschlussLoeschen},
                                                                                                                                         {RewePermissionTypes.FibuDokumenteAnhaengen, MandantPrivilege.FibuDokumenteBuchungAnhaegen},
                                                                                                                                         {RewePermissionTypes.FibuDokumenteLoeschen, MandantPrivilege.FibuDokumenteBuchungLoeschen},
                                                                                                                                         {RewePermissionTypes.UmbuchungDokumenteAnhaengen, MandantPrivilege.AbschlussDokumenteBuchungAnhaegen},
                                                                                                                                         {RewePermissionTypes.UmbuchungDokumenteLoeschen, MandantPrivilege.AbschlussDokumenteBuchungLoeschen},
                                                                                                                                         {RewePermissionTypes.DokuManagerFibu, MandantPrivilege.FibuDokumente},
                                                                                                                                         {RewePermissionTypes.DokuManagerUmb, MandantPrivilege.AbschlussDokumente},
                                                                                                                                         {RewePermissionTypes.OposManuell, MandantPrivilege.OposManuell},
                                                                                                                                         {RewePermissionTypes.OposSuche, MandantPrivilege.OposSuche},
                                                                                                                                         {RewePermissionTypes.OposSucheDeb, MandantPrivilege.OposSucheDebitoren},
                                                                                                                                         {RewePermissionTypes.OposSucheKred, MandantPrivilege.OposSucheKreditoren},
                                                                                                                                         {RewePermissionTypes.OposSucheSK, MandantPrivilege.OposSucheSachkonten}
                                                                                                                                        };
            // A permission type without an entry in the map is refused with a fixed text instead
            // of throwing, so callers always get false plus a message.
            if (!dicPermissions.TryGetValue(permission, out mandantPrivilege))
            {
                deniedText = "Unbekannte Berechtigung";
                return false;
            }

            string status;
            // The user's own account and its groups are both passed, so group rights take part in
            // the result; 0 is used for the two other scope arguments and only mandantId narrows
            // the check. The status text returned here is not used.
            AccessState privilegState = Security.Privilege.GetEffectiveRights(user, user.Groups, mandantPrivilege, 0, mandantId, 0, out status);
            // NotDefined counts as a grant, so a privilege that no rule mentions for this user,
            // group or client stays usable; only the remaining AccessState values refuse access.
            if (privilegState == AccessState.NotDefined || privilegState == AccessState.Granted)
            {
                // deniedText is always assigned on every path, as the out parameter requires, and
                // is null exactly when true is returned.
                deniedText = null;
                return true;
            }
            else
            {
                // The privilege's own refusal text is preferred; the generic sentence below is
                // only a fallback when it is null or empty.
                deniedText = mandantPrivilege.GetAccessDeniedMessage(0);
                if (string.IsNullOrEmpty(deniedText))
                {
                    deniedText = "Sie besitzen nicht die erforderliche Berechtigung.";
                }
                return false;
            }
        }

        /// <summary>
        /// Prüft ob Buchen/FIBU/Umbuchen-Benutzer bestimmte Berechtigungen das Mandanten haben
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk an der der Mandant angemeldet ist.</param>
        /// <param name="agent">Der <see cref="UserAgent"/> an dem der Benutzer angemeldet ist.</param>
        /// <param name="privilege">Das zu prüfende Recht.</param>
        /// <param name="mandantId">ID des Mandanten, auf den sich das Recht bezieht.</param>
        /// <param name="showAccessDeniedDialog">True wenn im Fehlerfall ein Meldungsfenster angezeigt
        /// werden soll, False wenn im Fehlerfall nur die Rückgabeparameter gesetzt werden sollen.</param>
        /// <param name="owner">Das Besitzerfenster für den <see cref="AccessDeniedDialog"/>.</param>
        /// <param name="deniedText">In diesem Aufrufparameter wird im Fehlerfall der
        /// Meldungstext abgelegt.</param>
        /// <returns>True wenn das Recht besteht, False wenn das Recht nicht besteht.</returns>
        internal static bool CheckPermission(string laufwerk, UserAgent agent, MandantPrivilege privilege, long mandantId, bool showAccessDeniedDialog, IWin32Window owner, out string deniedText)
        {
            // Unlike the public checks, invalid input here throws instead of returning false,
            // because a missing drive or privilege is a caller error rather than a refusal.
            if(string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            if(privilege == null)
            {
                throw new ArgumentNullException("privilege");
            }
            if (agent != null)
            {
                // With an agent the check goes through that agent, which can show its own
                // access-denied dialog when showAccessDeniedDialog is true; the message text is
                // still filled in so the caller gets it either way.
                if (!agent.CheckPermission(privilege, mandantId, showAccessDeniedDialog, owner))
                {
                    deniedText = privilege.GetAccessDeniedMessage(0);
                    if (string.IsNullOrEmpty(deniedText))
                    {
                        deniedText = "Sie besitzen nicht die erforderliche Berechtigung.";
                    }
                    return false;
                }
                else
                {
                    deniedText = null;
                    return true;
                }
            }
            else
            {
                // Without an agent the check runs against AuthContext for the given drive and
                // never shows a dialog, whatever showAccessDeniedDialog says.
                if (!AuthContext.CheckPermission(laufwerk, privilege, mandantId))
                {
                    deniedText = privilege.GetAccessDeniedMessage(0);
                    if (string.IsNullOrEmpty(deniedText))
                    {
                        deniedText = "Sie besitzen nicht die erforderliche Berechtigung.";
                    }
                    return false;
                }
                else
                {
                    deniedText = null;
                    return true;
                }
            }
        }

        /// <summary>
        /// Prüft ob Buchen/FIBU/Umbuchen-Benutzer alle für die Umbuchungen erforderlichen Berechtigungen
        /// das Mandanten haben.
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk an der der Mandant angemeldet ist.</param>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="deniedText">In diesem Aufrufparameter wird im Fehlerfall der
        /// Meldungstext abgelegt.</param>
        /// <returns>True wenn alle Rechte bestehen, False wenn ein Right nicht besteht.</returns>
        public static bool CheckPermissionBuchenFibuUmb(string laufwerk, long mandantId, out string deniedText)
        {
            // All six privileges must be granted; the loop stops at the first refusal, so later
            // privileges are not checked. For example, if AbschlussKorrigieren is refused, the
            // three Fibu privileges are never queried.
            MandantPrivilege[] arPrivileges = new MandantPrivilege[] { MandantPrivilege.AbschlussUmbuchen, MandantPrivilege.AbschlussKorrigieren, MandantPrivilege.AbschlussLoeschen,
                MandantPrivilege.FibuErfassen, MandantPrivilege.BuchungKorrigieren, MandantPrivilege.BuchungLoeschen };
            foreach (MandantPrivilege privilege in arPrivileges)
            {
                // No agent and no owner window are passed, so these checks never show a dialog and
                // always go through AuthContext.
                if (!CheckPermission(laufwerk, null, privilege, mandantId, false, null, out deniedText))
                {
                    // The specific message from CheckPermission is replaced by one combined text,
                    // so the caller cannot tell which of the privileges was missing.
                    deniedText = "Sie haben keine Berechtigungen Fibu-Erfassungen oder Umbuchungen zu erfassen, korrigieren oder zu löschen.";
                    return false;
                }
            }
            deniedText = null;
            return true;
        }

        /// <summary>
        /// Prüft ob Buchen/FIBU/Umbuchen-Benutzer alle für die Umbuchungen erforderlichen Berechtigungen
        /// das Mandanten haben.
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk an der der Mandant angemeldet ist.</param>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="deniedText">In diesem Aufrufparameter wird im Fehlerfall der
        /// Meldungstext abgelegt.</param>
        /// <returns>True wenn alle Rechte bestehen, False wenn ein Right nicht besteht.</returns>
        public static bool CheckPermissionBuchenUmb(string laufwerk, long mandantId, out string deniedText)
        {
            // Only the three Abschluss privileges are required here; the Fibu posting rights are
            // not checked.
            MandantPrivilege[] arPrivileges = new MandantPrivilege[] { MandantPrivilege.AbschlussUmbuchen, MandantPrivilege.AbschlussKorrigieren, MandantPrivilege.AbschlussLoeschen };
            foreach (MandantPrivilege privilege in arPrivileges)
            {
                if (!CheckPermission(laufwerk, null, privilege, mandantId, false, null, out deniedText))
                {
                    // The message names the whole group of rights rather than the single privilege
                    // that failed.
                    deniedText = "Sie haben keine Berechtigungen Umbuchungen zu erfassen, korrigieren oder zu löschen.";
                    return false;
                }
            }
            deniedText = null;
            return true;
        }

        /// <summary>
        /// Prüft ob Buchen/FIBU/Umbuchen-Benutzer alle für die Fibubuchungen erforderlichen Berechtigungen
        /// das Mandanten haben.
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk an der der Mandant angemeldet ist.</param>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="deniedText">In diesem Aufrufparameter wird im Fehlerfall der
        /// Meldungstext abgelegt.</param>
        /// <returns>True wenn alle Rechte bestehen, False wenn ein Right nicht besteht.</returns>
        public static bool CheckPermissionBuchenFibu(string laufwerk, long mandantId, out string deniedText)
        {
            // Only the three Fibu posting privileges are required; the Abschluss rights are not
            // checked.
            MandantPrivilege[] arPrivileges = new MandantPrivilege[] {MandantPrivilege.FibuErfassen, MandantPrivilege.BuchungKorrigieren, MandantPrivilege.BuchungLoeschen };
            foreach (MandantPrivilege privilege in arPrivileges)
            {
                if (!CheckPermission(laufwerk, null, privilege, mandantId, false, null, out deniedText))
                {
                    // As in the other group checks, the first refused privilege ends the loop and
                    // its own message is overwritten with this combined text.
                    deniedText = "Sie haben keine Berechtigungen Fibubuchungen zu erfassen, korrigieren oder zu löschen.";
                    return false;
                }
            }
            deniedText = null;
            return true;
        }
    }
}
