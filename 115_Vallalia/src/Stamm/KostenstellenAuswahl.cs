/*
 * Shows a modal dialog over the given Kostenstelle entries, handing it the caller's current
 * choice, and writes the confirmed entry back through the ref parameter.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    public static class KostenstellenAuswahl
    {
        public static bool ShowDialog(System.Windows.Forms.IWin32Window owner, IEnumerable<Kostenstelle> kostenstellenList, ref Kostenstelle selected)
        {
            if (kostenstellenList == null)
            {
                throw new ArgumentNullException("kostenstellenList");
            }

            using (var dlg = new KostenstellenAuswahlForm(kostenstellenList, selected))
            {
                if (dlg.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                {
                    selected = dlg.SelectedKostenstelle;
                    return true;
                }
            }
            // Any dialog result other than OK returns false and leaves selected exactly as the
            // caller passed it.
            return false;
        }
    }
}
