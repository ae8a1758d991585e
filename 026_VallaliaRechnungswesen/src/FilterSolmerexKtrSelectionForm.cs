/*
 * Shows a dialog where cost units, listed under their groups in a two-level checkbox tree, are
 * picked either by ticking rows or by typing a range text, and keeps the two in step. Ticking a
 * row pushes its state down to its children and up to its group, then rebuilds the range text from
 * the ticked numbers. Editing the text re-ticks the rows the text names. The shared updateState
 * field lets only one of these two directions run at a time, so the cell and text events that each
 * rebuild raises do not start the other one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;

using CellStyle = C1.Win.C1FlexGrid.CellStyle;
using Column = C1.Win.C1FlexGrid.Column;
using Node = C1.Win.C1FlexGrid.Node;
using Row = C1.Win.C1FlexGrid.Row;

namespace Vallalia.Rechnungswesen
{
    internal partial class FilterSolmerexKtrSelectionForm : Vallalia.Common.PositionedForm
    {
        /// <summary>
        /// Looked up by name from the grid's column layout in the constructor; the Selected cell
        /// holds a bool, or null for a partly ticked group.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.Column colSelected;
        private readonly C1.Win.C1FlexGrid.Column colNummer;
        private readonly C1.Win.C1FlexGrid.Column colBezeichnung;

        /// <summary>
        /// Each entry pairs a group, which is null for cost units without a group, with its cost
        /// units; SetChecked resolves the range text against all of these cost units.
        /// </summary>
        private List<(Kostenstellengruppe Kostenstellengruppe, List<Kostenstelle> Kostenstellen)> solmerexKtrs;

        /// <summary>
        /// Only the direction whose Start method found this at None gets to run, and the handlers
        /// ignore every grid or text change it makes until it is reset to None.
        /// </summary>
        private UpdateStates updateState;

        private enum UpdateStates
        {
            None,
            /// <summary>
            /// Set while the grid is filled or a user edit is being propagated, so that the cell
            /// and text events raised meanwhile trigger no rebuild.
            /// </summary>
            DoNothing,
            Bereich,
            Checked
        }

        /// <summary>
        /// Rows are added in list order: each group as a bold level-0 node, followed by its cost
        /// units as level-1 nodes. UserData keeps the source object so later passes can tell groups
        /// from cost units by type.
        /// </summary>
        public FilterSolmerexKtrSelectionForm(string title, List<(Kostenstellengruppe Kostenstellengruppe, List<Kostenstelle> Kostenstellen)> solmerexKtrs, string bereich) : base()
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            CancelButton = abbrBn;
            Text = title;

            this.solmerexKtrs = solmerexKtrs;
            colSelected = grid.Cols["Selected"];
            colNummer = grid.Cols["Nummer"];
            colBezeichnung = grid.Cols["Bezeichnung"];

            CellStyle boldItemStyle = grid.Styles.Add("StyleBoldGruppe", grid.Styles.Normal);
            boldItemStyle.Font = new Font(boldItemStyle.Font, boldItemStyle.Font.Style | FontStyle.Bold);

            // Keeps the TextChanged and CellChanged events raised while filling from rewriting the
            // text or the ticks.
            updateState = UpdateStates.DoNothing;

            bereichTxt.Text = bereich;

            foreach (var (gruppe,items) in solmerexKtrs)
            {
                var itemRow = grid.Rows.Add();
                itemRow.IsNode = true;
                itemRow.Node.Level = 0;
                itemRow.UserData = gruppe;
                itemRow.Style = boldItemStyle;

                itemRow[colSelected.Index] = false;
                itemRow[colNummer.Index] = gruppe?.Nummer.ToString() ?? string.Empty;
                // A null group becomes the "Ohne Zuordnung" row with an empty number.
                itemRow[colBezeichnung.Index] = gruppe?.Bezeichnung ?? "Ohne Zuordnung";

                foreach (var solmerex in items)
                {
                    var subitemRow = grid.Rows.Add();
                    subitemRow.IsNode = true;
                    subitemRow.Node.Level = 1;
                    subitemRow.UserData = solmerex;

                    subitemRow[colSelected.Index] = false;
                    subitemRow[colNummer.Index] = solmerex.Nummer.ToString();
                    subitemRow[colBezeichnung.Index] = solmerex.Bezeichnung;

                    // Recomputes the group's tick after each child; as all children start
                    // unticked, the group ends up unticked.
                    SetParentsCheckState(subitemRow);
                }
            }

            updateState = UpdateStates.None;

            // Only now, with the state back at None, is the preset range text applied to the
            // ticks.
            StartSetChecked();
        }

        /// <summary>
        /// Returns the range text as it stands, whether it was typed or built from the ticks.
        /// </summary>
        public string Selected
        {
            get { return bereichTxt.Text; }
        }


        /// <summary>
        /// Collects the numbers of ticked cost-unit rows, sorts them and compresses them. For
        /// example, ticked 10, 11, 12, 15 and 16 give the entries "10-12", "15" and "16", because
        /// only runs of three or more consecutive numbers become a range.
        /// </summary>
        private void SetBereich()
        {
            if (updateState != UpdateStates.Bereich)
                return;

            List<long> items = new();

            foreach (Row row in grid.Rows)
            {
                Kostenstelle item = row.UserData as Kostenstelle;
                if (item == null)
                    continue;
                if ((row[colSelected.Index] is bool selected) && selected)
                {
                    items.Add(item.Nummer);
                }
            }

            items = items.OrderBy(x => x).ToList();

            var txt = string.Empty;

            for (int i = 0; i < items.Count; i++)
            {
                // Reaching the last number here means no earlier run consumed it, so it is written
                // on its own.
                if (i >= items.Count - 1)
                {
                    txt = $"{Strings.AppendText(txt, ";")}{items[i]}";
                    continue;
                }

                // j stops at the first index that breaks the run, so items[i] to items[j - 1] are
                // consecutive.
                int j = i + 1;
                for (; j < items.Count; j++)
                {
                    if (items[j - 1] + 1 != items[j])
                        break;
                }

                // Requires at least three numbers in the run; a pair such as 15, 16 is written as
                // two single entries.
                if (i + 2 < j)
                {
                    txt = $"{Strings.AppendText(txt, ";")}{items[i]}-{items[j - 1]}";
                    // Jumps to the run's last element; the loop's i++ then moves past it.
                    i = j - 1;
                }
                else
                {
                    txt = $"{Strings.AppendText(txt, ";")}{items[i]}";
                }
            }
            // This raises TextChanged, which StartSetChecked ignores because the state is Bereich.
            bereichTxt.Text = txt;
        }

        /// <summary>
        /// Ticks exactly those cost units whose Id is among the keys that
        /// ReportUtils.GetItemsFromBereich returns for the text; an empty text unticks every cost
        /// unit.
        /// </summary>
        private void SetChecked()
        {
            if (updateState != UpdateStates.Checked)
                return;

            HashSet<long> items = new();

            if (!string.IsNullOrEmpty(bereichTxt.Text))
            {
                items = ReportUtils.GetItemsFromBereich(solmerexKtrs.SelectMany(x => x.Item2), bereichTxt.Text).Keys.ToHashSet();
            }

            // Painting is switched off for the bulk update and, in finally, switched back on only
            // if it had been on, so a caller that already disabled redraw keeps it off.
            var redraw = grid.Redraw;
            if (grid.Redraw)
            {
                grid.Redraw = false;
            }
            try
            {
                foreach (Row row in grid.Rows)
                {
                    Kostenstelle item = row.UserData as Kostenstelle;

                    if (item == null)
                        continue;

                    // Rows already in the wanted state are skipped, which avoids needless cell
                    // events and parent recomputes.
                    if (row[colSelected.Index] is bool selected && selected == items.Contains(item.Id))
                        continue;

                    row[colSelected.Index] = items.Contains(item.Id);
                    // Group rows are never set here directly; their tick follows from their
                    // children.
                    SetParentsCheckState(row);
                }
            }
            finally
            {
                if (redraw != grid.Redraw)
                {
                    grid.Redraw = redraw;
                }
            }
        }



        private void AbbrBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void UeberBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Copies r's tick to every following row that is deeper than r, stopping at the next row
        /// on r's level or above; a grayed (null) value is passed down as false.
        /// </summary>
        private void SetChildsCheckState(Row r)
        {
            bool check = r[colSelected.Index] is bool value && value;

            for (int i = r.Index + 1; i < grid.Rows.Count; i++)
            {
                Row item = grid.Rows[i];
                if (!item.IsNode || item.Node.Level <= r.Node.Level)
                    break;

                item[colSelected.Index] = check;
            }
        }

        /// <summary>
        /// Recomputes the tick of r's parent from r and its siblings, then recurses upward; level-0
        /// rows and non-node rows have no parent, so the recursion stops there.
        /// </summary>
        private void SetParentsCheckState(Row r)
        {
            if (!r.IsNode || r.Node.Level < 1)
                return;

            int si = r.Index;

            // Walks up across siblings and their deeper rows; si ends at the first sibling, so the
            // row just above it is the parent.
            for (int i = si - 1; i >= 0; i--)
            {
                Row item = grid.Rows[i];
                if (!item.IsNode || item.Node.Level < r.Node.Level)
                {
                    break;
                }
                else if (item.Node.Level == r.Node.Level)
                {
                    si = i;
                }
            }

            if (si < 0)
                return;

            Row parent = grid.Rows[si - 1];
            if (!parent.IsNode || parent.Node.Level >= r.Node.Level)
                return;

            int ei = r.Index;

            // Walks down in the same way to find the last sibling, ei.
            for (int i = ei + 1; i < grid.Rows.Count; i++)
            {
                Row item = grid.Rows[i];
                if (!item.IsNode || item.Node.Level < r.Node.Level)
                {
                    break;
                }
                else if (item.Node.Level == r.Node.Level)
                {
                    ei = i;
                }
            }

            bool hasTrue = false;
            bool hasFalse = false;

            // Only rows at r's level between si and ei are tallied, and a sibling whose cell is
            // not a bool does not count. For example, siblings true, true make the parent checked;
            // true, false make it null and grayed.
            for (int i = si; i <= ei; i++)
            {
                Row item = grid.Rows[i];

                if (!item.IsNode)
                    continue;

                if (!(r[colSelected.Index] is bool sel))
                    continue;

                if (item.Node.Level != r.Node.Level)
                    continue;

                if (item[colSelected.Index] is bool value)
                {
                    hasTrue |= value;
                    hasFalse = hasFalse || !value;
                }
            }

            if (hasTrue && !hasFalse)
            {
                // Both the cell value and the grid's check state are set; the value is what later
                // tallies and SetChildsCheckState read.
                parent[colSelected.Index] = true;
                grid.SetCellCheck(parent.Index, colSelected.Index, C1.Win.C1FlexGrid.CheckEnum.Checked);
            }
            else if (hasFalse && !hasTrue)
            {
                parent[colSelected.Index] = false;
                grid.SetCellCheck(parent.Index, colSelected.Index, C1.Win.C1FlexGrid.CheckEnum.Unchecked);
            }
            else
            {
                parent[colSelected.Index] = null;
                grid.SetCellCheck(parent.Index, colSelected.Index, C1.Win.C1FlexGrid.CheckEnum.TSGrayed);
            }

            SetParentsCheckState(parent);
        }


        /// <summary>
        /// Searches forward from the row after the current one, matching an exact number or a
        /// case-insensitive substring of the name. The first hit is expanded into view and
        /// selected; without a hit, the selection stays as it is.
        /// </summary>
        private void SearchPanel_DoSearch(object sender, EventArgs e)
        {
            var searchText = searchPanel.Text.Trim();
            if (string.IsNullOrEmpty(searchText))
                return;

            int i = grid.Row + 1;
            for (int j = 0; j < 2; j++)
            {
                for (; i < grid.Rows.Count; i++)
                {
                    if ((grid.Rows[i].UserData is Kostenstellengruppe gruppe && ((gruppe.Nummer.ToString() == searchText) ||
                                                                                     (gruppe.Bezeichnung.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1))) ||
                        (grid.Rows[i].UserData is Kostenstelle item && ((item.Nummer.ToString() == searchText) ||
                                                                             (item.Bezeichnung.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1))))
                    {
                        grid.Rows[i].Node.EnsureVisible();
                        grid.Rows[i].Node.Select();
                        return;
                    }
                }
                // The second pass restarts at the top, which covers the rows above the current
                // one.
                i = 0;
            }

        }

        /// <summary>
        /// Handles a user toggle of a Selected cell: propagates it through the tree and rebuilds
        /// the range text once.
        /// </summary>
        private void Grid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            Row row = grid.Rows[e.Row];

            if (e.Col == colSelected.Index && row.IsNode)
            {
                var isBool = row[colSelected.Index] is bool;

                // A grayed group holds null, so its new state is read from the grid's check state
                // and written back as a bool; its children then get a definite value.
                if (!isBool)
                {
                    switch (grid.GetCellCheck(row.Index, colSelected.Index))
                    {
                        case C1.Win.C1FlexGrid.CheckEnum.Checked:
                        case C1.Win.C1FlexGrid.CheckEnum.TSChecked:
                            row[colSelected.Index] = true;
                            grid.SetCellCheck(row.Index, colSelected.Index, C1.Win.C1FlexGrid.CheckEnum.Checked);
                            break;

                        case C1.Win.C1FlexGrid.CheckEnum.Unchecked:
                        case C1.Win.C1FlexGrid.CheckEnum.TSUnchecked:
                            row[colSelected.Index] = false;
                            grid.SetCellCheck(row.Index, colSelected.Index, C1.Win.C1FlexGrid.CheckEnum.Unchecked);
                            break;
                    }
                }

                // Switching to DoNothing only when idle silences the CellChanged events raised
                // during propagation; StartSetBereich then runs once after the state is back at
                // None.
                var doAfterEdit = false;
                if (updateState == UpdateStates.None)
                {
                    doAfterEdit = true;
                    updateState = UpdateStates.DoNothing;
                }

                SetChildsCheckState(row);
                SetParentsCheckState(row);

                if (doAfterEdit)
                {
                    updateState = UpdateStates.None;
                }

                StartSetBereich();
            }

        }

        /// <summary>
        /// Rebuilds the text for Selected changes made outside the guarded paths; while any update
        /// is in progress, StartSetBereich does nothing.
        /// </summary>
        private void Grid_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            if (e.Col == colSelected.Index)
            {
                StartSetBereich();
            }
        }




        private void BereichTxt_TextChanged(object sender, EventArgs e)
        {
            StartSetChecked();
        }


        /// <summary>
        /// Runs SetChecked only when no other update is in progress, then resets the state to None.
        /// </summary>
        private void StartSetChecked()
        {
            if (updateState == UpdateStates.None)
            {
                updateState = UpdateStates.Checked;
                SetChecked();
                updateState = UpdateStates.None;
            }
        }

        /// <summary>
        /// Runs SetBereich only when no other update is in progress, then resets the state to None.
        /// </summary>
        private void StartSetBereich()
        {
            if (updateState == UpdateStates.None)
            {
                updateState = UpdateStates.Bereich;
                SetBereich();
                updateState = UpdateStates.None;
            }
        }


    }
}
