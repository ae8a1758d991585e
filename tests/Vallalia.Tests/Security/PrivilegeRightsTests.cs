using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Security;
using Xunit;

namespace Vallalia.Tests.Security
{
    /// <summary>
    /// How a permission is decided from the settings of a clerk and of his groups (Privilege.GetEffectiveRights, which
    /// AuthContext.CheckPermission, the account classes and UserAccounts call); the database case runs against the
    /// PostgreSQL server that VALLALIA_TEST_PG names (a database of its own; without the variable it does nothing).
    /// </summary>
    public sealed class PrivilegeRightsTests : IDisposable
    {
        private const long Firma = 3;
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_priv_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly Sachbearbeiter[] clerks = { Clerk(1, "ME"), Clerk(2, "SC"), Clerk(3, "KR") };

        public PrivilegeRightsTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        private static Sachbearbeiter Clerk(int nummer, string initialen)
        {
            return new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { SBNummer = nummer, Initialen = initialen, HasRole = true };
        }

        private static UserGroup Group(string name, PrivilegeId privilege, int bereich, AccessState state)
        {
            var group = new UserGroup { Name = name };
            ((IEntity)group).SetPrivilegeValue(privilege, Firma, bereich, 0, state);
            return group;
        }

        private static AccessState Rights(Sachbearbeiter user, Privilege privilege, int bereich, params UserGroup[] groups)
        {
            return Privilege.GetEffectiveRights(user, groups, privilege, Firma, 0, bereich, out _);
        }

        [Fact]
        public void ClerksOfTheDatabaseGetTheRightsOfTheirGroupsAndTheBuiltInGroupsLoad()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // ME and SC have a login on the server, KR has none
                pool.GetManager<SachbearbeiterManager>().Save(clerks);
                Execute("CREATE ROLE \"" + clerks[0].UserName + "\" LOGIN; CREATE ROLE \"" + clerks[1].UserName + "\" LOGIN");

                // the office's own groups come first on the fresh database, then the four built-in groups
                var users = pool.GetManager<UserManager>();
                UserGroup erlaubt = Group("Sekretariat", PrivilegeId.CreateVorgang, 0, AccessState.Allowed);
                UserGroup verboten = Group("Aushilfen", PrivilegeId.CreateVorgang, 0, AccessState.Denied);
                erlaubt.AddSachbearbeiter(clerks[0]);
                verboten.AddSachbearbeiter(clerks[1]);
                users.Save(erlaubt);
                users.Save(verboten);
                Assert.Equal(5, erlaubt.Id);
                foreach (BuiltInGroupId id in new[] { BuiltInGroupId.Administratoren, BuiltInGroupId.Jeder, BuiltInGroupId.ASPMandanten, BuiltInGroupId.WebUser })
                    users.InsertNew(UserGroup.CreateBuiltInGroup(id));

                UserAccounts accounts = users.LoadAccounts(true, false, false);
                Assert.Equal(6, accounts.Groups.Count());
                Assert.Equal("Firmenübergreifende Administratoren", accounts.GetBuiltInGroup(BuiltInGroupId.Administratoren).Name);
                Assert.Equal(AccessState.Allowed, accounts.GetBuiltInGroup(BuiltInGroupId.Administratoren).GetPrivilege(Privilege.BuildKey(GeneralPrivilege.Admin, 0, 0, 0)));
                Assert.False(accounts.Groups.Single(g => g.Name == "Sekretariat").IsBuiltIn);

