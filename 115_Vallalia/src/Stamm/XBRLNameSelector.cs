/*
 * Shows a modal form for picking an XBRL name for a given drive and version, and hands the chosen
 * path back through a ref parameter. The short overload passes no callback and no highlighted
 * names. The full overload checks the drive, shows the form, and copies the selection only when
 * the user confirms with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
    public class XBRLNameSelector
    {
        public enum XbrlActionResult
        {
            OK = 0,
            Cancel
        }

        public enum XbrlAction
        {
            None = 0,
            DoubleClicked,
            ResumeClicked,
            NoneClicked
        }

        public delegate XbrlActionResult XbrlActionDelegate(string xbrlKey, XbrlAction action);

        public static Boolean ShowSelectionDialog(IWin32Window owner, string laufwerk, EBilanzVersionen version, Boolean allowKeine, ref string selectedXbrl)
        {
            return ShowSelectionDialog(owner, laufwerk, version, allowKeine, null, null, ref selectedXbrl);
        }

        public static Boolean ShowSelectionDialog(IWin32Window owner, string laufwerk, EBilanzVersionen version, Boolean allowKeine, 
            XbrlActionDelegate xbrlActionDelegate, IEnumerable<string> highlightedXbrls, ref string selectedXbrl)
        {
            // A null or empty drive throws before any form is created.
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            using (XBRLNameAuswahlForm dlg = new XBRLNameAuswahlForm(laufwerk, version, allowKeine, selectedXbrl, highlightedXbrls, xbrlActionDelegate)) 
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // After OK with no name selected, selectedXbrl becomes null but the method
                    // still returns true. On any other result, selectedXbrl keeps its incoming
                    // value and the method returns false.
                    selectedXbrl = dlg.SelectedName == null ? null : dlg.SelectedName.Path;
                    return true;
                }
            }
            return false;
        }
    }
}
