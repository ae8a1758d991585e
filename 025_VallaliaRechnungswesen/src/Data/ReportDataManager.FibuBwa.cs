/*
 * Fills and decorates report table rows for a financial statement layout from computed position
 * and account values. SetCellValue walks every column of a row and writes amounts, labels, formula
 * results or fixed text. SetPositionBorders adds single or double lines and may insert an empty
 * row above to carry a double top line. GetPrintablePositions flattens the position tree into the
 * rows to print, relying on IsVisible, which caches its answer per position in
 * positionenVisibility. GetCalcValue and Formula share the zeitraeume map from columns to periods,
 * and Dispose clears both maps; FibuErf only stores its constructor arguments.
 */
using static Vallalia.Rechnungswesen.GliederungCalculator;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Data;
using Vallalia.Rechnungswesen.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        public sealed partial class FibuBwa : ExtendedDataManager
        {
            private void SetCellValue(ReportTableRow row, WertBase gw)
            {
                ReportTable Table = row.Table;
                // Either cast may yield null; when both are null, no Bezeichnung2 text is written
                // and every Textzeile check is skipped.
                Positionwert pw = gw as Positionwert;
                Positionkontenwert pkw = gw as Positionkontenwert;

                // newStyle is the label font, while OldNewStyle is used for number cells; without
                // a position value both stay Regular.
                FontStyle newStyle = FontStyle.Regular;
                FontStyle OldNewStyle = newStyle;
                if (pw != null)
                {
                    newStyle = pw.Position.CurrentDaten.FontStyle;
                    // Positions that will be followed by account rows get a bold label.
                    if (settingsFibu.ListeBwa.MitKonten && pw.Konten.Count > 0)
                        newStyle = newStyle | FontStyle.Bold;
                    // Value cells never inherit underline, e.g. Bold|Underline on the position
                    // becomes Bold for the amount and formula cells.
                    OldNewStyle = newStyle & ~FontStyle.Underline;

                    //Wenn keine Spalten, aber Infotext vorhanden ist, dann alle Spalten zusammenfügen und überspringen
                    if (IsVisible(pw).HasOnlyTextzeile)
                    {
                        // ColSpan is set to the column count minus one, e.g. 4 for a five-column
                        // table, the same rule CreateTable uses for its header cell.
                        ReportTableCell c1Cell = Table.GetCell(row, row.Table.Columns[0]);
                        c1Cell.ColSpan = row.Table.Columns.Count - 1;
                        // The info text is padded with a line break on each side, and the return
                        // skips every remaining column.
                        c1Cell.Value = Environment.NewLine + pw.Position.CurrentDaten.Infotext + Environment.NewLine;
                        return;
                    }
                }

                foreach (ReportTableColumn col in row.Table.Columns)
                {
                    if (reportFibu.IsZeitraumColumn(col.ReportColumn.Type))
                    {
                        //Spalte Betrag (1-4) ausfüllen
                        ReportTableCell betrag = Table.GetCell(row, col);
                        betrag.FontStyle = OldNewStyle;
                        string valueDisplay;
                        object valueOriginal;
                        // On failure a Textzeile row gets an explicit empty string, while any
                        // other row leaves the cell unchanged.
                        if (GetCalcValue(gw, col.ReportColumn, TableList.InTEuro, out valueDisplay, out valueOriginal)) // Wert ausrechnen
                            betrag.Value = DataManager.CheckCuttingText(betrag, valueDisplay);
                        else if (pw != null && pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Textzeile)
                            betrag.Value = string.Empty;
                    }
                    else if (col.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                    {
                        //Spalte Bezeichnung2 ausfüllen
                        if (pw != null)
                        {
                            ReportTableCell bezeichnung2 = Table.GetCell(row, col);
                            bezeichnung2.FontStyle = newStyle;
                            bezeichnung2.Value = DataManager.CheckCuttingText(bezeichnung2, pw.Bezeichnung);
                        }
                        else if (pkw != null)
                        {
                            ReportTableCell bezeichnung2 = Table.GetCell(row, col);
                            bezeichnung2.FontStyle = newStyle;
                            // An account row shows its numbering plus the account name looked up
                            // through the table list, falling back to the value's own Bezeichnung
                            // when no account is set.
                            bezeichnung2.Value = DataManager.CheckCuttingText(bezeichnung2, pkw.Numerierung + " " + (pkw?.Konto != null ? DataManager.GetKontoBez(TableList, pkw.Konto) : pkw.Bezeichnung));
                            // The account object is kept on the cell alongside the text.
                            bezeichnung2.Userdata = pkw.Konto;
                        }
                    }
                    else if (col.ReportColumn.Type == ReportColumnType.Calculation)
                    {
                        //Spalte Berechnung ausfüllen (z.B. Spalte 3 * Spalte 4)
                        ReportTableCell berechnung = Table.GetCell(row, col);
                        berechnung.FontStyle = OldNewStyle;
                        // Text rows get an empty calculation cell, and continue skips formula
                        // evaluation for them.
                        if (pw != null && pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Textzeile)
                        {
                            berechnung.Value = string.Empty;
                            continue;
                        }
                        string valueDisplay;
                        object valueOriginal;
                        // Formula returns false when no referenced column produced a value, which
                        // leaves the cell as it was.
                        if (Formula(Table, col, TableList.InTEuro, gw, out valueDisplay, out valueOriginal))
                            berechnung.Value = DataManager.CheckCuttingText(berechnung, valueDisplay);
                    }
                    else if (col.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        //Spalte Fixtext ausfüllen
                        ReportTableCell fixText = Table.GetCell(row, col);
                        fixText.FontStyle = OldNewStyle;
                        // Fixed text is written only for columns not shown like value columns, and
                        // only when the text for the report language is non-empty.
                        if (!col.ReportColumn.FixText.DisplayLikeValueColumn && !string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                            fixText.Value = DataManager.CheckCuttingText(fixText, col.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                    }
                }
            }

            /// <summary>
            /// Turns the position's configured top and bottom lines into cell borders across the
            /// row. A double top line is drawn as a double bottom border on the row above rowPos.
            /// </summary>
            private void SetPositionBorders(ReportTableRow rowPos, Positionwert pw, bool addVorEmptyDoubleRow)
            {
                pw.Position.CurrentDaten.GetLinien(out var linieOben, out var linieUnten);

                ReportTableRow rowVorDoppelt = null;
                if (linieOben == GliederungPositionsLinien.DoppeltNurWerte || linieOben == GliederungPositionsLinien.DoppeltInklText)
                {
                    // A new empty row is inserted at rowPos.Index when requested or when rowPos
                    // lies within the header rows; otherwise the existing previous row carries the
                    // line.
                    if (addVorEmptyDoubleRow || rowPos.Index <= rowPos.Table.RowHeaders.Count)
                        rowVorDoppelt = rowPos.Table.InsertRowEmpty(rowPos.Index);
                    else
                        rowVorDoppelt = rowPos.Table.Rows[rowPos.Index - 1];
                }

                // Formula positions can override the configured lines: True forces a single top
                // and double bottom line, False removes both, any other value keeps them. The
                // preceding row was already chosen or inserted from the configured top line before
                // this override.
                if (pw.Position.CurrentDaten.FormelErlauben && !string.IsNullOrEmpty(pw.Position.CurrentDaten.Formel))
                {
                    if (pw.Position.CurrentDaten.FormelAnzeigenWieSum == BooleanDefaultable.True)
                    {
                        linieOben = GliederungPositionsLinien.EinfachNurWerte;
                        linieUnten = GliederungPositionsLinien.DoppeltNurWerte;
                    }
                    else if (pw.Position.CurrentDaten.FormelAnzeigenWieSum == BooleanDefaultable.False)
                    {
                        linieOben = GliederungPositionsLinien.Keine;
                        linieUnten = GliederungPositionsLinien.Keine;
                    }
                }

                if (linieOben != GliederungPositionsLinien.Keine || linieUnten != GliederungPositionsLinien.Keine)
                {
                    foreach (ReportTableColumn col in rowPos.Table.Columns)
                    {
                        ReportTableCell celll = rowPos.Table.GetCell(rowPos, col);
                        ReportTableCell cellllDoppelt = rowVorDoppelt == null ? null : rowPos.Table.GetCell(rowVorDoppelt, col);
                        // The NurWerte variants are applied to every column in this loop, whereas
                        // the InklText variants below are applied only to value-like columns.
                        if (linieOben == GliederungPositionsLinien.EinfachNurWerte)
                            celll.BorderTop = 1;
                        else if (linieOben == GliederungPositionsLinien.DoppeltNurWerte && cellllDoppelt != null)
                        {
                            // Skipped when no preceding row was chosen, i.e. when the configured
                            // top line was not double.
                            cellllDoppelt.BorderBottom = 1;
                            cellllDoppelt.BorderBottomDoubleLine = true;
                        }
                        if (linieUnten == GliederungPositionsLinien.EinfachNurWerte)
                            celll.BorderBottom = 1;
                        else if (linieUnten == GliederungPositionsLinien.DoppeltNurWerte)
                        {
                            celll.BorderBottom = 1;
                            celll.BorderBottomDoubleLine = true;
                        }

                        //Linie über alle Spalten, nicht nur die Wertspalten
                        if (linieOben == GliederungPositionsLinien.EinfachInklText || linieOben == GliederungPositionsLinien.DoppeltInklText || linieUnten == GliederungPositionsLinien.EinfachInklText || linieUnten == GliederungPositionsLinien.DoppeltInklText)
                        {
                            //wenigstens eine der ersten 4 Spalten?
                            bool isZeitraum = false;
                            if (reportFibu.IsZeitraumColumn(col.ReportColumn.Type))
                                isZeitraum = true;
                            //ist es die Berechnungsspalte?
                            if (col.ReportColumn.Type == ReportColumnType.Calculation)
                                isZeitraum = true;
                            //oder die fixe Textspalte (wird als wert angezeigt)?
                            if (col.ReportColumn.Type == ReportColumnType.FixText && col.ReportColumn.FixText.DisplayLikeValueColumn)
                                isZeitraum = true;
                            // Value-like columns are period columns, the calculation column, and
                            // fixed-text columns displayed like values.
                            if (isZeitraum)
                            {
                                if (linieOben == GliederungPositionsLinien.EinfachInklText)
                                    celll.BorderTop = 1;
                                else if (linieOben == GliederungPositionsLinien.DoppeltInklText && cellllDoppelt != null)
                                {
                                    cellllDoppelt.BorderBottom = 1;
                                    cellllDoppelt.BorderBottomDoubleLine = true;
                                }
                                if (linieUnten == GliederungPositionsLinien.EinfachInklText)
                                    celll.BorderBottom = 1;
                                else if (linieUnten == GliederungPositionsLinien.DoppeltInklText)
                                {
                                    celll.BorderBottom = 1;
                                    celll.BorderBottomDoubleLine = true;
                                }
                            }
                        }
                    }
                }
            }

            private IEnumerable<Positionwert> GetPrintablePositions(Gliederungswerte gliederungswerte, bool ignoreTextzeile)
            {
                // Delegates to the recursive walk over the top-level positions.
                foreach (var pw in GetPrintablePositions(gliederungswerte.Positionen, ignoreTextzeile))
                    yield return pw;
            }

            /// <summary>
            /// Depth-first walk yielding each position before its children. A Verbund position is
            /// skipped together with its whole subtree, because continue comes before the
            /// recursion, while children of hidden positions are still visited.
            /// </summary>
            private IEnumerable<Positionwert> GetPrintablePositions(IEnumerable<Positionwert> positions, bool ignoreTextzeile)
            {
                foreach (var pw in positions)
                {
                    if (pw.FromVerbund)
                        continue; //Verbundspositionen werden nicht einzeln angezeigt
                    // With ignoreTextzeile, positions lacking a Position and text rows are not
                    // yielded, but their children still are; the && ensures IsVisible is never
                    // called for them.
                    bool ignore = ignoreTextzeile == true && (!pw.HasPosition || pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Textzeile);
                    if (!ignore && IsVisible(pw).IsVisible)
                        yield return pw;
                    foreach (Positionwert pw2 in GetPrintablePositions(pw.Positionen, ignoreTextzeile))
                        yield return pw2;
                }
            }

            /// <summary>
            /// Returns the cached result when present; otherwise computes it once and stores it in
            /// positionenVisibility.
            /// </summary>
            private (bool IsVisible, bool HasOnlyTextzeile) IsVisible(Positionwert pw)
            {
                if (positionenVisibility.TryGetValue(pw, out var ret))
                    return ret;
                bool isVisible = pw.IsVisible;
                bool hasOnlyTextzeile = false;
                // A visible text row is shown only if some position after it, before the next text
                // row, is visible. Example: flat order T1, A hidden, B visible, T2 makes T1
                // visible at B; T1, A hidden, T2 hides T1.
                if (isVisible && pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Textzeile)
                {
                    //Wenn Text, dann nur sichtbar, wenn folgende Zeilen sichtbar sind
                    isVisible = false;
                    int countToTextzeile = 0;
                    bool wasBeforePosition = false;
                    foreach (var pwFlat in pw.WerteListe.GetFlatPositions())
                    {
                        if (pwFlat == pw)
                            wasBeforePosition = true;
                        else if (wasBeforePosition)
                        {
                            // Counts positions examined after pw, including a following text row,
                            // so the count stays 0 only when nothing follows pw in the flat list.
                            countToTextzeile++;
                            if (pwFlat.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Textzeile)
                                break; //bis zur nächsten Text-Zeile gucken
                            // The recursive call also caches the following positions; text rows
                            // break before recursion, so the walk never recurses through another
                            // text row.
                            if (IsVisible(pwFlat).IsVisible)
                            {
                                isVisible = true;
                                break;
                            }
                        }
                    }
                    // A text row that is last in the flat list is still shown when it has info
                    // text, with HasOnlyTextzeile telling SetCellValue to merge all columns.
                    if (wasBeforePosition && countToTextzeile == 0 && !string.IsNullOrEmpty(pw.Position.CurrentDaten.Infotext))
                    {
                        //Wenn es keine Spalten gibt, aber einen Infotext, dann anzeigen, aber alle Spalten zusammenfügen
                        isVisible = true;
                        hasOnlyTextzeile = true;
                    }
                }
                ret = (isVisible, hasOnlyTextzeile);
                positionenVisibility.Add(pw, ret);
                return ret;
            }

            /// <summary>
            /// Yields the visible account values in their stored order, then the capital deficit
            /// value last if it exists and is visible.
            /// </summary>
            private IEnumerable<WertBase> GetPrintableKonten(Positionwert pw)
            {
                foreach (Positionkontenwert pkw in pw.Konten)
                {
                    if (pkw.IsVisible == true)
                        yield return pkw;
                }
                if (pw.Kapitalfehlbetrag != null && pw.Kapitalfehlbetrag.IsVisible == true)
                    yield return pw.Kapitalfehlbetrag;
            }

            private bool GetCalcValue(WertBase wert, ReportColumn col, bool inTEuro, out string valueDisplay, out object valueOriginal)
            {
                if (wert == null)
                    throw new ArgumentNullException(nameof(wert));
                if (col == null)
                    throw new ArgumentNullException(nameof(col));
                // Columns without a mapped period yield no value, so callers leave the cell empty
                // or use 0.
                if (!zeitraeume.TryGetValue(col, out var zeit))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                if (!wert.CanDisplayValue)
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                // Example: 12345.678 with inTEuro gives 12.345678, shown as "12.35" by N2 in the
                // current culture, while valueOriginal keeps the unrounded decimal.
                decimal d = wert.GetWert(zeit) / (inTEuro ? 1000 : 1);
                valueDisplay = d.ToString("N2");
                valueOriginal = d;
                return true;
            }

            private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, WertBase wert, out string valueDisplay, out object valueOriginal)
            {
                // String interpolation turns a null formula into an empty string, so Trim cannot
                // fail on it.
                string s = $"{column.ReportColumn.Formula.Formula}".Trim();
                if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(s))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                bool oneHasValue = false;
                // Replaces each column reference with that column's value for the same wert; an
                // unknown column becomes a marker text and a column without a value becomes "0".
                Converter<ReportColumn, string> conv = item =>
                {
                    ReportTableColumn col = table.FindColumn(item);
                    if (col == null)
                        return "!Unbekannte Spaltenangabe!";
                    if (!GetCalcValue(wert, col.ReportColumn, inTEuro, out var valueDisplay2, out var valueOriginal2))
                        return "0";
                    decimal d;
                    // The number is parsed back from the rounded N2 text, so formulas work with
                    // two-decimal figures; grouping separators are accepted, and if parsing fails
                    // d stays 0.
                    decimal.TryParse(valueDisplay2, out d);
                    // Set as soon as any referenced column has a value.
                    oneHasValue = true;
                    return d.ToString();
                };
                s = ReportFormulaParser.ParseFormula(table.ParentList.Report, s, conv);
                // Fails when no referenced column had a value, so rows without any amounts get no
                // formula result instead of a computed 0.
                if (!oneHasValue)
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                // Evaluation of the substituted expression and its display formatting are left to
                // the data manager.
                return DataManager.GetFormulaValue(s, out valueDisplay, out valueOriginal);
            }

            private ReportTable CreateTable(string specialTableHeaderText)
            {
                // A new table copies the layout of the last table when one exists; otherwise it is
                // built from fixed dimensions and its column titles are calculated.
                ReportTable table;
                if (TableList.Tables.Count > 0)
                    table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
                else
                {
                    table = TableList.AddTable(3, 1);
                    DataManager.CalculateColumnTitles(table);
                }

                if (!string.IsNullOrEmpty(specialTableHeaderText))
                {
                    // The header text goes into the first cell of the first row, in bold and
                    // spanning like the merged text rows in SetCellValue.
                    ReportTableCell specialTablHeaderCell = table.GetCell(table.Rows[0], table.Columns[0]);
                    specialTablHeaderCell.ColSpan = table.Columns.Count - 1;
                    specialTablHeaderCell.Value = specialTableHeaderText;
                    specialTablHeaderCell.FontStyle = FontStyle.Bold;
                }

                return table;
            }

            protected override void Dispose(bool disposing)
            {
                // References are dropped and both caches cleared only on the disposing path; the
                // base class is disposed in either case.
                if (disposing)
                {
                    reportFibu = null;
                    settingsFibu = null;
                    zeitraeume.Clear();
                    positionenVisibility.Clear();
                }
                base.Dispose(disposing);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class FibuErf : ExtendedDataManager
        {
            private Vallalia.Rechnungswesen.Design.ReportFibu reportFibu;
            private ReportSettingsFibu settingsFibu;

            /// <summary>
            /// Only stores the report definition and settings; nothing is computed here.
            /// </summary>
            internal FibuErf(ReportDataManager dataManager, ReportTableList tableList, Vallalia.Rechnungswesen.Design.ReportFibu reportFibu, ReportSettingsFibu settingsFibu) : base(dataManager, tableList)
            {
                this.reportFibu = reportFibu;
                this.settingsFibu = settingsFibu;
            }
        }
    }
}
