using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Dialog zur Auswahl der Steuerschlüssel.
    /// </summary>
    /// <remarks>
    /// Zur Herkunft der Daten siehe <see cref="T:Vallalia.Stamm.SteuerschluesselCollection"/>.
    /// </remarks>
    public static class SteuerschluesselAuswahl
    {
        /// <summary>
        /// Listet die Steuerschlüssel auf und lässt den Benutzer einen Steuerschlüssel auswählen.
        /// </summary>
        /// <param name="owner">Übergeordnetes Fenster.</param>
        /// <param name="steuerschlList">Liste der Steuerschlüssel.</param>
        /// <param name="selected">Vorher ausgewählter Steuerschlüssel; enthält bei der Rückkehr den
        /// ausgewählten Schlüssel.</param>
        /// <returns><b>True</b>, wenn die Auswahl bestätigt wurde, andernfalls <b>false</b>.</returns>
        public static bool ShowDialog(IWin32Window owner, IEnumerable<Steuerschluessel> steuerschlList, ref Steuerschluessel selected)
        {
            // An empty list is allowed; only null is rejected.
            if (steuerschlList == null)
                throw new ArgumentNullException("steuerschlList");

            // The form is disposed when the block ends, so the selection is read before leaving
            // it.
            using (SteuerschluesselAuswahlForm dlg = new SteuerschluesselAuswahlForm(steuerschlList, selected))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // Only a confirmed dialog overwrites the caller's value; on cancel it keeps
                    // the value it came in with.
                    selected = dlg.SelectedSteuerschluessel;
                    return true;
                }
            }

            return false;
        }
    }
}
