using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Portal.Communicator.User;
using Vallalia.Security;

namespace DrariRia
{
    /// <summary>
    /// The portal checks of a client of the PostgreSQL master data. Written from its caller EditMandantControl
    /// (participation in the document service, SkyMaster), as <see cref="Vallalia.Rechnungswesen.Portal.FibuDTSTransferManager.CheckUserDtsShowDialog"/>
    /// does for the DTS.
    /// </summary>
    public static class PostgreMandantManager
    {
        /// <summary>
        /// Checks the client's document service right in the portal and, where it differs from <paramref name="bm"/>, shows the
        /// portal dialog to change it or to create the client's portal user; <paramref name="bm"/> and
        /// <paramref name="dts"/> then hold the portal's rights.
        /// </summary>
        /// <returns><c>false</c> with <paramref name="whyNot"/> if the client is not in the portal and was not created.</returns>
        public static bool CheckUserBmShowDialog(string laufwerk, IWin32Window owner, long mandantId, ref bool bm, out bool dts, out string whyNot)
        {
            if (AuthContext.Mode != AuthenticationMode.Server && AuthContext.Mode != AuthenticationMode.Machine)
                throw new UnauthorizedAccessException("Keine Sachbearbeiter- oder ASP Anmeldung, SkyMaster-Prüfung nicht möglich.");

            Mandant mandant;
            using (var pool = new ManagerPool(laufwerk))
                mandant = pool.GetManager<MandantManager>().LoadFull<Mandant>(mandantId);
            Guid kanzleiId = Vallalia.Common.VallaliaLizenz.KanzleiGuid(laufwerk);
            UserPermission permission = UserCommunicator.GetPermission(kanzleiId, mandant.Nummer);
            if (permission.ClientExists)
            {
                if (permission.BmClientHasRights != bm)
                {
                    UserCommunicator.ShowDialogUserAddPermission(owner, kanzleiId, mandant.Nummer, permission.DtsClientHasRights, bm);
                    permission = UserCommunicator.GetPermission(kanzleiId, mandant.Nummer);
                }
            }
            else if (bm && !UserCommunicator.ShowDialogCreateUser(owner, kanzleiId, mandant.Nummer, createUser: true, dtsDokBelegZuord: false))
            {
                bm = false;
                dts = false;
                whyNot = "Mandant existiert im vallalia.portal nicht.";
                return false;
            }
            else
            {
                permission = UserCommunicator.GetPermission(kanzleiId, mandant.Nummer);
            }
            bm = permission.BmClientHasRights;
            dts = permission.DtsClientHasRights;
            whyNot = null;
            return true;
        }
    }
}
