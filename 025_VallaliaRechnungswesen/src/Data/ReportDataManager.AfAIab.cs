/*
 * Builds report tables for asset depreciation lists: AfAFmListe resolves asset and subsidy column
 * values and evaluates Calculation-column formulas, and AfAIab builds the IAB list.
 * AfAIab.Calculate first picks a column layout from Settings.Typ. It adds each column both to
 * reportAfA and to a TabelleAfaNetIabs definition set, loads the positions through CheckLoadAfA,
 * and lets one of three BausteinKuerzelAfaNet builders fill a RtfTabellenCreator. Assign then
 * copies that result, plus an optional totals block, into a new ReportTable. Each class keeps the
 * reportAfA and settingsAfA passed to its constructor and drops them when disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using DatenServices.Mikado.Filterung;
using DatenServices.Mikado.Filterung.Spalten;
using General.GemeinsameKomponenten.Types;
using General.GemeinsameKomponenten.Types.extensions;
using Vallalia.ApplicationFramework.StatusManager;
using Vallalia.Anlag.Lib;
using Vallalia.BaseObjects;
using Vallalia.BusinessObjects.Global;
using Vallalia.BusinessObjects.Global.NoriaInterfaces;
using Vallalia.Common.UIBase.Common;
using Vallalia.ComponentModel;
using Vallalia.DALC.Administration;
using Vallalia.DALC.Shared;
using Vallalia.DALC.Shared.RechnungswesenLight.ImportenListeInv;
using Vallalia.Translation;
using Vallalia.Rechnungswesen.BuchungsSatzProtokoll;
using Vallalia.Rechnungswesen.Data.ImportenPojo;
using Vallalia.Rechnungswesen.Data.Reports.Mikado;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen.Lib.Auswertungen.AFA;
using Vallalia.Rechnungswesen.Lib.Data;
using Vallalia.Rechnungswesen.Lib.Data.Reports;
using Vallalia.Rechnungswesen.Lib.Importe;
using Vallalia.Rechnungswesen.Lib.Rechnungseingang;
using Vallalia.Rechnungswesen.Lib.Rueckstellungen;
using Vallalia.Rechnungswesen.NoriaDALC.Queries.Violations;
using Vallalia.Rechnungswesen.UI.Auswertungen.Auswertungen.Mikado.DataSource;
using Vallalia.Languages;
using ReportString = Vallalia.Rechnungswesen.Design.ReportString;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable, INotifyStatusChanged
	{
		public sealed partial class AfAFmListe : ExtendedDataManager
		{
			/// <summary>
			/// Nummer2 and Bezeichnung2 are answered straight from the asset cast to
			/// Wirtschaftsgut. Every other column type goes to DataManager.GetAfaWgValue, and the
			/// method returns true as soon as either path yields a value.
			/// </summary>
			private bool GetWgValue(AfaWirtschaftsgut wg, ReportColumn col, bool inTEuro, out string valueDisplay, out object valueOriginal)
			{
				if(col.Type == ReportColumnType.Nummer2)
				{
					valueDisplay = ((Vallalia.Rechnungswesen.Wirtschaftsgut)wg).Nummer.ToString();
					valueOriginal = ((Vallalia.Rechnungswesen.Wirtschaftsgut)wg).Nummer;
					return true;
				}
				else if(col.Type == ReportColumnType.Bezeichnung2)
				{
					valueDisplay = ((Vallalia.Rechnungswesen.Wirtschaftsgut)wg).Bezeichnung;
					valueOriginal = ((Vallalia.Rechnungswesen.Wirtschaftsgut)wg).Bezeichnung;
					return true;
				}

				// The flag from IsValidIabValue goes to GetAfaWgValue together with the table
				// list, the value origin setting and the TEuro switch; GetAfaWgValue decides how
				// the flag changes the value.
				if(DataManager.GetAfaWgValue(this.TableList, wg, col.Type, inTEuro,
					this.settingsAfA.WertHerkunft, this.IsValidIabValue(this.reportAfA.WgSource, wg),
					out valueDisplay, out valueOriginal))
				{
					return true;
				}

				// Out parameters must be assigned before returning, so an unresolved column
				// reports null for both values and false.
				valueDisplay = null;
				valueOriginal = null;
				return false;
			}

			/// <summary>
			/// Evaluates a Calculation column for one asset. A column of another type, or one whose
			/// trimmed formula is empty, returns false with null outputs and is never parsed.
			/// </summary>
			private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, AfaWirtschaftsgut wg, out string valueDisplay, out object valueOriginal)
			{
				string formula = string.Concat(column.ReportColumn.Formula.Formula).Trim();
				if(column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
				{
					valueDisplay = null;
					valueOriginal = null;
					return false;
				}

				// Each column reference in the formula becomes a number string. A column not found
				// in the table becomes a marker text, and a value GetWgValue cannot resolve
				// becomes "0". Otherwise the display text goes through decimal.TryParse, which
				// leaves 0 when parsing fails, so a text value such as a description also becomes
				// "0".
				Converter<ReportColumn, string> convColVal = (item) =>
				{
					ReportTableColumn tableCol = table.FindColumn(item);
					if(tableCol == null) return "!Unbekannte Spaltenangabe!";

					string vDisplay;
					object vOriginal;
					if(!this.GetWgValue(wg, tableCol.ReportColumn, inTEuro, out vDisplay, out vOriginal)) return "0";

					decimal value;
					decimal.TryParse(vDisplay, out value);
					return value.ToString();
				};

				// ParseFormula swaps in the referenced values, and GetFormulaValue then evaluates
				// the resulting text into both outputs.
				formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, convColVal);
				return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
			}

			/// <summary>
			/// Same steps as the asset overload, but referenced columns are looked up on the
			/// subsidy entry through GetFmValue.
			/// </summary>
			private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, AfaAfaWgFoerdermittel fm, out string valueDisplay, out object valueOriginal)
			{
				string formula = string.Concat(column.ReportColumn.Formula.Formula).Trim();
				if(column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
				{
					valueDisplay = null;
					valueOriginal = null;
					return false;
				}

				// Same fallbacks as above: a marker text for a column missing from the table, "0"
				// for an unresolved value, and 0 when the display text is not a decimal.
				Converter<ReportColumn, string> convColVal = item =>
				{
					ReportTableColumn tableCol = table.FindColumn(item);
					if(tableCol == null) return "!Unbekannte Spaltenangabe!";

					string vDisplay;
					object vOriginal;
					if(!this.GetFmValue(fm, tableCol.ReportColumn, inTEuro, out vDisplay, out vOriginal)) return "0";

					decimal value;
					decimal.TryParse(vDisplay, out value);
					return value.ToString();
				};

				formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, convColVal);
				return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
			}

			/// <summary>
			/// The check only restricts the WgMitIAB source; every other source passes. Because the
			/// comparison is &lt;=, an asset acquired on the Stichtag passes and one acquired a day
			/// later does not.
			/// </summary>
			private bool IsValidIabValue(ReportAfAWgSources wgHerkunft, AfaWirtschaftsgut wg)
			{
				if(wgHerkunft != ReportAfAWgSources.WgMitIAB)                  return true;
				if(((Vallalia.Rechnungswesen.Wirtschaftsgut)wg).Anschaffungsdatum <= this.TableList.Stichtag) return true;
				return false;
			}

			/// <summary>
			/// References are cleared only on an explicit dispose. The base dispose runs in both
			/// cases.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					this.reportAfA = null;
					this.settingsAfA = null;
				}

				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// Builds the IAB list for one fiscal year. Calculate defines the columns and computes the
		/// rows, and Assign lays them into the report table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class AfAIab : ExtendedDataManager
		{
			/// <summary>
			/// Report definition that receives every column this class adds.
			/// </summary>
			private Design.ReportAfA reportAfA;
			/// <summary>
			/// Settings whose ListeIab part, exposed as Settings, selects the list type, filter,
			/// sorting and separator lines.
			/// </summary>
			private ReportSettingsAfA settingsAfA;

			internal AfAIab(ReportDataManager dataManager, ReportTableList tableList, Design.ReportAfA reportAfA, ReportSettingsAfA settingsAfA) : base(dataManager, tableList)
			{
				this.reportAfA = reportAfA;
				this.settingsAfA = settingsAfA;
			}

			internal void Calculate()
			{
				// iabSpalten tells the builder which columns to compute. iabBildungCols maps each
				// column definition to its report column, so values keyed by definition in the
				// builder result can be placed in the matching report column.
				Beratung.Tabellarisch.TabelleAfaNetIabs iabSpalten = new Beratung.Tabellarisch.TabelleAfaNetIabs();

				Dictionary<Beratung.Tabellarisch.SpaltenDefinition, ReportColumn> iabBildungCols = new Dictionary<Beratung.Tabellarisch.SpaltenDefinition, ReportColumn>();
				// Group headings for the first header row. The key is the column where a group
				// starts, the string is the heading text framed by line breaks, and the int is how
				// many columns the heading spans.
				Dictionary<ReportColumn, KeyValuePair<string, int>> iabBildungColGroups = new Dictionary<ReportColumn, KeyValuePair<string, int>>();
				ReportColumn col;

				// The three branches give three layouts. Any type other than IabBildung or
				// IabBildungHinzurechnungRueckgaengigmachung falls through to the last layout,
				// which pairs with GetIabGeplant below.
				if(this.Settings.Typ == ReportSettingsAfA.IabListeTyp.IabBildung)
				{
					// Assigning col inline keeps the column that starts a group, so the heading
					// can be keyed to it on the next line.
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabNummer), col = this.AddBezeichnungColumn("Nummer", 15, ReportExpands.CellText, false));
					// In this layout the heading spans Nummer and Bezeichnung. The later group
					// spans WJ Bildung and %.
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "geplante Investition" + Environment.NewLine + " ", 2));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBezeichnung), this.AddBezeichnungColumn("Bezeichnung", 25, ReportExpands.Page, false));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk), this.AddSaldoColumn("AK/HK" + Environment.NewLine + "geplant"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabGebildetInWj), col = this.AddSaldoColumn("WJ" + Environment.NewLine + "Bildung"));
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "IAB § 7g(1) EStG" + Environment.NewLine + " ", 2));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabProzente), this.AddSaldoColumn("%"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabAbzugsbetrag), this.AddSaldoColumn("Abzugsbetrag"));
				}
				else if(this.Settings.Typ == ReportSettingsAfA.IabListeTyp.IabBildungHinzurechnungRueckgaengigmachung)
				{
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabNummer), col = this.AddBezeichnungColumn("Nummer", 10, ReportExpands.CellText, false));
					// A span of 6 covers Nummer through Abzugsbetrag, so Ende Inv.-Zeitr. has no
					// group heading above it.
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "Bildung/Aufstockung" + Environment.NewLine + " ", 6));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBezeichnung), this.AddBezeichnungColumn("Bezeichnung", 25, ReportExpands.Page, false));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk), this.AddSaldoColumn("AK/HK" + Environment.NewLine + "geplant"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabGebildetInWj), this.AddSaldoColumn("WJ" + Environment.NewLine + "Bildung"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabProzente), this.AddSaldoColumn("%"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabAbzugsbetrag), this.AddSaldoColumn("Abzugs-" + Environment.NewLine + "betrag"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabEndeBegZeitraum), this.AddSaldoColumn("Ende" + Environment.NewLine + "Inv.-Zeitr."));

					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabWgNr), col = this.AddSaldoColumn("WG-Nr."));
					// A span of 5 covers WG-Nr. through Hinzurechnungsbetrag, which leaves
					// Minderungsbetrag outside the group.
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "Hinzurechnung" + Environment.NewLine + " ", 5));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBezeichnungWg), this.AddBezeichnungColumn("Bezeichnung" + Environment.NewLine + "WG", 25, ReportExpands.None, true));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabDatumAnschaffung), this.AddSaldoColumn("Datum" + Environment.NewLine + "Anschaffung"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabAhkWg), this.AddSaldoColumn("AK/HK WG"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabHinzurechnung), this.AddSaldoColumn("Hinzurech.-" + Environment.NewLine + "betrag"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBetragMinderung), this.AddSaldoColumn("Minderungs-" + Environment.NewLine + "betrag"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabDatumBuchungRgm), col = this.AddSaldoColumn("Buchung" + Environment.NewLine + "RGM"));
					// A span of 2 covers Buchung RGM and Betrag vor RGM, so Betrag der RGM has no
					// heading.
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "Rückgängigmachung" + Environment.NewLine + " ", 2));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBetragVorRgm), this.AddSaldoColumn("Betrag vor" + Environment.NewLine + "RGM"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBetragRgm), this.AddSaldoColumn("Betrag der" + Environment.NewLine + "RGM"));
				}
				else
				{
					// Same columns as the first part of the previous layout, but with width 15 for
					// Nummer and Betrag vor RGM as the only trailing column instead of the
					// Minderung and RGM columns.
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabNummer), col = this.AddBezeichnungColumn("Nummer", 15, ReportExpands.CellText, false));
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "Bildung/Aufstockung" + Environment.NewLine + " ", 6));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBezeichnung), this.AddBezeichnungColumn("Bezeichnung", 25, ReportExpands.Page, false));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk), this.AddSaldoColumn("AK/HK" + Environment.NewLine + "geplant"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabGebildetInWj), this.AddSaldoColumn("WJ" + Environment.NewLine + "Bildung"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabProzente), this.AddSaldoColumn("%"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabAbzugsbetrag), this.AddSaldoColumn("Abzugs-" + Environment.NewLine + "betrag"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabEndeBegZeitraum), this.AddSaldoColumn("Ende" + Environment.NewLine + "Inv.-Zeitr."));

					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabWgNr), col = this.AddSaldoColumn("WG-Nr."));
					iabBildungColGroups.Add(col, new KeyValuePair<string, int>(Environment.NewLine + "Hinzurechnung" + Environment.NewLine + " ", 5));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBezeichnungWg), this.AddBezeichnungColumn("Bezeichnung" + Environment.NewLine + "WG", 25, ReportExpands.None, true));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabDatumAnschaffung), this.AddSaldoColumn("Datum" + Environment.NewLine + "Anschaffung"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabAhkWg), this.AddSaldoColumn("AK/HK WG"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabHinzurechnung), this.AddSaldoColumn("Hinzurech.-" + Environment.NewLine + "betrag"));
					iabBildungCols.Add(iabSpalten.CreateSpaltenObject(Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabBetragVorRgm), this.AddSaldoColumn("Betrag vor" + Environment.NewLine + "RGM"));
				}
				// Every definition is registered with iabSpalten before any builder runs, so the
				// builder result only contains columns that have a report column in
				// iabBildungCols.
				foreach(Beratung.Tabellarisch.SpaltenDefinition colDef in iabBildungCols.Keys)
				{
					iabSpalten.AddSpalte(colDef);
				}

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("IAB wird geladen...", -3));
				// Positions are loaded for the table list's Mandant up to the end date of its
				// fiscal year. The same collection feeds both the list builder and the totals
				// below.
				AfaWgPositionCollection iabTmpl = this.DataManager.CheckLoadAfA(this.TableList.Mandant.Id, false, TableList.Wirtschaftsjahr.Endedatum);

				Beratung.RtfTabellenCreator iabBildung;
				// The builder is chosen by the same Settings.Typ test as the layout, so its
				// columns match the definitions registered above. Sorting is by number when
				// Sortierung is Nummer, and ascending unless SortierungAbsteigend is set.
				if(Settings.Typ == ReportSettingsAfA.IabListeTyp.IabBildung)
				{
					iabBildung = Beratung.BausteinKuerzelAfaNet.GetIabBildung(
						iabSpalten, iabTmpl,
						this.TableList.Wirtschaftsjahr.Beginndatum, this.TableList.Wirtschaftsjahr.Endedatum,
						Settings.Sortierung == ReportSettingsAfA.IabListeSortierung.Nummer, !Settings.SortierungAbsteigend,
						true);
				}
				else if(Settings.Typ == ReportSettingsAfA.IabListeTyp.IabBildungHinzurechnungRueckgaengigmachung)
				{
					// At most one of the three filter flags is true. A Filter value other than
					// these three passes all three as false.
					iabBildung = Beratung.BausteinKuerzelAfaNet.GetIabBildungHinzurechnungRueckgaengigmachung(
						iabSpalten, iabTmpl,
						this.TableList.Wirtschaftsjahr.Beginndatum, this.TableList.Wirtschaftsjahr.Endedatum,
						Settings.Filter == ReportSettingsAfA.IabListeFilter.Gesamt,
						Settings.Filter == ReportSettingsAfA.IabListeFilter.IabWjHinzugerechnet,
						Settings.Filter == ReportSettingsAfA.IabListeFilter.IabWjRueckgaengig,
						Settings.Sortierung == ReportSettingsAfA.IabListeSortierung.Nummer, !Settings.SortierungAbsteigend,
						true);
				}
				else
				{
					iabBildung = Beratung.BausteinKuerzelAfaNet.GetIabGeplant(
						iabSpalten, iabTmpl,
						this.TableList.Wirtschaftsjahr.Beginndatum, this.TableList.Wirtschaftsjahr.Endedatum,
						Settings.Sortierung == ReportSettingsAfA.IabListeSortierung.Nummer, !Settings.SortierungAbsteigend,
						true);
				}

				// Totals are computed only for IabBildung. Every other type passes null, and
				// Assign then adds no summary block.
				Vallalia.Anlag.Lib.AfaIabWerte iabGesamt = Settings.Typ == ReportSettingsAfA.IabListeTyp.IabBildung
					? Vallalia.Anlag.Lib.AfaIabWerteManager.GetIabWerte(this.DataManager.Pool,
						this.TableList.Wirtschaftsjahr.Beginndatum, this.TableList.Wirtschaftsjahr.Endedatum,
						this.TableList.Mandant, iabTmpl)
					: null;

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
				this.Assign(iabBildung, iabBildungCols, iabBildungColGroups, iabGesamt);
			}

			/// <summary>
			/// Lays the builder output into a new table. It uses RowHeaders[0] for the group
			/// headings and RowHeaders[1] for the column titles, then the data rows, then the
			/// optional totals, and sizes the columns last.
			/// </summary>
			private void Assign(Beratung.RtfTabellenCreator iabBildung, Dictionary<Beratung.Tabellarisch.SpaltenDefinition, ReportColumn> iabBildungCols, Dictionary<ReportColumn, KeyValuePair<string, int>> iabBildungColGroups, Vallalia.Anlag.Lib.AfaIabWerte iabGesamt)
			{
				ReportTable table = this.TableList.AddTable(2, 1);

				//Spaltentitel einfügen
				foreach(KeyValuePair<Beratung.Tabellarisch.SpaltenDefinition, ReportColumn> kvp in iabBildungCols)
				{
					ReportTableColumn tableCol = table.FindColumn(kvp.Value);

					// Every column title gets left and right borders and vertical centering. Only
					// the percent column is also centred horizontally.
					ReportTableCell cell = table.GetCell(table.RowHeaders[1], tableCol);
					cell.BorderLeft = cell.BorderRight = 1;
					cell.AlignmentVert = ReportAlignmentVert.Center;
					if(kvp.Key.Typ == Beratung.Tabellarisch.TabelleAfaNetIabs.SpalteIabProzente)
					{
						cell.AlignmentHorz = ReportAlignmentHorz.Center;
					}

					KeyValuePair<string, int> tmp;
					if(iabBildungColGroups.TryGetValue(kvp.Value, out tmp))
					{
						// The group heading sits in the first header row above the group's first
						// column and spans the stored count, for example 6 columns for
						// Bildung/Aufstockung.
						ReportTableCell titleCell = table.GetCell(table.RowHeaders[0], tableCol);
						titleCell.Value = tmp.Key;
						titleCell.ColSpan = tmp.Value;
						titleCell.FontStyle = FontStyle.Bold;
						titleCell.BorderTop = titleCell.BorderLeft = titleCell.BorderRight = 1;
						titleCell.BackColor = Color.FromArgb(192, 192, 192);
						titleCell.AlignmentHorz = ReportAlignmentHorz.Center;
					}
				}

				if(iabBildung != null)
				{
					table.AddRowEmpty();
					// The builder delivers its values column by column, each keyed by a row key.
					// The first column that mentions a key creates that row, and later columns
					// write into the same row, so row order follows first appearance.
					Dictionary<string, ReportTableRow> rows = new Dictionary<string, ReportTableRow>();
					foreach(KeyValuePair<Beratung.Tabellarisch.SpaltenDefinition, Dictionary<string, Beratung.Tabellarisch.Zellenwert>> rtfCol in iabBildung.TabellenWerte)
					{
						ReportTableColumn tableCol = table.FindColumn(iabBildungCols[rtfCol.Key]);
						foreach(KeyValuePair<string, Beratung.Tabellarisch.Zellenwert> rtfRow in rtfCol.Value)
						{
							ReportTableRow row;
							if(rows.TryGetValue(rtfRow.Key, out row) == false)
							{
								rows.Add(rtfRow.Key, row = table.AddRow());
								// A row listed in RowsLineBottomExt gets an empty spacer row right
								// after it when it is created.
								if(iabBildung.RowsLineBottomExt.Contains(rtfRow.Key)) table.AddRowEmpty();
							}

							ReportTableCell cell = table.GetCell(row, tableCol);
							cell.Value = rtfRow.Value.Wert;
							Font f;
							// Only the font style is taken from the builder's font, not the face
							// or size.
							if(iabBildung.RowsDisplayFontExt.TryGetValue(rtfRow.Key, out f)) cell.FontStyle = f.Style;
							// Bottom lines under marked rows appear only when LinieNachIab is set.
							// The spacer rows are added either way.
							if(Settings.LinieNachIab && iabBildung.RowsLineBottomExt.Contains(rtfRow.Key)) cell.BorderBottom = 1;
						}
					}
					
					if(table.Rows.Count > 0)
					{
						// The last row, which may be a spacer row, gets a double bottom line
						// across all columns. It also gets a top line when separator lines are
						// off.
						ReportTableRow lastRow = table.Rows[table.Rows.Count - 1];
						foreach(ReportTableColumn col in table.Columns)
						{
							ReportTableCell cell = table.GetCell(lastRow, col);
							if(!Settings.LinieNachIab) cell.BorderTop = 1;
							cell.BorderBottom = 1;
							cell.BorderBottomDoubleLine = true;
						}
					}
				}

				if(iabGesamt != null)
				{
					table.AddRowEmpty();

					// Each summary line puts its label in the first column and its amount in the
					// last one.
					ReportTableColumn firstCol = table.Columns[0];
					ReportTableColumn lastCol = table.Columns[table.Columns.Count - 1];
					ReportTableRow row;
					ReportTableCell cell;

					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					// The heading spans all but the last column. The amount rows span two fewer,
					// so with 6 columns a label covers columns 1 to 4, column 5 stays empty, and
					// the amount sits in column 6.
					cell.ColSpan = table.Columns.Count - 1;
					cell.Value = string.Format("Ermittlung des max. IAB für das Wirtschaftsjahr {0}", this.TableList.Wirtschaftsjahr.Endedatum.Year);
					cell.FontStyle = FontStyle.Bold | FontStyle.Underline;

					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					cell.ColSpan = table.Columns.Count - 2;
					cell.Value = "Abzugsbetrag gesamt, gem. § 7g(1) EStG";
					cell.FontStyle = FontStyle.Bold;

					cell = table.GetCell(row, lastCol);
					// "N2" writes the amount with group separators and two decimals, formatted for
					// the current culture.
					cell.Value = iabGesamt.MaxAbzugsbetrag.ToString("N2");
					cell.FontStyle = FontStyle.Bold;

					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					cell.ColSpan = table.Columns.Count - 2;
					cell.Value = "noch bestehende Ansparabschreibung gem. § 7g EStG a.F.";

					cell = table.GetCell(row, lastCol);
					cell.Value = iabGesamt.Ansparabschreibung.ToString("N2");

					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					cell.ColSpan = table.Columns.Count - 2;
					// Minus1, Minus2 and Minus3 each come with their own period text from
					// iabGesamt.
					cell.Value = "nicht hinzugerechneter oder rückgängig gemachter IAB aus " + iabGesamt.ZeitraumMinus1Bezeichnung;

					cell = table.GetCell(row, lastCol);
					cell.Value = iabGesamt.Minus1.ToString("N2");

					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					cell.ColSpan = table.Columns.Count - 2;
					cell.Value = "nicht hinzugerechneter oder rückgängig gemachter IAB aus " + iabGesamt.ZeitraumMinus2Bezeichnung;

					cell = table.GetCell(row, lastCol);
					cell.Value = iabGesamt.Minus2.ToString("N2");

					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					cell.ColSpan = table.Columns.Count - 2;
					cell.Value = "nicht hinzugerechneter oder rückgängig gemachter IAB aus " + iabGesamt.ZeitraumMinus3Bezeichnung;

					cell = table.GetCell(row, lastCol);
					cell.Value = iabGesamt.Minus3.ToString("N2");
					row = table.AddRow();
					cell = table.GetCell(row, firstCol);
					cell.ColSpan = table.Columns.Count - 2;
					cell.Value = string.Format("max. Abzugsbetrag des Wirtschaftsjahres {0}", this.TableList.Wirtschaftsjahr.Endedatum.Year);
					cell.FontStyle = FontStyle.Bold;

					cell = table.GetCell(row, lastCol);
					cell.Value = iabGesamt.MaxAbzugsbetragWj.ToString("N2");
					cell.FontStyle = FontStyle.Bold;
				}

				// Runs after all rows exist so the widths account for every cell, including the
				// spanning totals labels.
				this.AutoSizeColumns();
			}

			/// <summary>
			/// Shortcut to the IAB part of the settings. It reads settingsAfA on every access, so
			/// it must not be used after Dispose clears that field.
			/// </summary>
			private ReportSettingsAfA.IabListe Settings { get { return this.settingsAfA.ListeIab; } }

			/// <summary>
			/// Amount columns start 10 units wide and widen to fit their cell text.
			/// </summary>
			private ReportColumn AddSaldoColumn(string title)
			{
				ReportColumn col = this.reportAfA.AddColumn(ReportColumnType.Saldo);
				col.ExpandWidth = ReportExpands.CellText;
				col.Title = title;
				col.Width = 10;
				return col;
			}
			/// <summary>
			/// Overload that uses a minimum width of 10.
			/// </summary>
			private ReportColumn AddBezeichnungColumn(string title, ReportExpands expand, bool cutText)
			{
				return this.AddBezeichnungColumn(title, 10, expand, cutText);
			}
			/// <summary>
			/// Text columns take the width passed in as a minimum. The expand mode and the cut
			/// setting decide how longer text is handled, and only Bezeichnung WG is created with
			/// cutting on.
			/// </summary>
			private ReportColumn AddBezeichnungColumn(string title, uint minWidth, ReportExpands expand, bool cutText)
			{
				ReportColumn col = this.reportAfA.AddColumn(ReportColumnType.Bezeichnung2);
				col.ExpandWidth = expand;
				col.CutText = cutText;
				col.Title = title;
				col.Width = minWidth;
				return col;
			}

			/// <summary>
			/// Clears the same two references as the class above, and only on an explicit dispose.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					this.reportAfA = null;
					this.settingsAfA = null;
				}

				base.Dispose(disposing);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed partial class AfAWgListe : ExtendedDataManager
		{
			/// <summary>
			/// Report definition and settings are handed in by the constructor and kept for the
			/// list's lifetime.
			/// </summary>
			private Design.ReportAfA reportAfA;
			private ReportSettingsAfA settingsAfA;

			internal AfAWgListe(ReportDataManager dataManager, ReportTableList tableList, Design.ReportAfA reportAfA, ReportSettingsAfA settingsAfA) : base(dataManager, tableList)
			{
				this.reportAfA = reportAfA;
				this.settingsAfA = settingsAfA;
			}

			/// <summary>
			/// True only when the ESt settings are not valid and the WG list is set to both
			/// Konsolidiert and KonsolidiertEinzelausweis.
			/// </summary>
			private bool IsKonsolidiertEinzelausweis{ get { return !this.settingsAfA.ESt.IsValid && settingsAfA.ListeWg.Konsolidiert && settingsAfA.ListeWg.KonsolidiertEinzelausweis; } }
		}
	}
}
