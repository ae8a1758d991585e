/*
 * Shows a modal dialog over the given Kostentraeger entries, handing it the caller's current
 * choice, and writes the confirmed entry back through the ref parameter.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    public static class KostentraegerAuswahl
    {
        public static bool ShowDialog(System.Windows.Forms.IWin32Window owner, IEnumerable<Kostentraeger> kostentraegerList, ref Kostentraeger selected)
        {
            if (kostentraegerList == null)
            {
                throw new ArgumentNullException("kostentraegerList");
            }

            using (var dlg = new KostentraegerAuswahlForm(kostentraegerList, selected))
            {
                if (dlg.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                {
                    selected = dlg.SelectedKostentraeger;
                    return true;
                }
            }
            // Any dialog result other than OK returns false and leaves selected exactly as the
            // caller passed it.
            return false;
        }
    }
}
