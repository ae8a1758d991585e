/*
 * Lists the cash book postings that are not yet final, from the first open day up to a date the
 * user picks, checks that date, and can print the cash book or mark the listed postings as final.
 * Initialize must hand over the management object before DisplayBuchungen runs, because every
 * other method reads it. DisplayBuchungen loads the last cash report, hides columns by the
 * settings, sets the date range, fills the grid and shows the count protocol date. Each data row
 * keeps its KassenBuchung as user data in column 0, and the tooltips, the row change handler,
 * printing and finalizing all read it back from there. The init flag keeps the date picker's
 * change handler quiet while BelegenDaten sets the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal partial class UebernahmeKennzeichenControl : UserControl
    {
        #region Variablendeklarationen

        /// <summary>
        /// Set only by Initialize. Every method and event handler below dereferences it without a
        /// null check.
        /// </summary>
        private KasseBaseManagement management;

        /// <summary>
        /// True only while BelegenDaten changes the picker's range and value. This stops
        /// dateTimePicker1_ValueChanged from listing and checking on each step, because
        /// BelegenDaten lists and checks once at its end.
        /// </summary>
        private bool init;
        /// <summary>
        /// Loaded by DisplayBuchungen and read only by BelegenZaehlprotokoll, so it must be fetched
        /// before that call.
        /// </summary>
        private Vallalia.Rechnungswesen.KassenBericht kassenbericht;

        #endregion

        #region Konstruktor

        public UebernahmeKennzeichenControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Initialisierung

        /// <summary>
        /// Throws ArgumentNullException for a null argument. It only stores the reference and loads
        /// nothing; DisplayBuchungen does the loading.
        /// </summary>
        public void Initialize(KasseBaseManagement management)
        {
            this.management = management ?? throw new ArgumentNullException("management");
        }

        #endregion

        #region Public functions

        /// <summary>
        /// The report must be loaded before BelegenZaehlprotokoll reads its date. The column
        /// visibility is set before BelegenDaten fills the rows.
        /// </summary>
        public void DisplayBuchungen()
        {
            kassenbericht = management.GetLetztenKassenbericht();

            BelegenGrid();
            BelegenDaten();
            BelegenZaehlprotokoll();
        } 

        /// <summary>
        /// Returns true only when the postings were flagged and saved. It returns false with no
        /// changes when the grid has no data rows, the check fails, the user declines, or
        /// management reports that the postings have changed.
        /// </summary>
        public bool UebernahmekennzeichenSetzen()
        {

            // Rows.Fixed counts the header rows, so this means there are no postings to finalize.
            if (grid.Rows.Count <= grid.Rows.Fixed)
            {
                return false;
            }

            // CheckDaten also puts its message on the error provider next to the date picker, so
            // the user sees why nothing happened.
            if (!CheckDaten())
            {
                return false;
            }


            // Any answer other than Yes stops here, before anything is printed or written.
            if (MessageBox.Show(this, "Sind Sie sicher, dass Sie alle Buchungen bis einschließlich " + dateTimePicker1.Value.ToShortDateString() + " festschreiben möchten? Diese Buchungen können nicht mehr verändert werden." + Environment.NewLine + Environment.NewLine + "Alle festgeschriebenen Buchungen können aus der vallalia Finanzbuchhaltung automatisch ohne vorherigen Export abgerufen werden.",
                                "Buchungen festschreiben",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }

            var updateBuchungen = new List<KassenBuchung>();
            long dokumentId;
            
            // Partial postings are left out of the list. Their flag is set through their parent's
            // Teilbuchungen below. Every data row was given a posting by ListenBuchungen, so the
            // cast finds one.
            for (int j = grid.Rows.Fixed; j < grid.Rows.Count; j++)
            {
                KassenBuchung buchung = (KassenBuchung)grid.GetUserData(j, 0);
                if (!buchung.IsTeilbuchung)
                {
                    updateBuchungen.Add(buchung);
                }
            }

            // When this reports a change, the method returns before the final print. No document
            // is created and nothing is flagged.
            if (management.CheckKasseBuchungenChanged(updateBuchungen))
            {
                return false;
            }

            // The final print runs first because it creates the stored document whose id is then
            // written onto each posting. It also advances the stored page counter.
            dokumentId = DruckKassenbuch(true);

            foreach (KassenBuchung buchung in updateBuchungen)
            {
                // Partial postings get the final flag below, but only the parent posting gets the
                // document id.
                buchung.DruckEndgueltig = true;
                buchung.AufDokumentId = dokumentId;

                foreach (KassenBuchung teilbuchung in buchung.Teilbuchungen)
                {
                    teilbuchung.DruckEndgueltig = true;
                }
            }

            // Moving DatumEndgueltigBis to the picked date makes BelegenDaten start the next range
            // one day later.
            management.SaveKasseBuchungenInt(updateBuchungen);
            management.DatumEndgueltigBis = dateTimePicker1.Value;

            BelegenDaten();
            return true;
        }

        /// <summary>
        /// Prints a preview only: no document is stored and no page number is advanced. It does
        /// nothing when the grid has no data rows.
        /// </summary>
        public void DruckKassenbuch()
        {
            if (grid.Rows.Count <= grid.Rows.Fixed)
            {
                return;
            }

            DruckKassenbuch(false);
        }

        #endregion

        #region Event handler

        /// <summary>
        /// The designer gave both header panels their own bold font, so they no longer follow the
        /// control's font. This rebuilds a bold font from the new control font each time it
        /// changes.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            panel1.Font = panel2.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
        }

        /// <summary>
        /// A date picked by the user refills the grid up to that date and checks it again. Changes
        /// that BelegenDaten makes are skipped through init.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            if (!init)
            {
                ListenBuchungen();
                CheckDaten();
            }
        }

        /// <summary>
        /// Shows the code and its text as a tooltip for the tax key (column 4), contra account (5),
        /// cost center (7) and Ktr (8) columns. Other columns keep the empty pair, so they show
        /// nothing. RemoveAll first clears the tip from the cell hovered before.
        /// </summary>
        private void grid_MouseHoverCell(object sender, System.EventArgs e)
        {
            int row = grid.MouseRow;
            int col = grid.MouseCol;

            toolTip1.RemoveAll();

            // Row 0 is the header row and carries no posting.
            if (row > 0)
            {
                string[] anzeige = new string[] { "", "" };
                KassenBuchung buchung = (KassenBuchung)grid.GetUserData(row, 0);

                if (buchung != null)
                {
                    if (col == 4)
                    {
                        anzeige = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                    }
                    else if (col == 5)
                    {
                        anzeige = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                    }
                    else if (col == 7)
                    {
                        anzeige = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                    }
                    else if (col == 8)
                    {
                        anzeige = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                    }

                    // An empty code or the code "0" shows no tooltip.
                    if (!String.IsNullOrEmpty(anzeige[0]) && anzeige[0] != "0")
                    {
                        toolTip1.SetToolTip(grid, anzeige[0] + " " + anzeige[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Tells management which posting is selected. When the header or no row is current, a new
        /// empty KassenBuchung is passed instead of null.
        /// </summary>
        private void grid_RowColChange(object sender, EventArgs e)
        {
            KassenBuchung buchung = new KassenBuchung();

            if (grid.Row > 0)
            {
                buchung = (KassenBuchung)grid.GetUserData(grid.Row, 0);
            }

            management.OnBuchungChanged(buchung);
        }

        #endregion

        #region Display functions

        /// <summary>
        /// Only hides columns and never shows them again, so a column hidden once stays hidden for
        /// the life of the control.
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
        /// Works out the open range. The start is the day after DatumEndgueltigBis; when nothing is
        /// final yet, it is the earliest booked day if there are postings, or else the start of the
        /// fiscal year. The end is DatumBuchungenBis, or the start when that is unset, and the
        /// start is clamped so it is never after the end. Example: final up to 31.03. and postings
        /// up to 15.04. gives a range of 01.04. to 15.04. with the picker on 15.04.
        /// </summary>
        private void BelegenDaten()
        {
            init = true;

            DateTime dtmMin;
            DateTime dtmMax;

            if (management.DatumEndgueltigBis == DateTime.MinValue)
            {
                if (management.ContainsBuchungen(DateTime.MinValue))
                {
                    dtmMin = management.GetBebuchteTage().Min();
                }
                else
                {
                    dtmMin = management.Wirtschaftsjahr.Beginndatum;
                }
            }
            else
            {
                dtmMin = management.DatumEndgueltigBis.AddDays(1);
            }

            dtmMax = management.DatumBuchungenBis;

            if (dtmMax == DateTime.MinValue)
            {
                dtmMax = dtmMin;
            }

            if (dtmMin > dtmMax)
            {
                dtmMin = dtmMax;
            }

            vonLabel.Text = dtmMin.ToShortDateString();

            // DateTimePicker throws when MinDate would be above MaxDate. So when the new start
            // lies above the current maximum, the maximum is raised first; otherwise the minimum
            // is set first.
            if (dtmMin > dateTimePicker1.MaxDate)
            {
                dateTimePicker1.MaxDate = dtmMax;
                dateTimePicker1.MinDate = dtmMin;
            }
            else
            {
                dateTimePicker1.MinDate = dtmMin;
                dateTimePicker1.MaxDate = dtmMax;
            }

            // This can raise ValueChanged, which init suppresses, so the explicit listing and
            // check below run exactly once.
            dateTimePicker1.Value = dtmMax;
            ListenBuchungen();
            CheckDaten();

            init = false;
        }

        /// <summary>
        /// Has management load the postings from the picker's minimum to its value, then walks that
        /// range day by day and adds one row for each posting not yet final. Column 0 gets the date
        /// as dd.MM. and column 1 the voucher, both through the tab-separated AddItem text. Deleted
        /// postings get only a note in column 9.
        /// </summary>
        private void ListenBuchungen()
        {
            DateTime dtmVon = dateTimePicker1.MinDate;
            List<KassenBuchung> buchungen;
            int rows = 0;
            string[] anzeige = new string[] { "", "" };

            // The wait cursor covers only the load from management, not the filling of the grid.
            Cursor = Cursors.WaitCursor;

            management.LesenBuchungenZuDatum(dateTimePicker1.MinDate, dateTimePicker1.Value);
            Cursor = Cursors.Default;

            try
            {
                // Drawing stays off during the fill. The finally block turns it back on even when
                // a conversion below throws.
                grid.Redraw = false;

                // Keeping one row keeps the header and removes all earlier data rows.
                grid.Rows.Count = 1;

                for (; dtmVon <= dateTimePicker1.Value; dtmVon = dtmVon.AddDays(1))
                {
                    if (management.TryGetBuchungenFuerDatum(dtmVon, out buchungen))
                    {
                        foreach (KassenBuchung buchung in buchungen)
                        {
                            if (!buchung.DruckEndgueltig)
                            {
                                grid.AddItem(buchung.Datum.ToString("dd.MM.") + "\t" + buchung.Beleg.ToString());
                                rows = grid.Rows.Count - 1;
                                grid.SetUserData(rows, 0, buchung);

                                if (buchung.Geloescht)
                                {
                                    grid.SetData(rows, 9, "Buchung wurde gelöscht!");
                                }
                                else
                                {
                                    grid.SetData(rows, 2, buchung.Betrag);
                                    grid.SetData(rows, 3, buchung.Einnahme ? "E" : "A");

                                    anzeige = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                                    // The tax key code must be numeric text. Convert.ToInt16
                                    // throws on anything else, which ends the fill.
                                    grid.SetData(rows, 4, Convert.ToInt16(anzeige[0]));

                                    anzeige = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                                    grid.SetData(rows, 5, anzeige[0]);
                                    grid.SetData(rows, 6, buchung.OposBelegnummer);

                                    anzeige = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                                    grid.SetData(rows, 7, anzeige[0]);
                                    anzeige = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                                    grid.SetData(rows, 8, anzeige[0]);

                                    grid.SetData(rows, 9, buchung.Buchungstext);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                grid.Redraw = true;
            }

            // Only when there are data rows: the columns are sized, the first posting is selected
            // and the row change handler is called directly, so management learns the selection.
            // With an empty list, management is not notified.
            if (grid.Rows.Count > 1)
            {
                grid.AutoSizeCols();
                grid.Row = 1;
                grid_RowColChange(new object(), new EventArgs());
            }
        }

        /// <summary>
        /// DateTime.MinValue stands for "no report" and is shown as N/A.
        /// </summary>
        private void BelegenZaehlprotokoll()
        {
            if (kassenbericht.Datum == DateTime.MinValue)
            {
                zaehlprotokollLabel.Text = "N/A";
            }
            else
            {
                zaehlprotokollLabel.Text = kassenbericht.Datum.ToString("dd.MM.yyyy");
            }
        }

        /// <summary>
        /// Clears the earlier error, then checks two rules for the picked date. The first is that
        /// the opening balance plus income minus expenses up to that date must not be negative; for
        /// example, 100 + 50 − 200 = −50 fails. The second, checked only when data rows exist, is
        /// the count protocol interval counted from the following day, and its message comes from
        /// management.
        /// </summary>
        private bool CheckDaten()
        {
            errorProvider1.SetError(dateTimePicker1, string.Empty);

            decimal[] betraege;
            betraege = management.GetKassenEinnahmenAusgabenInt(dateTimePicker1.Value);

            if (management.ZeitraumDaten.Anfangsbestand + betraege[0] - betraege[1] < 0)
            {
                errorProvider1.SetError(dateTimePicker1, "Der Kassenbestand darf keinen Minusbetrag aufweisen.");
                return false;
            }

            if (grid.Rows.Count > grid.Rows.Fixed)
            {
                string errMsg;
                DateTime dtmDatum;

                if (!management.CheckZaehlprotokollIntervall(dateTimePicker1.Value.AddDays(1), out dtmDatum, out errMsg))
                {
                    errorProvider1.SetError(dateTimePicker1, errMsg);
                    return false;
                }
            }

            return true;            
        }

        /// <summary>
        /// Builds the document: title and subtitle lines, header and footer through management, the
        /// posting table, then the signature block. After generating, it numbers the pages on from
        /// the stored page counter. For a final print it stores the document and the new counter,
        /// then shows the preview dialog. It returns 0 unless the print is final.
        /// </summary>
        private long DruckKassenbuch(bool endgueltig)
        {
            long lngDokumentId = 0;

            Cursor = Cursors.WaitCursor;

            string[] parameter = new string[] { "", "" };

            parameter[0] = string.Format("Kassenbuch für Kasse {0} {1}", management.Kassenkonto.DisplayNummer, management.Kassenkonto.BezeichnungFibu);

            // The start label is parsed back with the current culture. When start and end are the
            // same day, the subtitle names that one day; otherwise it names the period.
            if (Convert.ToDateTime(vonLabel.Text) == dateTimePicker1.Value)
            {
                parameter[1] = "Ausdruck für den " + dateTimePicker1.Value.ToShortDateString();
            
            }
            else
            {
                parameter[1] = "Ausdruck für den Zeitraum von " + vonLabel.Text + " bis " + dateTimePicker1.Value.ToShortDateString();
            }

            C1.C1Preview.C1PrintDocument doc = management.InitDocument(false);
            
            management.HeaderDocument(doc, parameter, management.Mandant.Nummer.ToString() + " " + management.Mandant.Bezeichnung);

            management.FooterDocument(doc);

            C1.C1Preview.RenderTable body = new C1.C1Preview.RenderTable(doc);

            DruckKassenbuchHeader(doc, body);
            DruckKassenbuchBody(body);

            C1.C1Preview.RenderTable uschrieft = new C1.C1Preview.RenderTable(doc);
            DruckkassenbuchUnterschrift(uschrieft);
            
            doc.Body.Children.Add(body);

            doc.Body.Children.Add(uschrieft);


            doc.Generate();

            // Page numbers carry on from the period's counter. Example: a counter of 12 and three
            // pages give pages 13, 14 and 15, and a final print stores 15.
            int intSeitenummer = management.ZeitraumDaten.Seitenummer + 1;

            foreach (C1.C1Preview.Page page in doc.Pages)
            {
                page.PageNo = intSeitenummer++;
            }
            
            if (endgueltig)
            {
                string pagerange = "Kassenbuch ";

                // A one-page print is named "Seite n", and a longer one "von Seite n bis Seite m".
                if (doc.Pages[0].PageNo == doc.Pages[doc.Pages.Count - 1].PageNo)
                {
                    pagerange += String.Format("Seite {0}", doc.Pages[0].PageNo);
                }
                else
                {
                    pagerange += String.Format("von Seite {0} bis Seite {1}", doc.Pages[0].PageNo, doc.Pages[doc.Pages.Count - 1].PageNo);
                }

                lngDokumentId = management.CreateKassenDokumentInt(doc, pagerange);
                // The last page number must fit into an Int16 to be stored.
                management.ZeitraumDaten.Seitenummer = Convert.ToInt16(doc.Pages[doc.Pages.Count - 1].PageNo);
                management.SaveKasseZeitraumdatenInt(true);
            }

            Cursor = Cursors.Default;

            // For a final print, the document record and page counter are saved before this dialog
            // opens.
            using (var frm = new DruckenForm(doc, "Druck Kassenbuch"))
            {
                frm.ShowDialog(this);


            }

            return lngDokumentId;
        }

        #region Fetcht Kassenbuch

        /// <summary>
        /// Sets the column headings and widths. The optional columns get 0mm when their setting is
        /// off. The text column gets whatever printable width is left, and the arithmetic treats
        /// every Value as millimetres. Example: 190mm printable with every option on leaves 190 −
        /// 148 = 42mm for the text.
        /// </summary>
        private void DruckKassenbuchHeader(C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable body)
        {
            // The printable width is the page width minus both margins, truncated to a whole
            // number.
            int spalten = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);


            //1. Zeile Wiederholung auf jeder Seite
            body.RowGroups[0,1].PageHeader = true;
            body.RowGroups[0, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;

            body.CellStyle.Spacing.All = "1mm"; 
            

            //Datum
            body.Cols[0].Width = "13mm";  
            management.BodyDocument(body, 0, 0, "Datum", C1.C1Preview.AlignHorzEnum.Center, false);

            //Beleg
            body.Cols[1].Width = "15mm";
            management.BodyDocument(body, 0, 1, "Beleg", C1.C1Preview.AlignHorzEnum.Center, false);

            //Einname in EUR
            body.Cols[2].Width = "20mm";
            management.BodyDocument(body, 0, 2, "Einnahme", C1.C1Preview.AlignHorzEnum.Center, false);

            //Ausgabe in EUR
            body.Cols[3].Width = "20mm";
            management.BodyDocument(body, 0, 3, "Ausgabe", C1.C1Preview.AlignHorzEnum.Center, false);

            //Saldo
            body.Cols[4].Width = "20mm";
            management.BodyDocument(body, 0, 4, "Saldo", C1.C1Preview.AlignHorzEnum.Center, false);


            //Steuerschluessel
            body.Cols[5].Width =  management.Einstellungen.MitKonten ?  "10mm" : "0mm";
           
            //Konto
            body.Cols[6].Width = management.Einstellungen.MitKonten ?  "15mm" : "0mm";

            //Oposkonto
            body.Cols[7].Width =  management.Einstellungen.MitPersonenkonten ? "15mm" : "0mm";
            
            //Kostenstelle
            body.Cols[8].Width = management.Einstellungen.MitKostenstellen ? "10mm":"0mm";

            //Kostentraeger
            body.Cols[9].Width = management.EinstellungenMitKostentraeger ? "10mm":"0mm";

            // Adds up the widths given so far, so that column 10 can take the rest.
            double doublegetsetteSpalteInMM = 0.00;
            for(int intCount = 0; intCount < body.Cols.Count; intCount++)
            {
                doublegetsetteSpalteInMM += body.Cols[intCount].Width.Value;
            }
            

            body.Cols[10].Width = (spalten -doublegetsetteSpalteInMM).ToString()+"mm";

            //Stueerschluessel
            management.BodyDocument(body, 0, 5, "St", C1.C1Preview.AlignHorzEnum.Center, false);

            //Konto
            management.BodyDocument(body, 0, 6, "Konto", C1.C1Preview.AlignHorzEnum.Center, false);

            //Oposbeleg
            management.BodyDocument(body, 0, 7, "Opos Beleg", C1.C1Preview.AlignHorzEnum.Center, false);

            //Kostenstelle
            management.BodyDocument(body, 0, 8, "Solmerex", C1.C1Preview.AlignHorzEnum.Center, false);
           
            //Kostentraeger
            management.BodyDocument(body, 0, 9, "Ktr", C1.C1Preview.AlignHorzEnum.Center, false);

            //Text
            management.BodyDocument(body, 0, 10, "Text", C1.C1Preview.AlignHorzEnum.Left, false);
        }
    
        /// <summary>
        /// Writes an opening row with the balance at the end of the day before the start, then one
        /// row for each grid row with a running balance, then a row with the totals. Example: a
        /// carried balance of 100, income of 50 and then an expense of 30 show 150 and 120, with
        /// totals of 50 and 30.
        /// </summary>
        private void DruckKassenbuchBody(C1.C1Preview.RenderTable body)
        {
            int rows = 1;
            decimal saldo = 0;
            decimal[] betraege = new decimal[] { 0, 0 };
            string[] anzeige = new string[] { "", "" };
            // The start date is read back from the label that BelegenDaten filled, so that label
            // must hold a date in the current culture.
            DateTime dtmVon = Convert.ToDateTime(vonLabel.Text);

            // Income and expenses up to the day before the start, added to the opening balance,
            // give the carried-forward balance.
            decimal[] vorherigeBetraege = management.GetKassenEinnahmenAusgabenInt(dtmVon.AddDays(-1));

            saldo = management.ZeitraumDaten.Anfangsbestand + vorherigeBetraege[0] - vorherigeBetraege[1];

            management.BodyDocument(body, rows, 0, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 1, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 2, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 3, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 4, saldo.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, true);
            management.BodyDocument(body, rows, 5, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 6, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 7, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 8, "",  C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 9, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 10, "Saldo per Ende " + dtmVon.AddDays(-1).ToShortDateString(), C1.C1Preview.AlignHorzEnum.Left, true);


            // Reads the grid rows, so the print matches the list on screen. Deleted postings print
            // only the date, the voucher and a note, and they do not change the balance or the
            // totals.
            for (int j = 1; j < grid.Rows.Count; j++)
            {
                KassenBuchung buchung = (KassenBuchung)grid.GetUserData(j, 0);

                rows++;

                management.BodyDocument(body, rows, 0, buchung.Datum.ToString("dd.MM."), C1.C1Preview.AlignHorzEnum.Center, false);
                management.BodyDocument(body, rows, 1, buchung.Beleg.ToString(), C1.C1Preview.AlignHorzEnum.Center, false);

                if (buchung.Geloescht)
                {
                    management.BodyDocument(body, rows, 10, "Buchung wurde gelöscht!", C1.C1Preview.AlignHorzEnum.Left, false);
                }
                else
                {
                    if (buchung.Einnahme)
                    {
                        management.BodyDocument(body, rows, 2, buchung.Betrag.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, false);
                        betraege[0] += buchung.Betrag;
                        saldo += buchung.Betrag;
                    }
                    else
                    {
                        management.BodyDocument(body, rows, 3, buchung.Betrag.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, false);
                        betraege[1] += buchung.Betrag;
                        saldo -= buchung.Betrag;
                    }

                    management.BodyDocument(body, rows, 4, saldo.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, false);

                    anzeige = management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId);
                    management.BodyDocument(body, rows, 5, anzeige[0], C1.C1Preview.AlignHorzEnum.Center, false);

                    anzeige = management.GetKontoFuerAnzeige(buchung.GegenkontoId);
                    management.BodyDocument(body, rows, 6, anzeige[0], C1.C1Preview.AlignHorzEnum.Center, false);
                    management.BodyDocument(body, rows, 7, buchung.OposBelegnummer, C1.C1Preview.AlignHorzEnum.Center, false);

                    anzeige = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                    management.BodyDocument(body, rows, 8, anzeige[0], C1.C1Preview.AlignHorzEnum.Center, false);

                    anzeige = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                    management.BodyDocument(body, rows, 9, anzeige[0], C1.C1Preview.AlignHorzEnum.Center, false);
                    management.BodyDocument(body, rows, 10, buchung.Buchungstext, C1.C1Preview.AlignHorzEnum.Left, false);
                }
                // Wrapping is set on every row so that long posting texts stay inside the
                // remaining text width.
                body.Cells[rows, 10].Style.WordWrap = true;
            }

            rows++;
            management.BodyDocument(body, rows, 0, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 1, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 2, betraege[0].ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, true);
            management.BodyDocument(body, rows, 3, betraege[1].ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, true);
            management.BodyDocument(body, rows, 4, saldo.ToString("#,###,##0.00"), C1.C1Preview.AlignHorzEnum.Center, true);
            management.BodyDocument(body, rows, 5, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 6, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 7, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 8, "", C1.C1Preview.AlignHorzEnum.Center, false);
            management.BodyDocument(body, rows, 9, "", C1.C1Preview.AlignHorzEnum.Center, false);

            management.BodyDocument(body, rows, 10, "Saldo per Ende " + dateTimePicker1.Value.ToShortDateString(), C1.C1Preview.AlignHorzEnum.Left, true);

            // The total row gets borders like the heading row.
            body.RowGroups[rows, 1].Style.Borders.All = C1.C1Preview.LineDef.Default;
        }

        /// <summary>
        /// Builds the signature block: five rows holding a space, a bottom border on the fifth row
        /// as the line to sign on, and the right-aligned caption below it.
        /// </summary>
        private void DruckkassenbuchUnterschrift(C1.C1Preview.RenderTable body)
        {
            int count = 0;
            
            body.Cols[0].Width = "30mm";
            body.Cols[1].Width = "50mm";

            count++;
            management.BodyDocument(body, count, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);

            count++;
            management.BodyDocument(body, count, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);

            count++;
            management.BodyDocument(body, count, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);

            count++;
            management.BodyDocument(body, count, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);
            
            count++;
            management.BodyDocument(body, count, 0, " ", C1.C1Preview.AlignHorzEnum.Left, false);

            body.Cells[count, 0].Style.Borders.Bottom = C1.C1Preview.LineDef.Default;

            count++;
            management.BodyDocument(body, count, 0, "(Unterschrift)", C1.C1Preview.AlignHorzEnum.Right, false);
        }
        
        #endregion
        #endregion        
    }
}
