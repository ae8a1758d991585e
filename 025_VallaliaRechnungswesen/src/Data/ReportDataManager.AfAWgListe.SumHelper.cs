/*
 * Helpers for the AfAWgListe report manager that build report tables, draw vertical borders, write
 * sum rows and fetch per-asset values. CreateTable supplies a table. AssignSum appends a sum row
 * from a column-to-decimal dictionary and takes its number and label cells from a SumHelper.
 * DesignBorderVertikal is applied to every row AssignSum adds. GetWgValue reads an
 * AfaWirtschaftsgut's value for a column and falls back to the booking dictionary, and Formula
 * uses it to put other columns' values into a calculation column's formula. SumHelper is the group
 * key of a sum: it holds an AfaWgKonto, a Sachkonto, a Bereich with its Anlage or a Kostenstelle
 * tuple, and derives Nummer, ComparerValue and the label from whichever is set.
 */
using System;
using System.Collections.Generic;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.Data
{
    // the class, not the namespace Vallalia.Rechnungswesen.Anlagen
    using Anlagen = Vallalia.Anlag.Lib.Anlagen;
    public partial class ReportDataManager
    {
        public sealed partial class AfAWgListe : ExtendedDataManager
        {
            /// <summary>
            /// Only the first table gets header design and computed column titles; each later table
            /// comes from AddTable with the last existing table passed as its argument.
            /// </summary>
            private ReportTable CreateTable()
            {
                #region Header-Zeilen anlegen
                ReportTable resultTable;
                if (this.TableList.Tables.Count == 0)
                {
                    resultTable = this.TableList.AddTable();
                    //Header-Zeilen hinzufügen
                    foreach (ReportTableRow row in resultTable.Rows)
                    {
                        foreach (ReportTableColumn col in resultTable.Columns)
                        {
                            this.DesignBorderVertikal(row, col, false, false);
                            // Header caption cells get a light gray background on top of the
                            // normal border rule applied just above.
                            if (row.IsHeaderCaption) resultTable.GetCell(row, col).BackColor = System.Drawing.Color.LightGray;
                        }
                    }
                    this.DataManager.CalculateColumnTitles(resultTable);
                }
                else
                    resultTable = this.TableList.AddTable(this.TableList.Tables[this.TableList.Tables.Count - 1]);
                #endregion
                return resultTable;
            }

            /// <summary>
            /// With onlyLeft or onlyRight, only that single border is set. With both false,
            /// sum-like columns get borders: IsSumCol, Calculation with IsSumAllowed, or FixText
            /// with DisplayLikeValueColumn. Each such column draws its left line, and draws its
            /// right line only if it is the last column or the next column is not sum-like. For
            /// example, if columns 3 and 4 are sum-like and column 5 is not, column 3 gets only a
            /// left line and column 4 gets left and right, so the pair shares the line between
            /// them.
            /// </summary>
            private void DesignBorderVertikal(ReportTableRow row, ReportTableColumn col, bool onlyLeft, bool onlyRight)
            {
                if (onlyLeft) row.Table.GetCell(row, col).BorderLeft = 1;
                if (onlyRight) row.Table.GetCell(row, col).BorderRight = 1;
                // Returning here keeps a one-sided call from also getting the sum-column borders.
                if (onlyLeft || onlyRight) return;
                //Nur Summenspalten bekommen Linien jeweils rechts und links.
                if (col.ReportColumn.Type.IsSumCol || ((col.ReportColumn.Type == ReportColumnType.Calculation && col.ReportColumn.Formula.IsSumAllowed) || (col.ReportColumn.Type == ReportColumnType.FixText && col.ReportColumn.FixText.DisplayLikeValueColumn)))
                {
                    ReportTableCell cell = row.Table.GetCell(row, col);
                    cell.BorderLeft = 1;
                    // The right border is needed only when no sum-like neighbour to the right will
                    // draw the shared line with its own left border.
                    if (col.Index == row.Table.Columns.Count - 1 || (row.Table.Columns[col.Index + 1].ReportColumn.Type.IsSumCol == false && (row.Table.Columns[col.Index + 1].ReportColumn.Type != ReportColumnType.Calculation || row.Table.Columns[col.Index + 1].ReportColumn.Formula.IsSumAllowed == false) && (row.Table.Columns[col.Index + 1].ReportColumn.Type != ReportColumnType.FixText || row.Table.Columns[col.Index + 1].ReportColumn.FixText.DisplayLikeValueColumn == false)))
                        cell.BorderRight = 1;
                }
            }

            /// <summary>
            /// Appends an optional empty row, the sum row and an optional trailing empty row, in
            /// that order. sums decides which value columns are filled, and columns missing from it
            /// stay blank. A null sh leaves the Nummer2 and Bezeichnung2 cells empty. showAsSum
            /// sets bold text plus top and bottom lines on value cells, and sumDoubleLine turns the
            /// bottom line into a double line.
            /// </summary>
            private void AssignSum(ReportTable table, Dictionary<ReportColumn, decimal> sums, SumHelper sh, bool emptyLineBefore, bool emptyLineAbove, bool sumDoubleLine, bool showAsSum)
            {
                List<ReportTableRow> designRows = new List<ReportTableRow>();
                if (emptyLineBefore)
                    designRows.Add(table.AddRowEmpty());
                ReportTableRow rowSum = table.AddRow();
                designRows.Add(rowSum);
                foreach (ReportTableColumn column in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(rowSum, column);
                    if (column.ReportColumn.Type == ReportColumnType.Nummer2)
                    {
                        if (sh != null)
                        {
                            if (showAsSum)
                                cell.FontStyle = System.Drawing.FontStyle.Bold;
                            cell.Value = this.DataManager.CheckCuttingText(cell, sh.Nummer);
                            // The cast to object lets ?? choose between two unrelated types: the
                            // AfaWgKonto is used when set, otherwise the Sachkonto.
                            if (sh.Konto != null) cell.Userdata = (object)sh.Konto.Value.Item1 ?? sh.Konto.Value.Item2;
                        }
                    }
                    else if (column.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                    {
                        if (sh != null)
                        {
                            if (showAsSum)
                                cell.FontStyle = System.Drawing.FontStyle.Bold;
                            // The label gets the Mandant suffix from GetBezeichnungZusatz, and
                            // GetDisplayableBezeichnung fits the two together into the cell.
                            cell.Value = this.GetDisplayableBezeichnung(cell, sh.GetBezeichnung(this.TableList.Kontenfremdbezeichnung), sh.GetBezeichnungZusatz());
                            if (sh.Konto != null) cell.Userdata = (object)sh.Konto.Value.Item1 ?? sh.Konto.Value.Item2;
                        }
                    }
                    else if (column.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        // Fixed text is repeated in the sum row only when RepeatInSum is set and
                        // the text is non-empty for the report's language culture.
                        if (column.ReportColumn.FixText.RepeatInSum && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(this.TableList.LanguageCulture)))
                        {
                            if (showAsSum)
                                cell.FontStyle = System.Drawing.FontStyle.Bold;
                            cell.Value = this.DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(this.TableList.LanguageCulture));
                        }
                        // FixText columns shown like value columns get the same top and bottom
                        // lines as real sum cells, so the line runs unbroken across them.
                        if (showAsSum && column.ReportColumn.FixText.DisplayLikeValueColumn)
                        {
                            cell.BorderTop = 1;
                            cell.BorderBottom = 1;
                            cell.BorderBottomDoubleLine = sumDoubleLine;
                        }
                    }
                    else
                    {
                        if (sums.ContainsKey(column.ReportColumn))
                        {
                            if (showAsSum)
                                cell.FontStyle = System.Drawing.FontStyle.Bold;
                            // N2 formats the sum with two decimals and group separators in the
                            // current culture, for example 1234.5 becomes "1,234.50" under en-US,
                            // before CheckCuttingText fits it to the cell.
                            cell.Value = this.DataManager.CheckCuttingText(cell, sums[column.ReportColumn].ToString("N2"));
                            if (showAsSum)
                            {
                                cell.BorderTop = 1;
                                cell.BorderBottom = 1;
                                cell.BorderBottomDoubleLine = sumDoubleLine;
                            }
                        }
                    }
                }
                if (emptyLineAbove)
                    designRows.Add(table.AddRowEmpty());
                // Borders are applied after all rows exist, and also to the empty rows, so
                // vertical lines continue through the spacing rows.
                foreach (ReportTableRow row in designRows)
                    foreach (ReportTableColumn col in table.Columns)
                        this.DesignBorderVertikal(row, col, false, false);
            }

            /// <summary>
            /// When CheckCuttingText returns something other than the full label plus suffix and
            /// IsKonsolidiertEinzelausweis is set, the cut is taken from bez alone so that the
            /// Mandant suffix stays readable. Example: bez has 20 characters and the suffix 7, so
            /// the full text is 27. If the result has 22 characters, verkürzt is 27 - 22 + 1 = 6,
            /// bez shrinks to 14 characters and a 21-character text is checked again.
            /// </summary>
            private string GetDisplayableBezeichnung(ReportTableCell cellCheck, string bez, string bezZusatz)
            {
                var result = this.DataManager.CheckCuttingText(cellCheck, bez + bezZusatz);
                if (this.IsKonsolidiertEinzelausweis && result != bez + bezZusatz)
                {
                    var verkürzt = (bez + bezZusatz).Length - result.Length + 1;
                    // If bez is not longer than the amount to remove, it is dropped entirely and
                    // only the suffix is checked.
                    if (bez.Length > verkürzt) bez = bez.Remove(bez.Length - verkürzt);
                    else bez = string.Empty;
                    result = this.DataManager.CheckCuttingText(cellCheck, bez + bezZusatz);
                }
                return result;
            }

            /// <summary>
            /// First asks GetAfaWgValue for the asset's own value, passing the IsValidIabValue
            /// result. If that returns false, looks up the booking stored for this column and asset
            /// in columnValues. If neither source has one, both outputs are null and the method
            /// returns false.
            /// </summary>
            private bool GetWgValue(AfaWirtschaftsgut wg, ReportColumn col, bool inTEuro, Dictionary<ReportColumn, Dictionary<AfaWirtschaftsgut, ReportDataManager.AfaBerichtsbuchung>> columnValues, out string valueDisplay, out object valueOriginal)
            {
                if (DataManager.GetAfaWgValue(this.TableList, wg, col.Type, inTEuro, this.settingsAfA.WertHerkunft, this.IsValidIabValue(this.reportAfA.WgSource, wg), out valueDisplay, out valueOriginal))
                    return true;
                Dictionary<AfaWirtschaftsgut, ReportDataManager.AfaBerichtsbuchung> dictionary;
                ReportDataManager.AfaBerichtsbuchung buchung;
                if (columnValues.TryGetValue(col, out dictionary) && dictionary.TryGetValue(wg, out buchung))
                    return DataManager.GetAfaBerichtBuchungValue(TableList, buchung, col.Type, inTEuro, this.reportAfA.WgSource, out valueDisplay, out valueOriginal);
                valueDisplay = null;
                valueOriginal = null;
                return false;
            }

            private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, AfaWirtschaftsgut wg, Dictionary<ReportColumn, Dictionary<AfaWirtschaftsgut, ReportDataManager.AfaBerichtsbuchung>> columnValues, out string valueDisplay, out object valueOriginal)
            {
                // Prefixing "" turns a null formula into an empty string before Trim, so the check
                // below covers null as well.
                string formula = ("" + (string)column.ReportColumn.Formula.Formula).Trim();
                if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                // Each column reference in the formula is replaced by text. An unknown column
                // gives an error marker, a column without a value gives "0", and an unparsable
                // value also gives "0", because decimal.TryParse leaves d1 at zero on failure.
                Converter<ReportColumn, string> replace = item =>
                {
                    var col = table.FindColumn(item);
                    if (col == null) return "!Unbekannte Spaltenangabe!";
                    if (!GetWgValue(wg, col.ReportColumn, inTEuro, columnValues, out var val1, out _))
                        return "0";
                    decimal.TryParse(val1, out var d1);
                    return d1.ToString();
                };
                // The formula is rewritten with the substituted values and then evaluated by
                // GetFormulaValue, whose result becomes this method's outputs.
                formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, replace);
                return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
            }

            /// <summary>
            /// Rejects an asset only when the source is WgMitIAB and its Anschaffungsdatum lies
            /// after the report's Stichtag. For example, with Stichtag 31.12 an asset acquired on
            /// 15.01 of the following year is not valid, while any date for another source is.
            /// </summary>
            private bool IsValidIabValue(ReportAfAWgSources wgHerkunft, AfaWirtschaftsgut wg)
            {
                if (wgHerkunft != ReportAfAWgSources.WgMitIAB || ((Wirtschaftsgut)wg).Anschaffungsdatum <= this.TableList.Stichtag)
                    return true;
                return false;
            }

            /// <summary>
            /// Releasing the report and settings references on dispose lets them be collected while
            /// this manager is still referenced.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.reportAfA = null;
                    this.settingsAfA = null;
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Each constructor fills exactly one kind of key: Konto, Bereich with Anlage, or
            /// Kostenstelle. GetBezeichnung checks them in that order.
            /// </summary>
            private sealed class SumHelper
            {
                /// <summary>
                /// The number comes from the linked PgSachkonto in the given Kontenplan when
                /// kontenplanNr is positive. A result of "0" counts as no number, and the fallback
                /// is the AfaWgKonto's own KontoNummer.
                /// </summary>
                internal SumHelper(AfaWgKonto konto, long mandantNr, long kontenplanNr)
                {
                    if (konto == null)
                        throw new ArgumentNullException(nameof(konto));
                    this.Konto = new System.ValueTuple<AfaWgKonto, Sachkonto>(konto, null);
                    this.MandantNr = mandantNr;
                    var nr = string.Empty;
                    if (this.Konto != null)
                    {
                        if (kontenplanNr > 0L && konto.PgSachkonto != null)
                        {
                            nr = konto.PgSachkonto.GetKontonummer(kontenplanNr);
                            if (nr == "0")
                                nr = string.Empty;
                        }
                        if (string.IsNullOrEmpty(nr))
                            nr = konto.KontoNummer;
                    }
                    this.Nummer = nr;
                    this.ComparerValue = this.Nummer;
                }

                /// <summary>
                /// Same rule as the AfaWgKonto constructor, but the fallback is the Sachkonto's
                /// Nummer in parentheses; for example, Nummer 1200 gives "(1200)".
                /// </summary>
                internal SumHelper(Sachkonto konto, long mandantNr, long kontenplanNr)
                {
                    if (konto == null)
                        throw new ArgumentNullException(nameof(konto));
                    this.Konto = new System.ValueTuple<AfaWgKonto, Sachkonto>(null, konto);
                    this.MandantNr = mandantNr;
                    var nr = string.Empty;
                    if (this.Konto != null)
                    {
                        if (kontenplanNr > 0L)
                        {
                            nr = konto.GetKontonummer(kontenplanNr);
                            if (nr == "0")
                                nr = string.Empty;
                        }
                        if (string.IsNullOrEmpty(nr))
                            nr = "(" + konto.Nummer + ")";
                    }
                    this.Nummer = nr;
                    this.ComparerValue = this.Nummer;
                }

                /// <summary>
                /// MandantNr stays 0, so GetBezeichnungZusatz adds no suffix. Nummer is empty, so
                /// ComparerValue uses the Bereich's label instead.
                /// </summary>
                internal SumHelper(AfaWgEstBereich bereich, Anlagen anlage)
                {
                    this.Bereich = bereich ?? throw new ArgumentNullException(nameof(bereich));
                    this.Anlage = anlage;
                    this.Nummer = string.Empty;
                    this.ComparerValue = this.Bereich.BereichsBezeichnung;
                }

                /// <summary>
                /// Nummer is the Kostenstelle id as text and ComparerValue copies it, so string
                /// ordering places "10" before "9".
                /// </summary>
                internal SumHelper((long KostenstelleId, string BezFibu, string BezFremd)? kostenstelle, long mandantNr)
                {
                    if (kostenstelle == null)
                        throw new ArgumentNullException(nameof(kostenstelle));
                    this.Kostenstelle = kostenstelle.GetValueOrDefault();
                    this.MandantNr = mandantNr;
                    this.Nummer = this.Kostenstelle.Value.KostenstelleId.ToString();
                    this.ComparerValue = this.Nummer;
                }

                public string Nummer { get; }

                public string ComparerValue { get; }

                /// <summary>
                /// For a Konto, the Sachkonto comes from the AfaWgKonto's PgSachkonto or from the
                /// plain Sachkonto. The foreign label is used when requested and non-empty,
                /// otherwise the Fibu label. Without any Sachkonto, the AfaWgKonto's own
                /// Bezeichnung is used.
                /// </summary>
                public string GetBezeichnung(bool kontofremdbezeichnung)
                {
                    if (this.Konto != null)
                    {
                        string str = string.Empty;
                        Sachkonto sachkonto = this.Konto.Value.Item1?.PgSachkonto ?? this.Konto.Value.Item2;
                        if (sachkonto != null)
                        {
                            if (kontofremdbezeichnung)
                                str = sachkonto.BezeichnungFremd;
                            if (string.IsNullOrEmpty(str))
                                str = sachkonto.BezeichnungFibu;
                        }
                        else if (this.Konto.Value.Item1 != null)
                            str = this.Konto.Value.Item1.Bezeichnung;
                        return str;
                    }
                    if (this.Kostenstelle != null)
                    {
                        string str = string.Empty;
                        if (kontofremdbezeichnung)
                            str = this.Kostenstelle.Value.BezFremd;
                        if (string.IsNullOrEmpty(str))
                            str = this.Kostenstelle.Value.BezFibu;
                            
                        return str;
                    }
                    if (this.Bereich != null)
                    {
                        var anlagenArt = string.Empty;
                        // Anlage values not listed here leave anlagenArt empty, and the label is
                        // then just the BereichsBezeichnung after AppendText.
                        switch (this.Anlage)
                        {
                            case Anlagen.Anlage1:
                            case Anlagen.Anlage2:
                            case Anlagen.Anlage3:
                                anlagenArt = "Anlage N";
                                break;
                            case Anlagen.Anlage4:
                            case Anlagen.Anlage5:
                            case Anlagen.AnlageEx4:
                            case Anlagen.AnlageEx5:
                                anlagenArt = "Anlage V + V";
                                break;
                            case Anlagen.Anlage6:
                                anlagenArt = "Anlage G";
                                break;
                            case Anlagen.Anlage7:
                                anlagenArt = "Anlage S";
                                break;
                            case Anlagen.Anlage8:
                                anlagenArt = "Anlage L";
                                break;
                        }
                        return Vallalia.Common.Strings.AppendText(anlagenArt, " ") + this.Bereich.BereichsBezeichnung;
                    }
                    return string.Empty;
                }

                public string GetBezeichnungZusatz()
                {
                    // Example: MandantNr 12 gives " - M: 12". Zero or negative values give no
                    // suffix, as in the Bereich case.
                    return this.MandantNr <= 0L ? string.Empty : $" - M: {this.MandantNr}";
                }

                /// <summary>
                /// Item1 holds the AfaWgKonto and Item2 the Sachkonto; the constructors always set
                /// exactly one of the two.
                /// </summary>
                internal (AfaWgKonto, Sachkonto)? Konto { get; }

                private (long KostenstelleId, string BezFibu, string BezFremd)? Kostenstelle { get; }

                public long MandantNr { get; }

                private AfaWgEstBereich Bereich { get; }

                private Anlagen Anlage { get; }
            }
        }
    }
}
