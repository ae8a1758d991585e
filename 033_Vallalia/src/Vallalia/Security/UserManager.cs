using System.Collections.Generic;
using System.Threading;
using DrariRia;
using Vallalia.Data;
using Vallalia.Web;

namespace Vallalia.Security
{
    /// <summary>
    /// Lädt die Benutzergruppen eines Laufwerks mit ihren Mitgliedern.
    /// </summary>
    public class UserManager : ManagerBase<UserGroup>
    {
        public UserManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Eigene Gruppen erhalten Ids nach denen der vordefinierten Gruppen (1 bis 4, <see cref="BuiltInGroupId"/>).</summary>
        protected override long FirstId
        {
            get { return (long)BuiltInGroupId.WebUser + 1; }
        }

        /// <summary>
        /// Lädt alle Benutzergruppen und die angeforderten Benutzerarten; jeder Benutzer wird den Gruppen
        /// zugeordnet, die seine Id führen.
        /// </summary>
        public UserAccounts LoadAccounts(bool sachbearbeiter, bool aspUsers, bool webUsers)
        {
            UserAccounts accounts = new UserAccounts();
            List<UserGroup> groups = new List<UserGroup>(LoadList<UserGroup>(CancellationToken.None).Values);
            foreach (UserGroup group in groups)
            {
                group.BeginInit();
                accounts.AddGroup(group);
            }

            if (sachbearbeiter)
            {
                var items = Pool.GetManager<SachbearbeiterManager>().LoadList<Sachbearbeiter>(CancellationToken.None).Values;
                accounts.AddSachbearbeiter(items);
                foreach (Sachbearbeiter sb in items)
                    foreach (UserGroup group in groups)
                        if (group.ContainsSachbearbeiter(sb.Id))
                            group.AddSachbearbeiter(sb);
            }

            if (aspUsers)
            {
                foreach (ASPUser user in Pool.GetManager<ASPUserBaseManager>().LoadList<ASPUser>(CancellationToken.None).Values)
                {
                    accounts.AddASPUser(user);
                    foreach (UserGroup group in groups)
                        if (group.ContainsAspUser(user.Id))
                            group.AddASPUser(user);
                }
            }

            if (webUsers)
            {
                foreach (WebUser user in Pool.GetManager<WebUserBaseManager>().LoadList<WebUser>(CancellationToken.None).Values)
                {
                    accounts.AddWebUser(user);
                    foreach (UserGroup group in groups)
                        if (group.ContainsWebUser(user.Id))
                            group.AddWebUser(user);
                }
            }

            foreach (UserGroup group in groups)
                group.EndInit();
            return accounts;
        }
    }
}
