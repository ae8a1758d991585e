/*
 * Turns a list of account history entries into rows of one or more report tables. Without history,
 * each entry gives one row. With history, the entry and its HistoryList are reduced to the
 * versions that differ in a property column; these are written as a block whose first row is bold,
 * followed by an empty row. GetValue formats each cell by trying a fixed chain of helpers, and
 * colors or marks it by archive state. CreateTable makes the first table with column titles and a
 * legend, and creates later tables from the last one when Assign splits a table past 4000 rows.
 * Dispose releases the caches used here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Attributes;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Design;
namespace Vallalia.Rechnungswesen.Data;

public partial class ReportDataManager
{
	public sealed partial class StammSachkonten : ExtendedDataManager
	{
		/// <summary>
		/// Fills the report.
		/// </summary>
		private void Assign(List<SachkontoHistory> sachkontenViewable)
		{
			// The first call also writes the legend header rows, so rows added later start below
			// them.
			ReportTable table = CreateTable();

			foreach (var skh in sachkontenViewable)
			{
				// Ja, kann bei sehr vielen Konten teuer werden, aber bei 4.000 Reihen ist auch gerne mal Schluss (getestet in VsExp. 15! Es gibt einen weiteren Schwellenwert in SpreadsheetGear selbst, der auch bei Grenzwerteausloten geprüft wird!)
				if (!DataManager.IfPossibleGenerateOneTable && table.Rows.Count > 4000)
				{
					// Once the table holds more than 4000 rows, this check runs again for every
					// further entry until a split is taken, so the columns are resized each time.
					AutoSizeColumns(); // Das ist relevant für IsTableSplitFavorable()
					// Only when a split is judged favorable do further rows go into a new table
					// derived from the last one; otherwise rows keep going into the current table.
					if (IsTableSplitFavorable(table, DefaultRowHeight * 2u))
					{
						table = CreateTable();
					}
				}

				// Without history, each entry gives exactly one row and no spacer row.
				if (!settingsStamm.ListeSachkonten.MitHistorie)
				{
					var tr = table.AddRowEmpty();
					foreach (var col in table.Columns)
					{
						var cell = table.GetCell(tr, col);
						// foreColor stays empty unless archive coloring is on, so the cell color
						// is left untouched then.
						cell.Value = GetValue(col.ReportColumn, skh, out Color foreColor);
						if (!foreColor.IsEmpty)
						{
							cell.ForeColor = foreColor;
						}
					}

					continue;
				}

				// different collects the versions to print; shkList holds the entry itself at
				// index 0, followed by its HistoryList.
				var different = new List<SachkontoHistory>();
				var shkList = new List<SachkontoHistory>();
				{
					shkList.Add(skh);
					shkList.AddRange(skh.HistoryList);
					{
						SachkontoHistory prev = null;
						// Walks from the last list element back to the entry, comparing each
						// version with the one visited just before it; the first one visited is
						// always kept. Example: for [skh, h1, h2], h2 is kept, h1 is compared with
						// h2, and skh with h1.
						for (int i = shkList.Count - 1; i >= 0; --i)
						{
							var skhCur = shkList[i];
							if (prev == null)
							{
								different.Add(skhCur);
							}
							else
							{
								// Columns without a property entry, such as Am and Von, are never
								// compared.
								foreach (var column in table.Columns)
								{
									if (propertyColumns.TryGetValue(column.ReportColumn, out PropertyInfo prop))
									{
										// For DavonPositionen only the rendered text is compared,
										// not the property value.
										if (string.Equals(prop.Name, "DavonPositionen"))
										{
											if (string.Equals(GetValue(column.ReportColumn, prev, out Color _), GetValue(column.ReportColumn, skhCur, out Color _)))
											{
												// With archive connections hidden, equal text means
												// no difference for this column; with them shown, a
												// change in the disconnected state alone still
												// counts as a difference.
												if (!settingsStamm.ListeSachkonten.ArchivverbindungenAnzeigen)
												{
													continue;
												}
												if (prev.IsDisconnected(prop.Name).GetValueOrDefault() == skhCur.IsDisconnected(prop.Name).GetValueOrDefault())
												{
													continue;
												}
											}

											different.Add(skhCur);
											break;
										}
										else
										if (object.Equals(prop.GetValue(prev, null), prop.GetValue(skhCur, null)) && string.Equals(GetValue(column.ReportColumn, prev, out Color _), GetValue(column.ReportColumn, skhCur, out Color _)))
										{
											if (!settingsStamm.ListeSachkonten.ArchivverbindungenAnzeigen)
											{
												continue;
											}
											if (prev.IsDisconnected(prop.Name).GetValueOrDefault() == skhCur.IsDisconnected(prop.Name).GetValueOrDefault())
											{
												continue;
											}
										}

										// Reached when the value or its text differs, or only the
										// disconnected state differs while connections are shown;
										// one differing column is enough, so the column loop
										// stops.
										different.Add(skhCur);
										break;
									}
								}
							}
							// prev advances for every version, kept or not, so each version is
							// compared with its direct neighbour and not with the last kept one.
							prev = skhCur;
						}

						// Restores list order, so the entry itself, when kept, comes first and the
						// history follows in HistoryList order.
						different.Reverse();

						// Despite its name, this flag marks the first row of the block, which is
						// the only row printed bold.
						bool rowEmptyInserted = true;
						foreach (var skhCur in different)
						{
							var row = table.AddRowEmpty();
							foreach (var column in table.Columns)
							{
								var cell = table.GetCell(row, column);

								cell.Value = GetValue(column.ReportColumn, skhCur, out Color foreColor);
								if (!foreColor.IsEmpty)
								{
									cell.ForeColor = foreColor;
								}

								if (rowEmptyInserted)
								{
									cell.FontStyle = FontStyle.Bold;
								}

								// Am and Von cells are also italic; in the first row this combines
								// with bold.
								if (column.ReportColumn == columnHistoryAm || column.ReportColumn == columnHistoryVon)
								{
									cell.FontStyle |= FontStyle.Italic;
								}
							}

							rowEmptyInserted = false;
						}

						// An empty row separates the blocks of different accounts.
						table.AddRowEmpty();
					}
				}
			}

			// Sizes the last table, which the split check may never have sized.
			AutoSizeColumns();
		}

		#region GetValue() und Funktionen

		/// <summary>
		/// Am and Von come straight from the entry, and columns without a mapped property give
		/// empty text. Other values are formatted by the first rule that matches: null, bool,
		/// DateTime, then the helpers in this order, and finally ToString. Id properties are longs,
		/// so without their helpers they would print as raw numbers.
		/// </summary>
		private string GetValue(ReportColumn col, SachkontoHistory skh, out Color foreColor)
		{
			if (col == columnHistoryAm)
			{
				foreColor = Color.Empty;
				return $"{skh.Am}";
			}

			if (col == columnHistoryVon)
			{
				foreColor = Color.Empty;
				return skh.VonPlaintext ?? string.Empty;
			}

			if (!propertyColumns.TryGetValue(col, out PropertyInfo prop))
			{
				foreColor = Color.Empty;
				return string.Empty;
			}

			var display = string.Empty;
			object value = prop.GetValue(skh, null);
			if (value == null)
			{
				display = string.Empty;
			}
			else if (value is bool logical)
			{
				display =
					logical ? "Ja" :
						"Nein"
					;
			}
			else if (value is DateTime dateTime)
			{
				// DateTime.MinValue prints as a single space instead of a date.
				display =
					dateTime == DateTime.MinValue ? " " :
						dateTime.ToString()
					;
			}
			else if (GetValueIsKonto(value, prop.Name, skh, out string valueDisplay))
			{
				display = valueDisplay;
			}
			else if (GetValueIsSolmeRexKTr(value, prop.Name, skh, out valueDisplay))
			{
				display = valueDisplay;
			}
			else if (GetValueIsStS(value, prop.Name, skh, out valueDisplay))
			{
				display = valueDisplay;
			}
			else if (GetValueIsDavonPositionen(value, prop.Name, skh, out valueDisplay))
			{
				display = valueDisplay;
			}
			else if (GetValueIsEnum(value, out valueDisplay))
			{
				display = valueDisplay;
			}
			else
			{
				display = value.ToString();
			}

			// An entry without an archive id takes the no-archive color. One disconnected for this
			// property takes the disconnected color, and all others take the archive color.
			if (ArchivAnzeigeFarbe)
			{
				if (skh.ArchivKontoId == 0)
				{
					foreColor = ArchivFarbeNoArchiv.color;
				}
				else if (skh.IsDisconnected(prop.Name).GetValueOrDefault())
				{
					foreColor = ArchivFarbeArchivDisconnected.color;
				}
				else
				{
					foreColor = ArchivFarbeArchiv.color;
				}
			}
			else
			{
				foreColor = Color.Empty;
			}

			// The marker prefix is added only when IsDisconnected returns false; a null result
			// defaults to true, so it adds no marker.
			return
				(
					ArchivAnzeigeText && !skh.IsDisconnected(prop.Name).GetValueOrDefault(true) ? ArchivTextKz + " " : string.Empty
				) +
				display;
		}

		/// <summary>
		/// Returns true for every listed property, giving a single space for zero, negative or
		/// non-long values. For any other property it returns false, so GetValue tries the next
		/// helper.
		/// </summary>
		private bool GetValueIsKonto(object value, string propertyName, SachkontoHistory skh, out string valueDisplay)
		{
			switch (propertyName)
			{
				case "Id":
				case nameof(SachkontoHistory.KonsoKontoId):
				case nameof(SachkontoHistory.HauptKontoId):
				case nameof(SachkontoHistory.UmbKontoId):
				case nameof(SachkontoHistory.EbKontoId):
				case nameof(SachkontoHistory.KontoAutoUmbId):
				case nameof(SachkontoHistory.KontoLfdAfAId):
				case nameof(SachkontoHistory.KontoSonderAfAId):
				case nameof(SachkontoHistory.InterimskontoId):
				case nameof(SachkontoHistory.InterimskontoDebitorId):
				case nameof(SachkontoHistory.InterimskontoKreditorId):
				case nameof(SachkontoHistory.VerdichtungskontoId):

					if (value is long id && id > 0)
					{
						// Looks up the loaded accounts by id first, then by archive id.
						var konto = sachkonten.FindKontoById(id);
						konto ??= sachkonten.FindKontoByArchivId(id);
						if (konto != null)
						{
							// Bei Kanzleiübergreifend sollte in dem Fall KOnten noch so benutzt werden
							// Plansicht im Kontenstamm

							valueDisplay = konto.GetKontonummer(KontenplanNr);
							// Falls back to the account number in parentheses when no number
							// exists for KontenplanNr.
							if (string.IsNullOrEmpty(valueDisplay))
							{
								valueDisplay = string.Concat("(", konto.Nummer, ")");
							}

							valueDisplay += settingsStamm.HotlineShowObjectIds ? string.Format(@" (Id:{0})", id) : string.Empty;

							return true;
						}
						else
						{
							// am effektivsten geht das erinmal pro Auswertung

							if (kanzleiKonten == null)
							{
								// Loaded on the first miss only and reused for all later misses of
								// this manager.
								kanzleiKonten = DataManager.Pool.GetManager<SachkontenManager>().LoadSachkontenSimpleArchiv(ArchivKennzeichnen.Kennzeichnen, KontenplanNr, TableList.Stichtag);
							}

							SachkontoSimple sachkKanzlei;
							if (!kanzleiKonten.TryGetValue(id, out sachkKanzlei))
							{
								// A miss in the cache loads the account on its own. If it cannot
								// be loaded or is deleted, null is cached, because TryGetValue
								// left sachkKanzlei at null, so the id is not loaded again.
								if ((konto = DataManager.Pool.GetManager<SachkontenManager>().LoadSachkonto(id)) != null)
								{
									konto.Auswertungsdatum = TableList.Stichtag;
									if (konto != null && !konto.Geloescht)
									{
										sachkKanzlei = SachkontoSimple.CreateSimple(konto, KontenplanNr);
									}
								}
								kanzleiKonten.Add(id, sachkKanzlei);
							}

							if (sachkKanzlei != null)
							{
								// Accounts found this way carry the " [A]" suffix.
								valueDisplay = sachkKanzlei.DisplayNummer + " [A]";
								valueDisplay += settingsStamm.HotlineShowObjectIds ? string.Format(@" (Id:{0})", id) : string.Empty;
								return true;
							}
						}

						// An id that resolves nowhere is shown between "!!!" markers so it stands
						// out in the report.
						valueDisplay = string.Format(@"!!! {0} !!!", id);
						return true;
					}

					valueDisplay = " ";
					return true;
			}

			valueDisplay = string.Empty;
			return false;
		}

		/// <summary>
		/// Uses the same pattern as the account ids, applied to SolmerexId and KtrId. It looks the
		/// id up in the client's cost-center or cost-unit dictionary and shows its number. A
		/// non-positive id gives a space, and an unknown id gives "!!!" markers.
		/// </summary>
		private bool GetValueIsSolmeRexKTr(object value, string propertyName, SachkontoHistory skh, out string valueDisplay)
		{
			switch (propertyName)
			{
				case nameof(SachkontoHistory.SolmerexId):
					{
						valueDisplay = " ";

						if (value is long id && id > 0)
						{
							if (DataManager.CheckLoadKostenstellen(TableList.Mandant.Id).TryGetValue(id, out var kost))
							{
								valueDisplay = kost.Nummer + (settingsStamm.HotlineShowObjectIds ? string.Format(@" (Id:{0})", id) : string.Empty);
							}
							else
							{
								valueDisplay = string.Format(@"!!! {0} !!!", id);
							}
						}
					}
					return true;
				case nameof(SachkontoHistory.KtrId):
					{
						valueDisplay = " ";

						if (value is long id && id > 0)
						{
							if (DataManager.CheckLoadKostentraeger(TableList.Mandant.Id).TryGetValue(id, out var trae))
							{
								valueDisplay = trae.Nummer + (settingsStamm.HotlineShowObjectIds ? string.Format(@" (Id:{0})", id) : string.Empty);
							}
							else
							{
								valueDisplay = string.Format(@"!!! {0} !!!", id);
							}
						}
					}
					return true;
			}

			valueDisplay = string.Empty;
			return false;
		}

		/// <summary>
		/// Uses the same pattern for SteuerschluesselId, looking it up in the tax key dictionary.
		/// </summary>
		private bool GetValueIsStS(object value, string propertyName, SachkontoHistory skh, out string valueDisplay)
		{
			switch (propertyName)
			{
				case nameof(SachkontoHistory.SteuerschluesselId):
					{
						valueDisplay = " ";

						if (value is long id && id > 0)
						{
							if (DataManager.CheckLoadSteuerschluessel().TryGetValue(id, out var stsch))
							{
								valueDisplay = stsch.Nummer + (settingsStamm.HotlineShowObjectIds ? string.Format(@" (Id:{0})", id) : string.Empty);
							}
							else
							{
								valueDisplay = string.Format(@"!!! {0} !!!", id);
							}
						}
					}
					return true;
			}

			valueDisplay = string.Empty;
			return false;
		}

		/// <summary>
		/// Builds the text from the DavonNr values of all positions with a ", " separator; an empty
		/// collection gives empty text.
		/// </summary>
		private bool GetValueIsDavonPositionen(object value, string propertyName, SachkontoHistory skh, out string valueDisplay)
		{
			switch (propertyName)
			{
				case nameof(SachkontoHistory.DavonPositionen):
					{
						var pos = string.Empty;

						foreach (var popsd in skh.DavonPositionen)
						{
							pos = Strings.AppendText(pos, ", ") + (popsd.DavonNr + (settingsStamm.HotlineShowObjectIds ? string.Format(@" (Id:{0})", popsd.Id) : string.Empty));
						}

						valueDisplay = pos;
					}
					return true;
			}

			valueDisplay = string.Empty;
			return false;
		}

		/// <summary>
		/// The listed "none" or "undefined" members of these enum types show as a single space;
		/// every other enum value goes through a DescriptiveEnumConverter.
		/// </summary>
		private bool GetValueIsEnum(object value, out string valueDisplay)
		{
			if (!(value is Enum enumerator))
			{
				valueDisplay = string.Empty;
				return false;
			}

			switch (enumerator)
			{
				case Kontenklassen kontenklassen when kontenklassen == Kontenklassen.None:
				case Kontenfunktionen kontenfunktionen when kontenfunktionen == Kontenfunktionen.Undefiniert:
				case KontenGegenstandswerte kontenGegenstandswerte when kontenGegenstandswerte == KontenGegenstandswerte.None:
				case KKEEntwicklungsarten kkeEntw when kkeEntw == KKEEntwicklungsarten.None:
				case Kontenzuordnung kontenzuordnung when kontenzuordnung == Kontenzuordnung.Undefiniert:
				case SachkontoUmbKontotyp sachkUmbKontotyp when sachkUmbKontotyp == SachkontoUmbKontotyp.Unbekannt:
				case Steuerbereiche stBe when stBe == Steuerbereiche.Undefiniert:
					valueDisplay = " ";
					return true;
			}

			// Creates one converter per enum type on first use and keeps it in enumConverter.
			if (!enumConverter.TryGetValue(enumerator.GetType(), out DescriptiveEnumConverter converter))
			{
				enumConverter.Add(enumerator.GetType(), converter = new DescriptiveEnumConverter(enumerator.GetType()));
			}

			valueDisplay = converter.ConvertToString(enumerator);
			return true;
		}

		#endregion

		/// <summary>
		/// Creates report table.
		/// </summary>
		private ReportTable CreateTable()
		{
			ReportTable table;
			// Only the first table gets column titles and a legend. The text-marker legend takes
			// precedence over the color legend, and each is followed by an empty header row.
			if (TableList.Tables.Count == 0)
			{
				table = TableList.AddTable();
				DataManager.CalculateColumnTitles(table);

				if (ArchivAnzeigeText && table.Columns.Count > 0)
				{
					var row = table.AddRowHeader();
					var cell = table.GetCell(row, table.Columns[0]);
					cell.Value = ArchivTextKz + " mit Archiv verbundene Einstellung";
					cell.FontStyle = FontStyle.Bold;
					cell.AlignmentHorz = ReportAlignmentHorz.Left;
					cell.AlignmentVert = ReportAlignmentVert.Center;
					cell.ColSpan = table.Columns.Count - 1;

					table.AddRowHeader();
				}
				else if (ArchivAnzeigeFarbe && table.Columns.Count > 0)
				{
					// Writes one legend row per state (archive, disconnected, no archive), each in
					// its own color.
					foreach (var (Farbe, Text) in new[] { ArchivFarbeArchiv, ArchivFarbeArchivDisconnected, ArchivFarbeNoArchiv })
					{
						var row = table.AddRowHeader();
						var cell = table.GetCell(row, table.Columns[0]);
						cell.Value = Text;
						cell.FontStyle = FontStyle.Bold;
						cell.AlignmentHorz = ReportAlignmentHorz.Left;
						cell.AlignmentVert = ReportAlignmentVert.Center;
						cell.ColSpan = table.Columns.Count - 1;
						cell.ForeColor = Farbe;
					}

					table.AddRowHeader();
				}
			}
			else
			{
				// Later tables are created with the last existing table passed to AddTable,
				// without legend rows here.
				table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
			}

			return table;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the Vallalia.Rechnungswesen.Data.ReportDataManager.StammSachkonten and optionally release the managed resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Caches and references are released only when disposing; the base class is disposed
			// in both cases.
			if (disposing)
			{
				propertyColumns.Clear();
				enumConverter.Clear();
				reportStamm = null;
				settingsStamm = null;
				sachkonten = null;
				kanzleiKonten = null;
				columnHistoryAm = null;
				columnHistoryVon = null;
			}

			base.Dispose(disposing);
		}
	}
}
