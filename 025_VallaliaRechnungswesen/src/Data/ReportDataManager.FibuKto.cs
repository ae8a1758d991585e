/*
 * Builds the table rows for financial-accounting reports. FibuKto.Calculate loads account values
 * for each balance column's date range, then loads accounts of the chosen type in sorted order. It
 * filters them by the list settings, and Assign writes one row per account, with subtotal rows at
 * account-class changes and a closing total row. Formula columns are resolved by a converter that
 * ReportFormulaParser calls for every referenced column, and the converter reads that column's
 * loaded values. The FibuErf part builds tables with optional headers for the protocols of deleted
 * entries and documents, and evaluates formulas per posting. The FibuOpos part only stores its
 * settings and an empty dictionary of personal accounts.
 */
namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using Vallalia;
    using Vallalia.BusinessObjects;
    using Vallalia.ComponentModel;
    using Vallalia.Rechnungswesen;
    using Vallalia.Rechnungswesen.Design;
    using Vallalia.Rechnungswesen.Buchen;
    using C1.C1Preview;
    using Vallalia.Anlag.Lib;
    
    
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        #region FibuErf

        public sealed partial class FibuErf : ExtendedDataManager
        {
            #region CreateTable

            /// <summary>
            /// Adds a fresh table with calculated column titles when no table exists yet or when a
            /// protocol of deleted entries or removed documents is requested. Otherwise it adds a
            /// table built from the last existing one. If both flags are true, only the header for
            /// deleted entries is written, because the second branch is an else-if.
            /// </summary>
            private ReportTable CreateTable(bool forDeletedBuchungen, bool forDeletedDoks)
            {
                ReportTable table;
                if (TableList.Tables.Count == 0 || forDeletedBuchungen || forDeletedDoks)
                {
                    table = TableList.AddTable();
                    DataManager.CalculateColumnTitles(table);

                    // The column-count check protects the Columns[0] access, which would throw on
                    // a table without columns; such a protocol table simply gets no header text.
                    if (forDeletedBuchungen && table.Columns.Count > 0)
                    {
                        ReportTableRow header = table.AddRowHeader();
                        ReportTableCell text = table.GetCell(header, table.Columns[0]);
                        text.Value = "Protokoll gelöschter Erfassungen:";
                        text.FontStyle = FontStyle.Bold;
                        text.AlignmentHorz = ReportAlignmentHorz.Left;
                        text.AlignmentVert = ReportAlignmentVert.Center;
                        // The header cell is stretched by the column count minus one, so a table
                        // with 5 columns gives ColSpan 4.
                        text.ColSpan = table.Columns.Count - 1;
                        // A second header row is added with no cell values, which leaves an empty
                        // header line under the protocol title.
                        table.AddRowHeader();
                    }
                    else if (forDeletedDoks && table.Columns.Count > 0)
                    {
                        // Same layout as the deleted-entries header, only with the title text for
                        // removed documents.
                        ReportTableRow header = table.AddRowHeader();
                        ReportTableCell text = table.GetCell(header, table.Columns[0]);
                        text.Value = "Protokoll entfernter Erfassungsdokumente:";
                        text.FontStyle = FontStyle.Bold;
                        text.AlignmentHorz = ReportAlignmentHorz.Left;
                        text.AlignmentVert = ReportAlignmentVert.Center;
                        text.ColSpan = table.Columns.Count - 1;
                        table.AddRowHeader();
                    }
                }
                else
                {
                    table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
                }
                return table;
            }
            #endregion

            #region IsColumnBuchungValue

            /// <summary>
            /// Returns true for exactly twenty column types that describe a single posting, such as
            /// account, contra account, voucher data, amount, tax, cost centre and period. Any
            /// other type, including the balance types and Calculation, gives false.
            /// </summary>
            private Boolean IsColumnBuchungValue(ReportColumnType col)
            {
                return col == ReportColumnType.Erfassungsnummer ||
                       col == ReportColumnType.KontoNr ||
                       col == ReportColumnType.KontoBez ||
                       col == ReportColumnType.GKontoNr ||
                       col == ReportColumnType.GKontoBez ||
                       col == ReportColumnType.Belegdatum ||
                       col == ReportColumnType.Belegnummer ||
                       col == ReportColumnType.Belegnummer2 ||
                       col == ReportColumnType.KzSollHaben ||
                       col == ReportColumnType.Betrag ||
                       col == ReportColumnType.Erfassungstext ||
                       col == ReportColumnType.Steuerschluessel ||
                       col == ReportColumnType.Skonto ||
                       col == ReportColumnType.SteuerschluesselSkonto ||
                       col == ReportColumnType.Kostenstelle ||
                       col == ReportColumnType.Kostentraeger ||
                       col == ReportColumnType.Vorsteuer ||
                       col == ReportColumnType.Umsatzsteuer ||
                       col == ReportColumnType.Faelligkeitsdatum ||
                       col == ReportColumnType.Periode;
            }
            #endregion

            #region Formula

            /// <summary>
            /// Evaluates a Calculation column for one posting. Every column referenced in the
            /// formula text is replaced by that posting's value in the column, and the resulting
            /// expression is passed to DataManager.GetFormulaValue, which fills both outputs.
            /// </summary>
            private Boolean Formula(ReportTable table, ReportTableColumn column, bool inTEuro, ReportBuchung buchung,
                Dictionary<ReportColumn, Dictionary<Int64, BuchungBilanzBase>> columnValues,
                out String valueDisplay, out Object valueOriginal)
            {
                String formulaOriginal;

                // Appending an empty string turns a null formula into "", so Trim cannot throw.
                // formulaOriginal keeps the untrimmed text.
                String formula = (formulaOriginal = column.ReportColumn.Formula.Formula + "").Trim();

                // Non-calculation columns and blank formulas give false and null outputs, so the
                // caller leaves the cell untouched.
                if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                
                // Called by the parser once per referenced column. An unknown column yields a
                // marker text instead of a number. A column without loaded values, a posting whose
                // id is not among that column's values, or a failed GetBuchungValue each yield
                // "0", so the formula still evaluates.
                Converter<Vallalia.Rechnungswesen.Design.ReportColumn, String> GetValueById = item =>
                {
                    ReportTableColumn c = table.FindColumn(item);
                    if (c == null)
                        return "!Unbekannte Spaltenangabe!";

                    Dictionary<Int64, BuchungBilanzBase> dict;

                    if (!columnValues.TryGetValue(c.ReportColumn, out dict))
                        return "0";

                    if (!dict.ContainsKey(buchung.Buchung.Id))
                        return "0";

                    String valDisplay;
                    Object valOriginal;

                    if (!DataManager.GetBuchungValue(table.ParentList, buchung, c.ReportColumn.Type,
                        inTEuro, out valDisplay, out valOriginal))
                        return "0";

                    decimal valDecimal;
                    // If parsing fails, valDecimal stays 0, so a display text like "n/a" becomes
                    // "0". Parsing and ToString both use the current culture, so the number is
                    // written back in the same format.
                    decimal.TryParse(valDisplay, out valDecimal);

                    return valDecimal.ToString();
                };

                // The parser gets the report so that it can resolve the column references in the
                // formula to ReportColumn items before it calls the converter.
                formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, GetValueById);
                return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
            }
            #endregion

            #region Dispose

            /// <summary>
            /// When disposing, drops the references to the report definition and its settings, then
            /// always lets the base class release its own resources.
            /// </summary>
            protected override void Dispose(Boolean disposing)
            {
                if (disposing)
                {
                    reportFibu = null;
                    settingsFibu = null;
                }
                base.Dispose(disposing);
            }
            #endregion
        }

        #endregion

        #region FibuKto

        /// <summary>
        /// Fills the account-list report: one row per account with opening balance, debit and
        /// credit movements, balance, formulas and fixed texts, grouped by account class for
        /// general-ledger accounts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class FibuKto : ExtendedDataManager
        {
            ReportFibu reportFibu;
            ReportSettingsFibu settingsFibu;

            /// <summary>
            /// Stores the report definition and settings. The table list and data manager go to the
            /// base class, and Calculate reads them through TableList and DataManager.
            /// </summary>
            internal FibuKto(ReportDataManager dataManager, ReportTableList tableList, ReportFibu reportFibu, ReportSettingsFibu settingsFibu)
                : base(dataManager, tableList)
            {
                this.reportFibu = reportFibu;
                this.settingsFibu = settingsFibu;
            }

            /// <summary>
            /// Runs the whole list in a fixed order: load the values per balance column, stop early
            /// if nothing can be shown, load and filter the sorted accounts, write the rows, then
            /// call DoRaster. Each phase first reports a status text with the same value -3.
            /// </summary>
            internal void Calculate()
            {
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Kontenwerte werden geladen...", -3));

                //Ermittle benötigte Datumsbereiche, lade Kontenwerte
                Dictionary<Int64, Object> kontenIds = new Dictionary<Int64, Object>();
                // columnValues maps each balance column to its values keyed by account id.
                // kontenIds serves as a set of every account id that has values in any column; its
                // stored values are always null.
                Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> columnValues = new Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>>();

                foreach (Vallalia.Rechnungswesen.Design.ReportColumn column in reportFibu.Columns)
                {
                    Vallalia.Rechnungswesen.Design.ReportColumnType colType = column.Type;

                    if (IsColumnKontoValue(colType))
                    {
                        ReportDataManager.TimeRange zr;

                        // Columns whose date range cannot be determined are skipped, and so are
                        // result sets with no entries. Their cells then stay empty in every row.
                        if (DataManager.GetZeitraum(this.TableList, column, out zr))
                        {
                            Dictionary<Int64, BuchungBilanzKontenwert> kontenwerte = DataManager.CheckLoadKontenwerte(TableList.Mandant.Id, BuchungBilanzTypen.Finanzbuchhaltung, zr);

                            if (kontenwerte.Count > 0)
                            {
                                // Dictionary.Add throws if the same column object occurs twice in
                                // reportFibu.Columns.
                                columnValues.Add(column, kontenwerte);

                                foreach (Int64 key in kontenwerte.Keys)
                                {
                                    if (!kontenIds.ContainsKey(key))
                                        kontenIds.Add(key, null);
                                }
                            }
                        }
                    }
                }

                // Without zero balances, only accounts that have values are listed, so an empty id
                // set means no table is created at all.
                if (settingsFibu.ListeKto.Mit0Salden == false && kontenIds.Count == 0)
                    return;

                DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));

                //Lade Konten in sortierter Liste
                KontenTypen typesKonten = KontenTypen.Sachkonto;

                // Debtor-type and creditor-type selections, including the mixed variants, map to
                // Debitor and Kreditor. Any other value keeps the Sachkonto default.
                switch (settingsFibu.ListeKto.Kontentyp)
                {
                    case ReportKontenTypenExtended.Sachkonten:
                        typesKonten = KontenTypen.Sachkonto;
                        break;

                    case ReportKontenTypenExtended.Debitoren:
                    case ReportKontenTypenExtended.KreditorischeDebitoren:
                        typesKonten = KontenTypen.Debitor;
                        break;

                    case ReportKontenTypenExtended.Kreditoren:
                    case ReportKontenTypenExtended.DebitorischeKreditoren:
                        typesKonten = KontenTypen.Kreditor;
                        break;
                }
                
                // The order of this list is the row order of the report, and it decides where the
                // class subtotals fall.
                List<IKontoSimple> sortedKonten = DataManager.LoadKontenSorted(TableList, typesKonten);

                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));

                //Ermittle zunächst die Liste gewünschter Konten
                List<IKontoSimple> konten = GetKonten(kontenIds, sortedKonten);

                // When every account has been filtered out, no table is created and DoRaster is
                // not called.
                if (konten.Count == 0)
                    return;

                Assign(konten, columnValues);

                DoRaster(false);
            }

            /// <summary>
            /// Returns the accounts from sortedKonten, in their order, that pass all filters. With
            /// zero balances enabled every account is a candidate; otherwise only accounts that
            /// have values are. A general-ledger account without values and without an account
            /// number is dropped even when zero balances are shown.
            /// </summary>
            private List<IKontoSimple> GetKonten(Dictionary<Int64, Object> kontenIds, List<IKontoSimple> sortedKonten)
            {
                List<IKontoSimple> konten = new List<IKontoSimple>();

                //Füge Konten hinzu (filtern nötig)
                foreach (IKontoSimple konto in sortedKonten)
                {
                    if (settingsFibu.ListeKto.Mit0Salden || kontenIds.ContainsKey(konto.Id))
                    {
                        //Filter: 0-Salden unterdrücken
                        if (settingsFibu.ListeKto.Mit0Salden && !kontenIds.ContainsKey(konto.Id) &&
                            settingsFibu.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten && konto as SachkontoSimple != null)
                        {
                            SachkontoSimple sk = konto as SachkontoSimple;

                            if (string.IsNullOrEmpty(sk.Kontonummer))
                                continue;
                        }

                        //Filter: Kontonr von-bis
                        Int64 kontoNrValue;

                        // The number-range filters only apply when the bound is above 0 and
                        // DisplayNummer parses as Int64. With KontoVon 1000 and KontoBis 1999,
                        // "0800" (800) and "2100" are skipped, "1200" is kept, and a non-numeric
                        // number such as "A100" passes both checks.
                        if (settingsFibu.ListeKto.KontoVon > 0 && Int64.TryParse(konto.DisplayNummer, out kontoNrValue) &&
                            kontoNrValue < settingsFibu.ListeKto.KontoVon)
                            continue;

                        if (settingsFibu.ListeKto.KontoBis > 0 && Int64.TryParse(konto.DisplayNummer, out kontoNrValue) &&
                            kontoNrValue > settingsFibu.ListeKto.KontoBis)
                            continue;

                        //Filter: Kontenklasse
                        if (settingsFibu.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten)
                        {
                            // The class filter only applies to general-ledger lists. An account
                            // that is not found at the key date, or whose class converts to None,
                            // is kept.
                            var sk = DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag).FindKontoById(konto.Id);

                            if (sk != null)
                            {
                                Kontenklassen konKlasse = ReportDataManager.ConvertKontenklasse(DataManager.GetKontoKontenklasse(this.TableList, sk));

                                if (konKlasse != Kontenklassen.None && !settingsFibu.ListeKto.ContaisKontenklasse(konKlasse))
                                    continue;
                            }
                        }

                        konten.Add(konto);
                    }
                }

                return konten;
            }

            /// <summary>
            /// Writes the rows for the filtered accounts. sums collects the totals of the current
            /// account class, and sumTotal collects the totals over all accounts, both only for
            /// summable columns. Cells of columns without a matching branch stay empty.
            /// </summary>
            private void Assign(List<IKontoSimple> konten, Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> columnValues)
            {
                Dictionary<ReportColumn, decimal> sums = new Dictionary<ReportColumn,decimal>();
                Dictionary<ReportColumn, decimal> sumTotal = new Dictionary<ReportColumn, decimal>();

                ReportTable table = CreateTable();

                // -1 marks that no account class has been seen yet, so no subtotal is written
                // before the first account.
                long sk = -1;
            
                //Iteriere über alle Konten in sortierter Reihenfolge
                foreach (IKontoSimple konto in konten)
                {
                    if (settingsFibu.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten)
                    {
                        var sachkonto = DataManager.CheckLoadSachkonten(TableList.Mandant.Id, this.TableList.Stichtag).FindKontoById(konto.Id);

                        if (sachkonto != null)
                        {
                            //Zwischensumme am Ende der Kontenklasse ausgeben
                            long skNew = DataManager.GetKontoKontenklasse(this.TableList, sachkonto);

                            // When the class changes, the subtotal of the previous class is
                            // written before the current account's row. For classes 0, 0, 1, the
                            // row "Kontenklasse 0" holds the sum of the first two accounts,
                            // followed by an empty row, and then the class-1 account follows.
                            if (sk != -1 && sk != skNew)
                            {
                                AssignSumRow(table, sums, "Kontenklasse " + sk, true, false);
                                // Only the class sums are cleared; sumTotal keeps accumulating for
                                // the final total.
                                sums.Clear();
                                AutoSizeColumns();
                            }
                        
                            sk = skNew;
                        }
                    }

                    //Neue Tabelle anlegen, falls nötig
                    if (DataManager.IfPossibleGenerateOneTable == false && table.Rows.Count > 4000)
                    {
                        // Once a table holds more than 4000 rows and a single table is not
                        // preferred, the columns are sized and the table may be split. The split
                        // happens when IsTableSplitFavorable agrees for twice the default row
                        // height. The sum dictionaries are not reset, so subtotals and the total
                        // span the split.
                        AutoSizeColumns();

                        if (IsTableSplitFavorable(table, DefaultRowHeight * 2))
                            table = CreateTable();
                    }

                    //Neue Reihe anlegen
                    ReportTableRow row = table.AddRow();

                    //Spalten melden...
                    foreach (ReportTableColumn column in table.Columns)
                    {
                        // Each cell is filled according to its column type; balance columns also
                        // add to the sums.
                        ReportTableCell cell = table.GetCell(row, column);

                        if (IsColumnKontoValue(column.ReportColumn.Type))
                        {
                            //Beträge
                            Dictionary<long, BuchungBilanzKontenwert> kontenwerte;
                            BuchungBilanzKontenwert konWert;
                            
                            String valDisplay;
                            Object valOriginal;
                            
                            // The cell stays empty, and the sums are not touched, when the column
                            // has no loaded values, the account has no entry in them, or
                            // GetKontoValue fails.
                            if (columnValues.TryGetValue(column.ReportColumn, out kontenwerte) && 
                                kontenwerte.TryGetValue(konto.Id, out konWert) &&
                                DataManager.GetKontoValue(konWert, column.ReportColumn.Type,
                                this.TableList.InTEuro, out valDisplay, out valOriginal))
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, valDisplay);

                                if (column.ReportColumn.Type.IsSumCol)
                                {
                                    //Summen
                                    decimal valDec;
                                    // The sum is taken from the display text; a failed parse adds
                                    // 0 to both dictionaries.
                                    Decimal.TryParse(valDisplay, out valDec);

                                    if (!sums.ContainsKey(column.ReportColumn))
                                        sums.Add(column.ReportColumn, valDec);
                                    else
                                        sums[column.ReportColumn] += valDec;

                                    if (!sumTotal.ContainsKey(column.ReportColumn))
                                        sumTotal.Add(column.ReportColumn, valDec);
                                    else
                                        sumTotal[column.ReportColumn] += valDec;
                                }
                            }
                        }
                        else if (column.ReportColumn.Type == ReportColumnType.KontoNr)
                        {
                            //Kontonr
                            cell.Value = DataManager.CheckCuttingText(cell, konto.DisplayNummer);
                            // The account object is stored on the number and description cells, so
                            // later code can get from a cell to its account.
                            cell.Userdata = konto;
                        }
                        else if (column.ReportColumn.Type == ReportColumnType.KontoBez)
                        {
                            //Kontobez
                            cell.Value = DataManager.CheckCuttingText(cell, DataManager.GetKontoBez(this.TableList, konto));
                            cell.Userdata = konto;
                        }
                        else if (column.ReportColumn.Type == ReportColumnType.Calculation)
                        {
                            //Formel...
                            String valDisplay;
                            Object valOriginal;

                            // Formula columns are evaluated per account with the same loaded
                            // values, so they can refer to the balance columns of this row.
                            if (Formula(table, column, this.TableList.InTEuro, konto, columnValues, out valDisplay, out valOriginal))
                            {
                                cell.Value = DataManager.CheckCuttingText(cell, valDisplay);

                                // Only formulas flagged IsSumAllowed add to the subtotals and the
                                // total; other formula results show in the row but not in any sum
                                // row.
                                if (column.ReportColumn.Formula.IsSumAllowed)
                                {
                                    //Summen
                                    Decimal valDec;
                                    Decimal.TryParse(valDisplay, out valDec);

                                    if (!sums.ContainsKey(column.ReportColumn))
                                        sums.Add(column.ReportColumn, valDec);
                                    else
                                        sums[column.ReportColumn] += valDec;

                                    if (!sumTotal.ContainsKey(column.ReportColumn))
                                        sumTotal.Add(column.ReportColumn, valDec);
                                    else
                                        sumTotal[column.ReportColumn] += valDec;
                                }
                            }
                        }
                        else if (column.ReportColumn.Type == ReportColumnType.FixText &&
                                 string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)) == false)
                        {
                            //Fixtext
                            cell.Value = DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                        }
                    }
                }

                //Summenzeile nachstellen...
                if (sk != -1 && sums.Count > 0)
                {
                    // Writes the subtotal of the last class, without the trailing empty row. It is
                    // skipped if no general-ledger class was seen or nothing was summed.
                    AssignSumRow(table, sums, "Kontenklasse " + sk, false, false);
                    sums.Clear();
                }

                // Columns are sized once before and once after the total row, so the widths
                // include the sum values too.
                AutoSizeColumns();
                // The grand total is always written, labelled "Gesamt", with double bottom
                // borders.
                AssignSumRow(table, sumTotal, "Gesamt", false, true);
                AutoSizeColumns();
            }


            #region CreateTable

            /// <summary>
            /// The first table gets its column titles calculated. Each later table is added from
            /// the last table in the list, which is how a split continues the same layout.
            /// </summary>
            private ReportTable CreateTable()
            {
                ReportTable table;
                if (TableList.Tables.Count == 0)
                {
                    table = TableList.AddTable();
                    DataManager.CalculateColumnTitles(table);
                }
                else
                    table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);

                return table;
            }
            #endregion

            #region AssignSumRow

            /// <summary>
            /// Appends an empty row, then a sum row. Fixed-text columns show their text only if
            /// RepeatInSum is set, and get borders only if DisplayLikeValueColumn is set. Every
            /// other column gets top and bottom borders, double at the bottom when doubleLine is
            /// true. The KontoBez column carries the label, and columns with a sum show it
            /// formatted "N2", for example 1234.5 as "1,234.50" under an English culture.
            /// </summary>
            private void AssignSumRow(ReportTable table, Dictionary<ReportColumn, decimal> sums, String sumBezeichnung, Boolean emptyLineAbove, Boolean doubleLine)
            {
                table.AddRowEmpty();

                ReportTableRow row = table.AddRow();

                //Spalten melden...
                foreach (ReportTableColumn column in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(row, column);

                    if (column.ReportColumn.Type == ReportColumnType.FixText)
                    {
                        //If fix text repeated in sum then assign it...
                        if (column.ReportColumn.FixText.RepeatInSum &&
                            string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)) == false)
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                        }

                        if (column.ReportColumn.FixText.DisplayLikeValueColumn)
                        {
                            cell.BorderTop = 1;
                            cell.BorderBottom = 1;

                            cell.BorderBottomDoubleLine = doubleLine;
                        }
                    }
                    else
                    {
                        //Umrandung unten
                        cell.BorderTop = 1;
                        cell.BorderBottom = 1;
                        cell.BorderBottomDoubleLine = doubleLine;

                        if (column.ReportColumn.Type == ReportColumnType.KontoBez)
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, sumBezeichnung);
                        }
                        else if (sums.ContainsKey(column.ReportColumn))
                        {
                            cell.Value = DataManager.CheckCuttingText(cell, sums[column.ReportColumn].ToString("N2"));
                        }
                    }
                }

                // Despite its name, emptyLineAbove adds the empty row after the sum row, which
                // separates a subtotal from the next class.
                if (emptyLineAbove)
                    table.AddRowEmpty();
            }
            #endregion

            #region IsColumnKontoValue

            /// <summary>
            /// These four balance types are the only columns whose account values Calculate loads
            /// and GetKontoValue reads.
            /// </summary>
            private Boolean IsColumnKontoValue(ReportColumnType column)
            {
                return column == ReportColumnType.Eb ||
                       column == ReportColumnType.JvzSoll ||
                       column == ReportColumnType.JvzHaben ||
                       column == ReportColumnType.Saldo;
            }
            #endregion

            #region Formula

            /// <summary>
            /// Works like the per-posting formula above, but each referenced column's value is
            /// looked up by the account id and read through GetKontoValue. A missing column,
            /// account or value gives "0", and an unknown column gives the marker text.
            /// </summary>
            private Boolean Formula(ReportTable table, ReportTableColumn column, bool inTEuro, IKontoSimple konto,
                Dictionary<ReportColumn, Dictionary<Int64, BuchungBilanzKontenwert>> columnValues,
                out String valueDisplay, out Object valueOriginal)
            {
                String formulaOriginal;

                String formula = (formulaOriginal = column.ReportColumn.Formula.Formula + "").Trim();

                if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                
                Converter<Vallalia.Rechnungswesen.Design.ReportColumn, String> GetValueById = item =>
                {
                    ReportTableColumn c = table.FindColumn(item);
                    if (c == null)
                        return "!Unbekannte Spaltenangabe!";

                    Dictionary<Int64, BuchungBilanzKontenwert> dict;

                    if (!columnValues.TryGetValue(c.ReportColumn, out dict))
                        return "0";

                    BuchungBilanzKontenwert kw;

                    // TryGetValue avoids a KeyNotFoundException for accounts that have no values
                    // in a referenced column.
                    if (!dict.TryGetValue(konto.Id, out kw))
                        return "0";

                    String valDisplay;
                    Object valOriginal;

                    if (!DataManager.GetKontoValue(kw, c.ReportColumn.Type, 
                        inTEuro, out valDisplay, out valOriginal))
                        return "0";

                    decimal valDecimal;
                    // A failed parse leaves 0, so the formula receives "0" rather than non-numeric
                    // text.
                    decimal.TryParse(valDisplay, out valDecimal);

                    return valDecimal.ToString();
                };

                formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, GetValueById);
                return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
            }
            #endregion

            #region Dispose

            /// <summary>
            /// Clears the references to the report definition and settings only when disposing,
            /// then always calls the base implementation.
            /// </summary>
            protected override void Dispose(Boolean disposing)
            {
                if (disposing)
                {
                    reportFibu = null;
                    settingsFibu = null;
                }
                base.Dispose(disposing);
            }
            #endregion
        }

        #endregion

        #region FibuOpos

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class FibuOpos : ExtendedDataManager
        {
            ReportFibu reportFibu;
            ReportSettingsFibu settingsFibu;
            /// <summary>
            /// Created empty in the constructor and readonly, so it is never null for this
            /// instance.
            /// </summary>
            readonly Dictionary<Int64, Personenkonto> personenkonten;

            /// <summary>
            /// Keeps the report definition and settings and creates the empty account dictionary.
            /// The data manager and table list go to the base class.
            /// </summary>
            internal FibuOpos(ReportDataManager dataManager, ReportTableList tableList, ReportFibu reportFibu, ReportSettingsFibu settingsFibu)
                : base(dataManager, tableList)
            {
                this.reportFibu = reportFibu;
                this.settingsFibu = settingsFibu;

                personenkonten = new Dictionary<long,Personenkonto>();
            }
        }
        #endregion
    }
}
