/*
 * Holds a bindable list of Bereich objects and an integer recording which filter produced it; the
 * one-argument constructor sets that integer to 0. Available, ForSbNum and FindAll each copy the
 * matching items from the underlying List into a new BereichList, so this list is left unchanged.
 * Lookups by Nummer return the first match or null. The ShowAuswahl overloads open a modal
 * BereichSelectionForm over this list and pass the user's choice back through out or ref
 * parameters.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using Vallalia.Config;

namespace Vallalia.Kanzlei
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Count: {Count}")]
    public class BereichList : BindingListView<Bereich>
    {
        /// <summary>
        /// Set to sbNum when the list came from ForSbNum, otherwise carried over from the source
        /// list.
        /// </summary>
        readonly int filteredFor;

        public BereichList(List<Bereich> bereiche) : this(bereiche, 0)
        {
        }

        public BereichList(List<Bereich> bereiche, int filteredFor)
            : base(bereiche)
        {
            this.filteredFor = filteredFor;
        }

        public int FilteredFor
        {
            get
            {
                return filteredFor;
            }
        }

        public BereichList Available
        {
            get
            {
                // Keeps only items whose Available flag is true, and passes filteredFor on
                // unchanged.
                List<Bereich> available =
                    new List<Bereich>(base.List.FindAll(
                    delegate(Bereich ber)
                    {
                        return ber.Available;
                    }));
                return new BereichList(available, filteredFor);
            }
        }

        public BereichList ForSbNum(int sbNum)
        {
            List<Bereich> available =
                base.List.FindAll(
                delegate(Bereich ber)
                {
                    return ber.VisibleForSb(sbNum);
                });
            // sbNum becomes the new FilteredFor, so a later Available or FindAll call on the
            // result keeps reporting it.
            return new BereichList(available, sbNum);
        }

        public BereichList FindAll(Predicate<Bereich> match)
        {
            List<Bereich> sublist = base.List.FindAll(match);
            return new BereichList(sublist, FilteredFor);
        }

        public bool Contains(int bereichNr)
        {
            // foo only receives the out value; the answer is whether any Bereich with that Nummer
            // exists.
            Bereich foo;
            return TryGetBereich(bereichNr, out foo);
        }

        public Bereich GetBereich(int nummer)
        {
            // Returns the first Bereich with a matching Nummer, or null if there is none; later
            // duplicates are never returned.
            return base.List.Find(delegate(Bereich x) { return x.Nummer == nummer; });
        }

        public bool TryGetBereich(int nummer, out Bereich bereich)
        {
            bereich = base.List.Find(delegate(Bereich b) { return b.Nummer == nummer; });
            return bereich != null;
        }

        /// <summary>
        /// Returns true on OK, with selectedBereich set, and also on No, where selectedBereich
        /// stays null. Any other dialog result returns false.
        /// </summary>
        public bool ShowAuswahl(System.Windows.Forms.IWin32Window owner, int preselect,
            bool showNone, out Bereich selectedBereich)
        {
            selectedBereich = null;
            using (BereichSelectionForm f = new BereichSelectionForm(
                Winmenue.ZentralesLaufwerk, this, showNone, preselect))
            {
                // Without an owner window, the dialog is centred on the screen and gets its own
                // taskbar button.
                if (owner == null)
                {
                    f.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                    f.ShowInTaskbar = true;
                }
                System.Windows.Forms.DialogResult result = f.ShowDialog(owner);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    selectedBereich = f.SelectedBereich;
                    return true;
                }
                else if (result == System.Windows.Forms.DialogResult.No)
                    return true;
                else
                    return false;
            }
        }

        public bool ShowAuswahl(System.Windows.Forms.IWin32Window owner, ref Bereich[] selectedBereiche)
        {
            using (BereichSelectionForm f = new BereichSelectionForm(
                Winmenue.ZentralesLaufwerk, this, true, (int[])null))
            {
                if (owner == null)
                {
                    f.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                    f.ShowInTaskbar = true;
                }
                // The constructor gets a null int array here, and the preselection is handed over
                // through SelectedBereiche before the dialog opens.
                f.SelectedBereiche = selectedBereiche;
                System.Windows.Forms.DialogResult result = f.ShowDialog(owner);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // selectedBereiche is replaced only on OK; for any other result the caller's
                    // array is left as it was passed in.
                    List<Bereich> selected = new List<Bereich>(f.SelectedBereiche);
                    selectedBereiche = selected.ToArray();
                    return true;
                }
            }
            return false;
        }

        public bool ShowAuswahl(System.Windows.Forms.IWin32Window owner, ref int[] selectedBereiche)
        {
            using (BereichSelectionForm f = new BereichSelectionForm(
                Winmenue.ZentralesLaufwerk, this, true, selectedBereiche))
            {
                if (owner == null)
                {
                    f.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                    f.ShowInTaskbar = true;
                }
                System.Windows.Forms.DialogResult result = f.ShowDialog(owner);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen numbers are copied from SelectedNummer into a new array that
                    // replaces the caller's array.
                    List<int> selected = new List<int>(f.SelectedNummer);
                    selectedBereiche = selected.ToArray();
                    return true;
                }
            }
            return false;
        }

        public List<T> ConvertAll<T>(Converter<Bereich, T> converter)
        {
            // Maps every item, in list order, into a new List of T.
            return base.List.ConvertAll<T>(converter);
        }
    }
}
