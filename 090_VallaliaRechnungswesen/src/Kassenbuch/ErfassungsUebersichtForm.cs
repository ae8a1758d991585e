/*
 * Shows the cash bookings of one day for one cash account and prints them. The management object
 * passed to the constructor supplies settings, data, lookups and print helpers. The constructor
 * hides grid columns by settings, and OnShown sets the title, the account text and the calendar
 * range with its booked days bolded. Each calendar change sets currentDatum and calls
 * BelegenErfassungsdaten, which refills currentListe, the grid and the balance boxes. Printing
 * reads currentListe and currentDatum, so it renders whatever day was last loaded. Row changes and
 * empty days report a booking to management through OnBuchungChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.C1Preview;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.KassenbuchManagement;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal partial class ErfassungsUebersichtForm : PositionedForm
    {
        /// <summary>
        /// Set once in the constructor and cleared in Dispose; the form never disposes it.
        /// </summary>
        private KasseBaseManagement management;
        /// <summary>
        /// The day on screen. Only the calendar handler sets it; loading and printing both read it.
        /// </summary>
        private DateTime currentDatum;
        /// <summary>
        /// Top-level bookings of currentDatum. A split booking stays one entry here, with its parts
        /// in Teilbuchungen. Cleared and refilled on each load.
        /// </summary>
        private readonly List<KassenBuchung> currentListe;

        public ErfassungsUebersichtForm(KasseBaseManagement management)
        {
            InitializeComponent();
            // A null management throws here, before any grid or calendar work reads it.
            this.management = management ?? throw new ArgumentNullException(nameof(management));
            Font = SystemFonts.MessageBoxFont;
            currentListe = new List<KassenBuchung>();
            // Must follow InitializeComponent, because the named grid columns come from the
            // designer's ColumnInfo, and must follow the management assignment, because it reads
            // the settings.
            BelegenGrid();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (management.Wirtschaftsjahr is not null)
            {
                // Appends the fiscal year range as "<begin> bis <end>" in short date format; with
                // no fiscal year the title stays as designed.
                Text = $"{Text} - {management.Wirtschaftsjahr.Beginndatum.ToShortDateString()} bis {management.Wirtschaftsjahr.Endedatum.ToShortDateString()}";
            }

            // Kassenkonto is read without a null check, so it must be set by the time the form is
            // shown.
            kasseTextBox.Text = $"{management.Kassenkonto.Kontonummer} {management.Kassenkonto.BezeichnungFibu}";

            BelegenKalenderdaten();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Escape) Close();
        }

        /// <summary>
        /// Runs on every resize of the panel. The calendar sits 30 pixels above the panel's top and
        /// is made 500 pixels taller than the panel, e.g. a 409 pixel panel gives 909; the panel's
        /// AutoScroll lets the overflow scroll.
        /// </summary>
        private void kalenderPanel_SizeChanged(object sender, EventArgs e)
        {
            monthCalendar1.Top = -30;
            monthCalendar1.Height = kalenderPanel.Height + 500;
        }

        #region private Methods
        private void BelegenKalenderdaten()
        {
            #region Kalenderdaten

            DateTime datum = management.DatumBuchungenBis;
            // MinValue means nothing is booked yet, so the calendar starts at the first day of the
            // fiscal year, or today when no fiscal year is set.
            if (datum == DateTime.MinValue) datum = management.Wirtschaftsjahr?.Beginndatum ?? DateTime.Today;

            // Without a fiscal year the calendar keeps its own MinDate and MaxDate.
            if (management.Wirtschaftsjahr is not null)
            {
                monthCalendar1.MinDate = management.Wirtschaftsjahr.Beginndatum;
                monthCalendar1.MaxDate = management.Wirtschaftsjahr.Endedatum;
            }
            // Comes after MinDate and MaxDate so the start date is placed within the fiscal year
            // range.
            monthCalendar1.SetDate(datum);

            // Each booked day is bolded; UpdateBoldedDates repaints once after the whole batch.
            IList<DateTime> datenBebuchung = management.GetBebuchteTage();
            foreach (DateTime item in datenBebuchung)
                monthCalendar1.AddBoldedDate(item);
            monthCalendar1.UpdateBoldedDates();
            #endregion Kalenderdaten
        }

        private void BelegenGrid()
        {
            // Columns are hidden by name, so these names must match the designer's ColumnInfo.
            // MitKonten off hides both the tax key and the account column.
            if (!management.Einstellungen.MitKonten)
            {
                grid.Cols["StSchl"].Visible = false;
                grid.Cols["Konto"].Visible = false;
            }

            if (!management.Einstellungen.MitPersonenkonten)
                grid.Cols["Opos"].Visible = false;

            if (!management.Einstellungen.MitKostenstellen)
                grid.Cols["Solmerex"].Visible = false;

            if (!management.EinstellungenMitKostentraeger)
                grid.Cols["Ktr"].Visible = false;
        }

        /// <summary>
        /// Refills everything for currentDatum: bookings, balance boxes, grid rows, status count
        /// and the print and Fibu markers.
        /// </summary>
        private void BelegenErfassungsdaten()
        {
            currentListe.Clear();

            // Shows the weekday name followed by the date, e.g. "Montag 03.06.2024" under a German
            // culture.
            datumTextBox.Text = currentDatum.ToString("dddd dd.MM.yyyy");
            Cursor = Cursors.WaitCursor;
            // Loads the one day into management first; GetBuchungenFuerDatum then reads from what
            // was loaded, so the order matters.
            management.LesenBuchungenZuDatum(currentDatum, currentDatum);
            currentListe.AddRange(management.GetBuchungenFuerDatum(currentDatum));
            Cursor = Cursors.Default;

            // Index 0 holds income and index 1 expenses. The first call covers up to the day
            // before, the second only the shown day.
            decimal[] anfangsbestand = management.GetKassenEinnahmenAusgabenInt(currentDatum.AddDays(-1));
            decimal[] saldo = management.GetKassenEinnahmenAusgabenInt(currentDatum, currentDatum);

            // Begin balance is the period's opening stock plus earlier income minus earlier
            // expenses. Example: 500 + 300 - 120 = 680; with 50 income and 30 expenses today the
            // end balance is 680 + 50 - 30 = 700.
            saldobeginnTextBox.Text = Convert.ToDecimal(management.ZeitraumDaten.Anfangsbestand + anfangsbestand[0] - anfangsbestand[1]).ToString("#,###,##0.00");
            // "#,###,##0.00" uses the current culture's separators, e.g. 1234.5 shows as
            // "1.234,50" under German settings.
            einnahmenTextBox.Text = saldo[0].ToString("#,###,##0.00");
            ausgabenTextBox.Text = saldo[1].ToString("#,###,##0.00");
            saldoEndeTextBox.Text = (management.ZeitraumDaten.Anfangsbestand + anfangsbestand[0] - anfangsbestand[1] + saldo[0] - saldo[1]).ToString("#,###,##0.00");

            // Drops every row after the first, leaving only the header row before the rows are
            // added again.
            grid.Rows.Count = 1;
            // A split booking gets no row of its own; each part gets a row whose Beleg reads
            // "parent / part", e.g. "17 / 2".
            foreach (KassenBuchung item in currentListe)
            {
                if (item.ContainsTeilbuchungen)
                {
                    foreach (KassenBuchung itemTeil in item.Teilbuchungen)
                    {
                        AddBuchungRow(itemTeil, $"{item.Beleg} / {itemTeil.Beleg}");
                    }
                }
                else AddBuchungRow(item, item.Beleg.ToString());
            }
            // Counts parts, not top-level bookings: two plain bookings plus one split booking with
            // three parts give 5.
            toolStripStatusLabel1.Text = $"Anzahl Erfassungen: {currentListe.Sum(i => i.ContainsTeilbuchungen ? i.Teilbuchungen.Count() : 1)}";

            if (currentListe.Count > 0)
            {
                grid.AutoSizeCols();
                // Selects the first data row, which can raise RowColChange and so report that
                // booking to management.
                grid.Row = grid.Rows.Fixed;
                // The day's print and Fibu markers are taken from the first booking only.
                druckPictureBox.Image = currentListe[0].DruckEndgueltig ? Images.Checkmark : Images.DeleteHS;
                fibuPictureBox.Image = currentListe[0].FibuerfassungId > 0 ? Images.Checkmark : Images.DeleteHS;

                if (currentListe[0].DruckEndgueltig)
                    toolTip1.SetToolTip(druckPictureBox, $"Die Buchungen für den {currentListe[0].Datum.ToShortDateString()} wurden bereits endgültig gedruckt!");
                else toolTip1.SetToolTip(druckPictureBox, $"Die Buchungen für den {currentListe[0].Datum.ToShortDateString()} wurden noch nicht endgültig gedruckt!");

                if (currentListe[0].FibuerfassungId > 0)
                    toolTip1.SetToolTip(fibuPictureBox, $"Die Buchungen für den {currentListe[0].Datum.ToShortDateString()} wurden bereits in die Fibu übernommen!");
                else toolTip1.SetToolTip(fibuPictureBox, $"Die Buchungen für den {currentListe[0].Datum.ToShortDateString()} wurden noch nicht in die Fibu übernommen!");
            }
            else
            {
                // With no bookings an empty booking is reported, as grid_RowColChange does when no
                // row is selected.
                KassenBuchung dummy = new();
                management.OnBuchungChanged(dummy);

                druckPictureBox.Image = Images.Help;
                toolTip1.SetToolTip(druckPictureBox, "Für dieses Datum wurden noch keine Buchungen erfasst!");

                fibuPictureBox.Image = Images.Help;
                toolTip1.SetToolTip(fibuPictureBox, "Für dieses Datum wurden noch keine Buchungen erfasst!");
            }
        }

        private void AddBuchungRow(KassenBuchung buchung, string beleg)
        {
            // The tab splits the text into column 0 (date as dd.MM) and column 1 (Beleg).
            Row row = grid.AddItem(buchung.Datum.ToString("dd.MM") + "\t" + beleg);
            // The booking is stored as user data on column 0; SelectedBuchung and the hover
            // handler read it back from there.
            grid.SetUserData(row.Index, 0, buchung);
            grid.SetData(row.Index, 2, buchung.KorrekturCount);

            // A deleted booking only shows the count of corrections and a note in the text column;
            // amount, type and lookups stay empty.
            if (buchung.Geloescht)
            {
                grid.SetData(row.Index, 10, "Buchung wurde gelöscht!");
            }
            else
            {
                // The amount is shown unsigned; column 4 gives the direction, "E" for income and
                // "A" for expense.
                grid.SetData(row.Index, 3, buchung.Betrag);
                grid.SetData(row.Index, 4, buchung.Einnahme ? "E" : "A");
                var texte = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                // texte[0] must be numeric text within Int16 range, otherwise Convert throws.
                grid.SetData(row.Index, 5, Convert.ToInt16(texte[0]));
                // A booking with parts shows "*" instead of one counter account.
                if (buchung.ContainsTeilbuchungen)
                    grid.SetData(row.Index, 6, "*");
                else
                {
                    texte = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                    grid.SetData(row.Index, 6, texte[0]);
                }

                grid.SetData(row.Index, 7, buchung.OposBelegnummer);
                texte = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                grid.SetData(row.Index, 8, texte[0]);
                texte = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                grid.SetData(row.Index, 9, texte[0]);
                grid.SetData(row.Index, 10, buchung.Buchungstext);
            }

            // The Fibu style wins over the final print style when both apply; the style spans
            // every column of the row.
            if (buchung.FibuerfassungId > 0)
            {
                var rcFibu = grid.GetCellRange(row.Index, 0, row.Index, grid.Cols.Count - 1);
                rcFibu.Style = grid.Styles["InFibu"];
            }
            else if (buchung.DruckEndgueltig)
            {
                var rcDruck = grid.GetCellRange(row.Index, 0, row.Index, grid.Cols.Count - 1);
                rcDruck.Style = grid.Styles["Endgueltig"];
            }
        }

        /// <summary>
        /// Builds the document, generates it, then shows it modally in DruckenForm. The wait cursor
        /// covers building only, not the dialog.
        /// </summary>
        private void DruckErfassungsuebersicht()
        {
            Cursor = Cursors.WaitCursor;
            string[] titel = new string[2] { "", "" };
            titel[0] = $"Erfassungsübersicht für Kasse {management.Kassenkonto.DisplayNummer} {management.Kassenkonto.BezeichnungFibu}";
            titel[1] = "Ausdruck für den " + currentDatum.ToShortDateString();

            // The caption below names "Erfassunsübersicht" as it stands in the text.
            C1PrintDocument doc = management.InitDocument(false);
            management.HeaderDocument(doc, titel, management.Mandant.Nummer + " " + management.Mandant.Bezeichnung);
            management.FooterDocument(doc);

            RenderTable body = new(doc);
            DruckErfassungsuebersichtHeader(doc, body);
            DruckErfassungsuebersichtBody(body);

            doc.Body.Children.Add(body);
            doc.Generate();

            Cursor = Cursors.Default;

            using (DruckenForm dlg = new(doc, "Druck Erfassunsübersicht"))
            {
                dlg.ShowDialog(this);
            }
        }

        private void DruckErfassungsuebersichtHeader(C1PrintDocument doc, RenderTable body)
        {
            int Breite = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);
            //Header 
            body.RowGroups[0, 1].PageHeader = true;
            // Row 0 is marked as page header, so the column titles repeat on each printed page.
            body.RowGroups[0, 1].Style.Borders.All = LineDef.Default;
            body.CellStyle.Spacing.All = "1mm";

            //0 Datum 
            body.Cols[0].Width = "13mm";
            management.BodyDocument(body, 0, 0, "Datum", AlignHorzEnum.Right, false);

            //1 Beleg 
            body.Cols[1].Width = "15mm";
            management.BodyDocument(body, 0, 1, "Beleg", AlignHorzEnum.Right, false);

            //2 Betrag 
            body.Cols[2].Width = "20mm";
            management.BodyDocument(body, 0, 2, "Einnahme", AlignHorzEnum.Right, false);

            body.Cols[3].Width = "20mm";
            management.BodyDocument(body, 0, 3, "Ausgabe", AlignHorzEnum.Right, false);

            body.Cols[4].Width = "20mm";
            management.BodyDocument(body, 0, 4, "Saldo", AlignHorzEnum.Right, false);

            //5 St - Konto
            if (management.Einstellungen.MitKonten)
            {
                body.Cols[5].Width = "10mm";
                body.Cols[6].Width = "15mm";
            }
            else
            {
                body.Cols[5].Width = "0mm";
                body.Cols[6].Width = "0mm";
            }

            //7 Opos 
            body.Cols[7].Width = (management.Einstellungen.MitPersonenkonten ? "15mm" : "0mm");
            //8 Solmerex 
            body.Cols[8].Width = (management.Einstellungen.MitKostenstellen ? "10mm" : "0mm");

            //9 Ktr 
            body.Cols[9].Width = (management.EinstellungenMitKostentraeger ? "10mm" : "0mm");

            //10 Text
            double br10 = 0;
            // Sums the widths of the table's columns; column 10 then gets what is left of Breite.
            // With all options on, columns 0 to 9 add up to 148 mm.
            for (int i = 0; i < body.Cols.Count; i++)
            {
                br10 = br10 + body.Cols[i].Width.Value;
            }
            body.Cols[10].Width = (Breite - br10).ToString() + "mm";

            management.BodyDocument(body, 0, 5, "St", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 6, "Konto", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 7, "Opos Beleg", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 8, "Solmerex", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 9, "Ktr", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 10, "Text", AlignHorzEnum.Left, false);
        }

        /// <summary>
        /// Row 1 holds the opening balance, then one row per booking or part, then a footer with
        /// the day's totals and the closing running balance.
        /// </summary>
        private void DruckErfassungsuebersichtBody(RenderTable body)
        {
            int iBodyRow = 1;
            decimal[] anfangsbestand = management.GetKassenEinnahmenAusgabenInt(currentDatum.AddDays(-1));
            decimal[] saldo = management.GetKassenEinnahmenAusgabenInt(currentDatum, currentDatum);
            // Same opening balance formula as on screen; run is then carried through every booking
            // row by reference.
            decimal run = management.ZeitraumDaten.Anfangsbestand + anfangsbestand[0] - anfangsbestand[1];

            management.BodyDocument(body, iBodyRow, 0, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 1, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 2, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 3, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 4, run.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, iBodyRow, 5, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 6, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 7, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 8, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 9, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 10, "Saldo per Ende " + currentDatum.AddDays(-1).ToShortDateString(), AlignHorzEnum.Left, true);

            foreach (KassenBuchung item in currentListe)
            {
                if (item.ContainsTeilbuchungen)
                {
                    foreach (KassenBuchung itemTeil in item.Teilbuchungen)
                    {
                        // Pre-increment puts the first booking on row 2, right after the opening
                        // balance row.
                        AddBuchungRowDruck(itemTeil, body, ++iBodyRow, $"{item.Beleg} / {itemTeil.Beleg}", ref run);
                    }
                }
                else AddBuchungRowDruck(item, body, ++iBodyRow, item.Beleg.ToString(), ref run);
            }

            //Fußzeile
            iBodyRow++;
            management.BodyDocument(body, iBodyRow, 0, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 1, "", AlignHorzEnum.Right, false);
            // Footer totals come from the stored day totals, while column 4 shows the running
            // balance built row by row.
            management.BodyDocument(body, iBodyRow, 2, saldo[0].ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, iBodyRow, 3, saldo[1].ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, iBodyRow, 4, run.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, iBodyRow, 5, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 6, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 7, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 8, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 9, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, iBodyRow, 10, "Saldo per Ende " + currentDatum.ToShortDateString(), AlignHorzEnum.Left, true);
            // Frames the footer row like the header.
            body.RowGroups[iBodyRow, 1].Style.Borders.All = LineDef.Default;
        }

        /// <summary>
        /// saldo is the running balance, shared by reference across all rows. Example: 680, then
        /// income 50 gives 730, then expense 30 gives 700. A deleted booking leaves it unchanged.
        /// </summary>
        private void AddBuchungRowDruck(KassenBuchung buchung, RenderTable body, int row, string beleg, ref decimal saldo)
        {
            management.BodyDocument(body, row, 0, buchung.Datum.ToString("dd.MM."), AlignHorzEnum.Right, false);
            management.BodyDocument(body, row, 1, beleg, AlignHorzEnum.Right, false);

            if (buchung.Geloescht)
            {
                management.BodyDocument(body, row, 10, "Buchung wurde gelöscht!", AlignHorzEnum.Left, false);
            }
            else
            {
                if (buchung.Einnahme)
                {
                    management.BodyDocument(body, row, 2, buchung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right, false);
                    saldo += buchung.Betrag;
                }
                else
                {
                    management.BodyDocument(body, row, 3, buchung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right, false);
                    saldo -= buchung.Betrag;
                }

                management.BodyDocument(body, row, 4, saldo.ToString("#,###,##0.00"), AlignHorzEnum.Right, false);

                string[] texte = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                management.BodyDocument(body, row, 5, texte[0], AlignHorzEnum.Right, false);

                if (buchung.ContainsTeilbuchungen)
                    management.BodyDocument(body, row, 6, "*", AlignHorzEnum.Right, false);
                else
                {
                    texte = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                    management.BodyDocument(body, row, 6, texte[0], AlignHorzEnum.Right, false);
                }

                management.BodyDocument(body, row, 7, buchung.OposBelegnummer, AlignHorzEnum.Right, false);
                texte = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                management.BodyDocument(body, row, 8, texte[0], AlignHorzEnum.Right, false);
                texte = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                management.BodyDocument(body, row, 9, texte[0], AlignHorzEnum.Right, false);
                management.BodyDocument(body, row, 10, buchung.Buchungstext, AlignHorzEnum.Left, false);
            }
            // Long booking texts wrap within the text column for every row, deleted ones included.
            body.Cells[row, 10].Style.WordWrap = true;
        }
        #endregion private Methods

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            DruckErfassungsuebersicht();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the reference is dropped; management belongs to the caller and is not
                // disposed here.
                management = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer wires both DateChanged and DateSelected here, so one pick can reload the
        /// day twice. With MaxSelectionCount 1, e.Start is the single chosen day.
        /// </summary>
        private void monthCalendar1_DateSelected(object sender, DateRangeEventArgs e)
        {
            currentDatum = e.Start;
            BelegenErfassungsdaten();
        }

        private void grid_MouseHoverCell(object sender, EventArgs e)
        {
            int row = grid.MouseRow;
            int col = grid.MouseCol;

            // Rows above Rows.Fixed are headers and carry no booking.
            KassenBuchung buchung = row >= grid.Rows.Fixed ? grid.GetUserData(row, 0) as KassenBuchung : null;
            string[] texte = null;

            if (buchung is not null)
            {
                // Only the tax key, account, Solmerex and Ktr columns get a lookup tooltip.
                if (col == 5)
                    texte = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                else if (col == 6)
                    texte = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                else if (col == 8)
                    texte = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                else if (col == 9)
                    texte = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
            }

            // An empty or "0" code clears the tooltip; otherwise it shows code and text, so
            // lookups must return at least two entries.
            if (texte is not null && !string.IsNullOrEmpty(texte[0]) && texte[0] != "0")
            {
                toolTip1.SetToolTip(grid, $"{texte[0]} {texte[1]}");
            }
            else toolTip1.SetToolTip(grid, string.Empty);
        }

        /// <summary>
        /// Null when the header is selected or the row carries no booking.
        /// </summary>
        private KassenBuchung SelectedBuchung => grid.Row < grid.Rows.Fixed ? null : grid.GetUserData(grid.Row, 0) as KassenBuchung;

        private void grid_RowColChange(object sender, EventArgs e)
        {
            KassenBuchung buchung = SelectedBuchung;

            // An empty booking is reported when nothing is selected, so management always gets a
            // value.
            if (buchung is null)
                buchung = new KassenBuchung();

            management.OnBuchungChanged(buchung);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            KassenBuchung buchung = SelectedBuchung;

            // Cancelling keeps the menu from opening over the header or an empty grid.
            if (buchung is null)
            {
                e.Cancel = true;
                return;
            }

            // The history entry is enabled only for bookings that have been corrected at least
            // once.
            korrekturverlaufMenuItem.Enabled = buchung.KorrekturCount > 0;
        }

        private void korrekturverlaufMenuItem_Click(object sender, EventArgs e)
        {
            KassenBuchung buchung = SelectedBuchung;

            if (buchung is not null)
                using (KorrekturuebersichtDialog dlg = new(management, buchung))
                {
                    // Modal to this form; the dialog gets the same management and the selected
                    // booking.
                    dlg.ShowDialog(this);
                }
        }
    }
}
