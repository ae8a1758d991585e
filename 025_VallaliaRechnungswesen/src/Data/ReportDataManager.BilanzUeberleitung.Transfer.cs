/*
 * Builds parts of a balance-sheet reconciliation report as rows in ReportTable objects.
 * AddUeberleitungRows adds a block that takes the year's profit position and adds the summed
 * correction amounts to reach the tax-balance result. GetTransferRows picks the bottom rows of a
 * full table to move to a new page, and CreateTableWithTransfer then moves them and writes
 * matching carry-over ("Übertrag") rows on both pages. The per-row totals in uebertrag are
 * re-keyed to the moved rows during that step. The other methods derive column values from one,
 * two or four periods, lay out numbered and indented labels, and list visible positions, with
 * results cached in positionEbeneWidths and visiblePosDict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SpreadsheetGear;
using C1.C1Preview;

using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Korrespondenz;
using Vallalia.BusinessObjects.Rechnungswesen.Bilanz;
using Vallalia.BusinessObjects.Rechnungswesen.Fibu;
using Vallalia.BusinessObjects.Rechnungswesen.Kasten;
using Vallalia.BusinessObjects.Rechnungswesen.Liquid;
using Vallalia.BusinessObjects.Rechnungswesen.Steuernummern;
using Vallalia.BusinessObjects.Rechnungswesen.Umsatzsteuer;
using Vallalia.BusinessObjects.Rechnungswesen.Rostra;
using Vallalia.BusinessObjects.Rechnungswesen.Vermoegen;
using Vallalia.BusinessObjects.USER;
using Vallalia.Rechnungswesen.Design;

using Vallalia.Configs;
using Vallalia.ComponentModel;
using Vallalia.Korrespondenz;
using Vallalia.Karte;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Anlag;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        #region FibuBwa

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class FibuBwa : ExtendedDataManager
        {
            /// <summary>
            /// Report definition and settings for the Fibu variant, stored by the constructor; only
            /// the constructor is defined here.
            /// </summary>
            private Vallalia.Rechnungswesen.Design.ReportFibu reportFibu;
            private ReportSettingsFibu settingsFibu;

            /// <summary>
            /// In this class each report column maps to a single calculation period.
            /// </summary>
            private readonly Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> zeitraeume;
            /// <summary>
            /// Per position, a pair of flags: whether the position itself is visible and whether it
            /// has any visible item.
            /// </summary>
            private readonly Dictionary<GliederungCalculator.Positionwert, (bool visible, bool hasVisibleItem)> positionenVisibility;

            /// <summary>
            /// Stores the report and settings and creates both dictionaries empty, so they are
            /// never null after construction.
            /// </summary>
            internal FibuBwa(ReportDataManager dataManager, ReportTableList tableList, Vallalia.Rechnungswesen.Design.ReportFibu reportFibu, ReportSettingsFibu settingsFibu)
                : base(dataManager, tableList)
            {
                this.reportFibu = reportFibu;
                this.settingsFibu = settingsFibu;

                this.zeitraeume = new Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum>();
                this.positionenVisibility = new Dictionary<GliederungCalculator.Positionwert, (bool, bool)>();
            }
        }

        #endregion

        #region BilanzUeberleitung

        public sealed partial class BilanzUeberleitung : ExtendedDataManager
        {
            /// <summary>
            /// Returns every row it creates through rt.AddRowEmpty. The list is empty when no
            /// column has a value, when no matching result position is visible, or when rt has no
            /// Bezeichnung2 column.
            /// </summary>
            private List<ReportTableRow> AddUeberleitungRows(ReportTable rt, List<GliederungCalculator.WertBase> diffItems,
                bool leerzeilenAnfang, bool inTEuro)
            {
                // Holds one summed amount per table column, built from all diffItems that give a
                // value for that column.
                Dictionary<ReportTableColumn, decimal> values = new Dictionary<ReportTableColumn, decimal>();
                foreach (ReportTableColumn col in rt.Columns)
                {
                    // Only columns with an entry in zeitraeume are summed. GetValue returns null
                    // for items it cannot display, and those items are left out of the sum.
                    if (col.ReportColumn.Type == ReportColumnType.Gewinnkorrektur && zeitraeume.TryGetValue(col.ReportColumn, out List<GliederungCalculator.CalcZeitraum> czList))
                    {
                        foreach (GliederungCalculator.WertBase wb in diffItems)
                        {
                            decimal? val = GetValue(wb, col.ReportColumn, czList, inTEuro);
                            if (val != null)
                            {
                                if (values.ContainsKey(col))
                                {
                                    values[col] += val.Value;
                                }
                                else
                                {
                                    values.Add(col, val.Value);
                                }
                            }
                        }
                    }
                }
                // AbweichungHbSb columns are read only when no Gewinnkorrektur column produced a
                // value, so the two kinds are never mixed.
                if (values.Count == 0)
                {
                    // Aber auch alternativ
                    foreach (ReportTableColumn col in rt.Columns)
                    {
                        if (col.ReportColumn.Type == ReportColumnType.AbweichungHbSb && zeitraeume.TryGetValue(col.ReportColumn, out List<GliederungCalculator.CalcZeitraum> czList))
                        {
                            foreach (GliederungCalculator.WertBase wb in diffItems)
                            {
                                decimal? val = GetValue(wb, col.ReportColumn, czList, inTEuro);
                                if (val != null)
                                {
                                    if (values.ContainsKey(col))
                                    {
                                        values[col] += val.Value;
                                    }
                                    else
                                    {
                                        values.Add(col, val.Value);
                                    }
                                }
                            }
                        }
                    }
                }

                List<ReportTableRow> resultRows = new List<ReportTableRow>();
                // Nothing is added to rt on this path, so the caller gets an empty list and the
                // table stays unchanged.
                if (values.Count == 0)
                {
                    return resultRows;
                }
                GliederungCalculator.Positionwert posSteuerbilanzErgebnisGJ = null;
                GliederungCalculator.Positionwert posGewinnGJNachGewST = null;
                GliederungCalculator.Positionwert posGewinnGJVorGewST = null;
                // Within each position type, the last visible match in flat order overwrites
                // earlier ones.
                foreach (GliederungCalculator.Positionwert pw in gliederungswerte.GetFlatPositions())
                {
                    if (pw.IsVisibleBy(wertArten))
                    {
                        if (pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Steuerbilanzergebnis)
                        {
                            posSteuerbilanzErgebnisGJ = pw;
                        }
                        else if (pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GewinnNachGewSt)
                        {
                            posGewinnGJNachGewST = pw;
                        }
                        else if (pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GewinnVorGewSt)
                        {
                            posGewinnGJVorGewST = pw;
                        }
                    }
                }
                // Chooses the Steuerbilanzergebnis position first, then GewinnNachGewSt, then
                // GewinnVorGewSt.
                GliederungCalculator.Positionwert pos = posSteuerbilanzErgebnisGJ ?? ((posGewinnGJNachGewST != null) ? posGewinnGJNachGewST : posGewinnGJVorGewST);
                if (pos != null)
                {
                    ReportTableColumn bezCol = null;
                    foreach (ReportTableColumn col in rt.Columns)
                    {
                        if (col.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                        {
                            bezCol = col;
                            break;
                        }
                    }
                    // All label text goes into the Bezeichnung2 column. Without that column the
                    // block cannot be labelled, so no rows are added.
                    if (bezCol != null)
                    {
                        // The two optional blank rows put space between the block and the rows
                        // above it. The block itself has seven rows: title, blank, profit, blank,
                        // correction, blank, total.
                        if (leerzeilenAnfang)
                        {
                            resultRows.Add(rt.AddRowEmpty());
                            resultRows.Add(rt.AddRowEmpty());
                        }
                        ReportTableRow row1 = rt.AddRowEmpty();
                        resultRows.Add(row1);
                        ReportTableCell cell1 = rt.GetCell(row1, bezCol);
                        cell1.Value = "Ermittlung Steuerbilanzergebnis Geschäftsjahr nach § 60 Abs. 2 Satz 1 EStDV";
                        cell1.FontName = pos.Position.CurrentDaten.FontNameDisplay;
                        cell1.FontSize = pos.Position.CurrentDaten.FontSizeDisplay;
                        cell1.FontStyle = FontStyle.Bold;
                        resultRows.Add(rt.AddRowEmpty());
                        ReportTableRow row2 = rt.AddRowEmpty();
                        resultRows.Add(row2);
                        ReportTableCell cell2 = rt.GetCell(row2, bezCol);
                        cell2.Value = pos.Bezeichnung + " lt. GuV Handelsbilanz Geschäftsjahr";
                        cell2.FontName = pos.Position.CurrentDaten.FontNameDisplay;
                        cell2.FontSize = pos.Position.CurrentDaten.FontSizeDisplay;
                        resultRows.Add(rt.AddRowEmpty());
                        ReportTableRow row3 = rt.AddRowEmpty();
                        resultRows.Add(row3);
                        ReportTableCell cell3 = rt.GetCell(row3, bezCol);
                        cell3.Value = "+ Gewinnkorrektur aus Bilanzpostenabweichungen";
                        cell3.FontName = pos.Position.CurrentDaten.FontNameDisplay;
                        cell3.FontSize = pos.Position.CurrentDaten.FontSizeDisplay;
                        resultRows.Add(rt.AddRowEmpty());
                        ReportTableRow row4 = rt.AddRowEmpty();
                        resultRows.Add(row4);
                        ReportTableCell cell4 = rt.GetCell(row4, bezCol);
                        cell4.Value = "Steuerbilanzergebnis Geschäftsjahr";
                        cell4.FontName = pos.Position.CurrentDaten.FontNameDisplay;
                        cell4.FontSize = pos.Position.CurrentDaten.FontSizeDisplay;
                        cell4.FontStyle = FontStyle.Bold;
                        // Each summed column writes its figures into a calculation column whose
                        // zeitraeume list has exactly one period, equal to the summed column's
                        // first period. The first such column in table order is used, and columns
                        // with no match write no figures.
                        foreach (KeyValuePair<ReportTableColumn, decimal> kvp in values)
                        {
                            List<GliederungCalculator.CalcZeitraum> czList = zeitraeume[kvp.Key.ReportColumn];
                            ReportTableColumn czCol = null;
                            foreach (ReportTableColumn col in rt.Columns)
                            {
                                if (IsColumnCalc(col.ReportColumn) && zeitraeume.TryGetValue(col.ReportColumn, out List<GliederungCalculator.CalcZeitraum> czList2))
                                {
                                    if (czList2.Count == 1)
                                    {
                                        if (czList2[0].Equals(czList[0]))
                                        {
                                            czCol = col;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (czCol != null)
                            {
                                // Reads the profit from the second period of the summed column's
                                // list, so that list needs at least two entries. Example with
                                // TableList.InTEuro set: a profit of 120000 gives 120.00, and a
                                // correction of 5.50 gives a total of 125.50.
                                decimal gjValue = pos.GetWert(czList[1]) / (TableList.InTEuro ? 1000 : 1);
                                rt.GetCell(row2, czCol).Value = gjValue.ToString("N2");
                                rt.GetCell(row3, czCol).Value = kvp.Value.ToString("N2");
                                ReportTableCell cell = rt.GetCell(row4, czCol);
                                cell.Value = (gjValue + kvp.Value).ToString("N2");
                                // The total gets a single top border and a double bottom border,
                                // in the usual style of a final sum.
                                cell.BorderTop = cell.BorderBottom = 1;
                                cell.BorderBottomDoubleLine = true;
                            }
                        }
                    }
                }
                return resultRows;
            }
            /// <summary>
            /// Walks the rows from the bottom up and returns the rows to move, bottom row first.
            /// transferHeight is the usable page height less lessHeightMm.
            /// </summary>
            private List<ReportTableRow> GetTransferRows(GliederungCalculator.Positionwert curPos,
                 ReportTable transferTable, List<ReportTableRow> lastAddedKtoDavRows, int lessHeightMm)
            {
                List<ReportTableRow> resultRows = new List<ReportTableRow>();
                Size size = GetUseablePageSize(transferTable, (int)uebertragHeight);
                int transferHeight = size.Height - lessHeightMm;
                // rowCount is the fixed total, so a table with five or fewer rows never stops
                // early and all of its rows are returned.
                int minRows = 5;
                int rowCount = transferTable.Rows.Count;
                double curHeight = GetTableHeight(transferTable);
                double restHeight = 0;
                // Example: usable height 230, table height 260 and bottom rows 10 high each.
                // Checks of 260, 250, 240 and 230 do not fit below 230, so four rows are taken. At
                // 220 the loop stops, unless the rules below keep it going.
                for (int iRow = transferTable.Rows.Count - 1; iRow >= 0; iRow--)
                {
                    // The stop test only applies once the remaining height fits. It also requires
                    // that the row is not among lastAddedKtoDavRows, unless that group has more
                    // than five rows.
                    if ((curHeight - restHeight < transferHeight) && (rowCount > minRows) && (lastAddedKtoDavRows.Count > minRows || !lastAddedKtoDavRows.Contains(transferTable.Rows[iRow])))
                    {
                        int index = lastAddedKtoDavRows.Count - resultRows.Count;
                        // Within a group of more than five lastAddedKtoDavRows, the loop keeps
                        // moving group rows while lastAddedKtoDavRows.Count minus the rows taken
                        // so far is between 1 and 4. This keeps up to four leftover group rows
                        // from being split off on their own.
                        if (index <= 0 || index > 4 || !lastAddedKtoDavRows.Contains(transferTable.Rows[iRow]))
                        {
                            break;
                        }
                    }
                    // restHeight adds up the height of all rows chosen so far. It is subtracted
                    // from the full table height in the next fit test.
                    restHeight += GetRowHeight(transferTable.Rows[iRow]);
                    resultRows.Add(transferTable.Rows[iRow]);
                }

                return resultRows;
            }
            /// <summary>
            /// Returns a new table that starts with a carry-over row and a blank row, followed by
            /// copies of transferRows. transferTable gets an optional blank row and its own
            /// carry-over row at the bottom.
            /// </summary>
            private ReportTable CreateTableWithTransfer(ReportTable transferTable, List<ReportTableRow> transferRows)
            {
                ReportTable resultTable = CreateTable();
                ReportTableRow uebertragRow = resultTable.AddRowEmpty();
                resultTable.AddRowEmpty(); // Übertrag Leerzeile
                // dict maps each original row to its new row in resultTable. It is used below to
                // move the uebertrag entries.
                Dictionary<ReportTableRow, ReportTableRow> dict = TransferRows(resultTable, transferRows, true);
                // Letzte Zeile -> weitergeben, wenn nicht leer
                bool lastNotEmpty = false;
                // Looks only at the last row. A cell counts only if it is unmerged or is the start
                // of a merge, and it is non-empty if it has an inner table or non-whitespace text.
                // A table with one row is never checked.
                if (transferTable.Rows.Count > 1)
                {
                    foreach (ReportTableColumn col in transferTable.Columns)
                    {
                        ReportTableCell cell = transferTable.GetCell(transferTable.Rows[transferTable.Rows.Count - 1], col);
                        if (cell.MergeStartCell == null || cell.MergeStartCell == cell)
                        {
                            if (cell.InnerTable != null || !string.IsNullOrEmpty((cell.Value + "").Trim()))
                            {
                                lastNotEmpty = true;
                                break;
                            }
                        }
                    }
                }
                if (lastNotEmpty)
                {
                    transferTable.AddRowEmpty(); // Abstand
                }
                // This row closes the old page. It gets the same totals as the first row of the
                // new table.
                ReportTableRow uebertragRow2 = transferTable.AddRowEmpty();
                // The keys are copied first because entries are added and removed in the loop.
                List<ReportTableRow> keys = new List<ReportTableRow>(uebertrag.Keys);
                Dictionary<ReportColumn, decimal> summen = new Dictionary<ReportColumn, decimal>();
                foreach (ReportTableRow row in keys)
                {
                    // Entries for moved rows are re-keyed to their copies in resultTable, so later
                    // transfers find them. Only rows that stay on the old page count toward the
                    // carry-over totals.
                    if (dict.ContainsKey(row))
                    {
                        uebertrag.Add(dict[row], uebertrag[row]);
                        uebertrag.Remove(row);
                    }
                    else
                    {
                        // Adds each column's value into summen. For example, two remaining rows
                        // with 10 and 15 in a column give 25 in both carry-over rows.
                        foreach (ReportColumn col in uebertrag[row].Keys)
                        {
                            if (!summen.ContainsKey(col))
                            {
                                summen.Add(col, uebertrag[row][col]);
                            }
                            else
                            {
                                summen[col] += uebertrag[row][col];
                            }
                        }
                    }
                }

                // Fills both carry-over rows the same way: the carry-over text in Bezeichnung2, a
                // sum in each calculation sum column, and repeated fixed text where RepeatInSum is
                // set.
                foreach (ReportTableRow row in new ReportTableRow[] { uebertragRow, uebertragRow2 })
                {
                    foreach (ReportTableColumn col in row.Table.Columns)
                    {
                        if (col.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                        {
                            row.Table.GetCell(row, col).Value = GetTextUebertrag(TableList.LanguageCulture);
                        }
                        else if (IsColumnCalc(col.ReportColumn) && col.ReportColumn.Type.IsSumCol)
                        {
                            ReportTableCell cell = row.Table.GetCell(row, col);
                            // A sum column with no remaining amounts shows 0.00 instead of staying
                            // empty.
                            if (!summen.TryGetValue(col.ReportColumn, out decimal sum))
                            {
                                sum = 0;
                            }
                            cell.Value = sum.ToString("N2");
                            // Only the old page's carry-over row gets a top border, which marks
                            // the end of its column of figures.
                            if (cell.Table == transferTable)
                            {
                                cell.BorderTop = 1;
                            }
                        }
                        else if (col.ReportColumn.Type == ReportColumnType.FixText &&
                            col.ReportColumn.FixText.RepeatInSum &&
                            !string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                        {
                            ReportTableCell cell = row.Table.GetCell(row, col);
                            cell.Value = DataManager.CheckCuttingText(cell, col.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                        }
                    }
                }
                return resultTable;
            }
            /// <summary>
            /// Returns false when it writes bez straight into outerCell. Returns true when it
            /// builds a one-row inner table with a number column and a label column.
            /// </summary>
            private bool SetCellBezeichnung(ReportTableCell outerCell, string nr, string bez, bool checkCutting, uint nrWidth)
            {
                // The plain layout is used only when no number width is reserved and there is no
                // number. A zero width with a number still builds the inner table.
                if (nrWidth == 0 && string.IsNullOrEmpty(nr))
                {
                    outerCell.Value = !checkCutting ? bez : DataManager.CheckCuttingText(outerCell, bez);
                    return false;
                }

                // The new inner table starts with its default columns and header rows removed, so
                // it holds only the two columns added below.
                outerCell.InnerTable = new ReportTable(outerCell);
                outerCell.InnerTable.ClearColumns();
                outerCell.InnerTable.RemoveRows(outerCell.InnerTable.RowHeaders);
                ReportTableRow row = outerCell.InnerTable.AddRowEmpty();
                ReportTableColumn nrCol = outerCell.InnerTable.InsertColumn(0);
                nrCol.Assign(outerCell.Column);
                nrCol.ExpandWidth = ReportExpands.None;
                // The number column keeps the fixed width nrWidth and is right-aligned, so numbers
                // on sibling rows line up at their right edge.
                nrCol.Width = nrWidth;
                nrCol.AlignmentHorz = ReportAlignmentHorz.Right;
                ReportTableColumn bezCol = outerCell.InnerTable.InsertColumn(1);
                bezCol.Assign(outerCell.Column);
                bezCol.ExpandWidth = ReportExpands.Page;
                // The label column starts at width 5 and expands to the page.
                // AutoSizeExpandablePageColumns then gives it the remaining space.
                bezCol.Width = 5;
                ReportTableCell nrCell = outerCell.InnerTable.GetCell(row, nrCol);
                nrCell.Assign(outerCell, true, false);
                ReportTableCell bezCell = outerCell.InnerTable.GetCell(row, bezCol);
                bezCell.Assign(outerCell, true, true);
                outerCell.InnerTable.AutoSizeExpandablePageColumns();
                // Concatenating with an empty string turns a null nr or bez into an empty string
                // before the checks below.
                nr = "" + nr;
                bez = "" + bez;
                nrCell.Value = nr;
                // Userdata is copied only to cells that have text, so empty parts of the label
                // carry no data.
                if (!string.IsNullOrEmpty(nr))
                {
                    nrCell.Userdata = outerCell.Userdata;
                }
                bezCell.Value = !checkCutting ? bez : DataManager.CheckCuttingText(bezCell, bez);
                if (!string.IsNullOrEmpty(bez))
                {
                    bezCell.Userdata = outerCell.Userdata;
                }
                return true;
            }
            /// <summary>
            /// Returns null when the column has no period list; otherwise it uses the four-argument
            /// overload.
            /// </summary>
            private decimal? GetValue(GliederungCalculator.WertBase wb, ReportColumn col, bool inTEuro)
            {
                if (!zeitraeume.TryGetValue(col, out List<GliederungCalculator.CalcZeitraum> czList))
                {
                    return null;
                }
                return GetValue(wb, col, czList, inTEuro);
            }
            /// <summary>
            /// Returns null for items that cannot show a value and for period lists that do not
            /// have 1, 2 or 4 entries. inTEuro divides the result by 1000.
            /// </summary>
            private decimal? GetValue(GliederungCalculator.WertBase wb, ReportColumn col, List<GliederungCalculator.CalcZeitraum> czList, bool inTEuro)
            {
                if (!wb.CanDisplayValue)
                {
                    return null;
                }
                decimal val;
                // With one period the value is that period's figure.
                if (czList.Count == 1)
                {
                    val = wb.GetWert(czList[0]) / (inTEuro ? 1000 : 1);
                }
                else if (czList.Count == 2)
                {
                    // Two periods give the change from the second period to the first, for example
                    // 500 and 300 give 200.
                    val = (wb.GetWert(czList[0]) - wb.GetWert(czList[1])) / (inTEuro ? 1000 : 1);
                }
                else if (czList.Count == 4)
                {
                    // Four periods give a change between two pairs, for example 500, 300, 200 and
                    // 150 give (500-300)-(200-150) = 150, or 0.15 in TEuro.
                    val = (wb.GetWert(czList[0]) - wb.GetWert(czList[1]) - (wb.GetWert(czList[2]) - wb.GetWert(czList[3]))) / (inTEuro ? 1000 : 1);
                }
                else
                {
                    return null;
                }
                // In the Ueberleitungsrechnung report type, values from the Haftungsverh area have
                // their sign reversed.
                return (reportBilanz.BilanzType == ReportBilanzTypes.Ueberleitungsrechnung && wb.Position.Bereich == GliederungBereich.Haftungsverh) ? -val : val;
            }
            /// <summary>
            /// Counts the ancestors, so a top-level position is level 0 and its children are level
            /// 1.
            /// </summary>
            private int GetEbene(GliederungCalculator.Positionwert pw)
            {
                int ebene = 0;
                GliederungCalculator.Positionwert parent = pw;
                while ((parent = parent.Parent) != null)
                {
                    ebene++;
                }
                return ebene;
            }
            /// <summary>
            /// Returns the indent plus number width for pw's label column. It is 0 when
            /// OhneEinrueckung is set, and otherwise it is computed once per position and stored in
            /// positionEbeneWidths.
            /// </summary>
            private uint GetEbeneWidth(GliederungCalculator.Positionwert pw)
            {
                if (settingsBilanz.ListeUeberleitung.OhneEinrueckung)
                {
                    return 0;
                }
                if (positionEbeneWidths.TryGetValue(pw, out uint val))
                {
                    return val;
                }
                // Calc all positions
                List<GliederungCalculator.Positionwert> positionList = new List<GliederungCalculator.Positionwert>();
                // Siblings are the parent's children, or the top-level list for a root. Every
                // sibling gets the same number width, so their labels line up.
                if (pw.Parent != null)
                {
                    positionList.AddRange(pw.Parent.Positionen);
                }
                else
                {
                    positionList.AddRange(pw.WerteListe.Positionen);
                }
                val = 0;
                foreach (GliederungCalculator.Positionwert p in positionList)
                {
                    // Only siblings that show a non-empty number count. Each number is measured in
                    // bold with the report font, with a trailing space as padding.
                    if (p.NumerierungAnzeigen && !string.IsNullOrEmpty(p.Numerierung))
                    {
                        uint len = (uint)DataManager.GetTextWidth(p.Numerierung + " ", TableList.Settings.FontName, TableList.Settings.FontSize, FontStyle.Bold);
                        if (len > val)
                        {
                            val = len;
                        }
                    }
                }
                // A nested level with no numbers still gets one default width, so its labels are
                // set in from the parent's.
                if (GetEbene(pw) > 0 && val == 0)
                {
                    val += defaultPosNrWidth;
                }
                // Example: with defaultPosNrWidth 10, level 2 and a widest number of 30, the width
                // is 20 + 30 = 50. Level 1 with no numbers gives 10 + 10 = 20, and a root with no
                // numbers gives 0.
                val = (uint)((long)defaultPosNrWidth * GetEbene(pw)) + val;
                positionEbeneWidths.Add(pw, val);
                return val;
            }
            /// <summary>
            /// Returns true only if the item's Positionwert is found by EnumerateVisiblePositions,
            /// so the position and all its ancestors must pass IsPositionVisible.
            /// </summary>
            private bool PositionVisibleCallback(GliederungPosition item)
            {
                if (gliederungswerte == null)
                {
                    return false;
                }
                GliederungCalculator.Positionwert pw = gliederungswerte.FindPositionswert(item);
                if (pw == null)
                {
                    return false;
                }
                // The first answer for each position is stored in visiblePosDict and reused, which
                // avoids enumerating the tree again on later calls.
                if (!visiblePosDict.TryGetValue(pw, out bool result))
                {
                    result = false;
                    foreach (GliederungCalculator.Positionwert pw2 in EnumerateVisiblePositions())
                    {
                        if (pw2 == pw)
                        {
                            result = true;
                            break;
                        }
                    }
                    visiblePosDict.Add(pw, result);
                }
                return result;
            }
            /// <summary>
            /// Starts the depth-first walk at the top-level positions of gliederungswerte.
            /// </summary>
            private IEnumerable<GliederungCalculator.Positionwert> EnumerateVisiblePositions()
            {
                foreach (GliederungCalculator.Positionwert pos in EnumerateVisiblePositions(gliederungswerte.Positionen))
                {
                    yield return pos;
                }
            }
            /// <summary>
            /// Yields each visible position before its children, in order. A hidden position is
            /// skipped along with its whole subtree, even where the children would pass on their
            /// own.
            /// </summary>
            private IEnumerable<GliederungCalculator.Positionwert> EnumerateVisiblePositions(IEnumerable<GliederungCalculator.Positionwert> positions)
            {
                foreach (GliederungCalculator.Positionwert pos in positions)
                {
                    if (!IsPositionVisible(pos))
                    {
                        continue;
                    }
                    yield return pos;
                    foreach (GliederungCalculator.Positionwert child in EnumerateVisiblePositions(pos.Positionen))
                    {
                        yield return child;
                    }
                }
            }
            /// <summary>
            /// Filters one list of accounts lazily with IsKontoVisible. It does not go into child
            /// positions.
            /// </summary>
            private IEnumerable<GliederungCalculator.Positionkontenwert> EnumerateVisibleKonten(IEnumerable<GliederungCalculator.Positionkontenwert> konten)
            {
                foreach (GliederungCalculator.Positionkontenwert konto in konten)
                {
                    if (IsKontoVisible(konto))
                    {
                        yield return konto;
                    }
                }
            }
        }

        #endregion
    }
}
