/*
 * Lays out the fixed-asset schedule of a balance sheet report as a series of report tables, with
 * one row per structure position and, in account mode, further rows for accounts and their assets.
 * Assign drives the work. It fills rows, partly through AssignKonten, and moves a position's or
 * account's amounts into a sum row below its last child. Unless one-table output or output without
 * carry-over is set, a table that grows past the page height has its trailing rows picked by
 * GetTransferRows and moved by CreateTableWithTransfer into a fresh table framed by carry-over
 * rows. The carry-over amounts come from the shared uebertrag map, keyed by table row;
 * CreateTableWithTransfer re-keys moved rows and sums the rest, and AddGlobalSum writes the same
 * kind of total as a closing row. Visibility of positions, accounts and assets is decided by the
 * GetPrintable methods, while GetPositionSum and GetAsChildInfo cache their per-value answers in
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        public sealed partial class BilanzAnlSpiegel : ExtendedDataManager
        {
            #region Methods

            /// <summary>
            /// Rows are appended in posList order, so a position's own row, its account rows and
            /// any sum row sit together at the end of the current table. The split code relies on
            /// this when it takes every row from one index to the table end.
            /// </summary>
            private void Assign(GliederungCalculator.Gliederungswerte gliederungswerte, List<GliederungCalculator.Positionwert> posList)
            {
                // posRows holds only the rows placed since the last split or Bereich change and is
                // used to find the previous position's row at a split.
                var posRows = new Dictionary<GliederungCalculator.Positionwert, ReportTableRow>();
                var table = CreateTable();
                // posTableRow is never cleared, so a parent's row can still be found after the
                // table holding it has been closed.
                var posTableRow = new Dictionary<GliederungCalculator.Positionwert, ReportTableRow>();
                GliederungCalculator.Positionwert lastPw = null;
                    
                for (int i = 0; i < posList.Count; i++)
                {
                    var pw = posList[i];

                    // A new table starts when the Bereich changes, except that Aktiv and Passiv
                    // count as one group: going from Aktiv to Passiv keeps the current table,
                    // while going from either to any other Bereich starts a new one.
                    if (lastPw != null && lastPw.Position.Bereich != pw.Position.Bereich &&
                        !((pw.Position.Bereich == GliederungBereich.Aktiv || pw.Position.Bereich == GliederungBereich.Passiv) &&
                        (lastPw.Position.Bereich == GliederungBereich.Aktiv || lastPw.Position.Bereich == GliederungBereich.Passiv)))
                    {
                        // Carry-over amounts and split bookkeeping belong to one group, so both
                        // are reset before the fresh table is created.
                        uebertrag.Clear();
                        posRows.Clear();

                        table = CreateTable();
                    }

                    lastPw = pw;

                    
                    // When the table holds more rows than header rows, a data row already exists,
                    // so an empty separator row goes in before the next position; the first
                    // position of a table gets none.
                    if (table.Rows.Count > table.RowHeaders.Count)
                        table.AddRowEmpty();
                    
                    var pwRow = table.AddRow();
                    // Dictionary.Add throws on a repeated key, so each position may appear only
                    // once in posList.
                    posTableRow.Add(pw, pwRow);
                    posRows.Add(pw, pwRow);

                    SetCellValue(pwRow, pw);

                    int countKonten = 0;
                    var kontenRows = new List<ReportTableRow>();

                    // Account and asset rows are written only in the KontosFirmenwerte compaction;
                    // in every other mode countKonten stays 0 and kontenRows stays empty.
                    if (settingsBilanz.ListeAnlSpiegel.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.KontosFirmenwerte)
                    {
                        kontenRows = AssignKonten(table, pwRow, pw, out countKonten);
                    }

                    ReportTableRow rowToCopy = null;

                    // kontenRows begins with an empty spacer row, so Count > 1 means at least one
                    // account row was added; when assets are listed as well, the position row
                    // keeps its amounts.
                    if (settingsBilanz.ListeAnlSpiegel.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.KontosFirmenwerte &&
                        !settingsBilanz.ListeAnlSpiegel.MitWirtschaftsguetern && kontenRows.Count > 1)
                    {
                        //Für normale Konten
                        rowToCopy = pwRow;
                    }
                    else if (settingsBilanz.ListeAnlSpiegel.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.KontosFirmenwerte)
                    {
                        //Für Positionen
                        
                        //nimm die Summenzeile der darüberliegenden Kopf-Position, falls es sich um ein letzte Unterposition handelt
                        if (pw.Parent != null && !GetPositionSum(pw.Parent))
                        {
                            //ist pw der letzte sichtbare Unterkonto der darüliegenden Kopf-Position

                            int visibleIndex;
                            int visibleCount;

                            // Only the last of at least two visible siblings takes over the
                            // parent's sum. Example: the parent has three printable sub-positions
                            // and pw is the third, so GetAsChildInfo yields index 2 and count 3,
                            // and 2 == 3 - 1 selects the parent row; an only child (count 1) does
                            // not.
                            if (GetAsChildInfo(pw, out visibleIndex, out visibleCount) &&
                                visibleIndex == visibleCount - 1 && visibleCount > 1)
                            {
                                 //Dann muss er seine Summe aufs Kopf-Konto packen und sich selbst löschen zzgl. Unterzeilen
                                rowToCopy = posTableRow[pw.Parent];

                                // If pw itself has printable sub-positions, the parent's sum is
                                // not moved at this point.
                                if (GetPrintablePositions(pw.Positionen).Any())
                                    rowToCopy = null;
                            }
                        }
                    }



                    // The amounts of rowToCopy are moved, not duplicated: each qualifying cell is
                    // copied to the new sum row when there is one, and is then blanked.
                    if (rowToCopy != null)
                    {
                        //Summenzeile erstellen
                        ReportTableRow sumRow = null;

                        if (settingsBilanz.ListeAnlSpiegel.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.KontosFirmenwerte)
                        {
                            // With exactly one account, countKonten is 1, no sum row is added and
                            // the position row's amounts are only blanked.
                            if (countKonten > 1)
                            {
                                //Unterkonten auswertung mit summenzeile
                                sumRow = table.AddRow();
                                kontenRows.Add(sumRow);

                            }
                        }
                        else
                        {
                            //position als unterposition, dann einmal hier eine summenzeile einfügen
                            sumRow = table.AddRow();
                        }

                         //Nun die Sum-Row mit den Werten aus pw-Row befüllen und pw-Row löschen
                        foreach (ReportTableColumn column in rowToCopy.Table.Columns)
                        {
                            // Only columns holding computed amounts, calculations or fixed texts
                            // are moved; all other columns stay on the original row.
                            if (IsColumnCalcValue(column.ReportColumn) ||  
                                column.ReportColumn.Type == ReportColumnType.Calculation ||
                                column.ReportColumn.Type == ReportColumnType.FixText)
                            {
                                // rowToCopy may be a parent row in an earlier table, because
                                // posTableRow survives splits, so the target cell is looked up by
                                // column index in the sum row's own table.
                                var pwCell = rowToCopy.Table.GetCell(rowToCopy, column);

                                if (sumRow != null)
                                {
                                    //Letzte Sum-Zeile fühlen
                                    var sumCell = sumRow.Table.GetCell(sumRow, sumRow.Table.Columns[column.Index]);
                                    sumCell.Value = pwCell.Value;
                                }
                                //aus Position löschen
                                pwCell.Value = string.Empty;
                            }
                        }
                    }

                    AutoSizeColumns();

                    // The cast binds before the doubling, so a DefaultRowHeight of 4.5 would give
                    // 4 * 2 = 8 mm held in reserve when testing whether the table still fits.
                    int lessHeightMm = (int) this.DefaultRowHeight*2;

                    //Prüfen, ob nach der Position auf eine neue Seite getrennt werden muss.
                    if (!DataManager.IfPossibleGenerateOneTable && !settingsBilanz.ListeAnlSpiegel.OhneUebertrag && IsTableToLarge(table, lessHeightMm))
                    {
                        // The preceding entry of posList decides whether rows before pw must move
                        // to the new table together with it.
                        var prevPw = i > 0 ? posList[i - 1] : null;
                        
                        ReportTableRow prevPwRow = null;
                        if (prevPw != null)
                        {
                            // posRows is cleared after every split, so prevPwRow stays null when
                            // the previous position lay before the split.
                            // The branches that use it then do not run.
                            posRows.TryGetValue(prevPw, out prevPwRow);
                        }

                        bool addPwRow = true;

                        // A position without account rows would otherwise stand alone at the top
                        // of the new page. When its GetEbene is at least that of its predecessor,
                        // or it is a sum line, every row from the predecessor's row to the table
                        // end is collected so that they move together, and pwRow is already among
                        // them.
                        if (kontenRows.Count == 0 && prevPwRow != null)
                        {
                            //Position besitzt keine Konten, dann werden die Zeilen ab der vorherigen Position mit versetzt
                            if (GetEbene(pw) >= GetEbene(prevPw) || pw.Position.IsSummenzeile)
                            {

                                for (int j = prevPwRow.Index; j < table.Rows.Count; j++)
                                {
                                    kontenRows.Add(table.Rows[j]);
                                }

                                addPwRow = false;
                            }
                        }

                        List<ReportTableRow> transferRows;

                        // For a short block (fewer than 10 collected rows) where GetEbene of pw
                        // exceeds that of prevPw, every row from the predecessor's row onward is
                        // moved as a whole, without measuring heights.
                        if (kontenRows.Count < 10 && prevPwRow != null && GetEbene(pw) > GetEbene(prevPw))
                        {
                            transferRows = new List<ReportTableRow>();
                            for (int j = prevPwRow.Index; j < table.Rows.Count; j++)
                            {
                                transferRows.Add(table.Rows[j]);
                            }

                        }
                        else
                        {
                            // Otherwise the position row is put in front of its account rows so
                            // GetTransferRows keeps it with them; when the predecessor's rows were
                            // collected above, pwRow is already in the list and is not inserted
                            // again.
                            if (addPwRow && kontenRows.Count > 0)
                                kontenRows.Insert(0, pwRow);

                            transferRows = GetTransferRows(pw, table, kontenRows, lessHeightMm);
                        }

                        // The chosen rows go to a new table that opens with a carry-over row; from
                        // here on, table refers to that new table.
                        table = CreateTableWithTransfer(table, transferRows);

                        int tcounter = 0;
                        // One move may still leave the new table too tall, for example when the
                        // moved block is longer than a page, so rows keep being pushed on with no
                        // group held together and no height reserve. The loop ends when nothing
                        // more moves or after 51 passes (tcounter 0 to 50).
                        while (IsTableToLarge(table, 0) && tcounter <= 50)
                        {
                            var emptyList = new List<ReportTableRow>();

                            transferRows = GetTransferRows(pw, table, emptyList, lessHeightMm);
                            if (transferRows.Count == 0) break;

                            tcounter++;
                            table = CreateTableWithTransfer(table, transferRows);
                        }

                        // Rows before the split now lie in a closed table, so the next position's
                        // predecessor lookup must not find them.
                        posRows.Clear();
                    }
                }
                // Column widths are fitted once more after the last row, since inside the loop
                // they are fitted only before each split check.
                AutoSizeColumns();
            }

            /// <summary>
            /// Appends an empty row and then one row per printable account of pw, and with
            /// MitWirtschaftsguetern one row per asset after each account. countKonten counts
            /// account and asset rows but not spacer or sum rows; for example, two accounts without
            /// assets give a list of three rows and countKonten 2.
            /// </summary>
            private List<ReportTableRow> AssignKonten(ReportTable table, ReportTableRow rowPos, GliederungCalculator.Positionwert pw, out int countKonten)
            {
                var kontenRows = new List<ReportTableRow>();
                countKonten = 0;

                //Konten eines Wertes
                var werte = new List<GliederungCalculator.WertBase>(GetPrintableKonten(pw));

                // With no printable accounts nothing is added, not even the spacer row, and
                // countKonten stays 0.
                if (werte.Count == 0) return kontenRows;

                //Leerzeile
                kontenRows.Add(table.AddRowEmpty());

                foreach (var kw in werte)
                {
                    //Wert auf "normale" Zeile schreiben
                    var kontoRow = table.AddRow();
                    SetCellValue(kontoRow, kw);
                    kontenRows.Add(kontoRow);
                    countKonten++;

                    if (settingsBilanz.ListeAnlSpiegel.MitWirtschaftsguetern)
                    {
                        // Only Positionkontenwert values carry assets; other account values get no
                        // asset rows.
                        var pwKw = kw as GliederungCalculator.Positionkontenwert;

                        if (pwKw != null)
                        {
                           int visibleCountWg = 0;
                           
                           foreach (var wgw in GetPrintableWirtschaftsgueter(pwKw))
                            {
                                var wgwRow = table.AddRow();
                                SetCellValue(wgwRow, wgw);
                                kontenRows.Add(wgwRow);
                                countKonten++;

                                visibleCountWg++;
                            }

                            // With two or more assets, the account's amounts move into a sum row
                            // below them and are blanked on the account row; with a single asset,
                            // the account row keeps them.
                            if (visibleCountWg > 1)
                            {
                                var sumRow = table.AddRow();
                                kontenRows.Add(sumRow);

                                foreach (ReportTableColumn column in kontoRow.Table.Columns)
                                {
                                    if (IsColumnCalcValue(column.ReportColumn) ||
                                        column.ReportColumn.Type == ReportColumnType.Calculation ||
                                        column.ReportColumn.Type == ReportColumnType.FixText)
                                    {
                                        var kontoCell = kontoRow.Table.GetCell(kontoRow, column);

                                        //Letzte Sum-Zeile füllen

                                        var sumCell = sumRow.Table.GetCell(sumRow, sumRow.Table.Columns[column.Index]);
                                        sumCell.Value = kontoCell.Value;

                                        //aus letzter Konto-Zeile löschen
                                       
                                        kontoCell.Value = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                }

                return kontenRows;
            }

            /// <summary>
            /// Only the very first table gets the header formatting and column titles below; once
            /// TableList holds a table, each new one is created from the last table in the list.
            /// </summary>
            private ReportTable CreateTable()
            {
                //Man kann von der vorhergehenden Tabelle Spaltenbreiten usw. übernehmen
                if (this.TableList.Tables.Count > 0)
                    return this.TableList.AddTable(this.TableList.Tables[this.TableList.Tables.Count - 1]);

                var table = this.TableList.AddTable();

                //Schriftart der Kopfzeilen für Spaltenbezeichnungen usw. furmatieren
                foreach (ReportTableRow row in table.RowHeaders)
                {
                    // Only header caption rows are restyled: top-aligned, regular font, and no
                    // left, right or top border.
                    if (!row.IsHeaderCaption) continue;

                    foreach (var column in table.Columns)
                    {
                        var cell = table.GetCell(row, column);
                        cell.AlignmentVert = ReportAlignmentVert.Top;
                        cell.FontStyle = FontStyle.Regular;

                        cell.BorderLeft = 0;
                        cell.BorderRight = 0;
                        cell.BorderTop = 0;
                        // The bottom border is removed except under carry-over columns and fixed
                        // texts shown like value columns, which keep their bottom border.
                        if (!IsUebtragColumn(column.ReportColumn) &&
                            !(column.ReportColumn.Type == ReportColumnType.FixText && column.ReportColumn.FixText.DisplayLikeValueColumn)
                            ) cell.BorderBottom = 0;
                    }
                }

                //Tabellenbezeichnungen der DatenSpalten auf Standard-Texte setzen
                this.DataManager.CalculateColumnTitles(table);

                return table;
            }

            /// <summary>
            /// Returns the rows to move, collected from the table's last row upwards, so the list
            /// is in reverse table order. The walk stops before a row once the rows left behind fit
            /// into the usable height minus lessHeightMm, but rows of lastAddedKtoDavRows are
            /// handled as a group.
            /// </summary>
            private List<ReportTableRow> GetTransferRows(GliederungCalculator.Positionwert curPos, ReportTable transferTable, 
                                                         List<ReportTableRow> lastAddedKtoDavRows, int lessHeightMm)
            {
                var transferRows = new List<ReportTableRow>();

                // The usable height is taken with the carry-over row height passed in, since each
                // table gets such a row.
                var pageSize = GetUseablePageSize(transferTable, (int)this.uebertragHeight);

                double maxHeightMm = pageSize.Height - lessHeightMm;

                int minLines = 5;

                int rowsCount = transferTable.Rows.Count;
                
                double tableHeight = this.GetTableHeight(transferTable);
                double transferHeight = 0;

                for (int i = transferTable.Rows.Count - 1; i >= 0; i--)
                {
                    // rowsCount is the table's full row count and does not drop as rows are
                    // collected, so for a table of five rows or fewer this test is never true and
                    // every row is collected.
                    if ((tableHeight - transferHeight < maxHeightMm) && (rowsCount > minLines))
                    {
                        //Falls vorhanden, alle KtoDAv Zeilen zusammenhalten
                        if ((lastAddedKtoDavRows.Count > minLines) || (!lastAddedKtoDavRows.Contains(transferTable.Rows[i])))
                        {
                            // Once the remaining rows fit, a row outside the group ends the walk,
                            // while every row of a group of five or fewer is taken along. For a
                            // larger group at the table end, the walk goes on only while group
                            // size minus rows taken is 1 to 4. Example with 8 rows: fitting after
                            // 2 rows gives 6 and stops, leaving 6 behind; fitting after 5 gives 3,
                            // so all 8 move.
                            var moveRow6 = lastAddedKtoDavRows.Count - transferRows.Count;
                            if ( moveRow6 > 0 && moveRow6 <= 4 && lastAddedKtoDavRows.Contains(transferTable.Rows[i]))
                            {
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                       

                         
                    // The height test runs before a row is added, so a row is taken only while the
                    // rows above it would not yet fit.
                    transferHeight += this.GetRowHeight(transferTable.Rows[i]);
                    transferRows.Add(transferTable.Rows[i]);
                }

                return transferRows;
            }

            /// <summary>
            /// Creates the next table, moves transferRows into it under two leading empty rows, and
            /// writes carry-over rows at the end of the old table and at the top of the new one.
            /// The amounts are sums over every uebertrag entry whose row was not moved, so rows
            /// left in earlier tables of the same group keep counting at each later split, which
            /// makes the carry-over a running total.
            /// </summary>
            private ReportTable CreateTableWithTransfer(ReportTable transferTable, List<ReportTableRow> transferRows)
            {
                var newTable = CreateTable();

                // The first empty row becomes the incoming carry-over row; the second one stands
                // between it and the moved rows.
                var transferFirstRow = newTable.AddRowEmpty();
                newTable.AddRowEmpty();

                //Die Datarows werden nachfolgend aus der transfer Table in die neue Table kopiert,
                //danach wird der Übertrag in die alte und die neue Tabelle geschrieben.
                var transferRowKeys = this.TransferRows(newTable, transferRows, true);

                //Leerzeile vor dem Übertrag, falls die letzte Zeile der alten Tabelle Inhalt hat
                bool lastRowFilled = false;

                // The old table's last row counts as filled when any cell that is unmerged or
                // starts a merge holds an inner table or non-blank text; cells covered by a merge
                // are skipped, and a table with at most one row is never checked.
                if (transferTable.Rows.Count > 1)
                {
                    foreach (ReportTableColumn column in transferTable.Columns)
                    {
                        var cell = transferTable.GetCell(transferTable.Rows[transferTable.Rows.Count - 1], column);

                        if (cell.MergeStartCell == null || cell.MergeStartCell == cell)
                        {
                            if (cell.InnerTable != null || !string.IsNullOrEmpty((cell.Value ?? string.Empty).Trim()))
                            {
                                lastRowFilled = true;
                                break;
                            }
                        }
                    }
                }

                if (lastRowFilled)
                    transferTable.AddRowEmpty();

                // Outgoing carry-over row, appended to the old table after the optional spacer.
                var lastRowTransfer = transferTable.AddRowEmpty();
                
                // The keys are copied first because the loop adds and removes uebertrag entries,
                // which would break an enumeration over the dictionary itself.
                var newRows = new List<ReportTableRow>(this.uebertrag.Keys);
                var newRowUebertrag = new Dictionary<ReportColumn, List<decimal>>();

                foreach (var row in newRows)
                {
                    // A moved row keeps its amounts under its new row in the new table, so they
                    // count at the next split instead of in this carry-over.
                    if (transferRowKeys.ContainsKey(row))
                    {
                        //Übertrag gehört zur kopierten Zeile
                        this.uebertrag.Add(transferRowKeys[row], this.uebertrag[row]);
                        this.uebertrag.Remove(row);
                    }
                    else
                    {
                        // Amounts of rows staying behind are summed per column; their lists may
                        // differ in length, which SumListValues handles.
                        foreach (var reportColumn in this.uebertrag[row].Keys)
                        {
                            List<decimal> list;

                            if (!newRowUebertrag.TryGetValue(reportColumn, out list))
                            {
                                list = new List<decimal>();
                                newRowUebertrag.Add(reportColumn, list);
                            }

                            this.SumListValues(list, this.uebertrag[row][reportColumn]);

                        }
                    }

                }

                // Both carry-over rows, the old table's last row and the new table's first row,
                // get the same text and sums.
                foreach (var trRow in new[] {transferFirstRow, lastRowTransfer})
                {
                    foreach (var column in trRow.Table.Columns)
                    {
                        if (column.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                        {
                            //Text für den Übertrag
                            trRow.Table.GetCell(trRow, column).Value = GetTextUebertrag(this.TableList.LanguageCulture);
                        }
                        else if (this.IsUebtragColumn(column.ReportColumn))
                        {
                            //Oberer Übertag
                            var trbRow2 = trRow.Table.GetCell(trRow, column);
                            var str = string.Empty;

                            List<decimal> list;
                            if (newRowUebertrag.TryGetValue(column.ReportColumn, out list))
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (i > 0) str += Environment.NewLine;

                                    var val = list[i];

                                    // Each list entry becomes one line, formatted with the
                                    // thread's current culture; under an English culture, the
                                    // entries 1234.5 and -20 give 1,234.50 and -20.00 on two
                                    // lines. A column without entries gets an empty text.
                                    str += val.ToString("N2");
                                }
                            }
                            
                            trbRow2.Value = str;

                            // Only the outgoing row in the old table gets a top rule above its
                            // amounts; the incoming row in the new table has none.
                            if (trbRow2.Table == transferTable)
                                trbRow2.BorderTop = 1;
                        }
                        else if(column.ReportColumn.Type == ReportColumnType.FixText)
                        {
                            // A fixed text marked RepeatInSum is repeated in both carry-over rows,
                            // passed through CheckCuttingText with the target cell.
                            if (column.ReportColumn.FixText.RepeatInSum && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(this.TableList.LanguageCulture)))
                            {
                                var cell = trRow.Table.GetCell(trRow, column);
                                cell.Value = DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(this.TableList.LanguageCulture));
                            }

                            if (column.ReportColumn.FixText.DisplayLikeValueColumn)
                            {
                                var trbRow2 = trRow.Table.GetCell(trRow, column);

                                if (trbRow2.Table == transferTable)
                                    trbRow2.BorderTop = 1;
                            }
                        }
                    }
                }

                return newTable;
            }

            /// <summary>
            /// Writes a closing total after an empty spacer row: all uebertrag amounts summed per
            /// column, with a single top rule and a double bottom rule on amount columns and on
            /// fixed texts shown like value columns. Unlike a carry-over row, it writes no
            /// Bezeichnung2 text and leaves uebertrag unchanged.
            /// </summary>
            private void AddGlobalSum(ReportTable table)
            {
                var newRowUebertrag = new Dictionary<ReportColumn, List<decimal>>();

                foreach (var row in this.uebertrag.Keys)
                {
                    foreach (var reportColumn in this.uebertrag[row].Keys)
                    {
                        List<decimal> list;

                        if (!newRowUebertrag.TryGetValue(reportColumn, out list))
                        {
                            list = new List<decimal>();
                            newRowUebertrag.Add(reportColumn, list);
                        }

                        this.SumListValues(list, this.uebertrag[row][reportColumn]);
                    }
                }

                table.AddRowEmpty();

                var transferRow = table.AddRow();

                foreach (var column in transferRow.Table.Columns)
                {
                    if (this.IsUebtragColumn(column.ReportColumn))
                    {
                        //Oberer Übertag
                        var transferCell = transferRow.Table.GetCell(transferRow, column);
                        var str = string.Empty;

                        List<decimal> list;
                        if (newRowUebertrag.TryGetValue(column.ReportColumn, out list))
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (i > 0) str += Environment.NewLine;

                                var val = list[i];

                                str += val.ToString("N2");
                            }
                        }

                        transferCell.Value = str;

                        transferCell.BorderTop = 1;
                        transferCell.BorderBottom = 1;
                        transferCell.BorderBottomDoubleLine = true;

                    }
                    else if (column.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        var transferCell = transferRow.Table.GetCell(transferRow, column);

                        if (column.ReportColumn.FixText.RepeatInSum && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(this.TableList.LanguageCulture)))
                        {
                            transferCell.Value = DataManager.CheckCuttingText(transferCell, column.ReportColumn.FixText.GetText(this.TableList.LanguageCulture));
                        }

                        if (column.ReportColumn.FixText.DisplayLikeValueColumn)
                        {
                            transferCell.BorderTop = 1;
                            transferCell.BorderBottom = 1;
                            transferCell.BorderBottomDoubleLine = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds source into sum element by element and grows sum where source is longer.
            /// Example: sum 1, 2 and source 10, 20, 30 become 11, 22, 30; entries of sum beyond the
            /// end of source stay as they are.
            /// </summary>
            private void SumListValues(List<decimal> sum, List<decimal> source)
            {
                var max = Math.Max(sum.Count, source.Count);

                for (int i = 0; i < max; i++)
                {
                    if (sum.Count <= i)
                    {
                        sum.Add(source[i]);
                    }
                    else if (source.Count > i)
                    {
                        sum[i] += source[i];
                    }
                }
            }

            /// <summary>
            /// Ermittlen die sichtbaren Positionen für die Anlagendokumentation
            /// </summary>
            private IEnumerable<GliederungCalculator.Positionwert> GetPrintablePositions(GliederungCalculator.Gliederungswerte gliederungswerte)
            {
                // Lazily yields the printable top-level positions of gliederungswerte.
                foreach (var pw in GetPrintablePositions(gliederungswerte.Positionen))
                {
                    yield return pw;
                }
            }

            /// <summary>
            /// Ermittlen die sichtbaren Positionen für die Anlagendokumentation
            /// </summary>
            private IEnumerable<GliederungCalculator.Positionwert> GetPrintablePositions(IEnumerable<GliederungCalculator.Positionwert> positions)
            {
                // Filters a list of positions with the GetPositionSum check switched on.
                return GetPrintablePositions(positions, true);
            }

            /// <summary>
            /// Filters lazily. A position qualifies when it has accounts or is a sum line, or, with
            /// checkVerdichtung, when it has sub-positions and GetPositionSum reports none of them
            /// printable. GetPositionSum calls back into this method for those sub-positions, so
            /// the check recurses down the tree, with results cached in positionSums.
            /// </summary>
            private IEnumerable<GliederungCalculator.Positionwert> GetPrintablePositions(IEnumerable<GliederungCalculator.Positionwert> positions, bool checkVerdichtung)
            {
                List<GliederungCalculator.Positionwert> ignoreFirstPosSums = null;

                foreach (var pw in positions)
                {
                    if ((pw.Konten.Count > 0 || pw.Position.IsSummenzeile) ||
                        (pw.Positionen.Count > 0 && // guess: the positions its accounts lead to are its sub-positions here
                        checkVerdichtung && 
                        GetPositionSum(pw))
                    )
                    {
                        bool ignoreItem = false;

                        if (this.settingsBilanz.ListeAnlSpiegel.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.KontosFirmenwerte)
                        {
                            // Outside account mode, the first qualifying position fixes a list of
                            // its own printable sub-positions, checked without compaction, and
                            // from then on only positions in that list are returned.
                            if (ignoreFirstPosSums == null)
                            {
                                ignoreFirstPosSums = new List<GliederungCalculator.Positionwert>();

                                foreach (GliederungCalculator.Positionwert innerPw in GetPrintablePositions(pw.Positionen, false))
                                {
                                    ignoreFirstPosSums.Add(innerPw);
                                }
                                
                                // With no such sub-positions the list is dropped, so the next
                                // qualifying position gets to set it. A sum line that does have
                                // them is not returned itself; the last of them is returned in its
                                // place.
                                if (ignoreFirstPosSums.Count == 0)
                                {
                                    ignoreFirstPosSums = null;
                                }
                                else if (pw.Position.IsSummenzeile)
                                {
                                    //wurde ignoriert, statt dessen wird der letzte Inner-Wert zurückgegeben
                                    yield return ignoreFirstPosSums[ignoreFirstPosSums.Count - 1];
                                    ignoreItem = true;
                                }
                            }

                            // The position that fixed the list is skipped unless it appears in
                            // that list, and so is any later position missing from it.
                            if (ignoreItem == false && ignoreFirstPosSums != null && !ignoreFirstPosSums.Contains(pw))
                                ignoreItem = true;
                        }

                        if (ignoreItem == false)
                            yield return pw;
                    }
                }
            }

            /// <summary>
            /// Every account of pw is returned, in stored order; none is filtered out here.
            /// </summary>
            private IEnumerable<GliederungCalculator.WertBase> GetPrintableKonten(GliederungCalculator.Positionwert pw)
            {
                foreach (var item in pw.Konten)
                {
                    yield return item;
                }
            }
            
            /// <summary>
            /// Distinct AfaWgKonto values of the account's assets, computed once per account and
            /// kept in kontoAfaKonten.
            /// </summary>
            private List<AfaWgKonto> GetKontoAfaKonten(GliederungCalculator.Positionkontenwert pkw)
            {
                List<AfaWgKonto> konten;

                if (!this.kontoAfaKonten.TryGetValue(pkw, out konten))
                {
                    this.kontoAfaKonten.Add(pkw, konten = pkw.Wirtschaftsgueter.Select(x => x.AfaWgKonto).Distinct().ToList());
                }

                // A new list is returned on each call, so a caller that changes it leaves the
                // cached list untouched.
                return new List<AfaWgKonto>(konten);
            }

            /// <summary>
            /// Ermittelt die sichtbaren Wirtschaftsgüter eines Kontos für die Anlagendokumentation
            /// </summary>
            private IEnumerable<GliederungCalculator.WertBase> GetPrintableWirtschaftsgueter(GliederungCalculator.Positionkontenwert pkw)
            {
                // Every asset of the account is returned, in stored order.
                foreach (var item in pkw.Wirtschaftsgueter)
                {
                    yield return item;
                }
            }

            /// <summary>
            /// Maps the settings' value source to the depreciation view: Steuerbilanz and
            /// Handelsbilanz map to their namesakes, and any other source maps to Anlagenbuch.
            /// </summary>
            private BetrachtungBilanz AfaBetrachtungBilanz
            {
                get
                {
                    if (this.settingsBilanz.WertHerkunft == BuchungBilanzTypen.Steuerbilanz)
                        return BetrachtungBilanz.Steuerbilanz;
                    if (this.settingsBilanz.WertHerkunft == BuchungBilanzTypen.Handelsbilanz)
                        return BetrachtungBilanz.Handelsbilanz;
                    return BetrachtungBilanz.Anlagenbuch;
                }
            }
            
            /// <summary>
            /// Returns true when pw has no sub-positions or none of them is printable, and false
            /// when at least one is. In KontosFirmenwerte mode it always returns false and caches
            /// nothing; otherwise the answer is cached per position in positionSums.
            /// </summary>
            private bool GetPositionSum(GliederungCalculator.Positionwert pw)
            {
                if (settingsBilanz.ListeAnlSpiegel.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.KontosFirmenwerte)
                {
                    bool ret;

                    if (!this.positionSums.TryGetValue(pw, out ret))
                    {
                        if (pw.Positionen.Count == 0)
                            ret = true;
                        else
                        {
                            // The loop only tests whether the lazy sequence yields anything and
                            // stops at the first item.
                            ret = true;
                            foreach (var innerPos in GetPrintablePositions(pw.Positionen))
                            {
                                ret = false;
                                break;
                            }
                        }

                        this.positionSums.Add(pw, ret);
                    }

                    return ret;
                }
                else
                    return false;
            }

            /// <summary>
            /// Reports where wert stands among its visible siblings: visibleIndex is its zero-based
            /// place, visibleCount the number of siblings, and the result is true only when wert
            /// was found. Siblings are the printable sub-positions of the parent for a position
            /// value, the assets of the owning account for an asset value, and the printable
            /// accounts of the position for any other value. Answers are cached per value in
            /// asChildInfos.
            /// </summary>
            private bool GetAsChildInfo(GliederungCalculator.WertBase wert, out int visibleIndex, out int visibleCount)
            {
                visibleIndex = -1;
                visibleCount = -1;

                var parentWert = wert.WerteListe.FindPositionswert(wert.Position);

                // Without a position value for wert's Position there is nothing to count; -1 and
                // -1 are returned and nothing is cached.
                if (parentWert == null) return false;

                KeyValuePair<int, int> valPair;

                if (!asChildInfos.TryGetValue(wert, out valPair))
                {
                    if (parentWert == wert)
                    {
                        // A top-level position has no siblings to count; this answer is not cached
                        // either.
                        if (parentWert.Parent == null) return false;

                        visibleIndex = -1;
                        visibleCount = 0;

                        foreach (var innerItem in GetPrintablePositions(parentWert.Parent.Positionen))
                        {
                            // GetPrintablePositions may return a deeper position in place of a sum
                            // line, so only items whose Parent is the same parent count as
                            // siblings.
                            if (innerItem.Parent == parentWert.Parent)
                            {
                                if (innerItem == parentWert)
                                    visibleIndex = visibleCount;

                                visibleCount++;
                            }
                        }
                    }
                    else if (wert is GliederungCalculator.KontenWgWert)
                    {
                        var kwgWert = wert as GliederungCalculator.KontenWgWert;

                        // The owning account is the first account of the position that holds an
                        // asset with the same AfaWg; when none matches, -1 and -1 are cached and
                        // false is returned.
                        var pkWert =
                            parentWert.Konten.Find(
                                        x => x.Wirtschaftsgueter.Exists(y => y.AfaWg == kwgWert.AfaWg));

                        if (pkWert != null)
                        {
                            visibleIndex = -1;
                            visibleCount = 0;

                            foreach (var innerItem in GetPrintableWirtschaftsgueter(pkWert))
                            {
                                if (innerItem == wert)
                                    visibleIndex = visibleCount;

                                visibleCount++;
                            }
                        }
                    }
                    else
                    {
                        visibleIndex = -1;
                        visibleCount = 0;

                        // For an account value, the siblings are all printable accounts of its
                        // position.
                        foreach (var innerItem in GetPrintableKonten(parentWert))
                        {
                            if (innerItem == wert)
                                visibleIndex = visibleCount;

                            visibleCount++;
                        }
                    }

                    valPair = new KeyValuePair<int, int>(visibleIndex, visibleCount);
                    this.asChildInfos.Add(wert, valPair);
                }

                visibleIndex = valPair.Key;
                visibleCount = valPair.Value;

                // Example: the second of three accounts yields index 1 and count 3 and returns
                // true; a value missing from the counted siblings keeps index -1 and returns
                // false.
                return visibleIndex != -1;
            }
            #endregion
        }
    }
}
