/*
 * Drives the count-protocol (Zählprotokoll) and cash-book side of the cash-book entry form: it
 * decides whether bookings may be entered for the chosen date, saves and prints the cash count,
 * and forwards the remaining toolbar actions. The main path starts at the save button, which first
 * prints the protocol as a final document and then persists it, so the document id and page number
 * set during printing are stored with it. Page numbers continue a running counter kept in
 * management.ZeitraumDaten.Kassenbericht, which a final print advances and saves. The print is
 * built from a header table, a body table with one row per denomination and a separate signature
 * table. The current protocol lives in the shared field zaehlprotokoll, which the cancel handler
 * clears and reloads.
 */
using C1.C1Preview;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Core.UI.Abstractions;
using Vallalia.Data.Datatypes;
using Vallalia.Data.Interfaces;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Rechnungswesen.Query;
using Vallalia.Data.Stammdaten;
using Vallalia.Fibu.Payments.UI;
using Vallalia.Rechnungswesen.Lib;
using DrariRia;
using System;
using System.Data.Common;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	internal partial class ErfassenKassenbuchForm : PositionedForm, System.Windows.Interop.IWin32Window
	{
		/// <summary>
		/// Recomputes erfassenErlaubt and the error text on label2, then refreshes the info labels.
		/// The checks run in a fixed order and only the first one that fails sets its message, so a
		/// future date hides any lock or balance problem for the same day.
		/// </summary>
		private void UpdateDatumEndgueltigBis()
		{
			// Start from "allowed" with no error, so a date that passes every check clears an
			// earlier error.
			erfassenErlaubt = true;
			errorProvider1.SetError(label2, "");
			DateTime datumBuchungenBis = management.DatumBuchungenBis;
			// Comparing with tomorrow at midnight lets any time on today's date pass; for example,
			// 23:59 today is allowed and 00:00 tomorrow is not.
			if (management.Datum >= DateTime.Today.AddDays(1.0))
			{
				erfassenErlaubt = false;
				errorProvider1.SetError(label2, "Es können keine Buchungen in der Zukunft erfasst werden.");
			}
			else if (management.DatumEndgueltigBis >= dateTimePicker1.Value)
			{
				erfassenErlaubt = false;
				errorProvider1.SetError(label2, string.Format("Die Buchungen wurden bis einschließlich {0} mit dem Übernahmekennzeichen versehen und können nicht mehr verändert werden.", management.DatumEndgueltigBis.ToShortDateString()));
			}
			else if (management.DatumInFibuBis >= dateTimePicker1.Value)
			{
				erfassenErlaubt = false;
				errorProvider1.SetError(label2, string.Format("Die Buchungen wurden bis einschließlich {0} in die Finanzbuchhaltung übernommen und können nicht mehr verändert werden.", management.DatumInFibuBis.ToShortDateString()));
			}
			else if (datumBuchungenBis != DateTime.MinValue && datumBuchungenBis < dateTimePicker1.Value && management.ZeitraumDaten.Anfangsbestand + management.Einnahmen - management.Ausgaben < 0m)
			{
				erfassenErlaubt = false;
				errorProvider1.SetError(label2, "Der Kassenbestand bis einschließlich " + datumBuchungenBis.ToShortDateString() + " weist einen Minusbetrag auf.");
			}
			else if (!management.CheckZaehlprotokollIntervall(management.Datum, out var datumBis, out var meldung) && datumBis < dateTimePicker1.Value)
			{
				erfassenErlaubt = false;
				errorProvider1.SetError(label2, meldung);
			}
			// The result switches the entry panel and the account, Solmerex and Ktr panels
			// together.
			panel2.Enabled = erfassenErlaubt;
			currentKontoPanel.Enabled = (currentSolmerexPanel.Enabled = (currentKtrPanel.Enabled = erfassenErlaubt));
			infoKasseLabel.Text = "Info zu " + management.Kassenkonto.Kontonummer + " (" + management.Kassenkonto.BezeichnungFibu + ") von " + management.Wirtschaftsjahr.Beginndatum.ToString("dd.MM.yyyy") + " bis " + management.Wirtschaftsjahr.Endedatum.ToString("dd.MM.yyyy") + ":";
			// DateTime.MinValue means "no date", so every info field shows "N/A" in that case.
			infoBuchungBisLabel.Text = ((datumBuchungenBis == DateTime.MinValue) ? "N/A" : datumBuchungenBis.ToShortDateString());
			KassenBericht letztenKassenbericht = management.GetLetztenKassenbericht();
			infoZaehllabel.Text = ((letztenKassenbericht != null && letztenKassenbericht.Datum != DateTime.MinValue) ? letztenKassenbericht.Datum.ToShortDateString() : "N/A");
			infoBuchungEndLabel.Text = ((management.DatumEndgueltigBis == DateTime.MinValue) ? "N/A" : management.DatumEndgueltigBis.ToShortDateString());
			infoBuchungUeberLabel.Text = ((management.DatumInFibuBis == DateTime.MinValue) ? "N/A" : management.DatumInFibuBis.ToShortDateString());
		}

		/// <summary>
		/// Save and cancel become usable as soon as the count sum changes, but only while a
		/// protocol is loaded.
		/// </summary>
		private void zaehlprotokollUserControl_SummeChanged(decimal obj)
		{
			zaehlprotokollSaveButton.Enabled = (zaehlprotokollCancelButton.Enabled = zaehlprotokoll != null);
		}

		/// <summary>
		/// Nothing happens unless CheckKassenBerichtChanged returns false for the current protocol.
		/// </summary>
		private void zaehlprotokollSaveButton_Click(object sender, EventArgs e)
		{
			if (!management.CheckKassenBerichtChanged(new KassenBericht[] { zaehlprotokoll }))
			{
				// Printing must come first: the final print sets DokumentId and Seite on
				// zaehlprotokoll, which SaveKassenBerichtInt then stores.
				DruckZaehlprotokoll(endgueltig: true);
				management.SaveKassenBerichtInt(zaehlprotokoll, true);
				// Reports the change using the date of the latest report as read back after
				// saving.
				management.OnBuchungenChanged(management.GetLetztenKassenbericht().Datum);
				// Reuses the cancel logic to drop the saved object and load the protocol again for
				// the same date.
				zaehlprotokollCancelButton.PerformClick();
			}
		}

		/// <summary>
		/// Discards the in-memory protocol and reloads it for its date.
		/// </summary>
		private void zaehlprotokollCancelButton_Click(object sender, EventArgs e)
		{
			// The date is read before the field is nulled, because it is needed to reload.
			DateTime datum = zaehlprotokoll.Datum;
			zaehlprotokoll = null;
			InitZaehlprotokoll(datum);
		}

		/// <summary>
		/// Copies the cash counts of the report stored in the button's Tag into the current
		/// protocol.
		/// </summary>
		private void zaehlprotokollVortagButton_Click(object sender, EventArgs e)
		{
			KassenBericht kasb = zaehlprotokollVortagButton.Tag as KassenBericht;
			if (kasb == null || zaehlprotokoll == null)
			{
				return;
			}
			// Only asks for confirmation when the current count totals more than zero; an empty
			// count is overwritten without asking.
			if (management.GetSummeZaehlprotokoll(zaehlprotokoll) > 0m)
			{
				DialogResult dialogResult = MessageBox.Show(this, "Möchten Sie die aktuellen Werte wirklich mit den Werten aus dem letzten Zählprotokoll überschreiben?", "Werte überschreiben", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult != DialogResult.Yes)
				{
					return;
				}
			}
			zaehlprotokoll.CopyKassenbestand(kasb);
		}

		/// <summary>
		/// Removes the text template from the current booking and hides the label that shows it.
		/// </summary>
		private void textbausteinLabel_Click(object sender, EventArgs e)
		{
			if (buchung != null)
			{
				buchung.TextbausteinId = 0L;
			}
			textbausteinLabel.Visible = false;
		}

		private void zaehlprotokollDruckButton_Click(object sender, EventArgs e)
		{
			DruckZaehlprotokoll(endgueltig: false);
		}

		/// <summary>
		/// Builds the count-protocol document. With endgueltig false it only opens a preview
		/// dialog. With true it stores the document and advances the page counter without showing
		/// anything.
		/// </summary>
		private void DruckZaehlprotokoll(bool endgueltig)
		{
			string[] title = new string[2]
			{
				"",
				""
			};
			title[0] = $"Zählprotokoll für Kasse {management.Kassenkonto.DisplayNummer} {management.Kassenkonto.BezeichnungFibu}";
			title[1] = "Ausdruck für den " + zaehlprotokoll.Datum.ToShortDateString();
			using C1.C1Preview.C1PrintDocument c1PrintDocument = management.InitDocument(includeTimestamp: false);
			management.HeaderDocument(c1PrintDocument, title, management.Mandant.Nummer.ToString() + " " + management.Mandant.Bezeichnung);
			management.FooterDocument(c1PrintDocument);
			RenderTable renderTable = new RenderTable(c1PrintDocument);
			DruckZaehlprotokollHeader(c1PrintDocument, renderTable);
			DruckZaehlprotokollBody(renderTable);
			c1PrintDocument.Body.Children.Add(renderTable);
			RenderTable renderTable2 = new RenderTable(c1PrintDocument);
			DruckZaehlprotokollUnterschrift(renderTable2);
			c1PrintDocument.Body.Children.Add(renderTable2);
			c1PrintDocument.Generate();
			// Pages continue the saved counter: with Kassenbericht = 12 and a two-page print, the
			// pages become 13 and 14.
			int seitenNr = management.ZeitraumDaten.Kassenbericht + 1;
			// Runs after Generate, over the pages it produced.
			foreach (Page page in c1PrintDocument.Pages)
			{
				page.PageNo = seitenNr++;
			}
			if (endgueltig)
			{
				string dokumentBezeichnung = "Zaehlprotokoll ";
				// A one-page print is named "Zaehlprotokoll Seite 13", a longer one
				// "Zaehlprotokoll von Seite 13 bis Seite 14".
				if (c1PrintDocument.Pages[0].PageNo == c1PrintDocument.Pages[c1PrintDocument.Pages.Count - 1].PageNo)
				{
					dokumentBezeichnung += $"Seite {c1PrintDocument.Pages[0].PageNo}";
				}
				else
				{
					dokumentBezeichnung += $"von Seite {c1PrintDocument.Pages[0].PageNo} bis Seite {c1PrintDocument.Pages[c1PrintDocument.Pages.Count - 1].PageNo}";
				}
				zaehlprotokoll.DokumentId = management.CreateKassenDokumentInt(c1PrintDocument, dokumentBezeichnung);
				// The counter takes the last page number (14 in the example), so the next final
				// print starts at 15, and it is saved at once.
				management.ZeitraumDaten.Kassenbericht = Convert.ToInt16(c1PrintDocument.Pages[c1PrintDocument.Pages.Count - 1].PageNo);
				management.SaveKasseZeitraumdatenInt(warnungStattInfo: true);
				// The protocol records its first page; it is persisted later by the save handler.
				zaehlprotokoll.Seite = Convert.ToInt16(c1PrintDocument.Pages[0].PageNo);
				return;
			}
			using DruckenForm druckenForm = new DruckenForm(c1PrintDocument, "Druck Zählprotokoll");
			druckenForm.ShowDialog(this);
		}

		/// <summary>
		/// Fills row 0 with the column titles and marks it as a page header, so it repeats on every
		/// page.
		/// </summary>
		private void DruckZaehlprotokollHeader(C1PrintDocument doc, RenderTable body)
		{
			// Usable width is the page width minus the left and right margins.
			int nutzbareBreite = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);
			body.RowGroups[0, 1].PageHeader = true;
			body.RowGroups[0, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
			body.CellStyle.Spacing.All = "1mm";
			body.Cols[0].Width = "70mm";
			management.BodyDocument(body, 0, 0, "Art", AlignHorzEnum.Left, bordered: false);
			body.Cols[1].Width = "20mm";
			management.BodyDocument(body, 0, 1, "Anzahl", AlignHorzEnum.Right, bordered: false);
			body.Cols[2].Width = "20mm";
			management.BodyDocument(body, 0, 2, " ", AlignHorzEnum.Right, bordered: false);
			body.Cols[3].Width = "20mm";
			management.BodyDocument(body, 0, 3, "Summe", AlignHorzEnum.Right, bordered: false);
			double spaltenBreite = 0.0;
			// Adds up the widths of the columns set so far, so the last column can take the rest.
			for (int i = 0; i < body.Cols.Count; i++)
			{
				spaltenBreite += body.Cols[i].Width.Value;
			}
			// Column 4 (Bemerkung) gets the remaining width; for example, 170 usable minus 4 × … =
			// 70+20+20+20 = 130 leaves "40mm".
			body.Cols[4].Width = (nutzbareBreite - spaltenBreite).ToString() + "mm";
			management.BodyDocument(body, 0, 4, "Bemerkung", AlignHorzEnum.Left, bordered: false);
		}

		/// <summary>
		/// Writes one row per denomination, from the 500 € note down to the 1 cent coin: label,
		/// count, "Stück =" and value, adding each value to summe. A framed total row follows.
		/// </summary>
		private void DruckZaehlprotokollBody(RenderTable body)
		{
			// Data rows start at row 2, since zeile is incremented before the first row; row 0 is
			// the header.
			int zeile = 1;
			decimal summe = default(decimal);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 500 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein500.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein500 * 500).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein500 * 500;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 200 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein200.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein200 * 200).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein200 * 200;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 100 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein100.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein100 * 100).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein100 * 100;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 50 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein50.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein50 * 50).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein50 * 50;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 20 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein20.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein20 * 20).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein20 * 20;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 10 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein10.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein10 * 10).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein10 * 10;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Scheine 5 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Schein5.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Schein5 * 5).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Schein5 * 5;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 2 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze2.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze2 * 2).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			// Values of whole-euro coins are computed by integer multiplication and then added as
			// decimal.
			summe += (decimal)(zaehlprotokoll.Muenze2 * 2);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 1 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze1.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			// For 1 € coins the count is printed directly as the value, since count × 1 equals it.
			management.BodyDocument(body, zeile, 3, zaehlprotokoll.Muenze1.ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += zaehlprotokoll.Muenze1;
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 0,50 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze50.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			// Cent coins are multiplied by a double factor; for example, 3 coins of 0,20 € give
			// 0.6, converted to decimal before adding to summe.
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze50 * 0.5).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += Convert.ToDecimal(zaehlprotokoll.Muenze50 * 0.5);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 0,20 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze20.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze20 * 0.2).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += Convert.ToDecimal(zaehlprotokoll.Muenze20 * 0.2);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 0,10 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze10.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze10 * 0.1).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += Convert.ToDecimal(zaehlprotokoll.Muenze10 * 0.1);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 0,05 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze05.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze05 * 0.05).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += Convert.ToDecimal(zaehlprotokoll.Muenze05 * 0.05);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 0,02 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze02.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze02 * 0.02).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += Convert.ToDecimal(zaehlprotokoll.Muenze02 * 0.02);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Anzahl Münzen 0,01 €", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, zaehlprotokoll.Muenze01.ToString("0"), AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, "Stück =", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, (zaehlprotokoll.Muenze01 * 0.01).ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			summe += Convert.ToDecimal(zaehlprotokoll.Muenze01 * 0.01);
			zeile++;
			management.BodyDocument(body, zeile, 0, "Summe Zählprotokoll", AlignHorzEnum.Left, bordered: false);
			management.BodyDocument(body, zeile, 1, " ", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 2, " ", AlignHorzEnum.Right, bordered: false);
			management.BodyDocument(body, zeile, 3, summe.ToString("#,###,##0.00"), AlignHorzEnum.Right, bordered: false);
			// Only the total row gets a border, which sets it apart from the denomination rows.
			body.RowGroups[zeile, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
			// If the form shows an error on label5, it is printed too: three blank rows, then the
			// message in a framed cell spanning all columns.
			if (!string.IsNullOrEmpty(errorProvider1.GetError(label5)))
			{
				for (int i = 0; i < 3; i++)
				{
					zeile++;
					management.BodyDocument(body, zeile, 0, " ", AlignHorzEnum.Left, bordered: false);
				}
				zeile++;
				management.BodyDocument(body, zeile, 0, errorProvider1.GetError(label5), AlignHorzEnum.Left, bordered: true);
				body.Cells[zeile, 0].SpanCols = body.Cols.Count;
			}
		}

		/// <summary>
		/// Builds the signature block as a separate table. Five blank rows leave space, the fifth
		/// gets a bottom border as the signature line, and "(Unterschrift)" is centred below it.
		/// </summary>
		private void DruckZaehlprotokollUnterschrift(RenderTable body)
		{
			// The first row written is row 1, since zeile is incremented before each write.
			int zeile = 0;
			body.Cols[0].Width = "30mm";
			body.Cols[1].Width = "50mm";
			zeile++;
			management.BodyDocument(body, zeile, 0, " ", AlignHorzEnum.Left, bordered: false);
			zeile++;
			management.BodyDocument(body, zeile, 0, " ", AlignHorzEnum.Left, bordered: false);
			zeile++;
			management.BodyDocument(body, zeile, 0, " ", AlignHorzEnum.Left, bordered: false);
			zeile++;
			management.BodyDocument(body, zeile, 0, " ", AlignHorzEnum.Left, bordered: false);
			zeile++;
			management.BodyDocument(body, zeile, 0, " ", AlignHorzEnum.Left, bordered: false);
			body.Cells[zeile, 0].Style.Borders.Bottom = C1.C1Preview.LineDef.Default;
			zeile++;
			management.BodyDocument(body, zeile, 0, "(Unterschrift)", AlignHorzEnum.Center, bordered: false);
		}

		private void druckButton_Click(object sender, EventArgs e)
		{
			uebernahmeControl.DruckKassenbuch();
		}

		/// <summary>
		/// After the takeover flag has been set successfully, the picker moves to the next day. Its
		/// value changes, and the locks are checked again against that date.
		/// </summary>
		private void uebernahmeButton_Click(object sender, EventArgs e)
		{
			if (uebernahmeControl.UebernahmekennzeichenSetzen())
			{
				dateTimePicker1.Value = dateTimePicker1.Value.AddDays(1.0);
			}
		}

		private void kassenkontoAuswahlButton_Click(object sender, EventArgs e)
		{
			// The null-conditional call does nothing when no handler is subscribed.
			KassenkontoAuswahlClick?.Invoke(this, EventArgs.Empty);
		}

		private void kassenkontoSettingsButton_Click(object sender, EventArgs e)
		{
			KassenkontoEinstellungenClick?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// On explicit disposal, releases the management reference and closes the documents form
		/// before the designer components are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				management = null;
				CloseDokumenteForm();
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
