using System.ComponentModel;
using Vallalia.Security;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Web
{
    /// <summary>
    /// The rights of a web portal user as the permission dialogs edit them (IEntity.SetPrivilegeValue, then
    /// RightsBlob is saved), and as the rights check reads them after loading.
    /// </summary>
    public class WebUserRightsTests
    {
        private const long Firma = 3;

        [Fact]
        public void RightsSetOnAWebUserTravelInItsBlobAndCancelEditTakesThemBack()
        {
            var user = new WebUser { DisplayName = "Anna Berg", PortalUserId = "4711" };
            user.Changed = false;
            IEntity entity = user;

            ((IEditableObject)user).BeginEdit();
            entity.SetPrivilegeValue(PrivilegeId.FirmaAccess, Firma, 0, 0, AccessState.Allowed);
            Assert.True(user.Changed);

            var loaded = new WebUser { RightsBlob = user.RightsBlob };
            Assert.Equal(AccessState.Allowed,
                Privilege.GetEffectiveRights(loaded, new IGroup[0], GeneralPrivilege.FirmaAccess, Firma, 0, 0, out _));
            Assert.Equal("web0", ((IDbUser)loaded).CreatedByToken);

            ((IEditableObject)user).CancelEdit();
            var reloaded = new WebUser { RightsBlob = user.RightsBlob };
            Assert.NotEqual(AccessState.Allowed,
                Privilege.GetEffectiveRights(reloaded, new IGroup[0], GeneralPrivilege.FirmaAccess, Firma, 0, 0, out _));
        }
    }
}
