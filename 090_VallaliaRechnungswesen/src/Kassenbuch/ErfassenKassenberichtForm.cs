/*
 * Captures, saves, finalises and prints the daily cash report for one cash account on one date.
 * Every date change ends in AendernDatum, which checks for an earlier report that is not yet
 * final, offers to save unsaved edits and switches the fiscal year when needed. It then calls
 * BelegenDaten, which loads working copies of the report, its movements and their sums, together
 * with the previous day's totals. UpdateAnzeige computes the day's takings from the counted cash
 * and shows them; an enabled saveButton is the form's "unsaved changes" flag. SetzenEndgueltig
 * saves, fills any gap days, prints the report into a stored document through Druck(true) and then
 * marks each report final.
 */
using C1.C1Preview;
using Vallalia;
using Vallalia.Common.UI;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Holds a KasseBaseManagement for all lookups and persistence. It keeps the shown report, its
    /// movements and their sums as working copies that are written back only by Speichern or
    /// SetzenEndgueltig.
    /// </summary>
    internal class ErfassenKassenberichtForm : Form
    {
        /// <summary>
        /// Raised by kassenkontoAuswahlButton; the form does nothing more, so switching accounts
        /// depends on the host subscribing.
        /// </summary>
        public event EventHandler KassenkontoAuswahlClick;
        /// <summary>
        /// Raised by kassenkontoSettingsButton and, like the selection event, left entirely to the
        /// host.
        /// </summary>
        public event EventHandler KassenkontoEinstellungenClick;

        /// <summary>
        /// Source of every account, fiscal-year, report and print operation; it must not be null
        /// and is cleared in Dispose.
        /// </summary>
        private KasseBaseManagement management;

        /// <summary>
        /// Working copy for the picker's date: a clone of the stored report, or a new unsaved one.
        /// BelegenDaten and Speichern replace it.
        /// </summary>
        private KassenBericht kassenbericht;
        /// <summary>
        /// The constructor subscribes PropertyChanged only on the instance it creates here.
        /// Instances assigned later by BelegenDaten get no subscription from this code, so their
        /// display refresh comes from the explicit UpdateAnzeige calls.
        /// </summary>
        private KassenberichtSummen kassenberichtsumme;

        /// <summary>
        /// Cloned movements of every kind for the current report; StartErfassenBewegungen replaces
        /// the whole list, not just one kind.
        /// </summary>
        private List<KassenBerichtBewegung> kassenberichtbewegungen;

        /// <summary>
        /// True only while OnShown runs; it keeps AendernDatum's checks, the fiscal-year combo
        /// handler and the sums handler from reacting to the initial load.
        /// </summary>
        private bool init;

        /// <summary>
        /// Set in OnKeyDown, which the form receives because KeyPreview is on; any key release
        /// clears both flags. letzterTagButton_Click reads them to choose between stepping a day
        /// and jumping to the last report.
        /// </summary>
        private bool key_Strg;
        private bool key_Shift;

        /// <summary>
        /// True while the calendar drop-down is open, so that browsing in it does not run
        /// AendernDatum for each step; CloseUp then runs it once.
        /// </summary>
        private bool pickerDropDown;

        /// <summary>
        /// Two totals for the previous day from GetKassenEinnahmenAusgabenInt: index 0 is added to
        /// and index 1 subtracted from Anfangsbestand to give that day's closing balance. Example:
        /// 100 + 250 − 80 = 270.
        /// </summary>
        private decimal[] eaVortag;

        // Datum alt - bei Datumsänderung
        private DateTime datumAlt;
        private IContainer components;
        private DateTimePicker dateTimePicker1;
        private Label label2;
        private TextBox kasseTextBox;
        private Label label1;
        private ToolTip toolTip1;
        private Button rechnungenButton;
        private Button bareinlagenButton;
        private Button barentnahmenButton;
        private Button betriebsausgabenButton;
        private Label label67;
        private TextBox textBox38;
        private Label label68;
        private Label label65;
        private TextBox textBox37;
        private Label label66;
        private Label label63;
        private TextBox textBox36;
        private Label label64;
        private Label label61;
        private TextBox textBox35;
        private Label label62;
        private Label label55;
        private TextBox textBox34;
        private Label label60;
        private Label label58;
        private TextBox textBox33;
        private Label label59;
        private Label label56;
        private TextBox textBox32;
        private Label label57;
        private Label label54;
        private TextBox textBox31;
        private Label label53;
        private Label label76;
        private Label label77;
        private ErrorProvider errorProvider1;
        private Button heutigerTagButton;
        private Button letzterTagButton;
        private Vallalia.Common.Controls.Divider divider3;
        private Vallalia.Common.Controls.Divider divider2;
        private Vallalia.Common.Controls.Divider divider1;
        /// <summary>
        /// Supplies the counted cash total (Summe) and raises SummeChanged when a count changes;
        /// SetData loads the working report into it.
        /// </summary>
        private ZaehlprotokollUserControl zaehlprotokollUserControl1;
        private Button kassenkontoSettingsButton;
        private Button kassenkontoAuswahlButton;
        private Vallalia.Common.Controls.Divider divider4;
        private Button druckButton;
        private Button cancelButton;
        private Button saveButton;
        private Button endgueltigButton;
        private Button prevMonthButton;
        private Button prevDayButton;
        private Button nextMonthButton;
        private ComboBox wjComboBox;
        private Button nextDayButton;
        private Button exportButton;

        /// <summary>
        /// Builds the fiscal-year list with the year Id as value and "dd.MM.yyyy - dd.MM.yyyy" as
        /// text, sets empty working state and subscribes four handlers. Data is not loaded here;
        /// that happens in OnShown.
        /// </summary>
        public ErfassenKassenberichtForm(KasseBaseManagement management)
        {
            InitializeComponent();

            Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.Icon = Images.vallaliaIcon;

            // A null management throws ArgumentNullException before any field or handler is
            // touched.
            this.management = management ?? throw new ArgumentNullException(nameof(management));

            // Empty placeholders so UpdateAnzeige and the event handlers never see null fields
            // before the first BelegenDaten.
            this.eaVortag = new decimal[2];
            this.kassenbericht = new KassenBericht();
            this.kassenberichtbewegungen = new List<KassenBerichtBewegung>();
            this.kassenberichtsumme = new KassenberichtSummen();

            var wjs = new List<KeyValuePair<long, string>>(management.Wirtschaftsjahre.Count);
            foreach (var wj in management.Wirtschaftsjahre)
            {
                wjs.Add(new KeyValuePair<long, string>(wj.Id, wj.Beginndatum.ToString("dd.MM.yyyy") + " - " + wj.Endedatum.ToString("dd.MM.yyyy")));
            }
            // DataSource must be set before ValueMember and DisplayMember so that SelectedValue
            // yields the long Id used by wjComboBox_SelectionChangeCommitted and
            // BelegenWirtschaftsjahr.
            this.wjComboBox.DataSource = wjs;
            this.wjComboBox.ValueMember = "Key";
            this.wjComboBox.DisplayMember = "Value";

            // Each of these four subscriptions is removed in OnClosed; any handler added here
            // needs a matching removal there.
            zaehlprotokollUserControl1.SummeChanged += ZaehlprotokollUserControl1_SummeChanged;
            management.AnfangsbestaendeChanged += Management_AnfangsbestaendeChanged;
            kassenberichtsumme.PropertyChanged += Kassenberichtsumme_PropertyChanged;
            management.KassenberichtStatusChanged += Management_KassenberichtStatusChanged;
        }

        /// <summary>
        /// The first load comes from BelegenDatum setting the picker value, which raises
        /// ValueChanged and calls AendernDatum. While init is true only its final block runs, which
        /// loads the data and records datumAlt.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.init = true;

            kasseTextBox.Text = management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu;

            // The export button is shown only when the account settings enable the EXTF export.
            exportButton.Visible = management.Einstellungen.EXTFExport;

            BelegenDatum();

            this.init = false;
        }

        /// <summary>
        /// An enabled saveButton means unsaved edits. Yes saves and cancels the close if saving
        /// fails; Cancel keeps the form open; No drops the edits and closes.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (this.saveButton.Enabled)
            {
                DialogResult dr = System.Windows.Forms.MessageBox.Show(this, "Es wurden Änderungen vorgenommen die noch nicht gespeichert sind. " +
                    "Möchten Sie diese Änderungen vor dem Beenden des Programms speichern?", "Änderungen speichern",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    if (!Speichern())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // Disabling both buttons marks the edits as dropped; the working copies are
                    // never written.
                    this.saveButton.Enabled = false;
                    this.cancelButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Detaches from management and the child control after closing, so their later events no
        /// longer reach this form.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            zaehlprotokollUserControl1.SummeChanged -= ZaehlprotokollUserControl1_SummeChanged;
            management.AnfangsbestaendeChanged -= Management_AnfangsbestaendeChanged;
            kassenberichtsumme.PropertyChanged -= Kassenberichtsumme_PropertyChanged;
            management.KassenberichtStatusChanged -= Management_KassenberichtStatusChanged;
        }

        /// <summary>
        /// Shift is checked first, so Shift+Ctrl sets only key_Shift and a click then steps
        /// forward.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Shift)
            {
                key_Shift = true;
                return;
            }
            if (e.Control)
            {
                key_Strg = true;
                return;
            }
        }

        /// <summary>
        /// Any key release clears both flags, including the release of an unrelated key while the
        /// modifier is still held.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            key_Shift = false;
            key_Strg = false;
        }

        /// <summary>
        /// The result is ignored here; a failed save leaves saveButton enabled, so the edits still
        /// count as unsaved.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            Speichern();
        }

        /// <summary>
        /// false prints to a preview dialog only; nothing is stored and no page number is used up.
        /// </summary>
        private void druckButton_Click(object sender, EventArgs e)
        {
            Druck(false);
        }

        /// <summary>
        /// Discarding reloads the stored state for the current date; UpdateAnzeige(true) inside
        /// BelegenDaten disables save and cancel again.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show(this, "Möchten Sie wirklich alle Änderungen verwerfen?", "Verwerfen Änderungen",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                BelegenDaten(dateTimePicker1.Value);
            }
        }

        private void endgueltigButton_Click(object sender, EventArgs e)
        {
            SetzenEndgueltig();
        }

        /// <summary>
        /// Modal export dialog, disposed when closed; it gets the same management instance.
        /// </summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            using (var form = new TorderelExportDialog(management))
            {
                form.ShowDialog(this);
            }
        }

        private void dateTimePicker1_DropDown(object sender, EventArgs e)
        {
            pickerDropDown = true;
        }

        /// <summary>
        /// Clears the drop-down flag before calling AendernDatum, so any picker assignment that
        /// AendernDatum makes re-enters through ValueChanged as usual.
        /// </summary>
        private void dateTimePicker1_CloseUp(object sender, EventArgs e)
        {
            pickerDropDown = false;
            AendernDatum();
        }

        /// <summary>
        /// Keyboard and programmatic changes are handled at once; changes made while the calendar
        /// is open wait for CloseUp.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            if (!pickerDropDown)
            {
                AendernDatum();
            }
        }

        /// <summary>
        /// Acts only on user selection, since SelectionChangeCommitted is not raised by the
        /// programmatic SelectedValue set in BelegenWirtschaftsjahr. The chosen year's start date
        /// is put into the picker, and AendernDatum performs the fiscal-year switch.
        /// </summary>
        private void wjComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (init)
            {
                return;
            }
            var value = this.wjComboBox.SelectedValue;
            // A missing or non-long SelectedValue is ignored.
            if (!(value is long))
            {
                return;
            }
            var id = (long)value;

            var wj = management.FindWirtschaftsjahr(id);
            if (wj != null)
            {
                this.dateTimePicker1.Value = wj.Beginndatum;
            }
        }

        /// <summary>
        /// Shift-click moves one day forward and Ctrl-click one day back, each only while the date
        /// stays within the current fiscal year; a plain click jumps to the latest stored report.
        /// Example: with the picker on the year's Endedatum, Shift-click changes nothing but still
        /// clears the flag.
        /// </summary>
        private void letzterTagButton_Click(object sender, EventArgs e)
        {
            if (key_Shift)
            {
                if (this.dateTimePicker1.Value < this.management.Wirtschaftsjahr.Endedatum)
                {
                    this.dateTimePicker1.Value = this.dateTimePicker1.Value.AddDays(1);
                }
                // The modifier is consumed by this click, so the next plain click jumps as usual.
                key_Shift = false;
                return;
            }

            if (key_Strg)
            {
                if (this.dateTimePicker1.Value > this.management.Wirtschaftsjahr.Beginndatum)
                {
                    this.dateTimePicker1.Value = this.dateTimePicker1.Value.AddDays(-1);
                }

                key_Strg = false;
                return;
            }

            DateTime datum = this.management.GetLetztenKassenbericht().Datum;
            // DateTime.MinValue means no report exists, and the date is left as it is.
            if (datum != DateTime.MinValue)
            {
                this.dateTimePicker1.Value = datum;
            }
        }

        /// <summary>
        /// Only the date part is used; the button is enabled in BelegenWirtschaftsjahr only when
        /// today lies inside the current fiscal year.
        /// </summary>
        private void heutigerTagButton_Click(object sender, EventArgs e)
        {
            this.dateTimePicker1.Value = DateTime.Now.Date;
        }

        /// <summary>
        /// Each of the four movement buttons opens the same editor for its own kind.
        /// </summary>
        private void betriebsausgabenButton_Click(object sender, EventArgs e)
        {
            StartErfassenBewegungen(KassenberichtBewegung.Betriebsausgaben);
        }

        private void barentnahmenButton_Click(object sender, EventArgs e)
        {
            StartErfassenBewegungen(KassenberichtBewegung.Barentnahmen);
        }

        private void bareinlagenButton_Click(object sender, EventArgs e)
        {
            StartErfassenBewegungen(KassenberichtBewegung.Bareinlagen);
        }

        private void rechnungenButton_Click(object sender, EventArgs e)
        {
            StartErfassenBewegungen(KassenberichtBewegung.Rechnungen);
        }

        /// <summary>
        /// Shared by the four arrow buttons and told apart by sender. AddMonths clamps to the month
        /// end, so 31.03 minus one month gives the last day of February.
        /// </summary>
        private void date_Click(object sender, EventArgs e)
        {
            if (sender == this.prevDayButton)
            {
                this.dateTimePicker1.Value = this.dateTimePicker1.Value.AddDays(-1);
                return;
            }
            if (sender == this.prevMonthButton)
            {
                this.dateTimePicker1.Value = this.dateTimePicker1.Value.AddMonths(-1);
                return;
            }
            if (sender == this.nextDayButton)
            {
                this.dateTimePicker1.Value = this.dateTimePicker1.Value.AddDays(1);
                return;
            }
            if (sender == this.nextMonthButton)
            {
                this.dateTimePicker1.Value = this.dateTimePicker1.Value.AddMonths(1);
                return;
            }
        }

        private void kassenkontoAuswahlButton_Click(object sender, EventArgs e)
        {
            KassenkontoAuswahlClick?.Invoke(this, EventArgs.Empty);
        }

        private void kassenkontoSettingsButton_Click(object sender, EventArgs e)
        {
            KassenkontoEinstellungenClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the picker to the date whose status changed; the usual AendernDatum checks and
        /// reload follow through ValueChanged.
        /// </summary>
        private void Management_KassenberichtStatusChanged(DateTime obj)
        {
            this.dateTimePicker1.Value = obj;
        }

        /// <summary>
        /// A count change recomputes the takings and, through UpdateAnzeige(false), marks the
        /// report as changed.
        /// </summary>
        private void ZaehlprotokollUserControl1_SummeChanged(decimal obj)
        {
            UpdateAnzeige(false);
        }

        /// <summary>
        /// A change of the opening balances alters the previous-day balance, so the display is
        /// recomputed and the report marked as changed.
        /// </summary>
        private void Management_AnfangsbestaendeChanged()
        {
            UpdateAnzeige(false);
        }

        /// <summary>
        /// Ignored during init so that the initial load does not mark the report as changed.
        /// </summary>
        private void Kassenberichtsumme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!init)
            {
                UpdateAnzeige(false);
            }
        }

        /// <summary>
        /// Runs after every date change. It first forces the picker back to an earlier report with
        /// content that is not final, then asks about unsaved edits, and finally switches fiscal
        /// year and booking bases for the new date. Each picker assignment here re-enters this
        /// method through ValueChanged; the inner call loads the data and sets datumAlt, so the
        /// outer call's final comparison finds no difference and does not load again.
        /// </summary>
        private void AendernDatum()
        {
            if (!init)
            {
                DateTime? datum;
                KassenBericht lastEndgueltig;
                datum = GetLastKassenbericht(out lastEndgueltig);
                // Sending the picker to that date makes the user finalise the earlier report
                // before going further.
                if (datum != null)
                {
                    System.Windows.Forms.MessageBox.Show(this, "Um einen neuen Kassenbericht zu erfassen, müssen Sie zuerst den Kassenbericht " +
                        "vom " + datum.Value.ToShortDateString() + " festschreiben.",
                        "Kassenbericht nicht festgeschrieben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    this.dateTimePicker1.Value = datum.Value;
                }

                // Yes saves and returns to the old date if saving fails; Cancel returns to the old
                // date; No continues and lets BelegenDaten overwrite the edits.
                if (datumAlt != dateTimePicker1.Value && saveButton.Enabled)
                {
                    DialogResult dr = System.Windows.Forms.MessageBox.Show(this, "Es wurden Änderungen vorgenommen die noch nicht gespeichert sind. " +
                        "Möchten Sie diese Änderungen vor dem Datumswechsel speichern?", "Speichern Datensatz",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (dr == DialogResult.Yes)
                    {
                        if (!Speichern())
                        {
                            dateTimePicker1.Value = datumAlt;
                        }
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        dateTimePicker1.Value = datumAlt;
                    }
                }

                if (datumAlt != dateTimePicker1.Value)
                {
                    var wj = management.FindWirtschaftsjahr(dateTimePicker1.Value);
                    // With no fiscal year for the date, the picker returns to datumAlt and
                    // management.Datum is left unchanged.
                    if (wj == null)
                    {
                        System.Windows.Forms.MessageBox.Show(this, "Für dieses Datum ist kein passendes " +
                            "Wirtschafstjahr in der Finanzbuchhaltung vorhanden.",
                            "Kein Wirtschaftsjahr vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.dateTimePicker1.Value = datumAlt;
                    }
                    else
                    {
                        // Switching years reloads the booking bases, saves the account settings
                        // and updates the combo and today button; within the same year only the
                        // date is set.
                        if (wj.Id != management.Wirtschaftsjahr.Id)
                        {
                            management.BelegenBuchungsgrundlagenWirtschaftsjahr(wj);
                            management.SaveKasseEinstellungenInt(true);
                            BelegenWirtschaftsjahr();
                        }
                        management.Datum = dateTimePicker1.Value;
                    }
                    // Runs whenever the date differed at the check above, including after the
                    // fiscal-year revert.
                    management.BelegenBuchungsgrundlagenZuDatum();
                }
            }

            // Outside the init guard, so OnShown also gets its first load here. datumAlt is
            // updated only after loading so the next comparison uses the date that is now shown.
            if (datumAlt != dateTimePicker1.Value)
            {
                BelegenDaten(dateTimePicker1.Value);
                datumAlt = dateTimePicker1.Value;
            }
        }

        /// <summary>
        /// Walks back one day at a time from the day before the picker date to the fiscal-year
        /// start and stops at the first final report, which it returns through lastEndgueltig. The
        /// result is the latest report before it that is not final and has a positive count or any
        /// movement. Example: picker on the 10th; the 9th has no report, the 8th counts 50, the 7th
        /// has movements, the 5th is final → returns the 8th, lastEndgueltig is the 5th.
        /// </summary>
        private DateTime? GetLastKassenbericht(out KassenBericht lastEndgueltig)
        {
            DateTime? result = null;
            lastEndgueltig = null;

            for (var date = this.dateTimePicker1.Value.AddDays(-1); date >= management.Wirtschaftsjahr.Beginndatum; date = date.AddDays(-1))
            {
                KassenBericht kb;
                // Days without a stored report are skipped and do not end the search.
                if (!this.management.TryGetKassenbericht(date, out kb))
                {
                    continue;
                }
                if (kb.Endgueltig)
                {
                    lastEndgueltig = kb;
                    break;
                }
                // Once a result is found, the loop keeps going only to find the last final report.
                if (result != null)
                {
                    continue;
                }
                // A count of zero or less with no movements counts as empty; a null movement list
                // is treated as having none.
                if (management.GetSummeZaehlprotokoll(kb) <= 0 && !(management.GetKassenBerichtBewegungen(kb)?.Any() ?? false))
                {
                    continue;
                }

                result = date;
            }
            return result;
        }

        /// <summary>
        /// Picker value and range are set before BelegenWirtschaftsjahr, which syncs the combo and
        /// the today button to the current fiscal year.
        /// </summary>
        private void BelegenDatum()
        {
            dateTimePicker1.Value = management.Datum;
            // The picker is held to a fixed earliest date.
            dateTimePicker1.MinDate = new DateTime(2010, 1, 1);
            dateTimePicker1.MaxDate = DateTimePicker.MaximumDateTime;
            this.BelegenWirtschaftsjahr();
        }

        /// <summary>
        /// Keeps the combo and today button in line with management.Wirtschaftsjahr. When
        /// JahreswechselAnfangsbestand reports true, the period data is saved at once.
        /// </summary>
        private void BelegenWirtschaftsjahr()
        {
            heutigerTagButton.Enabled = this.management.Wirtschaftsjahr.Beginndatum <= DateTime.Now.Date
                &&  this.management.Wirtschaftsjahr.Endedatum >= DateTime.Now.Date;

            this.wjComboBox.SelectedValue = this.management.Wirtschaftsjahr.Id;

            if (this.management.JahreswechselAnfangsbestand())
            {
                this.management.SaveKasseZeitraumdatenInt(true);
            }
        }

        /// <summary>
        /// Loads everything for one date in an order UpdateAnzeige depends on: report, movements,
        /// sums, previous-day totals and the counting control all come before the recalculation.
        /// Only then are the controls locked or unlocked for the date.
        /// </summary>
        private void BelegenDaten(DateTime datum)
        {
            KassenBericht kb;
            if (this.management.TryGetKassenbericht(datum, out kb))
            {
                // The clone keeps edits away from the stored report until Speichern.
                this.kassenbericht = (KassenBericht)kb.Clone();
            }
            else
            {
                this.kassenbericht = this.CreateNewKassenbericht(datum);
            }

            // Reports dated on or before DatumEndgueltigBis are treated as final in the working
            // copy, even if their stored flag is not set.
            if (kassenbericht.Datum <= this.management.DatumEndgueltigBis && !kassenbericht.Endgueltig)
            {
                kassenbericht.Endgueltig = true;
            }

            // Movements are cloned for the same reason as the report; the sums are rebuilt from
            // the clones.
            kassenberichtbewegungen = management.GetCloneKassenBerichtBewegungen(management.GetKassenBerichtBewegungen(kassenbericht));

            kassenberichtsumme = management.GetKassenberichtSummen(kassenberichtbewegungen);

            // The previous day's totals give the opening balance for this date, so they must be
            // reloaded on every date change.
            eaVortag = management.GetKassenEinnahmenAusgabenInt(datum.AddDays(-1));

            zaehlprotokollUserControl1.SetData(kassenbericht);

            // true marks a fresh load: save and cancel are disabled.
            UpdateAnzeige(true);

            UpdateDatumEndgueltigBis();
        }

        /// <summary>
        /// A new report is not stored and has no Id until Speichern; it is tied to the current
        /// client, account and fiscal year.
        /// </summary>
        private KassenBericht CreateNewKassenbericht(DateTime datum)
        {
            return new KassenBericht
            {
                Datum = datum,
                MandantId = this.management.Mandant.Id,
                KontoId = management.Kassenkonto.Id,
                WirtschaftsjahrId = management.Wirtschaftsjahr.Id,
            };
        }

        /// <summary>
        /// Sets three states. A date from tomorrow on locks counting, finalising and all movement
        /// buttons. A final report locks counting and finalising but leaves the movement buttons
        /// enabled. Any other report unlocks everything. The date error is cleared first so that
        /// only the current state's message is shown.
        /// </summary>
        private void UpdateDatumEndgueltigBis()
        {
            errorProvider1.SetError(label2, null);

            if (kassenbericht.Datum >= DateTime.Today.AddDays(1))
            {
                errorProvider1.SetError(label2, "Es kann kein Kassenbericht in der Zukunft erfasst werden.");
                zaehlprotokollUserControl1.Enabled =
                endgueltigButton.Enabled =
                betriebsausgabenButton.Enabled =
                barentnahmenButton.Enabled =
                bareinlagenButton.Enabled =
                rechnungenButton.Enabled = false;
                return;
            }

            if (kassenbericht.Endgueltig)
            {
                errorProvider1.SetError(label2, "Dieser Kassenbericht wurde bereits als endgültig gekennzeichnet.");

                zaehlprotokollUserControl1.Enabled =
                endgueltigButton.Enabled = false;

                betriebsausgabenButton.Enabled =
                barentnahmenButton.Enabled =
                bareinlagenButton.Enabled =
                rechnungenButton.Enabled = true;
            }
            else
            {
                zaehlprotokollUserControl1.Enabled =
                        endgueltigButton.Enabled = true;

                betriebsausgabenButton.Enabled =
                barentnahmenButton.Enabled =
                bareinlagenButton.Enabled =
                rechnungenButton.Enabled = true;
            }
        }

        /// <summary>
        /// Tageslosung = counted cash − previous-day balance + Betriebsausgaben + BarEntnahmen −
        /// BarEinlagen, and Tageseinnahme = Tageslosung − Rechnungen. Example: 500 − 300 + 40 + 20
        /// − 10 = 250, then 250 − 30 = 220. neu true means a fresh load (save and cancel off);
        /// false means a change (both on).
        /// </summary>
        private void UpdateAnzeige(bool neu)
        {
            kassenberichtsumme.Tageslosung = zaehlprotokollUserControl1.Summe - (management.ZeitraumDaten.Anfangsbestand + eaVortag[0] - eaVortag[1]) +
                kassenberichtsumme.Betriebsausgaben + kassenberichtsumme.BarEntnahmen - kassenberichtsumme.BarEinlagen;

            kassenberichtsumme.Tageseinnahme = kassenberichtsumme.Tageslosung - kassenberichtsumme.Rechnungen;

            // The different patterns all give two decimals with thousands grouped by the current
            // culture.
            textBox31.Text = zaehlprotokollUserControl1.Summe.ToString("#,###,##0.00");
            textBox32.Text = (management.ZeitraumDaten.Anfangsbestand + eaVortag[0] - eaVortag[1]).ToString("#,###,##0.00");
            textBox33.Text = kassenberichtsumme.Betriebsausgaben.ToString("#,##,##0.00");
            textBox34.Text = kassenberichtsumme.BarEntnahmen.ToString("#,##,##0.00");
            textBox35.Text = kassenberichtsumme.BarEinlagen.ToString("#,##,##0.00");

            textBox36.Text = kassenberichtsumme.Tageslosung.ToString("#,###,##0.00");
            // A negative value is shown in red, and its error text on label63 is later printed by
            // DruckKassenberichtUnterschrift.
            if (kassenberichtsumme.Tageslosung < 0)
            {
                textBox36.ForeColor = Color.Red;
                errorProvider1.SetError(label63, "Die Tageslosung darf nicht im Minus sein!");
            }
            else
            {
                textBox36.ForeColor = System.Drawing.SystemColors.WindowText;
                errorProvider1.SetError(label63, "");

            }

            textBox37.Text = kassenberichtsumme.Rechnungen.ToString("#,##,##0.00");
            textBox38.Text = kassenberichtsumme.Tageseinnahme.ToString("#,###,##0.00");

            this.saveButton.Enabled = !neu;
            this.cancelButton.Enabled = !neu;
        }

        /// <summary>
        /// Returns false and changes nothing here if SaveKassenBerichtInt returns null. On success
        /// the stored report, with its Id, replaces the working copy and every movement is stamped
        /// with that Id before the movements are saved. The date is then reloaded, so all three
        /// working fields are new objects afterwards.
        /// </summary>
        private bool Speichern()
        {
            var kb = management.SaveKassenBerichtInt(kassenbericht, false);
            if (kb == null)
            {
                return false;
            }

            kassenbericht = kb;

            // With no movements the movement save is skipped entirely.
            if (kassenberichtbewegungen.Count > 0)
            {
                foreach (var bewegung in kassenberichtbewegungen)
                {
                    bewegung.KassenberichtId = kassenbericht.Id;
                }
                kassenberichtbewegungen = management.SaveKassenBerichtBewegungenInt(kassenbericht.Datum, kassenberichtbewegungen);
            }

            this.saveButton.Enabled = false;
            this.cancelButton.Enabled = false;

            BelegenDaten(dateTimePicker1.Value);
            return true;
        }

        /// <summary>
        /// The editor gets the full movement list of every kind. On OK the whole list is replaced,
        /// only the sum for this kind is updated, and the report is marked as changed; on Cancel
        /// nothing changes.
        /// </summary>
        private void StartErfassenBewegungen(KassenberichtBewegung art)
        {
            using (var form = new ErfassenKassenberichtBewegungForm(management, kassenbericht, art, kassenberichtbewegungen))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    kassenberichtbewegungen = form.GetBewegungen();

                    switch (art)
                    {
                        case KassenberichtBewegung.Betriebsausgaben:
                            kassenberichtsumme.Betriebsausgaben = form.GetSumme();
                            break;
                        case KassenberichtBewegung.Barentnahmen:
                            kassenberichtsumme.BarEntnahmen = form.GetSumme();
                            break;
                        case KassenberichtBewegung.Bareinlagen:
                            kassenberichtsumme.BarEinlagen = form.GetSumme();
                            break;
                        case KassenberichtBewegung.Rechnungen:
                            kassenberichtsumme.Rechnungen = form.GetSumme();
                            break;
                    }

                    UpdateAnzeige(false);
                }
            }
        }

        /// <summary>
        /// Guards in order: negative takings, an earlier report with content that is not final,
        /// user confirmation, saving pending edits, and a change check by management. Only after
        /// all of them is the document printed and each report marked final. Any failed guard
        /// returns false with nothing finalised.
        /// </summary>
        private bool SetzenEndgueltig()
        {
            if (kassenberichtsumme.Tageslosung < 0)
            {
                System.Windows.Forms.MessageBox.Show(this, "Der Kassenbericht für den " + dateTimePicker1.Value.ToShortDateString() +
                    " kann nicht festgeschrieben werden, da die Tageslosug negativ ist.", "Kassenbericht festschreiben",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            DateTime? datum;
            KassenBericht lastEndgueltig;
            datum = GetLastKassenbericht(out lastEndgueltig);
            if (datum != null)
            {
                System.Windows.Forms.MessageBox.Show(this, "Der Kassenbericht vom " + datum.Value.ToShortDateString() +
                    " hat einen eigenen Kassenbestand und wurde nicht festgeschrieben. Bitte schreiben Sie zuerst diesen Kassenbericht fest.",
                    "Vorherige Kassenberichte nicht festgeschrieben", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            string msg;
            // There is a gap only if the last final report is older than yesterday. Example: last
            // final on the 3rd, picker on the 6th, so the 4th and 5th are finalised as well. When
            // it is exactly yesterday, or there is none, lastEndgueltig is cleared and no gap days
            // are added.
            if (lastEndgueltig != null && lastEndgueltig.Datum < dateTimePicker1.Value.AddDays(-1))
            {
                msg = "Der Kassenbericht wurde zuletzt am " + lastEndgueltig.Datum.ToShortDateString() + " festgeschrieben." + Environment.NewLine + Environment.NewLine +
                    "Wenn Sie jetzt den Kassenbericht für den " + dateTimePicker1.Value.ToShortDateString() + " festschreiben, " +
                    "werden auch die dazwischenliegenden Tage mit dem Kassenbestand vom " + lastEndgueltig.Datum.ToShortDateString() +
                    " festgeschrieben." + Environment.NewLine + Environment.NewLine + "Soll der Kassenbericht für den " +
                    dateTimePicker1.Value.ToShortDateString() + " jetzt festgeschrieben werden?";
            }
            else
            {
                lastEndgueltig = null;
                msg = "Soll der Kassenbericht für den " + dateTimePicker1.Value.ToShortDateString() + " festgeschrieben werden?";
            }

            msg += Environment.NewLine + Environment.NewLine + "Bitte beachten Sie, dass alle festgeschriebenen Tage nicht mehr geändert werden können.";

            if (System.Windows.Forms.MessageBox.Show(this, msg, "Kassenbericht festschreiben",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                return false;
            }

            // Saving first matters because Speichern reloads the date, so the list below is built
            // from the fresh saved objects.
            if (saveButton.Enabled)
            {
                if (!Speichern())
                {
                    return false;
                }
            }

            // The current day comes first; Druck writes the document Id and page onto this same
            // report object.
            var list = new List<(KassenBericht kassenbericht, KassenberichtSummen summen, List<KassenBerichtBewegung> bewegungen)>()
            {
                (kassenbericht, kassenberichtsumme, kassenberichtbewegungen)
            };

            if (lastEndgueltig != null)
            {
                // For each gap day a stored or new report is given the last final report's count
                // and clones of its own stored movements. Day D itself is the first item in the
                // list.
                for (var date = lastEndgueltig.Datum.AddDays(1); date < this.dateTimePicker1.Value; date = date.AddDays(1))
                {
                    KassenBericht kb;
                    if (!this.management.TryGetKassenbericht(date, out kb))
                    {
                        kb = this.CreateNewKassenbericht(date);
                    }

                    kb.CopyKassenbestand(lastEndgueltig);

                    // A null or empty list becomes a new empty list; otherwise clones are used so
                    // the stored movements are not modified.
                    var bewegungen = management.GetKassenBerichtBewegungen(kb);
                    if (bewegungen == null || bewegungen.Count == 0)
                    {
                        bewegungen = new List<KassenBerichtBewegung>();
                    }
                    else
                    {
                        bewegungen = management.GetCloneKassenBerichtBewegungen(bewegungen);
                    }

                    list.Add((kb, management.GetKassenberichtSummen(bewegungen), bewegungen));
                }
            }

            // A true result aborts before printing, so no page numbers are used up; no message is
            // shown here.
            if (management.CheckKassenBerichtChanged(list.Select(x => x.kassenbericht).ToArray()))
            {
                return false;
            }

            // Printing comes before finalising: Druck(true) stores the document, advances the page
            // counter and sets DokumentId and Seite on the first report in the list.
            Druck(true);
            foreach (var item in list)
            {
                management.SetKassenBerichtEndgueltig(item.kassenbericht, item.summen, item.bewegungen);
            }

            BelegenDaten(dateTimePicker1.Value);
            return true;
        }

        /// <summary>
        /// Counts the movements of one kind; Druck uses it only to skip kinds that have no entries.
        /// </summary>
        private int CheckKassenberichtbewegungen(KassenberichtBewegung art)
        {
            int i = 0;
            foreach (var kassenberichtbewegung in kassenberichtbewegungen)
            {
                if (kassenberichtbewegung.Art == art)
                {
                    i++;
                }
            }
            return i;
        }

        /// <summary>
        /// Builds one C1PrintDocument from a counting table, the report table, a signature block
        /// and, if there are movements, a movements table on a new page. Page numbers continue from
        /// ZeitraumDaten.Kassenbericht: with 12 stored and two pages, the pages become 13 and 14.
        /// With endgueltig the document is stored and the counter saved; otherwise it only opens in
        /// a preview dialog.
        /// </summary>
        private void Druck(bool endgueltig)
        {
            this.Cursor = Cursors.WaitCursor;

            var filedir = "";

            var header = new string[2];

            header[0] = string.Format("Kassenbericht für Kasse {0} {1}",
                management.Kassenkonto.DisplayNummer,
                management.Kassenkonto.BezeichnungFibu);

            filedir = "Druck Kassenbericht";

            header[1] = "Ausdruck für den " + kassenbericht.Datum.ToShortDateString();

            C1PrintDocument doc = management.InitDocument(false);
            management.HeaderDocument(doc, header, management.Mandant.Nummer + " " + management.Mandant.Bezeichnung);
            management.FooterDocument(doc);

            var body_zp = new RenderTable(doc);
            DruckZaehlprotokollHeader(doc, body_zp);
            DruckZaehlprotokollBody(body_zp);
            doc.Body.Children.Add(body_zp);

            var body_kb = new RenderTable(doc);
            DruckKassenberichtHeader(doc, body_kb);
            DruckKassenberichtBody(body_kb);
            doc.Body.Children.Add(body_kb);

            var body_u = new RenderTable(doc);
            DruckKassenberichtUnterschrift(body_u);
            doc.Body.Children.Add(body_u);

            // The movements page is added only if there are movements, and lists the kinds in a
            // fixed order, leaving out kinds with no entries.
            if (kassenberichtbewegungen.Count > 0)
            {
                var body_kbb = new RenderTable(doc);
                body_kbb.BreakBefore = BreakEnum.Page;
                DruckKassenberichtBewegungenHeader(doc, body_kbb);
                if (CheckKassenberichtbewegungen(KassenberichtBewegung.Betriebsausgaben) > 0)
                {
                    DruckkassenberichtBewegungBody(body_kbb, KassenberichtBewegung.Betriebsausgaben);
                }
                if (CheckKassenberichtbewegungen(KassenberichtBewegung.Barentnahmen) > 0)
                {
                    DruckkassenberichtBewegungBody(body_kbb, KassenberichtBewegung.Barentnahmen);
                }
                if (CheckKassenberichtbewegungen(KassenberichtBewegung.Bareinlagen) > 0)
                {
                    DruckkassenberichtBewegungBody(body_kbb, KassenberichtBewegung.Bareinlagen);
                }
                if (CheckKassenberichtbewegungen(KassenberichtBewegung.Rechnungen) > 0)
                {
                    DruckkassenberichtBewegungBody(body_kbb, KassenberichtBewegung.Rechnungen);
                }
                doc.Body.Children.Add(body_kbb);
            }

            // Generate must run before renumbering because doc.Pages is filled only by it.
            doc.Generate();

            var page = management.ZeitraumDaten.Kassenbericht + 1;
            foreach (Page pg in doc.Pages)
            {
                pg.PageNo = page++;
            }

            if (endgueltig)
            {
                var docname = "Kassenbericht ";
                // Equal first and last numbers mean a single page, so the document name gives one
                // page instead of a range.
                if (doc.Pages[0].PageNo == doc.Pages[doc.Pages.Count - 1].PageNo)
                {
                    docname += string.Format("Seite {0}", doc.Pages[0].PageNo);
                }
                else
                {
                    docname += string.Format("von Seite {0} bis Seite {1}", doc.Pages[0].PageNo, doc.Pages[doc.Pages.Count - 1].PageNo);
                }

                kassenbericht.DokumentId = management.CreateKassenDokumentInt(doc, docname);

                // Convert.ToInt16 throws OverflowException above 32767. The last page becomes the
                // new counter, and the report records its first page.
                management.ZeitraumDaten.Kassenbericht = Convert.ToInt16(doc.Pages[doc.Pages.Count - 1].PageNo);
                management.SaveKasseZeitraumdatenInt(true);
                kassenbericht.Seite = Convert.ToInt16(doc.Pages[0].PageNo);

                this.Cursor = Cursors.Default;
            }
            else
            {
                this.Cursor = Cursors.Default;

                using (var form = new DruckenForm(doc, filedir))
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Width is page width minus both margins, rounded to a whole number. Column 0 is first set
        /// to 0mm so that the sum counts only the three 20mm columns; it then gets the rest.
        /// Example: 180 − 60 = 120mm. The header row repeats on every page.
        /// </summary>
        private void DruckZaehlprotokollHeader(C1PrintDocument doc, RenderTable body)
        {
            int width = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value -
                doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

            body.RowGroups[0, 1].PageHeader = true;
            body.RowGroups[0, 1].Style.Borders.All = LineDef.Default;

            body.CellStyle.Spacing.All = "1mm";

            body.Cols[0].Width = "0mm";
            management.BodyDocument(body, 0, 0, "Zählprotokoll", AlignHorzEnum.Left, true);

            body.Cols[1].Width = "20mm";
            management.BodyDocument(body, 0, 1, "Anzahl", AlignHorzEnum.Right);

            body.Cols[2].Width = "20mm";
            management.BodyDocument(body, 0, 2, " ", AlignHorzEnum.Right);

            body.Cols[3].Width = "20mm";
            management.BodyDocument(body, 0, 3, "Summe", AlignHorzEnum.Right);

            double total = 0;
            for (int i = 0; i < body.Cols.Count; ++i)
            {
                total += body.Cols[i].Width.Value;
            }
            body.Cols[0].Width = (width - total).ToString() + "mm";
        }

        /// <summary>
        /// Rows start at 2, leaving row 1 empty. Each denomination prints its count, "Stück =" and
        /// count × value, and sumzp adds them up. Coin values below one euro are computed in double
        /// and converted with Convert.ToDecimal, which rounds to 15 significant digits, so 3 × 0.2
        /// adds exactly 0.6.
        /// </summary>
        private void DruckZaehlprotokollBody(RenderTable body)
        {
            int rowindex = 1;
            decimal sumzp = 0;
            rowindex += 1;

            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 500 €", AlignHorzEnum.Left); ;
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein500.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein500 * 500).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein500 * 500;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 200 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein200.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein200 * 200).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein200 * 200;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 100 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein100.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein100 * 100).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein100 * 100;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 50 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein50.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein50 * 50).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein50 * 50;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 20 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein20.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein20 * 20).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein20 * 20;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 10 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein10.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein10 * 10).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein10 * 10;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Scheine 5 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Schein5.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Schein5 * 5).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Schein5 * 5;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 2 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze2.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze2 * 2).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Muenze2 * 2;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 1 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze1.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze1).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += kassenbericht.Muenze1;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 0,50 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze50.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze50 * 0.5).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += Convert.ToDecimal(kassenbericht.Muenze50 * 0.5);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 0,20 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze20.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze20 * 0.2).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += Convert.ToDecimal(kassenbericht.Muenze20 * 0.2);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 0,10 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze10.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze10 * 0.1).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += Convert.ToDecimal(kassenbericht.Muenze10 * 0.1);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 0,05 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze05.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze05 * 0.05).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += Convert.ToDecimal(kassenbericht.Muenze05 * 0.05);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 0,02 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze02.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze02 * 0.02).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += Convert.ToDecimal(kassenbericht.Muenze02 * 0.02);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Anzahl Münzen 0,01 €", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenbericht.Muenze01.ToString("0"), AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "Stück =", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, (kassenbericht.Muenze01 * 0.01).ToString("#,###,##0.00"), AlignHorzEnum.Right);
            sumzp += Convert.ToDecimal(kassenbericht.Muenze01 * 0.01);


            // The total row is bold and framed; it repeats the sum of the rows above, not the
            // control's Summe.
            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Summe Zählprotokoll", AlignHorzEnum.Left, true);
            management.BodyDocument(body, rowindex, 1, " ", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, " ", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, sumzp.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            body.RowGroups[rowindex, 1].Style.Borders.All = LineDef.Default;
        }

        /// <summary>
        /// Value column 20mm, label column the rest. Rows 1–5 are blank spacers above the bold,
        /// framed header row 6.
        /// </summary>
        private void DruckKassenberichtHeader(C1PrintDocument doc, RenderTable body)
        {
            int rowindex = 0;
            int width = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value -
                doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

            body.CellStyle.Spacing.All = "1mm";

            body.Cols[0].Width = (width - 20).ToString() + "mm";
            body.Cols[1].Width = "20mm";


            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Kassenbericht", AlignHorzEnum.Left, true);
            management.BodyDocument(body, rowindex, 1, "Betrag", AlignHorzEnum.Right, true);
            body.RowGroups[rowindex, 1].Style.Borders.All = LineDef.Default;
        }

        /// <summary>
        /// Continues after the header's last row. It recomputes Tageslosung and Tageseinnahme with
        /// UpdateAnzeige's formula, but from the report's stored counts via GetSummeZaehlprotokoll
        /// instead of the control's Summe. The values are written into the shared
        /// kassenberichtsumme, so the sums SetzenEndgueltig passes on carry them.
        /// </summary>
        private void DruckKassenberichtBody(RenderTable body)
        {
            int rowindex = body.Rows.Count - 1;
            var gestrigerBetrag = management.ZeitraumDaten.Anfangsbestand + eaVortag[0] - eaVortag[1];

            kassenberichtsumme.Tageslosung = management.GetSummeZaehlprotokoll(kassenbericht) - (management.ZeitraumDaten.Anfangsbestand + eaVortag[0] - eaVortag[1]) +
                kassenberichtsumme.Betriebsausgaben + kassenberichtsumme.BarEntnahmen - kassenberichtsumme.BarEinlagen;

            kassenberichtsumme.Tageseinnahme = kassenberichtsumme.Tageslosung - kassenberichtsumme.Rechnungen;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Geldbestand am Ende des Geschäftstages (lt. Zählprotokoll)", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, management.GetSummeZaehlprotokoll(kassenbericht).ToString("#,###,##0.00"), AlignHorzEnum.Right);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "- Geldbestand am Ende des Vortages", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, gestrigerBetrag.ToString("#,###,##0.00"), AlignHorzEnum.Right);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "+ Am Geschäftstag aus dem Geldbestand getätigte Betriebsausgaben", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenberichtsumme.Betriebsausgaben.ToString("#,###,##0.00"), AlignHorzEnum.Right);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "+ Am Geschäftstag aus dem Geldbestand getätigte Barentnahmen/Geldtransfers", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenberichtsumme.BarEntnahmen.ToString("#,###,##0.00"), AlignHorzEnum.Right);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "- Am Geschäftstag in dem Geldbestand getätigte Bareinlagen/Geldtransfers", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenberichtsumme.BarEinlagen.ToString("#,###,##0.00"), AlignHorzEnum.Right);
            // Bottom borders under the Bareinlagen and Rechnungen rows act as the subtotal lines
            // above Tageslosung and the final sum.
            body.RowGroups[rowindex, 1].Style.Borders.Bottom = LineDef.Default;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Tageslosung", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenberichtsumme.Tageslosung.ToString("#,###,##0.00"), AlignHorzEnum.Right);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "- Am Geschäftstag bar vereinnahmte Beträge von bereits versteuerten Rechnungen", AlignHorzEnum.Left);
            management.BodyDocument(body, rowindex, 1, kassenberichtsumme.Rechnungen.ToString("#,###,##0.00"), AlignHorzEnum.Right);
            body.RowGroups[rowindex, 1].Style.Borders.Bottom = LineDef.Default;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Steuerpflichtige Tageskasseneinnahmen (brutto)", AlignHorzEnum.Left, true);
            management.BodyDocument(body, rowindex, 1, kassenberichtsumme.Tageseinnahme.ToString("#,###,##0.00"), AlignHorzEnum.Right, true);
            body.RowGroups[rowindex, 1].Style.Borders.All = LineDef.Default;
        }

        /// <summary>
        /// When label63 holds the negative-takings error, that text is printed bold across all
        /// columns; otherwise two blank rows keep the block the same height. An underlined blank
        /// row then forms the signature line above its caption.
        /// </summary>
        private void DruckKassenberichtUnterschrift(RenderTable body)
        {
            int rowindex = 0;

            body.CellStyle.Spacing.All = "1mm";

            body.Cols[0].Width = "30mm";
            body.Cols[1].Width = "50mm";

            if (!string.IsNullOrEmpty(this.errorProvider1.GetError(this.label63)))
            {
                rowindex += 1;
                management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
                rowindex += 1;
                management.BodyDocument(body, rowindex, 0, this.errorProvider1.GetError(this.label63), AlignHorzEnum.Left, true);
                body.Cells[rowindex, 0].SpanCols = body.Cols.Count;
            }
            else
            {
                rowindex += 1;
                management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
                rowindex += 1;
                management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
            }

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Left);
            body.Cells[rowindex, 0].Style.Borders.Bottom = LineDef.Default;

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "(Unterschrift)", AlignHorzEnum.Center);
        }

        /// <summary>
        /// Account columns are 10mm and 15mm only with MitKonten, and the two cost columns 15mm
        /// only when enabled; otherwise 0mm hides them. Column 6 gets the width that the fixed
        /// columns leave.
        /// </summary>
        private void DruckKassenberichtBewegungenHeader(C1PrintDocument doc, RenderTable body)
        {
            int width = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value -
                doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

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

            double total = 0;
            for (int i = 0; i < body.Cols.Count; ++i)
            {
                total += body.Cols[i].Width.Value;
            }
            body.Cols[6].Width = (width - total).ToString() + "mm";
        }

        /// <summary>
        /// Adds one block per kind after the table's existing rows. A blank separator row comes
        /// first if rows already exist, then a title spanning all but the last column, then framed
        /// column headings and one row per matching movement. Every row shows the report's date as
        /// "dd.MM.".
        /// </summary>
        private void DruckkassenberichtBewegungBody(RenderTable body, KassenberichtBewegung art)
        {
            int rowindex = body.Rows.Count - 1;
            string[] value = new string[2] { "", "" };

            if (body.Rows.Count > 1)
            {
                rowindex += 1;
                management.BodyDocument(body, rowindex, 0, " ", AlignHorzEnum.Right);
            }

            rowindex += 1;
            body.Cells[rowindex, 0].SpanCols = body.Cols.Count - 1;
            switch (art)
            {
                case KassenberichtBewegung.Betriebsausgaben:
                    management.BodyDocument(body, rowindex, 0, "Betriebsausgaben", AlignHorzEnum.Left, true);
                    break;
                case KassenberichtBewegung.Barentnahmen:
                    management.BodyDocument(body, rowindex, 0, "Barentnahmen", AlignHorzEnum.Left, true);
                    break;
                case KassenberichtBewegung.Bareinlagen:
                    management.BodyDocument(body, rowindex, 0, "Bareinlagen", AlignHorzEnum.Left, true);
                    break;
                case KassenberichtBewegung.Rechnungen:
                    management.BodyDocument(body, rowindex, 0, "Bar vereinnahmte Beträge von bereits versteuerten Rechnungen", AlignHorzEnum.Left, true);
                    break;
                default:
                    break;
            }

            rowindex += 1;
            management.BodyDocument(body, rowindex, 0, "Datum", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 1, "Betrag", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 2, "St", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 3, "Konto", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 4, "Solmerex", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 5, "Ktr", AlignHorzEnum.Right);
            management.BodyDocument(body, rowindex, 6, "Text", AlignHorzEnum.Left);
            body.RowGroups[rowindex, 1].Style.Borders.All = LineDef.Default;

            foreach (var bewegung in kassenberichtbewegungen)
            {
                if (bewegung.Art != art)
                {
                    continue;
                }
                rowindex += 1;
                management.BodyDocument(body, rowindex, 0, this.kassenbericht.Datum.ToString("dd.MM."), AlignHorzEnum.Right);
                // A deleted movement prints only its date and a note; amount and lookups are
                // skipped.
                if (bewegung.Geloescht)
                {
                    management.BodyDocument(body, rowindex, 6, "Buchung wurde gelöscht!", AlignHorzEnum.Left);
                    continue;
                }

                management.BodyDocument(body, rowindex, 1, bewegung.Betrag.ToString("#,###,##0.00"), AlignHorzEnum.Right);

                // Each lookup returns a string array, and only its first element is printed.
                value = management.GetSteuerschluesselFuerAnzeige(bewegung.SteuerschluesselId);
                management.BodyDocument(body, rowindex, 2, value[0], AlignHorzEnum.Right);

                value = management.GetKontoFuerAnzeige(bewegung.GegenkontoId);
                management.BodyDocument(body, rowindex, 3, value[0], AlignHorzEnum.Right);

                value = management.GetSolmerexKtrFuerAnzeige(bewegung.KostenstelleId, false);
                management.BodyDocument(body, rowindex, 4, value[0], AlignHorzEnum.Right);

                value = management.GetSolmerexKtrFuerAnzeige(bewegung.KostentraegerId, true);
                management.BodyDocument(body, rowindex, 5, value[0], AlignHorzEnum.Right);

                management.BodyDocument(body, rowindex, 6, bewegung.Bewegungstext, AlignHorzEnum.Left);
            }
        }



        /// <summary>
        /// Drops the management reference on disposing; the designer container then disposes the
        /// tooltip and error provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            { 
                this.management = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. KeyPreview is set so the form's key handlers see modifier keys before
        /// the focused control does, the four arrow buttons share date_Click, and the error
        /// provider does not blink.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            heutigerTagButton = new Button();
            letzterTagButton = new Button();
            dateTimePicker1 = new DateTimePicker();
            label2 = new Label();
            kasseTextBox = new TextBox();
            label1 = new Label();
            toolTip1 = new ToolTip(components);
            rechnungenButton = new Button();
            bareinlagenButton = new Button();
            barentnahmenButton = new Button();
            betriebsausgabenButton = new Button();
            kassenkontoSettingsButton = new Button();
            kassenkontoAuswahlButton = new Button();
            prevMonthButton = new Button();
            prevDayButton = new Button();
            nextMonthButton = new Button();
            nextDayButton = new Button();
            label76 = new Label();
            label77 = new Label();
            label67 = new Label();
            textBox38 = new TextBox();
            label68 = new Label();
            label65 = new Label();
            textBox37 = new TextBox();
            label66 = new Label();
            label63 = new Label();
            textBox36 = new TextBox();
            label64 = new Label();
            label61 = new Label();
            textBox35 = new TextBox();
            label62 = new Label();
            label55 = new Label();
            textBox34 = new TextBox();
            label60 = new Label();
            label58 = new Label();
            textBox33 = new TextBox();
            label59 = new Label();
            label56 = new Label();
            textBox32 = new TextBox();
            label57 = new Label();
            label54 = new Label();
            textBox31 = new TextBox();
            label53 = new Label();
            errorProvider1 = new ErrorProvider(components);
            divider1 = new Vallalia.Common.Controls.Divider();
            divider3 = new Vallalia.Common.Controls.Divider();
            divider2 = new Vallalia.Common.Controls.Divider();
            zaehlprotokollUserControl1 = new ZaehlprotokollUserControl();
            druckButton = new Button();
            cancelButton = new Button();
            saveButton = new Button();
            divider4 = new Vallalia.Common.Controls.Divider();
            endgueltigButton = new Button();
            wjComboBox = new ComboBox();
            exportButton = new Button();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // heutigerTagButton
            // 
            heutigerTagButton.Location = new Point(485, 41);
            heutigerTagButton.Name = "heutigerTagButton";
            heutigerTagButton.Size = new Size(25, 23);
            heutigerTagButton.TabIndex = 24;
            heutigerTagButton.Text = "H";
            toolTip1.SetToolTip(heutigerTagButton, "Zum heutigen Tag");
            heutigerTagButton.UseVisualStyleBackColor = true;
            heutigerTagButton.Click += heutigerTagButton_Click;
            // 
            // letzterTagButton
            // 
            letzterTagButton.Location = new Point(454, 41);
            letzterTagButton.Name = "letzterTagButton";
            letzterTagButton.Size = new Size(25, 23);
            letzterTagButton.TabIndex = 23;
            letzterTagButton.Text = "L";
            toolTip1.SetToolTip(letzterTagButton, "Zum letzten Kassenbericht");
            letzterTagButton.UseVisualStyleBackColor = true;
            letzterTagButton.Click += letzterTagButton_Click;
            // 
            // dateTimePicker1
            // 
            dateTimePicker1.Location = new Point(97, 44);
            dateTimePicker1.Margin = new Padding(0, 3, 3, 3);
            dateTimePicker1.Name = "dateTimePicker1";
            dateTimePicker1.Size = new Size(183, 20);
            dateTimePicker1.TabIndex = 3;
            dateTimePicker1.CloseUp += dateTimePicker1_CloseUp;
            dateTimePicker1.ValueChanged += dateTimePicker1_ValueChanged;
            dateTimePicker1.DropDown += dateTimePicker1_DropDown;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 46);
            label2.Margin = new Padding(3, 0, 9, 0);
            label2.Name = "label2";
            label2.Size = new Size(41, 13);
            label2.TabIndex = 2;
            label2.Text = "Datum:";
            // 
            // kasseTextBox
            // 
            kasseTextBox.Location = new Point(97, 14);
            kasseTextBox.Name = "kasseTextBox";
            kasseTextBox.ReadOnly = true;
            kasseTextBox.Size = new Size(183, 20);
            kasseTextBox.TabIndex = 1;
            kasseTextBox.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 17);
            label1.Margin = new Padding(3, 0, 12, 0);
            label1.Name = "label1";
            label1.Size = new Size(72, 13);
            label1.TabIndex = 0;
            label1.Text = "Kassenkonto:";
            // 
            // rechnungenButton
            // 
            rechnungenButton.Location = new Point(789, 260);
            rechnungenButton.Name = "rechnungenButton";
            rechnungenButton.Size = new Size(30, 23);
            rechnungenButton.TabIndex = 25;
            rechnungenButton.Text = "...";
            toolTip1.SetToolTip(rechnungenButton, "Erfassen Einnahmen von bereits versteuerten Rechnungen");
            rechnungenButton.UseVisualStyleBackColor = true;
            rechnungenButton.Click += rechnungenButton_Click;
            // 
            // bareinlagenButton
            // 
            bareinlagenButton.Location = new Point(789, 201);
            bareinlagenButton.Name = "bareinlagenButton";
            bareinlagenButton.Size = new Size(30, 23);
            bareinlagenButton.TabIndex = 17;
            bareinlagenButton.Text = "...";
            toolTip1.SetToolTip(bareinlagenButton, "Erfassen Bareinlagen / Geldtransfers");
            bareinlagenButton.UseVisualStyleBackColor = true;
            bareinlagenButton.Click += bareinlagenButton_Click;
            // 
            // barentnahmenButton
            // 
            barentnahmenButton.Location = new Point(789, 175);
            barentnahmenButton.Name = "barentnahmenButton";
            barentnahmenButton.Size = new Size(30, 23);
            barentnahmenButton.TabIndex = 13;
            barentnahmenButton.Text = "...";
            toolTip1.SetToolTip(barentnahmenButton, "Erfassen Barentnahmen / Geldtransfers");
            barentnahmenButton.UseVisualStyleBackColor = true;
            barentnahmenButton.Click += barentnahmenButton_Click;
            // 
            // betriebsausgabenButton
            // 
            betriebsausgabenButton.Location = new Point(789, 149);
            betriebsausgabenButton.Name = "betriebsausgabenButton";
            betriebsausgabenButton.Size = new Size(30, 23);
            betriebsausgabenButton.TabIndex = 9;
            betriebsausgabenButton.Text = "...";
            toolTip1.SetToolTip(betriebsausgabenButton, "Erfassen Betriebsausgaben");
            betriebsausgabenButton.UseVisualStyleBackColor = true;
            betriebsausgabenButton.Click += betriebsausgabenButton_Click;
            // 
            // kassenkontoSettingsButton
            // 
            kassenkontoSettingsButton.Image = Vallalia.Rechnungswesen.Images.Properties;
            kassenkontoSettingsButton.Location = new Point(317, 12);
            kassenkontoSettingsButton.Name = "kassenkontoSettingsButton";
            kassenkontoSettingsButton.Size = new Size(25, 23);
            kassenkontoSettingsButton.TabIndex = 46;
            toolTip1.SetToolTip(kassenkontoSettingsButton, "Einstellungen");
            kassenkontoSettingsButton.UseVisualStyleBackColor = true;
            kassenkontoSettingsButton.Click += kassenkontoSettingsButton_Click;
            // 
            // kassenkontoAuswahlButton
            // 
            kassenkontoAuswahlButton.Image = Vallalia.Rechnungswesen.Images.openfolderHS;
            kassenkontoAuswahlButton.Location = new Point(286, 12);
            kassenkontoAuswahlButton.Name = "kassenkontoAuswahlButton";
            kassenkontoAuswahlButton.Size = new Size(25, 23);
            kassenkontoAuswahlButton.TabIndex = 45;
            toolTip1.SetToolTip(kassenkontoAuswahlButton, "Auswahl Kassenkonto");
            kassenkontoAuswahlButton.UseVisualStyleBackColor = true;
            kassenkontoAuswahlButton.Click += kassenkontoAuswahlButton_Click;
            // 
            // prevMonthButton
            // 
            prevMonthButton.FlatAppearance.BorderSize = 0;
            prevMonthButton.FlatStyle = FlatStyle.Flat;
            errorProvider1.SetIconAlignment(prevMonthButton, ErrorIconAlignment.MiddleLeft);
            prevMonthButton.Image = Vallalia.Rechnungswesen.Images.DataContainer_MovePreviousHS2;
            prevMonthButton.Location = new Point(65, 41);
            prevMonthButton.Margin = new Padding(3, 3, 0, 3);
            prevMonthButton.Name = "prevMonthButton";
            prevMonthButton.Size = new Size(16, 23);
            prevMonthButton.TabIndex = 59;
            toolTip1.SetToolTip(prevMonthButton, "Vorheriger Monat");
            prevMonthButton.UseVisualStyleBackColor = true;
            prevMonthButton.Click += date_Click;
            // 
            // prevDayButton
            // 
            prevDayButton.FlatAppearance.BorderSize = 0;
            prevDayButton.FlatStyle = FlatStyle.Flat;
            errorProvider1.SetIconAlignment(prevDayButton, ErrorIconAlignment.MiddleLeft);
            prevDayButton.Image = Vallalia.Rechnungswesen.Images.DataContainer_MovePreviousHS;
            prevDayButton.Location = new Point(81, 41);
            prevDayButton.Margin = new Padding(0, 3, 0, 3);
            prevDayButton.Name = "prevDayButton";
            prevDayButton.Size = new Size(16, 23);
            prevDayButton.TabIndex = 58;
            toolTip1.SetToolTip(prevDayButton, "Vorheriger Tag");
            prevDayButton.UseVisualStyleBackColor = true;
            prevDayButton.Click += date_Click;
            // 
            // nextMonthButton
            // 
            nextMonthButton.FlatAppearance.BorderSize = 0;
            nextMonthButton.FlatStyle = FlatStyle.Flat;
            nextMonthButton.Image = Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS2;
            nextMonthButton.Location = new Point(432, 41);
            nextMonthButton.Margin = new Padding(0, 3, 3, 3);
            nextMonthButton.Name = "nextMonthButton";
            nextMonthButton.Size = new Size(16, 23);
            nextMonthButton.TabIndex = 62;
            toolTip1.SetToolTip(nextMonthButton, "Nächster Monat");
            nextMonthButton.UseVisualStyleBackColor = true;
            nextMonthButton.Click += date_Click;
            // 
            // nextDayButton
            // 
            nextDayButton.FlatAppearance.BorderSize = 0;
            nextDayButton.FlatStyle = FlatStyle.Flat;
            nextDayButton.Image = Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS;
            nextDayButton.Location = new Point(416, 41);
            nextDayButton.Margin = new Padding(0, 3, 0, 3);
            nextDayButton.Name = "nextDayButton";
            nextDayButton.Size = new Size(16, 23);
            nextDayButton.TabIndex = 60;
            toolTip1.SetToolTip(nextDayButton, "Nächster Tag");
            nextDayButton.UseVisualStyleBackColor = true;
            nextDayButton.Click += date_Click;
            // 
            // label76
            // 
            label76.AutoSize = true;
            label76.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label76.Location = new Point(12, 77);
            label76.Margin = new Padding(3);
            label76.Name = "label76";
            label76.Padding = new Padding(0, 0, 0, 3);
            label76.Size = new Size(81, 16);
            label76.TabIndex = 30;
            label76.Text = "Zählprotokoll";
            // 
            // label77
            // 
            label77.AutoSize = true;
            label77.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label77.Location = new Point(307, 77);
            label77.Margin = new Padding(3);
            label77.Name = "label77";
            label77.Padding = new Padding(0, 0, 0, 3);
            label77.Size = new Size(87, 16);
            label77.TabIndex = 31;
            label77.Text = "Kassenbericht";
            // 
            // label67
            // 
            label67.AutoSize = true;
            label67.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label67.Location = new Point(770, 298);
            label67.Margin = new Padding(0, 0, 3, 0);
            label67.Name = "label67";
            label67.Size = new Size(14, 13);
            label67.TabIndex = 29;
            label67.Text = "€";
            // 
            // textBox38
            // 
            textBox38.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            textBox38.Location = new Point(716, 295);
            textBox38.Margin = new Padding(3, 3, 0, 3);
            textBox38.Name = "textBox38";
            textBox38.ReadOnly = true;
            textBox38.Size = new Size(54, 20);
            textBox38.TabIndex = 28;
            textBox38.TabStop = false;
            textBox38.Text = "0,00";
            textBox38.TextAlign = HorizontalAlignment.Right;
            // 
            // label68
            // 
            label68.AutoSize = true;
            label68.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label68.Location = new Point(307, 298);
            label68.Name = "label68";
            label68.Size = new Size(281, 13);
            label68.TabIndex = 27;
            label68.Text = "Steuerpflichtige Tageskasseneinnahmen (brutto)";
            // 
            // label65
            // 
            label65.AutoSize = true;
            label65.Location = new Point(770, 265);
            label65.Margin = new Padding(0, 0, 3, 0);
            label65.Name = "label65";
            label65.Size = new Size(13, 13);
            label65.TabIndex = 24;
            label65.Text = "€";
            // 
            // textBox37
            // 
            textBox37.Location = new Point(716, 262);
            textBox37.Margin = new Padding(3, 3, 0, 3);
            textBox37.Name = "textBox37";
            textBox37.ReadOnly = true;
            textBox37.Size = new Size(54, 20);
            textBox37.TabIndex = 23;
            textBox37.TabStop = false;
            textBox37.Text = "0,00";
            textBox37.TextAlign = HorizontalAlignment.Right;
            // 
            // label66
            // 
            label66.AutoSize = true;
            label66.Location = new Point(307, 265);
            label66.Name = "label66";
            label66.Size = new Size(401, 13);
            label66.TabIndex = 22;
            label66.Text = "- Am Geschäftstag bar vereinnahmte Beträge von bereits versteuerten Rechnungen";
            // 
            // label63
            // 
            label63.AutoSize = true;
            label63.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label63.Location = new Point(770, 239);
            label63.Margin = new Padding(0, 0, 3, 0);
            label63.Name = "label63";
            label63.Size = new Size(14, 13);
            label63.TabIndex = 21;
            label63.Text = "€";
            // 
            // textBox36
            // 
            textBox36.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            textBox36.Location = new Point(716, 236);
            textBox36.Margin = new Padding(3, 3, 0, 3);
            textBox36.Name = "textBox36";
            textBox36.ReadOnly = true;
            textBox36.Size = new Size(54, 20);
            textBox36.TabIndex = 20;
            textBox36.TabStop = false;
            textBox36.Text = "0,00";
            textBox36.TextAlign = HorizontalAlignment.Right;
            // 
            // label64
            // 
            label64.AutoSize = true;
            label64.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label64.Location = new Point(307, 239);
            label64.Name = "label64";
            label64.Size = new Size(79, 13);
            label64.TabIndex = 19;
            label64.Text = "Tageslosung";
            // 
            // label61
            // 
            label61.AutoSize = true;
            label61.Location = new Point(770, 206);
            label61.Margin = new Padding(0, 0, 3, 0);
            label61.Name = "label61";
            label61.Size = new Size(13, 13);
            label61.TabIndex = 16;
            label61.Text = "€";
            // 
            // textBox35
            // 
            textBox35.Location = new Point(716, 203);
            textBox35.Margin = new Padding(3, 3, 0, 3);
            textBox35.Name = "textBox35";
            textBox35.ReadOnly = true;
            textBox35.Size = new Size(54, 20);
            textBox35.TabIndex = 15;
            textBox35.TabStop = false;
            textBox35.Text = "0,00";
            textBox35.TextAlign = HorizontalAlignment.Right;
            // 
            // label62
            // 
            label62.AutoSize = true;
            label62.Location = new Point(307, 206);
            label62.Name = "label62";
            label62.Size = new Size(376, 13);
            label62.TabIndex = 14;
            label62.Text = "- Am Geschäftstag aus dem Geldbestand getätigte Bareinlagen / Geldtransfers";
            // 
            // label55
            // 
            label55.AutoSize = true;
            label55.Location = new Point(770, 180);
            label55.Margin = new Padding(0, 0, 3, 0);
            label55.Name = "label55";
            label55.Size = new Size(13, 13);
            label55.TabIndex = 12;
            label55.Text = "€";
            // 
            // textBox34
            // 
            textBox34.Location = new Point(716, 177);
            textBox34.Margin = new Padding(3, 3, 0, 3);
            textBox34.Name = "textBox34";
            textBox34.ReadOnly = true;
            textBox34.Size = new Size(54, 20);
            textBox34.TabIndex = 11;
            textBox34.TabStop = false;
            textBox34.Text = "0,00";
            textBox34.TextAlign = HorizontalAlignment.Right;
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.Location = new Point(307, 180);
            label60.Name = "label60";
            label60.Size = new Size(392, 13);
            label60.TabIndex = 10;
            label60.Text = "+ Am Geschäftstag aus dem Geldbestand getätigte Barentnahmen / Geldtransfers";
            // 
            // label58
            // 
            label58.AutoSize = true;
            label58.Location = new Point(770, 154);
            label58.Margin = new Padding(0, 0, 3, 0);
            label58.Name = "label58";
            label58.Size = new Size(13, 13);
            label58.TabIndex = 8;
            label58.Text = "€";
            // 
            // textBox33
            // 
            textBox33.Location = new Point(716, 151);
            textBox33.Margin = new Padding(3, 3, 0, 3);
            textBox33.Name = "textBox33";
            textBox33.ReadOnly = true;
            textBox33.Size = new Size(54, 20);
            textBox33.TabIndex = 7;
            textBox33.TabStop = false;
            textBox33.Text = "0,00";
            textBox33.TextAlign = HorizontalAlignment.Right;
            // 
            // label59
            // 
            label59.AutoSize = true;
            label59.Location = new Point(307, 154);
            label59.Name = "label59";
            label59.Size = new Size(335, 13);
            label59.TabIndex = 6;
            label59.Text = "+ Am Geschäftstag aus dem Geldbestand getätigte Betriebsausgaben";
            // 
            // label56
            // 
            label56.AutoSize = true;
            label56.Location = new Point(770, 128);
            label56.Margin = new Padding(0, 0, 3, 0);
            label56.Name = "label56";
            label56.Size = new Size(13, 13);
            label56.TabIndex = 5;
            label56.Text = "€";
            // 
            // textBox32
            // 
            textBox32.Location = new Point(716, 125);
            textBox32.Margin = new Padding(3, 3, 0, 3);
            textBox32.Name = "textBox32";
            textBox32.ReadOnly = true;
            textBox32.Size = new Size(54, 20);
            textBox32.TabIndex = 4;
            textBox32.TabStop = false;
            textBox32.Text = "0,00";
            textBox32.TextAlign = HorizontalAlignment.Right;
            // 
            // label57
            // 
            label57.AutoSize = true;
            label57.Location = new Point(307, 128);
            label57.Name = "label57";
            label57.Size = new Size(183, 13);
            label57.TabIndex = 3;
            label57.Text = "- Geldbestand am Ende des Vortages";
            // 
            // label54
            // 
            label54.AutoSize = true;
            label54.Location = new Point(771, 102);
            label54.Margin = new Padding(0, 0, 3, 0);
            label54.Name = "label54";
            label54.Size = new Size(13, 13);
            label54.TabIndex = 2;
            label54.Text = "€";
            // 
            // textBox31
            // 
            textBox31.Location = new Point(716, 99);
            textBox31.Margin = new Padding(3, 3, 0, 3);
            textBox31.Name = "textBox31";
            textBox31.ReadOnly = true;
            textBox31.Size = new Size(54, 20);
            textBox31.TabIndex = 1;
            textBox31.TabStop = false;
            textBox31.Text = "0,00";
            textBox31.TextAlign = HorizontalAlignment.Right;
            // 
            // label53
            // 
            label53.AutoSize = true;
            label53.Location = new Point(307, 102);
            label53.Name = "label53";
            label53.Size = new Size(307, 13);
            label53.TabIndex = 0;
            label53.Text = "Geldbestand am Ende des lfd. Geschäftstages (lt. Zählprotokoll)";
            // 
            // errorProvider1
            // 
            errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider1.ContainerControl = this;
            // 
            // divider1
            // 
            divider1.Location = new Point(15, 70);
            divider1.Name = "divider1";
            divider1.Size = new Size(804, 1);
            divider1.TabIndex = 0;
            // 
            // divider3
            // 
            divider3.Location = new Point(310, 288);
            divider3.Name = "divider3";
            divider3.Size = new Size(509, 1);
            divider3.TabIndex = 0;
            // 
            // divider2
            // 
            divider2.Location = new Point(310, 229);
            divider2.Name = "divider2";
            divider2.Size = new Size(509, 1);
            divider2.TabIndex = 0;
            // 
            // zaehlprotokollUserControl1
            // 
            zaehlprotokollUserControl1.Location = new Point(15, 99);
            zaehlprotokollUserControl1.Name = "zaehlprotokollUserControl1";
            zaehlprotokollUserControl1.Size = new Size(275, 417);
            zaehlprotokollUserControl1.TabIndex = 41;
            // 
            // druckButton
            // 
            druckButton.AutoSize = true;
            druckButton.Image = Vallalia.Rechnungswesen.Images.PrintHS;
            druckButton.Location = new Point(310, 328);
            druckButton.Name = "druckButton";
            druckButton.Size = new Size(74, 23);
            druckButton.TabIndex = 49;
            druckButton.Text = "&Drucken";
            druckButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            druckButton.UseVisualStyleBackColor = true;
            druckButton.Click += druckButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.AutoSize = true;
            cancelButton.Image = Vallalia.Rechnungswesen.Images.Edit_UndoHS;
            cancelButton.Location = new Point(557, 328);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(157, 23);
            cancelButton.TabIndex = 48;
            cancelButton.Text = "Änderungen zurü&cksetzen";
            cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += cancelButton_Click;
            // 
            // saveButton
            // 
            saveButton.AutoSize = true;
            saveButton.Image = Vallalia.Rechnungswesen.Images.doc_save;
            saveButton.Location = new Point(720, 328);
            saveButton.Name = "saveButton";
            saveButton.Size = new Size(99, 23);
            saveButton.TabIndex = 47;
            saveButton.Text = "&Speichern";
            saveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            saveButton.UseVisualStyleBackColor = true;
            saveButton.Click += saveButton_Click;
            // 
            // divider4
            // 
            divider4.Location = new Point(310, 321);
            divider4.Name = "divider4";
            divider4.Size = new Size(509, 1);
            divider4.TabIndex = 0;
            // 
            // endgueltigButton
            // 
            endgueltigButton.AutoSize = true;
            endgueltigButton.Image = Vallalia.Rechnungswesen.Images.PlayHS;
            endgueltigButton.Location = new Point(720, 357);
            endgueltigButton.Name = "endgueltigButton";
            endgueltigButton.Size = new Size(99, 23);
            endgueltigButton.TabIndex = 53;
            endgueltigButton.Text = "&Festschreiben";
            endgueltigButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            endgueltigButton.UseVisualStyleBackColor = true;
            endgueltigButton.Click += endgueltigButton_Click;
            // 
            // wjComboBox
            // 
            wjComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            wjComboBox.FormattingEnabled = true;
            wjComboBox.Location = new Point(286, 43);
            wjComboBox.Margin = new Padding(3, 3, 0, 3);
            wjComboBox.Name = "wjComboBox";
            wjComboBox.Size = new Size(130, 21);
            wjComboBox.TabIndex = 61;
            wjComboBox.SelectionChangeCommitted += wjComboBox_SelectionChangeCommitted;
            // 
            // exportButton
            // 
            exportButton.AutoSize = true;
            exportButton.Image = Vallalia.Rechnungswesen.Images.export;
            exportButton.Location = new Point(720, 386);
            exportButton.Name = "exportButton";
            exportButton.Size = new Size(99, 23);
            exportButton.TabIndex = 69;
            exportButton.Text = "&Exportieren";
            exportButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            exportButton.UseVisualStyleBackColor = true;
            exportButton.Click += exportButton_Click;
            // 
            // ErfassenKassenberichtForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(831, 524);
            Controls.Add(exportButton);
            Controls.Add(nextMonthButton);
            Controls.Add(wjComboBox);
            Controls.Add(nextDayButton);
            Controls.Add(prevMonthButton);
            Controls.Add(prevDayButton);
            Controls.Add(endgueltigButton);
            Controls.Add(divider4);
            Controls.Add(druckButton);
            Controls.Add(cancelButton);
            Controls.Add(saveButton);
            Controls.Add(kassenkontoSettingsButton);
            Controls.Add(kassenkontoAuswahlButton);
            Controls.Add(zaehlprotokollUserControl1);
            Controls.Add(divider3);
            Controls.Add(label77);
            Controls.Add(divider2);
            Controls.Add(label76);
            Controls.Add(label53);
            Controls.Add(label61);
            Controls.Add(textBox35);
            Controls.Add(divider1);
            Controls.Add(label64);
            Controls.Add(heutigerTagButton);
            Controls.Add(label62);
            Controls.Add(letzterTagButton);
            Controls.Add(rechnungenButton);
            Controls.Add(dateTimePicker1);
            Controls.Add(textBox36);
            Controls.Add(textBox31);
            Controls.Add(label2);
            Controls.Add(label55);
            Controls.Add(kasseTextBox);
            Controls.Add(bareinlagenButton);
            Controls.Add(label1);
            Controls.Add(label63);
            Controls.Add(label59);
            Controls.Add(label54);
            Controls.Add(label68);
            Controls.Add(textBox34);
            Controls.Add(textBox38);
            Controls.Add(barentnahmenButton);
            Controls.Add(textBox33);
            Controls.Add(label66);
            Controls.Add(label56);
            Controls.Add(label57);
            Controls.Add(label65);
            Controls.Add(label60);
            Controls.Add(label67);
            Controls.Add(betriebsausgabenButton);
            Controls.Add(label58);
            Controls.Add(textBox37);
            Controls.Add(textBox32);
            KeyPreview = true;
            Name = "ErfassenKassenberichtForm";
            ShowInTaskbar = false;
            Text = "Erfassen Kassenbericht";
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
