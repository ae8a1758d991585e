/*
 * Builds the account list of the Bilanz report. GetKonten filters the pre-sorted accounts by the
 * sign of their balance and by the list settings. Assign then writes one row per remaining account
 * through SetCellValue and adds Kontenklasse subtotals, an optional Saldo Null row and a final
 * Gesamt row through AssignSumRow. SetCellValue reads amounts from the per-column account value
 * dictionaries and evaluates Calculation columns through Formula. It adds each summable displayed
 * amount into two running dictionaries owned by Assign: one is reset per Kontenklasse, the other
 * collects the grand total.
 */
namespace Vallalia.Rechnungswesen.Data
{
	using System;
	using System.Collections.Generic;
	using Hashtable = System.Collections.Hashtable;
	using Vallalia.BusinessObjects;
	using Vallalia.DALC;
	using Vallalia.Rechnungswesen.Design;

	partial class ReportDataManager
	{
		/// <summary>
        /// DataManager to calculate the Bilanz.
		/// </summary>
        public sealed partial class BilanzKto : ExtendedDataManager
		{
            /// <summary>
            /// Classifies an account's balance by its sign; Unknown stands for an account that has
            /// no entry in the balance dictionary passed to GetKonten.
            /// </summary>
            private enum SaldoType
			{
				Unknown,
				Negativ,
				Positiv,
				Null
			}

