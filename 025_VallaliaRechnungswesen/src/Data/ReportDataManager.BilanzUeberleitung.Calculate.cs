/*
 * Builds the balance-sheet reconciliation report from a configured Gliederung. Calculate works
 * out, for each amount-bearing report column, which time ranges and value kinds are needed, loads
 * accounts and the Gliederung, and computes all position values in one call. Assign then lays the
 * visible positions out as rows in report tables, starting new tables at area changes or when a
 * table grows too large. It collects the values used for the recomputed Aktiva/Passiva totals and
 * the reconciliation rows. The visibility checks read wertArten, so Calculate must set it before
 * positions are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable, Vallalia.ComponentModel.INotifyStatusChanged
	{
		#region Class BilanzUeberleitung

		public sealed partial class BilanzUeberleitung : ExtendedDataManager
		{
			/// <summary>
			/// Fills zeitraeume, wertArten and gliederungswerte, then rebuilds the report tables
			/// from scratch; returns early with no tables when no Gliederung is set, no column
			/// yields a time range, or no position is visible.
			/// </summary>
			internal void Calculate()
			{
				// Resets all cached results first, so an early return below never leaves values
				// from a previous run behind.
				this.wertArten = null;
				this.gliederungswerte = null;
				this.zeitraeume.Clear();
				this.visiblePosDict.Clear();
				this.positionEbeneWidths.Clear();

				// An id of zero means no Gliederung was chosen; only an info table is produced.
				if (settingsBilanz.ListeUeberleitung.GliederungId == 0)
				{
					this.SetInfoTable("Keine Bilanzgliederung angegeben.");
					return;
				}

				// wertArtList gathers each value kind once; zeitraumList gathers every requested
				// range, and both are handed to the single GetPositionswerte call below.
				List<Vallalia.KontenwertArt> wertArtList = new List<Vallalia.KontenwertArt>();
				List<GliederungCalculator.CalcZeitraum> zeitraumList = new List<GliederungCalculator.CalcZeitraum>();

				foreach (Vallalia.Rechnungswesen.Design.ReportColumn column in this.reportBilanz.Columns)
				{
					ReportDataManager.TimeRange time;
					// Only Saldo, AbweichungHbSb and Gewinnkorrektur columns whose time range can
					// be resolved take part; all other columns are skipped.
					if (IsColumnCalc(column) && DataManager.GetZeitraum(this.TableList, column, out time))
					{
						Vallalia.KontenwertArt wertArt;
						// Maps the column's BilanzTyp to a value kind; any other type falls back
						// to BilanzAlt, or to BilanzNeu when the settings' WertHerkunft is
						// BilanzNeu. Only the Saldo branch uses this result.
						if (column.Time.BilanzTyp == Vallalia.BuchungBilanzTypen.BilanzAlt)
							wertArt = Vallalia.KontenwertArt.BilanzAlt;
						else if (column.Time.BilanzTyp == Vallalia.BuchungBilanzTypen.BilanzNeu)
							wertArt = Vallalia.KontenwertArt.BilanzNeu;
						else if (column.Time.BilanzTyp == Vallalia.BuchungBilanzTypen.Statistik)
							wertArt = Vallalia.KontenwertArt.Statistik;
						else
						{
							wertArt = Vallalia.KontenwertArt.BilanzAlt;
							if (this.settingsBilanz.WertHerkunft == Vallalia.BuchungBilanzTypen.BilanzNeu)
								wertArt = Vallalia.KontenwertArt.BilanzNeu;
						}

						List<GliederungCalculator.CalcZeitraum> czList;
						// A Saldo column needs one range, of the kind chosen above.
						if (column.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Saldo)
						{
							GliederungCalculator.CalcZeitraum cz = new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, wertArt);
							czList = new List<GliederungCalculator.CalcZeitraum>() { cz };
							if (!wertArtList.Contains(wertArt))
								wertArtList.Add(wertArt);
						}
						else if (column.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.AbweichungHbSb)
						{
							// An AbweichungHbSb column requests the same range twice, once as
							// BilanzNeu and once as BilanzAlt.
							czList = new List<GliederungCalculator.CalcZeitraum>(2);
							czList.Add(new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, Vallalia.KontenwertArt.BilanzNeu));
							czList.Add(new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, Vallalia.KontenwertArt.BilanzAlt));

							if (!wertArtList.Contains(Vallalia.KontenwertArt.BilanzNeu))
								wertArtList.Add(Vallalia.KontenwertArt.BilanzNeu);
							if (!wertArtList.Contains(Vallalia.KontenwertArt.BilanzAlt))
								wertArtList.Add(Vallalia.KontenwertArt.BilanzAlt);
						}
						else
						{
							// The remaining calculating type (Gewinnkorrektur) requests both kinds
							// for the column's range and for the same range one year earlier, four
							// entries in all.
							czList = new List<GliederungCalculator.CalcZeitraum>(4);
							czList.Add(new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, Vallalia.KontenwertArt.BilanzNeu));
							czList.Add(new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, Vallalia.KontenwertArt.BilanzAlt));
							var y = column.Time.RangeYear;
							// GetZeitraum reads RangeYear from the column, so the shared column is
							// shifted to y - 1 to get the prior-year range; the finally block puts
							// y back even on continue or an exception.
							column.Time.RangeYear = y - 1;
							try
							{
								// If the prior-year range cannot be resolved, the whole column is
								// dropped: it gets no entry in zeitraeume and adds no value kinds.
								if (!DataManager.GetZeitraum(TableList, column, out time))
									continue;
								czList.Add(new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, Vallalia.KontenwertArt.BilanzNeu));
								czList.Add(new GliederungCalculator.CalcZeitraum(time.Beginn, time.Ende, Vallalia.KontenwertArt.BilanzAlt));
								if (!wertArtList.Contains(Vallalia.KontenwertArt.BilanzNeu))
									wertArtList.Add(Vallalia.KontenwertArt.BilanzNeu);
								if (!wertArtList.Contains(Vallalia.KontenwertArt.BilanzAlt))
									wertArtList.Add(Vallalia.KontenwertArt.BilanzAlt);
							}
							finally
							{
								column.Time.RangeYear = y;
							}
						}

						this.zeitraeume.Add(column, czList);
						foreach (GliederungCalculator.CalcZeitraum cz in czList)
						{
							// Contains uses CalcZeitraum's equality, so a range that equal columns
							// share is passed on only once.
							if (!zeitraumList.Contains(cz))
								zeitraumList.Add(cz);
						}
					}
				}

				// Without any calculating column nothing is loaded and wertArten stays null.
				if (this.zeitraeume.Count == 0)
					return;

				this.wertArten = wertArtList.ToArray();
				// uebertragHeight is the height of the letter X in the table font.
				this.uebertragHeight = (uint)DataManager.GetLetterSize(this.TableList.Settings.FontName, this.TableList.Settings.FontSize, System.Drawing.FontStyle.Regular, 'X').Height;

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Sachkonten werden geladen...", -3));
				// Accounts, debtors and creditors are loaded for the Mandant and Stichtag before
				// the Gliederung is loaded and computed.
				this.DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag);

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Debitoren werden geladen...", -3));
				this.DataManager.CheckLoadDebitoren(this.TableList.Mandant.Id, this.TableList.Stichtag);

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Kreditoren werden geladen...", -3));
				this.DataManager.CheckLoadKreditoren(this.TableList.Mandant.Id, this.TableList.Stichtag);

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Gliederung wird geladen ...", -3));
				GliederungCalculator gliederung = this.DataManager.CheckLoadGliederung(this.TableList.Mandant.Id, settingsBilanz.ListeUeberleitung.GliederungId, this.TableList.Stichtag, false, this.TableList.LanguageCulture);
				// A Gliederung that cannot be loaded is an error, not an empty report.
				if (gliederung == null)
					throw new ArgumentException("Gliederung mit der Id " + settingsBilanz.ListeUeberleitung.GliederungId.ToString() + " konnte nicht geladen werden.");

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Gliederung wird berechnet ...", -3));
				// One computation covers all ranges and value kinds collected above.
				this.gliederungswerte = gliederung.GetPositionswerte(this.DataManager.Pool, this.DataManager.PoolVb, this.TableList.Stichtag, zeitraumList, this.TableList.Wirtschaftsjahr.Kontenplan.Nummer, GliederungCalculator.GliederungswerteListenTypen.Default);

				var size = DataManager.GetLetterSize(settingsBilanz.FontName, settingsBilanz.FontSize, System.Drawing.FontStyle.Bold, 'X');
				// The default width for position numbers is twice the width of a bold X; with an X
				// of 7 units it is 14.
				this.defaultPosNrWidth = (uint)(size.Width * 2);

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Werte werden aufbereitet...", -3));
				// The visible positions are materialized once because Assign runs over them twice.
				List<GliederungCalculator.Positionwert> positionList = new List<GliederungCalculator.Positionwert>(this.EnumerateVisiblePositions());
				if (positionList.Count == 0)
					return;
				// The layout is done twice. The first pass builds tables; then a new table is
				// added from the last of them, all earlier tables are removed, and the same
				// positions are laid out again starting from that table.
				ReportTable table = this.CreateTable();
				Assign(table, positionList);
				table = CreateTable();
				List<ReportTable> removeTables = new List<ReportTable>();
				foreach (var t in this.TableList.Tables)
					if (t != table)
						removeTables.Add(t);
				this.TableList.RemoveTables(removeTables);
				Assign(table, positionList);

				DoRaster(false);
			}

			/// <summary>
			/// Lays out the positions in order into table, creating further tables as needed;
			/// afterwards it may recompute or remove the Aktiva/Passiva totals and, for
			/// Ueberleitungsrechnung reports, appends the reconciliation rows.
			/// </summary>
			private void Assign(ReportTable table, List<GliederungCalculator.Positionwert> positions)
			{
				// uebertrag holds per-column values of account rows for the current table and is
				// cleared whenever a new table starts.
				this.uebertrag.Clear();
				// konten collects the values behind the later totals and reconciliation rows: the
				// shown accounts when MitKonten is set, otherwise the position itself.
				List<GliederungCalculator.WertBase> konten = new List<GliederungCalculator.WertBase>();

				ReportTableRow aktivaSummeRow = null;
				ReportTableRow aktivaSummeEmptyRow = null;
				ReportTableRow passivaSummeRow = null;
				ReportTableRow passivaSummeEmptyRow = null;
				GliederungCalculator.Positionwert lastPos = null;

				foreach (GliederungCalculator.Positionwert pw in positions)
				{
					// A change of Bereich starts a new table, except between Aufwand and Ertrag,
					// which share a table; Aktiv followed by Passiv splits, Aufwand followed by
					// Ertrag does not.
					if (lastPos != null && lastPos.Position.Bereich != pw.Position.Bereich)
					{
						var lastBereich = lastPos.Position.Bereich;
						var bereich = pw.Position.Bereich;

						if ((!(bereich == Vallalia.GliederungBereich.Aufwand || bereich == Vallalia.GliederungBereich.Ertrag))
							|| !(lastBereich == Vallalia.GliederungBereich.Aufwand || lastBereich == Vallalia.GliederungBereich.Ertrag))
						{
							this.uebertrag.Clear();
							table = CreateTable();
						}
					}
					lastPos = pw;
					ReportTableRow emptyRow = null;
					// A spacer row goes in only when the table already has rows beyond its
					// headers.
					if (table.Rows.Count > table.RowHeaders.Count)
						emptyRow = table.AddRowEmpty();
					ReportTableRow summeRow = AddRow(table, pw, false, this.TableList.InTEuro);

					// The total rows and their spacers are remembered for the NurDiffKonten
					// recomputation below; if several occur, the last one wins.
					if (pw.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.SummeAktiva)
					{
						aktivaSummeRow = summeRow;
						aktivaSummeEmptyRow = emptyRow;
					}
					else if (pw.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.SummePassiva)
					{
						passivaSummeRow = summeRow;
						passivaSummeEmptyRow = emptyRow;
					}

					List<ReportTableRow> rows = new List<ReportTableRow>();

					if (pw.Konten.Count > 0)
					{
						// With MitKonten: a spacer, one row per visible account, and a sum row
						// only when there are two or more accounts. Once at least one account is
						// shown, the amounts in the position's own row are blanked; with 3
						// accounts that gives spacer, 3 account rows, a sum row and an empty
						// position row.
						if (settingsBilanz.ListeUeberleitung.MitKonten)
						{
							rows.Add(table.AddRowEmpty());
							int nk = 0;
							foreach (GliederungCalculator.Positionkontenwert kw in EnumerateVisibleKonten(pw.Konten))
							{
								rows.Add(AddRow(table, kw, false, this.TableList.InTEuro));
								konten.Add(kw);
								nk++;
							}
							if (nk > 0)
							{
								if (nk > 1)
								{
									rows.Add(this.AddRow(table, pw, true, this.TableList.InTEuro));
								}

								foreach (ReportTableColumn col in table.Columns)
								{
									if (IsColumnCalc(col.ReportColumn))
										table.GetCell(summeRow, col).Value = string.Empty;
								}
							}
						}
						else
						{
							// Without MitKonten, the position itself counts toward the totals, but
							// only if it has accounts.
							konten.Add(pw);
						}
					}

					this.AutoSizeColumns();

					// Three default row heights are kept in reserve when checking whether the
					// table is too large.
					int rowHeight = (int)this.DefaultRowHeight * 3;

					// A split happens only outside one-table mode, when the table is too large and
					// this position added account rows. The position row is put in front; up to 5
					// rows move as a whole, longer lists are cut by GetTransferRows.
					if (!this.DataManager.IfPossibleGenerateOneTable && this.IsTableToLarge(table, rowHeight) && rows.Count > 0)
					{
						rows.Insert(0, summeRow);
						List<ReportTableRow> transferRows;
						if (rows.Count <= 5)
							transferRows = new List<ReportTableRow>(rows);
						else
							transferRows = GetTransferRows(pw, table, rows, rowHeight);
						table = CreateTableWithTransfer(table, transferRows);
						int count = 0;
						// count runs from 0 to 5, so at most six further splits are made; the loop
						// also stops when no rows are left to transfer.
						while (this.IsTableToLarge(table, 0) && count++ <= 5)
						{
							transferRows = GetTransferRows(pw, table, new List<ReportTableRow>(), rowHeight);
							if (transferRows.Count == 0)
								break;
							table = CreateTableWithTransfer(table, transferRows);
						}
					}
				}

				this.AutoSizeColumns();

				// With NurDiffKonten, the totals are recomputed from the collected values of their
				// own area only, per calculating column and formatted N2. If every column sums to
				// zero, the total row and its spacer (only if it is in the same table) are
				// removed.
				if (settingsBilanz.ListeUeberleitung.NurDiffKonten)
				{
					if (aktivaSummeRow != null)
					{
						bool found = false;
						foreach (ReportTableColumn column in aktivaSummeRow.Table.Columns)
						{
							if (IsColumnCalc(column.ReportColumn))
							{
								decimal sum = 0m;
								foreach (GliederungCalculator.WertBase k in konten)
								{
									if (k.Position.Bereich == Vallalia.GliederungBereich.Aktiv)
									{
										var value = this.GetValue(k, column.ReportColumn, this.TableList.InTEuro);
										if (value != null)
											sum += value.Value;
									}
								}
								aktivaSummeRow.Table.GetCell(aktivaSummeRow, column).Value = sum.ToString("N2");
								if (sum != 0)
									found = true;
							}
						}
						if (!found)
						{
							aktivaSummeRow.Table.RemoveRow(aktivaSummeRow);
							if (aktivaSummeEmptyRow != null && aktivaSummeEmptyRow.Table == aktivaSummeRow.Table)
								aktivaSummeRow.Table.RemoveRow(aktivaSummeEmptyRow);
							// The total row may sit in an earlier table than the current one;
							// RemoveEmptyTable drops that table if it became empty; work then
							// continues in the last table.
							this.RemoveEmptyTable(aktivaSummeRow.Table);
							table = this.TableList.Tables[this.TableList.Tables.Count - 1];
						}
					}
					// Same recomputation for the Passiva total, over Passiv values only.
					if (passivaSummeRow != null)
					{
						bool found = false;
						foreach (ReportTableColumn column in passivaSummeRow.Table.Columns)
						{
							if (IsColumnCalc(column.ReportColumn))
							{
								decimal sum = 0m;
								foreach (GliederungCalculator.WertBase k in konten)
								{
									if (k.Position.Bereich == Vallalia.GliederungBereich.Passiv)
									{
										var value = this.GetValue(k, column.ReportColumn, this.TableList.InTEuro);
										if (value != null)
											sum += value.Value;
									}
								}
								passivaSummeRow.Table.GetCell(passivaSummeRow, column).Value = sum.ToString("N2");
								if (sum != 0)
									found = true;
							}
						}
						if (!found)
						{
							passivaSummeRow.Table.RemoveRow(passivaSummeRow);
							if (passivaSummeEmptyRow != null && passivaSummeEmptyRow.Table == passivaSummeRow.Table)
								passivaSummeRow.Table.RemoveRow(passivaSummeEmptyRow);
							this.RemoveEmptyTable(passivaSummeRow.Table);
							table = this.TableList.Tables[this.TableList.Tables.Count - 1];
						}
					}
				}
				this.AutoSizeColumns();

				// For Ueberleitungsrechnung reports, a trailing header-only table is dropped
				// first; if the reconciliation rows then overflow the table, they are removed and
				// rebuilt in a new table.
				if (this.reportBilanz.BilanzType == Vallalia.Rechnungswesen.Design.ReportBilanzTypes.Ueberleitungsrechnung)
				{
					table = this.RemoveEmptyTable(table);
					var newRows = this.AddUeberleitungRows(table, konten, true, this.TableList.InTEuro);
					if (IsTableToLarge(table, 0))
					{
						table.RemoveRows(newRows);
						table = this.CreateTable();
						this.AddUeberleitungRows(table, konten, false, this.TableList.InTEuro);
					}
				}

				this.AutoSizeColumns();
			}

			/// <summary>
			/// Later tables are added with the last table passed to AddTable. Only the first table
			/// gets the base layout: bottom-aligned amount columns, header caption cells
			/// top-aligned, regular and without borders, and computed column titles.
			/// </summary>
			private ReportTable CreateTable()
			{
				ReportTable tab;
				if (this.TableList.Tables.Count > 0)
					tab = this.TableList.AddTable(this.TableList.Tables[this.TableList.Tables.Count - 1]);
				else
				{
					tab = this.TableList.AddTable();
					foreach (var col in tab.Columns)
					{
						if (col.ReportColumn.Type != Vallalia.Rechnungswesen.Design.ReportColumnType.Bezeichnung2)
							col.AlignmentVert = Vallalia.Rechnungswesen.ReportAlignmentVert.Bottom;
						foreach (var header in tab.RowHeaders)
						{
							if (header.IsHeaderCaption)
							{
								var cell = tab.GetCell(header, col);
								cell.AlignmentVert = ReportAlignmentVert.Top;
								cell.FontStyle = System.Drawing.FontStyle.Regular;
								cell.BorderLeft = 0; cell.BorderRight = 0; cell.BorderTop = 0; cell.BorderBottom = 0;
							}
						}
					}
					this.DataManager.CalculateColumnTitles(tab);
				}
				return tab;
			}

			/// <summary>
			/// A table holding only header rows is removed unless it is the sole table; the new
			/// last table is returned instead, so callers must use the return value.
			/// </summary>
			private ReportTable RemoveEmptyTable(ReportTable table)
			{
				if (table.Rows.Count == table.RowHeaders.Count && this.TableList.Tables.Count > 1)
				{
					this.TableList.RemoveTables(new List<ReportTable>() { table });
					return this.TableList.Tables[this.TableList.Tables.Count - 1];
				}
				return table;
			}

			/// <summary>
			/// These three column types hold computed amounts; all others hold text.
			/// </summary>
			private bool IsColumnCalc(Vallalia.Rechnungswesen.Design.ReportColumn column)
			{
				return column.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Saldo || column.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.AbweichungHbSb || column.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Gewinnkorrektur;
			}

			// EnumerateVisiblePositions/EnumerateVisibleKonten: see ReportDataManager.BilanzUeberleitung.Transfer.cs

			private bool IsPositionVisible(GliederungCalculator.Positionwert position)
			{
				// The checks run in order and the first one that decides wins; positions from a
				// Verbund are never shown.
				if (position.IsVisibleBy(wertArten) == false)
					return false;

				if (position.FromVerbund)
					return false;

				if (!CheckPositionStatistik(position))
					return false;

				#region Einmalbestände

				// Each entry matches by Nummer or TextId. Such positions appear only in
				// Ueberleitungsbilanz reports without NurDiffKonten, and none of the later checks
				// apply to them.
				if (
					position.Position.Nummer == 1340000 || position.Position.TextId == "13400"
					|| position.Position.Nummer == 1500000 || position.Position.TextId == "15000"
					|| position.Position.Nummer == 1510000 || position.Position.TextId == "15100"
					|| position.Position.Nummer == 1519050 || position.Position.TextId == "1519050"
					|| position.Position.Nummer == 1520000 || position.Position.TextId == "15200"
					|| position.Position.Nummer == 1530000 || position.Position.TextId == "15300"
					|| position.Position.Nummer == 1539050 || position.Position.TextId == "1539050"

					|| position.Position.Nummer == 2100000 || position.Position.TextId == "21000"
					|| position.Position.Nummer == 2310000 || position.Position.TextId == "23100"
					|| position.Position.Nummer == 2310100 || position.Position.TextId == "23101"
					|| position.Position.Nummer == 2310200 || position.Position.TextId == "23102"
					|| position.Position.Nummer == 2311000 || position.Position.TextId == "23110"
					|| position.Position.Nummer == 2311950 || position.Position.TextId == "2311950"
					|| position.Position.Nummer == 2311960 || position.Position.TextId == "2311960"
					|| position.Position.Nummer == 2312000 || position.Position.TextId == "23120 "
					|| position.Position.Nummer == 2312950 || position.Position.TextId == "2312950"
					|| position.Position.Nummer == 2312960 || position.Position.TextId == "2312960"
					|| position.Position.Nummer == 2340000 || position.Position.TextId == "23400"
					|| position.Position.Nummer == 2350000 || position.Position.TextId == "23500"
					|| position.Position.Nummer == 2360000 || position.Position.TextId == "23600"
					|| position.Position.Nummer == 2370000 || position.Position.TextId == "23700"
					|| position.Position.Nummer == 2380000 || position.Position.TextId == "23800"
					|| position.Position.Nummer == 2390000 || position.Position.TextId == "23900"
				)
					return this.reportBilanz.BilanzType == Vallalia.Rechnungswesen.Design.ReportBilanzTypes.Ueberleitungsbilanz && !settingsBilanz.ListeUeberleitung.NurDiffKonten;

				#endregion

				// GuV positions appear only in Ueberleitungsbilanz reports, whatever NurDiffKonten
				// says.
				if (IsPositionInGuV(position.Position))
					return this.reportBilanz.BilanzType == Vallalia.Rechnungswesen.Design.ReportBilanzTypes.Ueberleitungsbilanz;

				if (!settingsBilanz.ListeUeberleitung.NurDiffKonten)
					return true;

				// Under NurDiffKonten the Aktiva and Passiva totals stay visible so Assign can
				// recompute them.
				if (position.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.SummeAktiva
					|| position.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.SummePassiva)
					return true;

				if (position.Konten.Count > 0)
				{
					// The loop returns on its first element, so any visible account makes the
					// position visible.
					foreach (var kt in this.EnumerateVisibleKonten(position.Konten))
						return true;
				}

				if (position.Positionen.Count > 0)
				{
					// Otherwise a position is visible if any child position is, checked
					// recursively.
					foreach (var pos in position.Positionen)
					{
						if (this.IsPositionVisible(pos))
							return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Under NurDiffKonten, a balance-sheet account is shown only if some AbweichungHbSb
			/// column gives it a non-null, non-zero value, read without TEuro scaling. A report
			/// with no such column hides every balance-sheet account.
			/// </summary>
			private bool IsKontoVisible(GliederungCalculator.Positionkontenwert konto)
			{
				if (konto.IsVisibleBy(wertArten) == false)
					return false;

				if (!settingsBilanz.ListeUeberleitung.NurDiffKonten)
					return true;

				if (IsPositionInGuV(konto.Position))
					return true;

				foreach (Vallalia.Rechnungswesen.Design.ReportColumn column in this.reportBilanz.Columns)
				{
					if (column.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.AbweichungHbSb)
					{
						var value = GetValue(konto, column, false);
						if (value != null && value != 0m)
							return true;
					}
				}

				return false;
			}

			private bool IsPositionInGuV(Vallalia.Rechnungswesen.GliederungPosition position)
			{
				return position.Bereich == Vallalia.GliederungBereich.AblaufErlaeuterung ||
					position.Bereich == Vallalia.GliederungBereich.Aufwand ||
					position.Bereich == Vallalia.GliederungBereich.Ertrag;
			}

			/// <summary>
			/// If both statistic and EB-Vortrag sums moved, the position passes, as does one
			/// without accounts. Otherwise it needs at least one account visible for wertArten,
			/// skipping statistic accounts when the statistic sum did not move and EB-Vortrag
			/// accounts when that sum did not.
			/// </summary>
			private bool CheckPositionStatistik(GliederungCalculator.Positionwert position)
			{
				#region Pos.statistik

				bool statistik = position.IsSummeStatistikKontenBewegt(position.WerteListe.ZeitraumList);
				bool ebVortrag = position.IsSummeEbVortragKontenBewegt(position.WerteListe.ZeitraumList);
				if (statistik && ebVortrag)
					return true;

				if (position.Konten.Count == 0)
					return true;

				foreach (GliederungCalculator.Positionkontenwert konto in position.Konten)
				{
					if (!statistik && konto.IsStatistikKonto)
						continue;
					if (!ebVortrag && konto.IsEbVortragKonto)
						continue;

					if (konto.IsVisibleBy(this.wertArten))
						return true;
				}

				return false;

				#endregion
			}

			/// <summary>
			/// Adds one row for a position or an account. For an account row the amounts are also
			/// stored per column in uebertrag; empty values are left out.
			/// </summary>
			private ReportTableRow AddRow(ReportTable table, GliederungCalculator.WertBase wb, bool summeKonten, bool inTEuro)
			{
				ReportTableRow row = table.AddRow();

				GliederungCalculator.Positionwert pw = wb as GliederungCalculator.Positionwert;
				GliederungCalculator.Positionkontenwert kw = wb as GliederungCalculator.Positionkontenwert;
				bool isAktivaPassivaPosition = false;
				if (pw != null)
				{
					Vallalia.GliederungPositionstyp typ = pw.Position.CurrentDaten.Positionstyp;
					// Total-like position types get top and double bottom borders, with the
					// Positionstyp stored as cell Userdata.
					if (typ == Vallalia.GliederungPositionstyp.SummeAktiva || typ == Vallalia.GliederungPositionstyp.SummePassiva || typ == Vallalia.GliederungPositionstyp.AktivaPassiva || typ == Vallalia.GliederungPositionstyp.AktivaPassivaGuV || typ == Vallalia.GliederungPositionstyp.SummeGuV)
						isAktivaPassivaPosition = true;
				}

				Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, decimal> ueb = null;

				if (kw != null)
				{
					ueb = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, decimal>();
					this.uebertrag.Add(row, ueb);
				}

				foreach (ReportTableColumn column in table.Columns)
				{
					ReportTableCell cell = table.GetCell(row, column);

					if (IsColumnCalc(column.ReportColumn))
					{
						decimal? value = GetValue(wb, column.ReportColumn, inTEuro);
						if (value == null)
							cell.Value = string.Empty;
						else
						{
							cell.Value = value.Value.ToString("N2");
							if (ueb != null)
								ueb.Add(column.ReportColumn, value.Value);
							if (isAktivaPassivaPosition)
							{
								cell.BorderTop = 1;
								cell.BorderBottom = 1;
								cell.BorderBottomDoubleLine = true;
								cell.Userdata = wb.Position.CurrentDaten.Positionstyp;
							}
							else if (pw != null)
							{
								// Sum rows and description, data, header and subtotal positions,
								// as well as positions with a formula not taken into the total,
								// get a top border and top alignment.
								if (summeKonten || pw.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.Beschreibung || pw.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.Daten || pw.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.Kopf || pw.Position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.Zwischensumme)
								{
									cell.BorderTop = 1;
									cell.AlignmentVert = Vallalia.Rechnungswesen.ReportAlignmentVert.Top;
								}
								else if (pw.Position.CurrentDaten.FormelErlauben && !string.IsNullOrEmpty(pw.Position.CurrentDaten.Formel) && !pw.FormelUebernahmeInSumme)
								{
									cell.BorderTop = 1;
									cell.AlignmentVert = Vallalia.Rechnungswesen.ReportAlignmentVert.Top;
								}
							}
						}
					}
					else if (column.ReportColumn.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Bezeichnung2)
					{
						// Sum rows (summeKonten) leave the label column empty.
						if (!summeKonten)
						{
							// For an account row, p is the owning position, looked up in the value
							// list; it supplies the indent and the sibling accounts.
							GliederungCalculator.Positionwert p = pw ?? wb.WerteListe.FindPositionswert(wb.Position);
							uint ebeneWidth = GetEbeneWidth(p);
							if (pw != null)
							{
								cell.FontStyle = pw.Position.CurrentDaten.FontStyle;
								string numerierung = string.Empty;
								// Numbering is skipped with OhneEinrueckung; a separating space
								// follows only if there is an indent or a number.
								if (!settingsBilanz.ListeUeberleitung.OhneEinrueckung && pw.NumerierungAnzeigen)
								{
									int index = pw.GetIndexNumerierung(this.PositionVisibleCallback);
									numerierung = Gliederung.GetNummerierung(pw.Position.CurrentDaten.Numerierung, index);
									if (ebeneWidth != 0 || !string.IsNullOrEmpty(numerierung))
										numerierung += " ";
								}
								this.SetCellBezeichnung(cell, numerierung, pw.Bezeichnung, true, ebeneWidth);
							}
							else if (kw != null)
							{
								cell.Userdata = kw.Konto;
								string bez = kw?.Konto != null ? this.DataManager.GetKontoBez(this.TableList, kw.Konto) : kw.Bezeichnung;

								// Without account numbers, the label gets a single space prefix
								// and one extra unit of indent.
								if (settingsBilanz.ListeUeberleitung.OhneKontonummer)
									this.SetCellBezeichnung(cell, " ", bez, true, ebeneWidth + 1);
								else
								{
									uint w = 0;
									// The offset uses the widest visible sibling account number,
									// so labels line up. With widths 30 and 36 it adds 36 + 1 to
									// the level width.
									foreach (GliederungCalculator.Positionkontenwert kwi in EnumerateVisibleKonten(p.Konten))
									{
										uint w2 = (uint)this.DataManager.GetTextWidth(kwi.Numerierung + " ", cell.FontName, cell.FontSize, cell.FontStyle);
										if (w2 > w)
											w = w2;
									}

									this.SetCellBezeichnung(cell, kw.Numerierung + " ", bez, true, ebeneWidth + w + 1);
								}
							}
						}
					}
				}
				return row;
			}
		}

		#endregion
	}
}
