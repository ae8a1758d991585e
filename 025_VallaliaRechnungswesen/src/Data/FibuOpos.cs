/*
 * Builds a tabular open-items (OPOS) report for one account type and paginates it into report
 * tables. Calculate loads the payment documents through OposZahlungsplanManager, optionally loads
 * addresses, filters accounts by a selection pattern and sorts them. It then flattens them into a
 * list of OposListItem rows (account, document group, single booking, address line, entry text,
 * sums, blank separators) whose layout depends on the compaction setting, and totals the sum
 * columns. Assign turns that list into report rows, moving rows into new tables when a table grows
 * too large. The personenkonten cache is shared by the lookups and cleared at the start of each
 * Calculate run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Buchen.Konten;
using Vallalia.Rechnungswesen.Data;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.ZahlungsplanB;
using DrariRia;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable, INotifyStatusChanged
	{
		public sealed partial class FibuOpos : ExtendedDataManager
		{
			/// <summary>
			/// Entry point for the report: query, filter, sort, flatten into list items, total,
			/// then hand the items to Assign and rasterize.
			/// </summary>
			internal void Calculate()
			{
				// Cleared per run so GetPersonenkonto reloads accounts for the current key date.
				this.personenkonten.Clear();

				// The extended account-type setting is converted to KontenTypen by subtracting one
				// from its numeric value. An account number bound of 0 means unbounded and is
				// passed as an empty string.
				ZahlungsbelegSearchParameters param = new ZahlungsbelegSearchParameters()
				{
					KontoTypen = new[] { (KontenTypen)((int)settingsFibu.ListeOpos.Kontentyp - 1) },
					KontoVon = settingsFibu.ListeOpos.KontoNrVon > 0 ? settingsFibu.ListeOpos.KontoNrVon.ToString() : string.Empty,
					KontoBis = settingsFibu.ListeOpos.KontoNrBis > 0 ? settingsFibu.ListeOpos.KontoNrBis.ToString() : string.Empty,
					Stichtag = TableList.Stichtag,
					LimitResultCount = 0,
					PaymentState = settingsFibu.ListeOpos.OposAnzeigeoption == ReportSettingsFibu.OposAnzeigeoptionen.MitAusgeglicheneOpos
						? OposPaymentState.All : OposPaymentState.OnlyOpen
				};

				// Maps each due-period column to its time range; used when fetching values and
				// sums for those columns.
				Dictionary<ReportColumn, TimeRange> zeitraumColumns =
					new Dictionary<ReportColumn, TimeRange>(this.reportFibu.Columns.Count);
				// Maps each KontoBez column to the number of non-sum columns that follow it before
				// the next sum column. Sum rows later use that number as the cell ColSpan.
				Dictionary<ReportColumn, int> summeMergeColsDict =
					new Dictionary<ReportColumn, int>(this.reportFibu.Columns.Count);
				ReportColumn erfassungsTxtCol = null, summeMergeCol = null;
				// Example: columns KontoNr, KontoBez, Belegnummer, Datum, OposRechnung give
				// KontoBez the count 2, because counting stops at the sum column OposRechnung.
				foreach (ReportColumn rc in this.reportFibu.Columns)
				{
					TimeRange t;
					if (this.reportFibu.IsFaelligkeitszeitraumColumn(rc.Type))
					{
						if (DataManager.GetZeitraum(this.TableList, rc, out t))
						{
							zeitraumColumns.Add(rc, t);
						}
					}
					if (rc.Type == ReportColumnType.KontoBez)
					{
						summeMergeCol = rc;
					}
					else if (IsSummeColumn(rc.Type))
					{
						summeMergeCol = null;
					}
					else if (summeMergeCol != null)
					{
						int colSpan;
						if (summeMergeColsDict.TryGetValue(summeMergeCol, out colSpan))
						{
							summeMergeColsDict[summeMergeCol] = colSpan + 1;
						}
						else
						{
							summeMergeColsDict.Add(summeMergeCol, 1);
						}
					}
					// Entry texts are printed starting in the first Belegnummer column only.
					if (rc.Type == ReportColumnType.Belegnummer && erfassungsTxtCol == null)
					{
						erfassungsTxtCol = rc;
					}
				}

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("OPOS werden geladen...", -3));

				// Entry texts are printed only if the setting is on and the report has a
				// Belegnummer column to hold them.
				bool isErfassungsText = settingsFibu.ListeOpos.DruckErfassungstext && erfassungsTxtCol != null;
				param.LoadErfassungsText = isErfassungsText;

				// The first flag is true unless the compaction is per account with no due-period
				// columns. The second flag is true for no compaction, or for per-invoice
				// compaction with entry texts.
				List<OposKonto> opose =
					new List<OposKonto>(this.DataManager.Pool.GetManager<OposZahlungsplanManager>().GetZahlungsbelege(
					this.TableList.Mandant.Id, this.TableList.Wirtschaftsjahr.KontenplanId, param,
					settingsFibu.ListeOpos.Verdichtung != ReportSettingsFibu.OposVerdichtungen.Konto || zeitraumColumns.Count > 0,
					settingsFibu.ListeOpos.Verdichtung == ReportSettingsFibu.OposVerdichtungen.None
					|| settingsFibu.ListeOpos.Verdichtung == ReportSettingsFibu.OposVerdichtungen.Rechnung && isErfassungsText).Values);
				// Nothing to show: no tables are created and no rasterizing happens.
				if (opose.Count == 0)
				{
					return;
				}

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Konten werden geladen...", -3));
				PersonenkontoSimpleList debitoren =
					this.DataManager.CheckLoadDebitoren(this.TableList.Mandant.Id, TableList.Stichtag);
				PersonenkontoSimpleList kreditoren =
					this.DataManager.CheckLoadKreditoren(this.TableList.Mandant.Id, TableList.Stichtag);
				Sachkonten sachkonten = this.DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, TableList.Stichtag);

				// Loads person data up front for each account that has a PersonId and whose person
				// is not loaded yet, so the address lookups in the loop below can find it.
				if (this.settingsFibu.ListeOpos.DruckAdresse)
				{
					this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Adressen werden geladen...", -3));
					PersonenkontodatenManager pkdMan = this.DataManager.Pool.GetManager<PersonenkontodatenManager>();
					foreach (OposKonto o in opose)
					{
						Personenkonto p = GetPersonenkonto(debitoren, kreditoren,
							this.settingsFibu.ListeOpos.Kontentyp, o.Id);
						if (p != null && p.CurrentDaten != null &&
							p.CurrentDaten.PersonId > 0 && !p.CurrentDaten.PersonLoaded)
						{
							pkdMan.LoadPersonEx(p.CurrentDaten, false);
						}
					}
				}

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));

				// Optional account selection filter. A pattern that fails to compile sets regex to
				// null, which skips filtering entirely instead of failing the report.
				if (!String.IsNullOrEmpty(settingsFibu.ListeOpos.KontoSelektion))
				{
					Regex regex;
					try
					{
						regex = new Regex(ReweRegex.GetSearchRegexPattern(settingsFibu.ListeOpos.KontoSelektion), RegexOptions.IgnoreCase);
					}
					catch
					{
						regex = null;
					}
					if (regex != null)
					{
						// Iterates backwards so RemoveAt does not shift entries not yet visited.
						for (int i = opose.Count - 1; i >= 0; i--)
						{
							string selektion = string.Empty;
							if (settingsFibu.ListeOpos.Kontentyp == ReportKontenTypenExtended.Sachkonten)
							{
								Sachkonto found = sachkonten.FindKontoById(opose[i].Id);
								if (found != null && found.CurrentDaten != null)
								{
									selektion = found.CurrentDaten.Selektion;
								}
							}
							else
							{
								Personenkonto found = GetPersonenkonto(debitoren, kreditoren,
									settingsFibu.ListeOpos.Kontentyp, opose[i].Id);
								if (found != null && found.CurrentDaten != null)
								{
									selektion = found.CurrentDaten.Selektion;
								}
							}
							// Accounts without a selection value are always dropped while a filter
							// is active.
							if (String.IsNullOrEmpty(selektion) || !regex.IsMatch(selektion))
							{
								opose.RemoveAt(i);
							}
						}
					}
				}
				// The filter may have removed every account.
				if (opose.Count == 0)
					return;

				opose.Sort(new OposKontoComparer(this.settingsFibu.ListeOpos.SortierungKonten,
					this.settingsFibu.ListeOpos.SortierungKontenDesc));

				// Flat row model consumed by Assign. Its order here is the print order.
				List<OposListItem> opoLi = new List<OposListItem>(opose.Count);
				OposBelegComparer opoBelegComp = new OposBelegComparer(this.settingsFibu.ListeOpos.SortierungBelege,
					this.settingsFibu.ListeOpos.SortierungBelegeDesc);

				Dictionary<ReportColumn, decimal> sumAllValues =
					new Dictionary<ReportColumn, decimal>(this.reportFibu.Columns.Count);
				// Reused across branches. After an account is processed it holds either the
				// account row (per-account compaction) or the account sum item, and the sum loop
				// below reads totals from it.
				OposListItem item;
				for (int i = 0; i < opose.Count; i++)
				{
					OposKonto opo = opose[i];

					Anschrift adresse = this.settingsFibu.ListeOpos.DruckAdresse
						? GetPersonenkontoAnschrift(debitoren, kreditoren, opo.Id)
						: null;

					// Per-account compaction: one row per account, with its address lines as extra
					// rows below it.
					if (settingsFibu.ListeOpos.Verdichtung == ReportSettingsFibu.OposVerdichtungen.Konto)
					{
						item = new OposListItem(opo, false);
						opoLi.Add(item);
						if (adresse != null)
						{
							foreach (string value in this.EnumerateAnschriftLines(adresse))
							{
								opoLi.Add(new OposListItem(value));
							}
						}
					}
					else
					{
						opo.Zahlungsbelege.Sort(opoBelegComp);

						// Groups documents by document number, ignoring case. Each group is
						// printed as a unit.
						var ausgleichsBelegNrListen = new Dictionary<string, List<OposZahlungsbeleg>>(opo.Zahlungsbelege.Count
							, StringComparer.OrdinalIgnoreCase);
						foreach (OposZahlungsbeleg b in opo.Zahlungsbelege)
						{
							List<OposZahlungsbeleg> beleglist;
							if (!ausgleichsBelegNrListen.TryGetValue(b.Belegnummer, out beleglist))
							{
								beleglist = new List<OposZahlungsbeleg>(1);
								ausgleichsBelegNrListen.Add(b.Belegnummer, beleglist);
							}
							beleglist.Add(b);
						}

						// Address lines are consumed one at a time by the rows after the first, so
						// the address prints beside the account's opening rows. Any lines left
						// over are appended afterwards.
						List<string> addressLines = adresse != null
							? new List<string>(this.EnumerateAnschriftLines(adresse))
							: null;

						foreach (List<OposZahlungsbeleg> belege in ausgleichsBelegNrListen.Values)
						{
							// Only the group holding the first document of the sorted list starts
							// the account.
							bool isFirstKontoBeleg = opo.Zahlungsbelege.IndexOf(belege[0]) == 0;
							// No compaction: one row per booking, with the counter-account number
							// resolved from a Sachkonto or Personenkonto.
							if (settingsFibu.ListeOpos.Verdichtung == ReportSettingsFibu.OposVerdichtungen.None)
							{
								for (int j = 0; j < belege.Count; j++)
								{
									OposZahlungsbeleg beleg = belege[j];
									for (int k = 0; k < beleg.OposBuchungen.Count; k++)
									{
										OposBuchungReportInfo buchung = beleg.OposBuchungen[k];
										string gKontoNummer = null;
										IKontoSimple simple = this.DataManager.GetKonto(this.TableList, buchung.GegenkontoId);
										SachkontoSimple ssk;
										if ((ssk = simple as SachkontoSimple) != null)
										{
											gKontoNummer = ssk.Kontonummer;
										}
										else
										{
											PersonenkontoSimple spk;
											if ((spk = simple as PersonenkontoSimple) != null)
											{
												gKontoNummer = spk.Nummer;
											}
										}

										// Only the very first booking of the account is flagged as
										// the account start. The last flag marks the final booking
										// of its group.
										bool isFirst = isFirstKontoBeleg && j == 0 && k == 0;
										if (isFirst)
										{
											item = new OposListItem(belege, beleg, buchung, gKontoNummer, true,
												j == belege.Count - 1 && k == beleg.OposBuchungen.Count - 1);
											opoLi.Add(item);
										}
										else if (addressLines != null && addressLines.Count > 0)
										{
											item = new OposListItem(belege, beleg, buchung, gKontoNummer, addressLines[0],
												j == belege.Count - 1 && k == beleg.OposBuchungen.Count - 1);
											opoLi.Add(item);
											addressLines.RemoveAt(0);
										}
										else
										{
											item = new OposListItem(belege, beleg, buchung, gKontoNummer, false,
												j == belege.Count - 1 && k == beleg.OposBuchungen.Count - 1);
											opoLi.Add(item);
										}
										if (isErfassungsText)
										{
											if (!string.IsNullOrEmpty(buchung.Erfassungstext))
												opoLi.Add(new OposListItem(buchung.Erfassungstext, erfassungsTxtCol));
										}
									}
								}
								// A blank row separates document groups. The trailing one is
								// removed after the loop.
								opoLi.Add(OposListItem.Empty);
							}
							else
							{
								// Compacted per group: one row per document-number group, with the
								// same first-row and address-line rules as above.
								if (isFirstKontoBeleg)
								{
									item = new OposListItem(belege, true);
									opoLi.Add(item);
								}
								else if (addressLines != null && addressLines.Count > 0)
								{
									item = new OposListItem(belege, addressLines[0]);
									opoLi.Add(item);
									addressLines.RemoveAt(0);
								}
								else
								{
									item = new OposListItem(belege, false);
									opoLi.Add(item);
								}
								if (isErfassungsText)
								{
									foreach (OposZahlungsbeleg beleg in belege)
									{
										foreach (OposBuchungReportInfo buchung in beleg.OposBuchungen)
										{
											if (!string.IsNullOrEmpty(buchung.Erfassungstext))
												opoLi.Add(new OposListItem(buchung.Erfassungstext, erfassungsTxtCol));
										}
									}
								}
							}
						}

						// Removes the blank row left after the last group. Every group added one
						// in this mode, so at least one exists when the count is above 0.
						if (settingsFibu.ListeOpos.Verdichtung == ReportSettingsFibu.OposVerdichtungen.None && ausgleichsBelegNrListen.Count > 0)
						{
							opoLi.RemoveAt(opoLi.Count - 1);
						}

						if (addressLines != null)
						{
							foreach (string s in addressLines)
							{
								opoLi.Add(new OposListItem(s));
							}
						}

						// Created even when it is not printed, because the sum loop below reads
						// the account totals from item.
						item = new OposListItem(opo, true);
						// An account sum row is printed only when sums are enabled and the account
						// has more than one document group.
						if (settingsFibu.ListeOpos.DruckSumme && ausgleichsBelegNrListen.Count > 1)
						{
							opoLi.Add(item);
						}
					}

					//----- Summen berechnen -------
					foreach (ReportColumn col in this.reportFibu.Columns)
					{
						if (this.IsSummeColumn(col.Type))
						{
							decimal sum;
							// TryGetValue leaves sum at 0 for a new column, so the first account
							// starts from zero. Example: remaining amounts 100 and 50 on two
							// accounts give 150.
							if (!sumAllValues.TryGetValue(col, out sum))
							{
								sumAllValues.Add(col, sum);
							}

							TimeRange zeitrg;
							zeitraumColumns.TryGetValue(col, out zeitrg);

							decimal? temp = item.GetSumValue(col, this.TableList.InTEuro, zeitrg);
							if (temp.HasValue)
							{
								sumAllValues[col] = sum + (temp).Value;
							}
						}
					}
					// Blank row between accounts, but none after the last one.
					if (i < opose.Count - 1)
					{
						opoLi.Add(OposListItem.Empty);
					}
				}

				if (this.settingsFibu.ListeOpos.DruckSumme)
				{
					opoLi.Add(OposListItem.EmptySumBorder);
					// The label uses the enum name of the account type. The grand total row is
					// recognised by its non-null sum dictionary.
					opoLi.Add(new OposListItem("Summe aller " + this.settingsFibu.ListeOpos.Kontentyp.ToString(), sumAllValues));
				}

				Assign(opoLi, zeitraumColumns, summeMergeColsDict);
				this.DoRaster(false);
			}

			/// <summary>
			/// Writes the items into rows and starts a new table whenever IsTableToLarge reports
			/// overflow, unless one table is requested. It avoids a table that starts with a blank
			/// row, a sum row separated from its border, an entry text separated from its booking,
			/// and an account split off from its first row.
			/// </summary>
			private void Assign(List<OposListItem> opose, Dictionary<ReportColumn, TimeRange> zeitraumColumns, Dictionary<ReportColumn, int> summeMergeColsDict)
			{
				int rowHeight = (int)DefaultRowHeight;
				ReportTable table = this.CreateTable();

				ReportTableRow beginKontoRow = null;

				foreach (OposListItem li in opose)
				{
					// Blank separators get rows added with AddRowEmpty so they carry no values.
					ReportTableRow row = (li == OposListItem.Empty) ? table.AddRowEmpty() : table.AddRow();
					this.DisplayOposValues(row, li, zeitraumColumns, summeMergeColsDict);

					// Remembers where the current account started, so it can be moved as a block
					// on overflow.
					if (li.IsBeginnKonto)
					{
						this.AutoSizeColumns();
						beginKontoRow = row;
					}
					if (!DataManager.IfPossibleGenerateOneTable && this.IsTableToLarge(table, rowHeight))
					{
						// A blank separator that overflows is dropped, not carried into the next
						// table.
						if (li == OposListItem.Empty)
						{
							table.RemoveRow(row);
							table = this.CreateTable();
							beginKontoRow = null;
						}
						else if (li == OposListItem.EmptySumBorder || li.IsAllSumme || li.ErfassungstextCol != null)
						{
							List<ReportTableRow> movedRows = new List<ReportTableRow>(2);
							if (li.IsAllSumme || li.ErfassungstextCol != null)
								movedRows.Add(table.Rows[row.Index - 1]);
							movedRows.Add(row);
							table = this.CreateTable();
							this.TransferRows(table, movedRows, true);
							beginKontoRow = null;
						}
						else if (beginKontoRow != null)
						{
							List<ReportTableRow> movedRows = new List<ReportTableRow>(table.Rows.Count - beginKontoRow.Index);
							for (int i = beginKontoRow.Index; i < table.Rows.Count; ++i)
							{
								movedRows.Add(table.Rows[i]);
							}

							ReportTable newtable2 = this.CreateTable();
							this.TransferRows(newtable2, movedRows, true);

							// If the old table would then be filled to less than 70% of the usable
							// page height, the account is split instead. All moved rows except the
							// current last one go back, and only that row continues in the new
							// table.
							double pageHeight2 = GetUseablePageSize(table, rowHeight).Height * 0.7;
							if (movedRows.Count > 1 && GetTableHeight(table) < pageHeight2)
							{
								int moveCount = movedRows.Count;
								movedRows.Clear();
								// Indexes count from the end of the new table, so only the
								// transferred rows are selected and the final one stays behind.
								for (int i = newtable2.Rows.Count - moveCount; i < newtable2.Rows.Count - 1; ++i)
								{
									movedRows.Add(newtable2.Rows[i]);
								}
								this.TransferRows(table, movedRows, true);

								// The row that now opens the new table must show the account
								// number and name.
								this.CheckDisplayKonto(newtable2.Rows[newtable2.Rows.Count - 1], li,
									zeitraumColumns, summeMergeColsDict);
							}

							table = newtable2;
							beginKontoRow = null;
						}
						else
						{
							// No account start in this table: only the overflowing row moves, and
							// it is redrawn to show its account.
							table = this.CreateTable();
							this.TransferRows(table, new List<ReportTableRow>() { row }, true);
							this.CheckDisplayKonto(table.Rows[table.Rows.Count - 1], li, zeitraumColumns, summeMergeColsDict);
						}
					}
				}

				// Final column sizing after all rows exist. Sizing also happens at each account
				// start.
				this.AutoSizeColumns();
			}

			/// <summary>
			/// The first table gets column titles calculated. Later tables are created from the
			/// last existing table.
			/// </summary>
			private ReportTable CreateTable()
			{
				ReportTable table;
				if (this.TableList.Tables.Count == 0)
				{
					table = this.TableList.AddTable();
					this.DataManager.CalculateColumnTitles(table);
				}
				else
				{
					table = this.TableList.AddTable(this.TableList.Tables[this.TableList.Tables.Count - 1]);
				}
				return table;
			}

			/// <summary>
			/// Redraws a document or booking row with its account columns filled, used when such a
			/// row begins a new table. The flag is set on the item itself, so it stays set.
			/// </summary>
			private void CheckDisplayKonto(ReportTableRow row, OposListItem oli, Dictionary<ReportColumn, TimeRange>
				zeitraumColumns, Dictionary<ReportColumn, int> summeMergeColsDict)
			{
				if (oli.IsBeleg || oli.IsBuchung)
				{
					if (!oli.DisplayBelegOrBuchungKonto)
					{
						oli.DisplayBelegOrBuchungKonto = true; // ja ich geb's zu, das ist ein bissl schlampig...
						this.DisplayOposValues(row, oli, zeitraumColumns, summeMergeColsDict);
					}
				}
			}

			private void DisplayOposValues(ReportTableRow row, OposListItem oli, Dictionary<ReportColumn, TimeRange>
				zeitraumColumns, Dictionary<ReportColumn, int> summeMergeColsDict)
			{
				// The sum border row only draws a double bottom line under the sum columns.
				if (oli == OposListItem.EmptySumBorder)
				{
					foreach (ReportTableColumn col in row.Table.Columns)
					{
						if (this.IsSummeColumn(col.ReportColumn.Type))
						{
							ReportTableCell cell = row.Table.GetCell(row, col);
							cell.Value = string.Empty;
							cell.BorderBottom = 1;
							cell.BorderBottomDoubleLine = true;
						}
					}
					return;
				}
				if (oli == OposListItem.Empty)
				{
					return;
				}

				foreach (ReportTableColumn col in row.Table.Columns)
				{
					ReportTableCell cell = row.Table.GetCell(row, col);

					TimeRange zeitrg;
					zeitraumColumns.TryGetValue(col.ReportColumn, out zeitrg);
					// Each cell takes its value from the item. Due-period columns pass their time
					// range, and other columns pass the default from TryGetValue.
					cell.Value = oli.GetValue(this.TableList, col.ReportColumn, this.TableList.InTEuro, zeitrg);

					// Account and grand total rows are bold. Their KontoBez cell spans the
					// following non-sum columns counted in Calculate.
					if (oli.IsKontoSumme || oli.IsAllSumme)
					{
						cell.FontStyle = FontStyle.Bold;
						int colSpan;
						if (summeMergeColsDict.TryGetValue(col.ReportColumn, out colSpan))
						{
							cell.ColSpan = colSpan;
						}
					}

					if (oli.IsKontoSumme && this.IsSummeColumn(col.ReportColumn.Type))
					{
						cell.BorderTop = 1;
					}
					// Account number and name cells carry the account object as Userdata. An id of
					// 0 or below stores null.
					if (oli.IsBeginnKonto || oli.DisplayBelegOrBuchungKonto)
					{
						if (col.ReportColumn.Type == ReportColumnType.KontoNr || col.ReportColumn.Type == ReportColumnType.KontoBez)
						{
							long id = oli.GetKontoId();
							cell.Userdata = (id > 0) ? this.DataManager.GetKonto(this.TableList, id) : null;
						}
					}

					// The entry text cell spans from its column up to, but not including, the last
					// column. Example: with 8 columns and the text in column 2, the span is 5.
					// Text in the last column gets no span.
					if (oli.ErfassungstextCol == col.ReportColumn)
					{
						int colIndex = row.Table.Columns.IndexOf(col);
						if (colIndex >= 0 && colIndex < (row.Table.Columns.Count - 1))
						{
							cell.ColSpan = row.Table.Columns.Count - colIndex - 1;
						}
					}
				}
			}


			/// <summary>
			/// Sum columns are the four amount types plus every due-period column. These are the
			/// columns totalled and drawn with sum borders.
			/// </summary>
			private bool IsSummeColumn(ReportColumnType type)
			{
				if (type == ReportColumnType.OposRechnung || type == ReportColumnType.OposZahlung
					|| type == ReportColumnType.Skonto || type == ReportColumnType.OposRestbetrag)
				{
					return true;
				}
				else if (this.reportFibu.IsFaelligkeitszeitraumColumn(type))
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Loads a person account once per id and caches it, including a null result, so
			/// repeated lookups in the filter and address steps do not reload it. The result is
			/// returned only if its type matches the requested type. Any other requested type
			/// yields null.
			/// </summary>
			private Personenkonto GetPersonenkonto(PersonenkontoSimpleList debitoren, PersonenkontoSimpleList kreditoren,
				ReportKontenTypenExtended findKontoTyp, long findKontoId)
			{
				// Id 0 returns null without loading or caching.
				if (findKontoId == 0)
					return null;

				Personenkonto s;
				if (!this.personenkonten.TryGetValue(findKontoId, out s))
				{
					Konto konto;
					PersonenkontenManager pkMan = this.DataManager.Pool.GetManager<PersonenkontenManager>();

					pkMan.LoadKonten(new long[] { findKontoId }, true).TryGetValue(findKontoId, out konto);
					s = konto as Personenkonto;
					this.personenkonten.Add(findKontoId, s);
				}
				if (s != null)
				{
					switch (findKontoTyp)
					{
						case ReportKontenTypenExtended.Debitoren:
							return s.Typ != KontenTypen.Debitor ? null : s;
						case ReportKontenTypenExtended.Kreditoren:
							return s.Typ != KontenTypen.Kreditor ? null : s;
						case ReportKontenTypenExtended.Personenkonten:
							return s;
					}
				}
				return null;
			}

			/// <summary>
			/// Returns the AnschriftWohnort of a natural person, otherwise the AnschriftUntern of a
			/// juristic person. It returns null if the account, its current data or its person is
			/// missing.
			/// </summary>
			private Anschrift GetPersonenkontoAnschrift(PersonenkontoSimpleList debitoren,
				PersonenkontoSimpleList kreditoren, long findKontoId)
			{
				Personenkonto p = this.GetPersonenkonto(debitoren, kreditoren, this.settingsFibu.ListeOpos.Kontentyp, findKontoId);
				if (p == null || p.CurrentDaten == null || p.CurrentDaten.Person == null)
				{
					return null;
				}

				NatuerlichePerson np = p.CurrentDaten.Person as NatuerlichePerson;
				JuristischePerson jp = p.CurrentDaten.Person as JuristischePerson;
				if (np != null && np.AnschriftWohnort != null)
				{
					return np.AnschriftWohnort.Eigenschaft;
				}
				if (jp != null && jp.AnschriftUntern != null)
				{
					return jp.AnschriftUntern.Eigenschaft;
				}
				return null;
			}

			/// <summary>
			/// Produces the printable address lines in order: up to three name lines, the street,
			/// then postcode and place. Empty parts are skipped.
			/// </summary>
			private IEnumerable<string> EnumerateAnschriftLines(Anschrift a)
			{
				if (!String.IsNullOrEmpty(a.Name1))
				{
					yield return a.Name1;
				}
				if (!String.IsNullOrEmpty(a.Name2))
				{
					yield return a.Name2;
				}
				if (!String.IsNullOrEmpty(a.Name3))
				{
					yield return a.Name3;
				}
				if (!String.IsNullOrEmpty(a.Strasse))
				{
					// Post-box addresses get the street value prefixed with "Postfach ".
					yield return (a is PostfachAnschrift) ? String.Format("Postfach {0}", a.Strasse) : a.Strasse;
				}
				// A postcode/place line is produced only if at least one of the two is set.
				if (a.PostLand != null && (!String.IsNullOrEmpty(a.PostLand.Plz) || !String.IsNullOrEmpty(a.PostLand.Ort)))
				{
					// English-speaking countries write the town before the postcode (guess: GB, IE, US by ISO code; this model has no English country class)
					DrariRia.Land enLand = a.PostLand.Land != null && (a.PostLand.Land.ISOCode2 == "GB" || a.PostLand.Land.ISOCode2 == "IE" || a.PostLand.Land.ISOCode2 == "US") ? a.PostLand.Land : null;
					// Other countries print "P O" for postcode P and place O. The listed countries
					// print "O P".
					StringBuilder sb = new StringBuilder(25);
					if (enLand == null)
					{
						if (!string.IsNullOrEmpty(a.PostLand.Plz))
						{
							sb.Append(a.PostLand.Plz).Append(' ');
						}
						sb.Append(a.PostLand.Ort);
					}
					else
					{
						sb.Append(a.PostLand.Ort);
						if (a.PostLand.Plz != null)
						{
							sb.Append(' ').Append(a.PostLand.Plz);
						}
					}
					yield return sb.ToString();
				}
			}

			/// <summary>
			/// Drops the references to the report and its settings before the base class disposes.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.reportFibu = null;
					this.settingsFibu = null;
				}
				base.Dispose(disposing);
			}

			#region OposListItem
			private partial class OposListItem
			{
				/// <summary>
				/// Set for account rows and account sum rows.
				/// </summary>
				readonly OposKonto konto;
				/// <summary>
				/// The document group with the same document number. Set for group and booking
				/// rows.
				/// </summary>
				readonly List<OposZahlungsbeleg> belege;
				/// <summary>
				/// Set only for booking rows. This is what separates a booking row from a group
				/// row.
				/// </summary>
				readonly OposBuchungReportInfo buchung;
				readonly OposZahlungsbeleg buchungBeleg;
				readonly bool isKontoSumme;
				/// <summary>
				/// True for the row that opens the account, which then shows the account columns.
				/// </summary>
				readonly bool isFirstKontoBelegOrBuchung;
				/// <summary>
				/// Marks the final booking of its document group.
				/// </summary>
				readonly bool isLastBuchung;
				/// <summary>
				/// Address line, or the label text of the grand total row.
				/// </summary>
				readonly string addressLine;
				readonly string erfassungstext;
				readonly string gKontoNummer;
				/// <summary>
				/// Totals for the grand total row. Non-null marks the item as that row.
				/// </summary>
				readonly Dictionary<ReportColumn, decimal> sumAllValues;
				/// <summary>
				/// Starts equal to the first-row flag. CheckDisplayKonto can later switch it on for
				/// a row that opens a new table.
				/// </summary>
				private bool displayBelegOrBuchungKonto;

				/// <summary>
				/// Used for sentinel rows that carry no data.
				/// </summary>
				private OposListItem() { }
				public OposListItem(string addressLine)
				{
					this.addressLine = addressLine;
				}
				public OposListItem(string erfassungstext, ReportColumn erfassungstextCol)
				{
					this.erfassungstext = erfassungstext;
					this.ErfassungstextCol = erfassungstextCol;
				}
				public OposListItem(string bezeichnung, Dictionary<ReportColumn, decimal> sumAllValues)
				{
					this.addressLine = bezeichnung;
					this.sumAllValues = sumAllValues;
				}
				public OposListItem(OposKonto konto, bool isKontoSumme)
				{
					this.konto = konto;
					this.isKontoSumme = isKontoSumme;
				}
				public OposListItem(List<OposZahlungsbeleg> belege, bool isFirstKontoBeleg)
				{
					this.belege = belege;
					this.isFirstKontoBelegOrBuchung = isFirstKontoBeleg;
					this.displayBelegOrBuchungKonto = isFirstKontoBeleg;
				}
				public OposListItem(List<OposZahlungsbeleg> belege, string addressLine)
				{
					this.belege = belege;
					this.addressLine = addressLine;
				}
				public OposListItem(List<OposZahlungsbeleg> belege, OposZahlungsbeleg buchungBeleg,
					OposBuchungReportInfo buchung, string gKontoNummer, bool isFirstKontoBuchung, bool isLastBuchung)
				{
					this.belege = belege;
					this.buchungBeleg = buchungBeleg;
					this.buchung = buchung;
					this.gKontoNummer = gKontoNummer;
					this.isFirstKontoBelegOrBuchung = isFirstKontoBuchung;
					this.displayBelegOrBuchungKonto = isFirstKontoBuchung;
					this.isLastBuchung = isLastBuchung;
				}
				public OposListItem(List<OposZahlungsbeleg> belege, OposZahlungsbeleg buchungBeleg,
					OposBuchungReportInfo buchung, string gKontoNummer, string addressLine, bool isLastBuchung)
				{
					this.belege = belege;
					this.buchungBeleg = buchungBeleg;
					this.buchung = buchung;
					this.gKontoNummer = gKontoNummer;
					this.addressLine = addressLine;
					this.isLastBuchung = isLastBuchung;
				}

				public bool IsKonto { get { return this.konto != null; } }
				public bool IsBeleg { get { return this.belege != null && this.buchung == null; } }
				public bool IsBuchung { get { return this.buchung != null; } }
				/// <summary>
				/// An account row that is not a sum, or a group or booking row flagged as the first
				/// of its account.
				/// </summary>
				public bool IsBeginnKonto
				{
					get
					{
						return IsKonto && !this.isKontoSumme ||
							(IsBeleg || IsBuchung) && this.isFirstKontoBelegOrBuchung;
					}
				}
				public bool IsKontoSumme { get { return this.IsKonto && this.isKontoSumme; } }
				public bool IsAllSumme { get { return this.sumAllValues != null; } }

				public ReportColumn ErfassungstextCol { get; }

				public bool DisplayBelegOrBuchungKonto
				{
					get { return this.displayBelegOrBuchungKonto; }
					set
					{
						this.displayBelegOrBuchungKonto = value;
					}
				}
			}
			#endregion
		}
	}
}