            /// <summary>
            /// Returns the accounts of sortedKonten that pass every filter, in their original
            /// order. A failed test skips the account with continue, so an account is added only if
            /// it passes the saldo, account-type, number-range and Kontenklasse checks in that
            /// sequence.
            /// </summary>
            private List<IKontoSimple> GetKonten(Dictionary<long, SaldoType> kontenIds, List<IKontoSimple> sortedKonten)
            {
				List<IKontoSimple> konten = new List<IKontoSimple>();
				foreach (IKontoSimple kto in sortedKonten)
				{
                    // Accounts missing from the balance dictionary count as Unknown and are dropped
                    // below, except Sachkonten with Mit0Salden, which the Sachkonten branch that
                    // checks for a missing key handles.
                    if (!kontenIds.TryGetValue(kto.Id, out SaldoType saldoType))
						saldoType = SaldoType.Unknown;
					// Unknown accounts are kept only when zero balances are requested for
					// Sachkonten, so the switch below sees Unknown for no other account type.
					if (saldoType == SaldoType.Unknown
						&& !(settingsBilanz.ListeKto.Mit0Salden && settingsBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten))
						// Saldo nicht im Stichtag gefunden
						continue;
                    if (!settingsBilanz.ListeKto.Mit0Salden && saldoType == SaldoType.Null)
						// Saldo ist 0,
                        continue;

                    // Unless AlleDebKredMitSaldo is set, each account type keeps only the sign
                    // matching its side: Kreditoren and KreditorischeDebitoren keep Negativ,
                    // Debitoren and DebitorischeKreditoren keep Positiv. Kreditoren and Debitoren
                    // also keep Null balances when Mit0Salden is set; the other two never do.
                    switch (settingsBilanz.ListeKto.Kontentyp)
					{
                        // Only Sachkonten absent from kontenIds are tested here: a SachkontoSimple
                        // without a Kontonummer is dropped, and every other Sachkonto goes on to
                        // the range filter.
                        case ReportKontenTypenExtended.Sachkonten:
                            // Bei Sachkonten wollen wir die Konten auch, wenn keine Buchungen vorhanden
							// Das muss dann bei mit 0 Saldo berücksichtigt werden
                            if (settingsBilanz.ListeKto.Mit0Salden && !kontenIds.ContainsKey(kto.Id))
							{
								// Sachkonten ohne Umsatz suchen. Das können echte sein oder auch nur advanced.
								// In der Regel haben letztere keine Nummer (Was hier das Kriterium ist sowohl für DisplayNummer als auch Kontonummer!)
                                if (kto is SachkontoSimple strangSky && string.IsNullOrEmpty(strangSky.Kontonummer))
									continue;
							}
                            break;
                        case ReportKontenTypenExtended.Kreditoren:
                            if (!settingsBilanz.ListeKto.AlleDebKredMitSaldo && saldoType != SaldoType.Negativ)
							{
                                if (saldoType == SaldoType.Null)
								{
                                    if (!settingsBilanz.ListeKto.Mit0Salden)
										continue;
								} 
								else
									continue;
							}
							break;
                        case ReportKontenTypenExtended.KreditorischeDebitoren:
                            if (!settingsBilanz.ListeKto.AlleDebKredMitSaldo && saldoType != SaldoType.Negativ)
								continue;
							break;
                        case ReportKontenTypenExtended.Debitoren:
                            if (!settingsBilanz.ListeKto.AlleDebKredMitSaldo && saldoType != SaldoType.Positiv)
							{
                                if (saldoType == SaldoType.Null)
								{
                                    if (!settingsBilanz.ListeKto.Mit0Salden)
										continue;
								} 
								else
									continue;
							}
							break;
                        case ReportKontenTypenExtended.DebitorischeKreditoren:
                            if (!settingsBilanz.ListeKto.AlleDebKredMitSaldo && saldoType != SaldoType.Positiv)
								continue;
							break;
					}

                    // The range bounds apply only when they are greater than zero, and only to
                    // accounts whose DisplayNummer parses as a long. For example, with KontoVon
                    // 1000 and KontoBis 1999, "0999" is dropped as 999, "1500" is kept, and a
                    // non-numeric number such as "A100" passes both checks.
                    if (settingsBilanz.ListeKto.KontoVon > 0 && long.TryParse(kto.DisplayNummer, out long kontonr) && kontonr < settingsBilanz.ListeKto.KontoVon)
						continue;
                    if (settingsBilanz.ListeKto.KontoBis > 0 && long.TryParse(kto.DisplayNummer, out kontonr) && kontonr > settingsBilanz.ListeKto.KontoBis)
						continue;

                    // For Sachkonten the Kontenklasse must be one of the selected ones. Accounts
                    // not found in the loaded Sachkonten, or whose class converts to None, are
                    // kept without this test.
                    if (settingsBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten)
					{
						Sachkonto sky = DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag).FindKontoById(kto.Id);
						if (sky != null)
						{
							Kontenklassen kk = ReportDataManager.ConvertKontenklasse(DataManager.GetKontoKontenklasse(TableList, sky));
							if (kk != Kontenklassen.None && !settingsBilanz.ListeKto.ContaisKontenklasse(kk))
								continue; 
						}
					}
					konten.Add(kto);
				}
				return konten;
			}
			/// <summary>
			/// Writes one row per account in the given order. A subtotal is written each time the
			/// class of the next found Sachkonto differs from the previous one, so konten must
			/// already be grouped by Kontenklasse for each class to get a single subtotal.
			/// </summary>
			private void Assign(List<IKontoSimple> konten, Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> columnValues)
			{
				Dictionary<ReportColumn, decimal> sumsGesamt = new Dictionary<ReportColumn, decimal>();
				Dictionary<ReportColumn, decimal> sumsKontenklasse = new Dictionary<ReportColumn, decimal>();
				ReportTable table = CreateTable();
				// The value -1 means no Sachkonto has been placed yet, so no subtotal is written
				// before the first class. Accounts not found among the Sachkonten leave it
				// unchanged and are summed into the current class.
				long currentKKL = -1L;
				foreach (IKontoSimple kto in konten)
				{
					if (settingsBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten)
					{
						// Kontenklassen berücksichtigen
						Sachkonto sky = DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag).FindKontoById(kto.Id);
						if (sky != null)
						{
							long skyKKL = DataManager.GetKontoKontenklasse(TableList, sky);
							if (currentKKL != -1L && currentKKL != skyKKL)
							{
								// The subtotal is written before the current account's row; for
								// classes 0, 0, 1, the sum row for class 0 sits between the second
								// and third account rows. The true argument adds an empty row
								// after it.
								AssignSumRow(table, sumsKontenklasse, "Kontenklasse " + currentKKL.ToString(), true, false);
								sumsKontenklasse.Clear();
								AutoSizeColumns();
							}
							currentKKL = skyKKL;
						}
					}	
					// Rows are split across tables only when a single table is not requested. Once
					// the current table holds more than 4000 rows, each further account checks
					// whether a new table is favorable, and the running sums carry over into the
					// new table.
					if (!DataManager.IfPossibleGenerateOneTable)
					{
						if (table.Rows.Count > 4000)						// Darstellungsproblem wenn mehr angelegt werden, da die Zeilen maximal 32767 breit sind - gleich 8191 Zeilen. Achtung dann auch Header...
						{
							AutoSizeColumns();
							if (IsTableSplitFavorable(table, DefaultRowHeight*2))
								table = CreateTable();
						}
					}
					ReportTableRow row = table.AddRow();
					SetCellValue(row, kto, false, columnValues, sumsKontenklasse, sumsGesamt);
				}

