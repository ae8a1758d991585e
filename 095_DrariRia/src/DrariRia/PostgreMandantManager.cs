using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Portal.Communicator.User;
using Vallalia.Security;

namespace DrariRia
{
    /// <summary>
    /// Die Portalprüfungen eines Mandanten der PostgreSQL-Stammdaten. Für diesen Build aus dem Aufrufer EditMandantControl
    /// geschrieben (Teilnahme am Belegservice, SkyMaster), wie es <see cref="Vallalia.Rechnungswesen.Portal.FibuDTSTransferManager.CheckUserDtsShowDialog"/>
    /// für den DTS tut.
    /// </summary>
    public static class PostgreMandantManager
    {
        /// <summary>
        /// Prüft das Belegservice-Recht des Mandanten im Portal und zeigt, wo es von <paramref name="bm"/> abweicht, den
        /// Portaldialog zum Ändern oder zum Anlegen des Portalbenutzers des Mandanten; <paramref name="bm"/> und
        /// <paramref name="dts"/> halten danach die Rechte des Portals.
        /// </summary>
        /// <returns><c>false</c> mit <paramref name="whyNot"/>, wenn der Mandant nicht im Portal ist und nicht angelegt wurde.</returns>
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
