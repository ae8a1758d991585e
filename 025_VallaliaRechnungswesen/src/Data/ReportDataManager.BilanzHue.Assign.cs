/*
 * Builds the rows of one report listing, one per account, from precomputed per-column, per-account
 * values. Assign is the driver. For each account it writes a detail row, adds that account's
 * Umbuchung entries as italic rows below it via AssignUmbuchungen, and keeps running sums. When
 * the Kontenklasse changes it inserts a subtotal row through AssignSumRow, and after the last
 * account AssignSumGlobalRow adds the grand totals and a Gewinn/Verlust line. GetKontoValue and
 * GetBuchungValue turn stored values into display text and decimal originals, with Formula
 * evaluating calculated columns from the same per-account data. BilanzKke only stores the manager,
 * table list, report and settings passed to its constructor, plus a set of column fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using vallalia = Vallalia.Rechnungswesen.Data;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Rechnungswesen.Buchen;

using C1.C1Preview;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable, INotifyStatusChanged
	{
        public sealed partial class BilanzHue : ExtendedDataManager
        {
            /* ----------------------------------------------------------------------------------------------- */

            #region PassiveMethods

            private void Assign(List<IKontoSimple> konten,
                Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> columnKtoValues,
                Dictionary<ReportColumn, Dictionary<long, List<BuchungBilanzSeperated>>> columnBuchValues)
            {
                // sums holds the totals of the current Kontenklasse per column and is cleared
                // after each class subtotal row. sumsGlobal is never cleared and ends up holding
                // the totals over all accounts for the final block.
                Dictionary<ReportColumn, decimal> sums = new Dictionary<ReportColumn, decimal>();
                Dictionary<ReportColumn, decimal> sumsGlobal = new Dictionary<ReportColumn, decimal>();

                // The current table can be replaced mid-loop when the listing is split, so all
                // later detail, Umbuchung and sum rows go into whichever table is current at that
                // moment.
                ReportTable table = this.CreateTable();
                // -1 means no class seen yet. Only accounts found as Sachkonto update it; an
                // account without one keeps the previous class, and its values count toward that
                // class's sums.
                long kontoklasse = -1;
                foreach (IKontoSimple konto in konten)
                {
                    IKontoSimple ktoTmp = konto;
                    // The Sachkonto is looked up for the report's Mandant and Stichtag. A null
                    // result skips the class-change check for this account.
                    Sachkonto sachkonto = DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag)
                        .FindKontoById(ktoTmp.Id);
                    if (sachkonto != null)
                    {
                        long kontoKlasse = DataManager.GetKontoKontenklasse(this.TableList, sachkonto);
                        // The subtotal is written before the current account's row, so it is
                        // labelled with the previous class number. Example: classes 0, 0, 1 give a
                        // "Kontenklasse 0" row with the sums of the first two accounts just before
                        // the third account's row.
                        if (kontoklasse != -1 && kontoklasse != kontoKlasse)
                        {
                            this.AssignSumRow(table, sums, string.Format("Kontenklasse {0}", kontoklasse), true, false);
                            // Reset so the next class starts from zero; sumsGlobal keeps
                            // accumulating.
                            sums.Clear();
                            this.AutoSizeColumns();
                        }

                        kontoklasse = kontoKlasse;
                    }

                    // A split is only considered when a single table is not requested and the
                    // current table exceeds 4000 rows. The new table is created only if
                    // IsTableSplitFavorable agrees, using twice the default row height; otherwise
                    // rows keep being added to the same table.
                    if (!DataManager.IfPossibleGenerateOneTable && table.Rows.Count > 4000)
                    {
                        this.AutoSizeColumns();
                        if (this.IsTableSplitFavorable(table, this.DefaultRowHeight*2))
                        {
                            table = this.CreateTable();
                        }
                    }

                    // Every account gets a detail row, even when none of its columns yields a
                    // value.
                    ReportTableRow rowDetails = table.AddRow();
                    foreach (ReportTableColumn c in table.Columns)
                    {
                        ReportTableCell cell = table.GetCell(rowDetails, c);
                        // A value cell is filled only when the column has a value dictionary, that
                        // dictionary contains this account, and GetKontoValue succeeds. Otherwise
                        // the cell stays empty and nothing is added to the sums.
                        if (IsColumnKontoValue(c.ReportColumn.Type))
                        {
                            Dictionary<long, BuchungBilanzKontenwert> kontoUmbuchungen = null;
                            BuchungBilanzKontenwert kontenwert = null;
                            string valueDisplay = null;
                            object valueOriginal = null;
                            if (columnKtoValues.TryGetValue(c.ReportColumn, out kontoUmbuchungen)
                                && kontoUmbuchungen.TryGetValue(konto.Id, out kontenwert)
                                && GetKontoValue(kontenwert, c.ReportColumn.Type, this.TableList.InTEuro, out valueDisplay, out valueOriginal))
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, valueDisplay);
                                #region Aktionssummen

                                // The sum is taken from the display string parsed back into a
                                // decimal, so it carries the two-decimal rounding and any TEuro
                                // scaling of the display. If parsing fails, valOriginal is 0 and
                                // adds nothing.
                                if (c.ReportColumn.Type.IsSumCol)
                                {
                                    decimal valOriginal;
                                    decimal.TryParse(valueDisplay, out valOriginal);
                                    // The first value for a column creates its entry and later
                                    // values add to it. The same is done for the global dictionary
                                    // below.
                                    if (!sums.ContainsKey(c.ReportColumn))
                                    {
                                        sums.Add(c.ReportColumn, valOriginal);
                                    }
                                    else
                                    {
                                        sums[c.ReportColumn] += valOriginal;
                                    }
                                    if (!sumsGlobal.ContainsKey(c.ReportColumn))
                                    {
                                        sumsGlobal.Add(c.ReportColumn, valOriginal);
                                    }
                                    else
                                    {
                                        sumsGlobal[c.ReportColumn] += valOriginal;
                                    }
                                }

                                #endregion
                            }
                        }

                        else if (c.ReportColumn.Type == ReportColumnType.KontoNr)
                        {
                            // The account object is attached as Userdata to the number and name
                            // cells.
                            cell.Value = DataManager.CheckCuttingText(cell, konto.DisplayNummer);
                            cell.Userdata = konto;
                        }
                        else if (c.ReportColumn.Type == ReportColumnType.KontoBez)
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, DataManager.GetKontoBez(this.TableList, konto));
                            cell.Userdata = konto;
                        }

                        else if (c.ReportColumn.Type == ReportColumnType.Calculation)
                        {
                            string valueDisplay;
                            object valueOriginal;
                            // The column formula is evaluated against this account's values in
                            // other columns of the same table.
                            if (this.Formula(table, c, TableList.InTEuro, konto, columnKtoValues, out valueDisplay,
                                out valueOriginal))
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, valueDisplay);
                                // A calculated value only enters the sums when the formula allows
                                // summing; it is parsed from its display text the same way as the
                                // value columns.
                                if (c.ReportColumn.Formula.IsSumAllowed)
                                {
                                    decimal valOriginal;
                                    decimal.TryParse(valueDisplay, out valOriginal);
                                    if (!sums.ContainsKey(c.ReportColumn))
                                    {
                                        sums.Add(c.ReportColumn, valOriginal);
                                    }
                                    else
                                    {
                                        sums[c.ReportColumn] += valOriginal;
                                    }
                                    if (!sumsGlobal.ContainsKey(c.ReportColumn))
                                    {
                                        sumsGlobal.Add(c.ReportColumn, valOriginal);
                                    }
                                    else
                                    {
                                        sumsGlobal[c.ReportColumn] += valOriginal;
                                    }
                                }
                            }
                        }
                        else if (c.ReportColumn.Type == ReportColumnType.FixText)
                        {
                            // Fixed text is written only when a non-empty text exists for the
                            // report's language culture.
                            if (!string.IsNullOrEmpty(c.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, c.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                            }
                        }
                    }

                    // The account's Umbuchung rows follow directly after its detail row and before
                    // any later subtotal.
                    this.AssignUmbuchungen(ref table, konto, columnBuchValues);
                }

                // Closing subtotal for the last class, without the trailing empty row. It is
                // skipped when no class was ever found or no sum was collected.
                if (kontoklasse != -1 && sums.Count > 0)
                {
                    AssignSumRow(table, sums, string.Format("Kontenklasse {0}", kontoklasse), false, false);
                    sums.Clear();
                    this.AutoSizeColumns();
                }

                // The grand total block is always appended, even when sumsGlobal is empty.
                this.AssignSumGlobalRow(table, sumsGlobal);

                this.AutoSizeColumnsReset();
                // Column widths are reset and computed again once all rows, including the total
                // block, exist.
                this.AutoSizeColumns();
            }

            private void AssignUmbuchungen(ref ReportTable table, IKontoSimple konto,
                Dictionary<ReportColumn, Dictionary<long, List<BuchungBilanzSeperated>>> columnBuchValues)
            {
                // Keyed by Nummer: entries from all Umbuchung columns are merged, an entry whose
                // number was already seen is dropped (the first one is kept), and the rows come
                // out in ascending number order.
                SortedDictionary<long, BuchungBilanzSeperated> alleUmbuchungen = new SortedDictionary<long, BuchungBilanzSeperated>();
                ReportTableColumn firstBuchCol = null;
                ReportTableColumn lastBuchCol = null;
                foreach (ReportTableColumn c in table.Columns)
                {
                    if (IsColumnBuchungValue(c.ReportColumn.Type))
                    {
                        // firstBuchCol and lastBuchCol are the first and last visible Umbuchung
                        // columns. Hidden Umbuchung columns still contribute their entries.
                        if (firstBuchCol == null && c.Visible)
                        {
                            firstBuchCol = c;
                        }
                        if (c.Visible)
                        {
                            lastBuchCol = c;
                        }

                        Dictionary<long, List<BuchungBilanzSeperated>> kontoUmbuchungen = null;
                        List<BuchungBilanzSeperated> umbuchungen = null;
                        if (columnBuchValues.TryGetValue(c.ReportColumn, out kontoUmbuchungen)
                            && kontoUmbuchungen.TryGetValue(konto.Id, out umbuchungen))
                        {
                            foreach (BuchungBilanzSeperated umbuchung in umbuchungen)
                            {
                                if (!alleUmbuchungen.ContainsKey(umbuchung.Nummer))
                                {
                                    alleUmbuchungen.Add(umbuchung.Nummer, umbuchung);
                                }
                            }
                        }
                    }
                }

                // With no entries for this account, nothing is added, not even the empty separator
                // rows.
                if (alleUmbuchungen.Count == 0)
                {
                    return;
                }

                //----- Gegenkonto- & Nummern-Spalte bestimmen
                ReportTableColumn gkontoCol = null;
                ReportTableColumn nummerCol = null;
                if (firstBuchCol != null)
                {
                    // Walks left from just before the first visible Umbuchung column. The nearest
                    // visible column becomes the Gegenkonto column and the next visible one the
                    // number column. Example: visible A, B, C, then UmbSoll gives gkontoCol C and
                    // nummerCol B.
                    for (int i = firstBuchCol.Index - 1; i >= 0; i--)
                    {
                        if (table.Columns[i].Visible)
                        {
                            if (gkontoCol == null)
                            {
                                gkontoCol = table.Columns[i];
                            }
                            else if (nummerCol == null)
                            {
                                nummerCol = table.Columns[i];
                            }
                        }
                    }
                }

                //----- Text-Spalte bzw. Colspan bestimmen
                ReportTableColumn textCol = null;
                int colSpan = 0;
                // A text column is only used with MitUmbuchungenUndText. It is the first visible
                // column right of the last Umbuchung column, and colSpan is the number of columns
                // after it. Example: 8 columns and a text column at index 5 give colSpan 2.
                if (lastBuchCol != null && this.settingsBilanz.ListeHue.MitUmbuchungen ==
                    ReportSettingsBilanz.BilanzPrintUmbuchungen.MitUmbuchungenUndText)
                {
                    for (int i = lastBuchCol.Index + 1; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].Visible)
                        {
                            textCol = table.Columns[i];
                            colSpan = table.Columns.Count - 1 - i;
                            break;
                        }
                    }
                }

                // An empty row separates the entry block from the surrounding account rows on both
                // sides.
                table.AddRowEmpty();
                foreach (BuchungBilanzSeperated umbuchung in alleUmbuchungen.Values)
                {
                    ReportTableRow row = table.AddRow();
                    foreach (ReportTableColumn c in table.Columns)
                    {
                        ReportTableCell cell = table.GetCell(row, c);
                        // Each cell is cleared and set to italic first, so columns with no role
                        // stay blank and the entries are set apart from account rows.
                        cell.Value = string.Empty;
                        cell.FontStyle = FontStyle.Italic;

                        // Umbuchung columns take the entry's own Soll, Haben or Saldo value from
                        // GetBuchungValue; a failed lookup leaves the cell empty.
                        if (IsColumnBuchungValue(c.ReportColumn.Type))
                        {
                            string valueDisplay = null;
                            object valueOriginal = null;
                            if (GetBuchungValue(umbuchung, c.ReportColumn.Type, TableList.InTEuro, out valueDisplay, out valueOriginal))
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, valueDisplay);
                            }
                        }

                        else if (c == gkontoCol)
                        {
                            // The Gegenkonto is resolved by GKontoId. If it is not found, the cell
                            // is empty and Userdata is null.
                            var gkonto = DataManager.GetKonto(table.ParentList, umbuchung.GKontoId);
                            cell.Value = DataManager.CheckCuttingText(cell, gkonto == null ? string.Empty : gkonto.DisplayNummer);
                            cell.Userdata = gkonto;
                        }
                        else if (c == nummerCol)
                        {
                            cell.Value = umbuchung.Nummer.ToString();
                        }
                        else if (c == textCol)
                        {
                            // The text cell spans colSpan columns and is left aligned, so long
                            // entry texts can use the space to its right.
                            cell.ColSpan = colSpan;
                            cell.Value = DataManager.CheckCuttingText(cell, umbuchung.Text);
                            cell.AlignmentHorz = ReportAlignmentHorz.Left;
                        }
                    }
                }
                table.AddRowEmpty();
            }

            private void AssignSumRow(ReportTable table, Dictionary<ReportColumn, decimal> sums, string sumBezeichnung,
                bool emptyLineAbove, bool doubleLine)
            {
                //----- Summenzeilen
                table.AddRowEmpty();
                // An empty row always precedes the sum row. When emptyLineAbove is true, a further
                // empty row is added after it.
                ReportTableRow rowSum = table.AddRow();
                foreach (ReportTableColumn c in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(rowSum, c);
                    // FixText columns show their text only when RepeatInSum is set, and get
                    // borders only when DisplayLikeValueColumn is set. All other columns always
                    // get top and bottom borders.
                    if (c.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        if (c.ReportColumn.FixText.RepeatInSum
                            && !string.IsNullOrEmpty(c.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, c.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                        }
                        if (c.ReportColumn.FixText.DisplayLikeValueColumn)
                        {
                            cell.BorderTop = 1;
                            cell.BorderBottom = 1;
                            cell.BorderBottomDoubleLine = doubleLine;
                        }
                    }
                    else
                    {
                        cell.BorderTop = 1;
                        cell.BorderBottom = 1;
                        cell.BorderBottomDoubleLine = doubleLine;
                        // The KontoBez column carries the label; columns with a collected sum show
                        // it as N2. Any other non-FixText column keeps only its borders.
                        if (c.ReportColumn.Type == ReportColumnType.KontoBez)
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, sumBezeichnung);
                        }
                        else if (sums.ContainsKey(c.ReportColumn))
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, sums[c.ReportColumn].ToString("N2"));
                        }
                    }
                }
                if (emptyLineAbove)
                {
                    //----- "Leerzeile"
                    table.AddRowEmpty();
                }
            }

            private void AssignSumGlobalRow(ReportTable table, Dictionary<ReportColumn, decimal> sums)
            {
                // These four totals and their columns feed the Gewinn/Verlust row and the last row
                // below.
                decimal sumAktivaOriginal = 0;
                decimal sumPassivaOriginal = 0;
                decimal sumAufwandOriginal = 0;
                decimal sumErtragOriginal = 0;
                ReportTableColumn hueAktivaColumn = null;
                ReportTableColumn huePassivaColumn = null;
                ReportTableColumn hueAufwandColumn = null;
                ReportTableColumn hueErtragColumn = null;
                ReportTableColumn columnText = null;

                //----- leere Zeile
                table.AddRowEmpty();

                // FixText columns are handled after all three total rows exist, so their text and
                // borders can be set per row position. rows keeps the three rows in order.
                List<ReportTableColumn> columnsFixTextMultiRow = new List<ReportTableColumn>();
                List<ReportTableRow> rows = new List<ReportTableRow>();

                //----- Summenzeilen
                ReportTableRow rowGlobalSum = table.AddRow();
                // First row: the plain totals of every summed column, with a top border on each
                // non-FixText column.
                rows.Add(rowGlobalSum);
                foreach (ReportTableColumn c in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(rowGlobalSum, c);
                    if (c.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        columnsFixTextMultiRow.Add(c);
                    }
                    else
                    {
                        cell.BorderTop = 1;
                        if (c.ReportColumn.Type == ReportColumnType.KontoBez)
                        {
                            // Every KontoBez column shows "Gesamt", but only the first one is
                            // remembered for the Gewinn/Verlust label.
                            cell.Value = DataManager.CheckCuttingText(cell, "Gesamt"); 
                            if (columnText == null)
                            {
                                columnText = c;
                            }
                        }
                        else if (sums.ContainsKey(c.ReportColumn))
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, sums[c.ReportColumn].ToString("N2"));
                        }
                    }

                    // For each Hue type, only the first column that has a sum is tracked, and a
                    // later column of the same type is not added again. The tracked total is
                    // therefore that single column's sum.
                    if (c.ReportColumn.Type == ReportColumnType.HueAktiva)
                    {
                        if (hueAktivaColumn == null || hueAktivaColumn == c)
                        {
                            decimal val;
                            if (sums.TryGetValue(c.ReportColumn, out val))
                            {
                                sumAktivaOriginal += val;
                                hueAktivaColumn = c;
                                continue;
                            }
                        }
                    }
                    if (c.ReportColumn.Type == ReportColumnType.HuePassiva)
                    {
                        if (huePassivaColumn == null || huePassivaColumn == c)
                        {
                            decimal val;
                            if (sums.TryGetValue(c.ReportColumn, out val))
                            {
                                sumPassivaOriginal += val;
                                huePassivaColumn = c;
                                continue;
                            }
                        }
                    }
                    if (c.ReportColumn.Type == ReportColumnType.HueAufwand)
                    {
                        if (hueAufwandColumn == null || hueAufwandColumn == c)
                        {
                            decimal val;
                            if (sums.TryGetValue(c.ReportColumn, out val))
                            {
                                sumAufwandOriginal += val;
                                hueAufwandColumn = c;
                                continue;
                            }
                        }
                    }
                    if (c.ReportColumn.Type == ReportColumnType.HueErtrag)
                    {
                        if (hueErtragColumn == null || hueErtragColumn == c)
                        {
                            decimal val;
                            if (sums.TryGetValue(c.ReportColumn, out val))
                            {
                                sumErtragOriginal += val;
                                hueErtragColumn = c;
                                continue;
                            }
                        }
                    }
                }

                // Second row: the result of the period. ergebnisdifferenz is income minus expense.
                // Example: Ertrag 1,000 and Aufwand 1,200 give -200, the label "Verlust" and
                // 200.00 in the Aufwand column.
                rowGlobalSum = table.AddRowEmpty();
                rows.Add(rowGlobalSum);
                decimal ergebnisdifferenz = sumErtragOriginal - sumAufwandOriginal;
                if (columnText != null)
                {
                    ReportTableCell cell = table.GetCell(rowGlobalSum, columnText);
                    cell.Value = DataManager.CheckCuttingText(cell, ergebnisdifferenz < 0 ? "Verlust" : "Gewinn");
                }
                // A zero difference counts as "Gewinn" and shows 0.00 in the Ertrag column. If the
                // matching column does not exist, no amount is written, only the label.
                if (ergebnisdifferenz >= 0 && hueErtragColumn != null)
                {
                    ReportTableCell cell = table.GetCell(rowGlobalSum, hueErtragColumn);
                    cell.Value = DataManager.CheckCuttingText(cell, ergebnisdifferenz.ToString("N2"));
                }
                else if (ergebnisdifferenz < 0 && hueAufwandColumn != null)
                {
                    ReportTableCell cell = table.GetCell(rowGlobalSum, hueAufwandColumn);
                    cell.Value = DataManager.CheckCuttingText(cell, (0 - ergebnisdifferenz).ToString("N2"));
                }

                // Third row: the closing totals, with a double bottom line under every non-FixText
                // column.
                rowGlobalSum = table.AddRowEmpty();
                rows.Add(rowGlobalSum);
                foreach (ReportTableColumn c in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(rowGlobalSum, c);
                    if (c.ReportColumn.Type != ReportColumnType.FixText)
                    {
                        cell.BorderBottom = 1;
                        cell.BorderBottomDoubleLine = true;

                        if (sums.ContainsKey(c.ReportColumn))
                        {
                            // Only the column that received the profit or loss line gets it added
                            // to its grand total; every other column repeats its plain sum. On a
                            // loss the difference is negative, so subtracting it
                            // raises the expense total by the loss amount.
                            if (c == hueErtragColumn && ergebnisdifferenz >= 0)
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, (sums[c.ReportColumn] + ergebnisdifferenz).ToString("N2"));
                            }
                            else if (c == hueAufwandColumn && ergebnisdifferenz < 0)
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, (sums[c.ReportColumn] - ergebnisdifferenz).ToString("N2"));
                            }
                            else
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, sums[c.ReportColumn].ToString("N2"));
                            }
                        }
                    }
                }

                // FixText cells get their repeated text in all three rows. With
                // DisplayLikeValueColumn, the first row also gets the top border and the last row
                // the double bottom line, framing the block like the value columns.
                foreach (ReportTableColumn c in columnsFixTextMultiRow)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        ReportTableCell cell = c.Table.GetCell(rows[i], c);
                        if (c.ReportColumn.FixText.RepeatInSum
                            && !string.IsNullOrEmpty(c.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, c.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                        }
                        if (c.ReportColumn.FixText.DisplayLikeValueColumn)
                        {
                            if (i == 0)
                            {
                                cell.BorderTop = 1;
                            }
                            else if (i == rows.Count - 1)
                            {
                                cell.BorderBottom = 1;
                                cell.BorderBottomDoubleLine = true;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Erstellt eine neue Tabelle in <see cref="TableList"/>; bei der ersten Tabelle mit allen Spaltentiteln
            /// </summary>
            /// <returns>Erstellte Tabelle</returns>
            private ReportTable CreateTable()
            {
                ReportTable table;
                // Only the first table gets computed column titles. Later tables are created with
                // the last existing table passed in.
                if (TableList.Tables.Count == 0)
                {
                    table = TableList.AddTable();
                    DataManager.CalculateColumnTitles(table);
                }
                else
                {
                    table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
                }
                return table;
            }

            private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, IKontoSimple konto,
                Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> columnValues, out string valueDisplay,
                out object valueOriginal)
            {
                // Returns false with both outputs null when the column is not a calculation or its
                // formula is empty.
                string formula = (column.ReportColumn.Formula.Formula).Trim();
                if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }

                // Replaces each column reference in the formula with this account's value in that
                // column. A column missing from the table gives "!Unbekannte Spaltenangabe!"; a
                // missing or failed value gives "0". Values are parsed from display text, so TEuro
                // scaling and two-decimal rounding carry into the formula.
                Converter<ReportColumn, string> convertColumnValue =
                    delegate(ReportColumn item)
                    {
                        ReportTableColumn col = table.FindColumn(item);
                        if (col == null)
                        {
                            return "!Unbekannte Spaltenangabe!";
                        }

                        Dictionary<long, BuchungBilanzKontenwert> columnKontoValues;
                        if (!columnValues.TryGetValue(col.ReportColumn, out columnKontoValues))
                        {
                            return "0";
                        }

                        BuchungBilanzKontenwert kontenwert;
                        if (!columnKontoValues.TryGetValue(konto.Id, out kontenwert))
                        {
                            return "0";
                        }

                        string valueDisp;
                        object valueOrig;
                        if (!this.GetKontoValue(kontenwert, col.ReportColumn.Type, inTEuro, out valueDisp, out valueOrig))
                        {
                            return "0";
                        }

                        decimal valOrig;
                        decimal.TryParse(valueDisp, out valOrig);
                        
                        return valOrig.ToString();
                    };
                // The formula is substituted first, then the resulting string is evaluated.
                // Success and both outputs come from GetFormulaValue.
                formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, convertColumnValue);
                return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
            }

            private bool GetKontoValue(BuchungBilanzKontenwert kontenwert, ReportColumnType col, bool inTEuro, out string valueDisplay, out object valueOriginal)
            {
                // The four Hue types are all derived from the account's Saldo. Each value goes to
                // at most one side, depending on its sign and on whether the account is assigned
                // to Bilanz or GuV.
                if (col == ReportColumnType.HueAktiva || col == ReportColumnType.HuePassiva ||
                    col == ReportColumnType.HueAufwand || col == ReportColumnType.HueErtrag)
                {
                    if (!DataManager.GetKontoValue(kontenwert, ReportColumnType.Saldo, inTEuro, out valueDisplay, out valueOriginal) ||
                        !(valueOriginal is decimal))
                    {
                        return false;
                    }
                    Sachkonto konto = DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag)
                        .FindKontoById(kontenwert.KontoId);
                    decimal valueDisp = (decimal)valueOriginal;
                    if (konto != null)
                    {
                        // For Para4Abs3 Gewinnermittlung the BilanzGuv43 assignment is used,
                        // otherwise BilanzGuv.
                        Kontenzuordnung gewinnermittlung = this.TableList.Wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3
                            ? konto.CurrentDaten.BilanzGuv43
                            : konto.CurrentDaten.BilanzGuv;
                        // Example: a Bilanz account with Saldo 500 gives Aktiva 500.00 and Saldo
                        // -300 gives Passiva 300.00. A GuV account with Saldo 200 gives Aufwand
                        // and -150 gives Ertrag 150.00. Zero lands on Aktiva or Aufwand.
                        if (col == ReportColumnType.HueAktiva && gewinnermittlung == Kontenzuordnung.Bilanz && valueDisp >= 0)
                        {
                            valueDisplay = valueDisp.ToString("N2");
                            valueOriginal = valueDisp;
                            return true;
                        }
                        if (col == ReportColumnType.HuePassiva && gewinnermittlung == Kontenzuordnung.Bilanz && valueDisp < 0)
                        {
                            valueDisp = 0 - valueDisp;
                            valueDisplay = valueDisp.ToString("N2");
                            valueOriginal = valueDisp;
                            return true;
                        }
                        if (col == ReportColumnType.HueAufwand && gewinnermittlung == Kontenzuordnung.GuV && valueDisp >= 0)
                        {
                            valueDisplay = valueDisp.ToString("N2");
                            valueOriginal = valueDisp;
                            return true;
                        }
                        if (col == ReportColumnType.HueErtrag && gewinnermittlung == Kontenzuordnung.GuV && valueDisp < 0)
                        {
                            valueDisp = 0 - valueDisp;
                            valueDisplay = valueDisp.ToString("N2");
                            valueOriginal = valueDisp;
                            return true;
                        }
                    }

                    // An unknown account, or a column on the other side of the sign or assignment,
                    // yields no value, so that cell stays empty.
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }

                // All other column types are delegated unchanged to the manager.
                return DataManager.GetKontoValue(kontenwert, col, inTEuro, out valueDisplay, out valueOriginal);
            }

            private bool IsColumnKontoValue(ReportColumnType column)
            {
                // The three Umb types are also Buchung columns. They get an account-level value in
                // the detail row and per-entry values in the rows added by AssignUmbuchungen.
                return column == ReportColumnType.Eb
                       || column == ReportColumnType.JvzSoll || column == ReportColumnType.JvzHaben
                       || column == ReportColumnType.Saldo
                       || column == ReportColumnType.UmbSoll || column == ReportColumnType.UmbHaben
                       || column == ReportColumnType.HueAktiva || column == ReportColumnType.HuePassiva
                       || column == ReportColumnType.HueAufwand || column == ReportColumnType.HueErtrag
                       || column == ReportColumnType.UmbSaldo;
            }

            private bool GetBuchungValue(BuchungBilanzSeperated buchung, ReportColumnType col, bool inTEuro, out string valueDisplay, out object valueOriginal)
            {
                if (buchung == null) throw new ArgumentNullException("buchung");

                // Soll entries give their Betrag, Haben entries 0. Values are divided by 1000 for
                // TEuro. Example: Soll Betrag 12,340 in TEuro gives 12.34. valueOriginal keeps the
                // unrounded quotient.
                if (col == ReportColumnType.UmbSoll)
                {
                    decimal valueDisp = (buchung.SollHaben == SollHabenKennzeichen.Soll
                        ? buchung.Betrag
                        : 0) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = valueDisp.ToString("N2");
                    valueOriginal = valueDisp;
                    return true;
                }
                if (col == ReportColumnType.UmbHaben)
                {
                    decimal valueDisp = (buchung.SollHaben == SollHabenKennzeichen.Haben
                        ? buchung.Betrag
                        : 0) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = valueDisp.ToString("N2");
                    valueOriginal = valueDisp;
                    return true;
                }
                // Saldo keeps Soll amounts positive and turns Haben amounts negative, with the
                // same TEuro scaling.
                if (col == ReportColumnType.UmbSaldo)
                {
                    decimal valueDisp = (buchung.SollHaben == SollHabenKennzeichen.Soll
                        ? buchung.Betrag
                        : -buchung.Betrag) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = valueDisp.ToString("N2");
                    valueOriginal = valueDisp;
                    return true;
                }

                // Any other column type is delegated to the manager's per-entry lookup.
                return DataManager.GetBuchungSeperateValue(TableList, buchung, col, inTEuro, out valueDisplay, out valueOriginal);
            }

            private bool IsColumnBuchungValue(ReportColumnType column)
            {
                // These three types mark the columns whose values come from individual Umbuchung
                // entries.
                return column == ReportColumnType.UmbSoll || column == ReportColumnType.UmbHaben
                    || column == ReportColumnType.UmbSaldo;
            }

            #endregion

            /* ----------------------------------------------------------------------------------------------- */

            #region Vererbungen

            protected override void Dispose(bool disposing)
            {
                // The references are only released on explicit disposal, before the base class
                // disposes.
                if (disposing)
                {
                    reportBilanz = null;
                    settingsBilanz = null;
                }

                base.Dispose(disposing);
            }

            #endregion
        }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed partial class BilanzKke : ExtendedDataManager
        {
            /* ----------------------------------------------------------------------------------------------- */

            #region Construction + Destruction

            internal BilanzKke(ReportDataManager dataManager, ReportTableList tableList, ReportBilanz reportBilanz,
                ReportSettingsBilanz settingsBilanz)
                : base(dataManager, tableList)
            {
                // Report and settings are fixed at construction, since both fields are readonly in
                // this class.
                this.reportBilanz = reportBilanz;
                this.settingsBilanz = settingsBilanz;
            }

            #endregion

            /* ----------------------------------------------------------------------------------------------- */

            #region Properties

            private readonly ReportBilanz reportBilanz;
            private readonly ReportSettingsBilanz settingsBilanz;
            private ReportColumn colBezeichnung = null;
            private ReportColumn colAnfangsbestand = null;
            private ReportColumn colErhoehung = null;
            private ReportColumn colVerminderung = null;
            private ReportColumn colEinlagen = null;
            private ReportColumn colEntnahmen = null;
            private ReportColumn colUebertragung = null;
            private ReportColumn colErgebnisanteil = null;
            private ReportColumn colUmbuchungen = null;
            private ReportColumn colAndere = null;
            private ReportColumn colEndbestand = null;

            #endregion
        }
    }
}
