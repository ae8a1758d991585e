/*
 * Lists a cash register's saved daily counts in a read-only grid and lets the user inspect, print,
 * delete or reopen them. The setting management.Einstellungen.Kassenbericht switches the mode:
 * when false the form handles count protocols and offers deletion, and when true it shows only
 * final reports and offers the movement list and the reset of final status. OnShown calls
 * BelegenKassenbericht, which rebuilds the grid and selects the last row. The grid's RowColChange
 * handler then loads that record, its movements, its sums and the previous day's values into
 * fields, which the toolbar handlers and the print methods read. Druck builds a print document
 * from these fields as a fixed sequence of tables and hands it to DruckenForm. The init flag keeps
 * the selection handler silent while the grid is rebuilt, and geloescht turns a deletion into
 * DialogResult.OK on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Interfaces;
using Vallalia.Common.ClassExtenders;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	/// <summary>
	/// Klasse für die Darstellung aller Kassenberichte.
	/// </summary>
	internal class KassenberichtUebersichtForm : Vallalia.Common.PositionedForm
	{

		/// <summary>
		/// Die KasseBaseManagement Klasse sowie den Kassenbericht sowie die Kassenberichtbewegungen, summen, Datum und initialisierung.
		/// </summary>
		private KasseBaseManagement management;
		/// <summary>
		/// Record of the selected grid row, replaced through TryGetKassenbericht on each selection
		/// and read by printing, the context menu and the toolbar actions; the constructor sets an
		/// empty KassenBericht so it is not null before the first selection.
		/// </summary>
		private KassenBericht kassenbericht;
		/// <summary>
		/// Movements of the selected report; they are only loaded in report mode, so in count mode
		/// this keeps the empty list from the constructor.
		/// </summary>
		private List<KassenBerichtBewegung> kassenberichtbewegungen;
		/// <summary>
		/// Sums derived from kassenberichtbewegungen; DruckKassenberichtBody writes Tageslosung and
		/// Tageseinnahme back into this object when printing.
		/// </summary>
		private KassenberichtSummen kassenberichtsumme;
		/// <summary>
		/// Date of the selected row, read from grid column 0 and used in the prompts, the print
		/// header and the status icons; it holds DateTime.MinValue until a row is selected.
		/// </summary>
		private DateTime datum;
		/// <summary>
		/// init is true while BelegenKassenbericht fills the grid so grid_RowColChange ignores the
		/// intermediate selection changes; geloescht records a completed deletion for OnFormClosed.
		/// </summary>
		private bool init, geloescht;
		/// <summary>
		/// Two values for the day before the selected date; DruckKassenberichtBody adds element 0
		/// to and subtracts element 1 from the period's opening balance to get the previous day's
		/// closing stock.
		/// </summary>
		private decimal[] eaVortag;

		/// <summary>
		/// Initialisierung und Anpassung der Kassenbuchübersicht für Zählprotokolle bzw.
		/// Kassenberichten für die Anzeige.
		/// </summary>
		/// <param name="management"></param>
		public KassenberichtUebersichtForm(KasseBaseManagement management)
		{
			InitializeComponent();
			if (management == null) { throw new ArgumentNullException("management"); }
			Font = SystemFonts.MessageBoxFont;
			toolStripStatusLabel1.Spring = true;
			this.management = management;
			kassenbericht = new KassenBericht();
			kassenberichtbewegungen = new List<KassenBerichtBewegung>();
			kassenberichtsumme = new KassenberichtSummen();
			eaVortag = new decimal[2];
			datum = DateTime.MinValue;
			init = false;

			// In count mode the title and print caption change, the reopen button and its
			// separator are hidden and the delete button is shown; in report mode the delete
			// button stays hidden. Grid filling and button enabling later branch on the same
			// setting.
			if (!management.Einstellungen.Kassenbericht)
			{
				Text = "Zählprotokollübersicht";
				druckToolStripButton.Text = "Druck Zählprotokoll";
				endgueltigToolStripButton.Visible = toolStripSeparator1.Visible = false;
				loeschenToolStripButton.Visible = true;
			}
			else
			{
				loeschenToolStripButton.Visible = false;
			}

			// The movement list is only offered in report mode, because grid_RowColChange only
			// loads movements in that mode.
			bewegungenButton.Visible = management.Einstellungen.Kassenbericht;
		}

		/// <summary>
		/// Anzeigen des Wirtschaftsjahr für die Kassenbuchübersicht.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Appends the fiscal year's start and end dates, in the current culture's short date
			// format, to the mode-specific title set in the constructor.
			if (management.Wirtschaftsjahr != null)
			{
				Text = Text + " - " + management.Wirtschaftsjahr.Beginndatum.ToShortDateString() + 
					" bis " + management.Wirtschaftsjahr.Endedatum.ToShortDateString();
			}

			kasseTextBox.Text = management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu;
			
			// Loading runs once the form is visible, so the information box and the Close() call
			// for an empty list act on a shown form.
			BelegenKassenbericht();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			// A deletion during the session is reported to the caller of ShowDialog as
			// DialogResult.OK, however the form was closed.
			if (geloescht)
			{
				DialogResult = DialogResult.OK;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// KeyPreview is set in InitializeComponent, so Escape closes the form even while the
			// grid has focus.
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}

		/// <summary>
		/// Belegen des Kassenberichts bzw. des Zählprotokoll
		/// </summary>
		private void BelegenKassenbericht()
		{
			// Silences grid_RowColChange while rows are cleared, added and removed; the flag is
			// cleared only after the row set is final, so setting grid.Row below loads the
			// selected record.
			init = true;

			// Drops all data rows and keeps only the single fixed header row, which is why the
			// counts below subtract 1.
			grid.Rows.Count = 1;
			// The loop variable shadows the field of the same name, so the field is not changed
			// inside this loop.
			foreach (KassenBericht kassenbericht in management.GetKassenberichte(new KassenBerichtComparer()))
			{
				// Records whose counted total is zero or less get no row; for example a record
				// with every denomination count at zero yields 0m and is skipped.
				if (management.GetSummeZaehlprotokoll(kassenbericht) > 0m)
				{
					// Column 0 holds the date, which the selection handler and the removal loop
					// read back; column 1 holds the correction count, then come the fifteen
					// denomination counts from the 500 note down to the 0.01 coin, and the total
					// is last.
					grid.AddItem(new object[]
					{
						kassenbericht.Datum, kassenbericht.KorrekturCount,
						kassenbericht.Schein500, kassenbericht.Schein200, kassenbericht.Schein100, kassenbericht.Schein50, 
						kassenbericht.Schein20, kassenbericht.Schein10, kassenbericht.Schein5, kassenbericht.Muenze2, 
						kassenbericht.Muenze1, kassenbericht.Muenze50, kassenbericht.Muenze20, kassenbericht.Muenze10, kassenbericht.Muenze05,
						kassenbericht.Muenze02, kassenbericht.Muenze01, management.GetSummeZaehlprotokoll(kassenbericht)
					});

					C1.Win.C1FlexGrid.CellRange cr;
					// Colours the row just added: dates up to DatumEndgueltigBis get the
					// "Endgueltig" style, otherwise dates up to DatumInFibuBis get "InFibu", and
					// later dates keep the default. Because the final check comes first, a date
					// covered by both limits shows as final.
					if (kassenbericht.Datum <= management.DatumEndgueltigBis)
					{
						cr = grid.GetCellRange(grid.Rows.Count - 1, 0, grid.Rows.Count - 1, grid.Cols.Count - 1);
						cr.Style = grid.Styles["Endgueltig"];
					}
					else if (kassenbericht.Datum <= management.DatumInFibuBis)
					{
						cr = grid.GetCellRange(grid.Rows.Count - 1, 0, grid.Rows.Count - 1, grid.Cols.Count - 1);
						cr.Style = grid.Styles["InFibu"];
					}
				}				
			}
			// hier alle Kassenberichte aus der Liste entfernen, die nicht endgültig sind
			if (grid.Rows.Count > grid.Rows.Fixed &&
				management.Einstellungen.Kassenbericht)
			{
				// Walks from the last row upwards so that removing row i does not shift rows still
				// to be visited. TryGetKassenbericht here assigns the form's field, not the loop
				// variable above, so the field holds the record of the topmost data row when the
				// loop ends.
				for (int i = grid.Rows.Count - 1; i >= grid.Rows.Fixed; i--)
				{
					management.TryGetKassenbericht((DateTime)grid.GetData(i, 0), out kassenbericht);
					if (!kassenbericht.Endgueltig)
					{
						grid.Rows.Remove(i);
					}
				}
			}

			if (management.Einstellungen.Kassenbericht)
			{
				// The count excludes the fixed header row; in report mode it counts only the final
				// reports left after the removal above.
				toolStripStatusLabel1.Text = string.Format("Anzahl Kassenberichte: {0}", grid.Rows.Count - 1);
			}
			else
			{
				toolStripStatusLabel1.Text = string.Format("Anzahl Zählprotokolle: {0}", grid.Rows.Count - 1);
			}
			init = false;

			// Columns are sized and the last row is selected; because init is already false, this
			// selection lets grid_RowColChange load that record into the fields.
			if (grid.Rows.Count > 1)
			{
				grid.AutoSizeCols();

				grid.Row = grid.Rows.Count - 1;
				grid.Col = 1;
			}
			else
			{
				// With no rows the detail area shows help icons, the user is told that nothing was
				// recorded, and the form closes itself. This also happens when a deletion or a
				// status reset removes the last remaining row.
				string msg = "";

				datumTextBox.Text = "";
				druckPictureBox.Image = Images.Help;
				toolTip1.SetToolTip(druckPictureBox, "Für dieses Datum wurden noch keine Buchungen erfasst!");
				fibuPictureBox.Image = Images.Help;
				toolTip1.SetToolTip(fibuPictureBox, "Für dieses Datum wurden noch keine Buchungen erfasst!");

				if (management.Einstellungen.Kassenbericht)
				{
					msg = "Es wurden noch keine Kassenberichte erfasst!";
				} 
				else
				{
					msg = "Es wurden noch keine Zählprotokolle erfasst!";
				}
				MessageBox.Show(this, msg, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Close();
			}
		}

		#region grid
		private void grid_RowColChange(object sender, EventArgs e)
		{
			// Skipped while BelegenKassenbericht rebuilds the grid; otherwise adding and removing
			// rows would load records for intermediate rows.
			if (!init)
			{
				// Column 0 holds the date, which is the key used to look up the record again.
				datum = (DateTime)grid.GetData(grid.Row, 0);
				management.TryGetKassenbericht(datum, out kassenbericht);
				// Movements, their sums and the previous day's two values are fetched only in
				// report mode; in count mode these fields are left unchanged.
				if (management.Einstellungen.Kassenbericht)
				{
					kassenberichtbewegungen = management.GetKassenBerichtBewegungen(kassenbericht);
					kassenberichtsumme = management.GetKassenberichtSummen(kassenberichtbewegungen);

					// AddDays(-1) crosses month and year boundaries, so for the first of a month
					// the values of the last day of the previous month are requested.
					eaVortag = management.GetKassenEinnahmenAusgabenInt(datum.AddDays(-1));
				}

				// The weekday name comes first, in the current culture's language, followed by
				// day, month and year.
				datumTextBox.Text = datum.ToString(@"dddd dd.MM.yyyy");
				summeTextBox.Text = management.GetSummeZaehlprotokoll(kassenbericht).ToString(@"#,###,##0.00");

				// Both icons compare inclusively, so a date equal to DatumEndgueltigBis counts as
				// already printed final and a date equal to DatumInFibuBis counts as taken into
				// Fibu.
				if (management.DatumEndgueltigBis >= datum)
				{
					druckPictureBox.Image = Images.Checkmark;
					toolTip1.SetToolTip(druckPictureBox, string.Format("Die Buchungen für den {0} wurden bereits endgültig gedruckt!", datum.ToShortDateString()));
				}
				else
				{
					druckPictureBox.Image = Images.DeleteHS;
					toolTip1.SetToolTip(druckPictureBox, string.Format("Die Buchungen für den {0} wurden noch nicht endgültig gedruckt!", datum.ToShortDateString()));
				}

				if (management.DatumInFibuBis >= datum)
				{
					fibuPictureBox.Image = Images.Checkmark;
					toolTip1.SetToolTip(fibuPictureBox, string.Format("Die Buchungen für den {0} wurden bereits in die Fibu übernommen!", datum.ToShortDateString()));
				}
				else
				{
					fibuPictureBox.Image = Images.DeleteHS;
					toolTip1.SetToolTip(fibuPictureBox, string.Format("Die Buchungen für den {0} wurden noch nicht in die Fibu übernommen!", datum.ToShortDateString()));
				}

				//Vollzugriff wird nur für das letzte hinzugekommene ZP angezeigt
				//(also wenn das Datum Endgueltig nicht größer ist als das letzte Datum der Liste)
				loeschenToolStripButton.Enabled = false;
				// Both buttons are disabled again on every selection, so a permission granted for
				// an earlier row does not carry over.
				endgueltigToolStripButton.Enabled = false;
				if (grid.Row == grid.Rows.Count - 1)
				{
					// In count mode deletion needs the date to lie strictly after both the
					// final-print limit and the Fibu limit.
					if (!management.Einstellungen.Kassenbericht)
					{
						if (management.DatumEndgueltigBis < datum &&
							management.DatumInFibuBis < datum)
						{
							loeschenToolStripButton.Enabled = true;
						}
					}
					else
					{
						// In report mode the reset of final status is offered only for a final
						// report dated after DatumInFibuBis; a report already taken into Fibu
						// cannot be reopened here.
						if (kassenbericht.Endgueltig &&
							management.DatumInFibuBis < kassenbericht.Datum)
						{
							endgueltigToolStripButton.Enabled = true;
						}
					}
				}
			}
		}		

		private void korrekturMenuItem_Click(object sender, EventArgs e)
		{
			// The correction dialog gets the same management object and the record that the
			// current grid selection loaded.
			if (kassenbericht == null) { return; }

			using (KorrekturuebersichtDialog dlg = new KorrekturuebersichtDialog(management, kassenbericht))
			{
				dlg.ShowDialog(this);
			}
		}

		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// Cancelling the Opening event suppresses the whole menu when no record is loaded.
			if (kassenbericht == null)
			{
				e.Cancel = true;
				return;
			}

			// The correction history is enabled only for records with at least one correction.
			korrekturMenuItem.Enabled = kassenbericht.KorrekturCount > 0;
		}
		#endregion

		#region Kassenberichtbewegungen
		private void bewegungenButton_Click(object sender, EventArgs e)
		{
			// Passes the lists loaded for the current selection, so the form shows the movements
			// of the selected row without another lookup.
			using (KassenberichtBewegungsUebersichtForm form = new KassenberichtBewegungsUebersichtForm(management, kassenbericht, kassenberichtbewegungen))
			{
				form.ShowDialog(this);
			};
		}		
		#endregion
		
		#region Loeschen
		private void loeschenToolStripButton_Click(object sender, EventArgs e)
		{
			// datum names the selected row in the prompt; the button is only enabled for the last
			// row by grid_RowColChange.
			if (MessageBox.Show(this, string.Format("Soll das Zählprotokoll für den {0} wirklich gelöscht werden?", datum.ToShortDateString()),
				"Löschen Zählprotokoll", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// After deleting, the grid is rebuilt from management, which selects the new last
				// row or closes the form when none remain; geloescht then makes OnFormClosed
				// report OK.
				management.DeleteKassenberichtInt(kassenbericht);
				BelegenKassenbericht();
				geloescht = true;
			}
		}
		#endregion

		#region Druck
		private void druckToolStripButton_Click(object sender, EventArgs e)
		{
			Druck();
		}
		#endregion

		#region Druck endgueltig
		private void endgueltigToolStripButton_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(this, string.Format("Soll der Status des Kassenbericht für den {0} wirklich auf 'nicht Endgültig' geändert werden?", datum.ToShortDateString()),
				"Ändern Status Kassenbericht", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Returns without any change when CheckKassenBerichtChanged reports true for the
				// selected report.
				if (management.CheckKassenBerichtChanged(new KassenBericht[] { kassenbericht })) { return; }

				// The date is saved before the undo and the refresh, because BelegenKassenbericht
				// reassigns the kassenbericht field.
				DateTime statusDatum = kassenbericht.Datum;
				management.UndoKassenBerichtEndgueltig(kassenbericht);
				// In report mode the rebuild drops this report, now no longer final, from the
				// grid, since only final reports are kept; the status notification follows with
				// the saved date.
				BelegenKassenbericht();
				management.OnKassenberichtStatusChanged(statusDatum);
			}
		}
		#endregion

		#region verschiedene Methoden
		private int CheckKassenberichtbewegungen(KassenberichtBewegung art)
		{
			// Counts movements of the given kind in the list loaded for the selection. Druck uses
			// the count only as a greater-than-zero test. For example, two Betriebsausgaben and
			// one Bareinlage give counts of 2 and 1, and no Barentnahmen or Rechnungen sections
			// are printed.
			int kb = 0;

			foreach (KassenBerichtBewegung kbb in kassenberichtbewegungen)
			{
				if (kbb.Art == art) { kb += 1; }
			}

			return kb;
		}
		#endregion

		#region Druck Kassenbuch
		/// <summary>
		/// Druck des ausgewählten Zählprotokoll oder des ausgewählten Kassenberichts.
		/// </summary>
		private void Druck()
		{
			// The wait cursor covers building and generating the document, and it is reset before
			// the preview dialog opens.
			Cursor = Cursors.WaitCursor;

			string tabtext = "";
			// header[0] names the mode and the cash account and header[1] the selected date;
			// HeaderDocument receives both together with the Mandant's number and name.
			string[] header = { "", "" };
			if (management.Einstellungen.Kassenbericht)
			{
				header[0] = string.Format("Kassenbericht für Kasse {0} {1}",
					management.Kassenkonto.DisplayNummer, management.Kassenkonto.BezeichnungFibu);
				tabtext = "Druck Kassenbericht";
			}
			else
			{
				header[0] = string.Format("Zählprotokoll für Kasse {0} {1}",
					management.Kassenkonto.DisplayNummer, management.Kassenkonto.BezeichnungFibu);
				tabtext = "Druck Zählprotokoll";
			}

			header[1] = "Ausdruck für den " + datum.ToShortDateString();

			// Assembly order: header and footer, then the count table, and in report mode the
			// report table, the signature block and, on a new page, the movements.
			C1.C1Preview.C1PrintDocument doc = management.InitDocument(false);
			management.HeaderDocument(doc, header, management.Mandant.Nummer.ToString() + " " + management.Mandant.Bezeichnung);
			management.FooterDocument(doc);

			// The count table is printed in both modes and always reflects the record of the
			// selected row.
			C1.C1Preview.RenderTable body = new C1.C1Preview.RenderTable(doc);
			DruckZaehlprotokollHeader(doc, body);
			DruckZaehlprotokollBody(body);
			doc.Body.Children.Add(body);

			if (management.Einstellungen.Kassenbericht)
			{
				C1.C1Preview.RenderTable body1 = new C1.C1Preview.RenderTable(doc);
				DruckKassenberichtHeader(doc, body1);
				DruckKassenberichtBody(body1);
				doc.Body.Children.Add(body1);

				C1.C1Preview.RenderTable body2 = new C1.C1Preview.RenderTable(doc);
				DruckKassenberichtUnterschrift(body2);
				doc.Body.Children.Add(body2);

				// The movement page appears only when the selected report has movements; each kind
				// gets its own section in the fixed order below, and kinds without entries are
				// left out.
				if (kassenberichtbewegungen.Count > 0)
				{
					C1.C1Preview.RenderTable body3 = new C1.C1Preview.RenderTable(doc);
					// Starting on a fresh page keeps the movement list apart from the signature
					// block.
					body3.BreakBefore = C1.C1Preview.BreakEnum.Page;
					DruckKassenberichtBewegungenHeader(doc, body3);
					if (CheckKassenberichtbewegungen(KassenberichtBewegung.Betriebsausgaben) > 0)
					{
						DruckkassenberichtBewegungBody(body3, KassenberichtBewegung.Betriebsausgaben);
					}
					if (CheckKassenberichtbewegungen(KassenberichtBewegung.Barentnahmen) > 0)
					{
						DruckkassenberichtBewegungBody(body3, KassenberichtBewegung.Barentnahmen);
					}
					if (CheckKassenberichtbewegungen(KassenberichtBewegung.Bareinlagen) > 0)
					{
						DruckkassenberichtBewegungBody(body3, KassenberichtBewegung.Bareinlagen);
					}
					if (CheckKassenberichtbewegungen(KassenberichtBewegung.Rechnungen) > 0)
					{
						DruckkassenberichtBewegungBody(body3, KassenberichtBewegung.Rechnungen);
					}
					doc.Body.Children.Add(body3);
				}
			}

			// Generate lays out the pages so that doc.Pages is filled, which means the renumbering
			// has to come after it.
			doc.Generate();
			// hier die Seitennummern eintragen
			int n = kassenbericht.Seite;
			// Numbering starts at the selected record's Seite value and counts up; for example
			// Seite 12 and three pages give 12, 13 and 14.
			foreach (C1.C1Preview.Page page in doc.Pages)
			{
				page.PageNo = n++;
			}

			Cursor = Cursors.Default;
			// The print dialog is modal, and the using block disposes it once it is closed.
			using (DruckenForm form = new DruckenForm(doc, tabtext))
			{
				form.ShowDialog(this);
			};
		}
		#endregion

		#region Druck Zaehlprotokoll
		private void DruckZaehlprotokollHeader(C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable body)
		{
			// Usable width is the page width minus both margins, rounded to a whole number by
			// Convert.ToInt16.
			int tableWidth = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

			// Row 0 is the heading row; PageHeader repeats it on each page the table spans, and it
			// gets borders on all sides.
			body.RowGroups[0, 1].PageHeader = true;
			body.RowGroups[0, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
			body.CellStyle.Spacing.All = "1mm";
			body.Cols[0].Width = "0mm";
			management.BodyDocument(body, 0, 0, "Zählprotokoll", C1.C1Preview.AlignHorzEnum.Left, true);

			body.Cols[1].Width = "20mm";
			management.BodyDocument(body, 0, 1, "Anzahl", C1.C1Preview.AlignHorzEnum.Right, false);
			body.Cols[2].Width = "20mm";
			management.BodyDocument(body, 0, 2, " ", C1.C1Preview.AlignHorzEnum.Right, false);
			body.Cols[3].Width = "20mm";
			management.BodyDocument(body, 0, 3, "Summe", C1.C1Preview.AlignHorzEnum.Right, false);

			// Column 0 was set to 0mm so it adds nothing to this sum; it then receives the
			// remaining width. For example, a usable width of 180 and three 20mm columns give a
			// sum of 60, so column 0 becomes 120mm.
			double joinWidth = 0;
			for (int i = 0; i < body.Cols.Count; i++)
			{
				joinWidth += body.Cols[i].Width.Value;
			}
			body.Cols[0].Width = (tableWidth - joinWidth).ToString() + "mm";
		}

		private void DruckZaehlprotokollBody(C1.C1Preview.RenderTable body)
		{
			// r starts at 1 and is incremented before the first row, so row 1 stays empty under
			// the heading, the fifteen denomination rows fill rows 2 to 16, and the total lands in
			// row 17.
			int r = 1;
			// dGesamt is summed here from the printed counts, separately from
			// GetSummeZaehlprotokoll used in the grid and the report table.
			decimal dGesamt = 0;

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 500 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein500.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			// Each line shows the count, "Stück =" and the count times the face value; for example
			// 3 notes of 500 print an amount of 1500 with the current culture's group and decimal
			// separators.
			management.BodyDocument(body, r, 3, (kassenbericht.Schein500 * 500).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein500 * 500);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 200 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein200.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Schein200 * 200).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein200 * 200);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 100 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein100.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Schein100 * 100).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein100 * 100);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 50 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein50.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Schein50 * 50).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein50 * 50);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 20 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein20.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Schein20 * 20).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein20 * 20);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 10 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein10.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Schein10 * 10).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein10 * 10);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Scheine 5 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Schein5.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Schein5 * 5).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Schein5 * 5);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 2 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze2.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze2 * 2).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += (kassenbericht.Muenze2 * 2);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 1 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze1.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, kassenbericht.Muenze1.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			// The 1 € line uses the count itself as the amount, since the face value is 1.
			dGesamt += kassenbericht.Muenze1;

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 0,50 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze50.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			// Coin values below 1 € are multiplied as double and converted to decimal for the
			// total; for example 7 coins of 0.50 give 3.5.
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze50 * 0.50).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += Convert.ToDecimal(kassenbericht.Muenze50 * 0.50);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 0,20 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze20.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze20 * 0.20).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += Convert.ToDecimal(kassenbericht.Muenze20 * 0.20);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 0,10 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze10.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze10 * 0.10).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += Convert.ToDecimal(kassenbericht.Muenze10 * 0.10);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 0,05 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze05.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze05 * 0.05).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += Convert.ToDecimal(kassenbericht.Muenze05 * 0.05);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 0,02 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze02.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze02 * 0.02).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += Convert.ToDecimal(kassenbericht.Muenze02 * 0.02);

			r++;
			management.BodyDocument(body, r, 0, "Anzahl Münzen 0,01 €", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenbericht.Muenze01.ToString("0"), C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "Stück =", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, (kassenbericht.Muenze01 * 0.01).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			dGesamt += Convert.ToDecimal(kassenbericht.Muenze01 * 0.01);

			r++;
			management.BodyDocument(body, r, 0, "Summe Zählprotokoll", C1.C1Preview.AlignHorzEnum.Left, true);
			management.BodyDocument(body, r, 1, " ", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, " ", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, dGesamt.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, true);
			// The closing total row is bold in columns 0 and 3 and boxed with borders.
			body.RowGroups[r, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
		}
		#endregion

		#region Druck Kassenbericht
		private void DruckKassenberichtHeader(C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable body)
		{
			// Rows 1 to 5 are blank spacer rows, row 6 is the bold boxed heading, and row 0 stays
			// unused. Column 0 takes the usable width minus the 20mm amount column, so 180 gives
			// 160mm.
			int r = 0;
			int tableWidth = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

			body.CellStyle.Spacing.All = "1mm";
			body.Cols[0].Width = (tableWidth - 20) + "mm";
			body.Cols[1].Width = "20mm";

			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, "Kassenbericht", C1.C1Preview.AlignHorzEnum.Left, true);
			management.BodyDocument(body, r, 1, "Betrag", C1.C1Preview.AlignHorzEnum.Right, true);
			body.RowGroups[r, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
		}

		private void DruckKassenberichtBody(C1.C1Preview.RenderTable body)
		{
			// Continues after the last header row, so the first body row is 7.
			int r = body.Rows.Count - 1;
			// The previous day's closing stock is the period's opening balance plus eaVortag[0]
			// minus eaVortag[1].
			decimal dBestandVortag = management.ZeitraumDaten.Anfangsbestand + eaVortag[0] - eaVortag[1];
			// Counted total minus the previous stock, plus Betriebsausgaben and BarEntnahmen,
			// minus BarEinlagen; Tageseinnahme then subtracts Rechnungen. For example, a count of
			// 1500, a previous stock of 1000, 50 expenses, 200 withdrawals and 100 deposits give
			// 650, and with 150 of Rechnungen the result is 500. Both results depend only on the
			// other fields, so printing again gives the same figures.
			kassenberichtsumme.Tageslosung = management.GetSummeZaehlprotokoll(kassenbericht) - (management.ZeitraumDaten.Anfangsbestand + eaVortag[0] - eaVortag[1]) +
				kassenberichtsumme.Betriebsausgaben + kassenberichtsumme.BarEntnahmen - kassenberichtsumme.BarEinlagen;
			kassenberichtsumme.Tageseinnahme = kassenberichtsumme.Tageslosung - kassenberichtsumme.Rechnungen;

			// The rows follow the formula above term by term; the rows for BarEinlagen and
			// Rechnungen get a bottom rule before each subtotal, and the last row is bold and
			// boxed.
			r++;
			management.BodyDocument(body, r, 0, "Geldbestand am Ende des Geschäftstages (lt. Zählprotokoll)", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, management.GetSummeZaehlprotokoll(kassenbericht).ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);

			r++;
			management.BodyDocument(body, r, 0, "- Geldbestand am Ende des Vortages", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, dBestandVortag.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);

			r++;
			management.BodyDocument(body, r, 0, "+ Am Geschäftstag aus dem Geldbestand getätigte Betriebsausgaben", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenberichtsumme.Betriebsausgaben.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);

			r++;
			management.BodyDocument(body, r, 0, "+ Am Geschäftstag aus dem Geldbestand getätigte Barentnahmen/Geldtransfers", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenberichtsumme.BarEntnahmen.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);

			r++;
			management.BodyDocument(body, r, 0, "- Am Geschäftstag in dem Geldbestand getätigte Bareinlagen/Geldtransfers", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenberichtsumme.BarEinlagen.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			body.RowGroups[r, 1].Style.Borders.Bottom = C1.C1Preview.LineDef.Default;

			r++;
			management.BodyDocument(body, r, 0, "Tageslosung", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenberichtsumme.Tageslosung.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);

			r++;
			management.BodyDocument(body, r, 0, "- Am Geschäftstag bar vereinnahmte Beträge von bereits versteuerten Rechnungen", C1.C1Preview.AlignHorzEnum.Left, false);
			management.BodyDocument(body, r, 1, kassenberichtsumme.Rechnungen.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
			body.RowGroups[r, 1].Style.Borders.Bottom = C1.C1Preview.LineDef.Default;

			r++;
			management.BodyDocument(body, r, 0, "Steuerpflichtige Tageskasseneinnahmen (brutto)", C1.C1Preview.AlignHorzEnum.Left, true);
			management.BodyDocument(body, r, 1, kassenberichtsumme.Tageseinnahme.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, true);
			body.RowGroups[r, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
		}

		private void DruckKassenberichtUnterschrift(C1.C1Preview.RenderTable body)
		{
			// Five blank rows come first, with a bottom border under the fifth in the 30mm column
			// as the signature line, followed by the centred caption one row below; column 1 stays
			// empty.
			int r = 0;

			body.CellStyle.Spacing.All = "1mm";
			body.Cols[0].Width = "30mm";
			body.Cols[1].Width = "50mm";


			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			r++;
			management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
			body.Cells[r, 0].Style.Borders.Bottom = C1.C1Preview.LineDef.Default;

			r++;
			management.BodyDocument(body, r, 0, "(Unterschrift)", C1.C1Preview.AlignHorzEnum.Center, false);
		}

		private void DruckKassenberichtBewegungenHeader(C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable body)
		{
			// Only columns are defined here, and DruckkassenberichtBewegungBody adds the rows. The
			// tax key, account, cost centre and cost unit columns shrink to 0mm when the matching
			// setting is off, and column 6, the text, takes the remaining width.
			int tableWidth = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

			body.CellStyle.Spacing.All = "1mm";
			body.Cols[0].Width = "15mm";
			body.Cols[1].Width = "20mm";
			if (management.Einstellungen.MitKonten)
			{
				body.Cols[2].Width = "10mm";
				body.Cols[3].Width = "15mm";
			}
			else
			{
				body.Cols[2].Width = "0mm";
				body.Cols[3].Width = "0mm";
			}
			body.Cols[4].Width = management.Einstellungen.MitKostenstellen ? "15mm" : "0mm";
			body.Cols[5].Width = management.EinstellungenMitKostentraeger ? "15mm" : "0mm";

			// The loop covers columns 0 to 5, the only ones set so far. For example, a usable
			// width of 180 with every option on sums to 90 and leaves 90mm for the text; without
			// accounts the sum is 65, which leaves 115mm.
			double joinWidth = 0;
			for (int i = 0; i < body.Cols.Count; i++)
			{
				joinWidth += body.Cols[i].Width.Value;
			}
			body.Cols[6].Width = (tableWidth - joinWidth).ToString() + "mm";
		}

		private void DruckkassenberichtBewegungBody(C1.C1Preview.RenderTable body, KassenberichtBewegung art)
		{
			// For the first section the table has no rows yet, so r starts at -1 and the title
			// lands in row 0; later sections first add a blank spacer row.
			int r = body.Rows.Count - 1;

			if (body.Rows.Count > 1)
			{
				r++;
				management.BodyDocument(body, r, 0, " ", C1.C1Preview.AlignHorzEnum.Right, false);
			}

			r++;
			// The title cell spans six of the seven columns, everything except the text column.
			body.Cells[r, 0].SpanCols = body.Cols.Count - 1;

			switch (art)
			{
				case KassenberichtBewegung.Betriebsausgaben:
					management.BodyDocument(body, r, 0, "Betriebsausgaben", C1.C1Preview.AlignHorzEnum.Left, true);
					break;
				case KassenberichtBewegung.Barentnahmen:
					management.BodyDocument(body, r, 0, "Barentnahmen", C1.C1Preview.AlignHorzEnum.Left, true);
					break;
				case KassenberichtBewegung.Bareinlagen:
					management.BodyDocument(body, r, 0, "Bareinlagen", C1.C1Preview.AlignHorzEnum.Left, true);
					break;
				case KassenberichtBewegung.Rechnungen:
					management.BodyDocument(body, r, 0, "Bar vereinnahmte Beträge von bereits versteuerten Rechnungen", C1.C1Preview.AlignHorzEnum.Left, true);
					break;
				// A kind outside the four cases gets an empty title row.
				default:
					break;
			}

			r++;
			// The column heading row is boxed; columns collapsed to 0mm still receive their
			// heading text, but at zero width.
			management.BodyDocument(body, r, 0, "Datum", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 1, "Betrag", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 2, "St", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 3, "Konto", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 4, "Solmerex", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 5, "Ktr", C1.C1Preview.AlignHorzEnum.Right, false);
			management.BodyDocument(body, r, 6, "Text", C1.C1Preview.AlignHorzEnum.Left, false);
			body.RowGroups[r, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;

			// Only movements of the requested kind are printed, and every row shows the selected
			// report's day and month. The lookup methods return arrays, of which only the first
			// element is printed; the two GetSolmerexKtrFuerAnzeige calls differ in the id passed
			// and the bool flag.
			foreach (KassenBerichtBewegung kbb in kassenberichtbewegungen)
			{
				if (kbb.Art == art)
				{
					r++;
					management.BodyDocument(body, r, 0, kassenbericht.Datum.ToString("dd.MM."), C1.C1Preview.AlignHorzEnum.Right, false);
					management.BodyDocument(body, r, 1, kbb.Betrag.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Right, false);
					string[] steuer = management.GetSteuerschluesselFuerAnzeige(kbb.SteuerschluesselId);
					management.BodyDocument(body, r, 2, steuer[0], C1.C1Preview.AlignHorzEnum.Right, false);
					string[] konto = management.GetKontoFuerAnzeige(kbb.GegenkontoId);
					management.BodyDocument(body, r, 3, konto[0], C1.C1Preview.AlignHorzEnum.Right, false);
					string[] solmerex = management.GetSolmerexKtrFuerAnzeige(kbb.KostenstelleId, false);
					management.BodyDocument(body, r, 4, solmerex[0], C1.C1Preview.AlignHorzEnum.Right, false);
					string[] ktr = management.GetSolmerexKtrFuerAnzeige(kbb.KostentraegerId, true);
					management.BodyDocument(body, r, 5, ktr[0], C1.C1Preview.AlignHorzEnum.Right, false);
					management.BodyDocument(body, r, 6, kbb.Bewegungstext, C1.C1Preview.AlignHorzEnum.Left, false);
				}
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			// components holds the context menu and the tooltip, so disposing it releases both
			// before the base form is disposed.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton druckToolStripButton;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
		private System.Windows.Forms.TextBox kasseTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox datumTextBox;
		private System.Windows.Forms.TextBox summeTextBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button bewegungenButton;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.PictureBox fibuPictureBox;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.PictureBox druckPictureBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolStripButton loeschenToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripButton endgueltigToolStripButton;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem korrekturMenuItem;

		/// <summary>
		/// Sets up the grid as read-only, with whole-row selection, no sorting and one fixed row,
		/// and loads its column layout and styles from resources; KeyPreview lets OnKeyUp see
		/// Escape.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KassenberichtUebersichtForm));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.loeschenToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.endgueltigToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.druckToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.fibuPictureBox = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			this.druckPictureBox = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.bewegungenButton = new System.Windows.Forms.Button();
			this.datumTextBox = new System.Windows.Forms.TextBox();
			this.summeTextBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.kasseTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.korrekturMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fibuPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.druckPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.loeschenToolStripButton,
				this.endgueltigToolStripButton,
				this.toolStripSeparator1,
				this.druckToolStripButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(671, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// loeschenToolStripButton
			// 
			this.loeschenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.loeschenToolStripButton.Image = Images.doc_delete;
			this.loeschenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.loeschenToolStripButton.Name = "loeschenToolStripButton";
			this.loeschenToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.loeschenToolStripButton.Text = "Löschen Zählprotokoll";
			this.loeschenToolStripButton.Visible = false;
			this.loeschenToolStripButton.Click += new System.EventHandler(this.loeschenToolStripButton_Click);
			// 
			// endgueltigToolStripButton
			// 
			this.endgueltigToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.endgueltigToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("endgueltigToolStripButton.Image")));
			this.endgueltigToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.endgueltigToolStripButton.Name = "endgueltigToolStripButton";
			this.endgueltigToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.endgueltigToolStripButton.Text = "Ändern Status auf 'nicht Endgültig'";
			this.endgueltigToolStripButton.Click += new System.EventHandler(this.endgueltigToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// druckToolStripButton
			// 
			this.druckToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.druckToolStripButton.Image = Images.printer;
			this.druckToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.druckToolStripButton.Name = "druckToolStripButton";
			this.druckToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.druckToolStripButton.Text = "Druck Kassenbericht";
			this.druckToolStripButton.Click += new System.EventHandler(this.druckToolStripButton_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripStatusLabel1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 340);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(671, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
			this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// fibuPictureBox
			// 
			this.fibuPictureBox.Image = Images.Checkmark;
			this.fibuPictureBox.Location = new System.Drawing.Point(97, 132);
			this.fibuPictureBox.Name = "fibuPictureBox";
			this.fibuPictureBox.Size = new System.Drawing.Size(16, 20);
			this.fibuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.fibuPictureBox.TabIndex = 35;
			this.fibuPictureBox.TabStop = false;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 135);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 13);
			this.label7.TabIndex = 34;
			this.label7.Text = "Fibuübernahme";
			// 
			// druckPictureBox
			// 
			this.druckPictureBox.Image = Images.Checkmark;
			this.druckPictureBox.Location = new System.Drawing.Point(97, 106);
			this.druckPictureBox.Name = "druckPictureBox";
			this.druckPictureBox.Size = new System.Drawing.Size(16, 20);
			this.druckPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.druckPictureBox.TabIndex = 33;
			this.druckPictureBox.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 109);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 13);
			this.label2.TabIndex = 32;
			this.label2.Text = "Druck endgültig";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(168, 83);
			this.label15.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(13, 13);
			this.label15.TabIndex = 31;
			this.label15.Text = "€";
			// 
			// bewegungenButton
			// 
			this.bewegungenButton.Location = new System.Drawing.Point(187, 78);
			this.bewegungenButton.Name = "bewegungenButton";
			this.bewegungenButton.Size = new System.Drawing.Size(30, 23);
			this.bewegungenButton.TabIndex = 30;
			this.bewegungenButton.Text = "...";
			this.toolTip1.SetToolTip(this.bewegungenButton, "Anzeigen Kassenberichtbewegungen");
			this.bewegungenButton.UseVisualStyleBackColor = true;
			this.bewegungenButton.Click += new System.EventHandler(this.bewegungenButton_Click);
			// 
			// datumTextBox
			// 
			this.datumTextBox.Location = new System.Drawing.Point(97, 54);
			this.datumTextBox.Name = "datumTextBox";
			this.datumTextBox.ReadOnly = true;
			this.datumTextBox.Size = new System.Drawing.Size(120, 20);
			this.datumTextBox.TabIndex = 29;
			this.datumTextBox.TabStop = false;
			// 
			// summeTextBox
			// 
			this.summeTextBox.Location = new System.Drawing.Point(97, 80);
			this.summeTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.summeTextBox.Name = "summeTextBox";
			this.summeTextBox.ReadOnly = true;
			this.summeTextBox.Size = new System.Drawing.Size(71, 20);
			this.summeTextBox.TabIndex = 28;
			this.summeTextBox.TabStop = false;
			this.summeTextBox.Text = "0,00";
			this.summeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(9, 83);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(80, 13);
			this.label8.TabIndex = 27;
			this.label8.Text = "Kassenbestand";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 57);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Datum";
			// 
			// kasseTextBox
			// 
			this.kasseTextBox.Location = new System.Drawing.Point(97, 28);
			this.kasseTextBox.Name = "kasseTextBox";
			this.kasseTextBox.ReadOnly = true;
			this.kasseTextBox.Size = new System.Drawing.Size(120, 20);
			this.kasseTextBox.TabIndex = 7;
			this.kasseTextBox.TabStop = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 31);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(69, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Kassenkonto";
			// 
			// grid
			// 
			this.grid.AllowEditing = false;
			this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grid.AutoGenerateColumns = false;
			this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			this.grid.ContextMenuStrip = this.contextMenuStrip;
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.ExtendLastCol = true;
			this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.grid.Location = new System.Drawing.Point(12, 158);
			this.grid.Name = "grid";
			this.grid.ReselectWithRightMouse = true;
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.grid.ShowSort = false;
			this.grid.Size = new System.Drawing.Size(647, 179);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 9;
			this.grid.Tree.Column = 1;
			this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;
			this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.korrekturMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(160, 26);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// korrekturMenuItem
			// 
			this.korrekturMenuItem.Name = "korrekturMenuItem";
			this.korrekturMenuItem.Size = new System.Drawing.Size(159, 22);
			this.korrekturMenuItem.Text = "Korrekturverlauf";
			this.korrekturMenuItem.Click += new System.EventHandler(this.korrekturMenuItem_Click);
			// 
			// KassenberichtUebersichtForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(671, 362);
			this.Controls.Add(this.fibuPictureBox);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.druckPictureBox);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.kasseTextBox);
			this.Controls.Add(this.bewegungenButton);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.datumTextBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.summeTextBox);
			this.Controls.Add(this.label8);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(450, 400);
			this.Name = "KassenberichtUebersichtForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Kassenberichtübersicht";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.fibuPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.druckPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
