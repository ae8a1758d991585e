/*
 * Lists the open cash-book entries up to a chosen end date and marks them as final, storing a
 * printed cash book for them. OnShown fills the account text, hides grid columns, sets the
 * picker's date range, lists the entries and shows the last count protocol. Each date change
 * relists entries, recomputes the cash balance and checks for a count protocol; the init flag
 * suppresses this while code itself sets picker values. Each grid row carries its KassenBuchung as
 * user data, which the tooltip, detail view, printing and marking read back. Marking first prints
 * and stores the document, stamps every listed entry with its id, saves them and moves the
 * final-until date forward.
 */
using System;
using C1.C1Preview;
using Vallalia.Interfaces;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal partial class UebernahmeKennzeichenForm : PositionedForm
    {
        /// <summary>
        /// Source of settings, entries, lookups, print helpers and persistence; the constructor
        /// rejects null.
        /// </summary>
        private KasseBaseManagement management;
        /// <summary>
        /// True while BelegenDaten or SetzenKennzeichen assign MinDate, MaxDate or Value, so the
        /// ValueChanged handler does not relist and re-check halfway through.
        /// </summary>
        private bool init;
        /// <summary>
        /// Set once entries were marked and saved; OnClosed turns it into DialogResult.OK for the
        /// caller.
        /// </summary>
        private bool gespeichert;
        /// <summary>
        /// Balance at the selected date from CheckKassensaldo; a negative value blocks the Setzen
        /// button.
        /// </summary>
        private decimal kassensaldo;
        /// <summary>
        /// Filled by BelegenZaehlprotokoll, but also overwritten by the out parameter of
        /// TryGetKassenbericht in CheckZaehlprotokoll.
        /// </summary>
        private KassenBericht kassenbericht;
        /// <summary>
        /// False after CheckZaehlprotokoll found no count protocol for the selected date; the
        /// Setzen button then re-runs the check instead of marking.
        /// </summary>
        private bool zaehlprotokollok;

        public UebernahmeKennzeichenForm(KasseBaseManagement management)
        {
            InitializeComponent();
            if (management == null)
            {
                throw new ArgumentNullException("management");
            }

            // Spring makes the status label take the strip's remaining width, so its MiddleRight
            // alignment puts the entry count at the right edge.
            toolStripStatusLabel1.Spring = true;
            this.Font = System.Drawing.SystemFonts.MessageBoxFont; 
            this.management = management;
            init = false;
            gespeichert = false;
            kassensaldo = 0;
            kassenbericht = new KassenBericht();
            zaehlprotokollok = true;
        }

        #region Methoden

        /// <summary>
        /// ControllCenter- und Mandanteneinstellungen beim Öffnen des Formulars belegen
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Runs before any data is read, then the account text, column visibility, date range
            // with listing, and finally the last count protocol display follow in this order.
            management.ShowDetailForm();

            kasseTextBox.Text = management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu;
            BelegenGrid();
            BelegenDaten(true);
            // Runs after BelegenDaten, so the field it sets replaces any value CheckZaehlprotokoll
            // left in kassenbericht during the first listing.
            BelegenZaehlprotokoll();
        }

        #region Events

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // KeyPreview is set in the designer, so Escape closes the form even while the grid has
            // focus.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape) 
            {
                this.Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Only a run that saved marks reports OK; a plain close or Escape keeps the default
            // result.
            if (gespeichert) 
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // Skipped while init is set, because BelegenDaten and SetzenKennzeichen call these
            // steps themselves after setting the range.
            if (!init)
            {
                // Listing comes first: CheckZaehlprotokoll only checks when the grid has data
                // rows, and both checks use the new picker value.
                ListenBuchungen();
                CheckKassensaldo();
                CheckZaehlprotokoll();
            }
        }

        private void setzenToolStripButton_Click(object sender, EventArgs e)
        {
            // Guard for a negative balance from CheckKassensaldo; the amount is shown with
            // "#,###,##0.00", e.g. -12.5 as "-12.50" with culture separators, and nothing is
            // marked.
            if (kassensaldo < 0)
            {
                System.Windows.Forms.MessageBox.Show(this, 
                    string.Format("Der Kassenbestand weist einen Saldo von {0} auf!\n\nBei einem Minusbestand können keine Übernahmekennzeichen gesetzt werden!", kassensaldo.ToString("#,###,##0.00")), 
                    this.Text, 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Stop);
                return;
            }

            // The check may offer to enter a protocol or move the date; the user must click again
            // afterwards, nothing is marked in this click.
            if (!zaehlprotokollok) 
            {
                CheckZaehlprotokoll();
                return;
            }

            // Only Yes marks; closing afterwards lets OnClosed report OK because SetzenKennzeichen
            // sets gespeichert.
            if (System.Windows.Forms.MessageBox.Show(this,
                string.Format("Sind Sie sicher, daß Sie alle Buchungen bis einschließlich {0} mit dem Kennzeichen 'Endgültig' markieren möchten?\n\nDie so markierten Buchungen können nicht mehr verändert werden!", dateTimePicker1.Value.ToShortDateString()),
                this.Text,
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                SetzenKennzeichen();
                this.Close();
            }
        }

        private void druckToolStripButton_Click(object sender, EventArgs e)
        {
            // false shows the document in the print dialog without storing it or advancing the
            // stored page number.
            DruckKassenbuch(false);
        }

        #region Grid

        private void grid_MouseHoverCell(object sender, EventArgs e)
        {
            // Row 0 is the header row, so only rows above 0 carry an entry in column 0's user
            // data.
            int row = grid.MouseRow;
            int col = grid.MouseCol;

            // Clears the previous tip first, so hovering a cell without a lookup value shows no
            // stale text.
            toolTip1.RemoveAll();

            if (row > 0)
            {
                // Stays empty for columns other than 4, 5 and 6, so those columns get no tip.
                string[] val = new string[2] {"", ""};
                var kassenBuchung = (KassenBuchung)grid.GetUserData(row, 0);
                if (kassenBuchung != null)
                {
                    if (col == 4)
                    {
                        val = management.GetSteuerschluesselFuerAnzeige(kassenBuchung.SteuerschluesselId);
                    } else if (col == 5) 
                    {
                        val = management.GetKontoFuerAnzeige(kassenBuchung.GegenkontoId);                        
                    } else if (col == 6) 
                    {
                        val = management.GetKostenstelleFuerAnzeige(kassenBuchung.KostenstelleId);                        
                    }

                    // The tip appears only for a non-empty code other than "0", as code and second
                    // element joined by a space.
                    if (!string.IsNullOrEmpty(val[0]) && val[0] != "0") 
                    {
                        toolTip1.SetToolTip(grid, val[0] + " " + val[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Detailanzeige beim Wechel der gewählten zeile im Grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_RowColChange(object sender, EventArgs e)
        {
            // A fresh empty entry is passed when no data row is selected (Row 0 or below), so
            // OnBuchungChanged never gets the header row's data.
            KassenBuchung kassenBuchung = new KassenBuchung();
            if (grid.Row > 0)
            {
                kassenBuchung = (KassenBuchung)grid.GetUserData(grid.Row, 0);
            }

            management.OnBuchungChanged(kassenBuchung);
        }
        
        #endregion Grid

        #endregion

        /// <summary>
        /// Grid belegen
        /// </summary>
        private void BelegenGrid()
        {
            // Without accounts the tax key, account and Solmerex columns are hidden; with accounts
            // but no cost centres only Solmerex is hidden. The names must match the columns in the
            // designer's ColumnInfo.
            if (!management.Einstellungen.MitKonten)
            {
                grid.Cols["StSchl"].Visible = false;
                grid.Cols["Konto"].Visible = false;
                grid.Cols["Solmerex"].Visible = false;
            }
            else 
            {
                if (!management.Einstellungen.MitKostenstellen)
                {
                    grid.Cols["Solmerex"].Visible = false;
                }
            }
        }

        /// <summary>
        /// Belegen der Felder
        /// </summary>
        /// <param name="belegenValue"></param>
        private void BelegenDaten(bool belegenValue)
        {
            // Held for the whole method, so the picker assignments below do not fire a second
            // listing through ValueChanged.
            init = true;

            if (belegenValue)
            {
                // Start is the day after the last final date, or the fiscal year start if nothing
                // is final yet (MinValue). Example: final until 31.03 gives 01.04.
                DateTime minDatum = management.DatumEndgueltigBis == System.DateTime.MinValue ? management.Wirtschaftsjahr.Beginndatum : management.DatumEndgueltigBis.AddDays(1);
                DateTime maxDatum = management.GetLetztesBebuchtesDatum();
                // With no booked date the range collapses to the start date; if the last booked
                // date lies before the start, the start is pulled back to it, e.g. start 01.04 and
                // last booking 28.03 give 28.03 to 28.03, keeping MinDate not above MaxDate.
                if (maxDatum == DateTime.MinValue)
                {
                    maxDatum = minDatum;
                }
                else if (minDatum > maxDatum) 
                {
                    minDatum = maxDatum;
                }

                vonDatumTextBox.Text = minDatum.ToShortDateString();
                dateTimePicker1.MinDate = minDatum;
                dateTimePicker1.MaxDate = maxDatum;
                dateTimePicker1.Value = maxDatum;
            }
            
            // Called directly because init suppresses ValueChanged while the picker was being set.
            ListenBuchungen();
            CheckKassensaldo();
            CheckZaehlprotokoll();
            // Row 0 is the header, so both buttons are enabled only when at least one entry is
            // listed.
            druckToolStripButton.Enabled = (grid.Rows.Count > 1);
            setzenToolStripButton.Enabled = (grid.Rows.Count > 1);

            init = false;
        }

        private void ListenBuchungen()
        {
            // Walks day by day from the picker's MinDate up to its current Value, inclusive.
            DateTime datum = dateTimePicker1.MinDate;
            List<KassenBuchung> kassenBuchungen;
            int row = 0;
            string[] val = new string[2] { "", "" };

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // Loads the whole date range in one call before the per-day lookups in the loop below.
            management.LesenBuchungenZuDatum(dateTimePicker1.MinDate, dateTimePicker1.Value);
            this.Cursor = System.Windows.Forms.Cursors.Default;

            // Keeps only the header row, dropping the previous listing.
            grid.Rows.Count = 1;

            while (datum <= dateTimePicker1.Value)
            {
                if (management.TryGetBuchungenFuerDatum(datum, out kassenBuchungen))
                {
                    foreach (KassenBuchung kBuchung in kassenBuchungen)
                    {
                        // Entries already marked final are skipped, so the grid and everything
                        // that reads it see only open entries.
                        if (!kBuchung.DruckEndgueltig)
                        {
                            // The tab splits the text into column 0 (weekday abbreviation and
                            // day.month, culture-dependent) and column 1 (Beleg).
                            grid.AddItem(kBuchung.Datum.ToString("ddd dd.MM") + "\t" + kBuchung.Beleg.ToString());
                            row = grid.Rows.Count - 1;
                            // The entry object is kept on column 0 of its row; tooltip, detail
                            // view, print and marking read it from there.
                            grid.SetUserData(row, 0, kBuchung);
                            // Deleted entries show only the note in column 7, yet stay listed, so
                            // they are marked and printed with their amount like the others.
                            if (kBuchung.Geloescht)
                            {
                                grid.SetData(row, 7, "Buchung wurde gelöscht!");
                            }
                            else
                            {
                                grid.SetData(row, 2, kBuchung.Betrag);
                                grid.SetData(row, 3, kBuchung.Einnahme ? "E" : "A");

                                val = management.GetSteuerschluesselFuerAnzeige(kBuchung.SteuerschluesselId);
                                grid.SetData(row, 4, Convert.ToInt16(val[0]));

								val = management.GetKontoFuerAnzeige(kBuchung.GegenkontoId);
                                grid.SetData(row, 5, val[0]);

								val = management.GetKostenstelleFuerAnzeige(kBuchung.KostenstelleId);
                                grid.SetData(row, 6, val[0]);
                                grid.SetData(row, 7, kBuchung.Buchungstext);
                            }
                        }
                    }
                }

                datum = datum.AddDays(1);
            }

            // Count excludes the header row.
            toolStripStatusLabel1.Text = string.Format("Anzahl Erfassungen: {0}", grid.Rows.Count - 1);

            // With entries, the first one is selected and the row-change handler called directly
            // so the detail view follows; with none, the detail view is left as it was.
            if (grid.Rows.Count > 1)
            {
                grid.AutoSizeCols();
                grid.Row = 1;
                grid_RowColChange(new object(), new EventArgs());
            }
        }

        private void SetzenKennzeichen()
        {
            List<KassenBuchung> kassenBuchungen = new List<KassenBuchung>();

            // Printing comes first because the stored document's id is written into every entry;
            // it also advances the stored page number.
            long id = this.DruckKassenbuch(true);
            
            // Every grid row from 1 is marked; Teilbuchungen receive the final flag but not the
            // document id.
            for (int i = 1; i < grid.Rows.Count; i++)
            {
                KassenBuchung kBuchung = (KassenBuchung)grid.GetUserData(i, 0);
                kBuchung.DruckEndgueltig = true;
                kBuchung.AufDokumentId = id;

                foreach (KassenBuchung kBuchungTeil in kBuchung.Teilbuchungen)
                {
                    kBuchungTeil.DruckEndgueltig = true;  
                }

                kassenBuchungen.Add(kBuchung);
            }

            // All marked entries are saved in one call.
            management.SaveKasseBuchungenInt(kassenBuchungen);

            management.DatumEndgueltigBis = dateTimePicker1.Value;

            // Suppresses ValueChanged while the picker range is rebuilt below.
            init = true;

            // Widening to the whole fiscal year first avoids a MinDate above the old MaxDate (e.g.
            // old max 30.04, new min 01.05), which the picker would reject.
            dateTimePicker1.MinDate = this.management.Wirtschaftsjahr.Beginndatum;
            dateTimePicker1.MaxDate = this.management.Wirtschaftsjahr.Endedatum;
            // The new start is the day after the marked end date, e.g. marked until 30.04 gives
            // 01.05.
            vonDatumTextBox.Text = (management.DatumEndgueltigBis.AddDays(1)).ToShortDateString();
            dateTimePicker1.MinDate = Convert.ToDateTime(vonDatumTextBox.Text);
            var maxDatum = management.GetLetztesBebuchtesDatum();
            // If entries are booked on or after the new start, the range ends at the last booked
            // day; otherwise MinDate, MaxDate and Value all sit on that start day.
            if (Convert.ToDateTime(vonDatumTextBox.Text) <= maxDatum)
            {
                dateTimePicker1.MaxDate = maxDatum;
                dateTimePicker1.Value = maxDatum;
            }
            else
            {
                dateTimePicker1.MaxDate = management.DatumEndgueltigBis.AddDays(1);
                dateTimePicker1.Value = management.DatumEndgueltigBis.AddDays(1);
            }

            init = false;
            // Relists with the new range without recomputing it, since belegenValue is false.
            BelegenDaten(false);
            gespeichert = true;
        }

        private void CheckKassensaldo()
        {
            // Element 0 is added and element 1 subtracted as incomes and expenses through the
            // date. Example: Anfangsbestand 500, 300 in, 900 out gives -100 and sets the error.
            decimal[] saldo = this.management.GetKassenEinnahmenAusgabenInt(dateTimePicker1.Value);
            this.kassensaldo = management.ZeitraumDaten.Anfangsbestand + saldo[0] - saldo[1];

            if (kassensaldo < 0)
            {
                this.errorProvider1.SetError(dateTimePicker1, "Der Kassenbestand darf keinen Minusbetrag aufweisen!");
            }
            else
            {
                // An empty string clears the error icon on the picker.
                this.errorProvider1.SetError(dateTimePicker1, "");
            }
        }

        private void BelegenZaehlprotokoll()
        {
            this.kassenbericht = this.management.GetLetztenKassenbericht();
            // MinValue means no protocol was found, shown as "N/A"; otherwise the full weekday and
            // date.
            if (this.kassenbericht.Datum == DateTime.MinValue)
            {
                this.zaehlprotokollTextBox.Text = "N/A";
            }
            else
            {
                this.zaehlprotokollTextBox.Text = this.kassenbericht.Datum.ToString("dddd dd.MM.yyyy");
            }
        }

        private void CheckZaehlprotokoll()
        {
            // Starts as passed and clears the picker's error; a check only runs when a protocol
            // interval is configured and entries are listed.
            this.zaehlprotokollok = true;
            this.errorProvider1.SetError(dateTimePicker1, "");
            if (this.management.Einstellungen.IntervallZaehlprotokoll != KassenZaehlprotokollIntervall.Undefiniert && grid.Rows.Count > 1)
            {
                if (!this.management.TryGetKassenbericht(dateTimePicker1.Value, out kassenbericht))
                {
                    this.zaehlprotokollok = false;
                    KassenBericht letztesKassenbericht = this.management.GetLetztenKassenbericht();
                    // A last protocol on or before the selected date (including none, as MinValue)
                    // leads to the offer to enter one for that date; a later one leads to the
                    // offer to move the date onto it.
                    if (letztesKassenbericht.Datum <= dateTimePicker1.Value)
                    {
                        this.errorProvider1.SetError(dateTimePicker1, string.Format("Für den {0} ist kein Zählprotokoll vorhanden.", dateTimePicker1.Value.ToShortDateString()));

                        if (System.Windows.Forms.MessageBox.Show(this,
                            string.Format("Für den {0} wurde noch kein Zählprotokoll erfasst.\n\nFür die Kennzeichnung der Buchungen bis zum {0} wird aber ein Zählprotokoll benötigt.\n\nSoll für den {0} ein Zählprotokoll erfasst werden?", dateTimePicker1.Value.ToShortDateString()),
                            "Prüfen Zählprotokoll",
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                        {
                            using (ZaehlprotokollForm frmZaehlProt = new ZaehlprotokollForm(this.management, dateTimePicker1.Value))
                            {
                                if (frmZaehlProt.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                                {
                                    // After a saved protocol the display is refreshed and the
                                    // check runs again, which now clears the flag if the protocol
                                    // is found.
                                    BelegenZaehlprotokoll();
                                    CheckZaehlprotokoll();
                                }
                            }
                        }
                    }
                    else
                    {
                        this.errorProvider1.SetError(dateTimePicker1, string.Format("Für den {0} ist ein Zählprotokoll vorhanden.", letztesKassenbericht.Datum.ToShortDateString()));
                        if (System.Windows.Forms.MessageBox.Show(this,
                            string.Format("Für den {0} ist ein Zählprotokoll vorhanden.\n\nSoll das Datum auf den {0} gesetzt werden?", letztesKassenbericht.Datum.ToShortDateString()),
                            "Prüfen Zählprotokoll",
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Setting Value raises ValueChanged, which relists and re-checks
                            // unless init is set.
                            dateTimePicker1.Value = letztesKassenbericht.Datum;    
                        }
 
                    }
                }
            }
        }

        /// <summary>
        /// Druck
        /// </summary>
        private long DruckKassenbuch(bool endgueltig)
        {
            // Stays 0 for a preview; only the final run returns a stored document's id.
            long returnId = 0;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            string[] umsatzHeader = new string[2] {"", ""};
            umsatzHeader[0] = string.Format("Kassenbuch für Kasse {0} {1}", this.management.Kassenkonto.DisplayNummer, this.management.Kassenkonto.BezeichnungFibu);
            // The second header line names one day when start and end date match, otherwise the
            // range from start to end.
            if (Convert.ToDateTime(vonDatumTextBox.Text) == dateTimePicker1.Value)
            {
                umsatzHeader[1] = "Ausdruck für den " + dateTimePicker1.Value.ToShortDateString();
            }
            else
            {
                umsatzHeader[1] = "Ausdruck für den Zeitraum von " + vonDatumTextBox.Text + " bis " + dateTimePicker1.Value.ToShortDateString();
            }

            //Header
            C1PrintDocument doc = this.management.InitDocument(false);
            // Header and footer come first, then the body table with its column header row, the
            // entry rows and the signature table; Generate must run before pages exist for
            // numbering.
            this.management.HeaderDocument(doc, umsatzHeader, this.management.Mandant.Nummer.ToString() + " " + this.management.Mandant.Bezeichnung);
            this.management.FooterDocument(doc);
            RenderTable body = new RenderTable(doc);
            this.DruckKassenbuchHeader(doc, body);

            //Body
            this.DruckKassenbuchBody(body);

            RenderTable footer = new RenderTable(doc);
            DruckkassenbuchUnterschrift(footer);

            doc.Body.Children.Add(body);
            doc.Body.Children.Add(footer);
            doc.Generate();

            // Pages continue the stored numbering: stored 12 and three pages give 13, 14 and 15.
            int seite = this.management.ZeitraumDaten.Seitenummer + 1;
            foreach (Page page in doc.Pages)
            {
                page.PageNo = seite++;
            }

            if (endgueltig)
            {
                string text = "Kassenbuch ";
                // One page gives "Kassenbuch Seite 13", several give "Kassenbuch von Seite 13 bis
                // Seite 15".
                if (doc.Pages[0].PageNo == doc.Pages[doc.Pages.Count - 1].PageNo)
                {
                    text += string.Format("Seite {0}", doc.Pages[0].PageNo);
                } 
                else 
                {
                    text += string.Format("von Seite {0} bis Seite {1}", doc.Pages[0].PageNo, doc.Pages[doc.Pages.Count - 1].PageNo);
                }

                returnId = this.management.CreateKassenDokumentInt(doc, text);
                // Only the final run saves the last page number, so previews do not use up page
                // numbers.
                this.management.ZeitraumDaten.Seitenummer = Convert.ToInt16(doc.Pages[doc.Pages.Count - 1].PageNo);
                this.management.SaveKasseZeitraumdatenInt();

                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                using (DruckenForm frmDrucken = new DruckenForm(doc, "Druck Kassenbuch"))
                {
                    frmDrucken.ShowDialog(this);  
                }
            }
            
            return returnId;
        }

        private void DruckKassenbuchHeader(C1PrintDocument doc, RenderTable body)
        {
            // Printable width is page width minus both margins, truncated to Int16; the text
            // column gets what is left after the other widths.
            var width = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);
            // Row 0 repeats as page header on each page, with borders.
            body.RowGroups[0, 1].PageHeader = true;
            body.RowGroups[0, 1].Style.Borders.All = LineDef.Default;
            body.CellStyle.Spacing.All = "1mm";

            body.Cols[0].Width = "15mm";
            management.BodyDocument(body, 0, 0, "Datum", AlignHorzEnum.Right);

            body.Cols[1].Width = "15mm";
            management.BodyDocument(body, 0, 1, "Beleg", AlignHorzEnum.Right);

            body.Cols[2].Width = "20mm";
            management.BodyDocument(body, 0, 2, "Einnahme", AlignHorzEnum.Right);

            body.Cols[3].Width = "20mm";
            management.BodyDocument(body, 0, 3, "Ausgabe", AlignHorzEnum.Right);

            body.Cols[4].Width = "20mm";
            management.BodyDocument(body, 0, 4, "Saldo", AlignHorzEnum.Right);
            
            // Hidden grid columns get 0mm here, so their headers are still written but take no
            // space. Example: all shown, the fixed columns sum to 130, so a width of 180 leaves 50
            // for Text.
            if (management.Einstellungen.MitKonten)
            {
                body.Cols[5].Width = "10mm";
                body.Cols[6].Width = "15mm";
                if (management.Einstellungen.MitKostenstellen)
                {
                    body.Cols[7].Width = "15mm";
                }
                else
                {
                    body.Cols[7].Width = "0mm";
                }
            }
            else
            {
                body.Cols[5].Width = "0mm";
                body.Cols[6].Width = "0mm";
                body.Cols[7].Width = "0mm";
            }

            double wideHelp = 0;
            for (int i = 0; i < body.Cols.Count; i++)
            {
                wideHelp += body.Cols[i].Width.Value;
            }
            body.Cols[8].Width = (width - wideHelp).ToString() + "mm";

            management.BodyDocument(body, 0, 5, "St", AlignHorzEnum.Right);
            management.BodyDocument(body, 0, 6, "Konto", AlignHorzEnum.Right);
            management.BodyDocument(body, 0, 7, "Ksz", AlignHorzEnum.Right);
            management.BodyDocument(body, 0, 8, "Text", AlignHorzEnum.Left);
        }

        private void DruckKassenbuchBody(RenderTable body)
        {
            // Row 0 holds the column headers; row 1 the opening balance, entries follow from row
            // 2.
            int i = 1;

            decimal saldo;
            decimal[] summeEinnahmenAusgaben = new decimal[2] {0, 0};
            string[] val = new string[2] { "", "" };
            DateTime minDatum = Convert.ToDateTime(vonDatumTextBox.Text);
            saldo = 0;

            // Opening balance is Anfangsbestand plus incomes minus expenses through the day before
            // the start, e.g. start 01.05 uses totals through 30.04.
            decimal[] saldoFirstDay = management.GetKassenEinnahmenAusgabenInt(minDatum.AddDays(-1));
            saldo = management.ZeitraumDaten.Anfangsbestand + saldoFirstDay[0] - saldoFirstDay[1];
            management.BodyDocument(body, i, 0, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 1, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 2, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 3, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 4, saldo.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, i, 5, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 6, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 7, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 8, "Saldo per Ende " + minDatum.AddDays(-1).ToShortDateString(), AlignHorzEnum.Left, true);

            // Each grid row becomes one print row with a running balance: opening 1,000.00, income
            // 200 gives 1,200.00, then expense 50 gives 1,150.00.
            for (int row = 1; row < grid.Rows.Count; row++)
            {
                KassenBuchung kBuchung = (KassenBuchung)grid.GetUserData(row, 0);

                i++;
                management.BodyDocument(body, i, 0, kBuchung.Datum.ToString("dd.MM."), AlignHorzEnum.Right);

                management.BodyDocument(body, i, 1, kBuchung.Beleg.ToString(), AlignHorzEnum.Right);

                if (kBuchung.Einnahme)
                {
                    management.BodyDocument(body, i, 2, kBuchung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right);
                    summeEinnahmenAusgaben[0] += kBuchung.Betrag;
                    saldo += kBuchung.Betrag;
                }
                else
                {
                    management.BodyDocument(body, i, 3, kBuchung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right);
                    summeEinnahmenAusgaben[1] += kBuchung.Betrag;
                    saldo -= kBuchung.Betrag;
                }
                management.BodyDocument(body, i, 4, saldo.ToString("#,###,##0.00"), AlignHorzEnum.Right);

				val = management.GetSteuerschluesselFuerAnzeige(kBuchung.SteuerschluesselId);
                management.BodyDocument(body, i, 5, val[0], AlignHorzEnum.Right);

				val = management.GetKontoFuerAnzeige(kBuchung.GegenkontoId);
                management.BodyDocument(body, i, 6, val[0], AlignHorzEnum.Right);

				val = management.GetKostenstelleFuerAnzeige(kBuchung.KostenstelleId);
                management.BodyDocument(body, i, 7, val[0], AlignHorzEnum.Right);

                management.BodyDocument(body, i, 8, kBuchung.Buchungstext, AlignHorzEnum.Left);
                body.Cells[i, 8].Style.WordWrap = true;
            }

            // Totals row with summed incomes, expenses and closing balance at the selected end
            // date, bordered like the header.
            i++;
            management.BodyDocument(body,i,0, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 1, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 2, summeEinnahmenAusgaben[0].ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, i, 3, summeEinnahmenAusgaben[1].ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, i, 4, saldo.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            management.BodyDocument(body, i, 5, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 6, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 7, "", AlignHorzEnum.Right);
            management.BodyDocument(body, i, 8, "Saldo per Ende " + dateTimePicker1.Value.ToShortDateString(), AlignHorzEnum.Left, true);
            body.RowGroups[i, 1].Style.Borders.All = LineDef.Default;            
        }

        private void DruckkassenbuchUnterschrift(RenderTable body) 
        {
            // Row 0 stays unused; rows 1 to 5 are blank spacers, row 5's bottom border forms the
            // signing line and row 6 labels it.
            int i = 0;

            body.Cols[0].Width = "30mm";
            body.Cols[1].Width = "50mm";

            i++;
            management.BodyDocument(body, i, 0, " ", AlignHorzEnum.Left);

            i++;
            management.BodyDocument(body, i, 0, " ", AlignHorzEnum.Left);

            i++;
            management.BodyDocument(body, i, 0, " ", AlignHorzEnum.Left);

            i++;
            management.BodyDocument(body, i, 0, " ", AlignHorzEnum.Left);

            i++;
            management.BodyDocument(body, i, 0, " ", AlignHorzEnum.Left);
            body.Cells[i, 0].Style.Borders.Bottom = LineDef.Default;

            i++;
            management.BodyDocument(body, i, 0, "(Unterschrift)", AlignHorzEnum.Center);
        }
        
        #endregion

    }
}
