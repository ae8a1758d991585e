/*
 * Builds a printable dunning list as a C1 print document: a page header, an empty footer, and one
 * table with a summary row per account followed by that account's items. CreatePrintDocument sets
 * up the page and header, then adds the table from CreateRenderTable. CreateRenderTable first lays
 * out all twelve columns through CreateRenderTableColumns. It then groups the items by
 * MahnungKonto and emits each account once, in order of first appearance. While doing so it adds
 * amounts into per-Mahnstufe sums, which it prints at the end with a grand total. The local row
 * counter rowHeaderTitle is advanced by every step, and EmptyRow resets it to the index of the
 * blank row it appends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using Vallalia.Fibu.Payments.UI;
using System.Drawing.Printing;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	internal static class MahnungenListPrintManager
	{
		/// <summary>
		/// Font family shared by the header texts and the list table.
		/// </summary>
		private const string fontName = "Arial";
		private const string waehrung = "EUR";

		/// <summary>
		/// Each column is a single bit, so a selection can be combined with |. The printed order
		/// does not come from the bit values but from printOrder in CreateRenderTableColumns.
		/// </summary>
		[Flags]
		internal enum PrintColumns
		{
			/// <summary>
			/// None is not treated as "no columns": CreateRenderTableColumns shows every column
			/// when it is passed.
			/// </summary>
			None = 0,
			Anz = 1 << 0,
			Kundennummer = 1 << 1,
			Kontonummer = 1 << 2,
			Bezeichnung = 1 << 3,

			Belegdatum = 1 << 4,
			Faellig = 1 << 5,
			MS = 1 << 6,
			Rechnung = 1 << 7,
			Zahlung = 1 << 8,
			Rest = 1 << 9,
			Mahngeb = 1 << 10,
			Zinsen = 1 << 11,

			Default = Anz | Kontonummer | Bezeichnung | Belegdatum | Faellig | MS | Rechnung | Zahlung | Rest | Mahngeb | Zinsen, // 0b_1111_1111_1101
		}

		/// <summary>
		/// Returns an already generated document. CreateRenderTable enumerates mahnungCollection
		/// twice, so the sequence must yield the same items each time.
		/// </summary>
		internal static C1PrintDocument CreatePrintDocument(MahnungBaseManagement management, IEnumerable<MahnungBeleg> mahnungCollection, PrintColumns columns)
		{
			C1PrintDocument doc = new C1PrintDocument();
			// These tag delimiters must be set before CreateHeader runs, because the page-number
			// cell is built from them.
			doc.TagOpenParen = "#:";
			doc.TagCloseParen = ":#";

			doc.DocumentInfo.Title = "Mahnliste";
			doc.DocumentInfo.Company = "vallalia-software ag";
			doc.DocumentInfo.Creator = "vallalia-software ag";
			doc.DocumentInfo.Producer = "vallalia-software ag";
			doc.DocumentInfo.Author = "vallalia-software ag";

			// With A4 (210 mm wide), the 20 mm left and 10 mm right margins leave 180 mm. That is
			// the width CreateRenderTableColumns divides among the list columns.
			doc.PageLayouts.Default.PageSettings.TopMargin = new Unit(10, UnitTypeEnum.Mm);
			doc.PageLayouts.Default.PageSettings.BottomMargin = new Unit(10, UnitTypeEnum.Mm);
			doc.PageLayouts.Default.PageSettings.LeftMargin = new Unit(20, UnitTypeEnum.Mm);
			doc.PageLayouts.Default.PageSettings.RightMargin = new Unit(10, UnitTypeEnum.Mm);
			doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;

			doc.PageLayouts.Default.PageHeader = CreateHeader(doc, management);
			doc.PageLayouts.Default.PageFooter = CreateFooter();

			doc.Body.Children.Add(CreateRenderTable(mahnungCollection, columns));

			// Generate lays out the pages here, so callers receive a finished document.
			doc.Generate();

			return doc;
		}

		/// <summary>
		/// Stacks a centered title, a Stichtag line and a blank line, then a 2×5 info table. The
		/// left side holds the creator and the client. Column 2 is a spacer. The right side holds
		/// the print date and the page number.
		/// </summary>
		private static RenderObject CreateHeader(C1PrintDocument doc, MahnungBaseManagement management)
		{
			RenderArea area = new RenderArea();

			area.Children.Add(new RenderText("Mahnliste", new Font(fontName, 10, FontStyle.Bold), AlignHorzEnum.Center));
			area.Children.Add(new RenderText(string.Format("Stichtag {0:dd.MM.yyyy}", management.Stichtag), new Font(fontName, 8f, FontStyle.Bold), AlignHorzEnum.Center));
			area.Children.Add(new RenderText(" "));

			string userFullName;
			userFullName = management.GetErstelltDurch();

			RenderTable rTable = new RenderTable();
			rTable.Style.FontSize = 8f;
			rTable.Style.FontName = fontName;
			rTable.Cols[0].Style.FontBold = true;
			rTable.Cols[0].Width = "2.6cm";
			rTable.Cols[1].Width = "8.5cm";
			rTable.Cols[3].Width = "1.5cm";
			// Column 4 holds the date and page values, which are right-aligned against the margin.
			rTable.Cols[4].Style.TextAlignHorz = AlignHorzEnum.Right;

			rTable.Cells[0, 0].Text = "Erstellt durch:";
			rTable.Cells[0, 1].Text = userFullName;

			//Mandantendaten
			rTable.Cells[1, 0].Text = "Mandant:";
			rTable.Cells[1, 1].Text = management.Mandant.Nummer.ToString() + " " + management.Mandant.Bezeichnung;

			//Aktuelles Datum & Seitenzahl
			rTable.Cells[0, 2].Text = " ";

			rTable.Cells[0, 3].Text = "Datum:";
			// This is the moment of printing, which is independent of the Stichtag shown above.
			rTable.Cells[0, 4].Text = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
			rTable.Cells[1, 3].Text = "Seite:";
			// The cell holds the PageNo tag wrapped in the document's delimiters, e.g.
			// "#:PageNo:#", so each page shows its own number.
			rTable.Cells[1, 4].Text = doc.TagOpenParen + "PageNo" + doc.TagCloseParen;


			area.Children.Add(rTable);

			area.Children.Add(new RenderText(" "));

			return area;
		}

		/// <summary>
		/// Builds the list table in four passes: the header row, the account and item rows, one
		/// total row per Mahnstufe, and the grand total row.
		/// </summary>
		private static RenderTable CreateRenderTable(IEnumerable<MahnungBeleg> mahnungCollection, PrintColumns columns)
		{
			RenderTable rTable = new RenderTable();
			// Keyed by Mahnstufe. The sorted order makes the stage totals print in ascending stage
			// order. Each inner dictionary holds the five amount columns.
			SortedDictionary<int, Dictionary<PrintColumns, decimal>> msPosSumme = new SortedDictionary<int, Dictionary<PrintColumns, decimal>>();
			int rowHeaderTitle = 0;

			// Seeding stages 1 to 4 makes their total rows appear even when no item has that
			// stage. Any other stage is added on demand when an item carries it.
			CreateSumCache(1, msPosSumme);
			CreateSumCache(2, msPosSumme);
			CreateSumCache(3, msPosSumme);
			CreateSumCache(4, msPosSumme);

			rTable.Style.FontName = fontName;
			rTable.Style.FontSize = 7f;
			rTable.Style.TextAlignHorz = AlignHorzEnum.Right;
			rTable.CellStyle.Padding = new Offsets("0.7mm", "0mm", "0.7mm", "0mm");
			rTable.Width = Unit.Auto;
			rTable.Height = Unit.Auto;

			// Lets the table break across pages in both directions instead of being moved or
			// clipped as a whole.
			rTable.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
			rTable.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

			// Fills row 0 with column captions and hides unselected columns. Every PrintColumns
			// value gets an entry, so the lookups below never miss.
			Dictionary<PrintColumns, TableCol> tableColumns = CreateRenderTableColumns(rTable, rowHeaderTitle, columns);

			rTable.Rows[rowHeaderTitle].Style.FontBold = true;
			rTable.Rows[rowHeaderTitle].Style.Borders.Top = new LineDef(Color.Black);
			rTable.Rows[rowHeaderTitle].Style.Borders.Bottom = new LineDef(Color.Black);
			// EmptyRow appends row 1 as a spacer and returns 1. The first account row is then
			// written at 2, after the increment.
			rowHeaderTitle = EmptyRow(rTable);

			// Rows 0 and 1 (captions and spacer) form a group repeated at the top of every page.
			rTable.RowGroups[0, 2].PageHeader = true;

			#region Konto, Liste mit Rechnung
			// First pass: two per-account groupings. The Belegnummer list is passed to the
			// account's sum methods. The item list drives the detail rows and the item count.
			Dictionary<MahnungKonto, List<string>> kontoForRechnungList = new Dictionary<MahnungKonto, List<string>>();
			Dictionary<MahnungKonto, List<MahnungBeleg>> mBeleg = new Dictionary<MahnungKonto, List<MahnungBeleg>>();

			foreach (MahnungBeleg key in mahnungCollection)
			{
				List<string> kontoListe;
				if (!kontoForRechnungList.TryGetValue(key.MahnungKonto, out kontoListe))
				{
					kontoListe = new List<string>();
					kontoForRechnungList.Add(key.MahnungKonto, kontoListe);
				}
				// Duplicate Belegnummern are kept as separate entries.
				kontoListe.Add(key.Belegnummer);

				List<MahnungBeleg> kontoBeleg;
				if (!mBeleg.TryGetValue(key.MahnungKonto, out kontoBeleg))
				{
					kontoBeleg = new List<MahnungBeleg>();
					mBeleg.Add(key.MahnungKonto, kontoBeleg);
				}
				kontoBeleg.Add(key);
			}

			// Used as a set, so that an account whose items are scattered through the input is
			// printed only once, with all of them.
			Dictionary<MahnungKonto, object> bereitsBenutzteRechnungsKonten = new Dictionary<MahnungKonto, object>();
			#endregion

			// Second pass: account order follows the first appearance in the input. Later items of
			// an already printed account are skipped.
			foreach (MahnungBeleg mBelegKey in mahnungCollection)
			{
				MahnungKonto konto = mBelegKey.MahnungKonto;

				if (!kontoForRechnungList.ContainsKey(konto) || !mBeleg.ContainsKey(konto) || bereitsBenutzteRechnungsKonten.ContainsKey(konto))
				{
					continue;
				}

				bereitsBenutzteRechnungsKonten.Add(konto, null);

				#region Zeile für Konto, Summe aller Rechnungsbeträge
				// Account summary row, printed in bold.
				rowHeaderTitle++;

				List<string> belegListe = kontoForRechnungList[konto];

				StyleRows(rTable.Rows[rowHeaderTitle], true);

				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Anz].Ordinal].Text = mBeleg[konto].Count.ToString();
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Kundennummer].Ordinal].Text = konto.Kundennummer;
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Kontonummer].Ordinal].Text = konto.Kontonummer;
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Bezeichnung].Ordinal].Text = konto.Kontobezeichnung;
				// Account totals come from MahnungKonto's own methods over the Belegnummer list,
				// not from adding up the detail rows below.
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rechnung].Ordinal].Text = konto.GetSummeRechnung(belegListe).ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zahlung].Ordinal].Text = konto.GetSummeZahlung(belegListe).ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rest].Ordinal].Text = konto.GetSummeRest(belegListe).ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Mahngeb].Ordinal].Text = konto.GetMahngebuehr(belegListe).ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zinsen].Ordinal].Text = konto.GetSummeZinsen(belegListe).ToString("N2");

				// Example with all columns visible: Bezeichnung has ordinal 3, Belegdatum 4 and
				// Faellig 5. The offsets are 1 and 2, so the maximum is 2 and SpanCols is 3. If
				// both date columns are hidden, DefaultIfEmpty(0) leaves SpanCols at 1.
				if (tableColumns[PrintColumns.Bezeichnung].Visible)
				{
					// The account name also spans the visible Belegdatum and Faellig columns,
					// because the account row has no values there. The span reaches the last visible
					// of these columns, so a hidden date column does not stretch it over MS.
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Bezeichnung].Ordinal].SpanCols = 1 + (from x in tableColumns
																												 where x.Value.Visible &&
																															 (new PrintColumns[] { PrintColumns.Belegdatum, PrintColumns.Faellig }).Contains(x.Key)
																												 select x.Value.Ordinal - tableColumns[PrintColumns.Bezeichnung].Ordinal).DefaultIfEmpty(0).Max();
				}
				#endregion

				// Records the Mahnstufen already charged a fee within this account. The
				// Mahngebuehr therefore enters a stage sum once per account and stage. Example:
				// two items at stage 2 with 5.00 each add 5.00. The set is recreated for every
				// account.
				Dictionary<int, object> zinsenSumAusgezogen = new Dictionary<int, object>();

				#region Zeile(n) Rechnungsbeträge
				foreach (MahnungBeleg beleg in mBeleg[konto])
				{
					rowHeaderTitle++;

					StyleRows(rTable.Rows[rowHeaderTitle], false);

					// Item rows show the Belegnummer under the Bezeichnung column. Their Mahngeb
					// cell stays empty.
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Bezeichnung].Ordinal].Text = beleg.Belegnummer;
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Belegdatum].Ordinal].Text = beleg.Belegdatum.ToString("dd.MM.yyyy");
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Faellig].Ordinal].Text = beleg.FaelligBelegDatum.ToString("dd.MM.yyyy");
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.MS].Ordinal].Text = beleg.Mahnstufe.ToString();
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rechnung].Ordinal].Text = beleg.Rechnung.ToString("N2");
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zahlung].Ordinal].Text = beleg.Zahlung.ToString("N2");
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rest].Ordinal].Text = beleg.Rest.ToString("N2");
					rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zinsen].Ordinal].Text = beleg.Zinsen.ToString("N2");

					Dictionary<PrintColumns, decimal> msSum;
					// Gets the sum entry for the item's stage, creating it with zeros if the stage
					// is not one of the seeded 1 to 4.
					CreateSumCache(beleg.Mahnstufe, msPosSumme, out msSum);

					msSum[PrintColumns.Rechnung] += beleg.Rechnung;
					msSum[PrintColumns.Zahlung] += beleg.Zahlung;
					msSum[PrintColumns.Rest] += beleg.Rest;
					msSum[PrintColumns.Zinsen] += beleg.Zinsen;

					if (!zinsenSumAusgezogen.ContainsKey(beleg.Mahnstufe))
					{
						msSum[PrintColumns.Mahngeb] += beleg.Mahngebuehr;
						zinsenSumAusgezogen.Add(beleg.Mahnstufe, null);
					}
				}
				#endregion

				// Blank row after each account. The counter moves to its index, so the next
				// account row follows it.
				rowHeaderTitle = EmptyRow(rTable);
			}

			#region Summen Endspalte
			// Grand totals, built by adding up the per-stage sums rather than the individual
			// items.
			Dictionary<PrintColumns, decimal> alleMSSum = new Dictionary<PrintColumns, decimal>();
			alleMSSum.Add(PrintColumns.Rechnung, decimal.Zero);
			alleMSSum.Add(PrintColumns.Zahlung, decimal.Zero);
			alleMSSum.Add(PrintColumns.Rest, decimal.Zero);
			alleMSSum.Add(PrintColumns.Zinsen, decimal.Zero);
			alleMSSum.Add(PrintColumns.Mahngeb, decimal.Zero);

			foreach (int msKey in msPosSumme.Keys)
			{
				rowHeaderTitle++;

				#region Erste Zeile(n) (pro Mahnstufe)
				StyleRows(rTable.Rows[rowHeaderTitle], true);

				// The stage number is appended without a space, e.g. "Summe Mahnstufe2".
				rTable.Cells[rowHeaderTitle, 0].Text = "Summe Mahnstufe" + msKey.ToString();
				// The label spans every column before Rechnung, counted by ordinal and including
				// hidden columns. With the fixed order, Rechnung has ordinal 7, so the label spans
				// columns 0 to 6.
				rTable.Cells[rowHeaderTitle, 0].SpanCols = tableColumns[PrintColumns.Rechnung].Ordinal;
				rTable.Cells[rowHeaderTitle, 0].Style.TextAlignHorz = AlignHorzEnum.Left;

				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rechnung].Ordinal].Text = msPosSumme[msKey][PrintColumns.Rechnung].ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zahlung].Ordinal].Text = msPosSumme[msKey][PrintColumns.Zahlung].ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rest].Ordinal].Text = msPosSumme[msKey][PrintColumns.Rest].ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Mahngeb].Ordinal].Text = msPosSumme[msKey][PrintColumns.Mahngeb].ToString("N2");
				rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zinsen].Ordinal].Text = msPosSumme[msKey][PrintColumns.Zinsen].ToString("N2");

				alleMSSum[PrintColumns.Rechnung] = alleMSSum[PrintColumns.Rechnung] + msPosSumme[msKey][PrintColumns.Rechnung];
				alleMSSum[PrintColumns.Zahlung] = alleMSSum[PrintColumns.Zahlung] + msPosSumme[msKey][PrintColumns.Zahlung];
				alleMSSum[PrintColumns.Rest] = alleMSSum[PrintColumns.Rest] + msPosSumme[msKey][PrintColumns.Rest];
				alleMSSum[PrintColumns.Zinsen] = alleMSSum[PrintColumns.Zinsen] + msPosSumme[msKey][PrintColumns.Zinsen];
				alleMSSum[PrintColumns.Mahngeb] = alleMSSum[PrintColumns.Mahngeb] + msPosSumme[msKey][PrintColumns.Mahngeb];

				// Blank row after each stage total.
				rowHeaderTitle = EmptyRow(rTable);
				#endregion
			}

			rowHeaderTitle++;

			#region Letzte Zeile (Endsaldo alle Mahnstufen)
			// Final bold row, laid out like the stage rows above.
			StyleRows(rTable.Rows[rowHeaderTitle], true);

			rTable.Cells[rowHeaderTitle, 0].Text = "Summe alle Mahnstufen";
			rTable.Cells[rowHeaderTitle, 0].SpanCols = tableColumns[PrintColumns.Rechnung].Ordinal;
			rTable.Cells[rowHeaderTitle, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
			//Rechnung Zahlung Rest Mahngebühr Zinsen
			rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rechnung].Ordinal].Text = alleMSSum[PrintColumns.Rechnung].ToString("N2");
			rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zahlung].Ordinal].Text = alleMSSum[PrintColumns.Zahlung].ToString("N2");
			rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Rest].Ordinal].Text = alleMSSum[PrintColumns.Rest].ToString("N2");
			rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Mahngeb].Ordinal].Text = alleMSSum[PrintColumns.Mahngeb].ToString("N2");
			rTable.Cells[rowHeaderTitle, tableColumns[PrintColumns.Zinsen].Ordinal].Text = alleMSSum[PrintColumns.Zinsen].ToString("N2");
			#endregion
			#endregion

			return rTable;
		}

		/// <summary>
		/// Erstellt die Spalten der RenderTable und liefert ein Dictionary mit allen Spalten zurueck; nicht gewaehlte Spalten sind unsichtbar.
		/// Die Breite der Bezeichnung (oder KdNr / KtoNr; falls leer) wird entsprechend angepasst, so dass ein Rechteck gebildet wird.
		/// </summary>
		private static Dictionary<PrintColumns, TableCol> CreateRenderTableColumns(RenderTable rTable, int rowHeaderTitle, PrintColumns columns)
		{
			// Returned map from each column flag to its table column. It contains all twelve
			// columns, visible or not.
			Dictionary<PrintColumns, TableCol> dictionary = new Dictionary<PrintColumns, TableCol>();
			// Columns are created in printOrder position, so a column's ordinal equals its index
			// in printOrder whatever the selection. Hidden columns keep their ordinal and their
			// cells simply do not show.
			int i = 0;

			PrintColumns[] printOrder =
			{
				PrintColumns.Anz,
				PrintColumns.Kundennummer,
				PrintColumns.Kontonummer,
				PrintColumns.Bezeichnung,
				PrintColumns.Belegdatum,
				PrintColumns.Faellig,
				PrintColumns.MS,
				PrintColumns.Rechnung,
				PrintColumns.Zahlung,
				PrintColumns.Rest,
				PrintColumns.Mahngeb,
				PrintColumns.Zinsen,
			};

			double maxWidth;

			foreach (PrintColumns columnName in printOrder)
			{
				TableCol x = rTable.Cols[i];
				i++;

				switch (columnName)
				{
					case PrintColumns.Anz:
						x.Width = new Unit(6, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Anz";
						break;
					case PrintColumns.Kundennummer:
						x.Width = new Unit(19, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Kundennr.";
						break;
					case PrintColumns.Kontonummer:
						x.Width = new Unit(19, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Kontonummer";
						break;
					case PrintColumns.Bezeichnung:
						// The 1 mm width is a placeholder. If the column is visible, it is
						// replaced below by the remaining width.
						x.Width = new Unit(1, UnitTypeEnum.Mm);
						x.Style.TextAlignHorz = AlignHorzEnum.Left;
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Bezeichnung";
						break;
					case PrintColumns.Belegdatum:
						x.Width = new Unit(16, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Belegdatum";
						break;
					case PrintColumns.Faellig:
						x.Width = new Unit(14, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "fällig";
						break;
					case PrintColumns.MS:
						x.Width = new Unit(6, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "MZ";
						break;
					case PrintColumns.Rechnung:
						x.Width = new Unit(17, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Betrag";
						break;
					case PrintColumns.Zahlung:
						x.Width = new Unit(17, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Zahlung";
						break;
					case PrintColumns.Rest:
						x.Width = new Unit(17, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Rest";
						break;
					case PrintColumns.Mahngeb:
						x.Width = new Unit(14, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Mahngeb.";
						break;
					case PrintColumns.Zinsen:
						x.Width = new Unit(17, UnitTypeEnum.Mm);
						rTable.Cells[rowHeaderTitle, x.Ordinal].Text = "Zinsen";
						break;
					default:
						throw new InvalidOperationException(string.Format("Spalte {0} noch unbehandelt.", columnName));
				}

				// With a non-None selection, a column stays visible only if its bit is set.
				// Example: Default lacks the Kundennummer bit, so that column is hidden.
				if (columns != PrintColumns.None && ((columns & columnName) != columnName))
				{
					x.Visible = false;
				}

				dictionary.Add(columnName, x);
			}

			// Sums the visible widths, including the 1 mm placeholder. With Default, that is
			// 6+19+1+16+14+6+17+17+17+14+17 = 144, so Bezeichnung becomes 180−144 = 36 mm. If
			// Bezeichnung is hidden, Kundennummer or else Kontonummer is widened by 180 minus the
			// sum. If none of the three is visible, no width changes.
			maxWidth = dictionary.Values.Where(x => x.Visible).Sum(x => x.Width.Value);
			// Restbreite der "Gesamtspalte" der Spaltenbezeichnung zuweisen

			if (dictionary[PrintColumns.Bezeichnung].Visible) { dictionary[PrintColumns.Bezeichnung].Width = new Unit(180 - maxWidth, UnitTypeEnum.Mm); }
			else if (dictionary[PrintColumns.Kundennummer].Visible) { dictionary[PrintColumns.Kundennummer].Width = new Unit(180 - maxWidth + dictionary[PrintColumns.Kundennummer].Width.Value, UnitTypeEnum.Mm); }
			else if (dictionary[PrintColumns.Kontonummer].Visible) { dictionary[PrintColumns.Kontonummer].Width = new Unit(180 - maxWidth + dictionary[PrintColumns.Kontonummer].Width.Value, UnitTypeEnum.Mm); }

			return dictionary;
		}

		/// <summary>
		/// The footer is an empty render object, so pages carry no footer content.
		/// </summary>
		private static RenderObject CreateFooter()
		{
			RenderObject area = new C1.C1Preview.RenderEmpty();

			return area;
		}

		/// <summary>
		/// Indexing row Rows.Count appends a new row. The single space gives it text and thus
		/// height. The returned index becomes the caller's row counter.
		/// </summary>
		private static int EmptyRow(RenderTable rTable)
		{
			int ordinal = rTable.Rows.Count;
			StyleRows(rTable.Rows[ordinal], false);
			rTable.Cells[ordinal, 0].Text = " ";
			return ordinal;
		}

		/// <summary>
		/// CanSplit lets a row break across a page boundary. Title rows (account, stage total,
		/// grand total) are also bold.
		/// </summary>
		private static void StyleRows(TableRow row, bool isTitle)
		{
			row.CanSplit = true;

			if (isTitle) { row.Style.FontBold = true; }
		}

		/// <summary>
		/// Overload for seeding a stage entry when the caller does not need the entry itself.
		/// </summary>
		private static void CreateSumCache(int mahnstufe, SortedDictionary<int, Dictionary<PrintColumns, decimal>> sums)
		{
			Dictionary<PrintColumns, decimal> msSum;
			CreateSumCache(mahnstufe, sums, out msSum);
		}

		/// <summary>
		/// Get-or-create for a stage. A new entry holds zero for exactly the five amount keys read
		/// by the totals loop, so those lookups cannot fail.
		/// </summary>
		private static void CreateSumCache(int mahnstufe, SortedDictionary<int, Dictionary<PrintColumns, decimal>> sums, out Dictionary<PrintColumns, decimal> msSum)
		{
			if (!sums.TryGetValue(mahnstufe, out msSum))
			{
				msSum = new Dictionary<PrintColumns, decimal>();
				msSum.Add(PrintColumns.Rechnung, decimal.Zero);
				msSum.Add(PrintColumns.Zahlung, decimal.Zero);
				msSum.Add(PrintColumns.Rest, decimal.Zero);
				msSum.Add(PrintColumns.Zinsen, decimal.Zero);
				msSum.Add(PrintColumns.Mahngeb, decimal.Zero);
				sums.Add(mahnstufe, msSum);
			}
		}
	}
}
