using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Config;

namespace DrariRia.Design
{
    /// <summary>
    /// Picks a client number on the central drive (<see cref="Winmenue.ZentralesLaufwerk"/>), with "none" allowed. Written
    /// from its caller EditMandantControl.importMandantBn_Click (the client number for the differing import).
    /// </summary>
    internal static class MandantAuswahl
    {
        /// <summary>
        /// Shows the client list with the client of number <paramref name="mandantNr"/> selected.
        /// </summary>
        /// <returns>The chosen client's number, 0 for none, and <paramref name="mandantNr"/> when the user cancels.</returns>
        internal static uint GetMandantNrWithNoneSelection(uint mandantNr)
        {
            string laufwerk = Winmenue.ZentralesLaufwerk;
            Mandant mandant = null;
            if (mandantNr > 0)
            {
                using (var pool = new ManagerPool(laufwerk))
                    mandant = pool.GetManager<MandantManager>().LoadMandanten<Mandant>().FirstOrDefault(m => m.Nummer == mandantNr);
            }
            Mandant selected = mandant;
            if (!Selector.ShowDialogMandanten(Form.ActiveForm, laufwerk, false, ref selected))
                return mandantNr;
            return selected == null ? 0u : (uint)selected.Nummer;
        }
    }
}
