/*
 * Shows and prints the cash-book bookings of one cash account for a date range that the user can
 * change. Showing the form sets the date pickers from the management object and calls
 * ListenBuchungen. That method computes the opening balance from the management totals, fills the
 * grid with the opening saldo row, one row per booking or sub-booking, and the closing saldo row.
 * It also stores the range and the filtered bookings in fields. Changing a picker or a check box
 * lists again. Printing reads the stored range and list, so the printout always matches the last
 * listing and not unconfirmed picker values.
 */
namespace Vallalia.Rechnungswesen.Kassenbuch
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using C1.C1Preview;
    using C1.Win.C1FlexGrid;

    using Vallalia.Rechnungswesen.Properties;
    using Vallalia.Rechnungswesen;
    using Vallalia.Common;

    internal partial class UmsatzUebersichtForm : PositionedForm
    {
        /// <summary>
        /// Supplies the account, settings, fiscal year, totals and lookups for every step here; the
        /// constructor rejects null.
        /// </summary>
        private KasseBaseManagement management;
        /// <summary>
        /// True while BelegenDaten sets the pickers, so their ValueChanged events do not start a
        /// listing for each intermediate value.
        /// </summary>
        private bool init;
        /// <summary>
        /// Range of the last listing; the picker handlers compare against it to skip reloading when
        /// the value did not really change, and the print methods use it.
        /// </summary>
        private DateTime currentVonDatum;
        private DateTime currentBisDatum;
        /// <summary>
        /// Bookings of the last listing after the income/expense filter, shared by the grid fill,
        /// the status count and the printout; cleared at the start of each listing.
        /// </summary>
        private readonly List<KassenBuchung> currentListe;

        public UmsatzUebersichtForm(KasseBaseManagement management)
        {
            // The designer controls must exist before BelegenGrid hides columns below.
            this.InitializeComponent();

            this.management = management ?? throw new ArgumentNullException(nameof(management));
            this.Font = SystemFonts.MessageBoxFont;

            // Created before BelegenGrid and before any listing can run, so later Clear and
            // AddRange calls always have a list.
            this.currentListe = new List<KassenBuchung>();
            this.BelegenGrid();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Filled on Shown rather than in the constructor; Refresh paints the account before
            // the possibly slow data load starts.
            this.kasseTextBox.Text = management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu;
            this.Refresh();

            BelegenDaten();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The form sets KeyPreview, so Escape closes it even while a child control has focus.
            base.OnKeyUp(e);

            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void druckToolStripButton_Click(object sender, EventArgs e)
        {
            DruckUmsatzuebersicht();
        }

        private void vonDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // Setting MinDate, MaxDate or Value in BelegenDaten raises this event, and init
            // suppresses it there; afterwards only a real change of the date reloads.
            if (!init && this.currentVonDatum != this.vonDateTimePicker.Value)
            {
                ListenBuchungen();
            }
        }

        private void bisDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (!init && this.currentBisDatum != this.bisDateTimePicker.Value)
            {
                ListenBuchungen();
            }
        }

        private void einnahmenCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Check box changes are not guarded by init; they only fire on user input because
            // BelegenDaten never touches the check boxes.
            ListenBuchungen();
        }

        private void ausgabenCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ListenBuchungen();
        }

        private void grid_RowColChange(object sender, EventArgs e)
        {
            // Header rows and the two saldo rows carry no KassenBuchung user data, so they yield
            // null here.
            var buchung = grid.Row >= grid.Rows.Fixed ? grid.GetUserData(grid.Row, 0)as KassenBuchung : null;

            if (buchung == null)
            {
                // An empty booking is passed instead of null, so listeners of OnBuchungChanged
                // always get an object and can show blank details.
                buchung = new KassenBuchung();
            }

            management.OnBuchungChanged(buchung);
        }


        #region Private Methoden

        /// <summary>
        /// Hides grid columns for features turned off in the settings; DruckUmsatzuebersichtHeader
        /// mirrors this by giving the same columns zero width in the printout.
        /// </summary>
        private void BelegenGrid()
        {
            if (!management.Einstellungen.MitKonten)
            {
                grid.Cols["StSchl"].Visible = false;
                grid.Cols["Konto"].Visible = false;
            }

            if (!management.Einstellungen.MitPersonenkonten)
            {
                grid.Cols["Opos"].Visible = false;
            }

            if (!management.Einstellungen.MitKostenstellen)
            {
                grid.Cols["Solmerex"].Visible = false;
            }

            if (!management.EinstellungenMitKostentraeger)
            {
                grid.Cols["Ktr"].Visible = false;
            }
        }

        /// <summary>
        /// Sets the pickers to the month of the last booking date, or to the whole fiscal year when
        /// there is none, and lists once at the end.
        /// </summary>
        private void BelegenDaten()
        {
            init = true;

            var datum = this.management.DatumBuchungenBis;

            // Min and max come first so the values set below fall inside the fiscal year range.
            this.vonDateTimePicker.MinDate = this.management.Wirtschaftsjahr.Beginndatum;
            this.vonDateTimePicker.MaxDate = this.management.Wirtschaftsjahr.Endedatum;

            if (datum != DateTime.MinValue)
            {
                // Example: a DatumBuchungenBis in the middle of a 30-day month gives von = the 1st
                // of that month; the bis branch below gives the 30th, using DaysInMonth so
                // February and leap years get the right last day.
                this.vonDateTimePicker.Value = new DateTime(datum.Year, datum.Month, 1);
            }
            else
            {
                this.vonDateTimePicker.Value = this.management.Wirtschaftsjahr.Beginndatum;
            }

            this.bisDateTimePicker.MinDate = this.management.Wirtschaftsjahr.Beginndatum;
            this.bisDateTimePicker.MaxDate = this.management.Wirtschaftsjahr.Endedatum;

            if (datum != DateTime.MinValue)
            {
                this.bisDateTimePicker.Value = new DateTime(datum.Year, datum.Month,
                   DateTime.DaysInMonth(datum.Year, datum.Month));
            }
            else
            {
                this.bisDateTimePicker.Value = this.management.Wirtschaftsjahr.Endedatum;
            }

            this.Refresh();
            // Lists while init is still true, so any picker events raised meanwhile are ignored;
            // this is the only listing during initialisation.
            ListenBuchungen();

            init = false;
        }

        /// <summary>
        /// Rebuilds the grid for the current picker range and check boxes, keeping a running
        /// balance across all booking rows.
        /// </summary>
        private void ListenBuchungen()
        {
            // Stored first so the picker handlers and the print methods see the range being
            // listed.
            this.currentVonDatum = this.vonDateTimePicker.Value;
            this.currentBisDatum = this.bisDateTimePicker.Value;
            this.currentListe.Clear();
            // Redraw stays off while rows are added and is restored in finally, even when loading
            // throws.
            grid.Redraw = false;
            try
            {
                using (var status = new WorkerStatus(this.toolStripStatusLabel1, this, null))
                {
                    status.Cursor = Cursors.WaitCursor;
                    status.Text = "Erfassungen werden geladen...";

                    // res holds income in [0] and expenses in [1] for the period before the range;
                    // the one-argument call is given the day before the range start. res2 holds
                    // the same totals for the range itself.
                    var res = management.GetKassenEinnahmenAusgabenInt(this.currentVonDatum.AddDays(-1));
                    var res2 = management.GetKassenEinnahmenAusgabenInt(this.currentVonDatum, this.currentBisDatum);

                    // Opening balance = Anfangsbestand + income before − expenses before; example:
                    // 100 + 50 − 30 = 120.
                    var bestand = management.ZeitraumDaten.Anfangsbestand + res[0] - res[1];

                    this.management.LesenBuchungenZuDatum(this.currentVonDatum, this.currentBisDatum);

                    status.Text = "Erfassungen werden angezeigt...";

                    // Drops all rows but the fixed header before refilling.
                    grid.Rows.Count = 1;
                    var row = grid.AddItem(this.currentVonDatum.AddDays(-1).ToString("dd.MM.yyyy"));

                    // The opening row shows cumulative income including Anfangsbestand in column
                    // 2, prior expenses in column 3 and the balance in column 4.
                    grid.SetData(row.Index, 2, (management.ZeitraumDaten.Anfangsbestand + res[0]).ToString("#,###,##0.00"));
                    grid.SetData(row.Index, 3, res[1].ToString("#,###,##0.00"));
                    grid.SetData(row.Index, 4, bestand.ToString("#,###,##0.00"));
                    grid.SetData(row.Index, 10, $"Saldo per {this.currentVonDatum.AddDays(-1).ToString("dd.MM.yyyy")}");
                    var range = grid.GetCellRange(row.Index, 0, row.Index, grid.Cols.Count - 1);
                    range.Style = grid.Styles["Summe"];

                    var currentDatum = this.currentVonDatum;
                    // Walks day by day through the range; days without bookings return false and
                    // add nothing.
                    while (currentDatum <= this.bisDateTimePicker.Value)
                    {
                        if (this.management.TryGetBuchungenFuerDatum(currentDatum, out var list))
                        {
                            // Keeps income bookings only while Einnahmen is checked and expense
                            // bookings only while Ausgaben is checked.
                            this.currentListe.AddRange(list.Where(i =>
                                (i.Einnahme && this.einnahmenCheckBox.Checked) ||
                                (!i.Einnahme && this.ausgabenCheckBox.Checked)));
                        }

                        currentDatum = currentDatum.AddDays(1);
                    }

                    foreach (var buchung in this.currentListe)
                    {
                        // A booking with sub-bookings is shown as one row per sub-booking, with
                        // the document number written as "parent / child", and no row for the
                        // parent itself.
                        if (buchung.ContainsTeilbuchungen)
                        {
                            foreach (var tb in buchung.Teilbuchungen)
                            {
                                AddBuchungRow(tb, $"{buchung.Beleg} / {tb.Beleg}", ref bestand);
                            }
                        }
                        else
                        {
                            AddBuchungRow(buchung, buchung.Beleg.ToString(), ref bestand);
                        }
                    }

                    row = grid.AddItem(this.currentBisDatum.ToString("dd.MM.yyyy"));

                    // The closing row is computed from res and res2, not from the running balance,
                    // so it does not change with the check box filters. Continuing the example
                    // with 40 income and 10 expenses in range: 150 + 10 = 160 in column 2, 30 + 10
                    // = 40 in column 3, 120 + 40 − 10 = 150 in column 4.
                    grid.SetData(row.Index, 2, (management.ZeitraumDaten.Anfangsbestand + res[0] + res2[0]).ToString("#,###,##0.00"));
                    grid.SetData(row.Index, 3, (res[1] + res2[1]).ToString("#,###,##0.00"));
                    grid.SetData(row.Index, 4, (management.ZeitraumDaten.Anfangsbestand + res[0] - res[1] + res2[0] - res2[1]).ToString("#,###,##0.00"));
                    grid.SetData(row.Index, 10, $"Saldo per {this.currentBisDatum.ToString("dd.MM.yyyy")}");
                    range = grid.GetCellRange(row.Index, 0, row.Index, grid.Cols.Count - 1);
                    range.Style = grid.Styles["Summe"];
                }
            }
            finally
            {
                grid.Redraw = true;
            }

            // Counts each sub-booking separately, matching the number of booking rows shown.
            toolStripStatusLabel1.Text = $"Anzahl Erfassungen: {this.currentListe.Sum(i => i.ContainsTeilbuchungen ? i.Teilbuchungen.Count() : 1)}";

            if (this.currentListe.Count > 0)
            {
                grid.AutoSizeCols();
                // The opening saldo row comes right after the fixed rows, so Fixed + 1 selects the
                // first booking row and raises RowColChange.
                grid.Row = grid.Rows.Fixed + 1;
            }
        }

        /// <summary>
        /// Adds one grid row for a booking or sub-booking and carries the running balance forward
        /// through the ref parameter.
        /// </summary>
        private void AddBuchungRow(KassenBuchung buchung, string beleg, ref decimal bestand)
        {
            // The tab splits the text into the first two cells, the date and the document number.
            var row = grid.AddItem($"{buchung.Datum.ToString("dd.MM.yyyy")}{'\t'}{beleg}");
            // Stored in column 0 so grid_RowColChange can recover the booking from the selected
            // row.
            grid.SetUserData(row.Index, 0, buchung);

            // Deleted bookings show only the note in the text column and leave the running balance
            // unchanged.
            if (buchung.Geloescht)
                {
                    grid.SetData(row.Index, 10, "Buchung wurde gelöscht!");
                }
                else
                {
                    if (buchung.Einnahme)
                    {
                        grid.SetData(row.Index, 2, buchung.Betrag);
                        // Income raises and expenses lower the running balance; example: balance
                        // 120 and income of 15 gives 135 in column 4.
                        bestand = bestand + buchung.Betrag;
                    }
                    else
                    {
                        grid.SetData(row.Index, 3, buchung.Betrag);
                        bestand = bestand - buchung.Betrag;
                    }

                    grid.SetData(row.Index, 4, bestand.ToString("#,###,##0.00"));

                    var res = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                    // Each lookup returns an array whose first element is the display value
                    // written to the grid.
                    grid.SetData(row.Index, 5, Convert.ToInt16(res[0]));

                    if (buchung.ContainsTeilbuchungen)
                    {
                        // A row whose booking itself has sub-bookings shows "*" instead of a
                        // counter account.
                        grid.SetData(row.Index, 6, "*");
                    }
                    else
                    {
                        res = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                        grid.SetData(row.Index, 6, res[0]);
                    }

                    grid.SetData(row.Index, 7, buchung.OposBelegnummer);

                    res = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                    grid.SetData(row.Index, 8, res[0]);

                    res = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                    grid.SetData(row.Index, 9, res[0]);

                    grid.SetData(row.Index, 10, buchung.Buchungstext);
                }

            // FibuerfassungId above zero is checked first, so the InFibu style wins when
            // Endgueltig would also apply.
            if (buchung.FibuerfassungId > 0)
            {
                var range = grid.GetCellRange(row.Index, 0, row.Index, grid.Cols.Count - 1);
                range.Style = grid.Styles["InFibu"];
            }
            else if (buchung.DruckEndgueltig)
            {
                var range = grid.GetCellRange(row.Index, 0, row.Index, grid.Cols.Count - 1);
                range.Style = grid.Styles["Endgueltig"];
            }
        }


        /// <summary>
        /// Builds a print document for the last listed range and shows it in the print dialog.
        /// </summary>
        private void DruckUmsatzuebersicht()
        {
            Cursor = Cursors.WaitCursor;

            string[] datname = new string[] { "", "" };

            datname[0] = $"Buchungsübersicht für Kasse {this.management.Kassenkonto.DisplayNummer} {this.management.Kassenkonto.BezeichnungFibu}";

            // Equal dates give a single-day caption; otherwise the caption names both ends of the
            // range.
            if (vonDateTimePicker.Value == bisDateTimePicker.Value)
            {
                datname[1] = "Ausdruck für den " + bisDateTimePicker.Value.ToShortDateString();
            }
            else
            {
                datname[1] = "Ausdruck für den Zeitraum von " + this.vonDateTimePicker.Value.ToShortDateString() + " bis "
                             + bisDateTimePicker.Value.ToShortDateString();
            }

            var doc = this.management.InitDocument(false);

            this.management.HeaderDocument(doc, datname, this.management.Mandant.Nummer + " " + this.management.Mandant.Bezeichnung);
            this.management.FooterDocument(doc);

            // The header must be built first because it sets the column widths that the body rows
            // rely on.
            var body = new RenderTable(doc);
            DruckUmsatzuebersichtHeader(doc, body);
            DruckUmsatzuebersichtBody(body);

            doc.Body.Children.Add(body);
            // Generated before the dialog opens, and the wait cursor is reset before the modal
            // dialog takes over.
            doc.Generate();

            Cursor = Cursors.Default;

            using (var dlg = new DruckenForm(doc, "Druck Buchungsübersicht"))
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Sets the table header row, column widths and captions; the text column receives whatever
        /// printable width the other columns leave.
        /// </summary>
        private void DruckUmsatzuebersichtHeader(C1PrintDocument doc, RenderTable body)
        {
            // Printable width is page width minus both margins, truncated to a whole number.
            int breite = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value
                                         - doc.PageLayout.PageSettings.LeftMargin.Value
                                         - doc.PageLayout.PageSettings.RightMargin.Value);

            // Row 0 is marked as page header so the captions repeat on every printed page.
            body.RowGroups[0, 1].PageHeader = true;
            body.RowGroups[0, 1].Style.Borders.All = LineDef.Default;
            body.CellStyle.Spacing.All = "1mm";

            body.Cols[0].Width = "13mm";
            this.management.BodyDocument(body, 0, 0, "Datum", AlignHorzEnum.Right, false);
            body.Cols[1].Width = "15mm";
            this.management.BodyDocument(body, 0, 1, "Beleg", AlignHorzEnum.Right, false);
            body.Cols[2].Width = "20mm";
            this.management.BodyDocument(body, 0, 2, "Einnahme", AlignHorzEnum.Right, false);
            body.Cols[3].Width = "20mm";
            this.management.BodyDocument(body, 0, 3, "Ausgabe", AlignHorzEnum.Right, false);
            body.Cols[4].Width = "20mm";
            this.management.BodyDocument(body, 0, 4, "Saldo", AlignHorzEnum.Right, false);

            if (this.management.Einstellungen.MitKonten)
            {
                body.Cols[5].Width = "10mm";
                body.Cols[6].Width = "15mm";
            }
            else
            {
                // Zero width hides the account columns when accounts are turned off, the same
                // settings that hide grid columns in BelegenGrid.
                body.Cols[5].Width = "0mm";
                body.Cols[6].Width = "0mm";
            }

            body.Cols[7].Width = this.management.Einstellungen.MitPersonenkonten ? "15mm" : "0mm";
            body.Cols[8].Width = this.management.Einstellungen.MitKostenstellen ? "10mm" : "0mm";
            body.Cols[9].Width = this.management.EinstellungenMitKostentraeger ? "10mm" : "0mm";



            double wbreite = 0;
            for (int f = 0; f < body.Cols.Count; f++)
            {
                wbreite += body.Cols[f].Width.Value;
            }
            // Column 10 gets the remainder, so the table fills the printable width.
            body.Cols[10].Width = (breite - wbreite).ToString() + "mm";


            management.BodyDocument(body, 0, 5, "St", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 6, "Konto", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 7, "Opos Beleg", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 8, "Solmerex", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 9, "Ktr", AlignHorzEnum.Right, false);
            management.BodyDocument(body, 0, 10, "Text", AlignHorzEnum.Left, false);
        }

        /// <summary>
        /// Writes the opening saldo in row 1, one row per booking from row 2 on, and a closing row
        /// with totals.
        /// </summary>
        private void DruckUmsatzuebersichtBody(RenderTable body)
        {
            int row = 1;
            // Recomputes the totals with the stored range, the same way as ListenBuchungen, so the
            // running saldo starts from the same opening balance.
            var res = management.GetKassenEinnahmenAusgabenInt(this.currentVonDatum.AddDays(-1));
            var res2 = management.GetKassenEinnahmenAusgabenInt(this.currentVonDatum, this.currentBisDatum);
            var bestand = management.ZeitraumDaten.Anfangsbestand + res[0] - res[1];

            this.management.BodyDocument(body, row, 0, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 1, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 2, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 3, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 4, bestand.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            this.management.BodyDocument(body, row, 5, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 6, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 7, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 8, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 9, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 10, "Saldo per Ende " + this.currentVonDatum.AddDays(-1).ToShortDateString(), AlignHorzEnum.Left, true);

            foreach (var buchung in this.currentListe)
            {
                if (buchung.ContainsTeilbuchungen)
                {
                    foreach (var tb in buchung.Teilbuchungen)
                    {
                        // Pre-increment moves to the next row before each booking is written,
                        // following the same sub-booking rule as the grid.
                        AddBuchungRowDruck(tb, body, ++row, $"{buchung.Beleg} / {tb.Beleg}", ref bestand);
                    }
                }
                else
                {
                    AddBuchungRowDruck(buchung, body, ++row, buchung.Beleg.ToString(), ref bestand);
                }
            }

            row++;

            this.management.BodyDocument(body, row, 0, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 1, "", AlignHorzEnum.Right, false);
            // Unlike the grid's closing row, income and expenses here are the in-range totals
            // only, while the saldo is cumulative.
            this.management.BodyDocument(body, row, 2, res2[0].ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            this.management.BodyDocument(body, row, 3, res2[1].ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            this.management.BodyDocument(body, row, 4, (management.ZeitraumDaten.Anfangsbestand + res[0] - res[1] + res2[0] - res2[1]).ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, row, 5, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, row, 6, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, row, 7, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, row, 8, "", AlignHorzEnum.Right, false);
            management.BodyDocument(body, row, 9, "", AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 10, "Saldo per Ende " + this.bisDateTimePicker.Value.ToShortDateString(), AlignHorzEnum.Left, true);

            // Only the closing row gets a border, setting it off from the booking rows.
            body.RowGroups[row, 1].Style.Borders.All = LineDef.Default;
        }

        /// <summary>
        /// Prints one booking row and updates the running saldo like AddBuchungRow, but writes
        /// formatted strings for all amount cells.
        /// </summary>
        private void AddBuchungRowDruck(KassenBuchung buchung, RenderTable body, int row, string beleg, ref decimal saldo)
        {
            // The day and month are printed without the year to fit the 13 mm date column.
            this.management.BodyDocument(body, row, 0, buchung.Datum.ToString("dd.MM."), AlignHorzEnum.Right, false);
            this.management.BodyDocument(body, row, 1, beleg, AlignHorzEnum.Right, false);

            // Deleted bookings print only the note and leave the saldo unchanged.
            if (buchung.Geloescht)
                {
                    management.BodyDocument(body, row, 10, "Buchung wurde gelöscht!", AlignHorzEnum.Left, false);
                }
                else
                {
                    if (buchung.Einnahme)
                    {
                        this.management.BodyDocument(body, row, 2, buchung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right, false);
                        saldo = saldo + buchung.Betrag;
                    }
                    else
                    {
                        this.management.BodyDocument(body, row, 3, buchung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right, false);
                        saldo = saldo - buchung.Betrag;
                    }

                    this.management.BodyDocument(body, row, 4, saldo.ToString("#,###,##0.00"), AlignHorzEnum.Right, false);
                    var res = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                    this.management.BodyDocument(body, row, 5, res[0], AlignHorzEnum.Right, false);

                    if (buchung.ContainsTeilbuchungen)
                    {
                        this.management.BodyDocument(body, row, 6, "*", AlignHorzEnum.Right, false);
                    }
                    else
                    {
                        res = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                        this.management.BodyDocument(body, row, 6, res[0], AlignHorzEnum.Right, false);
                    }

                    this.management.BodyDocument(body, row, 7, buchung.OposBelegnummer, AlignHorzEnum.Right, false);
                    res = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                    this.management.BodyDocument(body, row, 8, res[0], AlignHorzEnum.Right, false);
                    res = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                    this.management.BodyDocument(body, row, 9, res[0], AlignHorzEnum.Right, false);
                    this.management.BodyDocument(body, row, 10, buchung.Buchungstext, AlignHorzEnum.Left, false);
                }

            // Long booking texts wrap inside the remaining-width text column instead of widening
            // the table.
            body.Cells[row, 10].Style.WordWrap = true;
        }

        #endregion
    }
}
