/*
 * Checks whether the current user holds the mandant privileges needed for posting bookings. The
 * internal CheckPermission gets its answer from a given UserAgent, which may show a denial dialog,
 * or, when no agent is given, from AuthContext for the central drive. It returns a denial text
 * taken from the privilege or a generic fallback. The three public methods run a fixed privilege
 * list through it with no agent and no dialog, stop at the first failure and return one message
 * for the whole group, so a user passes only if every listed privilege is granted.
 */
using System;
using System.Windows.Forms;
using Vallalia.Security;

namespace Vallalia.Rechnungswesen
{
    public static class PermissionBuchen
    {
        /// <summary>
        /// Throws on an empty drive or a null privilege before any check. On every return,
        /// deniedText is null exactly when the result is true.
        /// </summary>
        internal static bool CheckPermission(string laufwerk, UserAgent agent, MandantPrivilege privilege, long mandantId, bool showAccessDeniedDialog, IWin32Window owner, out string deniedText)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            if (privilege == null)
            {
                throw new ArgumentNullException("privilege");
            }

            // With an agent, the drive is only validated and not used for the lookup, and
            // showAccessDeniedDialog and owner go to the agent.
            if (agent != null)
            {
                if (!agent.CheckPermission(privilege, mandantId, showAccessDeniedDialog, owner))
                {
                    // Prefers the privilege's own message and falls back to a fixed German
                    // sentence when that message is null or empty.
                    deniedText = privilege.GetAccessDeniedMessage(0);
                    if (String.IsNullOrEmpty(deniedText))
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
                // Without an agent, the answer comes from AuthContext by drive, privilege and
                // mandant id.
                if (!AuthContext.CheckPermission(laufwerk, privilege, mandantId))
                {
                    deniedText = privilege.GetAccessDeniedMessage(0);
                    if (String.IsNullOrEmpty(deniedText))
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
        /// Combines both lists below: all three Abschluss privileges and all three booking
        /// privileges must be granted. A user lacking only BuchungLoeschen passes five checks and
        /// fails on the sixth.
        /// </summary>
        public static bool CheckPermissionBuchenFibuUmb(string laufwerk, long mandantId, out string deniedText)
        {
            //-------------- Fibu-Buchungen:
            MandantPrivilege[] privileges = new MandantPrivilege[] {
                    MandantPrivilege.AbschlussUmbuchen,
                    MandantPrivilege.AbschlussKorrigieren,
                    MandantPrivilege.AbschlussLoeschen,
                    MandantPrivilege.FibuErfassen,
                    MandantPrivilege.BuchungKorrigieren,
                    MandantPrivilege.BuchungLoeschen,
            };

            foreach (MandantPrivilege privilege in privileges)
            {
                // A null agent forces the AuthContext path with no dialog, so these methods never
                // show UI.
                if (!CheckPermission(laufwerk, null, privilege, mandantId, false, null, out deniedText))
                {
                    // Replaces the specific text from CheckPermission, so the caller does not
                    // learn which privilege was missing.
                    deniedText = "Sie haben keine Berechtigungen Fibu-Erfassungen oder Umbuchungen zu erfassen, korrigieren oder zu löschen.";
                    return false;
                }
            }

            deniedText = null;
            return true;
        }
        /// <summary>
        /// Requires the three Abschluss privileges, checked in the listed order.
        /// </summary>
        public static bool CheckPermissionBuchenUmb(string laufwerk, long mandantId, out string deniedText)
        {
            MandantPrivilege[] privileges = new MandantPrivilege[] {
                    MandantPrivilege.AbschlussUmbuchen,
                    MandantPrivilege.AbschlussKorrigieren,
                    MandantPrivilege.AbschlussLoeschen,
            };

            foreach (MandantPrivilege privilege in privileges)
            {
                if (!CheckPermission(laufwerk, null, privilege, mandantId, false, null, out deniedText))
                {
                    deniedText = "Sie haben keine Berechtigungen Umbuchungen zu erfassen, korrigieren oder zu löschen.";
                    return false;
                }
            }

            deniedText = null;
            return true;
        }
        /// <summary>
        /// Requires the three booking privileges, checked in the listed order.
        /// </summary>
        public static bool CheckPermissionBuchenFibu(string laufwerk, long mandantId, out string deniedText)
        {
            //-------------- Fibu-Buchungen:
            MandantPrivilege[] privileges = new MandantPrivilege[] {
                    MandantPrivilege.FibuErfassen,
                    MandantPrivilege.BuchungKorrigieren,
                    MandantPrivilege.BuchungLoeschen,
            };

            foreach (MandantPrivilege privilege in privileges)
            {
                if (!CheckPermission(laufwerk, null, privilege, mandantId, false, null, out deniedText))
                {
                    deniedText = "Sie haben keine Berechtigungen Fibubuchungen zu erfassen, korrigieren oder zu löschen.";
                    return false;
                }
            }

            // Reached only after every listed privilege passed.
            deniedText = null;
            return true;
        }
    }
}
