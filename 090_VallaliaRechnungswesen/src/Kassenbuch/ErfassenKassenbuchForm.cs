/*
 * Drives the cash-book entry form. It works out which KassenBericht date applies and whether it
 * can be edited. It turns date-picker, fiscal-year and button input into a reload of
 * `management`'s current date and entries. It shows tooltips and documents for grid rows and
 * attaches files dropped onto them. It also prepares each new entry with the next voucher number
 * and default accounts. `management` holds the current date, fiscal year and settings. `buchung`
 * is the entry being typed and `korrektur` marks a correction in progress. `init` suppresses
 * reactions while the form is being filled. On a date change the management date must be set
 * before its data is loaded, and the grid must be listed before a new entry is built, because the
 * new entry reads the first grid row.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Interop;
using C1.Win.C1FlexGrid;
using Vallalia.IO;
using Vallalia.Win32;
using DrariRia;
using Vallalia.Data.Stammdaten;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal partial class ErfassenKassenbuchForm : Vallalia.Common.PositionedForm, System.Windows.Interop.IWin32Window
    {
        /// <summary>
        /// With `datum` equal to MinValue, derives the report date from the current date and the
        /// interval setting; otherwise it uses the given date. It then decides whether the report
        /// can be edited, loads a stored KassenBericht or creates an empty one for that date, and
        /// decides whether the previous report is offered. Example: with a weekly interval and a
        /// current date on a Wednesday, the report date becomes the following Sunday; with a
        /// monthly interval and a date in a leap-year February, it becomes the 29th.
        /// </summary>
        private void InitZaehlprotokoll(DateTime datum)
        {
            DateTime datumVorletztes;
            string msg;
            // The check runs for the passed date, or for the current date when the caller passes
            // MinValue. The `datumVorletztes` it returns is also used at the end of the method to
            // look for a previous report.
            var isIntervall = management.CheckZaehlprotokollIntervall(datum == DateTime.MinValue ? management.Datum : datum, out datumVorletztes, out msg);

            var enabled = true;
            if (datum == DateTime.MinValue)
            {
                if (isIntervall)
                {
                    if (management.Einstellungen.IntervallZaehlprotokoll == KassenZaehlprotokollIntervall.Taeglich)
                    {
                        datum = management.Datum;
                    }
                    else if (management.Einstellungen.IntervallZaehlprotokoll == KassenZaehlprotokollIntervall.Woechentlich)
                    {
                        // The empty-bodied loop steps forward one day at a time until it reaches
                        // Sunday. A current date that already falls on a Sunday is kept.
                        for (datum = management.Datum; datum.DayOfWeek != DayOfWeek.Sunday; datum = datum.AddDays(1)) ;
                    }
                    else if (management.Einstellungen.IntervallZaehlprotokoll == KassenZaehlprotokollIntervall.Monatlich)
                    {
                        // DaysInMonth gives the last day of the current month, so months of 28,
                        // 29, 30 and 31 days all land on their final day.
                        datum = new DateTime(management.Datum.Year, management.Datum.Month, DateTime.DaysInMonth(management.Datum.Year, management.Datum.Month));
                    }
                }
                else
                {
                    // Datum liegt zwischen letztem und vorletzten
                    datum = datumVorletztes;

                    // Each call passes `datumVorletztes` and overwrites it through the out
                    // parameter, stepping back until the check reports true. `datum` keeps the
                    // value it was given just before the loop.
                    while (true)
                    {
                        isIntervall = management.CheckZaehlprotokollIntervall(datumVorletztes, out datumVorletztes, out msg);
                        if (isIntervall)
                        {
                            break;
                        }
                    }
                }

                // No date found, a date before the fiscal year begins, or a date on or before the
                // final-until date all mean no report is needed, and editing is switched off.
                if (datum == DateTime.MinValue || datum < management.Wirtschaftsjahr.Beginndatum || datum <= management.DatumEndgueltigBis)
                {
                    zaehlprotokollDatumLabel.Text = "Kein Zählprotokoll benötigt.";
                    enabled = false;
                }
            }

            // Comparing with tomorrow's date rather than the current time lets any time of today
            // pass. This check also applies when the caller supplied an explicit date.
            if (enabled && datum >= DateTime.Today.AddDays(1))
            {
                zaehlprotokollDatumLabel.Text = string.Format("{0:dd.MM.yyyy} (es kann kein Zählprotokoll in der Zukunft erfasst werden).", datum);
                enabled = false;
            }

            // Disabling returns early: the previous-report button is hidden and input, print, save
            // and cancel are all switched off.
            if (!enabled)
            {
                zaehlprotokollVortagButton.Visible = false;
                zaehlprotokollUserControl.Enabled = zaehlprotokollDruckButton.Enabled = enabled;
                zaehlprotokollSaveButton.Enabled = zaehlprotokollCancelButton.Enabled = enabled;
                return;
            }

            // Data is reloaded only when the date differs from the report already shown, so a
            // repeated call for the same date keeps unsaved edits in the control.
            if (zaehlprotokoll == null || zaehlprotokoll.Datum != datum)
            {
                zaehlprotokollDatumLabel.Text = datum.ToString("dd.MM.yyyy");

                KassenBericht zaehlprotokollVorhanden;
                if (management.TryGetKassenbericht(datum, out zaehlprotokollVorhanden))
                {
                    // The form edits the result of Clone rather than the instance returned by
                    // TryGetKassenbericht.
                    zaehlprotokoll = (KassenBericht)zaehlprotokollVorhanden.Clone();
                }
                else
                {
                    zaehlprotokoll = new KassenBericht
                    {
                        MandantId = this.management.Mandant.Id, 
                        KontoId = this.management.Kassenkonto.Id,
                        WirtschaftsjahrId = management.Wirtschaftsjahr.Id,
                        Datum = datum,
                    };
                }

                zaehlprotokollUserControl.SetData(zaehlprotokoll);
                // Save and cancel start disabled after fresh data is loaded.
                zaehlprotokollSaveButton.Enabled = zaehlprotokollCancelButton.Enabled = false;
            }

            KassenBericht zaehlprotokollVorhanden2 = null;
            // The previous report is offered only when its date lies inside the fiscal year and no
            // day after it, up to the report date, has bookings. Example: previous on the 3rd and
            // report on the 7th checks the 4th through the 7th; a booking on the 5th suppresses
            // the offer.
            if (datumVorletztes >= management.Wirtschaftsjahr.Beginndatum)
            {
                bool containsBuchungen = false;
                for (var d = datumVorletztes.AddDays(1); d <= datum; d = d.AddDays(1))
                {
                    if (management.ContainsBuchungen(d))
                    {
                        containsBuchungen = true;
                        break;
                    }
                }

                if (!containsBuchungen)
                {
                    management.TryGetKassenbericht(datumVorletztes, out zaehlprotokollVorhanden2);
                }
            }

            // The Tag carries the previous report itself, or null, for the button's handler.
            zaehlprotokollVortagButton.Visible = zaehlprotokollVorhanden2 != null;
            zaehlprotokollVortagButton.Tag = zaehlprotokollVorhanden2;

            // Reaching here re-enables input and printing. Save and cancel keep whatever state was
            // set earlier.
            zaehlprotokollUserControl.Enabled = zaehlprotokollDruckButton.Enabled = true;
        }

        /// <summary>
        /// Maps a navigation control to its step label. A label passes through, each picture maps
        /// to its paired label, and any other sender yields null.
        /// </summary>
        private Label GetStep(object sender)
        {
            Label step = null;
            if (sender is Label)
            {
                step = (Label)sender;
            }
            else if (sender == navKassenbuchPicture)
            {
                step = navKassenbuchLabel;
            }
            else if (sender == navZaehlprotokollPicture)
            {
                step = navZaehlprotokollLabel;
            }
            else if (sender == navUebernahmePicture)
            {
                step = navUebernahmeLabel;
            }
            else if (sender == navExportPicture)
            {
                step = navExportLabel;
            }
            return step;
        }

        /// <summary>
        /// The click and hover handlers all ignore senders that map to no step.
        /// </summary>
        private void nav_MouseClick(object sender, MouseEventArgs e)
        {
            var step = GetStep(sender);
            if (step != null)
            {
                ActiveStep = step;
            }
        }

        private void nav_MouseEnter(object sender, EventArgs e)
        {
            var step = GetStep(sender);
            if (step != null)
            {
                RefreshStepStyle(step, true);
            }
        }

        private void nav_MouseLeave(object sender, EventArgs e)
        {
            var step = GetStep(sender);
            if (step != null)
            {
                RefreshStepStyle(step, false);
            }
        }

        private void navCollapsedButton_Click(object sender, EventArgs e)
        {
            NavigationCollapsed = !NavigationCollapsed;
        }

        private void panel2_Enter(object sender, EventArgs e)
        {
            // Announces the entry being typed to `management` whenever the entry panel gains
            // focus.
            management.OnBuchungChanged(buchung);
        }

        private void dateTimePicker1_DropDown(object sender, EventArgs e)
        {
            // While the calendar is open, ValueChanged is ignored, so browsing through dates does
            // not reload on every change.
            pickerDropDown = true;
        }

        private void dateTimePicker1_CloseUp(object sender, EventArgs e)
        {
            pickerDropDown = false;
            // Closing the calendar reloads once, for the date finally chosen.
            AendernDatum();
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            if (!pickerDropDown)
            {
                AendernDatum();
            }
        }

        private void wjComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only on user selection. The change is ignored during
            // `init` or when the selected value is not a long.
            object selcted = wjComboBox.SelectedValue;
            if (!init && selcted is long)
            {
                var wj = management.FindWirtschaftsjahr((long)selcted);
                if (wj != null)
                {
                    // Moving the picker to the year's first day raises ValueChanged, which runs
                    // AendernDatum and switches the fiscal year there.
                    dateTimePicker1.Value = wj.Beginndatum;
                }
            }
        }

        /// <summary>
        /// With Shift held, steps one day forward; with Ctrl held, one day back. Each direction
        /// stops at the fiscal-year end or start, and the flag is cleared after use. Example: a
        /// value already equal to Endedatum stays unchanged under Shift. Without a modifier, jumps
        /// to the last booked date unless that is MinValue.
        /// </summary>
        private void letzterTagButton_Click(object sender, EventArgs e)
        {
            if (key_Shift)
            {
                if (dateTimePicker1.Value < management.Wirtschaftsjahr.Endedatum)
                {
                    dateTimePicker1.Value = dateTimePicker1.Value.AddDays(1);
                }
                key_Shift = false;
            }
            else if (key_Strg)
            {
                if (dateTimePicker1.Value > management.Wirtschaftsjahr.Beginndatum)
                {
                    dateTimePicker1.Value = dateTimePicker1.Value.AddDays(-1);
                }
                key_Strg = false;
            }
            else
            {
                DateTime lastDay = management.DatumBuchungenBis;
                if (lastDay != DateTime.MinValue)
                {
                    dateTimePicker1.Value = lastDay;
                }
            }
        }

        private void heutigerTagButton_Click(object sender, EventArgs e)
        {
            // Uses only the date part, so the picker's value carries no time of day.
            dateTimePicker1.Value = DateTime.Now.Date;
        }

        private void tagTextBox_MouseHover(object sender, EventArgs e)
        {
            // The "dddd" format adds the weekday name in front of the date.
            toolTip1.SetToolTip(tagTextBox, buchung.Datum.ToString("dddd dd.MM.yyyy"));
        }

        private void stschlTextBox_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(stschlTextBox, MergeNummerBezeichnung(management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId)));
        }

        private void kontoTextBox_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(kontoTextBox, MergeNummerBezeichnung(management.GetKontoFuerAnzeige(buchung.GegenkontoId)));
        }

        /// <summary>
        /// One handler serves two text boxes. The bool argument to GetSolmerexKtrFuerAnzeige
        /// selects which kind of id is looked up.
        /// </summary>
        private void solmerexTextBox_MouseHover(object sender, EventArgs e)
        {
            if (sender == solmerexTextBox)
            {
                toolTip1.SetToolTip(solmerexTextBox, MergeNummerBezeichnung(management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false)));
            }
            else if (sender == ktrTextBox)
            {
                toolTip1.SetToolTip(ktrTextBox, MergeNummerBezeichnung(management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true)));
            }
        }

        /// <summary>
        /// A double-click on the document column of a row with documents opens them. This is
        /// checked before the edit permission, so documents can be viewed even when changes are no
        /// longer allowed. Other double-clicks start a correction when editing is permitted.
        /// </summary>
        private void grid_DoubleClick(object sender, EventArgs e)
        {
            var kassenBuchung = SelectedBuchung;
            if (kassenBuchung == null)
            {
                return;
            }

            if (grid.MouseCol == dokColIdx && kassenBuchung.DokumenteCount > 0)
            {
                var dokFrm = GetDokumenteForm(true);
                dokFrm.ShowDokumente(kassenBuchung);
                return;
            }

            if (!erfassenErlaubt)
            {
                MessageBox.Show(this, "Für den " + management.Datum.ToShortDateString() + " können keine Erfassungen mehr verändert oder gelöscht werden.", 
                    "Verändern oder Löschen von Erfassungen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.StartKorrektur();
        }

        private void grid_RowColChange(object sender, EventArgs e)
        {
            // Reacts only when no correction is running, the grid has focus and `init` is off. A
            // row without an entry is announced as a new empty KassenBuchung. The documents form
            // is refreshed only if it is already open, because GetDokumenteForm is called with
            // false.
            if (korrektur == null && ActiveControl == grid && !init)
            {
                var k = SelectedBuchung;
                if (k == null)
                {
                    k = new KassenBuchung();
                }
                else
                {
                    var dokFrm = GetDokumenteForm(false);
                    if (dokFrm != null)
                    {
                        dokFrm.ShowDokumente(k);
                    }
                }

                management.OnBuchungChanged(k);
            }
        }

        private void grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Only header cells get custom drawing; measuring passes and data rows use default
            // drawing.
            if (e.Measuring || e.Row != 0)
            {
                return;
            }

            if (e.Col == einnahmeColIdx)
            {
                // A vertical gradient runs from a much lighter tint at the top to the base colour.
                // The cell is then drawn with every part except the background, so text and
                // borders stay.
                using (Brush backgroundBrush = new LinearGradientBrush(e.Bounds, ControlPaint.LightLight(Color.LightGreen), Color.LightGreen, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                }
                e.DrawCell(DrawCellFlags.All & ~DrawCellFlags.Background);
                e.Handled = true;
            }
            else if (e.Col == ausgabeColIdx)
            {
                using (Brush backgroundBrush = new LinearGradientBrush(e.Bounds, ControlPaint.LightLight(Color.Pink), Color.Pink, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                }
                e.DrawCell(DrawCellFlags.All & ~DrawCellFlags.Background);
                e.Handled = true;
            }
        }

        private void grid_MouseHoverCell(object sender, EventArgs e)
        {
            // The text stays empty when the hovered row has no entry or the column is not listed,
            // so SetToolTip then clears any earlier tooltip.
            string txt = string.Empty;

            var kassenBuchung = GetKassenBuchung(grid.MouseRow);
            if (kassenBuchung != null)
            {
                var col = grid.MouseCol;
                if (col == stschlColIdx)
                {
                    txt = MergeNummerBezeichnung(management.GetSteuerschluesselFuerAnzeige(kassenBuchung.SteuerschluesselId));
                }
                else if (col == kontoColIdx)
                {
                    txt = MergeNummerBezeichnung(management.GetKontoFuerAnzeige(kassenBuchung.GegenkontoId));
                }
                else if (col == solmerexColIdx)
                {
                    txt = MergeNummerBezeichnung(management.GetSolmerexKtrFuerAnzeige(kassenBuchung.KostenstelleId, false));
                }
                else if (col == ktrColIdx)
                {
                    txt = MergeNummerBezeichnung(management.GetSolmerexKtrFuerAnzeige(kassenBuchung.KostentraegerId, true));
                }
                else if (col == dokColIdx)
                {
                    txt = kassenBuchung.DokumenteCount > 0 ? string.Format("{0} Dokument(e)", kassenBuchung.DokumenteCount) : string.Empty;
                }
            }

            toolTip1.SetToolTip(grid, txt);
        }

        private void grid_DragOver(object sender, DragEventArgs e)
        {
            // Dropping is accepted only over a row holding an entry, and only for file
            // descriptors, a file-drop list or FileDrop data. The effect is limited to Copy, and
            // only if the source allows it.
            if (GetKassenBuchung(grid.MouseRow) == null)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR)
                || (e.Data is DataObject && ((DataObject)e.Data).ContainsFileDropList()
                || e.Data.GetDataPresent(DataFormats.FileDrop)))
            {
                e.Effect = e.AllowedEffect & DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void grid_DragDrop(object sender, DragEventArgs e)
        {
            // Starts at None and becomes Copy only once files have been attached, so the source
            // sees no copy when nothing was added.
            e.Effect = DragDropEffects.None;

            int row = grid.MouseRow;
            var kassenBuchung = GetKassenBuchung(row);
            if (kassenBuchung == null)
            {
                return;
            }

            System.Runtime.InteropServices.ComTypes.IDataObject iDataObject = e.Data as System.Runtime.InteropServices.ComTypes.IDataObject;
            var dataObject = e.Data as DataObject;
            // Three sources are tried in order: a DataObject file list, a FileDrop string array,
            // then the COM data object. The first that applies wins.
            if (dataObject != null && dataObject.ContainsFileDropList())
            {
                foreach (var f in dataObject.GetFileDropList())
                {
                    management.AddFileToKasseBuchungInt(kassenBuchung, f);
                }
                // Marks the row's document column in the grid directly, so the indicator appears
                // without relisting.
                grid.Rows[row][dokColIdx] = true;
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null && files.Length > 0)
                {
                    foreach (var f in files)
                    {
                        management.AddFileToKasseBuchungInt(kassenBuchung, f);
                    }
                    grid.Rows[row][dokColIdx] = true;
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else if (iDataObject != null)
            {
                try
                {
                    // Contents offered through the COM data object are written to files first.
                    // Those files are registered as temporary files before being attached.
                    // Exceptions are caught and shown only on this path.
                    var fileList = ClipboardHelper.SaveFilesWithUI(null, iDataObject, FindForm());
                    if (fileList != null && fileList.Count > 0)
                    {
                        foreach (string f in fileList.Keys)
                        {
                            TempFileManager.AddTempFile(f, false);
                            management.AddFileToKasseBuchungInt(kassenBuchung, f);
                        }

                        grid.Rows[row][dokColIdx] = true;
                        e.Effect = DragDropEffects.Copy;
                    }
                }
                catch (Exception ex)
                {
                    Vallalia.Common.ExceptionHandler.Show(this, ex);
                }
            }
        }

        /// <summary>
        /// Each assignment raises ValueChanged and thus AendernDatum. AddMonths clamps the day, so
        /// moving from the 31st back one month to a 30-day month gives the 30th.
        /// </summary>
        private void dateButton_Click(object sender, EventArgs e)
        {
            if (sender == prevDayButton)
            {
                dateTimePicker1.Value = dateTimePicker1.Value.AddDays(-1);
            }
            else if (sender == prevMonthButton)
            {
                dateTimePicker1.Value = dateTimePicker1.Value.AddMonths(-1);
            }
            else if (sender == nextDayButton)
            {
                dateTimePicker1.Value = dateTimePicker1.Value.AddDays(1);
            }
            else if (sender == nextMonthButton)
            {
                dateTimePicker1.Value = dateTimePicker1.Value.AddMonths(1);
            }
        }

        /// <summary>
        /// Recomputes the totals. When no correction runs and the prepared entry's voucher number
        /// is not above the period's stored number, the new entry is rebuilt to take a fresh
        /// number.
        /// </summary>
        private void Management_AnfangsbestaendeChanged()
        {
            BelegenSummen();

            if (this.korrektur == null && this.buchung != null && this.buchung.Beleg <= this.management.ZeitraumDaten.Belegnummer)
            {
                BelegenNeueErfassung();
            }
        }

        private void Management_BuchungenChanged(DateTime obj)
        {
            UpdateDatumEndgueltigBis();

            // The entry list is reloaded only when the changed date is the date on display.
            if (obj == management.Datum)
            {
                ListErfassungen();
            }
        }

        /// <summary>
        /// The state lives in the checkbox text: any text other than "Einnahme" reads as false.
        /// </summary>
        private bool EinnahmeChecked
        {
            get { return eaCheckBox.Text == "Einnahme"; }
            set
            {
                if (value)
                {
                    eaCheckBox.Text = "Einnahme";
                    eaCheckBox.BackColor = Color.LightGreen;
                }
                else
                {
                    eaCheckBox.Text = "Ausgabe";
                    eaCheckBox.BackColor = Color.Pink;
                }
            }
        }

        private string MergeNummerBezeichnung(string[] s)
        {
            // Returns "number, description" only when the first element is neither empty nor "0".
            // Example: {"4400", "Text"} gives "4400, Text"; {"0", "Text"} gives an empty string.
            return !string.IsNullOrEmpty(s[0]) && s[0] != "0" ? s[0] + ", " + s[1] : string.Empty;
        }

        /// <summary>
        /// Outside `init`, a date without a fiscal year is refused and the picker is reset. That
        /// assignment raises ValueChanged again and re-enters this method with the old date. A date
        /// in another fiscal year loads that year's data, saves the settings and refreshes the year
        /// controls before the current date is set and its data loaded. The list, the entry and any
        /// running correction are then reset for every date change.
        /// </summary>
        private void AendernDatum()
        {
            if (!init)
            {
                var wj = management.FindWirtschaftsjahr(dateTimePicker1.Value);
                if (wj == null)
                {
                    MessageBox.Show(this, "Für dieses Datum ist kein passendes Wirtschafstjahr in der Finanzbuchhaltung vorhanden.", 
                        "Kein Wirtschaftsjahr vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    dateTimePicker1.Value = management.Datum;
                }
                else
                {
                    if (wj.Id != management.Wirtschaftsjahr.Id)
                    {
                        management.BelegenBuchungsgrundlagenWirtschaftsjahr(wj);
                        management.SaveKasseEinstellungenInt(true);

                        BelegenWirtschaftsjahr();
                    }

                    management.Datum = dateTimePicker1.Value;
                    management.BelegenBuchungsgrundlagenZuDatum();
                }
            }

            UpdateDatumEndgueltigBis();
            datumOk = false;
            ListErfassungen();
            // Set before BelegenNeueErfassung, because BelegenErfassungDaten reads it to put focus
            // on the amount instead of the day, then clears it.
            tagDontActivate = true;
            if (korrektur != null)
            {
                BeendenKorrektur();
            }
            BelegenNeueErfassung();
        }

        private void BelegenDatum()
        {
            dateTimePicker1.Value = management.Datum;
            // Sets the earliest date the picker allows to 1 January 2010.
            dateTimePicker1.MinDate = new DateTime(2010, 1, 1);
            // Raising MaxDate to the control's maximum removes any upper limit on the picker.
            dateTimePicker1.MaxDate = DateTimePicker.MaximumDateTime;

            BelegenWirtschaftsjahr();
        }

        private void BelegenWirtschaftsjahr()
        {
            // The today button is enabled only when today falls inside the loaded fiscal year.
            heutigerTagButton.Enabled = management.Wirtschaftsjahr.Beginndatum <= DateTime.Now.Date && management.Wirtschaftsjahr.Endedatum >= DateTime.Now.Date;
            wjComboBox.SelectedValue = management.Wirtschaftsjahr.Id;
            if (management.JahreswechselAnfangsbestand())
            {
                // When JahreswechselAnfangsbestand reports true, the period data is saved.
                management.SaveKasseZeitraumdatenInt(true);
            }
        }

        private void BelegenSummen()
        {
            // Receipts include the opening balance, and the balance is the opening amount plus
            // receipts minus expenditures. Example: 100 + 50 − 30 shows 120.00. The format adds
            // group separators and two decimals.
            einnahmenTextBox.Text = (management.ZeitraumDaten.Anfangsbestand + management.Einnahmen).ToString("#,###,##0.00");
            ausgabenTextBox.Text = management.Ausgaben.ToString("#,###,##0.00");
            bestandTextBox.Text = (management.ZeitraumDaten.Anfangsbestand + management.Einnahmen - management.Ausgaben).ToString("#,###,##0.00");
            // The balance is read back from its formatted text, and a negative value puts an error
            // marker on label5.
            if (Convert.ToDecimal(bestandTextBox.Text) < 0m)
            {
                errorProvider1.SetError(label5, "Der Kassenbestand darf keinen Minusbetrag aufweisen.");
            }
            else
            {
                errorProvider1.SetError(label5, "");
            }
        }

        /// <summary>
        /// Does nothing during `init`. The new entry's voucher number is one above the first data
        /// row at Rows.Fixed; for example, 41 there gives 42. With no rows, `management` supplies
        /// the next number for the date.
        /// </summary>
        private void BelegenNeueErfassung()
        {
            if (this.init)
            {
                return;
            }

            this.buchung = new KassenBuchung();
            this.buchung.MandantId = this.management.Mandant.Id;
            this.buchung.WirtschaftsjahrId = this.management.Wirtschaftsjahr.Id;
            this.buchung.KontoId = this.management.Kassenkonto.Id;
            this.buchung.Datum = this.management.Datum;

            var letztesBelegnummer = GetKassenBuchung(grid.Rows.Fixed);
            if (letztesBelegnummer != null)
            {
                this.buchung.Beleg = letztesBelegnummer.Beleg + 1;
                // With manual receipt/expenditure choice the checkbox state is kept. Otherwise the
                // type is copied from the first row, or defaults to a receipt when the grid is
                // empty.
                this.buchung.Einnahme = this.management.Einstellungen.EAManuell ? this.EinnahmeChecked : letztesBelegnummer.Einnahme;
            }
            else
            {
                this.buchung.Beleg = this.management.GetNaechsteBelegnummer(this.management.Datum);
                this.buchung.Einnahme = this.management.Einstellungen.EAManuell ? this.EinnahmeChecked : true;
            }

            this.buchung.SteuerschluesselId = 0;

            // With accounts, the counter-account starts empty, and a tax key is preset only under
            // the LeistungsaustauschUmsatzsteuersatz taxation type when CheckSteuerschluessel
            // succeeds. Without accounts, the counter-account is fixed to the configured
            // pass-through account.
            if (this.management.Einstellungen.MitKonten)
            {
                this.buchung.GegenkontoId = 0;

                if (this.management.Wirtschaftsjahr.Versteuerungsart == Versteuerungsart.LeistungsaustauschUmsatzsteuersatz)
                {
                    long steuerschluesselId;
                    int steuersatzWert;
                    string steuerBuchungsart;
                    if (this.management.CheckSteuerschluessel(null, out steuerschluesselId, out steuersatzWert, out steuerBuchungsart))
                    {
                        this.buchung.SteuerschluesselId = steuerschluesselId;
                    }
                }
            }
            else
            {
                this.buchung.GegenkontoId = this.management.Einstellungen.KontoDurchlaufendePostenId;
            }

            this.buchung.KostenstelleId = this.buchung.KostentraegerId = 0;
            this.buchung.Buchungstext = "";

            // Listeners learn of the new entry before its values are copied into the controls.
            this.management.OnBuchungChanged(this.buchung);

            BelegenErfassungDaten();
        }

        /// <summary>
        /// Copies `buchung` into the controls. Account, personal-account and cost fields are filled
        /// only when their feature is enabled in the settings and, for cost fields, in the fiscal
        /// year.
        /// </summary>
        private void BelegenErfassungDaten()
        {
            this.tagTextBox.Text = this.buchung.Datum.ToString("dd.MM.");
            this.belegTextBox.Text = this.buchung.Beleg.ToString();
            this.betragTextBox.Text = this.buchung.Betrag.ToString("#,###,##0.00");
            this.splittCheckBox.Checked = this.buchung.ContainsTeilbuchungen;

            this.EinnahmeChecked = this.buchung.Einnahme;
            
            if (this.management.Einstellungen.MitKonten)
            {
                this.stschlTextBox.Text = this.management.GetSteuerschluesselFuerAnzeige(this.buchung.SteuerschluesselId)[0];
                if (this.buchung.ContainsTeilbuchungen)
                {
                    // A split entry has no single counter-account, so "*" stands in both account
                    // boxes and the description is blanked.
                    this.kontoTextBox.Text = this.currentKontoNrTextBox.Text = "*";
                    this.currentKontoBezTextBox.Text = string.Empty;
                }
                else
                {
                    string[] kontoKey = this.management.GetKontoFuerAnzeige(this.buchung.GegenkontoId);
                    this.kontoTextBox.Text = this.currentKontoNrTextBox.Text = kontoKey[0];
                    this.currentKontoBezTextBox.Text = kontoKey[1];
                }
            }

            if (this.management.Einstellungen.MitPersonenkonten)
            {
                this.oposBelegTextBox.Text = this.buchung.OposBelegnummer;
            }

            if (this.management.Einstellungen.MitKostenstellen)
            {
                if (this.management.Wirtschaftsjahr.Kostenstellen)
                {
                    var solmerexKey = management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false);
                    this.solmerexTextBox.Text = solmerexKey[0];
                    // The current-number box stays empty for id 0, while the edit box still shows
                    // the lookup's first element.
                    this.currentSolmerexNrTextBox.Text = buchung.KostenstelleId > 0 ? solmerexKey[0] : string.Empty;
                    this.currentSolmerexBezTextBox.Text = solmerexKey[1];
                }
                if (this.management.Wirtschaftsjahr.Kostentraeger)
                {
                    var ktrKey = management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true);
                    this.ktrTextBox.Text = ktrKey[0];
                    this.currentKtrNrTextBox.Text = buchung.KostentraegerId > 0 ? ktrKey[0] : string.Empty;
                    this.currentKtrBezTextBox.Text = ktrKey[1];
                }
            }
            
            this.textTextBox.Text = this.buchung.Buchungstext;
            // Any text-module link is cleared and its label hidden on every refill, even when an
            // existing entry's text is shown.
            this.buchung.TextbausteinId = 0;
            this.textbausteinLabel.Visible = false;

            // Focus goes to the amount after a date change, otherwise to the day field. The flag
            // is reset so later refills go back to the day field.
            if (this.tagDontActivate)
            {
                this.ActiveControl = this.betragTextBox;
                KasseBaseManagement.FeldGotFocus(this.betragTextBox, KasseFeldArtEnum.Decimal);
            }
            else
            {
                this.ActiveControl = this.tagTextBox;
                KasseBaseManagement.FeldGotFocus(this.tagTextBox, KasseFeldArtEnum.DatumKurz);
            }

            this.tagDontActivate = false;
        }

        /// <summary>
        /// Picks the input kind from the active control's name, not from the sender. The account
        /// box gets no input setup for split entries, and names not listed are ignored.
        /// </summary>
        private void Textbox_Enter(object sender, EventArgs e)
        {
            string name = this.ActiveControl.Name;
            switch (name)
            {
            case "tagTextBox":
                KasseBaseManagement.FeldGotFocus(this.tagTextBox, KasseFeldArtEnum.DatumKurz);
                break;
            case "betragTextBox":
                KasseBaseManagement.FeldGotFocus(this.betragTextBox, KasseFeldArtEnum.Decimal);
                break;
            case "stschlTextBox":
                KasseBaseManagement.FeldGotFocus(this.stschlTextBox, KasseFeldArtEnum.Numerisch);
                break;
            case "kontoTextBox":
                if (!this.buchung.ContainsTeilbuchungen)
                {
                    KasseBaseManagement.FeldGotFocus(this.kontoTextBox, KasseFeldArtEnum.Text);
                }
                break;
            case "oposBelegTextBox":
                KasseBaseManagement.FeldGotFocus(this.oposBelegTextBox, KasseFeldArtEnum.Text);
                break;
            case "solmerexTextBox":
                KasseBaseManagement.FeldGotFocus(this.solmerexTextBox, KasseFeldArtEnum.Numerisch);
                break;
            case "ktrTextBox":
                KasseBaseManagement.FeldGotFocus(this.ktrTextBox, KasseFeldArtEnum.Numerisch);
                break;
            case "textTextBox":
                KasseBaseManagement.FeldGotFocus(this.textTextBox, KasseFeldArtEnum.Text);
                break;
            }
        }
    }
}