                Sachbearbeiter meier = accounts.Sachbearbeiter.Single(s => s.Initialen == "ME");
                Sachbearbeiter schulz = accounts.Sachbearbeiter.Single(s => s.Initialen == "SC");
                Sachbearbeiter krause = accounts.Sachbearbeiter.Single(s => s.Initialen == "KR");
                Assert.True(meier.HasRole && schulz.HasRole);
                Assert.False(krause.HasRole);
                Assert.Equal(AccessState.Allowed, accounts.GetEffectiveRights(meier, KanzleiPrivilege.CreateVorgang, Firma, 0, out _));
                Assert.Equal(AccessState.Denied, accounts.GetEffectiveRights(schulz, KanzleiPrivilege.CreateVorgang, Firma, 0, out _));
                // KR, without a login role, is denied; with one and in no group he gets the default
                Assert.Equal(AccessState.Denied, accounts.GetEffectiveRights(krause, KanzleiPrivilege.CreateVorgang, Firma, 0, out _));
                Execute("CREATE ROLE \"" + clerks[2].UserName + "\" LOGIN");
                krause = users.LoadAccounts(true, false, false).Sachbearbeiter.Single(s => s.Initialen == "KR");
                Assert.Equal(AccessState.None, Privilege.GetEffectiveRights(krause, new IGroup[0], KanzleiPrivilege.CreateVorgang, Firma, 0, 0, out _));
            }
        }

        [Fact]
        public void OwnSettingComesFirstThenTheFirstAllowingGroupAndAdminAllowsAll()
        {
            Sachbearbeiter user = clerks[0];
            UserGroup erlaubt = Group("Sekretariat", PrivilegeId.CreateVorgang, 0, AccessState.Allowed);
            UserGroup verboten = Group("Aushilfen", PrivilegeId.CreateVorgang, 0, AccessState.Denied);

            Assert.Equal(AccessState.None, Rights(user, KanzleiPrivilege.CreateVorgang, 0));
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.CreateVorgang, 0, verboten));
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.CreateVorgang, 0, verboten, erlaubt));

            ((IEntity)user).SetPrivilegeValue(PrivilegeId.CreateVorgang, Firma, 0, 0, AccessState.Denied);
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.CreateVorgang, 0, erlaubt));

            UserGroup admins = Group("Administratoren", PrivilegeId.Admin, 0, AccessState.Allowed);
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.CreateVorgang, 0, admins));

            user.HasRole = false;
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.EditOwnVorgang, 0, erlaubt, admins));
        }

        [Fact]
        public void AreaSettingComesBeforeTheFirmSettingAndADeniedParentYieldsToAnAllowingGroup()
        {
            Sachbearbeiter user = clerks[0];
            ((IEntity)user).SetPrivilegeValue(PrivilegeId.EditFremdVorgang, Firma, 0, 0, AccessState.Allowed);
            ((IEntity)user).SetPrivilegeValue(PrivilegeId.EditFremdVorgang, Firma, 2, 0, AccessState.Denied);
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.EditFremdVorgang, 2));
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.EditFremdVorgang, 3));

            UserGroup aushilfen = Group("Aushilfen", PrivilegeId.ViewFremdVorgang, 0, AccessState.Denied);
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.CreateFremdVorgang, 3, aushilfen));

            UserGroup sekretariat = Group("Sekretariat", PrivilegeId.CreateFremdVorgang, 3, AccessState.Allowed);
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.CreateFremdVorgang, 3, aushilfen, sekretariat));
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.CreateFremdVorgang, 4, aushilfen, sekretariat));
            Assert.Same(KanzleiPrivilege.CreateFremdVorgang, Privilege.GetKnownPrivilege(PrivilegeId.CreateFremdVorgang));
        }

        [Fact]
        public void ACancelledEditOfAnAspUserKeepsItsStoredRights()
        {
            var key = new PrivilegeKey(PrivilegeId.CreateVorgang, Firma);
            var stored = new PrivilegeCollection();
            stored[key] = AccessState.Allowed;
            var user = new ASPUser { RightsBlob = PrivilegeSerializer.Serialize(stored) };

            ((System.ComponentModel.IEditableObject)user).BeginEdit();
            user.Privileges[key] = AccessState.Denied;
            user.Changed = true;
            ((System.ComponentModel.IEditableObject)user).CancelEdit();

            Assert.Equal(AccessState.Allowed, user.Privileges[key]);
        }

        [Fact]
        public void CancelEditTakesBackTheRightsChangedSinceBeginEdit()
        {
            Sachbearbeiter user = clerks[0];
            ((IEntity)user).SetPrivilegeValue(PrivilegeId.CreateVorgang, Firma, 0, 0, AccessState.Allowed);

            ((System.ComponentModel.IEditableObject)user).BeginEdit();
            ((IEntity)user).SetPrivilegeValue(PrivilegeId.CreateVorgang, Firma, 0, 0, AccessState.Denied);
            ((System.ComponentModel.IEditableObject)user).CancelEdit();

            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.CreateVorgang, 0));
        }

        [Fact]
        public void RevokedFirmAdminRightsTakeTheFirmAdministrationAway()
        {
            Sachbearbeiter user = clerks[0];
            var zugang = new SBFirmen { Sachbearbeiter = user, FirmaId = Firma };

            zugang.HasAdminRights = true;
            zugang.HasAdminRights = false;

            Assert.Equal(AccessState.None, user.Privileges[new PrivilegeKey(PrivilegeId.FirmenRegCRUD, Firma)]);
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            foreach (Sachbearbeiter clerk in clerks)
                Execute("DROP ROLE IF EXISTS \"" + clerk.UserName + "\"");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
