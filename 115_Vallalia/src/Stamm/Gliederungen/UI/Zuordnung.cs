/*
 * Shows the modal TextID assignment dialog for a root path and an Auswertung, either for a given
 * Mandant or without one. It returns true only when the dialog closes with OK and disposes the
 * dialog in every case.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vallalia.Stamm.Gliederungen.UI
{
    [CLSCompliant(false)]
    public static class Zuordnung
    {
        public static bool ShowTextIDZuordnung(IWin32Window owner, string vallaliaLw, uint mandant, uint auswertung)
        {
            // Zero is refused here. Callers that have no Mandant use the second overload instead.
            if (mandant == 0)
            {
                throw new ArgumentNullException("Mandant wurde für die TextID Zuordnung nicht übergeben.");
            }

            using (FormTextIdZuordnungEx baseDialog = new FormTextIdZuordnungEx(vallaliaLw, mandant, auswertung))
            {
                return baseDialog.ShowDialog(owner) == DialogResult.OK;
            }
        }

        public static bool ShowTextIDZuordnung(IWin32Window owner, string vallaliaLw, uint auswertung)
        {
            // Passes 0 as the Mandant, which is the value the first overload refuses.
            using (FormTextIdZuordnungEx baseDialog = new FormTextIdZuordnungEx(vallaliaLw, 0, auswertung))
            {
                return baseDialog.ShowDialog(owner) == DialogResult.OK;
            }
        }
    }
}
