/*
 * Collects the fixed assets to print in a subsidy list and lays them out in report tables, one
 * block of rows per asset. GetWirtschaftsgueter gathers candidate asset/account pairs in one of
 * two ways: from the selected ESt position, or from the configured or all accounts. It then
 * filters each pair by bookings, disposal, release and the report's WgSource rule against every
 * collected time range, and returns the survivors sorted by number. Assign takes such a list and
 * writes one row per subsidy, followed by a bold row per asset with asset values or the summed
 * columns. It opens a follow-on table after 4000 rows when a split is favorable. CreateTable,
 * DesignBorderVertikal and GetFmValue supply table creation, vertical borders and per-subsidy cell
 * values, and all members read the shared settingsAfA, reportAfA and TableList state.
 */
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.DALC;
using Vallalia.Rechnungswesen.Design;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager
	{
		public sealed partial class AfAFmListe : ExtendedDataManager
		{
			/// <summary>
			/// Builds the sorted, duplicate-free asset list for the report. Candidate pairs are
			/// collected first, then each pair is checked against the collected time ranges until
			/// one range accepts it.
			/// </summary>
			private List<AfaWirtschaftsgut> GetWirtschaftsgueter(AfaWgPositionCollection posCollection)
			{
				// Only the keys are used, as a set of time ranges; every value stays null.
				Dictionary<TimeRange, object> zeitraeume = new Dictionary<TimeRange, object>();
				// The same asset can appear here more than once, for example through two accounts.
				// The asset-keyed wgFinally collapses such duplicates later.
				List<KeyValuePair<AfaWirtschaftsgut, AfaWgKonto>> wirtschaftsguetersSets = new List<KeyValuePair<AfaWirtschaftsgut, AfaWgKonto>>();
				List<AfaWirtschaftsgut> wirtschaftsgueter;
				Dictionary<AfaWirtschaftsgut, AfaWgKonto> wgFinally;
				Sachkonten sachkonten;
				long kontenplanNummer;
				BetrachtungBilanz? afaBetrachtung;

				// With valid ESt settings, only the calendar year of the Stichtag is checked, e.g.
				// a Stichtag of 2023-06-30 gives 2023-01-01 to 2023-12-31. The pairs then carry no
				// account (null).
				if(settingsAfA.ESt.IsValid)
				{
					zeitraeume.Add(new TimeRange(new DateTime(TableList.Stichtag.Year, 1, 1), new DateTime(TableList.Stichtag.Year, 12, 31)), null);

					//Es besteht die Moeglichkeit ein/mehrere  Positionen aus der Anlageliste auszuwählen.
					foreach(AfaWgEstBereich wgEstBereich in posCollection.AfaWgEstBereiche)
					{
						// Only the position whose guid equals the selected one contributes assets;
						// all other positions are ignored.
						if(wgEstBereich.EStPosGuid == settingsAfA.ESt.EStGuid) //Einzelnes Anlagengut
						{
							foreach(AfaWirtschaftsgut wg in wgEstBereich.GetWirtschaftsgueter(settingsAfA.ESt.Steuerart))
							{
								wirtschaftsguetersSets.Add(new KeyValuePair<AfaWirtschaftsgut, AfaWgKonto>(wg, null));
							}
						}
					}
				}
				else
				{
					//Benötigte Daten
					sachkonten = DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag);
					// Falls back to 0 when the fiscal year has no chart of accounts.
					kontenplanNummer = this.TableList.Wirtschaftsjahr.Kontenplan != null ? this.TableList.Wirtschaftsjahr.Kontenplan.Nummer : 0;

					//Alle benötigten Zeiträume müssen im Ergebnisset sein
					foreach(Design.ReportColumn col in reportAfA.Columns)
					{
						TimeRange zeitraum;

						// A time-range column contributes a range only when GetZeitraum succeeds.
						// IAB and Foerderer columns instead use fiscal year start up to the
						// Stichtag.
						if(reportAfA.IsZeitraumColumn(col.Type) && DataManager.GetZeitraum(TableList, col, out zeitraum))
						{
							// Dictionary.Add throws on a duplicate key, so equal ranges coming
							// from several columns are added only once.
							if(!zeitraeume.ContainsKey(zeitraum))
							{
								zeitraeume.Add(zeitraum, null);
							}
						}
						else if(reportAfA.IsIABColumn(col.Type) || reportAfA.IsFoerdererolumn(col.Type))
						{
							zeitraum = new TimeRange(this.TableList.Wirtschaftsjahr.Beginndatum, TableList.Stichtag);

							if(!zeitraeume.ContainsKey(zeitraum))
							{
								zeitraeume.Add(zeitraum, null);
							}
						}
					}

					//Anlagengüter werden anhand der Auswahl ermittelt.
					List<AfaWgKonto> konten = new List<AfaWgKonto>();
					// With a configured account selection, only accounts that actually hold assets
					// are kept.
					if(!string.IsNullOrEmpty(settingsAfA.ListeFm.Konto))
					{
						//Auf diesen Konten sollen alle Anlagengüter angedruckt werden.
						konten = DataManager.GetFromBereichKonten(sachkonten, posCollection, settingsAfA.ListeFm.Konto, false, kontenplanNummer).Where(x => x.CountWirtschaftsgueter > 0).ToList();
					}
					else
					{
						// Groups accounts by account number so that each distinct AfaWgKonto
						// enters konten once, even when several entries share a number.
						Dictionary<string, List<AfaWgKonto>> konto = new Dictionary<string, List<AfaWgKonto>>();
						//Anlagengüter sind über die Wirtschaftjahre & Konten verteilt.
						// => Es sollen keine überflüssigen Zeilen ausgegeben werden.
						foreach(AfaWgKonto wgKonto in posCollection.Konten)
						{
							List<AfaWgKonto> existingKonto;
							// Accounts without assets would only produce empty rows, so they are
							// skipped.
							if(wgKonto.CountWirtschaftsgueter == 0)
							{
								continue;
							}
							else
							{
								if(!konto.TryGetValue(wgKonto.KontoNummer, out existingKonto))
								{
									konto.Add(wgKonto.KontoNummer, existingKonto = new List<AfaWgKonto>(1) { wgKonto });
									konten.Add(wgKonto);
								}
								else if(!existingKonto.Contains(wgKonto))
								{
									existingKonto.Add(wgKonto);
									konten.Add(wgKonto);
								}
							}
						}
					}

					// An asset passes only if it has at least one subsidy and lies within the
					// number bounds. A bound of 0 is ignored, e.g. NummerVon 100 with NummerBis 0
					// keeps every asset numbered 100 or higher.
					foreach(AfaWgKonto konto in konten)
					{
						foreach(AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
						{
							//Wirtschaftsgüter ohne Förderung
							if(wg.FoerdermittelCollection.Count == 0)
							{
								continue;
							}

							if(settingsAfA.ListeFm.NummerVon > 0 && wg.Nummer < settingsAfA.ListeFm.NummerVon)
							{
								continue;
							}

							if(settingsAfA.ListeFm.NummerBis > 0 && wg.Nummer > settingsAfA.ListeFm.NummerBis)
							{
								continue;
							}

							wirtschaftsguetersSets.Add(new KeyValuePair<AfaWirtschaftsgut, AfaWgKonto>(wg, konto));
						}
					}
				}

				//Wirtschaftsgüter auswählen für die die Förderungen anzudrucken sind.
				wirtschaftsgueter = new List<AfaWirtschaftsgut>();
				// Keyed by asset, so each asset appears at most once and keeps the account of the
				// first pair that accepted it.
				wgFinally = new Dictionary<AfaWirtschaftsgut, AfaWgKonto>();
				// When no balance view can be determined, the body below is skipped for every pair
				// and the result is empty.
				afaBetrachtung = GetAfaBetrachtung(TableList.Wirtschaftsjahr, this.settingsAfA.WertHerkunft);
				foreach(KeyValuePair<AfaWirtschaftsgut, AfaWgKonto> wgKontoPair in wirtschaftsguetersSets)
				{
					if(afaBetrachtung != null)
					{
						AfaWirtschaftsgut wg = wgKontoPair.Key;
						AfaWgKonto konto = wgKontoPair.Value;

						// Non-temporary, non-parent assets need bookings in the chosen balance
						// type and must not be old stock without acquisition cost. Otherwise the
						// whole pair is dropped. Other WertHerkunft values skip this check.
						if(!wg.IsTemporaeresWg && !wg.IsParent)
						{
							if(settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Handelsbilanz)
							{
								if(wg.BuchungenHbCount == 0 || wg.AltbestandOhneAhkHb)
									continue;
							}
							else if(settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuerbilanz)
							{
								if(wg.BuchungenSbCount == 0 || wg.AltbestandOhneAhkSb)
									continue;
							}
						}

						// Assets that have a parent pass here only for the WgMitIAB and
						// AlleIabOhneWjHinzurechnung sources; for any other source they are
						// dropped.
						if(reportAfA.WgSource == ReportAfAWgSources.WgMitIAB || !wg.HasParent || reportAfA.WgSource == ReportAfAWgSources.AlleIabOhneWjHinzurechnung) //Normales abschreibbares WG, temp WG aber nur das kind!
						{
							//Datum 1 ist wichtig ==> Wenn mehrere AFA-Perioden dann nicht alle sondern nur die erste!!!
							foreach(TimeRange zeitraum in zeitraeume.Keys)
							{
								//Kindwirtschaftsgut darf nur einmal aufgelistet werden!
								if(wgFinally.ContainsKey(wg))
								{
									// Leaving the range loop once the asset is accepted also keeps
									// the Add calls below from throwing when the same asset
									// arrives again through another pair.
									break;
								}

								//Voll abgegange wgs
								if(wg.CheckIsVollabgangOderEntnahmeVorDatum(zeitraum.Beginn, afaBetrachtung.Value))
								{
									// A disposal before the range start rules out only this range;
									// the next range is still tried.
									continue;
								}

								//Freigestellt
								if(wg.IsFreigestellt)
								{
									continue;
								}

								DateTime anschaffung;
								if(!wg.IsTemporaeresWg)
								{
									anschaffung = wg.Anschaffungsdatum.Date;
								}
								else
								{
									// A temporary asset takes its year from the IAB year and its
									// month and day from the range end, e.g. IAB year 2021 and
									// range end 2023-12-31 give 2021-12-31.
									anschaffung = new DateTime(wg.IABDatumJahr, zeitraum.Ende.Month, zeitraum.Ende.Day);
								}

								DateTime testDate = anschaffung;

								// Last day of the range-end month in the IAB year, e.g. IAB year
								// 2022 and range end 30 June give 2022-06-30. DaysInMonth keeps
								// February valid.
								DateTime testDateIAB = new DateTime(wg.IABDatumJahr, zeitraum.Ende.Month, DateTime.DaysInMonth(wg.IABDatumJahr, zeitraum.Ende.Month));

								// Inside this switch, continue moves on to the next time range,
								// while break ends only the switch. After an Add, the ContainsKey
								// check above stops the range loop.
								switch(reportAfA.WgSource)
								{
									case ReportAfAWgSources.Alle:
									case ReportAfAWgSources.Selection:
										// Temporary assets are compared with the Stichtag by year
										// only; all others by exact date.
										if((wg.IsTemporaeresWg && testDate.Year <= TableList.Stichtag.Year) || (!wg.IsTemporaeresWg && testDate.Date <= TableList.Stichtag.Date))
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.WgOhneIAB:
										//Normales abschreibbares Anlagengut (ohne IAB, Teilwertzuschreibung gilt hier nicht als IAB)
										if(wg.IsTemporaeresWg || wg.IAB)
										{
											// IAB and temporary assets are rejected for this
											// range; the next range is tried.
											continue;
										}

										if(testDate.Date <= TableList.Stichtag.Date)
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.WgMitIAB:
										if((wg.IsTemporaeresWg && testDate.Year <= TableList.Stichtag.Year) || (!wg.IsTemporaeresWg && wg.IAB && wg.IABDatum <= TableList.Stichtag.Date))
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.SbGleichHb:
										if(!wg.IsTemporaeresWg && wg.SgGleichHb && testDate.Date <= TableList.Stichtag.Date)
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.SbUngleichHb:
										if(!wg.IsTemporaeresWg && !wg.SgGleichHb && testDate.Date <= TableList.Stichtag.Date)
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.ZeitraumAlle:
										// Accepts the asset when its test date lies inside the
										// range, both ends included.
										if(zeitraum.Beginn.Date <= testDate && testDate <= zeitraum.Ende.Date)
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.ZeitraumMitIAB:
										// Passes when either the test date or the IAB date falls
										// in the range. A non-temporary asset must additionally be
										// IAB and acquired after the range end, e.g. range 2023
										// and acquisition 2024-03-01.
										if(!(zeitraum.Beginn.Date <= testDate && testDate <= zeitraum.Ende.Date)
											&& !(testDateIAB != DateTime.MinValue && zeitraum.Beginn.Date <= testDateIAB && testDateIAB <= zeitraum.Ende.Date))
										{
											//Datum liegt ausserhalb des ausgewählten Zeitraumes
											continue;
										}

										if(!wg.IsTemporaeresWg)
										{
											if(!wg.IAB)
											{
												continue;
											}

											if(wg.Anschaffungsdatum <= zeitraum.Ende.Date)
											{
												continue;
											}
										}

										wgFinally.Add(wg, konto);
										break;
									case ReportAfAWgSources.ZeitraumOhneIAB:
										if(zeitraum.Beginn.Date <= testDate && testDate <= zeitraum.Ende.Date)
										{
											if(!wg.IsTemporaeresWg && !wg.IAB)
											{
												wgFinally.Add(wg, konto);
											}
										}

										break;
									case ReportAfAWgSources.WgSAfaErlaubt:
										//Normales abschreibbares Anlagengut (ohne IAB, Plan AfA)
										if(wg.IsTemporaeresWg)
										{
											continue;
										}

										// IAB assets are compared by year and others by exact
										// date. With Stichtag 2023-06-30, an IAB asset dated
										// 2023-09-01 passes, but a non-IAB asset with the same
										// date does not.
										if((!wg.IAB && testDate.Date > TableList.Stichtag.Date) || (wg.IAB && testDate.Year > TableList.Stichtag.Year))
										{
											continue;
										}

										// Steuerbilanz uses the tax-balance AfA type; any other
										// WertHerkunft uses the commercial-balance type.
										if(settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuerbilanz)
										{
											if(wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.SonderAfaErlaubt)
											{
												wgFinally.Add(wg, konto);
											}
										}
										else //Hb
										{
											if(wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.SonderAfaErlaubt)
											{
												wgFinally.Add(wg, konto);
											}
										}

										break;
									case ReportAfAWgSources.ZeitraumSAfaErlaubt:
										//Normales abschreibbares Anlagengut (ohne IAB, Plan AfA)
										if(wg.IsTemporaeresWg)
										{
											continue;
										}

										if(!(zeitraum.Beginn.Date <= testDate && testDate <= zeitraum.Ende.Date))
										{
											continue;
										}

										if(settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuerbilanz)
										{
											if(wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.SonderAfaErlaubt)
											{
												wgFinally.Add(wg, konto);
											}
										}
										else //Hb
										{
											if(wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.SonderAfaErlaubt)
											{
												wgFinally.Add(wg, konto);
											}
										}

										break;
									case ReportAfAWgSources.AlleOhneGebildeteIAB:
										//Normales abschreibbares Anlagengut (ohne IAB)
										if(wg.IsTemporaeresWg)
										{
											continue;
										}

										// In both branches, a non-temporary asset is accepted once
										// its test date is on or before the Stichtag, whether or
										// not it is IAB.
										if(wg.IAB && testDate.Year <= TableList.Stichtag.Year && testDate.Date <= TableList.Stichtag.Date)
										{
											wgFinally.Add(wg, konto);
										}
										else if(!wg.IAB && testDate.Date <= TableList.Stichtag.Date)
										{
											wgFinally.Add(wg, konto);
										}

										break;
									case ReportAfAWgSources.ZeitraumAlleOhneGebildeteIAB:
										//Normales abschreibbares Anlagengut (ohne IAB)
										if(wg.IsTemporaeresWg)
										{
											continue;
										}

										if(!(zeitraum.Beginn.Date <= testDate && testDate <= zeitraum.Ende.Date))
										{
											//Datum liegt ausserhalb des ausgewählten Zeitraumes
											continue;
										}

										wgFinally.Add(wg, konto);
										break;
									//Nachträgliche Hinzurechung zum Jahr und sp. Rück.
									case ReportAfAWgSources.AlleIabOhneWjHinzurechnung:
										if(!wg.IAB)
										{
											continue;
										}

										//Es handelt sich eigentlich nicht um eine Temp IAB sondern um ein WG
										//bei dem die IAB temporär nachträglich hinzu bzw zurückgerechnet wird!
										if((wg.IsTemporaeresWg && testDate.Year <= TableList.Stichtag.Year && (wg.IABJahrVollRGM == 0 || wg.IABJahrVollRGM > TableList.Stichtag.Year))
											|| (!wg.IsTemporaeresWg && testDate > TableList.Stichtag && (wg.IABJahrVollRGM == 0 || wg.IABJahrVollRGM > TableList.Stichtag.Year)))
										{
											wgFinally.Add(wg, konto);
										}

										break;
									//Journalinformation
									//Nachträgliche Hinzurechung zum Jahr und sp. Rück.
									case ReportAfAWgSources.ZeitraumAlleIabOhneWjHinzurechnung:
										// Only temporary assets whose test date falls in the range
										// are listed.
										if(!wg.IsTemporaeresWg)
										{
											continue;
										}

										if(!(zeitraum.Beginn.Date <= testDate && testDate <= zeitraum.Ende.Date))
										{
											//Datum liegt ausserhalb des ausgewählten Zeitraumes
											continue;
										}

										wgFinally.Add(wg, konto);
										break;
									case ReportAfAWgSources.ZeitraumNeu:
										// Non-temporary assets acquired inside the range that also
										// have a Normal booking in that range.
										if(wg.IsTemporaeresWg
												|| zeitraum.Beginn.Date > wg.Anschaffungsdatum.Date
												|| wg.Anschaffungsdatum.Date > zeitraum.Ende.Date
												|| !wg.CheckHasBuchung(zeitraum.Beginn, zeitraum.Ende, AfaWgBuchungsart.Normal))
										{
											continue;
										}

										wgFinally.Add(wg, konto);
										break;
									case ReportAfAWgSources.ZeitraumVollabgang:
										// Lists only assets with a disposal inside the range under
										// the chosen balance view.
										if(!wg.IsAbgang(zeitraum.Beginn, zeitraum.Ende, afaBetrachtung.Value))
										{
											continue;
										}

										wgFinally.Add(wg, konto);
										break;
									case ReportAfAWgSources.AlleOhneTemporaere:
										// Compares only the acquisition year with the Stichtag
										// year, so an asset acquired in December of the Stichtag
										// year still passes.
										if(wg.IsTemporaeresWg || wg.Anschaffungsdatum.Year > TableList.Stichtag.Year)
										{
											continue;
										}

										wgFinally.Add(wg, konto);
										break;
									//Journalinformation
									//Wirtschaftsgüter die der Gültigkeit der IAB unterliegen!
									case ReportAfAWgSources.ZugewiesenAktuellesWJ:
										// IAB assets whose acquisition date lies inside the range.
										if(!wg.IAB
												|| zeitraum.Beginn.Date > wg.Anschaffungsdatum.Date
												|| wg.Anschaffungsdatum.Date > zeitraum.Ende.Date)
										{
											continue;
										}

										wgFinally.Add(wg, konto);
										break;

									//Wirtschaftsgüter um das Abänderungsdatum bzw Vollabgangsdatum wurde abgeändert (keine Plan AfA) Datum bereits gespeichert!
									case ReportAfAWgSources.IabHinzuRueck:
										// Requires IAB; a temporary asset passes only when its IAB
										// is fully reversed.
										if(!wg.IAB || (!wg.IsVollstaendigRgmIab && wg.IsTemporaeresWg))
										{
											continue;
										}

										wgFinally.Add(wg, konto);
										break;
									case ReportAfAWgSources.AlleMitFoerderung:
										//Normales abschreibbares Anlagengut oder noch in Entwicklung befindlich
										if(wg.Anschaffungsdatum.Year <= TableList.Stichtag.Year && wg.FoerdermittelCollection.Count > 0)
										{
											wgFinally.Add(wg, konto);
										}

										break;

									// Unknown sources add nothing, so such assets never appear.
									default:
										break;
								}
							}
						}
					}
				}
				// Dictionary key order is not relied on; the result is sorted by asset number in
				// ascending order.
				wirtschaftsgueter.AddRange(wgFinally.Keys);
				wirtschaftsgueter.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));

				return wirtschaftsgueter;
			}

			#region " Assign reportlets to Report"

			/// <summary>
			/// Assign reportlets to report
			/// </summary>
			/// <param name="wirtschaftsgueter"></param>
			private void Assign(List<AfaWirtschaftsgut> wirtschaftsgueter)
			{
				// Per-column sums for the current asset only; they are cleared after its sum row
				// is written.
				Dictionary<Design.ReportColumn, decimal> totalSum = new Dictionary<Design.ReportColumn, decimal>();
				// The first call styles the header and sets titles. Later calls continue from the
				// last table.
				ReportTable reportTable = CreateTable();

				foreach(AfaWirtschaftsgut wg in wirtschaftsgueter)
				{
					// A blank separator goes before every asset except the first. While only
					// header rows exist, the row count does not exceed the header count, e.g. 2
					// rows and 2 headers add no separator.
					if(reportTable.Rows.Count > reportTable.RowHeaders.Count)
					{
						reportTable.AddRowEmpty();
					}

					foreach(AfaAfaWgFoerdermittel foerderMittel in wg.FoerdermittelCollection)
					{
						//Abschätzung der Tabellengröße von wo Tabellen aufgesplittet werden dürfen
						if(!DataManager.IfPossibleGenerateOneTable && reportTable.Rows.Count > 4000)
						{
							AutoSizeColumns();
							if(IsTableSplitFavorable(reportTable, DefaultRowHeight * 2))
							{
								//Umrandungen/Rahmen links/rechts zeichnen
								foreach(ReportTableRow row in reportTable.Rows)
								{
									DesignBorderVertikal(row, reportTable.Columns[0], true, false);
									DesignBorderVertikal(row, reportTable.Columns[reportTable.Columns.Count - 1], false, true);
								}

								reportTable = CreateTable();
							}
						}

						// Each subsidy of the asset gets its own row.
						ReportTableRow row1 = reportTable.AddRow();
						//Columns & Content
						foreach(ReportTableColumn col in reportTable.Columns)
						{
							// GetFmValue is tried first, then a calculation, then fixed text. A
							// cell that none of them fills stays empty.
							ReportTableCell cell = reportTable.GetCell(row1, col);
							string valueDisplay;
							object valueOriginal;
							//Wirtschaftsgutwerte
							if(GetFmValue(foerderMittel, col.ReportColumn, this.TableList.InTEuro, out valueDisplay, out valueOriginal))
							{
								//Content
								cell.Value = DataManager.CheckCuttingText(cell, valueDisplay);

								//Mandant/Wirtschaftsjahr Summe
								if(col.ReportColumn.Type.IsSumCol)
								{
									decimal temp;
									// The sum is parsed back from the formatted display text; if
									// parsing fails, temp stays 0 and the sum is unchanged.
									decimal.TryParse(valueDisplay, out temp);

									//Total sum
									if(!totalSum.ContainsKey(col.ReportColumn))
									{
										totalSum.Add(col.ReportColumn, temp);
									}
									else
									{
										totalSum[col.ReportColumn] += temp;
									}
								}
							}
							//rechnungen
							else if(col.ReportColumn.Type == ReportColumnType.Calculation)
							{
								// A calculated value enters the sum only when its formula allows
								// summing.
								if(Formula(reportTable, col, this.TableList.InTEuro, foerderMittel, out valueDisplay, out valueOriginal))
								{
									cell.Value = DataManager.CheckCuttingText(cell, valueDisplay);

									//Summe mitrechnen
									if(col.ReportColumn.Formula.IsSumAllowed)
									{
										decimal temp;
										decimal.TryParse(valueDisplay, out temp);

										//Total sum
										if(!totalSum.ContainsKey(col.ReportColumn))
										{
											totalSum.Add(col.ReportColumn, temp);
										}
										else
										{
											totalSum[col.ReportColumn] += temp;
										}
									}
								}
							}
							//Fixtext
							else if(col.ReportColumn.Type == ReportColumnType.FixText && !string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(this.TableList.LanguageCulture)))
							{
								cell.Value = DataManager.CheckCuttingText(cell, col.ReportColumn.FixText.GetText(this.TableList.LanguageCulture));
							}
						}
					}

					//Leerzeile
					reportTable.AddRowEmpty();

					//Row with sum
					ReportTableRow mandantSumRow = reportTable.AddRow();
					//Columns & Content
					foreach(ReportTableColumn col in reportTable.Columns)
					{
						// When GetWgValue supplies a value for the column, that value wins over
						// the collected sum.
						ReportTableCell cell = reportTable.GetCell(mandantSumRow, col);
						cell.FontStyle = System.Drawing.FontStyle.Bold;
						string valueDisplay;
						object valueOriginal;
						//Wirtschaftsgutwerte
						if(GetWgValue(wg, col.ReportColumn, this.TableList.InTEuro, out valueDisplay, out valueOriginal))
						{
							cell.Value = DataManager.CheckCuttingText(cell, valueDisplay);
						}
						//Summenzeile
						else if(totalSum.ContainsKey(col.ReportColumn))
						{
							// Sums are written with two decimals, matching the N2 format of the
							// values.
							cell.Value = DataManager.CheckCuttingText(cell, totalSum[col.ReportColumn].ToString("N2"));
						}
						//Fixtext Bei Wertspalten nur anzeigen wenn RepeatInSum aktiviert
						else if(col.ReportColumn.Type == ReportColumnType.FixText && col.ReportColumn.FixText.RepeatInSum && !string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(this.TableList.LanguageCulture)))
						{
							cell.Value = DataManager.CheckCuttingText(cell, col.ReportColumn.FixText.GetText(this.TableList.LanguageCulture));
						}
					}

					// Resets so the next asset's sums start at zero.
					totalSum.Clear();
					AutoSizeColumns();
				}
				//Umrandungen/Rahmen links/rechts zeichnen
				foreach(ReportTableRow row in reportTable.Rows)
				{
					DesignBorderVertikal(row, reportTable.Columns[0], true, false);
					DesignBorderVertikal(row, reportTable.Columns[reportTable.Columns.Count - 1], false, true);
				}

				//Line, Rahmen/Umrandung unten
				foreach(ReportTableColumn col in reportTable.Columns)
				{
					// Closes the last table with a bottom line across every column.
					reportTable.GetCell(reportTable.Rows[reportTable.Rows.Count - 1], col).BorderBottom = 1;
				}

				AutoSizeColumns();
			}

			/// <summary>
			/// The first table of the report gets gray header captions and computed column titles.
			/// Any later table is created with the last existing table passed to AddTable.
			/// </summary>
			private ReportTable CreateTable()
			{
				ReportTable reportTable;
				if(this.TableList.Tables.Count == 0)
				{
					reportTable = this.TableList.AddTable();

					//Set Background Color
					foreach(ReportTableRow row in reportTable.Rows)
					{
						foreach(ReportTableColumn col in reportTable.Columns)
						{
							if(row.IsHeaderCaption)
							{
								//Set Background Color
								reportTable.GetCell(row, col).BackColor = System.Drawing.Color.LightGray;
							}
						}
					}

					//Set Wirtschaftsjahre Titles
					DataManager.CalculateColumnTitles(reportTable);
				}
				else
				{
					reportTable = this.TableList.AddTable(this.TableList.Tables[this.TableList.Tables.Count - 1]);
				}

				return reportTable;
			}

			/// <summary>
			/// With onlyLeft or onlyRight set, only that outer border is drawn before returning.
			/// With both flags false, value-like columns get a left border, plus a right border
			/// when the column is the last one or the next column is not value-like, so a run of
			/// value columns is framed once.
			/// </summary>
			private void DesignBorderVertikal(ReportTableRow row, ReportTableColumn col, bool onlyLeft, bool onlyRight)
			{
				if(onlyLeft)
				{
					row.Table.GetCell(row, col).BorderLeft = 1;
				}
				if(onlyRight)
				{
					row.Table.GetCell(row, col).BorderRight = 1;
				}
				if(onlyLeft || onlyRight)
				{
					return;
				}

				if(col.ReportColumn.Type.IsSumCol
					||
					(col.ReportColumn.Type == ReportColumnType.Calculation && col.ReportColumn.Formula.IsSumAllowed)
					||
					(col.ReportColumn.Type == ReportColumnType.FixText && col.ReportColumn.FixText.DisplayLikeValueColumn))
				{
					ReportTableCell cell = row.Table.GetCell(row, col);
					cell.BorderLeft = 1;
					//rechtsaußen oder Mantadkomponente nach rechts
					if(col.Index == row.Table.Columns.Count - 1
						|| !(row.Table.Columns[col.Index + 1].ReportColumn.Type.IsSumCol
						|| (row.Table.Columns[col.Index + 1].ReportColumn.Type == ReportColumnType.Calculation && row.Table.Columns[col.Index + 1].ReportColumn.Formula.IsSumAllowed)
						|| (row.Table.Columns[col.Index + 1].ReportColumn.Type == ReportColumnType.FixText && row.Table.Columns[col.Index + 1].ReportColumn.FixText.DisplayLikeValueColumn)))
					{
						cell.BorderRight = 1;
					}
				}
			}

			/// <summary>
			/// Maps a column type to a field of the subsidy and returns false for any other type,
			/// so the caller can try other sources. With inTEuro the amount is divided by 1000,
			/// e.g. 12500 becomes 12.50.
			/// </summary>
			private bool GetFmValue(AfaAfaWgFoerdermittel fm, Design.ReportColumn col, bool inTEuro, out string valueDisplay, out object valueOriginal)
			{
				if(col.Type == ReportColumnType.Bezeichnung2)
				{
					valueDisplay = fm.Bezeichnung;
					valueOriginal = fm.Bezeichnung;

					return true;
				}

				if(col.Type == ReportColumnType.AfaFoerdererBetrag)
				{
					decimal temp = fm.Betrag / (inTEuro ? 1000 : 1);
					valueDisplay = temp.ToString("N2");
					valueOriginal = temp;

					return true;
				}

				if(col.Type == ReportColumnType.AfaFoerdererBetragProzent)
				{
					valueDisplay = fm.Prozent.ToString("N2");
					valueOriginal = fm.Prozent;

					return true;
				}

				if(col.Type == ReportColumnType.AfaFoerdererBemerkung)
				{
					valueDisplay = fm.Bemerkung;
					valueOriginal = fm.Bemerkung;

					return true;
				}

				// A blocking date is shown only when it is set beyond DateTime.MinValue; otherwise
				// the method falls through and returns false.
				if(col.Type == ReportColumnType.AfaFoerdererVeraeusserungSperre
					&& fm.Veraeusserungssperre > DateTime.MinValue)
				{
					valueDisplay = fm.Veraeusserungssperre.ToString("dd.MM.yyyy");
					valueOriginal = fm.Veraeusserungssperre;

					return true;
				}

				valueDisplay = null;
				valueOriginal = null;

				return false;
			}

			#endregion
		}
	}
}
