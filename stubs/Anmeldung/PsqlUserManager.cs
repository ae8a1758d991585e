// Stand-in for the database logins of clerks and ASP users (PsqlUserManager): part of the sign-in. How the
// database password of a user is derived from his Kennung is not in the first commit, so none is made here: every
// call refuses with NotSupportedException. Only the members the callers use (027 Account, AspAccount,
// AspMandantAuthenticator).
using System;

namespace Vallalia.Security
{
    public static class PsqlUserManager
    {
        const string Meldung = "Die Datenbankanmeldung von Benutzern ist in dieser Installation nicht verfügbar.";

        /// <summary>Datenbankpasswort eines Sachbearbeiters; verweigert immer.</summary>
        public static string GetSbPw(Guid kennung)
        {
            throw new NotSupportedException(Meldung);
        }

        /// <summary>Datenbankpasswort eines ASP-Benutzers; verweigert immer.</summary>
        public static string GetAspPw(Guid kennung)
        {
            throw new NotSupportedException(Meldung);
        }

        /// <summary>Prüft das Datenbankkonto eines Benutzers (legt es an); verweigert immer.</summary>
        public static void CheckUser(string laufwerk, object connection, object user, bool create)
        {
            throw new NotSupportedException(Meldung);
        }
    }
}
