/*
 * Shows a list of selectable reports as a tree in a grid and reports selection changes to its
 * host. Display rebuilds the rows with category headers, report-title nodes and one leaf row per
 * item, and each leaf row keeps its item in UserData. SelectedReport reads that item back from the
 * current row. Selection events from the grid are muted while Display runs with Redraw off, and
 * Display raises one event itself once it is done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using VALLALIA.Rechnungswesen.Lib.Berichtsvorgabe;
using Vallalia.Common.Lib;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.Lib.Const;

namespace Vallalia.Rechnungswesen
{
    public partial class ReportListControl : UserControl
    {
        private readonly CellStyle styleUnderlyingType;
        private readonly CellStyle styleReportTitle;

        public ReportListControl()
        {
            this.InitializeComponent();

            // Category header rows use a bold copy of the grid's Normal style.
            this.styleUnderlyingType = this.grid.Styles.Add("StyleUnderlyingType", this.grid.Styles.Normal);
            this.styleUnderlyingType.Font = new Font(this.grid.Styles.Normal.Font, FontStyle.Bold);

            // Report-title rows get their own named copy of Normal, which is not changed here.
            this.styleReportTitle = this.grid.Styles.Add("StyleReportTitle", this.grid.Styles.Normal);
        }

        public ReportViewSelectableBase SelectedReport
        {
            get
            {
                // A negative Row means no row is selected.
                if (this.grid.Row < 0)
                {
                    return null;
                }
                else
                {
                    // Category and title rows carry no UserData, so selecting one of them yields
                    // null.
                    return this.grid.Rows[this.grid.Row].UserData as ReportViewSelectableBase;
                }
            }
        }

        /// <summary>
        /// Grouping compares each item only with its direct neighbours, so the list must already be
        /// ordered by category and report id. For example, A(X,1), B(X,1), C(X,2) gives: X at level
        /// 0, A's title at level 1, A and B at level 2, and C at level 1.
        /// </summary>
        public void Display(List<ReportViewSelectableBase> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            this.grid.Redraw = false;
            // Removes every data row and keeps the fixed header row.
            this.grid.Rows.Count = this.grid.Rows.Fixed;

            List<Row> savedList = new List<Row>();

            for (int i = 0; i < list.Count; i++)
            {
                ReportViewSelectableBase item = list[i];
                ReportViewSelectableBase predecessorItem = i > 0 ? list[i - 1] : null;
                ReportViewSelectableBase successorItem = i < list.Count - 1 ? list[i + 1] : null;
                int levelToUse = 0;

                if (!string.IsNullOrEmpty(item.Kategorie))
                {
                    // A header is added at the first item and whenever the category changes; the
                    // comparison ignores case.
                    if (predecessorItem == null || string.Equals(item.Kategorie, predecessorItem.Kategorie, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        Row row0 = this.grid.Rows.Add();
                        row0.IsNode = true;
                        row0.Node.Level = levelToUse;
                        row0.Style = this.styleUnderlyingType;
                        row0[0] = item.Kategorie;
                    }
                }

                // Items without a category start at level 0.
                if (!string.IsNullOrEmpty(item.Kategorie))
                {
                    levelToUse++;
                }

                if (predecessorItem == null || predecessorItem.ReportId != item.ReportId)
                {
                    // A title node is added only when the next item shares the report id, so a
                    // report that appears once gets no title.
                    if (successorItem != null && successorItem.ReportId == item.ReportId)
                    {
                        Row row1 = this.grid.Rows.Add();
                        row1.IsNode = true;
                        row1.Node.Level = levelToUse;
                        row1.Style = this.styleReportTitle;
                        row1[0] = item.Bezeichnung;
                        levelToUse++;

                        savedList.Add(row1);
                    }
                }
                else if (predecessorItem != null && predecessorItem.ReportId == item.ReportId)
                {
                    // Later items of the same report go one level below its title.
                    levelToUse++;
                }

                Row row = this.grid.Rows.Add();
                row.IsNode = true;
                row.Node.Level = levelToUse;
                row.UserData = item;
                // Bezeichnung2 takes precedence when it is set.
                row[0] = (!string.IsNullOrEmpty(item.Bezeichnung2)) ? item.Bezeichnung2 : item.Bezeichnung;
            }

            savedList.Reverse();
            foreach (Row item in savedList)
            {
                // Collapses the title nodes, so each group shows only its title until it is
                // expanded.
                item.Node.Expanded = false;
            }

            // Nach der Rowsänderung wurde die gesetzten Zeilen und Spalten verworfen.
            // Das Select sorgt dafür dass wieder die gespeicherten Werte gesetzt sind.
            this.grid.Select(-1, this.grid.Col);

            this.grid.Redraw = true;

            // The grid's own events were muted while Redraw was off, so the change is signalled
            // once here.
            this.OnSelectionChanged(EventArgs.Empty);
        }

        [Description("Das Ereignis wird ausgelöst wenn eine neue Auswertung selektiert wurde (oder abgewählt wurde)")]
        public event EventHandler SelectionChanged;

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void grid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Display sets Redraw to false while it adds rows.
            if (this.grid.Redraw == false)
            {
                // Während dem Redraw wird immer wieder SelectionChanged ausgelsöst was ein Flackern
                // beim Laden verursacht.
                // Deshalb wird hier der Redraw Status berücksichtigt
                return;
            }

            this.OnSelectionChanged(EventArgs.Empty);
        }
    }
}
