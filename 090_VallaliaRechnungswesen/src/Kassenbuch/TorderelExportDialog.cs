/*
 * Shows the final-printed cash book bookings in a date range of the fiscal year in a tree grid,
 * and exports the ones the user ticks. The export goes either to a ZIP file in a chosen folder or,
 * asynchronously, through KasseTorderelManager as an online transfer. The constructor caches grid
 * column indices and fills the adviser and client numbers from the management object. OnShown
 * derives the start range and loads the grid, and the date boxes' Validating handler reloads it
 * whenever a date changes. Both export buttons run CheckErrors, read the ticked rows through
 * ExportBuchungen, and then stamp ExportiertAm on the exported bookings before closing with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Dialogs;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;
using Vallalia.Web;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal class TorderelExportDialog : PositionedForm
    {
        /// <summary>
        /// Supplies settings, fiscal year, cash account, loaded bookings, display lookups and the
        /// export and log persistence calls used throughout the dialog.
        /// </summary>
        private readonly KasseBaseManagement management;

        /// <summary>
        /// Column indices are looked up once by the column names defined in the grid's ColumnInfo
        /// resource, so renaming a column there breaks the constructor.
        /// </summary>
        private readonly int exportColIdx;
        private readonly int exportiertColIdx;
        private readonly int tagColIdx;
        private readonly int belegColIdx;
        private readonly int betragColIdx;
        private readonly int eaColIdx;
        private readonly int stsColIdx;
        private readonly int kontoColIdx;
        private readonly int oposColIdx;
        private readonly int solmerexColIdx;
        private readonly int ktrColIdx;
        private readonly int textColIdx;
        /// <summary>
        /// Zero means no valid number; CheckErrors rejects zero, and textBox_Validating resets the
        /// value to zero before parsing.
        /// </summary>
        private int torderelBerater;
        private int torderelMandant;
        /// <summary>
        /// Backing fields for VonDatum and BisDatum; while they hold default(DateTime), the range
        /// check in LoadAndDisplayBuchungen decides whether anything loads.
        /// </summary>
        private DateTime vonDatum;
        private DateTime bisDatum;
        /// <summary>
        /// Filled lazily by CellButtonStyle from the grid's "ButtonStyle" style.
        /// </summary>
        private CellStyle cellButtonStyle;

        private IContainer components;
        private Label label1;
        private TextBox beraterTextBox;
        private TextBox mandantTextBox;
        private Label label2;
        private TextBox kontoTextBox;
        private Label label3;
        private Label label4;
        private TextBox pathTextBox;
        private TextBox vonTextBox;
        private Label label5;
        private Label label7;
        private TextBox bisTextBox;
        private Label label8;
        private Button pathButton;
        private ProfessionalFlexGrid buchungGrid;
        private Button cancelButton;
        private Button extfButton;
        private Label statusLabel;
        private ErrorProvider errorProvider;
        private TextBox wjTextBox;
        private Label label6;
        private Label infoLabel;
        private Panel mainPanel;
        private Panel panel1;
        private Panel torderelPanel;
        private Divider divider1;
        private Button onlineButton;

        /// <summary>
        /// Columns for features that the settings switch off are hidden but still filled by
        /// DisplayBuchung. A number already stored in management is shown and locked, so it can
        /// only be changed outside this dialog, which is why CheckErrors words its message
        /// differently for that case.
        /// </summary>
        public TorderelExportDialog(KasseBaseManagement management)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.management = management;
            this.exportColIdx = buchungGrid.Cols["Export"].Index;
            this.exportiertColIdx = buchungGrid.Cols["Exportiert"].Index;
            this.tagColIdx = buchungGrid.Cols["Tag"].Index;
            this.belegColIdx = buchungGrid.Cols["Beleg"].Index;
            this.betragColIdx = buchungGrid.Cols["Betrag"].Index;
            this.eaColIdx = buchungGrid.Cols["Einnahme"].Index;
            this.stsColIdx = buchungGrid.Cols["StS"].Index;
            this.kontoColIdx = buchungGrid.Cols["KontoNummer"].Index;
            this.oposColIdx = buchungGrid.Cols["Opos"].Index;
            this.solmerexColIdx = buchungGrid.Cols["SolmerexNummer"].Index;
            this.ktrColIdx = buchungGrid.Cols["KtrNummer"].Index;
            this.textColIdx = buchungGrid.Cols["Text"].Index;
            if (!management.Einstellungen.MitKonten)
            {
                buchungGrid.Cols[stsColIdx].Visible = false;
                buchungGrid.Cols[kontoColIdx].Visible = false;
            }
            if (!management.Einstellungen.MitPersonenkonten)
            {
                buchungGrid.Cols[oposColIdx].Visible = false;
            }
            if (!management.Einstellungen.MitKostenstellen)
            {
                buchungGrid.Cols[solmerexColIdx].Visible = false;
            }
            if (!management.EinstellungenMitKostentraeger)
            {
                buchungGrid.Cols[ktrColIdx].Visible = false;
            }
            if (management.TorderelBerater.HasValue)
            {
                this.torderelBerater = management.TorderelBerater.Value;
                this.beraterTextBox.Text = this.torderelBerater.ToString();
                this.beraterTextBox.Enabled = false;
            }
            else
            {
                this.beraterTextBox.Enabled = true;
            }
            if (management.TorderelMandant.HasValue)
            {
                this.torderelMandant = management.TorderelMandant.Value;
                this.mandantTextBox.Text = this.torderelMandant.ToString();
                this.mandantTextBox.Enabled = false;
            }
            else
            {
                this.mandantTextBox.Enabled = true;
            }
        }

        /// <summary>
        /// Refresh paints the form before the blocking load. Example: DatumEndgueltigBis 15.03.2024
        /// 14:00 gives von 01.03.2024 and bis 15.03.2024 without the time, and both are then
        /// clamped to the fiscal year. With no final date, von is clamped up to Beginndatum but bis
        /// stays at DateTime.MinValue, so von &gt; bis and the grid stays empty until a bis date is
        /// entered.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();
            this.kontoTextBox.Text = $"{management.Kassenkonto.Kontonummer}, {management.Kassenkonto.BezeichnungFibu}";
            this.wjTextBox.Text = $"{management.Wirtschaftsjahr.Beginndatum.ToShortDateString()} - {management.Wirtschaftsjahr.Endedatum.ToShortDateString()}";
            var letzterExport = management.DatumEndgueltigBis;
            if (letzterExport > DateTime.MinValue)
            {
                this.VonDatum = new DateTime(letzterExport.Year, letzterExport.Month, 1);
                this.BisDatum = new DateTime(letzterExport.Year, letzterExport.Month, letzterExport.Day);
            }
            if (this.VonDatum < management.Wirtschaftsjahr.Beginndatum)
            {
                this.VonDatum = management.Wirtschaftsjahr.Beginndatum;
            }
            if (this.BisDatum > management.Wirtschaftsjahr.Endedatum)
            {
                this.BisDatum = management.Wirtschaftsjahr.Endedatum;
            }
            this.LoadAndDisplayBuchungen();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees Enter before the text boxes
        /// do. Sending TAB moves focus on, which raises Validating and so parses the value and may
        /// reload the grid.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\r')
            {
                // Enter
                if (this.ActiveControl == this.beraterTextBox ||
                    this.ActiveControl == this.mandantTextBox ||
                    this.ActiveControl == this.vonTextBox ||
                    this.ActiveControl == this.bisTextBox)
                {
                    SendKeys.Send("{TAB}");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The setter keeps the text box in step with the field; writing vonDatum directly would
        /// leave the box showing the old date.
        /// </summary>
        private DateTime VonDatum
        {
            get
            {
                return this.vonDatum;
            }
            set
            {
                this.vonDatum = value;
                this.vonTextBox.Text = this.vonDatum.ToShortDateString();
            }
        }

        private DateTime BisDatum
        {
            get
            {
                return this.bisDatum;
            }
            set
            {
                this.bisDatum = value;
                this.bisTextBox.Text = this.bisDatum.ToShortDateString();
            }
        }

        /// <summary>
        /// Lazy iterator over the grid rows. The fixed header row has no UserData and is skipped.
        /// The bool cast relies on DisplayBuchung writing a bool to the export column of every data
        /// row. Callers copy it into a list so that the grid is read only once.
        /// </summary>
        private IEnumerable<KassenBuchung> ExportBuchungen
        {
            get
            {
                foreach (Row row in this.buchungGrid.Rows)
                {
                    var kb = row.UserData as KassenBuchung;
                    if (kb != null &&
                        (bool)row[this.exportColIdx])
                    {
                        yield return kb;
                    }
                }
            }
        }

        private CellStyle CellButtonStyle
        {
            get
            {
                if (this.cellButtonStyle == null)
                {
                    this.cellButtonStyle = buchungGrid.Styles["ButtonStyle"];
                }
                return this.cellButtonStyle;
            }
        }

        #region Private Methoden

        /// <summary>
        /// The first condition keeps split parts and bookings without splits, and drops parent rows
        /// that have splits. Example: a parent with two Teilbuchungen returns false, while each
        /// part is judged on its own deletion flag and amount (&gt; 0). With checkExported,
        /// bookings that already carry ExportiertAm are excluded as well.
        /// </summary>
        private bool IsBuchungForExport(KassenBuchung kb, bool checkExported)
        {
            if ((kb.IsTeilbuchung || !kb.ContainsTeilbuchungen) &&
                !kb.Geloescht &&
                kb.Betrag > 0m)
                if (checkExported)
                    return !kb.ExportiertAm.HasValue;
                else
                    return true;
            return false;
        }

        /// <summary>
        /// Redraw stays off while rows are added. Truncating Rows.Count to Rows.Fixed keeps the
        /// header and drops all data rows. The early return for von &gt; bis still runs the finally
        /// block, so the grid is redrawn empty.
        /// </summary>
        private void LoadAndDisplayBuchungen()
        {
            this.buchungGrid.Redraw = false;
            // Grid leeren
            this.buchungGrid.Rows.Count = this.buchungGrid.Rows.Fixed;
            try
            {
                if (this.vonDatum > this.bisDatum)
                    return;

                using (var workerStatus = new WorkerStatus(this.statusLabel, this, null))
                {
                    workerStatus.Cursor = Cursors.WaitCursor;
                    workerStatus.Text = "Buchungen werden geladen";
                    // The whole range is read in one call; the loop below then asks for each
                    // calendar day from that loaded data, skipping days with no bookings.
                    this.management.LesenBuchungenZuDatum(this.VonDatum, this.BisDatum);
                }
                for (DateTime date = this.VonDatum; date <= this.bisDatum; date = date.AddDays(1.0))
                {
                    if (this.management.TryGetBuchungenFuerDatum(date, out var buchungen))
                    {
                        foreach (var kb in buchungen)
                        {
                            // Only final-printed bookings are listed. Their split parts follow
                            // them directly as child rows, labelled parent/child, for example "17
                            // / 2".
                            if (kb.DruckEndgueltig)
                            {
                                this.DisplayBuchung(kb, kb.Beleg.ToString());
                                foreach (var t in kb.Teilbuchungen)
                                {
                                    this.DisplayBuchung(t, string.Format("{0} / {1}", kb.Beleg, t.Beleg));
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                this.buchungGrid.Redraw = true;
                buchungGrid.AutoSizeCols();
                buchungGrid.AutoSizeCol(this.exportiertColIdx, 20);
                // Collapses the tree to level 0, so split parts start hidden under their parent
                // rows.
                this.buchungGrid.Tree.Show(0);
            }
        }

        /// <summary>
        /// Each row keeps its KassenBuchung in UserData, which ExportBuchungen, BeforeEdit and
        /// CellButtonClick read back.
        /// </summary>
        private void DisplayBuchung(KassenBuchung kb, string beleg)
        {
            var row = this.buchungGrid.Rows.Add();
            row.IsNode = true;
            row.Node.Level = kb.IsTeilbuchung ? 1 : 0;
            row.UserData = kb;
            row[this.exportiertColIdx] = kb.ExportiertAm.HasValue ? kb.ExportiertAm.Value.ToShortDateString() : string.Empty;
            // Only bookings sent online carry a log id; their Exportiert cell gets the button
            // style, so a click on it opens the transfer log in buchungGrid_CellButtonClick.
            if (kb.TorderelOnlineLogId > 0L)
            {
                var range = buchungGrid.GetCellRange(row.Index, exportiertColIdx);
                range.Style = CellButtonStyle;
            }
            row[this.tagColIdx] = kb.Datum;
            row[this.belegColIdx] = beleg;
            // Deleted bookings show only a note and are never pre-ticked; BeforeEdit also refuses
            // to tick them.
            if (kb.Geloescht)
            {
                row[this.textColIdx] = "Wurde gelöscht!";
                row[this.exportColIdx] = false;
            }
            else
            {
                // The format depends on the current culture. For example, 1234.5 becomes
                // "1.234,50" under German settings and "1,234.50" under English settings.
                row[this.betragColIdx] = kb.Betrag.ToString("#,###,##0.00");
                row[this.eaColIdx] = kb.Einnahme ? "E" : "A";
                // Each display lookup returns a string array, and only its first entry is shown.
                var strings = this.management.GetSteuerschluesselFuerAnzeige(kb.SteuerschluesselId);
                row[this.stsColIdx] = strings[0];
                strings = this.management.GetKontoFuerAnzeige(kb.GegenkontoId);
                row[this.kontoColIdx] = strings[0];
                row[this.oposColIdx] = kb.OposBelegnummer;
                strings = this.management.GetSolmerexKtrFuerAnzeige(kb.KostenstelleId, false);
                row[this.solmerexColIdx] = strings[0];
                strings = this.management.GetSolmerexKtrFuerAnzeige(kb.KostentraegerId, true);
                row[this.ktrColIdx] = strings[0];
                row[this.textColIdx] = kb.Buchungstext;
                // Pre-ticks only rows that are eligible and not yet exported; already exported
                // rows start unticked but can still be ticked by hand.
                row[this.exportColIdx] = (kb.IsTeilbuchung || !kb.ContainsTeilbuchungen) && this.IsBuchungForExport(kb, true);
            }
        }

        /// <summary>
        /// All three error marks are cleared first, and the method returns at the first failure, so
        /// at most one field shows an error. The online send passes checkPath false because it
        /// needs no folder.
        /// </summary>
        private bool CheckErrors(bool checkBeraterMandant, bool checkPath)
        {
            this.errorProvider.SetError(this.pathTextBox, string.Empty);
            this.errorProvider.SetError(this.beraterTextBox, string.Empty);
            this.errorProvider.SetError(this.mandantTextBox, string.Empty);
            if (checkBeraterMandant)
            {
                if (this.torderelBerater == 0)
                {
                    this.errorProvider.SetError(this.beraterTextBox, management.TorderelBerater.HasValue ? "Bitte die TORDEREL-Beraternummer im vallalia.portal hinterlegen." : "Bitte TORDEREL-Beraternummer eingeben.");
                    return false;
                }
                if (this.torderelMandant == 0)
                {
                    this.errorProvider.SetError(this.mandantTextBox, management.TorderelMandant.HasValue ? "Bitte die TORDEREL-Mandantennummer im vallalia.portal hinterlegen." : "Bitte TORDEREL-Mandantennummer eingeben.");
                    return false;
                }
            }
            if (checkPath && string.IsNullOrEmpty(this.pathTextBox.Text))
            {
                this.errorProvider.SetError(this.pathTextBox, "Bitte Exportverzeichnis auswählen");
                return false;
            }
            return true;
        }

        #region Event-Handler

        /// <summary>
        /// Header rows and rows without a booking are left editable. In the Exportiert column,
        /// editing is cancelled when there is no export date. The export tick is refused only for
        /// ineligible bookings, ignoring the export date, so a booking can be selected again for a
        /// repeat export.
        /// </summary>
        private void buchungGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            KassenBuchung kb = e.Row >= this.buchungGrid.Rows.Fixed ? this.buchungGrid.Rows[e.Row].UserData as KassenBuchung : null;
            if (kb == null)
            {
                return;
            }
            if (e.Col == this.exportiertColIdx)
            {
                if (!kb.ExportiertAm.HasValue)
                {
                    e.Cancel = true;
                }
                return;
            }
            if (e.Col == this.exportColIdx && !this.IsBuchungForExport(kb, false))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Loads the stored transfer record for the row's log id and rebuilds its protocol entries
        /// from the JSON kept in ProtocolEntriesJson. The record is shown in ProtokollDialog with a
        /// manager built from the current numbers. It is saved again, with an empty booking list,
        /// only when the dialog marked it changed.
        /// </summary>
        private void buchungGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            if (e.Col == this.exportiertColIdx)
            {
                KassenBuchung kb = e.Row >= this.buchungGrid.Rows.Fixed ? this.buchungGrid.Rows[e.Row].UserData as KassenBuchung : null;
                if (kb == null || kb.TorderelOnlineLogId == 0L)
                {
                    return;
                }
                using (var kdm = new KasseTorderelManager(this.torderelBerater, this.torderelMandant))
                {
                    Dxso dxso = this.management.LoadKasseDxso(this.management.Mandant.Id, kb.TorderelOnlineLogId);
                    dxso.ProtocolEntries = JsonConvert.DeserializeObject<List<DxsoProtocolEntry>>(dxso.ProtocolEntriesJson);
                    using (ProtokollDialog protokolldialog = new ProtokollDialog(kdm, new List<Dxso> { dxso }))
                    {
                        protokolldialog.ShowDialog(this);
                    }
                    if (dxso.Changed)
                    {
                        this.management.SaveKasseDxsoExport(new List<KassenBuchung>(), dxso);
                    }
                }
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps focus in the box until the value is valid. An empty number box
        /// passes here and leaves the value at 0, which CheckErrors reports later at export time.
        /// </summary>
        private void textBox_Validating(object sender, CancelEventArgs e)
        {
            if (sender == this.beraterTextBox)
            {
                this.torderelBerater = 0;
                if (!string.IsNullOrEmpty(this.beraterTextBox.Text) && !int.TryParse(this.beraterTextBox.Text, out this.torderelBerater))
                {
                    this.errorProvider.SetError(this.beraterTextBox, "Bitte gültige Beraternummer eingeben");
                    e.Cancel = true;
                    return;
                }
                else
                {
                    this.errorProvider.SetError(this.beraterTextBox, string.Empty);
                }
            }
            else if (sender == this.mandantTextBox)
            {
                this.torderelMandant = 0;
                if (!string.IsNullOrEmpty(this.mandantTextBox.Text) && !int.TryParse(this.mandantTextBox.Text, out this.torderelMandant))
                {
                    this.errorProvider.SetError(this.mandantTextBox, "Bitte gültige Mandantennummer eingeben");
                    e.Cancel = true;
                    return;
                }
                else
                {
                    this.errorProvider.SetError(this.mandantTextBox, string.Empty);
                }
            }
            else if (sender == this.vonTextBox)
            {
                // ddmmyyyy oder ddmmyy
                if (!DateTime.TryParseExact(this.vonTextBox.Text, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out var dateTime))
                {
                    this.errorProvider.SetError(this.vonTextBox, "Bitte gültiges Datum eingeben");
                    e.Cancel = true;
                    return;
                }
                else if (dateTime < management.Wirtschaftsjahr.Beginndatum)
                {
                    this.errorProvider.SetError(this.vonTextBox, "Das eingegebene Datum befindet sich nicht im Wirtschaftsjahr");
                    e.Cancel = true;
                    return;
                }
                this.errorProvider.SetError(this.vonTextBox, string.Empty);
                // The grid reloads only on a real change, so tabbing through an unchanged box
                // costs no database read.
                if (this.VonDatum != dateTime)
                {
                    this.VonDatum = dateTime;
                    this.LoadAndDisplayBuchungen();
                }
            }
            else if (sender == this.bisTextBox)
            {
                // ddmmyyyy oder ddmmyy
                if (!DateTime.TryParseExact(this.bisTextBox.Text, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out var dateTime))
                {
                    this.errorProvider.SetError(this.bisTextBox, "Bitte gültiges Datum eingeben");
                    e.Cancel = true;
                    return;
                }
                else if (dateTime > management.Wirtschaftsjahr.Endedatum)
                {
                    this.errorProvider.SetError(this.bisTextBox, "Das eingegebene Datum befindet sich nicht im Wirtschaftsjahr");
                    e.Cancel = true;
                    return;
                }
                this.errorProvider.SetError(this.bisTextBox, string.Empty);
                if (this.BisDatum != dateTime)
                {
                    this.BisDatum = dateTime;
                    this.LoadAndDisplayBuchungen();
                }
            }
        }

        /// <summary>
        /// The path box is read-only, so this dialog is the only way to set the export folder. It
        /// opens at the folder chosen before, if any.
        /// </summary>
        private void pathButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Exportverzeichnis auswählen:";
                if (!string.IsNullOrEmpty(this.pathTextBox.Text))
                {
                    dialog.SelectedPath = this.pathTextBox.Text;
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.pathTextBox.Text = dialog.SelectedPath;
                    this.errorProvider.SetError(this.pathTextBox, string.Empty);
                }
            }
        }

        /// <summary>
        /// The mdes stream is copied into the file. If reading or writing fails, the exception
        /// leaves the method before any ExportiertAm is set.
        /// </summary>
        private void extfButton_Click(object sender, EventArgs e)
        {
            if (!this.CheckErrors(true, true))
            {
                return;
            }
            var expBuchungen = new List<KassenBuchung>(this.ExportBuchungen);
            if (expBuchungen.Count == 0)
            {
                MessageBox.Show(this, "Es sind keine Buchungen für den Export vorhanden.", "Keine Buchungen vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (var workerStatus = new WorkerStatus(this.statusLabel, this, null))
            {
                workerStatus.Cursor = Cursors.WaitCursor;
                workerStatus.Text = "Daten werden exportiert...";
                // The file name comes from the range, for example
                // TorderelExport_20240301_20240331.zip. FileMode.Create overwrites an earlier export
                // of the same range.
                using (FileStream fs = new FileStream(Path.Combine(this.pathTextBox.Text, $"TorderelExport_{this.VonDatum:yyyyMMdd}_{this.BisDatum:yyyyMMdd}.zip"), FileMode.Create))
                using (var mdes = this.management.ExportKasseBuchungen(this.management.Mandant.Id, expBuchungen.Select(i => i.Id).ToArray(), this.torderelBerater, this.torderelMandant, false))
                {
                    mdes.CopyTo(fs);
                }
            }
            // The Changed flag is saved and restored so that setting the export date does not by
            // itself change the booking's modified state.
            foreach (KassenBuchung kb in expBuchungen)
            {
                bool changed = kb.Changed;
                kb.ExportiertAm = DateTime.Now;
                kb.Changed = changed;
            }
            MessageBox.Show(this, "Der Export wurde erfolgreich abgeschlossen.", "Export abgeschlossen", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Setting DialogResult closes the modal dialog, so the grid is not reloaded to show
            // the new dates.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// async void event handler. All three buttons are disabled while awaiting, so no second
        /// send can start and Cancel cannot close the dialog meanwhile. Status and protocol are
        /// queried straight after sending and stored with the bookings, and the Id of the saved
        /// record becomes each booking's TorderelOnlineLogId, which later enables the protocol
        /// button in the grid.
        /// </summary>
        private async void onlineButton_Click(object sender, EventArgs e)
        {
            if (!this.CheckErrors(true, false))
            {
                return;
            }
            var expBuchungen = new List<KassenBuchung>(this.ExportBuchungen);
            if (expBuchungen.Count == 0)
            {
                MessageBox.Show(this, "Es sind keine Buchungen für den Versand vorhanden.", "Keine Buchungen vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (var statusWorker = new WorkerStatus(this.statusLabel, this, null))
            {
                statusWorker.Cursor = Cursors.WaitCursor;
                statusWorker.Text = "Daten werden exportiert...";
                this.extfButton.Enabled = this.onlineButton.Enabled = this.cancelButton.Enabled = false;
                try
                {
                    using (var kdm = new KasseTorderelManager(this.torderelBerater, this.torderelMandant))
                    {
                        var dxsoJob = await kdm.SendBuchungen(this.management, expBuchungen);
                        var dxso = new Dxso
                        {
                            ClientId = dxsoJob.ClientId,
                            DxsoJobId = dxsoJob.DxsoId,
                            Status = kdm.GetStatus(this, dxsoJob.ClientId, dxsoJob.DxsoId),
                            ProtocolEntries = kdm.GetProtocolEntries(this, dxsoJob.ClientId, dxsoJob.DxsoId),
                            LastUpdate = DateTime.Now
                        };
                        // The entries are stored as JSON, and buchungGrid_CellButtonClick
                        // deserializes them again.
                        dxso.ProtocolEntriesJson = JsonConvert.SerializeObject(dxso.ProtocolEntries);
                        dxso = this.management.SaveKasseDxsoExport(expBuchungen, dxso);
                        foreach (var exportedItem in expBuchungen)
                        {
                            bool itemChanged = exportedItem.Changed;
                            exportedItem.ExportiertAm = DateTime.Now;
                            exportedItem.TorderelOnlineLogId = dxso.Id;
                            exportedItem.Changed = itemChanged;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // The form may have been closed while awaiting; then no error box is shown.
                    // The return skips the success message, and the finally block still re-enables
                    // the buttons.
                    if (!this.Disposing && !this.IsDisposed)
                    {
                        ExceptionHandler.Show(this, exception);
                    }
                    return;
                }
                finally
                {
                    this.extfButton.Enabled = this.onlineButton.Enabled = this.cancelButton.Enabled = true;
                }
            }
            MessageBox.Show(this, "Der Versand wurde erfolgreich abgeschlossen.", "Versand abgeschlossen", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.DialogResult = DialogResult.OK;
        }

        #endregion Event-Handler
        #endregion

        /// <summary>
        /// Disposing the components container also disposes the ErrorProvider created with it in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The grid's column names come from the ColumnInfo resource string, and
        /// ShowButtons Always lets styled Exportiert cells show their button. KeyPreview enables
        /// OnKeyPress, and CancelButton lets Escape close the dialog. The number boxes are limited
        /// to 7 and 5 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(TorderelExportDialog));
            this.label1 = new Label();
            this.beraterTextBox = new TextBox();
            this.mandantTextBox = new TextBox();
            this.label2 = new Label();
            this.kontoTextBox = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.pathTextBox = new TextBox();
            this.vonTextBox = new TextBox();
            this.label5 = new Label();
            this.label7 = new Label();
            this.bisTextBox = new TextBox();
            this.label8 = new Label();
            this.pathButton = new Button();
            this.buchungGrid = new ProfessionalFlexGrid();
            this.cancelButton = new Button();
            this.extfButton = new Button();
            this.statusLabel = new Label();
            this.errorProvider = new ErrorProvider(this.components);
            this.wjTextBox = new TextBox();
            this.label6 = new Label();
            this.infoLabel = new Label();
            this.torderelPanel = new Panel();
            this.divider1 = new Divider();
            this.mainPanel = new Panel();
            this.panel1 = new Panel();
            this.onlineButton = new Button();
            ((ISupportInitialize)this.buchungGrid).BeginInit();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.torderelPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(117, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "TORDEREL-Beraternummer";
            // 
            // beraterTextBox
            // 
            this.beraterTextBox.Location = new System.Drawing.Point(143, 3);
            this.beraterTextBox.MaxLength = 7;
            this.beraterTextBox.Name = "beraterTextBox";
            this.beraterTextBox.Size = new System.Drawing.Size(80, 20);
            this.beraterTextBox.TabIndex = 1;
            this.beraterTextBox.Validating += new CancelEventHandler(this.textBox_Validating);
            // 
            // mandantTextBox
            // 
            this.mandantTextBox.Location = new System.Drawing.Point(143, 29);
            this.mandantTextBox.MaxLength = 5;
            this.mandantTextBox.Name = "mandantTextBox";
            this.mandantTextBox.Size = new System.Drawing.Size(80, 20);
            this.mandantTextBox.TabIndex = 3;
            this.mandantTextBox.Validating += new CancelEventHandler(this.textBox_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(137, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "TORDEREL-Mandantennummer";
            // 
            // kontoTextBox
            // 
            this.kontoTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.kontoTextBox.Location = new System.Drawing.Point(143, 0);
            this.kontoTextBox.Name = "kontoTextBox";
            this.kontoTextBox.ReadOnly = true;
            this.kontoTextBox.Size = new System.Drawing.Size(317, 20);
            this.kontoTextBox.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Kassenkonto";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Datum";
            // 
            // pathTextBox
            // 
            this.pathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.errorProvider.SetIconAlignment(this.pathTextBox, ErrorIconAlignment.MiddleLeft);
            this.pathTextBox.Location = new System.Drawing.Point(143, 55);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.ReadOnly = true;
            this.pathTextBox.Size = new System.Drawing.Size(281, 20);
            this.pathTextBox.TabIndex = 5;
            // 
            // vonTextBox
            // 
            this.vonTextBox.Location = new System.Drawing.Point(143, 52);
            this.vonTextBox.Name = "vonTextBox";
            this.vonTextBox.Size = new System.Drawing.Size(80, 20);
            this.vonTextBox.TabIndex = 13;
            this.vonTextBox.TextAlign = HorizontalAlignment.Right;
            this.vonTextBox.Validating += new CancelEventHandler(this.textBox_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(109, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(28, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "von:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(235, 55);
            this.label7.Margin = new Padding(9, 0, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(23, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "bis:";
            // 
            // bisTextBox
            // 
            this.bisTextBox.Location = new System.Drawing.Point(264, 52);
            this.bisTextBox.Name = "bisTextBox";
            this.bisTextBox.Size = new System.Drawing.Size(80, 20);
            this.bisTextBox.TabIndex = 15;
            this.bisTextBox.TextAlign = HorizontalAlignment.Right;
            this.bisTextBox.Validating += new CancelEventHandler(this.textBox_Validating);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(0, 58);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(91, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Speicherort EXTF";
            // 
            // pathButton
            // 
            this.pathButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pathButton.Location = new System.Drawing.Point(430, 53);
            this.pathButton.Name = "pathButton";
            this.pathButton.Size = new System.Drawing.Size(30, 23);
            this.pathButton.TabIndex = 6;
            this.pathButton.Text = "...";
            this.pathButton.UseVisualStyleBackColor = true;
            this.pathButton.Click += new EventHandler(this.pathButton_Click);
            // 
            // buchungGrid
            // 
            this.buchungGrid.AllowDragging = AllowDraggingEnum.None;
            this.buchungGrid.AllowSorting = AllowSortingEnum.None;
            this.buchungGrid.AutoGenerateColumns = false;
            this.buchungGrid.AutoResize = false;
            this.buchungGrid.ColumnInfo = resources.GetString("buchungGrid.ColumnInfo");
            this.buchungGrid.Dock = DockStyle.Fill;
            this.buchungGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.buchungGrid.ExtendLastCol = true;
            this.buchungGrid.FocusRect = FocusRectEnum.None;
            this.buchungGrid.HighLight = HighLightEnum.WithFocus;
            this.buchungGrid.Location = new System.Drawing.Point(0, 212);
            this.buchungGrid.Name = "buchungGrid";
            this.buchungGrid.ReselectWithRightMouse = true;
            this.buchungGrid.Rows.Count = 1;
            this.buchungGrid.Rows.DefaultSize = 17;
            this.buchungGrid.SelectionMode = SelectionModeEnum.Row;
            this.buchungGrid.ShowButtons = ShowButtonsEnum.Always;
            this.buchungGrid.Size = new System.Drawing.Size(460, 247);
            this.buchungGrid.StyleInfo = resources.GetString("buchungGrid.StyleInfo");
            this.buchungGrid.TabIndex = 16;
            this.buchungGrid.TabStop = false;
            this.buchungGrid.Tree.Column = 0;
            this.buchungGrid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.buchungGrid.Tree.Style = TreeStyleFlags.SimpleLeaf;
            this.buchungGrid.BeforeEdit += new RowColEventHandler(this.buchungGrid_BeforeEdit);
            this.buchungGrid.CellButtonClick += new RowColEventHandler(this.buchungGrid_CellButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(392, 477);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 23);
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Abbre&chen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // extfButton
            // 
            this.extfButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.extfButton.Location = new System.Drawing.Point(306, 477);
            this.extfButton.Name = "extfButton";
            this.extfButton.Size = new System.Drawing.Size(80, 23);
            this.extfButton.TabIndex = 18;
            this.extfButton.Text = "Torderel-&EXTF";
            this.extfButton.UseVisualStyleBackColor = true;
            this.extfButton.Click += new EventHandler(this.extfButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 477);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(159, 23);
            this.statusLabel.TabIndex = 17;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // wjTextBox
            // 
            this.wjTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.wjTextBox.Location = new System.Drawing.Point(143, 26);
            this.wjTextBox.Name = "wjTextBox";
            this.wjTextBox.ReadOnly = true;
            this.wjTextBox.Size = new System.Drawing.Size(317, 20);
            this.wjTextBox.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 29);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Wirtschaftsjahr";
            // 
            // infoLabel
            // 
            this.infoLabel.AutoEllipsis = true;
            this.infoLabel.Dock = DockStyle.Top;
            this.infoLabel.Location = new System.Drawing.Point(0, 0);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(460, 45);
            this.infoLabel.TabIndex = 22;
            this.infoLabel.Text = resources.GetString("infoLabel.Text");
            // 
            // torderelPanel
            // 
            this.torderelPanel.Controls.Add(this.divider1);
            this.torderelPanel.Controls.Add(this.mandantTextBox);
            this.torderelPanel.Controls.Add(this.label1);
            this.torderelPanel.Controls.Add(this.beraterTextBox);
            this.torderelPanel.Controls.Add(this.label2);
            this.torderelPanel.Controls.Add(this.pathTextBox);
            this.torderelPanel.Controls.Add(this.label8);
            this.torderelPanel.Controls.Add(this.pathButton);
            this.torderelPanel.Dock = DockStyle.Top;
            this.torderelPanel.Location = new System.Drawing.Point(0, 45);
            this.torderelPanel.Name = "torderelPanel";
            this.torderelPanel.Size = new System.Drawing.Size(460, 89);
            this.torderelPanel.TabIndex = 25;
            // 
            // divider1
            // 
            this.divider1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.divider1.Location = new System.Drawing.Point(3, 82);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(457, 1);
            this.divider1.TabIndex = 0;
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mainPanel.Controls.Add(this.buchungGrid);
            this.mainPanel.Controls.Add(this.panel1);
            this.mainPanel.Controls.Add(this.torderelPanel);
            this.mainPanel.Controls.Add(this.infoLabel);
            this.mainPanel.Location = new System.Drawing.Point(12, 12);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(460, 459);
            this.mainPanel.TabIndex = 26;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.kontoTextBox);
            this.panel1.Controls.Add(this.wjTextBox);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.vonTextBox);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.bisTextBox);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 134);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(460, 78);
            this.panel1.TabIndex = 26;
            // 
            // onlineButton
            // 
            this.onlineButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.onlineButton.AutoSize = true;
            this.onlineButton.Location = new System.Drawing.Point(177, 477);
            this.onlineButton.Name = "onlineButton";
            this.onlineButton.Size = new System.Drawing.Size(123, 23);
            this.onlineButton.TabIndex = 27;
            this.onlineButton.Text = "DATEVconnect &online";
            this.onlineButton.UseVisualStyleBackColor = true;
            this.onlineButton.Click += new EventHandler(this.onlineButton_Click);
            // 
            // TorderelExportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 512);
            this.Controls.Add(this.extfButton);
            this.Controls.Add(this.onlineButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.mainPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "TorderelExportDialog";
            this.SaveLocation = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export Torderel";
            ((ISupportInitialize)this.buchungGrid).EndInit();
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.torderelPanel.ResumeLayout(false);
            this.torderelPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
