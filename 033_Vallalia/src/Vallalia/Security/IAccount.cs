using System;
using DrariRia;
using System.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Security
{
    /// <summary>
    /// Account extensions.
    /// </summary>
    public static class AccountExtensions
    {
        /// <summary>
        /// True unless the active Firma is a Hausverwaltung. With no account, or an active firm
        /// that is not a Firma, the comparison is false, so this returns true.
        /// </summary>
        public static bool HasActiveFirmaArtikel(this IAccount account) => !((account?.ActiveFirma as Firma)?.Art == FirmenArt.Hausverwaltung);

        /// <summary>
        /// Null when there is no account or the active firm is not a Firma.
        /// </summary>
        public static string GetActiveFirmaName(this IAccount account) => (account?.ActiveFirma as Firma)?.Bezeichnung;

        /// <summary>
        /// True when the account holds the privilege across all firms (firm 0, no object, no zone). // guess: firm 0 means
        /// all firms (caller: MandantListForm, clients released for no active firm)
        /// </summary>
        public static bool CheckPermission(this IAccount account, Privilege privilege) => account.CheckPermission(privilege, 0L, 0L, 0);

        /// <summary>
        /// True when the account holds the privilege in the firm <paramref name="firmaId"/> (no object, no zone).
        /// </summary>
        public static bool CheckPermission(this IAccount account, Privilege privilege, long firmaId) => account.CheckPermission(privilege, firmaId, 0L, 0);
    }

    /// <summary>
    /// Charakterizes a user for database access.
    /// </summary>
    [ImmutableObject(true)]
    public sealed class AdminUser : IDbUser
    {
        private readonly string username;

        /// <summary>
        /// Gets the alternate, lowly high-privileged user.
        /// </summary>
        public static readonly AdminUser Alternate = new AdminUser("ADM", "Administrativer Benutzer", "hmdalternate");

        /// <summary>
        /// Gets the highly high-privileged user.
        /// </summary>
        public static readonly AdminUser Root = new AdminUser("SU", "Superadmin", "hmdroot");

        /// <summary>
        /// Creates a particular admin user from its specified user token.
        /// </summary>
        /// <param name="userToken">The user token. Usually initials.</param>
        /// <returns>The <see cref="AdminUser"/> instance specified by <paramref name="userToken"/>.</returns>
        public static AdminUser FromUserToken(string userToken)
        {
            // Matching is case-insensitive on the username, not on the initials. A null or unknown
            // token returns null.
            if(string.Equals(userToken, Alternate.username, StringComparison.OrdinalIgnoreCase))
                return Alternate;

            if(string.Equals(userToken, Root.username, StringComparison.OrdinalIgnoreCase))
                return Root;

            return null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="initialen">The initial characters.</param>
        /// <param name="name">The full name or displyable name.</param>
        /// <param name="username">The admin user name.</param>
        private AdminUser(string initialen, string name, string username)
        {
            this.Initialen = initialen;
            this.username  = username;
            this.DisplayName   = name;
        }

        public string Initialen { get; }

        public string DisplayName { get; }

        /// <summary>
        /// Both admin users share Guid.Empty as their Kennung, so that value cannot tell them
        /// apart.
        /// </summary>
        Guid IDbUser.Kennung => Guid.Empty;

        /// <summary>
        /// The username, not the initials, is reported as the creating token.
        /// </summary>
        string IDbUser.CreatedByToken => this.username;
    }
}
