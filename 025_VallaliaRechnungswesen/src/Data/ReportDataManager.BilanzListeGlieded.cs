/*
 * Turns an ordered list of balance-sheet positions into one or more report tables. Assign writes a
 * row per position and then adds child rows through AssignKonten, AssignDavonPositionen or
 * AssignGruppensummenInHauptspalte, depending on the listing settings. Each helper returns the
 * rows it added, and Assign uses them to decide which rows move together when it starts a new
 * table at an area (Bereich) change or when the current table grows too large. The shared fields
 * uebertrag and positionSums are cleared at the start, and uebertrag is cleared again at every
 * area break. After the loop, CheckTitleVorspalte blanks empty pre-column headings, and
 * Assign43Sonstige may add a separate table of remaining moved accounts.
 */
using Vallalia.Rechnungswesen.Calculations;
using System;
using System.Collections.Generic;
using System.Drawing;
using Vallalia.Rechnungswesen.Design;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Xbrl;
using System.Linq;
using DrariRia;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable
    {
        //------------------------------------------------------------------------
        public sealed partial class BilanzGlied : ExtendedDataManager
        //------------------------------------------------------------------------
        {
            /// <summary>
            /// The table parameter is the table being filled and is reassigned whenever a new table
            /// is created, so every later row goes into the newest table. checkVorspalteTitle is
            /// passed unchanged to every CheckTitleVorspalte call.
            /// </summary>
            private void Assign(ReportTable table, List<GliederungCalculator.IPositionwert> posList, bool checkVorspalteTitle)
            {
                // Both shared collections are emptied before the first position so that totals
                // from an earlier call cannot show up in this run.
                uebertrag.Clear();
                positionSums.Clear();

                // Maps each position to the row written for it in the current table only. The map
                // is cleared whenever a new table starts, so a lookup for a position placed in an
                // earlier table then fails.
                var posRows = new Dictionary<GliederungCalculator.IPositionwert, ReportTableRow>();
                // The dictionaries are used as sets (their values stay null). With PrintNewPage, a
                // change from one of these areas to one in unternehmenBereiche starts a new table
                // for non-XBRL lists.
                var privBereiche = new Dictionary<GliederungBereich, object>(2) { { GliederungBereich.Aktiva, null }, { GliederungBereich.Passiva, null } };
                // Target areas for the PrintNewPage break. Example: previous position in Passiva,
                // current one in AktivaBereich, so a new table begins.
                var unternehmenBereiche = new Dictionary<GliederungBereich, object>(2) { { GliederungBereich.AktivaBereich, null }, { GliederungBereich.PassivaBereich, null }, { GliederungBereich.AktivaPrivat, null } };
                // For non-XBRL lists, a change between two areas that are both in this set stays
                // in the same table. A change that involves any other area starts a new table.
                var nochNichtlErsteBereiche =
                        new Dictionary<GliederungBereich, object>(4)
                        {
                            { GliederungBereich.Aktiva, null },
                            { GliederungBereich.Passiva, null },
                            { GliederungBereich.AktivaCapitalAccount, null },
                            { GliederungBereich.AktivaBereich, null },
                            { GliederungBereich.PassivaBereich, null },
                            { GliederungBereich.AktivaPrivat, null },
                        };
                // Null on the first pass, so the first position can never trigger an area break.
                GliederungCalculator.IPositionwert posPrevious = null;
                for (int posIndex = 0; posIndex < posList.Count; posIndex++)
                {
                    var pos = posList[posIndex];

                    // For a position that does not implement IWertBaseXbrl, the cast gives null,
                    // the comparison is false, and so the flag is false.
                    bool imBerichtsjahrGewonneneGeschaeftsjahrfremdeAktienChanged =
                            (pos as GliederungCalculator.IWertBaseXbrl)?.XbrlSection == Vallalia.Rechnungswesen.Xbrl.XBRLSections.Bilanz
                            || (pos as GliederungCalculator.IWertBaseXbrl)?.XbrlSection == Vallalia.Rechnungswesen.Xbrl.XBRLSections.Bilanz;

                    // True only for positions in the XBRL section AktivaCapitalAccount. It keeps
                    // such positions in the current table in the second break branch.
                    bool imBerichtsjahrGewonneneGeschaeftsjahrfremdeAktien =
                            (pos as GliederungCalculator.IWertBaseXbrl)?.XbrlSection == Vallalia.Rechnungswesen.Xbrl.XBRLSections.AktivaCapitalAccount;

                    // The same Bilanz-section test applied to the previous position. The first
                    // branch uses it to detect the step into the Bilanz section.
                    bool posPrevImBerichtsjahrGewonneneGeschaeftsjahrfremdeAktienChanged =
                            (posPrevious as GliederungCalculator.IWertBaseXbrl)?.XbrlSection == Vallalia.Rechnungswesen.Xbrl.XBRLSections.Bilanz
                            || (posPrevious as GliederungCalculator.IWertBaseXbrl)?.XbrlSection == Vallalia.Rechnungswesen.Xbrl.XBRLSections.Bilanz;

                    // Bereich is nullable, so a change from or to a null area also counts as a
                    // change.
                    if (posPrevious != null && posPrevious.Bereich != pos.Bereich)
                    {
                        // A null area becomes the enum default so that it can be looked up in the
                        // area sets.
                        var bereichPrevious = posPrevious.Bereich.GetValueOrDefault();
                        var bereich = pos.Bereich.GetValueOrDefault();

                        // First break rule, used only with the PrintNewPage setting. For non-XBRL
                        // lists it applies when going from a private area to a business area. For
                        // XBRL lists it applies when the previous position was outside the Bilanz
                        // section and the current one is inside it.
                        if (settingsBilanz.ListeGlied.SteuerlGew == ReportSettingsBilanz.BilanzPrintSteuerlGewinn.PrintNewPage
                                && ((!pos.WerteListe.IsXbrl && privBereiche.ContainsKey(bereichPrevious) && unternehmenBereiche.ContainsKey(bereich))
                                    || (pos.WerteListe.IsXbrl && !posPrevImBerichtsjahrGewonneneGeschaeftsjahrfremdeAktienChanged && imBerichtsjahrGewonneneGeschaeftsjahrfremdeAktienChanged)))
                        {
                            // Neue Seite bei Bereichswechsel von Privat auf UV
                            var tablePrev = table;
                            // The carried-over totals and the position rows are dropped because
                            // the new table starts without carry-over and rows of the old table
                            // can no longer be moved. The finished previous table is then checked
                            // for empty pre-column headings.
                            this.uebertrag.Clear();
                            posRows.Clear();
                            table = this.CreateTable(pos);
                            this.CheckTitleVorspalte(tablePrev, checkVorspalteTitle);
                        }
                        else if ((!pos.WerteListe.IsXbrl && !(nochNichtlErsteBereiche.ContainsKey(bereichPrevious) && nochNichtlErsteBereiche.ContainsKey(bereich)))
                                || (pos.WerteListe.IsXbrl && !imBerichtsjahrGewonneneGeschaeftsjahrfremdeAktienChanged && !imBerichtsjahrGewonneneGeschaeftsjahrfremdeAktien))
                        {
                            // Neue Seite bei Bereichswechsel
                            var tablePrev = table;
                            // Second break rule. For non-XBRL lists it applies unless both areas
                            // belong to nochNichtlErsteBereiche. For XBRL lists it applies when
                            // the current position is in neither the Bilanz nor the
                            // AktivaCapitalAccount section. Example: Aktiva to Passiva stays in
                            // one table, while Aktiva to an area outside the set starts a new one.
                            this.uebertrag.Clear();
                            posRows.Clear();
                            table = this.CreateTable(pos);
                            this.CheckTitleVorspalte(tablePrev, checkVorspalteTitle);
                        }
                    }

                    posPrevious = pos;

                    // Adds a blank separator row only when data rows already exist beyond the
                    // header rows, so the first position of a table follows the headers directly.
                    if (table.Rows.Count > table.RowHeaders.Count)
                    {
                        table.AddRowEmpty();
                    }

                    // Dictionary.Add throws if the same position is added twice to one table, so
                    // each position may appear only once between table breaks.
                    var rowPos = table.AddRow();
                    this.SetCellValue(rowPos, pos);
                    posRows.Add(pos, rowPos);

                    // Collects the child rows written under this position. The table-break logic
                    // below moves these rows together with their position.
                    List<ReportTableRow> rowsAdded = new List<ReportTableRow>();
                    // OhneSummen lists the printable accounts under the position, including a sum
                    // row. Otherwise the davon rows and the group-sum row may be added.
                    if (settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.OhneSummen)
                    {
                        rowsAdded = this.AssignKonten(pos, table, rowPos, this.GetPrintableKonten(pos).ToList(), true);
                    }
                    else
                    {
                        if (settingsBilanz.ListeGlied.AnzeigeDavonPositionen)
                        {
                            // This call replaces the empty list. The group-sum rows below are
                            // appended to it.
                            rowsAdded = this.AssignDavonPositionen(table, rowPos, pos);
                        }

                        if (this.GruppensummenInHauptspalte)
                        {
                            rowsAdded.AddRange(this.AssignGruppensummenInHauptspalte(table, rowPos, pos));
                        }
                    }

                    // Column widths are recomputed before IsTableToLarge measures the table.
                    this.AutoSizeColumns();
                    // Both values are two default row heights. deltaHeigth is the reserve for the
                    // size test, and rowHeight is passed to GetTransferRows.
                    var deltaHeigth = (int)DefaultRowHeight * 2;
                    var rowHeight = (int)DefaultRowHeight * 2;
                    // A table break for size happens only when several tables are allowed,
                    // carry-over is not switched off, and the table exceeds its limit even with
                    // the reserve.
                    if (!DataManager.IfPossibleGenerateOneTable
                            && !settingsBilanz.ListeGlied.OhneUebertrag
                            && this.IsTableToLarge(table, deltaHeigth))
                    {
                        // A position without child rows that is the last one, or whose successor
                        // is in another area, stays in the oversized table and no transfer is
                        // made.
                        if (rowsAdded.Count <= 0)
                        {
                            if (posIndex >= posList.Count - 1)
                            {
                                continue;
                            }
                            if (pos.Bereich != posList[posIndex + 1].Bereich)
                            {
                                continue;
                            }
                        }
                        // The anchor is the previous position and its row in this table. The
                        // posRows lookup leaves vorspaltenRow null when the previous position is
                        // already in an earlier table.
                        var vorspaltenPos = posIndex > 0 ? posList[posIndex - 1] : null;
                        ReportTableRow vorspaltenRow = null;
                        if (vorspaltenPos != null)
                        {
                            posRows.TryGetValue(vorspaltenPos, out vorspaltenRow);
                        }
                        // True while rowPos still has to be put in front of the rows to move. It
                        // is set to false where the collected rows already contain rowPos.
                        bool addedRowPos = true;

                        // Case 1: no child rows, same area, and the position is as deep as or
                        // deeper than the previous one, or is a sum line. It moves along with its
                        // predecessor.
                        if (rowsAdded.Count <= 0 && (vorspaltenRow != null) && (vorspaltenPos.Bereich == pos.Bereich)
                                && (this.GetEbene(pos) >= this.GetEbene(vorspaltenPos) || pos.IsPositionSummenzeile))
                        {
                            // Only when the anchor is at most 5 rows above. Example: anchor at
                            // index 20, rowPos at 23, difference 3, so rows 20 to the end of the
                            // table (rowPos included) are collected.
                            if ((rowPos.Index - vorspaltenRow.Index) <= 5)
                            {
                                for (int rowIndex = vorspaltenRow.Index; rowIndex < table.Rows.Count; rowIndex++)
                                {
                                    rowsAdded.Add(table.Rows[rowIndex]);
                                }

                                addedRowPos = false;
                            }
                        }
                        else if (rowsAdded.Count <= 0 && (vorspaltenRow != null) && (vorspaltenPos.Bereich == pos.Bereich)
                                && this.GetEbene(pos) < this.GetEbene(vorspaltenPos))
                        {
                            // Case 2: the position is shallower than its predecessor. The position
                            // two back becomes the anchor if it is still in this table, is
                            // shallower than the predecessor, and has the same area. Otherwise
                            // there is no anchor, and only rowPos is collected.
                            if (posIndex - 2 > 0
                                        && posRows.ContainsKey(posList[posIndex - 2])
                                        && (this.GetEbene(vorspaltenPos) > this.GetEbene(posList[posIndex - 2]))
                                        && pos.Bereich == posList[posIndex - 2].Bereich)
                            {
                                vorspaltenPos = posList[posIndex - 2];
                                vorspaltenRow = posRows[posList[posIndex - 2]];
                            }
                            else
                            {
                                vorspaltenPos = null;
                                vorspaltenRow = null;
                            }

                            rowsAdded.Add(rowPos);
                            addedRowPos = false;
                        }

                        // With fewer than 5 collected rows and an anchor shallower than the
                        // position, everything from the anchor row to the table end is moved. The
                        // anchor may first step back to the position two back under the same
                        // conditions as in case 2.
                        if (rowsAdded.Count < 5 && vorspaltenRow != null && this.GetEbene(pos) > this.GetEbene(vorspaltenPos))
                        {
                            if (posIndex - 2 > 0
                                    && posRows.ContainsKey(posList[posIndex - 2])
                                    && (this.GetEbene(vorspaltenPos) > this.GetEbene(posList[posIndex - 2]))
                                    && (pos.Bereich == posList[posIndex - 2].Bereich))
                            {
                                vorspaltenPos = posList[posIndex - 2];
                                vorspaltenRow = posRows[posList[posIndex - 2]];
                            }

                            var rows = new List<ReportTableRow>();
                            for (int rowIndex = vorspaltenRow.Index; rowIndex < table.Rows.Count; rowIndex++)
                            {
                                rows.Add(table.Rows[rowIndex]);
                            }

                            // CreateTableWithTransfer returns the new table, which becomes the
                            // current table for all following positions.
                            table = this.CreateTableWithTransfer(pos, table, rows);
                        }
                        else
                        {
                            // Few rows: the collected rows are moved as they are, with rowPos put
                            // first when it is not already included. Example: 3 davon rows become
                            // 4 moved rows with rowPos on top.
                            if (rowsAdded.Count < 5)
                            {
                                if (addedRowPos)
                                {
                                    rowsAdded.Insert(0, rowPos);
                                }

                                var rows = new List<ReportTableRow>();
                                foreach (var vs in rowsAdded)
                                {
                                    rows.Add(vs);
                                }

                                table = this.CreateTableWithTransfer(pos, table, rows);
                            }
                            else
                            {
                                // Five or more rows: GetTransferRows chooses from rowPos and its
                                // children which rows to move, using the two-row height.
                                if (addedRowPos && rowsAdded.Count > 0)
                                {
                                    rowsAdded.Insert(0, rowPos);
                                }

                                var transferRows = this.GetTransferRows(pos, table, rowsAdded, rowHeight);
                                table = this.CreateTableWithTransfer(pos, table, transferRows);
                            }
                        }

                        // Repeats the transfer, without reserve, while the newest table is still
                        // too large. The counter allows at most 51 extra transfers, and the loop
                        // stops earlier when GetTransferRows finds nothing to move.
                        int infiniteLoopBreak = 0;
                        while (this.IsTableToLarge(table, 0) && infiniteLoopBreak <= 50)
                        {
                            var currentTransferRows = this.GetTransferRows(pos, table, new List<ReportTableRow>(), rowHeight);
                            if (currentTransferRows.Count == 0)
                            {
                                break;
                            }

                            infiniteLoopBreak++;

                            table = this.CreateTableWithTransfer(pos, table, currentTransferRows);
                        }

                        // As a result, the next position finds no anchor row and cannot pull rows
                        // from before this break.
                        posRows.Clear(); // Löscht die nicht mehr sichtbaren Seiten.
                    }
                }

                // Sizing and the heading check for the last table run after the loop. The same is
                // done again once the optional extra table exists.
                this.AutoSizeColumns();
                this.CheckTitleVorspalte(table, checkVorspalteTitle);

                var tableCont43neSonstige = this.Assign43Sonstige();
                if (tableCont43neSonstige != null)
                {
                    this.CheckTitleVorspalte(tableCont43neSonstige, checkVorspalteTitle);
                }

                this.AutoSizeColumns();
                this.CheckTitleVorspalte(table, checkVorspalteTitle);
            }

            /// <summary>
            /// For each pre-column (a key of vorspalteSaldo), the heading text is cleared when no
            /// non-header row of that column has a value, is its own merge start cell, holds an
            /// inner table, or holds an image. Nothing is done when the check is switched off or
            /// the table has no header caption row.
            /// </summary>
            private void CheckTitleVorspalte(ReportTable table, bool checkVorspalteTitle)
            {
                if (!checkVorspalteTitle || table.RowHeaderCaption == null)
                {
                    return;
                }

                foreach (ReportTableColumn column in table.Columns)
                {
                    if (this.vorspalteSaldo.ContainsKey(column.ReportColumn))
                    {
                        bool vorspalteTitle = true;

                        foreach (ReportTableRow row in table.Rows)
                        {
                            if (!row.IsHeaderCaption)
                            {
                                var cell = table.GetCell(row, column);
                                if (!String.IsNullOrEmpty(cell.Value) || (cell == cell.MergeStartCell) || cell.InnerTable != null || cell.Image != null)
                                {
                                    vorspalteTitle = false;
                                    break;
                                }
                            }
                        }

                        if (vorspalteTitle)
                        {
                            table.GetCell(table.RowHeaderCaption, column).Value = String.Empty;
                        }
                    }
                }
            }

            /// <summary>
            /// Builds the extra table only for Einzelunternehmen profit determination with
            /// OhneSummen, BezeichnungOhneEinrueckung, and neither the Aktiva nor the Passiva flag
            /// set in Bereiche. It returns null otherwise, or when no accounts are found.
            /// </summary>
            private ReportTable Assign43Sonstige()
            {
                if (TableList.Wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Einzelunternehmen
                            && this.settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.OhneSummen
                            && this.settingsBilanz.ListeGlied.BezeichnungOhneEinrueckung
                            && (this.settingsBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aktiva | ReportSettingsBilanz.BilanzBereiche.Passiva)) == 0)
                {
                    // Gets the remaining accounts and their totals for all periods in
                    // ZeitraumList.
                    var cont43neSonstige = Gliederungswerte.Get43SonstigeKonten(Gliederungswerte.ZeitraumList);
                    if (cont43neSonstige.Konten.Count > 0)
                    {
                        // The first flat position in Aktiva, Passiva or AktivaCapitalAccount
                        // serves only as the template that CreateTable builds the extra table
                        // from.
                        GliederungCalculator.IPositionwert posFirst = null;
                        foreach (var pos in Gliederungswerte.GetFlatPositions())
                        {
                            if (pos.Bereich == GliederungBereich.Aktiva || pos.Bereich == GliederungBereich.Passiva
                                    || pos.Bereich == GliederungBereich.AktivaCapitalAccount)
                            {
                                posFirst = pos;
                                break;
                            }
                        }

                        var tableCont43neSonstige = this.CreateTable(posFirst);
                        // The heading row has only the fixed caption, in bold, in each
                        // Bezeichnung2 column.
                        var rowPos = tableCont43neSonstige.AddRowEmpty();
                        foreach (ReportTableColumn column in rowPos.Table.Columns)
                        {
                            if (column.ReportColumn.Type == Rechnungswesen.Design.ReportColumnType.Bezeichnung2)
                            {
                                var cell = tableCont43neSonstige.GetCell(rowPos, column);
                                cell.FontStyle = System.Drawing.FontStyle.Bold;
                                this.SetCellBezeichnung(cell, String.Empty, "Sonstige bewegte Konten", true, 0);
                            }
                        }

                        rowPos = tableCont43neSonstige.AddRow();
                        // No sum row is requested here, because the total is written as its own
                        // row below.
                        this.AssignKonten(cont43neSonstige, tableCont43neSonstige, rowPos, cont43neSonstige.Konten.OfType<GliederungCalculator.IWertBase>().ToList(), false);

                        // The total row gets the values of the account group, and its Bezeichnung2
                        // text is cleared so that only the amounts remain.
                        rowPos = tableCont43neSonstige.AddRow();
                        this.SetCellValue(rowPos, cont43neSonstige);
                        foreach (ReportTableColumn column in rowPos.Table.Columns)
                        {
                            if (column.ReportColumn.Type == Rechnungswesen.Design.ReportColumnType.Bezeichnung2)
                            {
                                var cell = tableCont43neSonstige.GetCell(rowPos, column);
                                cell.Value = string.Empty;
                            }
                        }

                        return tableCont43neSonstige;
                    }
                }

                return null;
            }

            /// <summary>
            /// Adds a blank row, one row per account and, with MitPersonenkonten, one row for each
            /// printable personal account under a position-assigned account. It returns all added
            /// rows, including the blank one. An empty account list adds nothing and leaves rowPos
            /// unchanged.
            /// </summary>
            private List<ReportTableRow> AssignKonten(GliederungCalculator.IWertBase kontenPos, ReportTable table, ReportTableRow rowPos, List<GliederungCalculator.IWertBase> kontenKapital, bool withSumRow)
            {
                List<ReportTableRow> addedRows = new List<ReportTableRow>();
                if (kontenKapital.Count == 0)
                {
                    return addedRows;
                }

                addedRows.Add(table.AddRowEmpty());

                // Counts account rows plus personal-account rows. A sum row is added only when
                // this count is above 1.
                int kontoCount = 0;

                foreach (var kk in kontenKapital)
                {
                    var rowKont = table.AddRow();
                    this.SetCellValue(rowKont, kk);
                    addedRows.Add(rowKont);
                    kontoCount++;

                    if (this.settingsBilanz.ListeGlied.MitPersonenkonten)
                    {
                        if (kk is GliederungCalculator.IPositionkontenwert positionZuordnung)
                        {
                            foreach (var pk in this.GetPrintablePersonenkonten(positionZuordnung))
                            {
                                rowKont = table.AddRow();
                                this.SetCellValue(rowKont, pk);
                                addedRows.Add(rowKont);
                                kontoCount++;
                            }
                        }
                    }
                }

                if (kontenKapital.Count > 0)
                {
                    // Without a Vorspalte column, the position's values move from rowPos to the
                    // optional sum row under the accounts. Example: 3 accounts with withSumRow
                    // give a sum row with rowPos's values and a top border in carry-over columns,
                    // and rowPos's calculated cells are emptied. With one account, the values are
                    // just emptied.
                    if ((this.settingsBilanz.ListeGlied.ExtraColumns & ReportSettingsBilanz.BilanzExtraColumns.Vorspalte) == 0)
                    {
                        ReportTableRow sumRow = null;
                        if (withSumRow && kontoCount > 1)
                        {
                            sumRow = table.AddRow();
                            addedRows.Add(sumRow);
                        }

                        foreach (ReportTableColumn column in rowPos.Table.Columns)
                        {
                            if (this.IsColumnCalcValue(column.ReportColumn, kontenPos) || column.ReportColumn.Type == Rechnungswesen.Design.ReportColumnType.Calculation)
                            {
                                var cell = rowPos.Table.GetCell(rowPos, column);
                                if (sumRow != null)
                                {
                                    var cellSum = sumRow.Table.GetCell(sumRow, sumRow.Table.Columns[column.Index]);
                                    cellSum.Value = cell.Value;

                                    if (this.IsUebtragColumn(column.ReportColumn, kontenPos))
                                    {
                                        cellSum.BorderTop = 1;
                                    }
                                }

                                cell.Value = String.Empty;
                            }
                        }
                    }
                    else
                    {
                        // With a Vorspalte column, no sum row is made. The position row's
                        // pre-column, saldo and calculated cells are emptied so that the values
                        // appear only on the account rows.
                        foreach (ReportTableColumn column in rowPos.Table.Columns)
                        {
                            if (this.saldoVorspalte.ContainsKey(column.ReportColumn))
                            {
                                rowPos.Table.GetCell(rowPos, column).Value = string.Empty;
                            }
                            else if (this.vorspalteSaldo.ContainsKey(column.ReportColumn))
                            {
                                rowPos.Table.GetCell(rowPos, column).Value = string.Empty;
                            }
                            else if (this.IsColumnCalcValue(column.ReportColumn, kontenPos) || column.ReportColumn.Type == Rechnungswesen.Design.ReportColumnType.Calculation)
                            {
                                rowPos.Table.GetCell(rowPos, column).Value = string.Empty;
                            }
                        }
                    }
                }

                return addedRows;
            }

            /// <summary>
            /// Sums the davon amounts of the visible Sachkonto accounts of the position and all its
            /// descendants, for each davon number. It then writes two rows per davon number: a text
            /// row and an amount row. The amounts are per current and prior year.
            /// </summary>
            private List<ReportTableRow> AssignDavonPositionen(ReportTable table, ReportTableRow rowPos, GliederungCalculator.IPositionwert pw)
            {
                var rowsAdded = new List<ReportTableRow>();

                if (pw.Bereich == null)
                {
                    return rowsAdded;
                }

                // No davon rows unless GetPositionSum returns true for this position.
                if (!this.GetPositionSum(pw))
                {
                    return rowsAdded;
                }

                var pws = new List<GliederungCalculator.IPositionwert>() { pw };
                pws.AddRange(pw.GetFlatPositions());

                var mandantRechtsform = TableList.Mandant.FindRechtsform(TableList.Stichtag);

                var anzeigenVorjahr = false;
                var anzeigenAktuell = false;
                // A SortedDictionary keeps the rows in DavonNr order. For each number, the array
                // holds the current-year sum at [0] and the prior-year sum at [1].
                var davons = new SortedDictionary<int, DavonPositionen>();
                var sumByDavon = new Dictionary<int, decimal[]>();
                foreach (var wert in pws)
                {
                    if (wert.Bereich == null || wert.PositionDavonPosition == GliederungJahresansicht.None /* no "davon" lines for this position */)
                    {
                        continue;
                    }

                    foreach (var posZuordnung in wert.Konten)
                    {
                        if (!posZuordnung.IsVisible)
                        {
                            continue;
                        }

                        if (!(posZuordnung.Konto is Sachkonto konto) || konto.CurrentDaten.DavonPositionen.Count == 0)
                        {
                            continue;
                        }

                        foreach (var column in this.reportBilanz.Columns)
                        {
                            // Only yearly Saldo columns of the current year (0) or prior year (-1)
                            // whose values count for this account contribute.
                            if (!IsColumnCalcValue(column, posZuordnung) || column.Type != ReportColumnType.Saldo || column.Time.Type != ReportTimeTypes.Year || !(column.Time.RangeYear >= -1 && column.Time.RangeYear <= 0))
                            {
                                continue;
                            }

                            if (!this.settingsBilanz.ListeGlied.AnzeigeDavonPositionenVorjahr && column.Time.RangeYear == -1)
                            {
                                continue;
                            }

                            // Records which years have contributed. This decides which parts
                            // appear in the amount text.
                            anzeigenAktuell = anzeigenAktuell || column.Time.RangeYear == 0;
                            anzeigenVorjahr = anzeigenVorjahr || column.Time.RangeYear == -1;

                            foreach (var davon in konto.CurrentDaten.DavonPositionen)
                            {
                                // A Default davon is always kept. BilRUG is kept only on BilRUG
                                // positions, IstRUG only on other positions, and any other value
                                // is skipped.
                                if (davon.BilRUG != BooleanDefaultable.Default
                                        && ((davon.BilRUG != BooleanDefaultable.BilRUG || !wert.IsPositionBilRUG)
                                            && (davon.BilRUG != BooleanDefaultable.IstRUG || wert.IsPositionBilRUG)))
                                {
                                    continue;
                                }

                                bool zeigeMitVorzeichen = false;
                                // The display rule depends on the client's legal form, or on its
                                // default when none is found for the key date. It decides for
                                // which areas the davon is shown. Values not listed leave
                                // zeigeMitVorzeichen false.
                                switch (davon.GetAnzeige(mandantRechtsform?.Rechtsform?.RF ?? default))
                                {
                                    case Anzeigebereiche.AktivagruppenVorzeichenVerkehrt:
                                        zeigeMitVorzeichen = wert.Bereich.Value == GliederungBereich.AktivaBilanz;
                                        break;

                                    case Anzeigebereiche.PassivagruppenVorzeichenVerkehrt:
                                        zeigeMitVorzeichen = (wert.Bereich.Value == GliederungBereich.AktivaBilanz || wert.Bereich.Value == GliederungBereich.Aktiva
                                                || wert.Bereich.Value == GliederungBereich.Passiva);
                                        break;

                                    case Anzeigebereiche.Aktivagruppen:
                                        zeigeMitVorzeichen = (wert.Bereich.Value == GliederungBereich.AktivaBilanz || wert.Bereich.Value == GliederungBereich.PassivaBilanz);
                                        break;

                                    case Anzeigebereiche.Passiva:
                                        zeigeMitVorzeichen = (wert.Bereich.Value == GliederungBereich.Aktiva || wert.Bereich.Value == GliederungBereich.Passiva);
                                        break;

                                    case Anzeigebereiche.Immer:
                                        zeigeMitVorzeichen = true;
                                        break;

                                    case Anzeigebereiche.StGlAKVorzeichenVerkehrt:
                                        zeigeMitVorzeichen = wert.Bereich.Value == GliederungBereich.PassivaBilanz;
                                        break;

                                    case Anzeigebereiche.StGlPVorzeichenVerkehrt:
                                        zeigeMitVorzeichen = (wert.Bereich.Value == GliederungBereich.PassivaBilanz || wert.Bereich.Value == GliederungBereich.Aktiva
                                                || wert.Bereich.Value == GliederungBereich.Passiva);
                                        break;
                                }

                                if (zeigeMitVorzeichen)
                                {
                                    // The first match registers the davon and a zeroed sum array
                                    // for its number. Later matches with the same number only add
                                    // to the sums.
                                    if (!davons.ContainsKey(davon.DavonNr))
                                    {
                                        davons.Add(davon.DavonNr, davon);
                                        sumByDavon.Add(davon.DavonNr, new decimal[2]);
                                    }

                                    // Amounts are added only for columns that have a period in
                                    // zeitraeume.
                                    if (this.zeitraeume.ContainsKey(column))
                                    {
                                        if (column.Time.RangeYear == 0)
                                        {
                                            sumByDavon[davon.DavonNr][0] += posZuordnung.GetWert(this.zeitraeume[column]);
                                        }
                                        else if (column.Time.RangeYear == -1)
                                        {
                                            sumByDavon[davon.DavonNr][1] += posZuordnung.GetWert(this.zeitraeume[column]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (davons.Count == 0)
                {
                    return rowsAdded;
                }

                // The davon texts are loaded in the report language only when a culture is set.
                if (TableList.LanguageCulture != null)
                {
                    DataManager.Pool.GetManager<SachkontenManager>().LoadDavonPositionenLanguages(davons.Values, false);
                }

                // Despite its name, this holds the index of the Bezeichnung2 column in this table.
                // There are no davon rows when the table lacks that column or the report has none.
                int nummerierungBreite = -1;
                foreach (var column in this.reportBilanz.Columns)
                {
                    if (column.Type == ReportColumnType.Bezeichnung2)
                    {
                        var cBez = table.FindColumn(column);
                        if (cBez == null)
                        {
                            return rowsAdded;
                        }

                        nummerierungBreite = cBez.Index;
                        break;
                    }
                }

                if (nummerierungBreite < 0)
                {
                    return rowsAdded;
                }

                // With indentation and a shown numbering, a single space stands in the numbering
                // slot so that davon texts line up with the position text.
                var nummerLeer = string.Empty;
                if (!this.settingsBilanz.ListeGlied.BezeichnungOhneEinrueckung)
                {
                    if (pw.NumerierungAnzeigen && !string.IsNullOrEmpty(pw.Numerierung))
                    {
                        nummerLeer = " ";
                    }
                }

                uint ebene = this.GetEbeneWidth(pw);
                // The font is one point smaller from size 8 up. Example: 9 becomes 8, while 7
                // stays 7.
                float fontSize = this.settingsBilanz.FontSize >= 8 ? this.settingsBilanz.FontSize - 1 : this.settingsBilanz.FontSize;
                var colBez = table.Columns[nummerierungBreite];

                foreach (var davon in davons.Values)
                {
                    var row = table.AddRowEmpty();
                    rowsAdded.Add(row);
                    var cellBez = table.GetCell(row, colBez);
                    cellBez.FontSize = fontSize;
                    string text = string.Empty;
                    if (this.settingsBilanz.ListeGlied.BezeichnungOhneUmbruch)
                    {
                        text = "- " + Vallalia.Common.Strings.RemoveLineBreaks(davon.GetDavonText(TableList.LanguageCulture));
                    }
                    else
                    {
                        text = "- " + davon.GetDavonText(TableList.LanguageCulture);
                    }

                    this.SetCellBezeichnung(cellBez, nummerLeer, text, false, ebene);

                    row = table.AddRowEmpty();
                    rowsAdded.Add(row);
                    cellBez = table.GetCell(row, colBez);
                    cellBez.FontSize = fontSize;
                    cellBez.FontStyle = System.Drawing.FontStyle.Italic;
                    string betragText = string.Empty;
                    if (anzeigenAktuell)
                    {
                        // In TEUR the sum is divided by 1000 and formatted with two decimals in
                        // the current culture. Example: 12345.6 gives the value 12.35 after the
                        // TEUR prefix.
                        betragText = (TableList.InTEuro ? "TEUR " : "EUR ") + (sumByDavon[davon.DavonNr][0] / (TableList.InTEuro ? 1000M : 1M)).ToString("N2");
                    }

                    if (anzeigenVorjahr)
                    {
                        // The prior-year part is appended. When only the prior year contributed,
                        // the text begins with the " / VJ: " part.
                        betragText += " / VJ: " + (sumByDavon[davon.DavonNr][1] / (TableList.InTEuro ? 1000M : 1M)).ToString("N2");
                    }

                    this.SetCellBezeichnung(cellBez, nummerLeer, betragText, false, ebene);
                }

                return rowsAdded;
            }

            /// <summary>
            /// Under a position that is the last of two or more groups, it adds one row with the
            /// parent's calculated values and top borders. In every other case it returns an empty
            /// list.
            /// </summary>
            private List<ReportTableRow> AssignGruppensummenInHauptspalte(ReportTable table, ReportTableRow rowPos, GliederungCalculator.IPositionwert pw)
            {
                var rowsAdded = new List<ReportTableRow>();

                if (pw.Bereich == null || pw.Parent == null)
                {
                    return rowsAdded;
                }

                if (!this.IsValidVorspalteWert(pw))
                {
                    return rowsAdded;
                }

                if (!this.IsGruppensumme(pw, out int currentGroup, out int groupsCount))
                {
                    return rowsAdded;
                }

                // currentGroup is zero-based. Example: with groupsCount 3, only currentGroup 2
                // adds the row.
                if (groupsCount <= 1 || currentGroup != groupsCount - 1)
                {
                    return rowsAdded;
                }

                var rowLast = table.AddRow();
                rowsAdded.Add(rowLast);
                foreach (ReportTableColumn column in rowPos.Table.Columns)
                {
                    bool calcColumn = column.ReportColumn.Type == Rechnungswesen.Design.ReportColumnType.Calculation;
                    if (calcColumn || this.IsColumnCalcValue(column.ReportColumn, pw.Parent))
                    {
                        // When GetCalcValue succeeds, the text written is errMeldung as returned
                        // by CheckCuttingText.
                        if (this.GetCalcValue(pw.Parent, column.ReportColumn, TableList.InTEuro, true, calcColumn, out var errMeldung, out object calcWert))
                        {
                            var cell = rowLast.Table.GetCell(rowLast, rowLast.Table.Columns[column.Index]);
                            cell.Value = DataManager.CheckCuttingText(cell, errMeldung);
                            // The top border is left off the saldoVorspalte columns when group
                            // sums are shown in the main column.
                            if (!this.GruppensummenInHauptspalte || !this.saldoVorspalte.ContainsKey(column.ReportColumn))
                            {
                                cell.BorderTop = 1;
                            }
                        }
                    }

                    // Pre-columns get the top border even when no value was written to them.
                    if (this.GruppensummenInHauptspalte && this.vorspalteSaldo.ContainsKey(column.ReportColumn))
                    {
                        var cell = rowLast.Table.GetCell(rowLast, rowLast.Table.Columns[column.Index]);
                        cell.BorderTop = 1;
                    }
                }

                return rowsAdded;
            }
        }
    }
}
