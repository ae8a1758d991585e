using System;
using System.Windows.Forms;
using Vallalia;
using DrariRia.Design;

namespace DrariRia
{
    /// <summary>
    /// Opens a client in its own edit window (<see cref="MandantForm"/>), as <see cref="PersonEditor"/>
    /// does for persons. Written from its callers in EditMandantControl (special, supplementary and
    /// negative capital account clients of the partners).
    /// </summary>
    public static class MandantEditor
    {
        /// <summary>
        /// Edits <paramref name="mandant"/>; after OK it is reloaded, and <paramref name="mandant"/> then holds the saved state.
        /// </summary>
        /// <returns><c>true</c> if it was saved with OK.</returns>
        public static bool Edit(IWin32Window owner, string laufwerk, ref Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            using (var form = new MandantForm(laufwerk, mandant.Id))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
            }
            if (mandant.Id > 0)
            {
                using (var pool = new ManagerPool(laufwerk))
                    mandant = pool.GetManager<MandantManager>().LoadFull<Mandant>(mandant.Id);
            }
            return true;
        }
    }
}
