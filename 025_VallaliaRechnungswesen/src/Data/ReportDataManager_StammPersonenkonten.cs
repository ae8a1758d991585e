/*
 * Fills report tables for the person-account master-data list from PersonenkontoHistory records.
 * LoadPersonen fills the personen dictionary that GetValueIsPerson reads, so it has to run before
 * Assign. Assign writes one row per account or, with MitHistorie set, a group of rows for the
 * entries whose shown values differ, and it can start a new table once one passes 4000 rows. Every
 * cell text comes from GetValue, which maps a column to a property through propertyColumns and
 * then tries the lookup helpers in a fixed order. Chart accounts, countries and enum converters
 * are cached in fields that Dispose clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Drawing;
using Vallalia.I18N;
using Vallalia.Anlag.Lib;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using Vallalia.Data.EF;
using Vallalia.BusinessDataService;

namespace Vallalia.Rechnungswesen.Data {
	public partial class ReportDataManager {

		/// <summary>
		/// Reportdatenmanager für die Stammdaten (Personenkonten)
		/// </summary>
		public sealed partial class StammPersonenkonten : ExtendedDataManager {

			#region Daten laden / zuordnen

			/// <summary>
			/// Personen lesen
			/// </summary>
			/// <param name="personenkontenViewable"></param>
			private void LoadPersonen(List<PersonenkontoHistory> personenkontenViewable) {

				// personen is reused across calls, so it is cleared first; otherwise Add below
				// would throw on an id kept from an earlier run.
				personen.Clear();

				List<long> personIds = new List<long>();
				// With history on, ids from every HistoryList entry are collected too, because
				// older entries can point to persons the current record no longer uses. Ids of
				// zero or below are skipped, and Distinct keeps each id once.
				if (!settingsStamm.ListePersonenkonten.MitHistorie)
					personIds = personenkontenViewable.Where(x => x.PersonId > 0).Select(x => x.PersonId).Distinct().ToList();
				else
					personIds = personenkontenViewable
						.Union(personenkontenViewable.SelectMany(x => x.HistoryList))
						.Where(x => x.PersonId > 0)
						.Select(x => x.PersonId).Distinct().ToList();

				// The loops below use up personIds, so this copy of the full id list is kept to
				// find the ids the first pass did not return.
				var restPersons = new List<long>(personIds);

				// MandantPersonen lesen:
				if (personIds.Count > 0) {
					// Loads in batches of at most 2000 ids. For 4500 ids the loop takes 2000, 2000
					// and then 500, each time removing the batch from the front until the list is
					// empty.
					do {
						var takePersons = Math.Min(2000, personIds.Count);
						var getPersons = personIds.GetRange(0, takePersons);
						personIds.RemoveRange(0, takePersons);
						foreach (var p in DataManager.Pool.GetManager<PersonManager>().LoadPersonen(getPersons, false).Values) // (this version keeps no persons of a client apart; they load directly)
							personen.Add(p.Id, p);
					} while (personIds.Count > 0);
				}

				// nun alle einzeln, die nicht geladen sind
				personIds = restPersons.Where(x => !personen.ContainsKey(x)).ToList();
				// A second pass loads only the ids the first pass did not return, with the same
				// 2000-id batching. Ids still missing afterwards show as "!!! id !!!" in the
				// person column.
				if (personIds.Count > 0) {
					do {
						var takePersons = Math.Min(2000, personIds.Count);
						var getPersons = personIds.GetRange(0, takePersons);
						personIds.RemoveRange(0, takePersons);
						foreach (var p in DataManager.Pool.GetManager<PersonManager>().LoadPersonen(getPersons, false).Values)
							personen.Add(p.Id, p);
					} while (personIds.Count > 0);
				}
			}

			/// <summary>
			/// Writes the cell texts for every account into the current table, opening further
			/// tables through CreateTable when a split is allowed.
			/// </summary>
			private void Assign(List<PersonenkontoHistory> personenkontenViewable) {

				var table = CreateTable();
				foreach (var skh in personenkontenViewable) {
					// Once a table holds more than 4000 rows, the split check runs before every
					// further account. The table keeps growing until IsTableSplitFavorable agrees,
					// and columns are sized before each check.
					if (!DataManager.IfPossibleGenerateOneTable && table.Rows.Count > 4000) {
						AutoSizeColumns();
						if (IsTableSplitFavorable(table, DefaultRowHeight * 2)) {
							table = CreateTable();
						}
					}

					// Without history, each account gives exactly one row.
					if (!settingsStamm.ListePersonenkonten.MitHistorie) {
						var row = table.AddRowEmpty();
						foreach (var col in table.Columns) {
							table.GetCell(row, col).Value = GetValue(col.ReportColumn, skh);
						}
					}
					else {
						// all holds the account followed by its HistoryList entries. It is walked
						// backwards, so each entry is compared with the one visited just before
						// it.
						var histories = new List<PersonenkontoHistory>();
						var all = new List<PersonenkontoHistory>();
						all.Add(skh);
						all.AddRange(skh.HistoryList);
						PersonenkontoHistory last = null;
						for (var i = (all.Count - 1); i >= 0; i--) {
							var current = all[i];
							// The first entry visited, which is the last one in all, is always
							// kept.
							if (last == null) {
								histories.Add(current);
							}
							else {
								// An entry is kept as soon as one property column differs, checked
								// first by raw value and then by shown text. Columns without a
								// property, such as the two history columns, are skipped, so a
								// change only in Am or Von never adds a row.
								foreach (var col in table.Columns) {
									PropertyInfo propInfo;
									if (propertyColumns.TryGetValue(col.ReportColumn, out propInfo)) {
										if (!object.Equals(propInfo.GetValue(last, null), propInfo.GetValue(current, null))) {
											histories.Add(current);
											break;
										}
										if (!string.Equals(GetValue(col.ReportColumn, last), GetValue(col.ReportColumn, current))) {
											histories.Add(current);
											break;
										}
									}
								}
							}
							// last moves on even when current was dropped, so each entry is
							// compared with its direct neighbour, not with the last kept entry.
							// Example: all = [X(B), H1(A), H2(A)] keeps H2, drops H1 and keeps X,
							// which gives [H2, X].
							last = current;
						}
						// The reversal restores the order of all. In the example the result is [X,
						// H2], so the account itself comes first when it is kept.
						histories.Reverse();
						// Only the first row of each group is set in bold.
						var isChanged = true;
						foreach (var history in histories) {
							var row = table.AddRowEmpty();
							foreach (var col in table.Columns) {
								var cell = table.GetCell(row, col);
								cell.Value = GetValue(col.ReportColumn, history);
								if (isChanged) {
									cell.FontStyle = FontStyle.Bold;
								}
								// Change-date and changed-by cells are also set in italic; on the
								// first row this is added to the bold.
								if (col.ReportColumn == this.columnHistoryAm ||
									col.ReportColumn == this.columnHistoryVon) {
									cell.FontStyle |= FontStyle.Italic;
								}
							}
							isChanged = false;
						}
						// A blank row separates the group of one account from the next.
						table.AddRowEmpty();
					}
				}
				AutoSizeColumns();
			}

			/// <summary>
			/// Returns the cell text for one column and record. History columns show Am and
			/// VonPlaintext. A column without a property gives an empty string and a null value
			/// gives a single space. Booleans show "Nein" or "Ja", and DateTime.MinValue is treated
			/// as unset and shows a space.
			/// </summary>
			private string GetValue(ReportColumn col, PersonenkontoHistory pkh) {
				if (col == this.columnHistoryAm) {
					return string.Format("{0}", pkh.Am);
				}
				if (col == this.columnHistoryVon) {
					return pkh.VonPlaintext ?? string.Empty;
				}
				PropertyInfo propInfo;
				if (!propertyColumns.TryGetValue(col, out propInfo))
					return string.Empty;
				var value = propInfo.GetValue(pkh, null);
				if (value == null)
					return " ";

				string valueDisplay;
				if (value is bool) {
					var v = ((bool)value);
					if (!v)
						return "Nein";
					else
						return "Ja";
				}
				else if (value is DateTime) {
					var v = ((DateTime)value);
					if (v != DateTime.MinValue)
						return v.ToString();
					else
						return " ";
				}
				else if (GetValueIsKonto(value, propInfo.Name, pkh, out valueDisplay)) {
					return valueDisplay;
				}
				else if (GetValueIsSolmeRexKTr(value, propInfo.Name, pkh, out valueDisplay)) {
					return valueDisplay;
				}
				else if (GetValueIsLand(value, propInfo.Name, pkh, out valueDisplay)) {
					return valueDisplay;
				}
				else if (GetValueIsPerson(value, propInfo.Name, pkh, out valueDisplay)) {
					return valueDisplay;
				}
				else if (GetValueIsBankverbindung(value, propInfo.Name, pkh, out valueDisplay)) {
					return valueDisplay;
				}
				else if (GetValueIsEnum(value, out valueDisplay)) {
					return valueDisplay;
				}
				else {
					return value.ToString();
				}
			}

			private bool GetValueIsKonto(object value, string propertyName, PersonenkontoHistory pkh, out string valueDisplay) {

				// The Id column shows the account Nummer, not the id. With HotlineShowObjectIds
				// set, the id is appended: Nummer 10000 and Id 17 give "10000 (Id:17)".
				if (propertyName == nameof(PersonenkontoHistory.Id)) {
					var v = pkh.Nummer.ToString();
					var objId = !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{pkh.Id})";
					valueDisplay = $"{v}{objId}";
					return true;
				}
				else if (propertyName == nameof(PersonenkontoHistory.KonsoKontoId)
				  || propertyName == nameof(PersonenkontoHistory.SammelKontoId)
				  || propertyName == nameof(PersonenkontoHistory.SachkontoId)
				) {
					if (value is long) {
						var v = (long)value;
						if (v > 0) {

							// The client's accounts are searched by id first, then by archive id.
							var konto = this.sachkonten.FindKontoById(v);
							konto ??= this.sachkonten.FindKontoByArchivId(v);
							if (konto != null) {
								// Uses the number in the current chart KontenplanNr. If there is
								// none, the internal Nummer is shown in parentheses, for example
								// "(4711)".
								var nr = konto.GetKontonummer(KontenplanNr);
								if (string.IsNullOrEmpty(nr))
									nr = "(" + konto.Nummer + ")";
								var objId = !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
								valueDisplay = $"{nr}{objId}";
								return true;
							}

							// The archive account set is loaded once per instance, keyed by id,
							// and only when a client lookup fails.
							if (this.kanzleiKonten == null)
								kanzleiKonten = DataManager.Pool.GetManager<SachkontenManager>().LoadSachkontenSimpleArchiv(ArchivKennzeichnen.AnlagSachkontoUebernommen, KontenplanNr, TableList.Stichtag);
							SachkontoSimple kKonto;
							// An id missing from the archive set is loaded on its own. A null or
							// deleted result is stored as null, so the same id is not loaded
							// again, and such an id shows as "!!! v !!!".
							if (!this.kanzleiKonten.TryGetValue(v, out kKonto)) {
								konto = DataManager.Pool.GetManager<SachkontenManager>().LoadSachkonto(v);
								if (konto != null)
									konto.Auswertungsdatum = TableList.Stichtag;
								if (konto != null && !konto.Geloescht) {
									kKonto = SachkontoSimple.CreateSimple(konto, KontenplanNr);
								}
								this.kanzleiKonten.Add(v, kKonto);
							}
							if (kKonto != null) {
								var nr = kKonto.DisplayNummer;
								// " [A]" marks accounts that were resolved through kanzleiKonten
								// rather than through the client's accounts.
								var action = " [A]";
								var objId = !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
								valueDisplay = $"{nr}{action}{objId}";
								return true;
							}
							else {
								valueDisplay = $"!!! {v} !!!";
								return true;
							}
						}
					}
					// A value that is not a long, or not positive, shows as a single space. The
					// method still returns true, so no later helper handles these properties.
					valueDisplay = " ";
					return true;
				}
				valueDisplay = string.Empty;
				return false;
			}

			/// <summary>
			/// Shows the Nummer of the Kostenstelle or Kostenträger from the per-client
			/// dictionaries of DataManager. Unknown ids show as "!!! v !!!" and non-positive ones
			/// as a single space.
			/// </summary>
			private bool GetValueIsSolmeRexKTr(object value, string propertyName, PersonenkontoHistory skh, out string valueDisplay) {
				if (propertyName == nameof(PersonenkontoHistory.SolmerexId)) {
					valueDisplay = " ";
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							var solmerex = DataManager.CheckLoadKostenstellen(TableList.Mandant.Id);
							if (solmerex.TryGetValue(v, out var kostenstelle)) {
								var nummer = kostenstelle.Nummer;
								var nr = nummer.ToString();
								var objId = !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
								valueDisplay = $"{nr}{objId}";
							}
							else
								valueDisplay = $"!!! {v} !!!";
						}
					}
					return true;
				}
				else if (propertyName == nameof(PersonenkontoHistory.KtrId)) {
					valueDisplay = " ";
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							var ktr = DataManager.CheckLoadKostentraeger(TableList.Mandant.Id);
							if (ktr.TryGetValue(v, out var kostentraeger)) {
								var nummer = kostentraeger.Nummer;
								var nr = nummer.ToString();
								var objId = !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
								valueDisplay = $"{nr}{objId}";
							}
							else
								valueDisplay = $"!!! {v} !!!";
						}
					}
					return true;
				}
				valueDisplay = string.Empty;
				return false;
			}

			private bool GetValueIsLand(object value, string propertyName, PersonenkontoHistory skh, out string valueDisplay) {
				if (propertyName == nameof(PersonenkontoHistory.LandId)) {
					valueDisplay = " ";
					if (value is long) {
						var v = (long)value;
						if (v > 0) {

							// Countries are loaded once, on first need, and re-keyed by their Id.
							if (laender == null) {
								var l = DataManager.Pool.GetManager<LandManager>().LoadLaender(false);
								laender = l.ToDictionary(x => x.Value.Id, x => x.Value);
							}

							if (laender.TryGetValue(v, out var land)) {
								valueDisplay = land.ISOCode2 + (!settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})");
							}
							else {
								valueDisplay = $"!!! {v} !!!";
							}
						}
					}
					return true;
				}
				valueDisplay = string.Empty;
				return false;
			}

			private bool GetValueIsPerson(object value, string propertyName, PersonenkontoHistory skh,  out string valueDisplay) {
				if (propertyName == nameof(PersonenkontoHistory.PersonId)) {
					valueDisplay = " ";
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							// This relies on personen having been filled by LoadPersonen. A
							// deleted person shows as "!!! v !!!", the same as a missing one.
							if (personen.TryGetValue(v, out var person) && !person.Geloescht) {
								valueDisplay = person.GetFullName() + (!settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})");
							}
							else {
								valueDisplay = $"!!! {v} !!!";
							}
						}
					}
					return true;
				}
				valueDisplay = string.Empty;
				return false;
			}

			private bool GetValueIsBankverbindung(object value, string propertyName, PersonenkontoHistory skh, out string valueDisplay) {
				// For each of the five bank slots, the text comes from the record's matching
				// Display property. The id is appended only when it is positive and
				// HotlineShowObjectIds is set.
				if (propertyName == nameof(PersonenkontoHistory.Bankverbindung1Id)) {
					valueDisplay = skh.Bankverbindung1Display;
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							valueDisplay += !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
						}
					}
					return true;
				}
				else if (propertyName == nameof(PersonenkontoHistory.Bankverbindung2Id)) {
					valueDisplay = skh.Bankverbindung2Display;
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							valueDisplay += !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
						}
					}
					return true;
				}
				else if (propertyName == nameof(PersonenkontoHistory.Bankverbindung3Id)) {
					valueDisplay = skh.Bankverbindung3Display;
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							valueDisplay += !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
						}
					}
					return true;
				}
				else if (propertyName == nameof(PersonenkontoHistory.Bankverbindung4Id)) {
					valueDisplay = skh.Bankverbindung4Display;
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							valueDisplay += !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
						}
					}
					return true;
				}
				else if (propertyName == nameof(PersonenkontoHistory.Bankverbindung5Id)) {
					valueDisplay = skh.Bankverbindung5Display;
					if (value is long) {
						var v = (long)value;
						if (v > 0) {
							valueDisplay += !settingsStamm.HotlineShowObjectIds ? string.Empty : $" (Id:{v})";
						}
					}
					return true;
				}
				valueDisplay = string.Empty;
				return false;
			}

			private bool GetValueIsEnum(object value, out string valueDisplay) {
				Enum enm = value as Enum;
				if (enm == null) {
					valueDisplay = string.Empty;
					return false;
				}

				// Zahlungskennzeichen.Undefiniert and LastschriftArten.Keine show as a single
				// space. Other values of these enums fall through to the converter.
				if (enm is Zahlungskennzeichen) {
					var z = (Zahlungskennzeichen)enm;
					if (z == Zahlungskennzeichen.Undefiniert) {
						valueDisplay = " ";
						return true;
					}
				}

				else if (enm is LastschriftArten) {
					var z = (LastschriftArten)enm;
					if (z == LastschriftArten.Keine) {
						valueDisplay = " ";
						return true;
					}
				}

				DescriptiveEnumConverter converter;
				// One DescriptiveEnumConverter is created per enum type and reused from
				// enumConverter for later values.
				if (!enumConverter.TryGetValue(enm.GetType(), out converter)) {
					converter = new DescriptiveEnumConverter(enm.GetType());
					enumConverter.Add(enm.GetType(), converter);
				}
				valueDisplay = converter.ConvertToString(enm);
				return true;
			}

			#endregion

			private ReportTable CreateTable() {
				ReportTable table;
				// The first table gets its column titles calculated. Every later table is created
				// by passing the last existing table to AddTable.
				if (TableList.Tables.Count == 0) {
					table = TableList.AddTable();
					DataManager.CalculateColumnTitles(table);
				}
				else {
					table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
				}
				return table;
			}

			/// <summary>
			/// Clears the caches and drops the references to settings, accounts and columns before
			/// the base class disposes.
			/// </summary>
			protected override void Dispose(bool disposing) {
				if (disposing) {
					this.propertyColumns.Clear();
					this.enumConverter.Clear();
					this.personen.Clear();
					this.reportStamm = null;
					this.settingsStamm = null;
					this.sachkonten = null;
					this.kanzleiKonten = null;
					this.laender = null;
					this.columnHistoryAm = null;
					this.columnHistoryVon = null;
				}
				base.Dispose(disposing);
			}
		}
	}
}
