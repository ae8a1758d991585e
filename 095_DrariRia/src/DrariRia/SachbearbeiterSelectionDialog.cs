/*
 * Modal dialog for picking one or several Sachbearbeiter from a grid, with a text search, an
 * option to show ausgeschiedene entries and keyboard moves between the search box and the grid.
 * The public constructor that is called decides the mode: a single preselect hides the checkbox
 * column, while a collection creates the selection list that backs checkbox column 0 through the
 * unbound-value events. Both chain to a private constructor that copies the input into a
 * BindingListView and hands it to a SachbearbeiterFilter, which the search panel and checkbox
 * later update. The list is bound to the grid only in OnShown, where the preselected row is then
 * positioned. GetSelectedSachbearbeiter returns the checked entries, or else the current row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Common.Controls;
using DrariRia.ComponentModel;

using Math=System.Math;

namespace DrariRia
{
    internal partial class SachbearbeiterSelectionDialog : PositionedForm
    {

        /// <summary>
        /// Copy of the caller's Sachbearbeiter; it is bound to sbBindingSource only once the form
        /// is shown.
        /// </summary>
        readonly Vallalia.ComponentModel.BindingListView<Sachbearbeiter> list;
        readonly SachbearbeiterFilter filter;
        readonly Sachbearbeiter preselect;
        /// <summary>
        /// Null in single-selection mode; that null is what sbGrid_MouseDoubleClick and
        /// sbGrid_GetUnboundValue check to tell the two modes apart.
        /// </summary>
        readonly List<Sachbearbeiter> selection;


        public SachbearbeiterSelectionDialog(IEnumerable<Sachbearbeiter> sachbearbeiter, string title, Sachbearbeiter preselect)
            : this(sachbearbeiter, title)
        {
            // Read only in OnShown to position the current row; selection stays null in this mode.
            this.preselect = preselect;

            // Kontrollkästchen ausblenden
            grid.Cols[0].Visible = false;
        }


        public SachbearbeiterSelectionDialog(IEnumerable<Sachbearbeiter> sachbearbeiter, string title, IEnumerable<Sachbearbeiter> preselect)
            : this(sachbearbeiter, title)
        {
            if (preselect != null)
            {
                // The preselection is copied, so checking or unchecking rows changes only this
                // list and not the caller's collection.
                this.selection = new List<Sachbearbeiter>(preselect);
            }
            else
            {
                this.selection = new List<Sachbearbeiter>();
            }

            // Cell 0,0 is the header cell of the checkbox column.
            grid.SetCellImage(0, 0, Vallalia.Properties.Resources.SelectXP);

            // Kontextmenü aktivieren
            grid.ContextMenuStrip = selectionContextMenuStrip;
        }


        private SachbearbeiterSelectionDialog(IEnumerable<Sachbearbeiter> sachbearbeiter,  string title)
            : this()
        {
            if (!String.IsNullOrEmpty(title))
            {
                this.Text = title;
            }

            // The List constructor throws ArgumentNullException if sachbearbeiter is null.
            list = new Vallalia.ComponentModel.BindingListView<Sachbearbeiter>(new List<Sachbearbeiter>(sachbearbeiter), true);
            if (list.Exists(delegate(Sachbearbeiter x) { return x.IsAusgeschieden; }))
            {
                ausgeschiedeneCheckBox.Visible = true;
            }

            filter = new SachbearbeiterFilter(list);
            filter.Apply();

            // The sort is set before OnShown binds the list.
            sbBindingSource.Sort =  "SBNummer";
        }


        private SachbearbeiterSelectionDialog()
        {
            InitializeComponent();

            this.Icon = Vallalia.Properties.Resources.Users;
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            boundGridColumnToolTip.AddGrid(grid);
        }


        protected override void OnShown(EventArgs e)
        {
            // Focus goes to the search box first, so typing starts a search right away.
            searchPanel.Focus();

            base.OnShown (e);

            // IndexOf searches the bound list, so the preselect lookup below must follow this
            // assignment.
            this.sbBindingSource.DataSource = this.list;

            // Positionieren
            if (this.preselect != null)
            {
                this.sbBindingSource.Position = this.sbBindingSource.IndexOf(this.preselect);
            }
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so the form sees Up and Down before the search
            // box does; they move the grid row and hand focus to the grid.
            if (this.searchPanel.Focused)
            {
                switch (e.KeyData)
                {
                    case Keys.Up:
                    case Keys.Down:
                        this.MoveGridSelection(e.KeyData == Keys.Up);
                        this.grid.Focus();
                        break;
                    default:
                        base.OnKeyDown(e);
                        break;
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }


        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                // F3 moves focus to the search box, or selects its text if it already has focus,
                // so new typing replaces the old search; returning true marks the key as handled.
                case Keys.F3:
                    if (this.searchPanel.Focused == false)
                    {
                        this.searchPanel.Focus();
                    }
                    else
                    {
                        this.searchPanel.SelectAll();
                    }
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }


        internal Sachbearbeiter CurrentSachbearbeiter
        {
            get
            {
                // Position -1 means there is no current row, for example when the list is empty or
                // fully filtered out.
                return this.sbBindingSource.Position > -1 ? this.sbBindingSource.Current as Sachbearbeiter : null;
            }
        }


        internal IEnumerable<Sachbearbeiter> GetSelectedSachbearbeiter()
        {
            // Checked rows take priority; with none checked, or in single mode, the highlighted
            // row is returned. Being an iterator, this reads the selection only when enumerated.
            if (this.selection != null && this.selection.Count > 0)
            {
                foreach (Sachbearbeiter m in this.selection)
                {
                    yield return m;
                }
            }
            else
            {
                Sachbearbeiter m = this.CurrentSachbearbeiter;
                if (m != null)
                {
                    yield return m;
                }
            }
        }


        #region Privat

        // Augewählte Zeile verschieben
        private void MoveGridSelection(bool up)
        {
            if (up)
            {
                // Rows below Rows.Fixed are headers. At the top, selection stays on the first data
                // row, and Min keeps it in range when there are no data rows: Fixed=1 and Count=1
                // gives Min(0,1)=0.
                if (this.grid.Row > this.grid.Rows.Fixed)
                {
                    this.grid.Row = this.grid.Row - 1;
                }
                else
                {
                    this.grid.Select(Math.Min(this.grid.Rows.Count - 1, this.grid.Rows.Fixed), 0, true);
                }
            }
            else
            {
                if (this.grid.Row < this.grid.Rows.Count-1)
                {
                    // With no row selected the Max lifts the target to the first data row:
                    // Fixed=1, Count=5, Row=-1 gives Max(1,0)=1 and Min(4,1)=1.
                    this.grid.Select(Math.Min(this.grid.Rows.Count - 1, Math.Max(this.grid.Rows.Fixed, this.grid.Row + 1)), 0, true);
                }
            }
        }

        #endregion Privat

        #region Event-Handler

        /// <summary>
        /// MouseRow == Row ensures the double click hit the current row and not a header or empty
        /// space.
        /// </summary>
        private void sbGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double Click with mouse button left only
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Doppelklick in Datenzeile
                if (this.grid.MouseRow == this.grid.Row)
                {
                    // Einzelauswahl erwartet
                    if (this.selection == null)
                    {
                        // Click auf Schaltfläche "OK" simulieren
                        okButton.PerformClick();
                    }
                    else
                    {
                        // Kontrollkästchen der Zeile bearbeiten
                        grid.StartEditing(grid.Row, 0);
                    }
                }
            }
        }


        private void searchPanel_DoSearch(object sender, EventArgs e)
        {
            this.filter.SearchText = this.searchPanel.Text;
        }


        private void searchPanel_Enter(object sender, EventArgs e)
        {
            // Without an AcceptButton, Enter in the search box does not close the dialog;
            // searchPanel_Leave restores okButton.
            this.AcceptButton = null;
        }


        private void searchPanel_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = okButton;
        }


        /// <summary>
        /// Column 0 is unbound; its checkbox value comes from membership in selection. In single
        /// mode no value is supplied.
        /// </summary>
        private void sbGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (this.selection == null)
            {
                return;
            }

            if (e.Col == 0)
            {
                Sachbearbeiter sb = this.grid.Rows[e.Row].DataSource as Sachbearbeiter;
                if (sb != null)
                {
                    e.Value = this.selection.Contains(sb);
                }
            }
        }


        /// <summary>
        /// A true value adds the row's Sachbearbeiter unless it is already listed; any other value
        /// removes it, which does nothing if it is absent.
        /// </summary>
        private void sbGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Col == 0)
            {
                Sachbearbeiter sb = this.grid.Rows[e.Row].DataSource as Sachbearbeiter;
                if (sb != null)
                {
                    // Auf Selektion prüfen
                    if (object.Equals(e.Value, true))
                    {
                        if (this.selection.Contains(sb) == false)
                        {
                            this.selection.Add(sb);
                        }
                    }
                    else
                    {
                        this.selection.Remove(sb);
                    }
                }
            }
        }


        private void sbGrid_AfterDataRefresh(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // The width is set again after every data refresh, but only while the column is
            // visible, as in multi-selection mode.
            C1.Win.C1FlexGrid.Column col = this.grid.Cols[0];
            if (col.Visible == true)
            {
                // Spaltenbreite nach dem Binden einstellen
                col.Width = 20;
            }
        }


        private void ausgeschiedeneCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The filter re-applies itself with the new setting, as it does for SearchText in
            // searchPanel_DoSearch.
            this.filter.IncludeAusgeschiedene = this.ausgeschiedeneCheckBox.Checked;
        }

        #endregion Event-Handler
    }
}