				// Closes the last Kontenklasse group; Count is zero when no row contributed a
				// summable value.
				if (currentKKL != -1L && sumsKontenklasse.Count > 0)
				{
					AssignSumRow(table, sumsKontenklasse, "Kontenklasse " + currentKKL.ToString(), false, false);
					sumsKontenklasse.Clear();
				}

				// Saldi Null
				if (!settingsBilanz.ListeKto.HideSaldoNull && !settingsBilanz.ListeKto.Mit0Salden
					&& (settingsBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Debitoren
					|| settingsBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Kreditoren))
                {
                        // The Saldo Null row takes its values from saldoNullWerte and gets fresh
                        // sum dictionaries, so its amounts appear in neither the Kontenklasse
                        // subtotal nor the Gesamt total.
                        ReportTableRow row = table.AddRow();
                        SetCellValue(row, null, true, columnValues, new Dictionary<ReportColumn, decimal>(), new Dictionary<ReportColumn, decimal>());
                }

                AutoSizeColumns();
				// The grand total is drawn with a double bottom border and covers every account
				// row of all split tables, since sumsGesamt is never cleared.
				AssignSumRow(table, sumsGesamt, "Gesamt", false, true);
				AutoSizeColumns();
			}
			/// <summary>
			/// Fills every column of one row, either for account kto or, with forNullSaldo, for the
			/// Saldo Null row with kto null. Each summable amount is parsed back from its display
			/// string and added to both sumsZwischen and sumsGlobal, and a key is created on its
			/// first use.
			/// </summary>
			private void SetCellValue(ReportTableRow row, IKontoSimple kto, 
                                      bool forNullSaldo, 
                                      Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert >> columnValues, 
                                      Dictionary<ReportColumn, decimal> sumsZwischen, 
                                      Dictionary<ReportColumn, decimal> sumsGlobal)
			{
                // A null account is valid only for the Saldo Null row.
                if (kto == null && !forNullSaldo)
                    return;

                foreach (ReportTableColumn column in row.Table.Columns)
				{
                    ReportTableCell outerCell = row.Table.GetCell(row, column);
                    if (IsColumnKontoValue(column.ReportColumn.Type))
					{
						// Ein Betrag
                        if (columnValues.TryGetValue(column.ReportColumn, out Dictionary<long, BuchungBilanzKontenwert> kontoValues))
                        {
                            BuchungBilanzKontenwert value = new BuchungBilanzKontenwert();
                            // A value column is filled only when columnValues has an entry for it,
                            // even for the Saldo Null row, which then reads saldoNullWerte instead
                            // of the account's entry. The cell stays empty when the value is
                            // missing or GetKontoValue returns false.
                            if ((forNullSaldo && saldoNullWerte.TryGetValue(column.ReportColumn, out value) || !forNullSaldo && kontoValues.TryGetValue(kto.Id, out value))
                                && DataManager.GetKontoValue(value, column.ReportColumn.Type, TableList.InTEuro, out string valueDisplay, out object valueOriginal))
                            {
                                    outerCell.Value = DataManager.CheckCuttingText(outerCell, valueDisplay);

                                    ReportColumnType type = column.ReportColumn.Type;
                                    if (type.IsSumCol)
                                    {
                                        // Sums use the displayed text, so with InTEuro they are in
                                        // the displayed unit; text that does not parse as a
                                        // decimal adds 0.
                                        decimal.TryParse(valueDisplay, out decimal currValue);
                                        if (!sumsZwischen.ContainsKey(column.ReportColumn))
                                            sumsZwischen.Add(column.ReportColumn, currValue);
                                        else
                                            sumsZwischen[column.ReportColumn] += currValue;
                                        if (!sumsGlobal.ContainsKey(column.ReportColumn))
                                            sumsGlobal.Add(column.ReportColumn, currValue);
                                        else
                                            sumsGlobal[column.ReportColumn] += currValue;
                                    }
                                }
						}
					}
                    else if (column.ReportColumn.Type == ReportColumnType.KontoNr)
                    {
                        if (forNullSaldo)
                            outerCell.Value = string.Empty;
                        else
                        {
                            outerCell.Value = DataManager.CheckCuttingText(outerCell, kto.DisplayNummer);
                            outerCell.Userdata = kto;
                        }
                    }
                    else if (column.ReportColumn.Type == ReportColumnType.KontoBez)
                    {
                        if (forNullSaldo)
                            outerCell.Value = DataManager.CheckCuttingText(outerCell, "Saldo Null");
                        else
                        {
                            outerCell.Value = DataManager.CheckCuttingText(outerCell, DataManager.GetKontoBez(TableList, kto));
                            outerCell.Userdata = kto;
                        }
                    }
                    else if (column.ReportColumn.Type == ReportColumnType.Calculation)
					{
                        // Calculation columns stay empty in the Saldo Null row, and their result
                        // is added to the sums only when the formula allows summing.
                        if (!forNullSaldo && Formula(column.Table, column, forNullSaldo, TableList.InTEuro, kto, columnValues, out string valueDisplay, out object valueOriginal))
                        {
                                outerCell.Value = DataManager.CheckCuttingText(outerCell, valueDisplay);
                                if (column.ReportColumn.Formula.IsSumAllowed)
                                {
                                    decimal.TryParse(valueDisplay, out decimal currValue);
                                    if (!sumsZwischen.ContainsKey(column.ReportColumn))
                                        sumsZwischen.Add(column.ReportColumn, currValue);
                                    else
                                        sumsZwischen[column.ReportColumn] += currValue;
                                    if (!sumsGlobal.ContainsKey(column.ReportColumn))
                                        sumsGlobal.Add(column.ReportColumn, currValue);
                                    else
                                        sumsGlobal[column.ReportColumn] += currValue;
                                }
                        }
                    }
                    else if (column.ReportColumn.Type == ReportColumnType.FixText && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                        outerCell.Value = DataManager.CheckCuttingText(outerCell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                }
			}
			/// <summary>
			/// Appends an empty separator row, then a sum row whose value columns get top and
			/// bottom borders. KontoBez shows the label, columns with an entry in sums show it
			/// formatted with two decimals, and all other columns stay empty. With emptyLineAbove
			/// set, another empty row follows the sum row.
			/// </summary>
			private void AssignSumRow(ReportTable table, Dictionary<ReportColumn, decimal> sums, string sumBezeichnung, bool emptyLineAbove, bool doubleLine)
			{
				table.AddRowEmpty();
				ReportTableRow rowSum = table.AddRowEmpty();
                foreach (ReportTableColumn column in table.Columns)
                {
                    ReportTableCell outerCell = table.GetCell(rowSum, column);
                    // FixText columns repeat their text only when RepeatInSum is set, and they get
                    // borders only when shown like a value column.
                    if (column.ReportColumn.Type == ReportColumnType.FixText)
					{
						if (column.ReportColumn.FixText.RepeatInSum && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
							outerCell.Value = DataManager.CheckCuttingText(outerCell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
						if (column.ReportColumn.FixText.DisplayLikeValueColumn)
						{
							outerCell.BorderTop = 1;					
							outerCell.BorderBottom = 1;
							outerCell.BorderBottomDoubleLine = doubleLine;
						}
					}
					else
					{
                        outerCell.BorderTop = 1;
                        outerCell.BorderBottom = 1;
                        outerCell.BorderBottomDoubleLine = doubleLine;
						if (column.ReportColumn.Type == ReportColumnType.KontoBez)
                            outerCell.Value = DataManager.CheckCuttingText(outerCell, sumBezeichnung);
                        else if (sums.ContainsKey(column.ReportColumn))
                            outerCell.Value = DataManager.CheckCuttingText(outerCell, sums[column.ReportColumn].ToString("N2"));
                    }
				}

                if (emptyLineAbove)
                    table.AddRowEmpty();
            }
            /// <summary>
            /// The first table computes the column titles; each later table is added from the last
            /// existing table.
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

			/// <summary>
			/// Lists the seven column types whose cell value comes straight from an account's
			/// stored values rather than from text or a formula.
			/// </summary>
			private bool IsColumnKontoValue(ReportColumnType column)
			{
				return column == ReportColumnType.Eb
					|| column == ReportColumnType.JvzSoll
					|| column == ReportColumnType.JvzHaben
					|| column == ReportColumnType.Saldo
					|| column == ReportColumnType.UmbSoll
					|| column == ReportColumnType.UmbHaben
					|| column == ReportColumnType.UmbSaldo
					; 
			}

            /// <summary>
            /// Evaluates a Calculation column for one account. Each column reference in the formula
            /// text is replaced by that column's numeric value for the account, and GetFormulaValue
            /// then computes the resulting expression.
            /// </summary>
            private bool Formula(ReportTable table,  ReportTableColumn column, bool forNullSaldo, bool inTEuro, IKontoSimple konto, Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> columnValues, out string valueDisplay, out object valueOriginal)
			{
				// Formel besteht aus den ReportSpaltentypen (inkl [ ]) und einer Operation (+ - * oder /)
                string formel = column.ReportColumn.Formula.Formula + "";
                formel = formel.Trim();
                if (column.ReportColumn.Type != ReportColumnType.Calculation
					|| string.IsNullOrEmpty(formel))
                {
                    valueDisplay = null;
                    valueOriginal = null;
					return false;
				}

				// Zuvor statt der Types die Zelleninhalte ersetzen
                Converter<ReportColumn, string> replacerReportColumnType = item =>
                {
                    // A reference to a column absent from this table inserts an error text instead
                    // of a number. Every case without a value yields "0", so a sum of Saldo and Eb
                    // for an account with only a Saldo of 50 is computed as 50 + 0.
                    ReportTableColumn refColumn = table.FindColumn(item);
                    if (refColumn == null)
						return "!Unbekannte Spaltenangabe!";
                    if (!columnValues.TryGetValue(refColumn.ReportColumn, out Dictionary<long, BuchungBilanzKontenwert> values))
						return "0";		// Column wird gar nicht gefuellt, kann also 0 sein
                    BuchungBilanzKontenwert value = new BuchungBilanzKontenwert();
                    if (forNullSaldo && !saldoNullWerte.TryGetValue(refColumn.ReportColumn, out value))
						return "0";		// Column wird gar nicht gefuellt, kann also 0 sein
                    if (!forNullSaldo && !values.TryGetValue(konto.Id, out value))
						return "0";		// Column wird gar nicht gefuellt, kann also 0 sein
                    if (!DataManager.GetKontoValue(value, refColumn.ReportColumn.Type, inTEuro, out string refDisplay, out object refOriginal))
						return "0";		// Column wird gar nicht gefuellt, kann also 0 sein
                    // The replacement is the display value parsed and printed again as a decimal,
                    // so with InTEuro the formula works in the displayed unit.
                    decimal.TryParse(refDisplay, out decimal currValue);
                    return currValue.ToString();
                };

                formel = ReportFormulaParser.ParseFormula(table.ParentList.Report, formel, replacerReportColumnType);
				return DataManager.GetFormulaValue(formel, out valueDisplay, out valueOriginal);
			}
			#region " IDisposable " 
			/// <summary>
			/// Disposing drops the references to the report definition and its settings before the
			/// base class runs its own Dispose.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.reportBilanz = null;
                    this.settingsBilanz = null;
				}
				base.Dispose(disposing);
			}
			#endregion
		}
	}
}
