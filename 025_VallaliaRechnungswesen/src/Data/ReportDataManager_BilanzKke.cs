/*
 * Builds the capital account development report of a balance. A KKEManagerExtended computes the
 * capital values per partner for the client and key date. Calculate then adds the report columns
 * and turns the result into two ordered item lists, one for equity and one for borrowed capital.
 * AssignEigenkapital and AssignFremdkapital write each list into report tables through
 * SetCellValues and GetColumnValue. The column fields set in Calculate are shared state that
 * GetColumnValue matches against, so they must exist before any value is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SpreadsheetGear;
using Vallalia;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Kontenrahmen;
using Vallalia.Rechnungswesen.KKE;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable
	{
		#region PublicClasses

		/// <summary>
		/// Kapitalkontenentwicklung
		/// </summary>
		public sealed partial class BilanzKke : ExtendedDataManager
		{
			#region Methods

			/// <summary>
			/// Runs in a fixed order: load values, add all columns, build and write the equity
			/// section, then the borrowed-capital section, then DoRaster. If the calculation yields
			/// null it returns before any column is added.
			/// </summary>
			internal void Calculate()
			{
				// Short label for the status text: Finanzbuchhaltung gives "Fibu",
				// SummenSaldenbilanz gives "SB", and every other value falls back to "HB".
				string vallaliaType = this.settingsBilanz.WertHerkunft == Vallalia.BuchungBilanzTypen.Finanzbuchhaltung ? "Fibu" : (this.settingsBilanz.WertHerkunft == Vallalia.BuchungBilanzTypen.SummenSaldenbilanz ? "SB" : "HB");
				DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Lade Kapitalkontenentwicklung - " + vallaliaType + "...", Vallalia.ComponentModel.StatusChangedEventArgs.DontChangeProgess));

				Vallalia.Rechnungswesen.KKE.KKEMandant kke = null;
				// The manager is disposed right after Calculate, so only the returned KKEMandant
				// is kept; its Sachkonten are loaded through the report data manager by the
				// override in KKEManagerExtended.
				using (KKEManagerExtended kkeManager = new KKEManagerExtended(DataManager))
					kke = kkeManager.Calculate(this.TableList.Mandant, this.TableList.Stichtag, this.settingsBilanz.WertHerkunft);
				if (kke == null)
					return;

				// The label column stretches with the page, while the saldo columns below only
				// widen to fit their cell text.
				this.colBezeichnung = this.reportBilanz.AddColumn(Vallalia.Rechnungswesen.Design.ReportColumnType.Bezeichnung2);
				this.colBezeichnung.ExpandWidth = ReportExpands.Page;
				this.colBezeichnung.Width = 30u;
				// All ten columns are added to the report; each section's table later hides the
				// ones its list does not name. Titles are broken over lines with
				// Environment.NewLine.
				this.colAnfangsbestand = this.AddSaldoColumn("Anfangsbestand" + Environment.NewLine + "Kapitalkonto", 30u);
				this.colErhoehung = this.AddSaldoColumn("Erhöhung", 20u);
				this.colVerminderung = this.AddSaldoColumn("Verminderung", 20u);
				this.colEinlagen = this.AddSaldoColumn("Einlagen", 20u);
				this.colEntnahmen = this.AddSaldoColumn("Entnahmen", 20u);
				this.colUebertragung = this.AddSaldoColumn("Übertragung einer" + Environment.NewLine + "§6b EStG Rücklage", 30u);
				this.colErgebnisanteil = this.AddSaldoColumn("Ergebnisanteil" + Environment.NewLine + "Geschäftsjahr", 25u);
				this.colUmbuchungen = this.AddSaldoColumn("Umbuchungen" + Environment.NewLine + "auf andere" + Environment.NewLine + "Kapitalkonten", 25u);
				this.colAndere = this.AddSaldoColumn("andere" + Environment.NewLine + "Kapitalkonten-" + Environment.NewLine + "anpassungen", 25u);
				this.colEndbestand = this.AddSaldoColumn("Endbestand" + Environment.NewLine + "Kapitalkonto", 25u);

				DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Werte für Eigenkapital werden aufbereitet...", Vallalia.ComponentModel.StatusChangedEventArgs.DontChangeProgess));

				// Equity shows Einlagen and Entnahmen instead of Erhöhung and Verminderung;
				// GetColumnValue reads the same development types for both pairs.
				List<ReportColumn> visibleColumnsEK = new List<ReportColumn>(new ReportColumn[] { this.colBezeichnung, this.colAnfangsbestand, this.colEinlagen, this.colEntnahmen, this.colUebertragung, this.colErgebnisanteil, this.colUmbuchungen, this.colAndere, this.colEndbestand });
				List<KapitalkontenItem.EigenkapitalItem> itemsEK = new List<KapitalkontenItem.EigenkapitalItem>();

				if (!this.settingsBilanz.ListeKapitalkonten.HideEigenkapital)
				{
					foreach (KKEWertContainerGesellschafter gesellschafter in kke.Gesellschafter)
					{
						// The flag is reused to mean "include this partner". It starts true when
						// unmoved account types are to be listed; otherwise it turns true at the
						// first equity account type with a non-null value in a visible column. A
						// stored zero still counts, as only HasValue is checked.
						bool unbewegteKontenarten = this.settingsBilanz.ListeKapitalkonten.UnbewegteKontenarten;
						if (!unbewegteKontenarten)
						{
							foreach (KKEWertEigenkapital eigenkapital in gesellschafter.AllEntwicklungEigenkapital())
							{
								if (this.HasKontenartValues(eigenkapital, visibleColumnsEK))
								{
									unbewegteKontenarten = true;
									break;
								}
							}
						}
						if (unbewegteKontenarten)	
						{
							// Partner block order is heading item, then the account types, then an
							// optional sum; AssignEigenkapital relies on the heading item to start
							// a new table.
							itemsEK.Add(new KapitalkontenItem.EigenkapitalItem(gesellschafter, false));
							foreach (KKEWertEigenkapital eigenkapital in gesellschafter.AllEntwicklungEigenkapital())
							{
								// With the setting off, account types without any non-null value
								// are left out, while the partner heading still appears because
								// another type had values.
								if (this.settingsBilanz.ListeKapitalkonten.UnbewegteKontenarten || this.HasKontenartValues(eigenkapital, visibleColumnsEK))
									itemsEK.Add(new KapitalkontenItem.EigenkapitalItem(eigenkapital));
							}
							if (this.settingsBilanz.ListeKapitalkonten.SummeUnterGesellschafter)
								itemsEK.Add(new KapitalkontenItem.EigenkapitalItem(gesellschafter, true));
						}
					}
				}

				// The client total is appended last and only when at least one partner row exists;
				// with no rows the equity table is not created at all.
				if (itemsEK.Count > 0)
				{
					itemsEK.Add(new KapitalkontenItem.EigenkapitalItem(kke));

					this.AssignEigenkapital(itemsEK, visibleColumnsEK);
				}

				DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Werte für Fremdkapital werden aufbereitet...", Vallalia.ComponentModel.StatusChangedEventArgs.DontChangeProgess));

				// Borrowed capital uses Erhöhung and Verminderung; the loop below mirrors the
				// equity loop with this column set.
				List<ReportColumn> visibleColumnsFK = new List<ReportColumn>(new ReportColumn[] { this.colBezeichnung, this.colAnfangsbestand, this.colErhoehung, this.colVerminderung, this.colEndbestand });
				List<KapitalkontenItem.FremdkapitalItem> itemsFK = new List<KapitalkontenItem.FremdkapitalItem>();

				if (!this.settingsBilanz.ListeKapitalkonten.HideFremdkapital)
				{
					foreach (KKEWertContainerGesellschafter gesellschafter in kke.Gesellschafter)
					{
						bool unbewegteKontenarten = this.settingsBilanz.ListeKapitalkonten.UnbewegteKontenarten;
						if (!unbewegteKontenarten)
						{
							foreach (KKEWertFremdkapital fremdkapital in gesellschafter.AllEntwicklungFremdkapital())
							{
								if (this.HasKontenartValues(fremdkapital, visibleColumnsFK))
								{
									unbewegteKontenarten = true;
									break;
								}
							}
						}
						if (unbewegteKontenarten)
						{
							itemsFK.Add(new KapitalkontenItem.FremdkapitalItem(gesellschafter, false));
							foreach (KKEWertFremdkapital fremdkapital in gesellschafter.AllEntwicklungFremdkapital())
							{
								if (this.settingsBilanz.ListeKapitalkonten.UnbewegteKontenarten || this.HasKontenartValues(fremdkapital, visibleColumnsFK))
									itemsFK.Add(new KapitalkontenItem.FremdkapitalItem(fremdkapital));
							}
							if (this.settingsBilanz.ListeKapitalkonten.SummeUnterGesellschafter)
								itemsFK.Add(new KapitalkontenItem.FremdkapitalItem(gesellschafter, true));
						}
					}
				}

				if (itemsFK.Count > 0)
				{
					itemsFK.Add(new KapitalkontenItem.FremdkapitalItem(kke));

					this.AssignFremdkapital(itemsFK, visibleColumnsFK);
				}

				DoRaster(false);
			}

			/// <summary>
			/// Writes the item list into report tables. The first table is made up front; each
			/// further partner heading opens a new table only when SeiteProGesellschafter is set,
			/// so the client total lands in the last table. Example: three partners with the
			/// setting on give three tables, the third also holding the total.
			/// </summary>
			private void AssignEigenkapital(List<KapitalkontenItem.EigenkapitalItem> items, List<ReportColumn> columns)
			{
				ReportTable table = this.CreateTable(columns, true);
				bool firstGesellschafter = true;
				foreach (KapitalkontenItem.EigenkapitalItem item in items)
				{
					if (item.Type == KapitalkontenItem.ItemType.GesellschafterBezeichnung)
					{
						if (!firstGesellschafter && this.settingsBilanz.ListeKapitalkonten.SeiteProGesellschafter)
							table = this.CreateTable(columns, true);

						firstGesellschafter = false;
					}

					ReportTableRow rowSumBefore, row, rowSumAfter;
					// The client total gets a thin row above and below, which SetCellValues uses
					// for a single top rule and a double bottom line; every other item takes one
					// row.
					if (item.Type == KapitalkontenItem.ItemType.Mandant)
					{
						rowSumBefore = table.AddRowEmpty();
						row = table.AddRowEmpty();
						rowSumAfter = table.AddRowEmpty();
					}
					else
					{
						rowSumBefore = null;
						rowSumAfter = null;
						row = table.AddRowEmpty();
					}

					this.SetCellValues(rowSumBefore, row, rowSumAfter, item);

					// An empty row follows every item; after a partner sum a second one is added
					// unless each partner already has its own table.
					table.AddRowEmpty();
					if (item.Type == KapitalkontenItem.ItemType.GesellschafterSumme)
					{
						if (!this.settingsBilanz.ListeKapitalkonten.SeiteProGesellschafter)
							table.AddRowEmpty();
					}

					// Column widths are recalculated after each item, not once at the end.
					this.AutoSizeColumns();
				}
			}

			/// <summary>
			/// Same layout as AssignEigenkapital, but tables are built with the borrowed-capital
			/// header and footer ids.
			/// </summary>
			private void AssignFremdkapital(List<KapitalkontenItem.FremdkapitalItem> items, List<ReportColumn> columns)
			{
				ReportTable table = this.CreateTable(columns, false);
				bool firstGesellschafter = true;
				foreach (KapitalkontenItem.FremdkapitalItem item in items)
				{
					if (item.Type == KapitalkontenItem.ItemType.GesellschafterBezeichnung)
					{
						if (!firstGesellschafter && this.settingsBilanz.ListeKapitalkonten.SeiteProGesellschafter)
							table = this.CreateTable(columns, false);

						firstGesellschafter = false;
					}

					ReportTableRow rowSumBefore, row, rowSumAfter;
					if (item.Type == KapitalkontenItem.ItemType.Mandant)
					{
						rowSumBefore = table.AddRowEmpty();
						row = table.AddRowEmpty();
						rowSumAfter = table.AddRowEmpty();
					}
					else
					{
						rowSumBefore = null;
						rowSumAfter = null;
						row = table.AddRowEmpty();
					}

					this.SetCellValues(rowSumBefore, row, rowSumAfter, item);

					table.AddRowEmpty();
					if (item.Type == KapitalkontenItem.ItemType.GesellschafterSumme)
					{
						if (!this.settingsBilanz.ListeKapitalkonten.SeiteProGesellschafter)
							table.AddRowEmpty();
					}
					
					this.AutoSizeColumns();
				}
			}

			private ReportColumn AddSaldoColumn(string title, uint width)
			{
				var col = this.reportBilanz.AddColumn(Vallalia.Rechnungswesen.Design.ReportColumnType.Saldo);
				col.ExpandWidth = ReportExpands.CellText;
				col.Width = width;
				col.Title = title;

				return col;
			}

			/// <summary>
			/// Adds a table holding every report column and hides the ones not in visibleColumns,
			/// so hidden columns still exist in the table. Header row 1 gets the unit, EUR or TEUR
			/// when InTEuro is set, under each value column; header row 0 is set top-aligned,
			/// regular and borderless. The eigenkapital flag picks which alternate header and
			/// footer ids apply.
			/// </summary>
			private ReportTable CreateTable(List<ReportColumn> visibleColumns, bool eigenkapital)
			{
				ReportTable table = this.TableList.AddTable(3, 0);
				foreach (ReportTableColumn column in table.Columns)
				{
					if (!visibleColumns.Contains(column.ReportColumn))
						column.Visible = false;

					ReportTableCell cell = table.GetCell(table.RowHeaders[1], column);
					if (column.ReportColumn.Type != Vallalia.Rechnungswesen.Design.ReportColumnType.Bezeichnung2)
					{
						column.AlignmentVert = ReportAlignmentVert.Bottom;
						cell.BorderBottom = 1;
						cell.Value = (this.TableList.InTEuro ? "T" : "") + "EUR";
					}

					cell = table.GetCell(table.RowHeaders[0], column);
					cell.AlignmentVert = ReportAlignmentVert.Top;
					cell.FontStyle = FontStyle.Regular;
					cell.BorderTop = cell.BorderBottom = cell.BorderLeft = cell.BorderRight = 0;
				}

				this.TableList.AddAlternateHeaderFooter(table, true, eigenkapital ? this.settingsBilanz.ListeKapitalkonten.HeaderEigenkapitalId : this.settingsBilanz.ListeKapitalkonten.HeaderFremdkapitalId);
				this.TableList.AddAlternateHeaderFooter(table, false, eigenkapital ? this.settingsBilanz.ListeKapitalkonten.FooterEigenkapitalId : this.settingsBilanz.ListeKapitalkonten.FooterFremdkapitalId);

				return table;
			}

			/// <summary>
			/// True as soon as one column yields a non-null value, read in EUR; the label column
			/// always yields null and never counts. An empty column list gives false.
			/// </summary>
			private bool HasKontenartValues(KKEWertKapitalBase kontenart, List<ReportColumn> columns)
			{
				foreach (ReportColumn column in columns)
				{
					if (this.GetColumnValue(column, false, kontenart).HasValue)
						return true;
				}
				return false;
			}

			/// <summary>
			/// Maps a report column, matched against the column fields, to a value of the capital
			/// entry. Erhöhung and Einlagen both read EinlagenErhoehung, and Verminderung and
			/// Entnahmen both read EntnahmenVerminderung; Endbestand comes from the property. Any
			/// other column, such as the label, gives null.
			/// </summary>
			private decimal? GetColumnValue(ReportColumn column, bool inTEuro, KKEWertKapitalBase kapital)
			{
				decimal? value = null;
				if (column == this.colEndbestand)
					value = kapital.Endbestand;
				else if (column == this.colAnfangsbestand)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.Anfangsbestand, out value);
				else if (column == this.colErhoehung)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.EinlagenErhoehung, out value);
				else if (column == this.colVerminderung)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.EntnahmenVerminderung, out value);
				else if (column == this.colEinlagen)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.EinlagenErhoehung, out value);
				else if (column == this.colEntnahmen)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.EntnahmenVerminderung, out value);
				else if (column == this.colUebertragung)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.KapitalAenderungUebertragungPara6bEStGRuecklage, out value);
				else if (column == this.colErgebnisanteil)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.Ergebnisanteil, out value);
				else if (column == this.colUmbuchungen)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.UmbuchungenAufAndereKapitalkonten, out value);
				else if (column == this.colAndere)
					kapital.GetValue(Vallalia.KKEEntwicklungsarten.AndereKapitalkontenanpassungen, out value);

				// Only scaling happens here; rounding is left to the caller's format. Example:
				// 12345.67 with inTEuro becomes 12.34567, shown by SetCellValues as 12.35 with N2.
				if (value.HasValue && inTEuro)
					value = value.Value / 1000m;

				return value;
			}

			/// <summary>
			/// Fills one item's row and, for the client total, its spacer rows. Spacer cells get
			/// two spaces at font size 4 so the rows stay thin but not empty; their borders skip
			/// the label column.
			/// </summary>
			private void SetCellValues(ReportTableRow rowSumBefore, ReportTableRow row, ReportTableRow rowSumAfter, KapitalkontenItem item)
			{
				foreach (ReportTableColumn column in row.Table.Columns)
				{
					ReportTableCell cell;
					if (rowSumBefore != null)
					{
						cell = rowSumBefore.Table.GetCell(rowSumBefore, column);
						cell.Value = "  ";
						cell.FontSize = 4f;
						if (column.ReportColumn != this.colBezeichnung)
							cell.BorderTop = 1;
					}
					if (rowSumAfter != null)
					{
						cell = rowSumAfter.Table.GetCell(rowSumAfter, column);
						cell.Value = "  ";
						cell.FontSize = 4f;
						if (column.ReportColumn != this.colBezeichnung)
						{
							cell.BorderBottom = 1;
							cell.BorderBottomDoubleLine = true;
						}
					}

					cell = row.Table.GetCell(row, column);
					// Client total and partner heading are bold; a partner sum is bold with a top
					// rule over the value columns.
					if (item.Type == KapitalkontenItem.ItemType.Mandant || item.Type == KapitalkontenItem.ItemType.GesellschafterBezeichnung)
					{
						cell.FontStyle = FontStyle.Bold;
					}
					else if (item.Type == KapitalkontenItem.ItemType.GesellschafterSumme)
					{
						cell.FontStyle = FontStyle.Bold;
						if (column.ReportColumn != this.colBezeichnung)
							cell.BorderTop = 1;
					}

					if (column.ReportColumn == this.colBezeichnung)
					{
						cell.Value = item.Bezeichnung;
					}
					else
					{
						decimal? value = this.GetColumnValue(column.ReportColumn, this.TableList.InTEuro, item.Kapital);
						// A partner heading shows no numbers even though its Kapital holds the
						// partner sum; null values leave the cell empty. N2 formats with the
						// current culture's separators.
						if (value.HasValue && item.Type != KapitalkontenItem.ItemType.GesellschafterBezeichnung)
							cell.Value = value.Value.ToString("N2");
					}
				}
			}

			/// <summary>
			/// One report row: its kind, its label and the capital values it reads from. The two
			/// nested classes differ only in taking equity or borrowed-capital totals.
			/// </summary>
			private abstract class KapitalkontenItem
			{
				public enum ItemType { Mandant, GesellschafterBezeichnung, GesellschafterSumme, Konto }

				public ItemType Type { get; protected set; }
				public string Bezeichnung { get; protected set; }
				public KKEWertKapitalBase Kapital { get; protected set; }

				protected KapitalkontenItem() { }

				public sealed class EigenkapitalItem : KapitalkontenItem
				{
					public EigenkapitalItem(KKEMandant mandant)
					{
						this.Type = ItemType.Mandant;
						this.Bezeichnung = "Gesamtergebnis";
						this.Kapital = mandant.SummeEigenkapital;
					}

					public EigenkapitalItem(KKEWertContainerUnverteilt mandant)
					{
						this.Type = ItemType.Mandant;
						this.Bezeichnung = "Gesamtergebnis unverteilt";
						this.Kapital = mandant.SummeEigenkapital;
					}

					public EigenkapitalItem(KKEWertContainerGesellschafter gesellschafter, bool gesellschafterSumme)
					{
						if (gesellschafterSumme)
						{
							this.Type = ItemType.GesellschafterSumme;
							this.Bezeichnung = "Summe";
						}
						else
						{
							this.Type = ItemType.GesellschafterBezeichnung;
							// The label is the person's full name, or the partner number when no
							// person is set.
							this.Bezeichnung = gesellschafter.Gesellschafter.Person != null ? gesellschafter.Gesellschafter.Person.GetFullName() : gesellschafter.Gesellschafter.Nummer.ToString();
						}
						this.Kapital = gesellschafter.SummeEigenkapital;
					}

					public EigenkapitalItem(KKEWertEigenkapital eigenkapital)
					{
						this.Type = ItemType.Konto;
						this.Bezeichnung = eigenkapital.Kontenart.Bezeichnung;
						this.Kapital = eigenkapital;
					}
				}

				public sealed class FremdkapitalItem : KapitalkontenItem
				{
					public FremdkapitalItem(KKEMandant mandant)
					{
						this.Type = ItemType.Mandant;
						this.Bezeichnung = "Gesamtergebnis";
						this.Kapital = mandant.SummeFremdkapital;
					}

					public FremdkapitalItem(KKEWertContainerUnverteilt mandant)
					{
						this.Type = ItemType.Mandant;
						this.Bezeichnung = "Gesamtergebnis unverteilt";
						this.Kapital = mandant.SummeFremdkapital;
					}

					public FremdkapitalItem(KKEWertContainerGesellschafter gesellschafter, bool gesellschafterSumme)
					{
						if (gesellschafterSumme)
						{
							this.Type = ItemType.GesellschafterSumme;
							this.Bezeichnung = "Summe";
						}
						else
						{
							this.Type = ItemType.GesellschafterBezeichnung;
							this.Bezeichnung = gesellschafter.Gesellschafter.Person != null ? gesellschafter.Gesellschafter.Person.GetFullName() : gesellschafter.Gesellschafter.Nummer.ToString();
						}
						this.Kapital = gesellschafter.SummeFremdkapital;
					}

					public FremdkapitalItem(KKEWertFremdkapital fremdkapital)
					{
						this.Type = ItemType.Konto;
						this.Bezeichnung = fremdkapital.Kontenart.Bezeichnung;
						this.Kapital = fremdkapital;
					}
				}
			}

			/// <summary>
			/// KKEManager that takes its pool from the report data manager and loads Sachkonten
			/// through that manager's CheckLoadSachkonten.
			/// </summary>
			private sealed class KKEManagerExtended : KKEManager
			{
				private ReportDataManager dataManager;

				internal KKEManagerExtended(ReportDataManager dataManager) :
					base(dataManager.Pool)
				{
					this.dataManager = dataManager;
				}

				protected override Sachkonten LoadSachkonten(long mandantid, DateTime stichtag)
				{
					return this.dataManager.CheckLoadSachkonten(mandantid, stichtag);
				}

				protected override void Dispose(bool disposing)
				{
					// Drops the back reference on dispose so the manager no longer holds the
					// report data manager.
					if (disposing)
						this.dataManager = null;

					base.Dispose(disposing);
				}
			}
			#endregion
		}
	}
	#endregion
}
