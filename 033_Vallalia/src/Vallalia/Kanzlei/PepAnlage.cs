/*
 * Holds a list of shifts (Schichten) and a tree of main groups, where each group carries
 * sub-groups and activities. The AlleGruppen and AlleTaetigkeiten iterators flatten that tree
 * lazily, and GetAlleSachbearbeiter and CheckValid walk it to collect staff and to validate. Two
 * list-change handlers keep state in step: shift changes rerun the overlap check, which writes
 * InputErrorMessage on the shifts, and changes to the main group list renumber SortIndex. Both
 * handlers do nothing while Initializing is set, so loading triggers neither checks nor
 * renumbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ComponentModel;
using DrariRia;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    public class PepAnlage : PepAnlageBase
    {
        #region fields
        /// <summary>
        /// Both lists are created and subscribed to once in the constructor and are readonly, so
        /// callers change their contents, never the references.
        /// </summary>
        private readonly BindingListView<PepAnlageSchicht> schichten;
        private readonly BindingListView<PepAnlageGruppe> hauptgruppen;
        #endregion
        #region constructor
        public PepAnlage()
        {
            schichten = new BindingListView<PepAnlageSchicht>();
            schichten.ListChanged += new ListChangedEventHandler(schichten_ListChanged);

            hauptgruppen = new BindingListView<PepAnlageGruppe>();
            hauptgruppen.ListChanged += new ListChangedEventHandler(hauptgruppen_ListChanged);
        }
        #endregion
        #region public properties
        public BindingListView<PepAnlageSchicht> Schichten
        {
            get { return schichten; }
        }
        public BindingListView<PepAnlageGruppe> Hauptgruppen
        {
            get { return hauptgruppen; }
        }
        public IEnumerable<PepAnlageGruppe> AlleGruppen
        {
            get
            {
                // Depth-first, pre-order: each main group is yielded before its nested groups,
                // which come recursively from PepAnlageGruppe.AlleGruppen. For example, main
                // groups A (with child A1) and B yield A, A1, B.
                foreach(var hauptgruppe in hauptgruppen)
                {
                    yield return hauptgruppe;

                    foreach(var gruppe in hauptgruppe.AlleGruppen)
                        yield return gruppe;
                }
            }
        }
        public IEnumerable<PepTaetigkeit> AlleTaetigkeiten
        {
            get
            {
                // Only each group's own Taetigkeiten are read here, because AlleGruppen already
                // visits every nested group.
                foreach(var gruppe in AlleGruppen)
                {
                    foreach(var taetigkeit in gruppe.Taetigkeiten)
                        yield return taetigkeit;
                }
            }
        }

        public bool IsValid
        {
            get
            {
                // A deleted plant passes this test even with an empty name.
                if (Geloescht)
                    return true;

                if (string.IsNullOrEmpty(Name))
                    return false;

                return true;
            }
        }

        public SachbearbeiterCollection GetAlleSachbearbeiter()
        {
            // Staff are deduplicated with Contains, so a person assigned in several groups is
            // added only once.
            var sbs = new SachbearbeiterCollection();
            foreach(var gruppe in AlleGruppen)
            {
                var gruppenSbs = gruppe.Taetigkeiten.AlleSachbearbeiter;
                foreach(var sb in gruppenSbs)
                {
                    if(!sbs.Contains(sb))
                        sbs.Add(sb);
                }
            }
            return sbs;
        }

        public bool CheckValid()
        {
            // Checks run from the plant down: its own name, each main group's CheckValid, each
            // shift's IsValid, and then the overlap test over all shifts; the first failure
            // returns false.
            if (!IsValid)
                return false;
            foreach (var hauptgruppe in Hauptgruppen)
            {
                if (!hauptgruppe.CheckValid())
                    return false;
            }
            foreach (var schicht in Schichten)
            {
                if (!schicht.IsValid)
                    return false;
            }
            // Passing 0 makes CheckSchichten scan every shift in a single pass; it also rewrites
            // the InputErrorMessage of each shift it visits.
            if (!CheckSchichten(0))
                return false;
            return true;
        }
        #endregion
        #region Overrides

        protected override string GetColumnError(string columnName)
        {
            // Deleted plants skip the name check and fall through to the base message.
            if (!Geloescht)
            {
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(Name))
                            return "Bitte Name eingeben";
                        break;

                }
            }
            return base.GetColumnError(columnName);
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion
        #region privates

        /// <summary>
        /// Prüft, ob die Zeiten der Schichten sich überschneiden. Ist dies der Fall, dann wird für jede
        /// betreffende Schicht eine Meldung in Input error message geschrieben.
        /// </summary>
        /// <param name="startCheckIdx">Index der geänderten Schicht</param>
        /// <returns></returns>
        private bool CheckSchichten(int startCheckIdx)
        {
            // At most two passes cover every shift once, starting at the changed one. With 5
            // shifts and startCheckIdx 3, pass one checks 3..4 and pass two checks 0..2. When
            // startCheckIdx is 0 or outside the list, i is set to 2, so only one pass over
            // 0..Count-1 runs; an empty list runs no comparisons and returns true.
            for(int i = 1; i <= 2; i++)
            {
                int start = 0;
                int end = schichten.Count - 1;
                if(i == 1)
                {
                    // Wird per Index nach der Schicht gesucht, die Checked werden soll, wird
                    // die Anlage vom Anfang bis zu der gesuchen Schicht durchlaufen und gecheckt.
                    // (Da die Schichten in der Datenbank wohl in einer beliebigen Reihenfolge zurückgeliefert werden,
                    // ist es möglich, dass die Schichtenliste bisher nur bis zur gesuchten Schicht aufgebaut wurde.)
                    // Für den Fehlerfall kann im nächsten Schritt die ganze Schichtenliste nochmal gecheckt werden.
                    if(startCheckIdx > start && startCheckIdx <= end)
                        start = startCheckIdx;
                    else
                        i = 2;
                }
                else
                {
                    end = startCheckIdx - 1;
                }

                for(var j = start; j <= end; j++)
                {
                    var checkSchicht = schichten[j];
                    // Each visited shift starts with a cleared message; shifts with manual time,
                    // deleted shifts and invalid shifts are then skipped and end up with no
                    // message.
                    checkSchicht.InputErrorMessage = string.Empty;
                    if(checkSchicht.ZeitManuell || checkSchicht.Geloescht || !checkSchicht.IsValid)
                        continue;

                    // The checked shift is compared against every other eligible shift. The first
                    // overlap reported by PepZeiterfassung.ZeitOverlapContainerZeit stores a
                    // message naming the other shift and ends the whole check with false, so
                    // shifts not yet visited keep their earlier message.
                    foreach(var anlageSchicht in schichten)
                    {
                        if(anlageSchicht == checkSchicht || anlageSchicht.ZeitManuell || anlageSchicht.Geloescht || !anlageSchicht.IsValid)
                            continue;

                        if(PepZeiterfassung.ZeitOverlapContainerZeit(
                            checkSchicht.ZeitVon,
                            checkSchicht.ZeitBis,
                            anlageSchicht.ZeitVon,
                            anlageSchicht.ZeitBis
                        ))
                        {
                            checkSchicht.InputErrorMessage = "Schichtbeginn und Schichtende befinden sich im Zeitraum der Schicht \"" + anlageSchicht.Name + "\"";
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion
        #region event handlers

        private void schichten_ListChanged(object sender, ListChangedEventArgs e)
        {
            // While Initializing, list events come from loading and are ignored.
            if (Initializing)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.Reset:
                    // Adding, removing or resetting shifts rechecks the whole list from index 0.
                    CheckSchichten(0);
                    break;

                case ListChangedType.ItemChanged:
                    // Only edits to ZeitManuell, ZeitVon or ZeitBis, or edits with a null
                    // PropertyDescriptor, rerun the check, starting at the edited index. The
                    // boolean result is discarded here, so the outcome is visible only through
                    // InputErrorMessage.
                    if (e.PropertyDescriptor == null ||
                        e.PropertyDescriptor.Name == "ZeitManuell" ||
                        e.PropertyDescriptor.Name == "ZeitVon" ||
                        e.PropertyDescriptor.Name == "ZeitBis")
                    {
                        CheckSchichten(e.NewIndex);
                    }
                    break;
            }
        }

        private void hauptgruppen_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (Initializing)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemMoved:
                case ListChangedType.ItemDeleted:
                case ListChangedType.Reset:
                    {
                        // SortIndex is rewritten to match list positions; for example, after the
                        // second of three groups is deleted, the remaining two get 0 and 1.
                        // Notifications are switched off during the loop so these writes raise no
                        // further ListChanged events, and the previous setting is restored in
                        // finally even if a write throws.
                        var raiseEvents = hauptgruppen.RaiseListChangedEvents;
                        try
                        {
                            hauptgruppen.RaiseListChangedEvents = false;

                            for (int i = 0; i < hauptgruppen.Count; i++)
                                hauptgruppen[i].SortIndex = i;
                        }
                        finally
                        {
                            hauptgruppen.RaiseListChangedEvents = raiseEvents;
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
