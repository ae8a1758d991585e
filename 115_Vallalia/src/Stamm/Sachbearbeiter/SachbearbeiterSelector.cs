using Vallalia.Stamm.Sachbearbeiter;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Stamm.Sachbearbeiter
{
    /// <summary>
    /// Static entry points for the case-worker selection dialog. Every overload leaves the caller's
    /// selection unchanged unless the dialog ends with OK.
    /// </summary>
    public class SachbearbeiterSelector
    {
        #region show selection dialog
        [CLSCompliant(false)]
        public static bool ShowDialog<T>(IWin32Window owner, string laufwerk, uint bereichNummer, ICollection<T> selection) where T : Sachbearbeiter, new()
        {
            // A null or empty drive is rejected before anything is loaded.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.");
            }
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }
            // The workers for the given drive and department are loaded with the third argument
            // set to false, then passed to the generic overload that works on a supplied list.
            List<T> allSb = SachbearbeiterManager.LoadAll<T>(laufwerk, bereichNummer, false);
            return ShowDialog<T>(owner, allSb, selection) == DialogResult.OK;
        }

        /// <summary>
        /// Anzeigen des Mitarbeiterauswahldialoges.
        /// </summary>
        /// <param name="owner">Das Elternfenster des Auswahlfensters</param>
        /// <param name="laufwerk">Das Laufwerk, von dem die Daten geladen werden sollen</param>
        /// <param name="bereichNummer">Die Bereichnsnummer, von der die Daten geladen werden sollen</param>
        /// <param name="selection">Die aktuell selektierten Mitarbeiter</param>
        /// <returns>Ob Dialogauswahluna "Ok" war</returns>
        [CLSCompliant(false)]
        public static bool ShowDialog(IWin32Window owner, string laufwerk, uint bereichNummer, List<uint> selection)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.");
            }
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }
            DialogResult result;
            // The dialog is disposed when this block ends, so its selection is copied out before
            // the using block closes.
            using (SachbearbeiterSelectionDialog dlg = new SachbearbeiterSelectionDialog(SachbearbeiterManager.LoadAll<Sachbearbeiter>(laufwerk, bereichNummer, false), selection))
            {
                result = dlg.ShowDialog(owner);
                // On cancel or close, the caller's selection is left untouched.
                if (result == DialogResult.OK)
                {
                    // The list is replaced, not merged, so numbers that were deselected in the
                    // dialog drop out.
                    selection.Clear();
                    selection.AddRange(dlg.Selection);
                }
            }
            return result == DialogResult.OK;
        }


        /// <summary>
        /// Anzeigen des Mitarbeiterauswahldialoges.
        /// </summary>
        /// <param name="owner">Das Elternfenster des Auswahlfensters</param>
        /// <param name="laufwerk">Das Laufwerk, von dem die Daten geladen werden sollen</param>
        /// <param name="bereichNummer">Die Bereichnsnummer, von der die Daten geladen werden sollen</param>
        /// <param name="selection">Die aktuell selektierten Mitarbeiter</param>
        /// <returns>Ob Dialogauswahluna "Ok" war</returns>
        [CLSCompliant(false)]
        public static bool ShowDialog(IWin32Window owner, string laufwerk, uint bereichNummer, List<int> selection)
        {
            // Numbers are cast to uint and back without a range check; a negative int becomes a
            // large uint and returns to the same negative value, e.g. -1 becomes 4294967295 and
            // then -1 again.
            List<uint> lsel = selection.ConvertAll<uint>(delegate(int sb) { return (uint)sb; });
            if (ShowDialog(owner, laufwerk, bereichNummer, lsel))
            {
                selection.Clear();
                selection.AddRange(lsel.ConvertAll<int>(delegate(uint sb) { return (int)sb; }));
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Anzeigen des Mitarbeiterauswahldialoges.
        /// </summary>
        /// <param name="owner">Das Elternfenster des Auswahlfensters</param>
        /// <param name="alleSachbearbeiter">Die zur Auswahl stehenden Mitarbeiter</param>
        /// <param name="selected">Die ausgewählten Mitarbeiter</param>
        /// <returns>Ob Dialogauswahluna "Ok" war</returns>
        public static bool ShowDialog(IWin32Window owner, IEnumerable<Sachbearbeiter> alleSachbearbeiter, ref Sachbearbeiter selected)
        {
            if (alleSachbearbeiter == null)
            {
                throw new ArgumentNullException("alleSachbearbeiter");
            }
            // The sequence is copied into a list, so it is enumerated once before the dialog
            // opens.
            using (SachbearbeiterSelectionDialog dlg = new SachbearbeiterSelectionDialog(new List<Sachbearbeiter>(alleSachbearbeiter), selected))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // The passed-in worker is replaced only on OK; otherwise the ref argument
                    // keeps its incoming value.
                    selected = dlg.SelectedSachbearbeiter;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Anzeigen des Mitarbeiterauswahldialoges.
        /// </summary>
        /// <param name="owner">Das Elternfenster des Auswahlfensters</param>
        /// <param name="alleSachbearbeiter">Die zur Auswahl stehenden Mitarbeiter</param>
        /// <param name="selection">Die ausgewählten Mitarbeiter</param>
        /// <returns>Ob Dialogauswahluna "Ok" war</returns>
        /// <remarks>
        /// Der Parameter <paramref name="selection"/> wird mit den ausgewählten
        /// Mitarbeiterinstanzen gefüllt.
        /// </remarks>
        public static bool ShowDialog(IWin32Window owner, SachbearbeiterCollection alleSachbearbeiter, List<int> selection)
        {
            if (alleSachbearbeiter == null)
            {
                throw new ArgumentNullException("alleSachbearbeiter");
            }
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }
            // Negative numbers are cast to uint without a check, and the cast back to int below
            // returns the original value.
            List<uint> lSelection = selection.ConvertAll<uint>(delegate(int nr) { return (uint)nr; });

            using (SachbearbeiterSelectionDialog dlg = new SachbearbeiterSelectionDialog(new List<Sachbearbeiter>(alleSachbearbeiter), lSelection))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // The result list is rebuilt from the dialog's numbers, so its order follows
                    // dlg.Selection and not the order passed in.
                    selection.Clear();
                    foreach (uint nr in dlg.Selection)
                    {
                        selection.Add((int)nr);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Anzeigen des Mitarbeiterauswahldialoges.
        /// </summary>
        /// <param name="owner">Das Elternfenster des Auswahlfensters</param>
        /// <param name="alleSachbearbeiter">Die zur Auswahl stehenden Mitarbeiter</param>
        /// <param name="selection">Die ausgewählten Mitarbeiter</param>
        /// <remarks>
        /// Der Parameter <paramref name="selection"/> wird mit den ausgewählten
        /// Mitarbeiterinstanzen gefüllt.
        /// </remarks>
        /// <returns>Ob Dialogauswahluna "Ok" war</returns>
        public static DialogResult ShowDialog<T>(IWin32Window owner, IEnumerable<T> alleSachbearbeiter, ICollection<T> selection) where T : Sachbearbeiter
        {
            // Both collections are required; the selection is cleared and refilled in place on OK.
            if (alleSachbearbeiter == null)
            {
                throw new ArgumentNullException("alleSachbearbeiter");
            }
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }
            // The workers are copied into a list of the base type because the dialog and
            // SachbearbeiterCollection take Sachbearbeiter, not T.
            List<Sachbearbeiter> l = new List<Sachbearbeiter>();
            foreach (T s in alleSachbearbeiter)
            {
                l.Add(s);
            }
            SachbearbeiterCollection allSB = new SachbearbeiterCollection(l);
            // The dialog works on numbers, so the current selection is passed in as the Nummer of
            // each worker.
            List<uint> lSelection = new List<uint>(selection.Count);
            foreach (T s in selection)
            {
                lSelection.Add(s.Nummer);
            }

            using (SachbearbeiterSelectionDialog dlg = new SachbearbeiterSelectionDialog(l, lSelection))
            {
                DialogResult dr = dlg.ShowDialog(owner);
                if (dr == DialogResult.OK)
                {
                    selection.Clear();
                    foreach (uint nr in dlg.Selection)
                    {
                        // The dialog hands back numbers only, so each is looked up by number in a
                        // collection built from the offered workers; the cast back to T holds
                        // because that collection was filled only with T items.
                        selection.Add((T)allSB[nr]);
                    }
                }
                // The raw DialogResult is returned, so callers can tell apart the different ways
                // the dialog was closed and not only OK.
                return dr;
            }

        }
        #endregion
    }
}
