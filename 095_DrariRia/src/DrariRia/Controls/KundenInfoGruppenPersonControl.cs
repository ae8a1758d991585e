/*
 * Shows and edits one person's ordered list of KundeninfoGruppePerson entries in a single-column
 * grid. Display stores the caller's list by reference, and DisplayZisPerson rebuilds the grid rows
 * from it, skipping entries flagged Geloescht. Removing an entry only sets that flag, so the entry
 * stays in the list and can be revived when the same group is added again. The add, remove and
 * move buttons change the shared list and its Sortindex values, redraw the grid and raise
 * SelectionChangedHauptgruppe. Init supplies the drive path that AddZisGroup hands to the
 * selection dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;

namespace DrariRia.Controls
{
    public partial class KundenInfoGruppenPersonControl : UserControl
    {
        private string _laufwerk;
        private long _personId;
        /// <summary>
        /// Index of the Bezeichnung column, read once from the designer's column layout.
        /// </summary>
        private readonly int _colZisBezeichnung;
        /// <summary>
        /// After Display this is the caller's own list, so every change here, including soft
        /// deletes and reordering, is visible to the caller.
        /// </summary>
        private List<KundeninfoGruppePerson> _zisPersonGroups;

        public KundenInfoGruppenPersonControl()
        {
            InitializeComponent();
            _colZisBezeichnung = zisSelectionGrid.Cols["Bezeichnung"].Index;
            _zisPersonGroups = new List<KundeninfoGruppePerson>();
        }

        public void Init(string laufwerk)
        {
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
        }

        private KundeninfoGruppePerson SelectedKundeninfoGruppePerson
        {
            get
            {
                // Row is -1 when nothing is selected; a row without a KundeninfoGruppePerson in
                // UserData also yields null through the as cast.
                if (zisSelectionGrid.Row > -1)
                {
                    return zisSelectionGrid.Rows[zisSelectionGrid.Row].UserData as KundeninfoGruppePerson;
                }

                return null;
            }
        }

        public void Display(long personId, List<KundeninfoGruppePerson> zisPersonGroups)
        {
            _personId = personId;
            // The list is not copied; later edits act on the caller's instance.
            _zisPersonGroups = zisPersonGroups;
            DisplayZisPerson();
        }

        [Description("Event wird gefeuert, wenn die Hauptgruppenauswahl geändert wird.")]
        public event EventHandler SelectionChangedHauptgruppe;

        private void DisplayZisPerson()
        {          
            // Redraw is off during the rebuild so the grid paints once at the end instead of once
            // per added row.
            zisSelectionGrid.Redraw = false;
            // Cutting the count back to the fixed rows drops all data rows and keeps the header.
            zisSelectionGrid.Rows.Count = zisSelectionGrid.Rows.Fixed;
            foreach (var zisPersonGroup in _zisPersonGroups)
            {
                if (!zisPersonGroup.Geloescht)
                {
                    Row row = zisSelectionGrid.Rows.Add();
                    row[_colZisBezeichnung] = zisPersonGroup.KundeninfoGruppe.Bezeichnung;
                    row.UserData = zisPersonGroup;
                }
            }

            zisSelectionGrid.Redraw = true;
        }

        private void addGroupToolStripButton_Click(object sender, EventArgs e)
        {
            AddZisGroup();
        }

        private void removeGroupToolStripButton_Click(object sender, EventArgs e)
        {
            RemoveZisGroup();
        }

        private void groupUpToolStripButton_Click(object sender, EventArgs e)
        {
            // The entry is captured first because DisplayZisPerson rebuilds every row;
            // SelectMainGroup then finds the same object again. The event is raised even when
            // MoveGroup changed nothing.
            var selectedGroup = SelectedKundeninfoGruppePerson;
            MoveGroup(selectedGroup, moveUp: true);
            DisplayZisPerson();
            SelectMainGroup(selectedGroup);
            OnSelectionChangedHauptgruppe();
        }

        private void groupDownToolStripButton_Click(object sender, EventArgs e)
        {
            var selectedGroup = SelectedKundeninfoGruppePerson;
            MoveGroup(selectedGroup, moveUp: false);
            DisplayZisPerson();
            SelectMainGroup(selectedGroup);
            OnSelectionChangedHauptgruppe();
        }

        private void SelectMainGroup(KundeninfoGruppePerson personMainGroup)
        {
            if (zisSelectionGrid == null)
            {
                return;
            }

            zisSelectionGrid.Focus();
            foreach (Row row in zisSelectionGrid.Rows)
            {
                var groupPerson = row.UserData as KundeninfoGruppePerson;
                // Matched by reference, so only the very object captured before the rebuild is
                // selected.
                if (groupPerson != null && groupPerson == personMainGroup)
                {
                    zisSelectionGrid.Select(row.Index, 0, true);
                    break;
                }
            }
        }

        private void AddZisGroup()
        {
            // Ids of the entries still shown are passed to the dialog, so deleted ones are left
            // out.
            var kundeninfoGruppeIds = new List<long>();
            foreach (var zisPersonGroup in _zisPersonGroups)
            {
                if (!zisPersonGroup.Geloescht)
                {
                    kundeninfoGruppeIds.Add(zisPersonGroup.KundeninfoGruppeId);
                }
            }

            using (DrariRia.Design.ZisHauptgruppenSelectionForm form = new DrariRia.Design.ZisHauptgruppenSelectionForm(_laufwerk, kundeninfoGruppeIds))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (KundeninfoGruppe zisGroup in form.SelectedKundeninfoGruppen)
                    {
                        KundeninfoGruppePerson kundeninfoGruppePerson = null;
                        // An existing entry for the same group, even one flagged Geloescht, is
                        // taken out and reused, so a group is not added twice; a new entry is
                        // created only if none is found.
                        for (int l = 0, loopTo = _zisPersonGroups.Count - 1; l <= loopTo; l++)
                        {
                            if (_zisPersonGroups[l].KundeninfoGruppeId == zisGroup.Id)
                            {
                                kundeninfoGruppePerson = _zisPersonGroups[l];
                                _zisPersonGroups.RemoveAt(l);
                                break;
                            }
                        }

                        if (kundeninfoGruppePerson is null)
                        {
                            kundeninfoGruppePerson = new KundeninfoGruppePerson { KundeninfoGruppe = zisGroup, PersonId = _personId };
                        }

                        // Reused or new, the entry goes to the end of the list with Geloescht
                        // cleared, and every entry, deleted ones included, is renumbered so that
                        // Sortindex equals its list position. Example: [A, B (deleted), C] with B
                        // chosen again gives [A, C, B] with Sortindex 0, 1, 2.
                        _zisPersonGroups.Add(kundeninfoGruppePerson);
                        kundeninfoGruppePerson.Geloescht = false;
                        for (int k = 0, loopTo1 = _zisPersonGroups.Count - 1; k <= loopTo1; k++)
                            _zisPersonGroups[k].Sortindex = k;
                    }

                    DisplayZisPerson();
                    OnSelectionChangedHauptgruppe();
                }
            }
        }

        private void RemoveZisGroup()
        {
            if (zisSelectionGrid.Row > -1)
            {
                var zisGroupPerson = zisSelectionGrid.Rows[zisSelectionGrid.Row].UserData as KundeninfoGruppePerson;
                if (zisGroupPerson != null)
                {
                    // Soft delete: the entry stays in the list with its Sortindex, so AddZisGroup
                    // can revive it.
                    zisGroupPerson.Geloescht = true;
                    DisplayZisPerson();
                    OnSelectionChangedHauptgruppe();
                }
            }
        }

        /// <summary>
        /// Swaps the entry with its direct neighbour in the full list, deleted entries included,
        /// and sets both Sortindex values to their new positions. Example: [A, B, C], moving C up
        /// gives [A, C, B] with C at 1 and B at 2. If that neighbour is flagged Geloescht, the
        /// visible order stays the same. Returns false for a null entry, an empty list, or an entry
        /// already at the matching end.
        /// </summary>
        private bool MoveGroup(KundeninfoGruppePerson groupPerson, bool moveUp)
        {
            if (groupPerson is null || _zisPersonGroups.Count == 0)
            {
                return false;
            }

            int idx = _zisPersonGroups.IndexOf(groupPerson);
            if (moveUp && idx > 0)
            {
                KundeninfoGruppePerson oGroup = _zisPersonGroups[idx - 1];
                _zisPersonGroups[idx - 1] = groupPerson;
                _zisPersonGroups[idx] = oGroup;
                oGroup.Sortindex = idx;
                groupPerson.Sortindex = idx - 1;
                return true;
            }

            if (!moveUp && idx < _zisPersonGroups.Count - 1)
            {
                KundeninfoGruppePerson oGroup = _zisPersonGroups[idx + 1];
                _zisPersonGroups[idx + 1] = groupPerson;
                _zisPersonGroups[idx] = oGroup;
                oGroup.Sortindex = idx;
                groupPerson.Sortindex = idx + 1;
                return true;
            }

            return false;
        }

        private void zisSelectionGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var kundenInfoGruppePerson = this.SelectedKundeninfoGruppePerson;
            // Only a selected row whose entry has a group set raises the event.
            if (kundenInfoGruppePerson?.KundeninfoGruppe != null)
                OnSelectionChangedHauptgruppe();
        }

        /// <summary>
        /// Raised after add, remove, move and double-click; an override that skips this base call
        /// keeps the event from reaching handlers.
        /// </summary>
        protected virtual void OnSelectionChangedHauptgruppe()
        {
            SelectionChangedHauptgruppe?.Invoke(this, EventArgs.Empty);
        }
    }
}
