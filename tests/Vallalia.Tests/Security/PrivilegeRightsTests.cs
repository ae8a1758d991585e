using System.Collections.Generic;
using Vallalia.Security;
using Xunit;

namespace Vallalia.Tests.Security
{
    /// <summary>
    /// How a permission is decided from the settings of a user and of his groups (Privilege.GetEffectiveRights, which
    /// AuthContext.CheckPermission and the account classes call).
    /// </summary>
    public class PrivilegeRightsTests
    {
        private const long Firma = 3;

        private sealed class Holder : IGroup
        {
            public Holder(string name) { Name = name; }
            public string Name { get; }
            public bool HasRole => false;
            public PrivilegeCollection Privileges { get; } = new PrivilegeCollection();
            public AccessState GetPrivilege(PrivilegeKey key) => Privileges[key];
            public void Set(Privilege privilege, int bereich, AccessState state) => Privileges[Privilege.BuildKey(privilege, Firma, 0, bereich)] = state;
            public long Nummer => 0;
            public AccountType EntityType => default(AccountType);
            public string TypeName => "Test";
            public bool IsGroup => true;
            public void SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask) => Privileges[new PrivilegeKey(privilege, firmaId)] = mask;
            public void SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask) => Privileges[new PrivilegeKey(privilege, firmaId, bereich)] = mask;
            public void BeginEdit() { }
            public void EndEdit() { }
            public void CancelEdit() { }
            public long Id => 0;
            public bool Contains(IEntity account) => false;
            public bool AddMember(IEntity user) => false;
            public bool RemoveMember(IEntity user) => false;
            public IEnumerable<IEntity> Members => new IEntity[0];
            public string Description { get; set; }
            public bool IsBuiltIn => false;
        }

        private static AccessState Rights(Holder user, Privilege privilege, int bereich, params Holder[] groups)
        {
            return Privilege.GetEffectiveRights(user, groups, privilege, Firma, 0, bereich, out _);
        }

        [Fact]
        public void OwnSettingWinsOverGroupsAndOneAllowingGroupIsEnough()
        {
            var user = new Holder("Meier");
            var erlaubt = new Holder("Sekretariat");
            var verboten = new Holder("Aushilfen");
            erlaubt.Set(KanzleiPrivilege.CreateVorgang, 0, AccessState.Allowed);
            verboten.Set(KanzleiPrivilege.CreateVorgang, 0, AccessState.Denied);

            Assert.Equal(AccessState.None, Rights(user, KanzleiPrivilege.CreateVorgang, 0));
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.CreateVorgang, 0, verboten));
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.CreateVorgang, 0, verboten, erlaubt));

            user.Set(KanzleiPrivilege.CreateVorgang, 0, AccessState.Denied);
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.CreateVorgang, 0, erlaubt));
        }

        [Fact]
        public void DeniedParentDeniesTheChildAndAreaSettingComesBeforeTheFirmSetting()
        {
            var user = new Holder("Meier");
            user.Set(KanzleiPrivilege.EditFremdVorgang, 0, AccessState.Allowed);
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.EditFremdVorgang, 2));

            user.Set(KanzleiPrivilege.EditFremdVorgang, 2, AccessState.Denied);
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.EditFremdVorgang, 2));
            Assert.Equal(AccessState.Allowed, Rights(user, KanzleiPrivilege.EditFremdVorgang, 3));

            var gruppe = new Holder("Aushilfen");
            gruppe.Set(KanzleiPrivilege.ViewFremdVorgang, 0, AccessState.Denied);
            Assert.Equal(AccessState.Denied, Rights(user, KanzleiPrivilege.EditFremdVorgang, 3, gruppe));
            Assert.Same(KanzleiPrivilege.EditFremdVorgang, Privilege.GetKnownPrivilege(PrivilegeId.EditFremdVorgang));
        }
    }
}
