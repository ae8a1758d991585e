/*
 * Builds the tables of a balance sheet and income statement outline report and fills their rows
 * cell by cell. CreateTable sets up the column layout for the first table: saldo pre-columns, then
 * generated columns such as prior years, each placed after a narrow spacer. It then fixes titles
 * and alignment and attaches area-specific headers and footers. When a table overflows,
 * GetTransferRows chooses trailing rows to move, and CreateTableWithTransfer opens the next table
 * with carry-over lines. SetCellValue writes one row per column type and records carry-over
 * amounts in the shared uebertrag dictionary, keyed by row. CreateTableWithTransfer later re-keys
 * that dictionary or sums it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.C1Zip;
using Vallalia.ActiveDesktop;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.PC2.BilGlied;
using Vallalia.Rechnungswesen.PC2.Design;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Auswertungs-Datengenerator für Bilanzgliederung (Bilanz und GuV)
        /// </summary>
        public sealed partial class BilanzGlied : ExtendedDataManager
        {
            #region Table

            /// <summary>
            /// Erstellt neue oder eine weitere Tabelle für Bilanzgliederung
            /// </summary>
            /// <param name="curPos">aktuelle Position</param>
            /// <returns>neue Tabelle</returns>
            private ReportTable CreateTable(GliederungCalculator.IPositionwert curPos)
            {
                ReportTable table;
                // Only the first table goes through the column setup below. Later tables are added
                // by passing the last table in the list to AddTable and skip straight to the
                // header and footer choice.
                if (TableList.Tables.Count > 0)
                {
                    table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
                }
                else
                {
                    // erstellen
                    table = TableList.AddTable();
                    // vorher die Saldo
                    if (this.saldoVorspalte.Count > 0)
                    {
                        // Each report column that has a saldo pre-column gets that pre-column
                        // inserted at the index where the matching column currently sits.
                        foreach (ReportColumn rc in this.saldoVorspalte.Keys)
                        {
                            // oldCol is used without a null check, so every key of saldoVorspalte
                            // must have a column in the freshly added table.
                            ReportTableColumn oldCol = table.FindColumn(rc);
                            ReportTableColumn newCol = table.InsertColumn(this.saldoVorspalte[rc], oldCol.Index);
                            // Columnname in Header schreiben (hier nur bei der Saldo)
                            if (table.RowHeaderCaption != null && !string.IsNullOrEmpty(this.saldoVorspalte[rc].GetTitle(TableList.LanguageCulture)))
                            {
                                // The pre-column title goes only into the caption header row, and
                                // only when the title is non-empty in the report language.
                                table.GetCell(table.RowHeaderCaption, newCol).Value = this.saldoVorspalte[rc].GetTitle(TableList.LanguageCulture);
                            }
                        }
                    }
                    // Collects the header cells of prior-year columns with their year offset.
                    // Their titles are recalculated in one pass once all columns exist.
                    var calcTm = new Dictionary<ReportTableCell, int>();
                    // zusätzliche Spalten erstellen, zB Vorjahreswerte
                    foreach (createTableColumns createColumns in this.CreateTableColumns())
                    {
                        // Iterates over a snapshot because InsertColumn changes table.Columns
                        // inside the loop. Each generator takes a fresh snapshot, so columns added
                        // by earlier generators are visible to later ones.
                        foreach (ReportTableColumn curCol in new List<ReportTableColumn>(table.Columns))
                        {
                            // The generator receives zeitraeume so it can look up the period of
                            // the source column. CreateTableColumnsVj returns nothing for a column
                            // without an entry.
                            foreach (KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum> col in createColumns(table, curCol.ReportColumn, this.zeitraeume))
                            {
                                // Each generated column goes directly after curCol with a spacer
                                // in front: curCol, spacer, new. Because every pair is inserted at
                                // curCol.Index + 1, later pairs land before earlier ones.
                                ReportTableColumn colBlank = table.InsertColumn(this.CreateTableColumnZwischenraum(), curCol.Index + 1);
                                ReportTableColumn newCol = table.InsertColumn(col.Key, colBlank.Index + 1);
                                // Header schreiben
                                foreach (ReportTableRow headerRow in table.RowHeaders)
                                {
                                    // The test reads the title of the source column, not the
                                    // generated one. Generated columns under an untitled source
                                    // column therefore get an empty caption.
                                    if (!string.IsNullOrEmpty(curCol.ReportColumn.GetTitle(TableList.LanguageCulture)) && headerRow.IsHeaderCaption)
                                    {
                                        table.GetCell(headerRow, newCol).Value = col.Key.GetTitle(TableList.LanguageCulture);
                                        // Delegate equality holds only when createColumns refers
                                        // to the same method on this instance, so only prior-year
                                        // caption cells are recorded.
                                        if (createColumns == new createTableColumns(CreateTableColumnsVj))
                                        {
                                            // RangeYear is negative here, for example -1 for the
                                            // previous year, and is stored as a plain int for the
                                            // title recalculation.
                                            calcTm.Add(table.GetCell(headerRow, newCol), (int)col.Key.Time.RangeYear);
                                        }
                                    }
                                    else
                                    {
                                        // andere Kopfzeilen leeren
                                        table.GetCell(headerRow, newCol).Value = string.Empty;
                                    }
                                }

                                // Zeitraum merken
                                if (col.Value.IsValid)
                                {
                                    // Only valid periods are stored. Dictionary.Add throws if
                                    // col.Key is already present, so each generator must return
                                    // new column objects.
                                    this.zeitraeume.Add(col.Key, col.Value);
                                }
                            }
                        }
                    }
                    if (calcTm.Count > 0)
                    {
                        // Runs only if at least one prior-year caption was recorded, so reports
                        // without prior years skip the title recalculation.
                        DataManager.CalculateColumnTitlesChangeYear(TableList, calcTm);
                    }

                    // Breite anpassen
                    table.AutoSizeExpandablePageColumns();

                    // Non-description columns are aligned to the bottom. Caption-row cells are
                    // reset to top alignment, regular font and no borders, after all inserted
                    // columns exist.
                    foreach (ReportTableColumn col in table.Columns)
                    {
                        if (col.ReportColumn.Type != ReportColumnType.Bezeichnung2)
                        {
                            col.AlignmentVert = ReportAlignmentVert.Bottom;
                        }
                        foreach (ReportTableRow row in table.RowHeaders)
                        {
                            if (row.IsHeaderCaption)
                            {
                                ReportTableCell cell = table.GetCell(row, col);
                                cell.AlignmentVert = ReportAlignmentVert.Top;
                                cell.FontStyle = FontStyle.Regular;
                                cell.BorderLeft = 0;
                                cell.BorderRight = 0;
                                cell.BorderTop = 0;
                                cell.BorderBottom = 0;
                            }
                        }
                    }

                    // Titel ersetzen
                    DataManager.CalculateColumnTitles(table);
                }

                // Kopf- und Fußzeile je Bereich
                if (curPos != null)
                {
                    // Aktiv or Passiv areas, or an XBRL position in the balance sheet section, get
                    // the balance sheet header and footer ids. Non-XBRL values fail the safe cast
                    // and fall through to the area test. Both branches also require Bereich to
                    // have a value.
                    if (curPos.Bereich.HasValue && (curPos.Bereich.Value == GliederungBereich.Aktiv || curPos.Bereich.Value == GliederungBereich.Passiv || ((curPos as GliederungCalculator.IWertBaseXbrl)?.HasXbrlPosition == true && (((GliederungCalculator.IWertBaseXbrl)curPos).XbrlPosition.Xbrl.SectionType == XBRLSections.Bilanz || ((GliederungCalculator.IWertBaseXbrl)curPos).XbrlPosition.Xbrl.SectionType == XBRLSections.Bilanz))))
                    {
                        TableList.AddAlternateHeaderFooter(table, true, settingsBilanz.ListeGlied.HeaderBilId);
                        TableList.AddAlternateHeaderFooter(table, false, settingsBilanz.ListeGlied.FooterBilId);
                    }
                    else if (curPos.Bereich.HasValue && (curPos.Bereich.Value == GliederungBereich.Aufwand || curPos.Bereich.Value == GliederungBereich.Betriebsertrag || curPos.Bereich.Value == GliederungBereich.NeutralerAufwand || curPos.Bereich.Value == GliederungBereich.NeutralerErtrag || curPos.Bereich.Value == GliederungBereich.SonstigeErfolgsrechnung || ((curPos as GliederungCalculator.IWertBaseXbrl)?.HasXbrlPosition == true && (((GliederungCalculator.IWertBaseXbrl)curPos).XbrlPosition.Xbrl.SectionType == XBRLSections.GewinnUndVerlustrechnung || ((GliederungCalculator.IWertBaseXbrl)curPos).XbrlPosition.Xbrl.SectionType == XBRLSections.GewinnUndVerlustrechnung))))
                    {
                        // Expense and income areas, or an XBRL position in the profit and loss
                        // section, get the profit and loss ids. Other areas, or a null curPos,
                        // keep whatever header and footer the table already has.
                        TableList.AddAlternateHeaderFooter(table, true, settingsBilanz.ListeGlied.HeaderGuvId);
                        TableList.AddAlternateHeaderFooter(table, false, settingsBilanz.ListeGlied.FooterGuvId);
                    }
                }

                // Runs for every table, including tables created from the previous one, so column
                // widths are expanded after any header or footer change.
                table.AutoSizeExpandablePageColumns();

                return table;
            }

            /// <summary>
            /// Leere Spalte mit 1mm Breite vor Saldo/Vorjahreswerte
            /// </summary>
            /// <returns>Spaltenkonfiguration</returns>
            private ReportColumn CreateTableColumnZwischenraum()
            {
                // A fixed-text column of width 1 with no text, used only as a visual gap before
                // generated value columns.
                return new ReportColumn()
                {
                    Type = ReportColumnType.FixText,
                    Width = 1
                };
            }
            /// <summary>
            /// Spalteneinstellung erzeugen (generator)
            /// </summary>
            /// <returns>IEnumerable für createTableColumns</returns>
            private createTableColumns[] CreateTableColumns()
            {
                // The order is significant. CreateTable runs the generators in this sequence, each
                // over a new snapshot of the columns, so later generators see the columns added by
                // earlier ones.
                return new createTableColumns[]
                {
                    CreateTableColumnsUnterbetrieb,
                    CreateTableColumnsVj,
                    CreateTableColumnsExtra,
                };
            }

            /// <summary>
            /// Spalteneinstellung erzeugen für Vorjahr
            /// </summary>
            private IEnumerable<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>> CreateTableColumnsVj(ReportTable table, ReportColumn col, Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> checkZeit)
            {
                // A prior-year count of zero switches off prior-year columns entirely.
                if (this.settingsBilanz.ListeGlied.VorjahreAnzahl == 0)
                {
                    return new List<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();
                }

                // Only saldo columns of the current year (RangeYear 0) get prior-year columns.
                // This also stops generated prior-year columns, whose RangeYear is negative, from
                // producing further columns.
                if (col.Time.RangeYear != 0 || col.Type != ReportColumnType.Saldo)
                {
                    // keine zusätzlichen Spalten
                    return new List<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();
                }

                GliederungCalculator.CalcZeitraum curVjVonBisAnzahl;
                // The base column's period is needed because each prior-year period copies its
                // WertArt, client, account and consolidation data.
                if (!checkZeit.TryGetValue(col, out curVjVonBisAnzahl))
                {
                    // keine zusätzlichen Spalten
                    return new List<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();
                }

                // Collected from the nearest prior year (index 0) outward. The list is reversed
                // before it is returned.
                var vjList = new List<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();

                // VJ-Spalten hier erstellen
                for (ushort vjSpalten = 1; vjSpalten <= this.settingsBilanz.ListeGlied.VorjahreAnzahl; vjSpalten++)
                {
                    var newCol = new ReportColumn();
                    newCol.Type = col.Type;
                    newCol.Width = col.Width;
                    newCol.ExpandWidth = col.ExpandWidth;
                    newCol.AlignmentHorz = ReportAlignmentHorz.Right;
                    // Round-tripping the settings text gives the new column the same time settings
                    // as the source column in its own Time object. Only RangeYear is then changed.
                    // With VorjahreAnzahl 2 the columns get -1 and -2.
                    newCol.Time.ParseSettingsText(col.Time.CreateSettingsText());
                    newCol.Time.RangeYear = -vjSpalten; // negativ geht zurück
                    // The source title is reused here. Year-specific captions are produced later
                    // through calcTm in CreateTable.
                    newCol.Title = col.GetTitle(TableList.LanguageCulture);
                    // hiervon gleich Titel lesen
                    TimeRange zeit;
                    // If no date range can be resolved for an offset, the loop stops. A failure at
                    // -2 therefore also drops -3 and beyond, and fewer columns than VorjahreAnzahl
                    // may be returned.
                    if (!DataManager.GetZeitraum(TableList, newCol, this.settingsBilanz.ListeGlied.VorjahreBisStichtag, out zeit))
                    {
                        // keine weiteren Spalten
                        break;
                    }
                    // Begin and end come from the resolved range. All other period data is taken
                    // from the base column's period.
                    vjList.Add(new KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>(newCol, new GliederungCalculator.CalcZeitraum(zeit.Beginn, zeit.Ende, curVjVonBisAnzahl.WertArt, curVjVonBisAnzahl.MandantId, curVjVonBisAnzahl.MandantNr, curVjVonBisAnzahl.Kontenwert, curVjVonBisAnzahl.KonsoOrgValues)));
                }

                // umgekehrt einfügen, damit das nächste Vorjahr direkt folgt
                vjList.Reverse();
                // Reversal makes the -1 column end up next to the current column. For 2 years the
                // list [-1, -2] becomes [-2, -1], and the insertions at curCol.Index + 1 in
                // CreateTable yield: current, spacer, -1, spacer, -2.
                return vjList;
            }

            /// <summary>
            /// Ermittelt die Zeilen vom Ende der Tabelle, die in die nächste Tabelle übertragen werden
            /// </summary>
            /// <param name="curPos">aktuelle Position</param>
            /// <param name="transferTable">Tabelle vom Vorgänger zu dieser Tabelle wo der Übertrag gemeinsam übertragen werden soll</param>
            /// <param name="lastAddedKtoDavRows">zuletzt in "transferTable" gemachte Zeilen</param>
            /// <param name="lessHeightMm">von der Übertragszeilenhöhe abzuziehende Höhe in mm (durch gliederungsspezifische Abstände und Kopfzeile)</param>
            /// <returns>betroffene Zeilen</returns>
            private List<ReportTableRow> GetTransferRows(GliederungCalculator.IPositionwert curPos, ReportTable transferTable, List<ReportTableRow> lastAddedKtoDavRows, int lessHeightMm)
            {
                // Walks the rows of transferTable from the bottom up and collects the rows to move
                // until the remaining table height fits the target height.
                var retList = new List<ReportTableRow>();
                // The usable page size already reserves the carry-over line height. lessHeightMm
                // then shrinks the limit further.
                var target = this.GetUseablePageSize(transferTable, (int)this.uebertragHeight);
                // maxH is the height the rows staying in transferTable must get below.
                int maxH = target.Height - lessHeightMm;
                // Mindestzeilen in Ur-Tabelle
                const int tfTableMinRows = 5;
                // The row count is taken once, before any row is collected, and is compared
                // against the minimum row count in the loop.
                int tfRowCount = transferTable.Rows.Count;
                double tableH = GetTableHeight(transferTable);
                // von unten nach oben bis alle Zeilen in maxH passen
                double rowHeights = 0;
                // Rows are examined from last to first. Each row is tested before its height is
                // counted, so the row at which the table first fits is itself still subject to the
                // break test.
                for (var i = transferTable.Rows.Count - 1; i >= 0; i--)
                {
                    // Once the remaining height is below maxH, the test stays true for all further
                    // rows, because rowHeights only grows.
                    if (tableH - rowHeights < maxH)
                    {
                        // aber vorher restliche KtoDav abschließen
                        if (tfTableMinRows < tfRowCount && (lastAddedKtoDavRows.Count > tfTableMinRows || !lastAddedKtoDavRows.Contains(transferTable.Rows[i])))
                        {
                            // notDone is the group size minus all rows collected so far, counting
                            // rows outside the group too. Example: with 8 group rows and 5
                            // collected, notDone is 3, so a group row is still moved.
                            var notDone = lastAddedKtoDavRows.Count - retList.Count;
                            // Stops unless a short remainder of 1 to 4 rows of the last added
                            // group is pending and this row belongs to it. With 5 or fewer rows in
                            // the table, the loop never breaks and every row is moved. Rows in a
                            // group of at most 5 rows are likewise kept together.
                            if (!(0 < notDone && notDone <= 4 && lastAddedKtoDavRows.Contains(transferTable.Rows[i])))
                            {
                                break;
                            }
                        }
                    }
                    rowHeights += GetRowHeight(transferTable.Rows[i]);
                    retList.Add(transferTable.Rows[i]);
                }
                // The list is in bottom-up order, with the last table row first.
                return retList;
            }

            /// <summary>
            /// Tabelle erstellen mit Übertrag aus der vorherigen Tabelle.
            /// </summary>
            /// <param name="curPos">aktuelle Position</param>
            /// <param name="transferTable">Tabelle vom Vorgänger zu dieser Tabelle wo der Übertrag gemeinsam übertragen werden soll</param>
            /// <param name="transferRows">Zeilen aus "transferTable"</param>
            /// <returns>Tabelle inklusive der ersten übergetragenen Zeilen</returns>
            private ReportTable CreateTableWithTransfer(GliederungCalculator.IPositionwert curPos, ReportTable transferTable, List<ReportTableRow> transferRows)
            {
                // Creates the next table, then places the carry-over line, an empty spacer row and
                // the moved rows, in that order.
                ReportTable retTable = this.CreateTable(curPos);
                // Übertragszeile und Leerzeile, danach die übertragenen Zeilen
                ReportTableRow uebZeile = retTable.AddRowEmpty();
                retTable.AddRowEmpty();
                // Returns a map from each moved row in the old table to its copy in retTable. The
                // map is used below to re-key the carry-over amounts.
                Dictionary<ReportTableRow, ReportTableRow> ktodavDavon = this.TransferRows(retTable, transferRows, true);
                bool gefundeneNichtUeber = false;
                // Inspects the last row currently in transferTable. Only unmerged cells or merge
                // start cells count, and a cell has content if it holds an inner table or
                // non-blank text.
                if (transferTable.Rows.Count > 1)
                {
                    foreach (ReportTableColumn col in transferTable.Columns)
                    {
                        var cel = transferTable.GetCell(transferTable.Rows[transferTable.Rows.Count - 1], col);
                        if (cel.MergeStartCell == null || cel.MergeStartCell == cel)
                        {
                            // letzte Zeile hat Inhalt
                            if (cel.InnerTable != null || !string.IsNullOrEmpty((cel.Value + string.Empty).Trim()))
                            {
                                gefundeneNichtUeber = true;
                                break;
                            }
                        }
                    }
                }
                // Adds an empty row so the carry-over line in the previous table is separated from
                // content.
                if (gefundeneNichtUeber)
                {
                    // Leerzeile vorher damit der Übertrag getrennt ist
                    transferTable.AddRowEmpty();
                }
                // No carry-over lines are written for the two old-law profit and loss areas, and
                // uebertrag is left untouched. A null curPos compares unequal to both, so it gets
                // carry-over lines.
                if (!(curPos?.Bereich == GliederungBereich.FehlbetragAlteRechtslage || curPos?.Bereich == GliederungBereich.GewinnAlteRechtslage))
                {
                    // Übertragszeile in der vorherigen Tabelle
                    var uebZeileNeuKDav = transferTable.AddRowEmpty();
                    // Übertrag der übertragenen Zeilen umhängen, Rest je Spalte summieren
                    var rowsView = new List<ReportTableRow>(uebertrag.Keys);
                    // alleUeber holds, per report column, the total of every row that stays in
                    // earlier tables.
                    var alleUeber = new Dictionary<ReportColumn, decimal>();
                    // pro Zeile die ganzen Werte durchgehen
                    foreach (ReportTableRow row in rowsView)
                    {
                        // Moved rows get their amounts re-keyed to their new row, so these amounts
                        // are counted in the following tables. Rows that stay are summed per
                        // column and keep their entries, so every later carry-over includes them
                        // again as a running total. Example: staying rows with 100 and 50 plus a
                        // moved row with 30 give a carry-over of 150.
                        if (ktodavDavon.ContainsKey(row))
                        {
                            // hochgesetzter Übertrag innerhalb der letzten Tabelle
                            uebertrag.Add(ktodavDavon[row], uebertrag[row]);
                            uebertrag.Remove(row);
                        }
                        else
                        {
                            // in Spalte kumulieren
                            foreach (ReportColumn col in uebertrag[row].Keys)
                            {
                                if (!alleUeber.ContainsKey(col))
                                {
                                    alleUeber.Add(col, uebertrag[row][col]);
                                }
                                else
                                {
                                    alleUeber[col] += uebertrag[row][col];
                                }
                            }
                        }
                    }
                    // in beide Übertragszeilen schreiben
                    foreach (var r in new[] { uebZeile, uebZeileNeuKDav })
                    {
                        // Spaltenwert für alle Spalten in der Übertragszeile schreiben
                        foreach (ReportTableColumn col in r.Table.Columns)
                        {
                            // Both the first row of the new table and the new last row of the
                            // previous table get the same label and the same totals.
                            if (col.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                            {
                                r.Table.GetCell(r, col).Value = this.GetTextUebertrag(TableList.LanguageCulture);
                            }
                            else if (this.IsUebtragColumn(col.ReportColumn, null))
                            {
                                var cel = r.Table.GetCell(r, col);
                                decimal val;
                                // TryGetValue leaves val at 0 for a column with no recorded
                                // amounts, so such a carry-over column shows zero with two
                                // decimals.
                                alleUeber.TryGetValue(col.ReportColumn, out val);
                                cel.Value = val.ToString("N2");
                                // in der vorherigen Tabelle Linie oben
                                if (cel.Table == transferTable)
                                {
                                    // Only the carry-over line in the previous table gets a top
                                    // border, which separates it from the rows it sums.
                                    cel.BorderTop = 1;
                                }
                            }
                            else if (col.ReportColumn.Type == ReportColumnType.FixText && col.ReportColumn.FixText.RepeatInSum && !string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                            {
                                // Fixed-text columns flagged RepeatInSum repeat their text in the
                                // carry-over lines, trimmed to fit the cell.
                                ReportTableCell cel = r.Table.GetCell(r, col);
                                cel.Value = DataManager.CheckCuttingText(cel, col.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                            }
                        }
                    }
                }

                return retTable;
            }

            /// <summary>
            /// Dem Zeilenobjekt die Werte für die Spalten zufügen.
            /// </summary>
            /// <param name="row">Zeile im PC2 Report</param>
            /// <param name="gw">Gliederung-Berechnungsobjekt</param>
            private void SetCellValue(ReportTableRow row, GliederungCalculator.IWertBase gw)
            {
                // Fills every column of one row from a single outline value. It also records the
                // amounts of carry-over columns in uebertrag for CreateTableWithTransfer.
                var tab = row.Table;

                // Each cast yields null unless gw has that type, and the combination decides how
                // the row is drawn.
                GliederungCalculator.IPositionwert wertPos = gw as GliederungCalculator.IPositionwert;
                GliederungCalculator.IPositionkontenwert wertPosKto = gw as GliederungCalculator.IPositionkontenwert;
                GliederungCalculator.IKontenPersKontoWert wertKtoPers = gw as GliederungCalculator.IKontenPersKontoWert;
                GliederungCalculator.IKapitalfehlbetrag wertKapFehl = gw as GliederungCalculator.IKapitalfehlbetrag;
                GliederungCalculator.Positionwert43Sonstige wertPos43Sonstige = gw as GliederungCalculator.Positionwert43Sonstige;
                GliederungCalculator.Positionkontenwert43Sonstige wertKto43Sonstige = gw as GliederungCalculator.Positionkontenwert43Sonstige;
                // The three out values describe formula takeovers into sums. They drive the aspos
                // decision and the lines and alignment below.
                GliederungCalculator.Gliederungswerte.IsFormelUebernahmeInSumme(wertPos, out bool isPosFormulaUebernahme, out bool asFormulaSumme, out Vallalia.BooleanDefaultable nurFormulaUebernahme);

                // aspos means the row contributes to carry-over sums. It starts true for
                // account-level values, including personal accounts and capital deficit values.
                // ispos marks key-figure and carry-forward positions drawn with double lines. isGs
                // marks group sums.
                var aspos = wertPosKto != null || wertKapFehl != null || wertKtoPers != null;
                var ispos = false;
                var isGs = false;

                if (wertPos != null)
                {
                    // When GetPositionSum is true, aspos is recalculated: true for account values
                    // or for real non-sum positions that are not formula takeovers (unless shown
                    // as formula sums). It is always false in the two old-law areas. When
                    // GetPositionSum is false, aspos keeps its starting value.
                    if (this.GetPositionSum(wertPos))
                    {
                        if ((aspos || (wertPos.HasPosition && !wertPos.IsPositionSummenzeile && (!isPosFormulaUebernahme || asFormulaSumme))) && wertPos.Bereich != GliederungBereich.FehlbetragAlteRechtslage && wertPos.Bereich != GliederungBereich.GewinnAlteRechtslage)
                        {
                            aspos = true;
                        }
                        else
                        {
                            aspos = false;
                        }
                        isGs = true;
                    }
                    // These position types are drawn like totals, with top and bottom lines and a
                    // double bottom line.
                    if (wertPos.HasPosition && (wertPos.PositionTyp == GliederungPositionstyp.Kennzahl ||
                                                wertPos.PositionTyp == GliederungPositionstyp.PositionKennzahl ||
                                                wertPos.PositionTyp == GliederungPositionstyp.QuelleKennzahl ||
                                                wertPos.PositionTyp == GliederungPositionstyp.Saldovortrag ||
                                                wertPos.PositionTyp == GliederungPositionstyp.SaldovortragKennzahl))
                    {
                        ispos = true;
                    }
                }
                else if (wertPos43Sonstige != null)
                {
                    ispos = true;
                }

                // A row gets its carry-over dictionary once. The column amounts are added below
                // and may be summed if the same row is filled again.
                if (aspos && !this.uebertrag.ContainsKey(row))
                {
                    this.uebertrag.Add(row, new Dictionary<ReportColumn, decimal>());
                }

                var isPersonenkonto = false;

                // isPersonenkonto becomes true as soon as one printable personal account exists.
                // Value and calculation cells of this row are then left empty.
                if (this.settingsBilanz.ListeGlied.MitPersonenkonten && wertPosKto != null && wertPosKto.Personenkonten.Count > 0)
                {
                    foreach (GliederungCalculator.IWertBase per in this.GetPrintablePersonenkonten(wertPosKto))
                    {
                        isPersonenkonto = true;
                        break;
                    }
                }

                foreach (ReportTableColumn col in tab.Columns)
                {
                    // Value columns are handled first. GetCalcValue produces the display text, and
                    // the carry-over amount is parsed from that text.
                    if (this.IsColumnCalcValue(col.ReportColumn, gw))
                    {
                        // Spalte zuordnen
                        ReportTableCell cel = tab.GetCell(row, col);

                        if (isPersonenkonto)
                        {
                            cel.Value = string.Empty;
                        }
                        else if (this.GruppensummenInHauptspalte && this.vorspalteSaldo.ContainsKey(col.ReportColumn))
                        {
                            // Wert in der 1. Spalte soll leer belassen werden
                            cel.Value = string.Empty;
                        }
                        else if (this.GetCalcValue(gw, col.ReportColumn, TableList.InTEuro, isGs, false, out var txt, out var val))
                        {
                            // vollständigen Text check
                            cel.Value = DataManager.CheckCuttingText(cel, txt);

                            if (this.IsUebtragColumn(col.ReportColumn, gw) && aspos)
                            {
                                // Parsing uses the current culture. Text that cannot be parsed
                                // gives 0 and leaves the carry-over amount unchanged.
                                decimal.TryParse(txt, out var valSpalte);

                                if (!this.uebertrag[row].ContainsKey(col.ReportColumn))
                                {
                                    this.uebertrag[row].Add(col.ReportColumn, valSpalte);
                                }
                                else
                                {
                                    this.uebertrag[row][col.ReportColumn] += valSpalte;
                                }
                            }


                            // With group sums not in the main column, a pre-saldo column gets a
                            // line only under the last child level: ebeneCount must exceed 1 and
                            // ebene must equal ebeneCount - 1. With 3 levels, only level 2
                            // qualifies.
                            if (this.GruppensummenInHauptspalte == false && this.vorspalteSaldo.ContainsKey(col.ReportColumn))
                            {
                                // nur letzte Vorspalte vor der Hauptspalte
                                if ((this.settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.Gruppenverdichtung /* guess: the middle condensing level */ && wertPos != null || this.settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Gruppenverdichtung && (wertPosKto != null || wertKapFehl != null || wertKtoPers != null)) && this.GetAsChildInfo(gw, out var ebene, out var ebeneCount) && ebeneCount > 1 && ebene == ebeneCount - 1)
                                {
                                    // Values taken over only as a formula, and not summed, get a
                                    // top line and top alignment. Every other qualifying last
                                    // child gets a bottom line.
                                    if (isPosFormulaUebernahme && nurFormulaUebernahme != BooleanDefaultable.False && !asFormulaSumme)
                                    {
                                        cel.BorderTop = 1;
                                        cel.AlignmentVert = ReportAlignmentVert.Top;
                                    }
                                    else
                                    {
                                        cel.BorderBottom = 1;
                                    }
                                }
                            }
                            else
                            {
                                // All other value cells get their borders from SetCellLines, based
                                // on the position flags.
                                this.SetCellLines(wertPos, col, cel, ispos, isGs);
                            }
                        }
                        else
                        {
                            // When GetCalcValue yields nothing, the cell is cleared so no stale
                            // text remains.
                            cel.Value = string.Empty;
                        }
                    }
                    else if (col.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                    {
                        uint leftWidth = 0;
                        GliederungCalculator.IPositionwert postemp = null;

                        // Indentation follows the position's level. A non-position value that
                        // still has a position is resolved to its position value through
                        // WerteListe.
                        if (wertPos != null && wertPos.HasPosition || wertPos == null && gw.HasPosition)
                        {
                            // Einrückung setzen
                            postemp = wertPos ?? gw.WerteListe.FindPositionswert(gw);

                            leftWidth = this.GetEbeneWidth(postemp);
                        }

                        // Position rows take this branch. Account, personal account and other
                        // account rows take the else branch.
                        if (wertPos != null)
                        {
                            ReportTableCell cel = tab.GetCell(row, col);

                            // zuerst Format setzen wenn vorhanden
                            if (wertPos?.HasPosition == true)
                            {
                                cel.FontStyle = wertPos.FontStyle;
                            }

                            bool wasLines = false;

                            // Key-figure positions get a top line and a double bottom line limited
                            // to the text width. Userdata carries the position type.
                            if (ispos)
                            {
                                wasLines = true;
                                cel.BorderTop = 1;
                                cel.BorderBottom = 1;
                                cel.BorderBottomDoubleLine = true;
                                cel.BorderHorzOnlyText = true;
                                if (gw.HasPosition)
                                {
                                    cel.Userdata = wertPos.PositionTyp;
                                }
                            }
                            else if (isPosFormulaUebernahme && nurFormulaUebernahme == BooleanDefaultable.True)
                            {
                                wasLines = true;
                                cel.BorderTop = 1;
                                cel.BorderBottom = 1;
                                cel.BorderBottomDoubleLine = true;
                                cel.BorderHorzOnlyText = true;
                            }

                            var num = string.Empty;

                            // The numbering prefix is shown only when descriptions are indented
                            // and the position shows a non-empty number.
                            if (!this.settingsBilanz.ListeGlied.BezeichnungOhneEinrueckung && wertPos != null && wertPos.NumerierungAnzeigen && !string.IsNullOrEmpty(wertPos.Numerierung))
                            {
                                num = wertPos.Numerierung + " ";
                            }

                            var bez = string.Empty;

                            if (this.settingsBilanz.ListeGlied.BezeichnungOhneUmbruch)
                            {
                                bez = gw.Bezeichnung.RemoveLineBreaks();
                            }
                            else
                            {
                                bez = gw.Bezeichnung;
                            }

                            // When SetCellBezeichnung returns true, the top and bottom lines drawn
                            // above are removed again. BorderBottomDoubleLine and
                            // BorderHorzOnlyText stay set.
                            if (this.SetCellBezeichnung(cel, num, bez, true, leftWidth) && wasLines)
                            {
                                // Umrandung wieder entfernen
                                cel.BorderTop = 0;
                                cel.BorderBottom = 0;
                            }
                        }
                        else
                        {
                            // Account rows with account numbers. Userdata is taken from the first
                            // present value in this order: account, personal account, other
                            // account, position type.
                            if (this.settingsBilanz.ListeGlied.MitKontonummer && (wertPosKto != null || wertKapFehl != null || wertKto43Sonstige != null || wertKtoPers != null))
                            {
                                // Konto/Text

                                ReportTableCell cel = tab.GetCell(row, col);

                                if (wertPosKto?.Konto != null)
                                {
                                    cel.Userdata = wertPosKto.Konto;
                                }
                                else if (wertKtoPers?.Personenkonto != null)
                                {
                                    cel.Userdata = wertKtoPers?.Personenkonto;
                                }
                                else if (wertKto43Sonstige?.Konto != null)
                                {
                                    cel.Userdata = wertKto43Sonstige.Konto;
                                }
                                else if (ispos && gw.HasPosition)
                                {
                                    cel.Userdata = gw.WerteListe.FindPositionswert(gw)?.PositionTyp ?? GliederungPositionstyp.None;
                                }

                                // An empty or null number still yields a single space before the
                                // description.
                                var num = gw.Numerierung + " ";
                                // Real accounts use the account name from GetKontoBez. All other
                                // values use their own Bezeichnung.
                                var bez = wertPosKto?.Konto != null ? DataManager.GetKontoBez(TableList, wertPosKto.Konto) : gw.Bezeichnung;

                                if (this.settingsBilanz.ListeGlied.BezeichnungOhneUmbruch)
                                {
                                    bez = bez.RemoveLineBreaks();
                                }

                                // ggf. Position und Konto Nummer leerzeichen einfügen

                                var width = leftWidth;

                                // wid is the width of the widest number text among the sibling
                                // accounts, so all descriptions start at the same offset. Example:
                                // numbers measuring 12 and 15 give wid 15, and the text starts at
                                // leftWidth + 16, or leftWidth + 21 for a personal account.
                                uint wid = 0;

                                if (postemp != null)
                                {
                                    foreach (GliederungCalculator.IWertBase his in this.GetPrintableKonten(postemp))
                                    {
                                        var temp = (uint)DataManager.GetTextWidth(his.Numerierung + " ", cel.FontName, cel.FontSize, cel.FontStyle);

                                        if (temp > wid)
                                        {
                                            wid = temp;
                                        }
                                    }

                                    if (wertKtoPers != null)
                                    {
                                        // noch eine Einrückung für das Personenkonto
                                        wid += 5;
                                    }
                                }
                                else if (wertKto43Sonstige != null)
                                {
                                    // Other accounts without a position measure the numbers of all
                                    // accounts in their parent's Konten list.
                                    foreach (GliederungCalculator.IWertBase pos in wertKto43Sonstige.Parent.Konten)
                                    {
                                        var temp = (uint)DataManager.GetTextWidth(pos.Numerierung + " ", cel.FontName, cel.FontSize, cel.FontStyle);

                                        if (temp > wid)
                                        {
                                            wid = temp;
                                        }
                                    }
                                }

                                this.SetCellBezeichnung(cel, num, bez, true, width + wid + 1);
                            }
                            else
                            {
                                {
                                    // nur Konto/Person

                                    var cel = tab.GetCell(row, col);

                                    // Without account numbers only the name is written. Userdata
                                    // is chosen in the same order as in the branch above.
                                    if (wertPosKto?.Konto != null)
                                    {
                                        cel.Userdata = wertPosKto.Konto;
                                    }
                                    else if (wertKtoPers?.Personenkonto != null)
                                    {
                                        cel.Userdata = wertKtoPers?.Personenkonto;
                                    }
                                    else if (wertKto43Sonstige?.Konto != null)
                                    {
                                        cel.Userdata = wertKto43Sonstige.Konto;
                                    }
                                    else if (ispos && gw.HasPosition)
                                    {
                                        cel.Userdata = gw.WerteListe.FindPositionswert(gw)?.PositionTyp ?? GliederungPositionstyp.None;
                                    }

                                    var bez = wertPosKto?.Konto != null ? DataManager.GetKontoBez(TableList, wertPosKto.Konto) : gw.Bezeichnung;


                                    if (this.settingsBilanz.ListeGlied.BezeichnungOhneUmbruch)
                                    {
                                        bez = bez.RemoveLineBreaks();
                                    }

                                    // Personal accounts are prefixed with a space and indented 5
                                    // units more than leftWidth, so they sit under their account.
                                    if (wertKtoPers != null)
                                    {
                                        // Personenkonto mit Leerzeichen einrücken
                                        this.SetCellBezeichnung(cel, " ", bez, false, leftWidth + 5);
                                    }
                                    else
                                    {
                                        this.SetCellBezeichnung(cel, string.Empty, bez, false, leftWidth);
                                    }
                                }
                            }
                        }
                    }
                    else if (col.ReportColumn.Type == ReportColumnType.Calculation)
                    {
                        // Calculation columns get their value from Formula instead of
                        // GetCalcValue. They are cleared when the row is a personal account row.
                        ReportTableCell cel = tab.GetCell(row, col);

                        if (isPersonenkonto)
                        {
                            cel.Value = string.Empty;
                        }
                        else if (this.Formula(tab, col, TableList.InTEuro, gw, out var txt, out var val))
                        {
                            // vollständigen Text check
                            cel.Value = DataManager.CheckCuttingText(cel, txt);

                            // The carry-over amount is accumulated exactly as for value columns:
                            // the display text is parsed and added per row and column.
                            if (this.IsUebtragColumn(col.ReportColumn, gw) && aspos)
                            {
                                decimal.TryParse(txt, out var valSpalte);

                                if (!this.uebertrag[row].ContainsKey(col.ReportColumn))
                                {
                                    this.uebertrag[row].Add(col.ReportColumn, valSpalte);
                                }
                                else
                                {
                                    this.uebertrag[row][col.ReportColumn] += valSpalte;
                                }

                                // Sum lines for key-figure positions are drawn only inside this
                                // carry-over branch, so only carry-over columns on contributing
                                // rows get them here.
                                if (ispos)
                                {
                                    // Summenlinien bei Positionen
                                    cel.BorderTop = 1;
                                    cel.BorderBottom = 1;
                                    cel.BorderBottomDoubleLine = true;
                                    if (gw.HasPosition)
                                    {
                                        cel.Userdata = gw.WerteListe.FindPositionswert(gw)?.PositionTyp ?? GliederungPositionstyp.None;
                                    }
                                }
                            }
                            // Headings, untyped positions and values taken over only as a formula
                            // are aligned to the top of the cell.
                            if (!ispos && wertPos?.HasPosition == true)
                            {
                                if (wertPos.PositionTyp == GliederungPositionstyp.Ueberschrift ||
                                    wertPos.PositionTyp == GliederungPositionstyp.None)
                                {
                                    cel.AlignmentVert = ReportAlignmentVert.Top;
                                }
                                else if (isPosFormulaUebernahme && !asFormulaSumme)
                                {
                                    cel.AlignmentVert = ReportAlignmentVert.Top;
                                }
                            }

                            // SetCellLines runs after the manual lines above and may change them.
                            this.SetCellLines(wertPos, col, cel, ispos, isGs);
                        }
                        else
                        {
                            cel.Value = string.Empty;
                        }
                    }
                    else if (col.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        // Fixed-text columns repeat their configured text on rows.
                        ReportTableCell cel = tab.GetCell(row, col);

                        // Text marked DisplayLikeValueColumn appears only on key-figure or
                        // contributing rows, like a value. Other fixed text appears on every row
                        // where it is non-empty.
                        if ((!col.ReportColumn.FixText.DisplayLikeValueColumn || ispos || aspos) && !string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                        {
                            cel.Value = DataManager.CheckCuttingText(cel, col.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                        }

                        // Fixed text shown like a value gets the same double sum lines as value
                        // columns on key-figure positions.
                        if (ispos && col.ReportColumn.FixText.DisplayLikeValueColumn)
                        {
                            cel.BorderTop = 1;
                            cel.BorderBottom = 1;
                            cel.BorderBottomDoubleLine = true;
                            if (gw.HasPosition)
                            {
                                cel.Userdata = gw.WerteListe.FindPositionswert(gw)?.PositionTyp ?? GliederungPositionstyp.None;
                            }
                        }
                        else if (wertPos?.HasPosition == true)
                        {
                            // Otherwise the cell is top-aligned on headings, untyped positions and
                            // values taken over only as a formula, matching the calculation
                            // columns.
                            if (wertPos.PositionTyp == GliederungPositionstyp.Ueberschrift ||
                                wertPos.PositionTyp == GliederungPositionstyp.None)
                            {
                                cel.AlignmentVert = ReportAlignmentVert.Top;
                            }
                            else if (isPosFormulaUebernahme && !asFormulaSumme)
                            {
                                cel.AlignmentVert = ReportAlignmentVert.Top;
                            }
                        }
                    }
                }
            }

            #endregion

        }
    }
}
