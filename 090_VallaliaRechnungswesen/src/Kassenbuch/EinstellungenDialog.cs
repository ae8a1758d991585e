/*
 * Edits the cash book settings and the opening period data of one cash account in a modal dialog
 * with two tabs, each guarded by a privilege flag. On first show, BelegenDaten clones the
 * management object's settings and period data, fills the controls from the clones and only then
 * subscribes to their PropertyChanged events. After that, control handlers write each edit into
 * the clones, and each change sets a dirty flag and reruns Pruefen, which records invalid fields
 * on errorProvider1. Speichern refuses to save while errorProvider1 holds an error, then hands
 * each dirty clone back to the management object and persists it. Closing with unsaved changes
 * asks whether to save, and OnFormClosed detaches the event handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Dialog für Kassenbucheinstellungen.
    /// </summary>
    internal class EinstellungenDialog : Form
    {
        /// <summary>
        /// Source of all data shown here and target of every save; it is set to null in Dispose.
        /// </summary>
        private KasseBaseManagement management;
        /// <summary>
        /// Flag set tested bit by bit by AllgemeinPrivilege and AnfangsbestandPrivilege.
        /// </summary>
        private readonly KassePrivilegeEnum privileges;
        /// <summary>
        /// Settings as read in the constructor; BelegenDaten clones this object, so edits go to the
        /// clone and reach management only through Speichern.
        /// </summary>
        private readonly Rechnungswesen.Kasse einstellungenOriginal;
        /// <summary>
        /// Working copy that all handlers edit; it stays null until BelegenDaten runs, which
        /// OnFormClosed allows for.
        /// </summary>
        private Rechnungswesen.Kasse einstellungen;
        private Rechnungswesen.KassenZeitraumdaten zeitraumsdaten;
        /// <summary>
        /// init is true while BelegenDaten fills the controls and while the report checkbox is
        /// being reverted, so kassenberichtCheckBox_CheckedChanged skips its management check; the
        /// two Changed flags record unsaved edits and drive saveButton.Enabled.
        /// </summary>
        private bool init, einstellungenChanged, zeitraumsdatenChanged;

        public EinstellungenDialog(KasseBaseManagement management, KassePrivilegeEnum privileges)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            this.management = management ?? throw new ArgumentNullException("management");
            this.privileges = privileges;
            this.einstellungenOriginal = management.Einstellungen;

            // The item order must match the values of KassenZaehlprotokollIntervall, because
            // BelegenDaten and the combo handler cast directly between the enum and SelectedIndex:
            // index 2 becomes the enum member whose value is 2.
            this.zaehlprotokollComboBox.Items.Add("Kein Zählprotokoll");
            this.zaehlprotokollComboBox.Items.Add("Täglich");
            this.zaehlprotokollComboBox.Items.Add("Wöchentlich (immer Sonntags)");
            this.zaehlprotokollComboBox.Items.Add("Monatlich (am letzten Tag des Monats)");

            // Only the display is hidden: the checkbox still mirrors KontenAnlegen and
            // RefreshControls still clears and enables it.
            this.kontenanlageLabel.Visible = this.kontenanlageCheckBox.Visible = false;
        }

        protected override void OnShown(EventArgs e)
        {
            // Privileges are checked when the dialog first appears; without either one it closes
            // before BelegenDaten, so the working copies stay null and OnFormClosing finds no
            // unsaved changes.
            base.OnShown(e);

            if (!AllgemeinPrivilege && !AnfangsbestandPrivilege) {
                Vallalia.Security.AccessDeniedDialog.ShowDialog(this, "Sie haben keine Berechtigung die Einstellungen zu bearbeiten.");
                Close();
                return;
            }

            // With only the opening balance privilege the second tab is selected up front;
            // tabControl_Selecting lets that tab through.
            if (!AllgemeinPrivilege) {
                this.tabControl.SelectedTab = this.anfangsbestandTabPage;
            }

            this.Text += " - " + management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu;

            BelegenDaten();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing (e);

            // This also runs after saveButton closes the dialog, but a successful Speichern has
            // cleared both flags by then, so no prompt appears. Yes saves and keeps the dialog
            // open if saving fails, Cancel keeps it open, and No drops the clones unsaved.
            if (einstellungenChanged || zeitraumsdatenChanged) {
                var drt = MessageBox.Show(this, "Beim Beenden gehen nicht gespeicherte Daten verloren!\n\nSollen diese Daten gespeichert werden?",
                    "Speichern Datensatz", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (drt == DialogResult.Yes) {
                    if (!Speichern()) {
                        e.Cancel = true;
                    }
                } else if (drt == DialogResult.Cancel) {
                    e.Cancel = true;
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // The null checks cover the path where OnShown closed the dialog before BelegenDaten
            // created and subscribed the working copies.
            if (this.einstellungen != null)
            {
                this.einstellungen.PropertyChanged -= new PropertyChangedEventHandler(einstellungen_PropertyChanged);
            }
            if (this.zeitraumsdaten != null)
            {
                this.zeitraumsdaten.PropertyChanged -= new PropertyChangedEventHandler(zeitraumsdaten_PropertyChanged);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the reference to the management object once the form is disposed.
                management = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // KeyPreview is set in InitializeComponent, so the form sees Enter before the text
            // box; sending TAB moves focus to the next control, which also runs the box's
            // Validating handler.
            if (this.ActiveControl is TextBox && e.KeyChar == '\r') {
                SendKeys.Send("{TAB}");
                e.Handled = true;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The constructor's Font assignment brings the dialog here, so the four heading labels
            // are rebuilt as a bold variant of whatever font the form now uses.
            this.seiteLabel.Font = this.nummerLabel.Font = this.belegnummerLabel.Font = this.anfangsbestandLabel.Font = new Font(this.Font, FontStyle.Bold);
        }

        //#####################################################################

        private bool AllgemeinPrivilege {
            // Every bit of the flag must be present; for example, privileges holding only
            // StartAnfangsbestaende make this false and AnfangsbestandPrivilege true.
            get { return (privileges & KassePrivilegeEnum.StartEinstellungen) == KassePrivilegeEnum.StartEinstellungen; }
        }

        private bool AnfangsbestandPrivilege {
            get { return (privileges & KassePrivilegeEnum.StartAnfangsbestaende) == KassePrivilegeEnum.StartAnfangsbestaende; }
        }

        //#####################################################################

        private void mitkontenCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox writes straight into the working copy; RefreshControls may then clear
            // the dependent checkboxes, whose own handlers write false back as well.
            einstellungen.MitKonten = this.mitkontenCheckBox.Checked;
            RefreshControls();
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // One handler serves six checkboxes and picks the settings property by comparing the
            // sender.
            if (sender == this.personenkontenCheckBox) {
                einstellungen.MitPersonenkonten = this.personenkontenCheckBox.Checked;
            }
            else if (sender == this.kostenstellenCheckBox) {
                einstellungen.MitKostenstellen = this.kostenstellenCheckBox.Checked;
            }
            else if (sender == this.kontenanlageCheckBox) {
                einstellungen.KontenAnlegen = this.kontenanlageCheckBox.Checked;
            }
            else if (sender == this.belegnunmmerneuCheckBox) {
                einstellungen.BelegnummerNeu = this.belegnunmmerneuCheckBox.Checked;
            }
            else if (sender == this.eaManuellCheckBox) {
                einstellungen.EAManuell = this.eaManuellCheckBox.Checked;
            }
            else if (sender == this.torderelExportCheckBox) {
                einstellungen.EXTFExport = this.torderelExportCheckBox.Checked;
            }
        }

        private void zaehlprotokollComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on the item order set up in the constructor matching the enum values.
            einstellungen.IntervallZaehlprotokoll = (KassenZaehlprotokollIntervall)this.zaehlprotokollComboBox.SelectedIndex;
        }

        private void kassenberichtCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // When the management check returns false, the box is set back to the stored value
            // with init raised, so the nested CheckedChanged call skips the check; the assignment
            // below then stores the reverted value. During BelegenDaten the check is skipped as
            // well.
            if (!init) {
                if (!management.CheckWechselKassenbuchKassenbericht(this)) {
                    init = true;
                    this.kassenberichtCheckBox.Checked = einstellungen.Kassenbericht;
                    init = false;
                }
            }
            einstellungen.Kassenbericht = this.kassenberichtCheckBox.Checked;
            RefreshControls();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (!Speichern()) {
                // saveButton carries DialogResult.OK and would close the dialog; resetting to None
                // keeps it open when saving fails.
                this.DialogResult = DialogResult.None;
            }
        }

        private void auswahlUnbekanntButton_Click(object sender, EventArgs e)
        {
            // The picker works on a local copy, and the setting changes only if it returns true
            // and the account passes PruefenKonto.
            long kontoId = einstellungen.KontoDurchlaufendePostenId;
            if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                // An id of 0 skips PruefenKonto and is stored as is, after which Pruefen marks the
                // missing account.
                if (kontoId != 0 && !PruefenKonto(kontoId, "Auswahl 'Konto unbekannt'")) {
                    return;
                }

                einstellungen.KontoDurchlaufendePostenId = kontoId;
                // Refreshes the account texts, marks the settings as changed and reruns validation
                // so the error icons match the new account.
                BelegenDatenKonten();
                SetzenStatusEinstellungen(true);
                Pruefen();
            }
        }

        private void kontoKassenberichtButton_Click(object sender, EventArgs e)
        {
            if (sender == this.kontoUmsaetzeButton) {
                long kontoId = einstellungen.KassenberichtUmsaetzeId;
                if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                    if (!PruefenKonto(kontoId, "Auswahl 'Konto Umsätze voller Steuersatz' für Kassenbericht")) {
                        return;
                    }
                    einstellungen.KassenberichtUmsaetzeId = kontoId;
                    // With no reduced-rate account yet, the full-rate account takes the whole
                    // share: the shares become 100 and 0, which satisfies the 100 % rule in
                    // Pruefen.
                    if (einstellungen.KassenberichtUmsaetze1Id == 0) {
                        einstellungen.KassenberichtUmsaetzteAnteil = 100M;
                        einstellungen.KassenberichtUmsaetzeAnteil1 = 0M;
                    }
                }
            }
            else if (sender == this.kontoUmsaetze1Button) {
                long kontoId = einstellungen.KassenberichtUmsaetze1Id;
                if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                    if (!PruefenKonto(kontoId, "Auswahl 'Konto Umsätze verm. Steuersatz' für Kassenbericht")) {
                        return;
                    }
                    einstellungen.KassenberichtUmsaetze1Id = kontoId;
                    // Mirror case: with no full-rate account, the reduced-rate account gets 100
                    // and the full-rate share 0.
                    if (einstellungen.KassenberichtUmsaetzeId == 0) {
                        einstellungen.KassenberichtUmsaetzteAnteil = 0M;
                        einstellungen.KassenberichtUmsaetzeAnteil1 = 100M;
                    }
                }
            }
            else if (sender == this.kontoBetriebsausgabenButton) {
                long kontoId = einstellungen.KassenberichtBetriebsausgabenId;
                if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                    if (!PruefenKonto(kontoId, "Auswahl 'Konto Betriebsausgaben' für Kassenbericht")) {
                        return;
                    }
                    einstellungen.KassenberichtBetriebsausgabenId = kontoId;
                }
            }
            else if (sender == this.kontoBarentnahmenButton) {
                long kontoId = einstellungen.KassenberichtBarentnahmenId;
                if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                    if (!PruefenKonto(kontoId, "Auswahl 'Konto Barentnahmen' für Kassenbericht")) {
                        return;
                    }
                    einstellungen.KassenberichtBarentnahmenId = kontoId;
                }
            }
            else if (sender == this.kontoBareinlagenButton) {
                long kontoId = einstellungen.KassenberichtBareinlagenId;
                if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                    if (!PruefenKonto(kontoId, "Auswahl 'Konto Bareinlagen' für Kassenbericht")) {
                        return;
                    }
                    einstellungen.KassenberichtBareinlagenId = kontoId;
                }
            }
            else if (sender == this.kontoRechnungenButton) {
                long kontoId = einstellungen.KassenberichtRechnungenId;
                if (management.ShowDialogSachkonten(this, null, ref kontoId)) {
                    if (!PruefenKonto(kontoId, "Auswahl Konto 'Bereits verst. Rechnungen' für Kassenbericht")) {
                        return;
                    }
                    einstellungen.KassenberichtRechnungenId = kontoId;
                }
            }
            else {
                // An unknown sender leaves the settings and the display untouched.
                return;
            }

            BelegenDatenKonten();
            SetzenStatusEinstellungen(true);
            Pruefen();
        }

        private void kontoKassenberichtDelButton_Click(object sender, EventArgs e)
        {
            if (sender == this.kontoUmsaetzeDelButton) {
                // Clearing one sales account hands its share to the other if that one is set: with
                // shares 70 and 30, clearing the full-rate account leaves 0 and 100.
                einstellungen.KassenberichtUmsaetzeId = 0;
                einstellungen.KassenberichtUmsaetzteAnteil = 0M;
                if (einstellungen.KassenberichtUmsaetze1Id != 0) {
                    einstellungen.KassenberichtUmsaetzeAnteil1 = 100M;
                }
            }
            else if (sender == this.kontoUmsaetze1DelButton) {
                einstellungen.KassenberichtUmsaetze1Id = 0;
                einstellungen.KassenberichtUmsaetzeAnteil1 = 0M;
                if (einstellungen.KassenberichtUmsaetzeId != 0) {
                    einstellungen.KassenberichtUmsaetzteAnteil = 100M;
                }
            }
            else if (sender == this.kontoBetriebsausgabenDelButton) {
                einstellungen.KassenberichtBetriebsausgabenId = 0;
            }
            else if (sender == this.kontoBarentnahmenDelButton) {
                einstellungen.KassenberichtBarentnahmenId = 0;
            }
            else if (sender == this.kontoBareinlagenDelButton) {
                einstellungen.KassenberichtBareinlagenId = 0;
            }
            else if (sender == this.kontoRechnungenDelButton) {
                einstellungen.KassenberichtRechnungenId = 0;
            }
            else {
                return;
            }

            BelegenDatenKonten();
            SetzenStatusEinstellungen(true);
            Pruefen();
        }

        //#####################################################################

        private void SetzenStatusEinstellungen(bool status)
        {
            // The save button stays enabled while either part has unsaved edits; clearing the
            // settings flag with dirty period data still leaves it enabled.
            this.einstellungenChanged = status;
            this.saveButton.Enabled = status || this.zeitraumsdatenChanged;
        }

        private void SetzenStatusZeitraumsdaten(bool status)
        {
            this.zeitraumsdatenChanged = status;
            this.saveButton.Enabled = status || this.einstellungenChanged;
        }

        private void BelegenDaten()
        {
            // While init is true, setting the controls fires their handlers, which write the same
            // values back into the clone; PropertyChanged is subscribed only after that, so these
            // echoes do not count as edits.
            init = true;

            // Clones the original on every call, so edits never touch the management object's
            // settings until Speichern.
            einstellungen = (Rechnungswesen.Kasse)this.einstellungenOriginal.Clone();

            mitkontenCheckBox.Checked = einstellungen.MitKonten;
            personenkontenCheckBox.Checked = einstellungen.MitPersonenkonten;
            kostenstellenCheckBox.Checked = einstellungen.MitKostenstellen;
            kontenanlageCheckBox.Checked = einstellungen.KontenAnlegen;
            eaManuellCheckBox.Checked = einstellungen.EAManuell;
            torderelExportCheckBox.Checked = einstellungen.EXTFExport;
            belegnunmmerneuCheckBox.Checked = einstellungen.BelegnummerNeu;
            this.zaehlprotokollComboBox.SelectedIndex = (int)einstellungen.IntervallZaehlprotokoll;
            this.kassenberichtCheckBox.Checked = einstellungen.Kassenbericht;

            // If the fiscal year has no cost centres, RefreshControls unchecks that box here, and
            // the resulting write to the clone also happens before the subscription.
            RefreshControls();
            BelegenDatenKonten();

            einstellungen.PropertyChanged += new PropertyChangedEventHandler(einstellungen_PropertyChanged);

            SetzenStatusEinstellungen(false);

            #region Zeitraumsdaten //****************************************

            // The period data are cloned the same way, so edits stay local until Speichern assigns
            // them.
            this.zeitraumsdaten = (KassenZeitraumdaten)management.ZeitraumDaten.Clone();

            this.anfangsbestandTextBox.Text = this.zeitraumsdaten.Anfangsbestand.ToString("N2");
            // Without a final date, the last booking date is used instead; the opening balance
            // stays editable only when both come back as DateTime.MinValue, that is, when neither
            // date is set.
            var endg = management.DatumEndgueltigBis;
            if (endg == DateTime.MinValue) {
                endg = management.GetLetztesBuchungsdatum(DateTime.MinValue, false);
            }
            this.anfangsbestandTextBox.Enabled = endg == DateTime.MinValue;

            // Once bookings exist, the box shows the last document number up to DatumBuchungenBis
            // and is read-only; otherwise it shows the stored number for editing.
            if (management.ContainsBuchungen(DateTime.MinValue)) {
                this.belegnummerTextBox.Text = management.GetLetzteBelegnummer(management.DatumBuchungenBis).ToString();
                this.belegnummerTextBox.Enabled = false;
            }
            else {
                this.belegnummerTextBox.Text = zeitraumsdaten.Belegnummer.ToString();
                this.belegnummerTextBox.Enabled = true;
            }

            this.kassenbuchseiteTextBox.Text = zeitraumsdaten.Seitenummer.ToString();
            this.kassenberichtseiteTextBox.Text = zeitraumsdaten.Kassenbericht.ToString();
            // Both page counters are editable only while no final date is set.
            this.kassenbuchseiteTextBox.Enabled = this.kassenberichtseiteTextBox.Enabled = management.DatumEndgueltigBis == DateTime.MinValue;

            this.zeitraumsdaten.PropertyChanged += new PropertyChangedEventHandler(zeitraumsdaten_PropertyChanged);

            SetzenStatusZeitraumsdaten(false);

            #endregion ******************************************************

            // Validates the loaded data at once, so for example a missing unclear-booking account
            // is marked as soon as the dialog opens.
            Pruefen();
            init = false;
        }

        private void RefreshControls()
        {
            // Cost centres can be enabled only with accounts on and when the fiscal year supports
            // them; without accounts, all three dependent options are forced off and disabled.
            if (einstellungen.MitKonten) {
                if (!management.Wirtschaftsjahr.Kostenstellen) {
                    kostenstellenCheckBox.Checked = false;
                }
                kostenstellenLabel.Enabled = kostenstellenCheckBox.Enabled =
                    management.Wirtschaftsjahr.Kostenstellen;
                personenkontenLabel.Enabled = personenkontenCheckBox.Enabled =
                kontenanlageLabel.Enabled = kontenanlageCheckBox.Enabled = true;
            }
            else {
                // Unchecking fires checkBox_CheckedChanged, which writes false into the clone for
                // each of the three options.
                personenkontenCheckBox.Checked =
                    kostenstellenCheckBox.Checked = kontenanlageCheckBox.Checked = false;
                kostenstellenLabel.Enabled = kostenstellenCheckBox.Enabled =
                    personenkontenLabel.Enabled = personenkontenCheckBox.Enabled =
                    kontenanlageLabel.Enabled = kontenanlageCheckBox.Enabled = false;
            }

            // The count-protocol interval and the cash report are exclusive in the UI: turning the
            // report on disables the combo and enables the report account panel.
            this.zaehlprotokollComboBox.Enabled = !einstellungen.Kassenbericht;
            this.kassenberichtPanel.Enabled = einstellungen.Kassenbericht;
        }

        private void BelegenDatenKonten()
        {
            // For each account id, a nonzero value is shown through GetKontoFuerAnzeige, with
            // element 0 in the narrow box and element 1 in the wide box; 0 clears both boxes and
            // disables the matching delete button.
            string[] konto;
            if (einstellungen.KontoDurchlaufendePostenId != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KontoDurchlaufendePostenId);
                this.kontounbekanntTextBox.Text = konto[0]; this.kontounbekanntTextBox1.Text = konto[1];
            }
            else {
                this.kontounbekanntTextBox.Text = string.Empty; this.kontounbekanntTextBox1.Text = string.Empty;
            }

            #region Kassenbericht //*****************************************
            if (einstellungen.KassenberichtUmsaetzeId != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KassenberichtUmsaetzeId);
                this.kontokbumsaetzeTextBox.Text = konto[0]; this.kontokbumsaetzeTextBox1.Text = konto[1];
                this.kontoUmsaetzeDelButton.Enabled = true;
            }
            else {
                this.kontokbumsaetzeTextBox.Text = string.Empty; this.kontokbumsaetzeTextBox1.Text = string.Empty;
                this.kontoUmsaetzeDelButton.Enabled = false;
            }
            // The share is shown with the "##0.00" format, so 100 appears as "100.00" and 5 as
            // "5.00"; it can be edited only when its account is set.
            this.umsatzAnteilTextBox.Text = einstellungen.KassenberichtUmsaetzteAnteil.ToString("##0.00");
            this.umsatzAnteilTextBox.ReadOnly = einstellungen.KassenberichtUmsaetzeId == 0;
            this.umsatzAnteilTextBox.TabStop = !this.umsatzAnteilTextBox.ReadOnly;
            // A panel is disabled while the other sales account holds the full share: with a
            // reduced-rate account at 100, the full-rate panel cannot be changed until that share
            // is lowered.
            this.kontokbumsaetzePanel.Enabled = einstellungen.KassenberichtUmsaetze1Id == 0 ||
                einstellungen.KassenberichtUmsaetzeAnteil1 != 100M;

            if (einstellungen.KassenberichtUmsaetze1Id != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KassenberichtUmsaetze1Id);
                this.kontokbumsaetze1TextBox.Text = konto[0]; this.kontokbumsaetze1TextBox1.Text = konto[1];
                this.kontoUmsaetze1DelButton.Enabled = true;
            }
            else {
                this.kontokbumsaetze1TextBox.Text = string.Empty; this.kontokbumsaetze1TextBox1.Text = string.Empty;
                this.kontoUmsaetze1DelButton.Enabled = false;
            }
            this.umsatz1AnteilTextBox.Text = einstellungen.KassenberichtUmsaetzeAnteil1.ToString("##0.00");
            this.umsatz1AnteilTextBox.ReadOnly = einstellungen.KassenberichtUmsaetze1Id == 0;
            this.umsatz1AnteilTextBox.TabStop = !this.umsatz1AnteilTextBox.ReadOnly;
            this.kontokbumsaetze1Panel.Enabled = einstellungen.KassenberichtUmsaetzeId == 0 ||
                einstellungen.KassenberichtUmsaetzteAnteil != 100M;

            if (einstellungen.KassenberichtBetriebsausgabenId != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KassenberichtBetriebsausgabenId);
                this.kontokbbetriebsausgabenTextBox.Text = konto[0]; this.kontokbbetriebsausgabenTextBox1.Text = konto[1];
                this.kontoBetriebsausgabenDelButton.Enabled = true;
            }
            else {
                this.kontokbbetriebsausgabenTextBox.Text = string.Empty; this.kontokbbetriebsausgabenTextBox1.Text = string.Empty;
                this.kontoBetriebsausgabenDelButton.Enabled = false;
            }

            if (einstellungen.KassenberichtBarentnahmenId != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KassenberichtBarentnahmenId);
                this.kontokbbarentnahmenTextBox.Text = konto[0]; this.kontokbbarentnahmenTextBox1.Text = konto[1];
                this.kontoBarentnahmenDelButton.Enabled = true;
            }
            else {
                this.kontokbbarentnahmenTextBox.Text = string.Empty; this.kontokbbarentnahmenTextBox1.Text = string.Empty;
                this.kontoBarentnahmenDelButton.Enabled = false;
            }

            if (einstellungen.KassenberichtBareinlagenId != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KassenberichtBareinlagenId);
                this.kontokbbareinlagenTextBox.Text = konto[0]; this.kontokbbareinlagenTextBox1.Text = konto[1];
                this.kontoBareinlagenDelButton.Enabled = true;
            }
            else {
                this.kontokbbareinlagenTextBox.Text = string.Empty; this.kontokbbareinlagenTextBox1.Text = string.Empty;
                this.kontoBareinlagenDelButton.Enabled = false;
            }

            if (einstellungen.KassenberichtRechnungenId != 0) {
                konto = management.GetKontoFuerAnzeige(einstellungen.KassenberichtRechnungenId);
                this.kontokbrechnungenTextBox.Text = konto[0]; this.kontokbrechnungenTextBox1.Text = konto[1];
                this.kontoRechnungenDelButton.Enabled = true;
            }
            else {
                this.kontokbrechnungenTextBox.Text = string.Empty; this.kontokbrechnungenTextBox1.Text = string.Empty;
                this.kontoRechnungenDelButton.Enabled = false;
            }
            #endregion //*****************************************************
        }

        private void einstellungen_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change of the settings copy marks them unsaved and reruns validation.
            SetzenStatusEinstellungen(true);
            Pruefen();
        }

        private void zeitraumsdaten_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler is the only place that sets zeitraumsdatenChanged to true, so period
            // edits count as unsaved only through this event.
            SetzenStatusZeitraumsdaten(true);
            Pruefen();
        }

        private void Pruefen()
        {
            // All three error anchors are cleared first with an empty message, so each run shows
            // only the errors that still hold.
            string error = string.Empty;
            this.errorProvider1.SetError(auswahlUnbekanntButton, error);

            #region Kassenbericht //*****************************************
            this.errorProvider1.SetError(label10, error);
            this.errorProvider1.SetError(label11, error);
            #endregion //*****************************************************

            //-----------------------------------------------------------------
            if (einstellungen.KontoDurchlaufendePostenId == 0) {
                error = "Bitte wählen Sie ein Konto für unklare Buchungen!";
                this.errorProvider1.SetError(auswahlUnbekanntButton, error);
            }

            #region Kassenbericht //*****************************************
            if (einstellungen.Kassenbericht) {
                if (einstellungen.KassenberichtUmsaetzeId == 0 && einstellungen.KassenberichtUmsaetze1Id == 0) {
                    error = "Bitte wählen Sie ein Konto für die Umsatzanteile!";
                    this.errorProvider1.SetError(label10, error);
                    this.errorProvider1.SetError(label11, error);
                }
                else {
                    // The two shares must add up to exactly 100: 60 and 40 pass, while 60 and 30
                    // mark both percent labels.
                    if (einstellungen.KassenberichtUmsaetzteAnteil + einstellungen.KassenberichtUmsaetzeAnteil1 != 100M) {
                        error = "Bitte prüfen Sie die Umsatzanteile, sie müssen 100 % ergeben!";
                        this.errorProvider1.SetError(label10, error);
                        this.errorProvider1.SetError(label11, error);
                    }
                }
            }
            #endregion //*****************************************************
        }

        private bool PruefenKonto(long kontoId, string titel)
        {
            // An account is rejected if it is not in management.Sachkonten, if it is the cash
            // account itself, or if IsGeldkonto is set; any rejection shows a warning with the
            // given caption and returns false.
            bool result = true;
            SachkontoSimple konto;
            if (management.Sachkonten.TryGetValue(kontoId, out konto))
            {
                if (konto.Id == management.Kassenkonto.Id)
                    result = false;
                else if (konto.IsGeldkonto)
                    result = false;
            }
            else
            {
                result = false;
            }

            if (!result)
            {
                MessageBox.Show(this,
                   "Das ausgewählte Konto ist in diesem Zusammenhang ungültig.", titel,
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return result;
        }

        private bool Speichern()
        {
            // The errors set by Pruefen decide whether saving is allowed: the unclear-account
            // error sits on auswahlUnbekanntButton, and the share errors sit on label10 and
            // label11 inside the two panels passed here.
            if (!string.IsNullOrEmpty(this.errorProvider1.GetError(auswahlUnbekanntButton)) ||
                !KasseBaseManagement.CheckErrorprovider(new Control[2] { this.kontokbumsaetzePanel, this.kontokbumsaetze1Panel }, this.errorProvider1)) {
                MessageBox.Show(this, "Beheben Sie bitte alle Fehler in den Einstellungen zu diesem Kassenkonto.",
                    "Speichern Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (einstellungenChanged) {
                // A true result from the management check stops the save before anything of the
                // settings is written.
                if (management.CheckKasseEinstellungenChanged()) {
                    return false;
                }
                // The clone's values go to the management object and are persisted, and the
                // settings flag is cleared.
                management.BelegenBuchungsgrundlagenEinstellungen(einstellungen);
                management.SaveKasseEinstellungenInt(true);
                SetzenStatusEinstellungen(false);
            }
            if (zeitraumsdatenChanged) {
                // If this check stops the save, the settings written above stay saved and their
                // flag stays cleared, so a second attempt saves only the period data.
                if (management.CheckKasseZeitraumdatenChanged()) {
                    return false;
                }
                // The working copy itself becomes management.ZeitraumDaten, then the period data
                // and the opening balance are stored and the change notification is raised.
                management.ZeitraumDaten = zeitraumsdaten;
                management.SaveKasseZeitraumdatenInt(true);
                management.SaveKasseAnfangsbestand();
                management.OnAnfangsBestaendeChanged();
                SetzenStatusZeitraumsdaten(false);
            }

            return true;
        }

        //#####################################################################
        // Texteingabe Umsatzanteil
        private void Textbox_Enter(object sender, EventArgs e)
        {
            // The two share boxes also route Click here, so clicking into a focused box runs
            // FeldGotFocus again; the field kind chosen here matches the one used in
            // TextBox_Validating.
            if (sender == umsatzAnteilTextBox || sender == umsatz1AnteilTextBox || sender == anfangsbestandTextBox) {
                KasseBaseManagement.FeldGotFocus((TextBox)sender, KasseFeldArtEnum.Decimal);
            }
            else if (sender == belegnummerTextBox || sender == kassenbuchseiteTextBox || sender == kassenberichtseiteTextBox) {
                KasseBaseManagement.FeldGotFocus((TextBox)sender, KasseFeldArtEnum.NumerischNurPositiv);
            }
        }

        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // A true result from FeldLostFocus cancels validation and keeps focus in the box; only
            // accepted text is parsed into the working copies.
            var textBox = sender as TextBox;

            if (textBox == umsatzAnteilTextBox) {
                e.Cancel = KasseBaseManagement.FeldLostFocus(textBox, KasseFeldArtEnum.Decimal);
                if (!e.Cancel) {
                    this.einstellungen.KassenberichtUmsaetzteAnteil = Convert.ToDecimal(textBox.Text);
                    // Entering 100 as the full-rate share removes the reduced-rate account and
                    // sets its share to 0, leaving one sales account that carries the whole share.
                    if (einstellungen.KassenberichtUmsaetzteAnteil == 100) {
                        einstellungen.KassenberichtUmsaetze1Id = 0;
                        einstellungen.KassenberichtUmsaetzeAnteil1 = 0M;
                    }
                    BelegenDatenKonten();
                    Pruefen();
                }
            }
            else if (textBox == umsatz1AnteilTextBox) {
                e.Cancel = KasseBaseManagement.FeldLostFocus(textBox, KasseFeldArtEnum.Decimal);
                if (!e.Cancel) {
                    this.einstellungen.KassenberichtUmsaetzeAnteil1 = Convert.ToDecimal(textBox.Text);
                    // Mirror case: 100 as the reduced-rate share removes the full-rate account and
                    // its share.
                    if (einstellungen.KassenberichtUmsaetzeAnteil1 == 100) {
                        einstellungen.KassenberichtUmsaetzeId = 0;
                        einstellungen.KassenberichtUmsaetzteAnteil = 0M;
                    }
                    BelegenDatenKonten();
                    Pruefen();
                }
            }
            else if (textBox == anfangsbestandTextBox) {
                e.Cancel = KasseBaseManagement.FeldLostFocus(textBox, KasseFeldArtEnum.Decimal);
                if (!e.Cancel) {
                    // These period edits are plain assignments; they count as unsaved only if the
                    // clone raises PropertyChanged for them.
                    this.zeitraumsdaten.Anfangsbestand = decimal.Parse(textBox.Text);
                }
            }
            else if (textBox == belegnummerTextBox) {
                e.Cancel = KasseBaseManagement.FeldLostFocus(textBox, KasseFeldArtEnum.NumerischNurPositiv);
                if (!e.Cancel) {
                    this.zeitraumsdaten.Belegnummer = int.Parse(textBox.Text);
                }
            }
            else if (textBox == kassenbuchseiteTextBox) {
                e.Cancel = KasseBaseManagement.FeldLostFocus(textBox, KasseFeldArtEnum.NumerischNurPositiv);
                if (!e.Cancel) {
                    // Page counters are stored as short, so the text must fall within that type's
                    // range for short.Parse to succeed.
                    this.zeitraumsdaten.Seitenummer = short.Parse(textBox.Text);
                }
            }
            else if (textBox == kassenberichtseiteTextBox) {
                e.Cancel = KasseBaseManagement.FeldLostFocus(textBox, KasseFeldArtEnum.NumerischNurPositiv);
                if (!e.Cancel) {
                    this.zeitraumsdaten.Kassenbericht = short.Parse(textBox.Text);
                }
            }
        }

        //#####################################################################

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Denies switching to a tab whose privilege is missing and shows the reason; the tab
            // stays where it is.
            if (e.TabPage == allgemeinTabPage && !AllgemeinPrivilege) {
                Vallalia.Security.AccessDeniedDialog.ShowDialog(this, "Sie haben keine Berechtigung die allgemeinen Einstellungen zu bearbeiten.");
                e.Cancel = true;
                return;
            }

            if (e.TabPage == anfangsbestandTabPage && !AnfangsbestandPrivilege) {
                Vallalia.Security.AccessDeniedDialog.ShowDialog(this, "Sie haben keine Berechtigung die Anfangsbestände zu bearbeiten.");
                e.Cancel = true;
                return;
            }
        }

        #region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox kontounbekanntTextBox1;
        private System.Windows.Forms.TextBox kontounbekanntTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button auswahlUnbekanntButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox kassenberichtCheckBox;
        private System.Windows.Forms.CheckBox belegnunmmerneuCheckBox;
        private System.Windows.Forms.CheckBox kontenanlageCheckBox;
        private System.Windows.Forms.CheckBox mitkontenCheckBox;
        private System.Windows.Forms.Button kontoRechnungenButton;
        private System.Windows.Forms.Button kontoBareinlagenButton;
        private System.Windows.Forms.Button kontoBarentnahmenButton;
        private System.Windows.Forms.TextBox kontokbrechnungenTextBox1;
        private System.Windows.Forms.TextBox kontokbrechnungenTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox kontokbbareinlagenTextBox1;
        private System.Windows.Forms.TextBox kontokbbareinlagenTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox kontokbbarentnahmenTextBox1;
        private System.Windows.Forms.TextBox kontokbbarentnahmenTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button kontoBetriebsausgabenButton;
        private System.Windows.Forms.TextBox kontokbbetriebsausgabenTextBox1;
        private System.Windows.Forms.TextBox kontokbbetriebsausgabenTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button kontoUmsaetzeButton;
        private System.Windows.Forms.TextBox kontokbumsaetzeTextBox1;
        private System.Windows.Forms.TextBox kontokbumsaetzeTextBox;
        private System.Windows.Forms.Label kontokbumsaetzeLabel;
        /// <summary>
        /// Holds the messages set by Pruefen; Speichern reads them back, so they decide whether
        /// saving is allowed.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.CheckBox personenkontenCheckBox;
        private System.Windows.Forms.ComboBox zaehlprotokollComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox kostenstellenCheckBox;
        /// <summary>
        /// label11 and label10 carry the error for the sales shares, one in each sales panel.
        /// </summary>
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox umsatz1AnteilTextBox;
        private System.Windows.Forms.Label umsatz1AnteilLabel;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox umsatzAnteilTextBox;
        private System.Windows.Forms.Label umsatzAnteilLabel;
        private System.Windows.Forms.Button kontoUmsaetze1Button;
        private System.Windows.Forms.TextBox kontokbumsaetze1TextBox1;
        private System.Windows.Forms.TextBox kontokbumsaetze1TextBox;
        private System.Windows.Forms.Label kontokbumsaetze1Label;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label kontenanlageLabel;
        private System.Windows.Forms.Label kostenstellenLabel;
        private System.Windows.Forms.Label personenkontenLabel;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel kassenberichtPanel;
        private Vallalia.Common.Controls.Divider divider2;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage allgemeinTabPage;
        private System.Windows.Forms.TabPage anfangsbestandTabPage;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox kassenberichtseiteTextBox;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox kassenbuchseiteTextBox;
        private System.Windows.Forms.TextBox anfangsbestandTextBox;
        private System.Windows.Forms.Label seiteLabel;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox belegnummerTextBox;
        private System.Windows.Forms.Label label22;
        /// <summary>
        /// Sales panels that BelegenDatenKonten enables or disables; Speichern checks both of them
        /// for errors.
        /// </summary>
        private System.Windows.Forms.Panel kontokbumsaetzePanel;
        private System.Windows.Forms.Panel kontokbumsaetze1Panel;
        private System.Windows.Forms.CheckBox eaManuellCheckBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox torderelExportCheckBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label nummerLabel;
        private System.Windows.Forms.Label belegnummerLabel;
        private System.Windows.Forms.Label anfangsbestandLabel;
        /// <summary>
        /// Delete buttons are enabled only while their account is set, and each one clears its id
        /// through kontoKassenberichtDelButton_Click.
        /// </summary>
        private System.Windows.Forms.Button kontoUmsaetzeDelButton;
        private System.Windows.Forms.Button kontoRechnungenDelButton;
        private System.Windows.Forms.Button kontoBareinlagenDelButton;
        private System.Windows.Forms.Button kontoBarentnahmenDelButton;
        private System.Windows.Forms.Button kontoBetriebsausgabenDelButton;
        private System.Windows.Forms.Button kontoUmsaetze1DelButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kostenstellenCheckBox = new System.Windows.Forms.CheckBox();
            this.zaehlprotokollComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.personenkontenCheckBox = new System.Windows.Forms.CheckBox();
            this.kassenberichtCheckBox = new System.Windows.Forms.CheckBox();
            this.belegnunmmerneuCheckBox = new System.Windows.Forms.CheckBox();
            this.kontenanlageCheckBox = new System.Windows.Forms.CheckBox();
            this.mitkontenCheckBox = new System.Windows.Forms.CheckBox();
            this.auswahlUnbekanntButton = new System.Windows.Forms.Button();
            this.kontounbekanntTextBox1 = new System.Windows.Forms.TextBox();
            this.kontounbekanntTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.umsatz1AnteilTextBox = new System.Windows.Forms.TextBox();
            this.umsatz1AnteilLabel = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.umsatzAnteilTextBox = new System.Windows.Forms.TextBox();
            this.umsatzAnteilLabel = new System.Windows.Forms.Label();
            this.kontoUmsaetze1Button = new System.Windows.Forms.Button();
            this.kontokbumsaetze1TextBox1 = new System.Windows.Forms.TextBox();
            this.kontokbumsaetze1TextBox = new System.Windows.Forms.TextBox();
            this.kontokbumsaetze1Label = new System.Windows.Forms.Label();
            this.kontoRechnungenButton = new System.Windows.Forms.Button();
            this.kontoBareinlagenButton = new System.Windows.Forms.Button();
            this.kontoBarentnahmenButton = new System.Windows.Forms.Button();
            this.kontokbrechnungenTextBox1 = new System.Windows.Forms.TextBox();
            this.kontokbrechnungenTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.kontokbbareinlagenTextBox1 = new System.Windows.Forms.TextBox();
            this.kontokbbareinlagenTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.kontokbbarentnahmenTextBox1 = new System.Windows.Forms.TextBox();
            this.kontokbbarentnahmenTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.kontoBetriebsausgabenButton = new System.Windows.Forms.Button();
            this.kontokbbetriebsausgabenTextBox1 = new System.Windows.Forms.TextBox();
            this.kontokbbetriebsausgabenTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.kontoUmsaetzeButton = new System.Windows.Forms.Button();
            this.kontokbumsaetzeTextBox1 = new System.Windows.Forms.TextBox();
            this.kontokbumsaetzeTextBox = new System.Windows.Forms.TextBox();
            this.kontokbumsaetzeLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.torderelExportCheckBox = new System.Windows.Forms.CheckBox();
            this.kontoUmsaetzeDelButton = new System.Windows.Forms.Button();
            this.kontoUmsaetze1DelButton = new System.Windows.Forms.Button();
            this.kontoBetriebsausgabenDelButton = new System.Windows.Forms.Button();
            this.kontoBarentnahmenDelButton = new System.Windows.Forms.Button();
            this.kontoBareinlagenDelButton = new System.Windows.Forms.Button();
            this.kontoRechnungenDelButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.label14 = new System.Windows.Forms.Label();
            this.personenkontenLabel = new System.Windows.Forms.Label();
            this.kostenstellenLabel = new System.Windows.Forms.Label();
            this.kontenanlageLabel = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.kassenberichtPanel = new System.Windows.Forms.Panel();
            this.kontokbumsaetzePanel = new System.Windows.Forms.Panel();
            this.kontokbumsaetze1Panel = new System.Windows.Forms.Panel();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgemeinTabPage = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.eaManuellCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.anfangsbestandTabPage = new System.Windows.Forms.TabPage();
            this.nummerLabel = new System.Windows.Forms.Label();
            this.belegnummerLabel = new System.Windows.Forms.Label();
            this.anfangsbestandLabel = new System.Windows.Forms.Label();
            this.kassenberichtseiteTextBox = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.kassenbuchseiteTextBox = new System.Windows.Forms.TextBox();
            this.anfangsbestandTextBox = new System.Windows.Forms.TextBox();
            this.seiteLabel = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.belegnummerTextBox = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.kassenberichtPanel.SuspendLayout();
            this.kontokbumsaetzePanel.SuspendLayout();
            this.kontokbumsaetze1Panel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            this.anfangsbestandTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // kostenstellenCheckBox
            // 
            this.kostenstellenCheckBox.AutoSize = true;
            this.kostenstellenCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.kostenstellenCheckBox.Location = new System.Drawing.Point(198, 115);
            this.kostenstellenCheckBox.Name = "kostenstellenCheckBox";
            this.kostenstellenCheckBox.Size = new System.Drawing.Size(15, 14);
            this.kostenstellenCheckBox.TabIndex = 13;
            this.kostenstellenCheckBox.UseVisualStyleBackColor = true;
            this.kostenstellenCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // zaehlprotokollComboBox
            // 
            this.zaehlprotokollComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zaehlprotokollComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zaehlprotokollComboBox.Enabled = false;
            this.zaehlprotokollComboBox.FormattingEnabled = true;
            this.zaehlprotokollComboBox.Location = new System.Drawing.Point(198, 164);
            this.zaehlprotokollComboBox.Name = "zaehlprotokollComboBox";
            this.zaehlprotokollComboBox.Size = new System.Drawing.Size(203, 21);
            this.zaehlprotokollComboBox.TabIndex = 17;
            this.zaehlprotokollComboBox.SelectedIndexChanged += new System.EventHandler(this.zaehlprotokollComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 167);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Intervall Zählprotokoll";
            // 
            // personenkontenCheckBox
            // 
            this.personenkontenCheckBox.AutoSize = true;
            this.personenkontenCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.personenkontenCheckBox.Location = new System.Drawing.Point(198, 89);
            this.personenkontenCheckBox.Name = "personenkontenCheckBox";
            this.personenkontenCheckBox.Size = new System.Drawing.Size(15, 14);
            this.personenkontenCheckBox.TabIndex = 11;
            this.personenkontenCheckBox.UseVisualStyleBackColor = true;
            this.personenkontenCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // kassenberichtCheckBox
            // 
            this.kassenberichtCheckBox.AutoSize = true;
            this.kassenberichtCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.kassenberichtCheckBox.Location = new System.Drawing.Point(198, 220);
            this.kassenberichtCheckBox.Name = "kassenberichtCheckBox";
            this.kassenberichtCheckBox.Size = new System.Drawing.Size(15, 14);
            this.kassenberichtCheckBox.TabIndex = 19;
            this.kassenberichtCheckBox.UseVisualStyleBackColor = true;
            this.kassenberichtCheckBox.CheckedChanged += new System.EventHandler(this.kassenberichtCheckBox_CheckedChanged);
            // 
            // belegnunmmerneuCheckBox
            // 
            this.belegnunmmerneuCheckBox.AutoSize = true;
            this.belegnunmmerneuCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.belegnunmmerneuCheckBox.Location = new System.Drawing.Point(198, 141);
            this.belegnunmmerneuCheckBox.Name = "belegnunmmerneuCheckBox";
            this.belegnunmmerneuCheckBox.Size = new System.Drawing.Size(15, 14);
            this.belegnunmmerneuCheckBox.TabIndex = 15;
            this.belegnunmmerneuCheckBox.UseVisualStyleBackColor = true;
            this.belegnunmmerneuCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // kontenanlageCheckBox
            // 
            this.kontenanlageCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontenanlageCheckBox.AutoSize = true;
            this.kontenanlageCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.kontenanlageCheckBox.Location = new System.Drawing.Point(386, 37);
            this.kontenanlageCheckBox.Name = "kontenanlageCheckBox";
            this.kontenanlageCheckBox.Size = new System.Drawing.Size(15, 14);
            this.kontenanlageCheckBox.TabIndex = 7;
            this.kontenanlageCheckBox.UseVisualStyleBackColor = true;
            this.kontenanlageCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // mitkontenCheckBox
            // 
            this.mitkontenCheckBox.AutoSize = true;
            this.mitkontenCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mitkontenCheckBox.Location = new System.Drawing.Point(198, 63);
            this.mitkontenCheckBox.Name = "mitkontenCheckBox";
            this.mitkontenCheckBox.Size = new System.Drawing.Size(15, 14);
            this.mitkontenCheckBox.TabIndex = 5;
            this.mitkontenCheckBox.UseVisualStyleBackColor = true;
            this.mitkontenCheckBox.CheckedChanged += new System.EventHandler(this.mitkontenCheckBox_CheckedChanged);
            // 
            // auswahlUnbekanntButton
            // 
            this.auswahlUnbekanntButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.auswahlUnbekanntButton.Location = new System.Drawing.Point(407, 6);
            this.auswahlUnbekanntButton.Name = "auswahlUnbekanntButton";
            this.auswahlUnbekanntButton.Size = new System.Drawing.Size(25, 23);
            this.auswahlUnbekanntButton.TabIndex = 3;
            this.auswahlUnbekanntButton.Text = "...";
            this.toolTip1.SetToolTip(this.auswahlUnbekanntButton, "Auswahl Konto \'Unbekannt\'");
            this.auswahlUnbekanntButton.UseVisualStyleBackColor = true;
            this.auswahlUnbekanntButton.Click += new System.EventHandler(this.auswahlUnbekanntButton_Click);
            // 
            // kontounbekanntTextBox1
            // 
            this.kontounbekanntTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontounbekanntTextBox1.Location = new System.Drawing.Point(254, 8);
            this.kontounbekanntTextBox1.Name = "kontounbekanntTextBox1";
            this.kontounbekanntTextBox1.ReadOnly = true;
            this.kontounbekanntTextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontounbekanntTextBox1.TabIndex = 2;
            this.kontounbekanntTextBox1.TabStop = false;
            // 
            // kontounbekanntTextBox
            // 
            this.kontounbekanntTextBox.Location = new System.Drawing.Point(198, 8);
            this.kontounbekanntTextBox.Name = "kontounbekanntTextBox";
            this.kontounbekanntTextBox.ReadOnly = true;
            this.kontounbekanntTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontounbekanntTextBox.TabIndex = 1;
            this.kontounbekanntTextBox.TabStop = false;
            this.kontounbekanntTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(119, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Konto unklare Buchung";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(246, 31);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(15, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "%";
            // 
            // umsatz1AnteilTextBox
            // 
            this.umsatz1AnteilTextBox.Location = new System.Drawing.Point(192, 28);
            this.umsatz1AnteilTextBox.Name = "umsatz1AnteilTextBox";
            this.umsatz1AnteilTextBox.Size = new System.Drawing.Size(50, 20);
            this.umsatz1AnteilTextBox.TabIndex = 5;
            this.umsatz1AnteilTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.umsatz1AnteilTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.umsatz1AnteilTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.umsatz1AnteilTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // umsatz1AnteilLabel
            // 
            this.umsatz1AnteilLabel.AutoSize = true;
            this.umsatz1AnteilLabel.Location = new System.Drawing.Point(-3, 31);
            this.umsatz1AnteilLabel.Name = "umsatz1AnteilLabel";
            this.umsatz1AnteilLabel.Size = new System.Drawing.Size(149, 13);
            this.umsatz1AnteilLabel.TabIndex = 4;
            this.umsatz1AnteilLabel.Text = "Umsatzanteil verm. Steuersatz";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(245, 31);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(15, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "%";
            // 
            // umsatzAnteilTextBox
            // 
            this.umsatzAnteilTextBox.Location = new System.Drawing.Point(192, 28);
            this.umsatzAnteilTextBox.Name = "umsatzAnteilTextBox";
            this.umsatzAnteilTextBox.Size = new System.Drawing.Size(50, 20);
            this.umsatzAnteilTextBox.TabIndex = 5;
            this.umsatzAnteilTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.umsatzAnteilTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.umsatzAnteilTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.umsatzAnteilTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // umsatzAnteilLabel
            // 
            this.umsatzAnteilLabel.AutoSize = true;
            this.umsatzAnteilLabel.Location = new System.Drawing.Point(-3, 31);
            this.umsatzAnteilLabel.Name = "umsatzAnteilLabel";
            this.umsatzAnteilLabel.Size = new System.Drawing.Size(148, 13);
            this.umsatzAnteilLabel.TabIndex = 4;
            this.umsatzAnteilLabel.Text = "Umsatzanteil voller Steuersatz";
            // 
            // kontoUmsaetze1Button
            // 
            this.kontoUmsaetze1Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoUmsaetze1Button.Location = new System.Drawing.Point(401, 0);
            this.kontoUmsaetze1Button.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.kontoUmsaetze1Button.Name = "kontoUmsaetze1Button";
            this.kontoUmsaetze1Button.Size = new System.Drawing.Size(25, 23);
            this.kontoUmsaetze1Button.TabIndex = 3;
            this.kontoUmsaetze1Button.Text = "...";
            this.toolTip1.SetToolTip(this.kontoUmsaetze1Button, "Konto Kassenbericht für \'Umsätze verminderter Steuersatz\' auswählen");
            this.kontoUmsaetze1Button.UseVisualStyleBackColor = true;
            this.kontoUmsaetze1Button.Click += new System.EventHandler(this.kontoKassenberichtButton_Click);
            // 
            // kontokbumsaetze1TextBox1
            // 
            this.kontokbumsaetze1TextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbumsaetze1TextBox1.Location = new System.Drawing.Point(248, 2);
            this.kontokbumsaetze1TextBox1.Name = "kontokbumsaetze1TextBox1";
            this.kontokbumsaetze1TextBox1.ReadOnly = true;
            this.kontokbumsaetze1TextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontokbumsaetze1TextBox1.TabIndex = 2;
            this.kontokbumsaetze1TextBox1.TabStop = false;
            // 
            // kontokbumsaetze1TextBox
            // 
            this.kontokbumsaetze1TextBox.Location = new System.Drawing.Point(192, 2);
            this.kontokbumsaetze1TextBox.Name = "kontokbumsaetze1TextBox";
            this.kontokbumsaetze1TextBox.ReadOnly = true;
            this.kontokbumsaetze1TextBox.Size = new System.Drawing.Size(50, 20);
            this.kontokbumsaetze1TextBox.TabIndex = 1;
            this.kontokbumsaetze1TextBox.TabStop = false;
            this.kontokbumsaetze1TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kontokbumsaetze1Label
            // 
            this.kontokbumsaetze1Label.AutoSize = true;
            this.kontokbumsaetze1Label.Location = new System.Drawing.Point(-3, 5);
            this.kontokbumsaetze1Label.Name = "kontokbumsaetze1Label";
            this.kontokbumsaetze1Label.Size = new System.Drawing.Size(161, 13);
            this.kontokbumsaetze1Label.TabIndex = 0;
            this.kontokbumsaetze1Label.Text = "Konto Umsätze verm. Steuersatz";
            // 
            // kontoRechnungenButton
            // 
            this.kontoRechnungenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoRechnungenButton.Location = new System.Drawing.Point(401, 182);
            this.kontoRechnungenButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.kontoRechnungenButton.Name = "kontoRechnungenButton";
            this.kontoRechnungenButton.Size = new System.Drawing.Size(25, 23);
            this.kontoRechnungenButton.TabIndex = 17;
            this.kontoRechnungenButton.Text = "...";
            this.toolTip1.SetToolTip(this.kontoRechnungenButton, "Konto Kassenbericht für \'Bereits versteuerte Rechnungen\' auswählen");
            this.kontoRechnungenButton.UseVisualStyleBackColor = true;
            this.kontoRechnungenButton.Click += new System.EventHandler(this.kontoKassenberichtButton_Click);
            // 
            // kontoBareinlagenButton
            // 
            this.kontoBareinlagenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBareinlagenButton.Location = new System.Drawing.Point(401, 156);
            this.kontoBareinlagenButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.kontoBareinlagenButton.Name = "kontoBareinlagenButton";
            this.kontoBareinlagenButton.Size = new System.Drawing.Size(25, 23);
            this.kontoBareinlagenButton.TabIndex = 13;
            this.kontoBareinlagenButton.Text = "...";
            this.toolTip1.SetToolTip(this.kontoBareinlagenButton, "Konto Kassenbericht für \'Bareinlagen\' auswählen");
            this.kontoBareinlagenButton.UseVisualStyleBackColor = true;
            this.kontoBareinlagenButton.Click += new System.EventHandler(this.kontoKassenberichtButton_Click);
            // 
            // kontoBarentnahmenButton
            // 
            this.kontoBarentnahmenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBarentnahmenButton.Location = new System.Drawing.Point(401, 130);
            this.kontoBarentnahmenButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.kontoBarentnahmenButton.Name = "kontoBarentnahmenButton";
            this.kontoBarentnahmenButton.Size = new System.Drawing.Size(25, 23);
            this.kontoBarentnahmenButton.TabIndex = 9;
            this.kontoBarentnahmenButton.Text = "...";
            this.toolTip1.SetToolTip(this.kontoBarentnahmenButton, "Konto Kassenbericht für \'Barentnahmen\' auswählen");
            this.kontoBarentnahmenButton.UseVisualStyleBackColor = true;
            this.kontoBarentnahmenButton.Click += new System.EventHandler(this.kontoKassenberichtButton_Click);
            // 
            // kontokbrechnungenTextBox1
            // 
            this.kontokbrechnungenTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbrechnungenTextBox1.Location = new System.Drawing.Point(248, 184);
            this.kontokbrechnungenTextBox1.Name = "kontokbrechnungenTextBox1";
            this.kontokbrechnungenTextBox1.ReadOnly = true;
            this.kontokbrechnungenTextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontokbrechnungenTextBox1.TabIndex = 16;
            this.kontokbrechnungenTextBox1.TabStop = false;
            // 
            // kontokbrechnungenTextBox
            // 
            this.kontokbrechnungenTextBox.Location = new System.Drawing.Point(192, 184);
            this.kontokbrechnungenTextBox.Name = "kontokbrechnungenTextBox";
            this.kontokbrechnungenTextBox.ReadOnly = true;
            this.kontokbrechnungenTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontokbrechnungenTextBox.TabIndex = 15;
            this.kontokbrechnungenTextBox.TabStop = false;
            this.kontokbrechnungenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(-3, 187);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(163, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Konto bereits verst. Rechnungen";
            // 
            // kontokbbareinlagenTextBox1
            // 
            this.kontokbbareinlagenTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbbareinlagenTextBox1.Location = new System.Drawing.Point(248, 158);
            this.kontokbbareinlagenTextBox1.Name = "kontokbbareinlagenTextBox1";
            this.kontokbbareinlagenTextBox1.ReadOnly = true;
            this.kontokbbareinlagenTextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontokbbareinlagenTextBox1.TabIndex = 12;
            this.kontokbbareinlagenTextBox1.TabStop = false;
            // 
            // kontokbbareinlagenTextBox
            // 
            this.kontokbbareinlagenTextBox.Location = new System.Drawing.Point(192, 158);
            this.kontokbbareinlagenTextBox.Name = "kontokbbareinlagenTextBox";
            this.kontokbbareinlagenTextBox.ReadOnly = true;
            this.kontokbbareinlagenTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontokbbareinlagenTextBox.TabIndex = 11;
            this.kontokbbareinlagenTextBox.TabStop = false;
            this.kontokbbareinlagenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(-3, 161);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(94, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Konto Bareinlagen";
            // 
            // kontokbbarentnahmenTextBox1
            // 
            this.kontokbbarentnahmenTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbbarentnahmenTextBox1.Location = new System.Drawing.Point(248, 132);
            this.kontokbbarentnahmenTextBox1.Name = "kontokbbarentnahmenTextBox1";
            this.kontokbbarentnahmenTextBox1.ReadOnly = true;
            this.kontokbbarentnahmenTextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontokbbarentnahmenTextBox1.TabIndex = 8;
            this.kontokbbarentnahmenTextBox1.TabStop = false;
            // 
            // kontokbbarentnahmenTextBox
            // 
            this.kontokbbarentnahmenTextBox.Location = new System.Drawing.Point(192, 132);
            this.kontokbbarentnahmenTextBox.Name = "kontokbbarentnahmenTextBox";
            this.kontokbbarentnahmenTextBox.ReadOnly = true;
            this.kontokbbarentnahmenTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontokbbarentnahmenTextBox.TabIndex = 7;
            this.kontokbbarentnahmenTextBox.TabStop = false;
            this.kontokbbarentnahmenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(-3, 135);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Konto Barentnahmen";
            // 
            // kontoBetriebsausgabenButton
            // 
            this.kontoBetriebsausgabenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBetriebsausgabenButton.Location = new System.Drawing.Point(401, 104);
            this.kontoBetriebsausgabenButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.kontoBetriebsausgabenButton.Name = "kontoBetriebsausgabenButton";
            this.kontoBetriebsausgabenButton.Size = new System.Drawing.Size(25, 23);
            this.kontoBetriebsausgabenButton.TabIndex = 5;
            this.kontoBetriebsausgabenButton.Text = "...";
            this.toolTip1.SetToolTip(this.kontoBetriebsausgabenButton, "Konto Kassenbericht für \'Betriebsausgaben\' auswählen");
            this.kontoBetriebsausgabenButton.UseVisualStyleBackColor = true;
            this.kontoBetriebsausgabenButton.Click += new System.EventHandler(this.kontoKassenberichtButton_Click);
            // 
            // kontokbbetriebsausgabenTextBox1
            // 
            this.kontokbbetriebsausgabenTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbbetriebsausgabenTextBox1.Location = new System.Drawing.Point(248, 106);
            this.kontokbbetriebsausgabenTextBox1.Name = "kontokbbetriebsausgabenTextBox1";
            this.kontokbbetriebsausgabenTextBox1.ReadOnly = true;
            this.kontokbbetriebsausgabenTextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontokbbetriebsausgabenTextBox1.TabIndex = 4;
            this.kontokbbetriebsausgabenTextBox1.TabStop = false;
            // 
            // kontokbbetriebsausgabenTextBox
            // 
            this.kontokbbetriebsausgabenTextBox.Location = new System.Drawing.Point(192, 106);
            this.kontokbbetriebsausgabenTextBox.Name = "kontokbbetriebsausgabenTextBox";
            this.kontokbbetriebsausgabenTextBox.ReadOnly = true;
            this.kontokbbetriebsausgabenTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontokbbetriebsausgabenTextBox.TabIndex = 3;
            this.kontokbbetriebsausgabenTextBox.TabStop = false;
            this.kontokbbetriebsausgabenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(-3, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(123, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Konto Betriebsausgaben";
            // 
            // kontoUmsaetzeButton
            // 
            this.kontoUmsaetzeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoUmsaetzeButton.Location = new System.Drawing.Point(401, 0);
            this.kontoUmsaetzeButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.kontoUmsaetzeButton.Name = "kontoUmsaetzeButton";
            this.kontoUmsaetzeButton.Size = new System.Drawing.Size(25, 23);
            this.kontoUmsaetzeButton.TabIndex = 3;
            this.kontoUmsaetzeButton.Text = "...";
            this.toolTip1.SetToolTip(this.kontoUmsaetzeButton, "Konto Kassenbericht für \'Umsätze voller Steuersatz\' auswählen");
            this.kontoUmsaetzeButton.UseVisualStyleBackColor = true;
            this.kontoUmsaetzeButton.Click += new System.EventHandler(this.kontoKassenberichtButton_Click);
            // 
            // kontokbumsaetzeTextBox1
            // 
            this.kontokbumsaetzeTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbumsaetzeTextBox1.Location = new System.Drawing.Point(248, 2);
            this.kontokbumsaetzeTextBox1.Name = "kontokbumsaetzeTextBox1";
            this.kontokbumsaetzeTextBox1.ReadOnly = true;
            this.kontokbumsaetzeTextBox1.Size = new System.Drawing.Size(147, 20);
            this.kontokbumsaetzeTextBox1.TabIndex = 2;
            this.kontokbumsaetzeTextBox1.TabStop = false;
            // 
            // kontokbumsaetzeTextBox
            // 
            this.kontokbumsaetzeTextBox.Location = new System.Drawing.Point(192, 2);
            this.kontokbumsaetzeTextBox.Name = "kontokbumsaetzeTextBox";
            this.kontokbumsaetzeTextBox.ReadOnly = true;
            this.kontokbumsaetzeTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontokbumsaetzeTextBox.TabIndex = 1;
            this.kontokbumsaetzeTextBox.TabStop = false;
            this.kontokbumsaetzeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kontokbumsaetzeLabel
            // 
            this.kontokbumsaetzeLabel.AutoSize = true;
            this.kontokbumsaetzeLabel.Location = new System.Drawing.Point(-3, 5);
            this.kontokbumsaetzeLabel.Name = "kontokbumsaetzeLabel";
            this.kontokbumsaetzeLabel.Size = new System.Drawing.Size(160, 13);
            this.kontokbumsaetzeLabel.TabIndex = 0;
            this.kontokbumsaetzeLabel.Text = "Konto Umsätze voller Steuersatz";
            // 
            // torderelExportCheckBox
            // 
            this.torderelExportCheckBox.AutoSize = true;
            this.torderelExportCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.torderelExportCheckBox.Location = new System.Drawing.Point(198, 194);
            this.torderelExportCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.torderelExportCheckBox.Name = "torderelExportCheckBox";
            this.torderelExportCheckBox.Size = new System.Drawing.Size(15, 14);
            this.torderelExportCheckBox.TabIndex = 23;
            this.toolTip1.SetToolTip(this.torderelExportCheckBox, "Diese Einstellung wird nur benötigt, wenn die Finanzbuchhaltung nicht mit vallalia erf" +
        "olgt.");
            this.torderelExportCheckBox.UseVisualStyleBackColor = true;
            this.torderelExportCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // kontoUmsaetzeDelButton
            // 
            this.kontoUmsaetzeDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoUmsaetzeDelButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.kontoUmsaetzeDelButton.Location = new System.Drawing.Point(426, 0);
            this.kontoUmsaetzeDelButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.kontoUmsaetzeDelButton.Name = "kontoUmsaetzeDelButton";
            this.kontoUmsaetzeDelButton.Size = new System.Drawing.Size(25, 23);
            this.kontoUmsaetzeDelButton.TabIndex = 7;
            this.toolTip1.SetToolTip(this.kontoUmsaetzeDelButton, "Konto Kassenbericht für \'Umsätze voller Steuersatz\' entfernen");
            this.kontoUmsaetzeDelButton.UseVisualStyleBackColor = true;
            this.kontoUmsaetzeDelButton.Click += new System.EventHandler(this.kontoKassenberichtDelButton_Click);
            // 
            // kontoUmsaetze1DelButton
            // 
            this.kontoUmsaetze1DelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoUmsaetze1DelButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.kontoUmsaetze1DelButton.Location = new System.Drawing.Point(426, 0);
            this.kontoUmsaetze1DelButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.kontoUmsaetze1DelButton.Name = "kontoUmsaetze1DelButton";
            this.kontoUmsaetze1DelButton.Size = new System.Drawing.Size(25, 23);
            this.kontoUmsaetze1DelButton.TabIndex = 8;
            this.toolTip1.SetToolTip(this.kontoUmsaetze1DelButton, "Konto Kassenbericht für \'Umsätze verminderter Steuersatz\' entfernen");
            this.kontoUmsaetze1DelButton.UseVisualStyleBackColor = true;
            this.kontoUmsaetze1DelButton.Click += new System.EventHandler(this.kontoKassenberichtDelButton_Click);
            // 
            // kontoBetriebsausgabenDelButton
            // 
            this.kontoBetriebsausgabenDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBetriebsausgabenDelButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.kontoBetriebsausgabenDelButton.Location = new System.Drawing.Point(426, 104);
            this.kontoBetriebsausgabenDelButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.kontoBetriebsausgabenDelButton.Name = "kontoBetriebsausgabenDelButton";
            this.kontoBetriebsausgabenDelButton.Size = new System.Drawing.Size(25, 23);
            this.kontoBetriebsausgabenDelButton.TabIndex = 9;
            this.toolTip1.SetToolTip(this.kontoBetriebsausgabenDelButton, "Konto Kassenbericht für \'Betriebsausgaben\' entfernen");
            this.kontoBetriebsausgabenDelButton.UseVisualStyleBackColor = true;
            this.kontoBetriebsausgabenDelButton.Click += new System.EventHandler(this.kontoKassenberichtDelButton_Click);
            // 
            // kontoBarentnahmenDelButton
            // 
            this.kontoBarentnahmenDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBarentnahmenDelButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.kontoBarentnahmenDelButton.Location = new System.Drawing.Point(426, 130);
            this.kontoBarentnahmenDelButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.kontoBarentnahmenDelButton.Name = "kontoBarentnahmenDelButton";
            this.kontoBarentnahmenDelButton.Size = new System.Drawing.Size(25, 23);
            this.kontoBarentnahmenDelButton.TabIndex = 18;
            this.toolTip1.SetToolTip(this.kontoBarentnahmenDelButton, "Konto Kassenbericht für \'Barentnahmen\' entfernen");
            this.kontoBarentnahmenDelButton.UseVisualStyleBackColor = true;
            this.kontoBarentnahmenDelButton.Click += new System.EventHandler(this.kontoKassenberichtDelButton_Click);
            // 
            // kontoBareinlagenDelButton
            // 
            this.kontoBareinlagenDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBareinlagenDelButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.kontoBareinlagenDelButton.Location = new System.Drawing.Point(426, 156);
            this.kontoBareinlagenDelButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.kontoBareinlagenDelButton.Name = "kontoBareinlagenDelButton";
            this.kontoBareinlagenDelButton.Size = new System.Drawing.Size(25, 23);
            this.kontoBareinlagenDelButton.TabIndex = 19;
            this.toolTip1.SetToolTip(this.kontoBareinlagenDelButton, "Konto Kassenbericht für \'Bareinlagen\' entfernen");
            this.kontoBareinlagenDelButton.UseVisualStyleBackColor = true;
            this.kontoBareinlagenDelButton.Click += new System.EventHandler(this.kontoKassenberichtDelButton_Click);
            // 
            // kontoRechnungenDelButton
            // 
            this.kontoRechnungenDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoRechnungenDelButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.kontoRechnungenDelButton.Location = new System.Drawing.Point(426, 182);
            this.kontoRechnungenDelButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.kontoRechnungenDelButton.Name = "kontoRechnungenDelButton";
            this.kontoRechnungenDelButton.Size = new System.Drawing.Size(25, 23);
            this.kontoRechnungenDelButton.TabIndex = 20;
            this.toolTip1.SetToolTip(this.kontoRechnungenDelButton, "Konto Kassenbericht für \'Bereits versteuerte Rechnungen\' entfernen");
            this.kontoRechnungenDelButton.UseVisualStyleBackColor = true;
            this.kontoRechnungenDelButton.Click += new System.EventHandler(this.kontoKassenberichtDelButton_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(3, 63);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(101, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "Mit Konten erfassen";
            // 
            // personenkontenLabel
            // 
            this.personenkontenLabel.AutoSize = true;
            this.personenkontenLabel.Location = new System.Drawing.Point(3, 89);
            this.personenkontenLabel.Name = "personenkontenLabel";
            this.personenkontenLabel.Size = new System.Drawing.Size(145, 13);
            this.personenkontenLabel.TabIndex = 10;
            this.personenkontenLabel.Text = "Mit Personenkonten erfassen";
            // 
            // kostenstellenLabel
            // 
            this.kostenstellenLabel.AutoSize = true;
            this.kostenstellenLabel.Location = new System.Drawing.Point(3, 115);
            this.kostenstellenLabel.Name = "kostenstellenLabel";
            this.kostenstellenLabel.Size = new System.Drawing.Size(158, 13);
            this.kostenstellenLabel.TabIndex = 12;
            this.kostenstellenLabel.Text = "Mit Kostenst./Kostentr. erfassen";
            // 
            // kontenanlageLabel
            // 
            this.kontenanlageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kontenanlageLabel.AutoSize = true;
            this.kontenanlageLabel.Location = new System.Drawing.Point(272, 37);
            this.kontenanlageLabel.Name = "kontenanlageLabel";
            this.kontenanlageLabel.Size = new System.Drawing.Size(108, 13);
            this.kontenanlageLabel.TabIndex = 6;
            this.kontenanlageLabel.Text = "Kontenanlage erlaubt";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 141);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(129, 13);
            this.label18.TabIndex = 14;
            this.label18.Text = "Belegnummer monatl. neu";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 220);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(118, 13);
            this.label20.TabIndex = 18;
            this.label20.Text = "Erfassen Kassenbericht";
            // 
            // kassenberichtPanel
            // 
            this.kassenberichtPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kassenberichtPanel.Controls.Add(this.kontoRechnungenDelButton);
            this.kassenberichtPanel.Controls.Add(this.kontoBareinlagenDelButton);
            this.kassenberichtPanel.Controls.Add(this.kontoBarentnahmenDelButton);
            this.kassenberichtPanel.Controls.Add(this.kontoBetriebsausgabenDelButton);
            this.kassenberichtPanel.Controls.Add(this.kontokbumsaetzePanel);
            this.kassenberichtPanel.Controls.Add(this.label4);
            this.kassenberichtPanel.Controls.Add(this.kontokbbetriebsausgabenTextBox);
            this.kassenberichtPanel.Controls.Add(this.kontokbbetriebsausgabenTextBox1);
            this.kassenberichtPanel.Controls.Add(this.kontoBetriebsausgabenButton);
            this.kassenberichtPanel.Controls.Add(this.label5);
            this.kassenberichtPanel.Controls.Add(this.kontokbumsaetze1Panel);
            this.kassenberichtPanel.Controls.Add(this.kontokbbarentnahmenTextBox);
            this.kassenberichtPanel.Controls.Add(this.kontokbbarentnahmenTextBox1);
            this.kassenberichtPanel.Controls.Add(this.label6);
            this.kassenberichtPanel.Controls.Add(this.kontokbbareinlagenTextBox);
            this.kassenberichtPanel.Controls.Add(this.kontokbbareinlagenTextBox1);
            this.kassenberichtPanel.Controls.Add(this.label7);
            this.kassenberichtPanel.Controls.Add(this.kontokbrechnungenTextBox);
            this.kassenberichtPanel.Controls.Add(this.kontokbrechnungenTextBox1);
            this.kassenberichtPanel.Controls.Add(this.kontoBarentnahmenButton);
            this.kassenberichtPanel.Controls.Add(this.kontoBareinlagenButton);
            this.kassenberichtPanel.Controls.Add(this.kontoRechnungenButton);
            this.kassenberichtPanel.Location = new System.Drawing.Point(6, 243);
            this.kassenberichtPanel.Name = "kassenberichtPanel";
            this.kassenberichtPanel.Size = new System.Drawing.Size(451, 205);
            this.kassenberichtPanel.TabIndex = 20;
            // 
            // kontokbumsaetzePanel
            // 
            this.kontokbumsaetzePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbumsaetzePanel.Controls.Add(this.kontoUmsaetzeDelButton);
            this.kontokbumsaetzePanel.Controls.Add(this.umsatzAnteilLabel);
            this.kontokbumsaetzePanel.Controls.Add(this.umsatzAnteilTextBox);
            this.kontokbumsaetzePanel.Controls.Add(this.label10);
            this.kontokbumsaetzePanel.Controls.Add(this.kontokbumsaetzeLabel);
            this.kontokbumsaetzePanel.Controls.Add(this.kontokbumsaetzeTextBox);
            this.kontokbumsaetzePanel.Controls.Add(this.kontokbumsaetzeTextBox1);
            this.kontokbumsaetzePanel.Controls.Add(this.kontoUmsaetzeButton);
            this.kontokbumsaetzePanel.Location = new System.Drawing.Point(0, 0);
            this.kontokbumsaetzePanel.Name = "kontokbumsaetzePanel";
            this.kontokbumsaetzePanel.Size = new System.Drawing.Size(451, 48);
            this.kontokbumsaetzePanel.TabIndex = 0;
            // 
            // kontokbumsaetze1Panel
            // 
            this.kontokbumsaetze1Panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontokbumsaetze1Panel.Controls.Add(this.kontoUmsaetze1DelButton);
            this.kontokbumsaetze1Panel.Controls.Add(this.umsatz1AnteilTextBox);
            this.kontokbumsaetze1Panel.Controls.Add(this.kontoUmsaetze1Button);
            this.kontokbumsaetze1Panel.Controls.Add(this.kontokbumsaetze1Label);
            this.kontokbumsaetze1Panel.Controls.Add(this.label11);
            this.kontokbumsaetze1Panel.Controls.Add(this.kontokbumsaetze1TextBox);
            this.kontokbumsaetze1Panel.Controls.Add(this.umsatz1AnteilLabel);
            this.kontokbumsaetze1Panel.Controls.Add(this.kontokbumsaetze1TextBox1);
            this.kontokbumsaetze1Panel.Location = new System.Drawing.Point(0, 52);
            this.kontokbumsaetze1Panel.Name = "kontokbumsaetze1Panel";
            this.kontokbumsaetze1Panel.Size = new System.Drawing.Size(451, 48);
            this.kontokbumsaetze1Panel.TabIndex = 1;
            // 
            // divider2
            // 
            this.divider2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divider2.Location = new System.Drawing.Point(6, 236);
            this.divider2.Name = "divider2";
            this.divider2.Size = new System.Drawing.Size(451, 1);
            this.divider2.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.allgemeinTabPage);
            this.tabControl.Controls.Add(this.anfangsbestandTabPage);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(480, 480);
            this.tabControl.TabIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.Controls.Add(this.torderelExportCheckBox);
            this.allgemeinTabPage.Controls.Add(this.label8);
            this.allgemeinTabPage.Controls.Add(this.eaManuellCheckBox);
            this.allgemeinTabPage.Controls.Add(this.label3);
            this.allgemeinTabPage.Controls.Add(this.kontenanlageCheckBox);
            this.allgemeinTabPage.Controls.Add(this.kostenstellenCheckBox);
            this.allgemeinTabPage.Controls.Add(this.kontenanlageLabel);
            this.allgemeinTabPage.Controls.Add(this.personenkontenCheckBox);
            this.allgemeinTabPage.Controls.Add(this.kostenstellenLabel);
            this.allgemeinTabPage.Controls.Add(this.kassenberichtCheckBox);
            this.allgemeinTabPage.Controls.Add(this.personenkontenLabel);
            this.allgemeinTabPage.Controls.Add(this.mitkontenCheckBox);
            this.allgemeinTabPage.Controls.Add(this.auswahlUnbekanntButton);
            this.allgemeinTabPage.Controls.Add(this.belegnunmmerneuCheckBox);
            this.allgemeinTabPage.Controls.Add(this.kontounbekanntTextBox1);
            this.allgemeinTabPage.Controls.Add(this.kontounbekanntTextBox);
            this.allgemeinTabPage.Controls.Add(this.label2);
            this.allgemeinTabPage.Controls.Add(this.label1);
            this.allgemeinTabPage.Controls.Add(this.zaehlprotokollComboBox);
            this.allgemeinTabPage.Controls.Add(this.label14);
            this.allgemeinTabPage.Controls.Add(this.label18);
            this.allgemeinTabPage.Controls.Add(this.kassenberichtPanel);
            this.allgemeinTabPage.Controls.Add(this.label20);
            this.allgemeinTabPage.Controls.Add(this.divider2);
            this.allgemeinTabPage.Location = new System.Drawing.Point(4, 22);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding(3, 3, 12, 3);
            this.allgemeinTabPage.Size = new System.Drawing.Size(472, 454);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 194);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(118, 13);
            this.label8.TabIndex = 22;
            this.label8.Text = "Export Torderel aktivieren";
            // 
            // eaManuellCheckBox
            // 
            this.eaManuellCheckBox.AutoSize = true;
            this.eaManuellCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.eaManuellCheckBox.Location = new System.Drawing.Point(198, 37);
            this.eaManuellCheckBox.Name = "eaManuellCheckBox";
            this.eaManuellCheckBox.Size = new System.Drawing.Size(15, 14);
            this.eaManuellCheckBox.TabIndex = 9;
            this.eaManuellCheckBox.UseVisualStyleBackColor = true;
            this.eaManuellCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(189, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Einn./Ausg. per Mausklick umschalten";
            // 
            // anfangsbestandTabPage
            // 
            this.anfangsbestandTabPage.Controls.Add(this.nummerLabel);
            this.anfangsbestandTabPage.Controls.Add(this.belegnummerLabel);
            this.anfangsbestandTabPage.Controls.Add(this.anfangsbestandLabel);
            this.anfangsbestandTabPage.Controls.Add(this.kassenberichtseiteTextBox);
            this.anfangsbestandTabPage.Controls.Add(this.label15);
            this.anfangsbestandTabPage.Controls.Add(this.label16);
            this.anfangsbestandTabPage.Controls.Add(this.kassenbuchseiteTextBox);
            this.anfangsbestandTabPage.Controls.Add(this.anfangsbestandTextBox);
            this.anfangsbestandTabPage.Controls.Add(this.seiteLabel);
            this.anfangsbestandTabPage.Controls.Add(this.label21);
            this.anfangsbestandTabPage.Controls.Add(this.belegnummerTextBox);
            this.anfangsbestandTabPage.Controls.Add(this.label22);
            this.anfangsbestandTabPage.Location = new System.Drawing.Point(4, 22);
            this.anfangsbestandTabPage.Name = "anfangsbestandTabPage";
            this.anfangsbestandTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.anfangsbestandTabPage.Size = new System.Drawing.Size(472, 454);
            this.anfangsbestandTabPage.TabIndex = 1;
            this.anfangsbestandTabPage.Text = "Anfangsbestand";
            this.anfangsbestandTabPage.UseVisualStyleBackColor = true;
            // 
            // nummerLabel
            // 
            this.nummerLabel.AutoSize = true;
            this.nummerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nummerLabel.Location = new System.Drawing.Point(6, 159);
            this.nummerLabel.Name = "nummerLabel";
            this.nummerLabel.Size = new System.Drawing.Size(219, 13);
            this.nummerLabel.TabIndex = 21;
            this.nummerLabel.Text = "Nummer des letzten Kassenberichtes:";
            // 
            // belegnummerLabel
            // 
            this.belegnummerLabel.AutoSize = true;
            this.belegnummerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.belegnummerLabel.Location = new System.Drawing.Point(6, 71);
            this.belegnummerLabel.Name = "belegnummerLabel";
            this.belegnummerLabel.Size = new System.Drawing.Size(125, 13);
            this.belegnummerLabel.TabIndex = 20;
            this.belegnummerLabel.Text = "Letzte Belegnummer:";
            // 
            // anfangsbestandLabel
            // 
            this.anfangsbestandLabel.AutoSize = true;
            this.anfangsbestandLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.anfangsbestandLabel.Location = new System.Drawing.Point(6, 9);
            this.anfangsbestandLabel.Name = "anfangsbestandLabel";
            this.anfangsbestandLabel.Size = new System.Drawing.Size(102, 13);
            this.anfangsbestandLabel.TabIndex = 19;
            this.anfangsbestandLabel.Text = "Anfangsbestand:";
            // 
            // kassenberichtseiteTextBox
            // 
            this.kassenberichtseiteTextBox.Location = new System.Drawing.Point(383, 156);
            this.kassenberichtseiteTextBox.Name = "kassenberichtseiteTextBox";
            this.kassenberichtseiteTextBox.Size = new System.Drawing.Size(50, 20);
            this.kassenberichtseiteTextBox.TabIndex = 18;
            this.kassenberichtseiteTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.kassenberichtseiteTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.kassenberichtseiteTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.Location = new System.Drawing.Point(6, 175);
            this.label15.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(371, 30);
            this.label15.TabIndex = 17;
            this.label15.Text = "Können nur bearbeitet werden solange im aktuellen Wirtschaftsjahr keine Buchungen" +
    " festgeschrieben sind.";
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.Location = new System.Drawing.Point(6, 25);
            this.label16.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(371, 40);
            this.label16.TabIndex = 10;
            this.label16.Text = "Kann nur bearbeitet werden solange wirtschaftsjahrübergreifend keine ungelöschten" +
    " Buchungen vorhanden sind. Andernfalls wird der Anfangsbestand aus den Vorjahren" +
    " ermittelt.";
            // 
            // kassenbuchseiteTextBox
            // 
            this.kassenbuchseiteTextBox.Location = new System.Drawing.Point(383, 130);
            this.kassenbuchseiteTextBox.Name = "kassenbuchseiteTextBox";
            this.kassenbuchseiteTextBox.Size = new System.Drawing.Size(50, 20);
            this.kassenbuchseiteTextBox.TabIndex = 16;
            this.kassenbuchseiteTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.kassenbuchseiteTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.kassenbuchseiteTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // anfangsbestandTextBox
            // 
            this.anfangsbestandTextBox.Location = new System.Drawing.Point(383, 6);
            this.anfangsbestandTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.anfangsbestandTextBox.Name = "anfangsbestandTextBox";
            this.anfangsbestandTextBox.Size = new System.Drawing.Size(50, 20);
            this.anfangsbestandTextBox.TabIndex = 11;
            this.anfangsbestandTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.anfangsbestandTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.anfangsbestandTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // seiteLabel
            // 
            this.seiteLabel.AutoSize = true;
            this.seiteLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.seiteLabel.Location = new System.Drawing.Point(6, 133);
            this.seiteLabel.Name = "seiteLabel";
            this.seiteLabel.Size = new System.Drawing.Size(152, 13);
            this.seiteLabel.TabIndex = 15;
            this.seiteLabel.Text = "Letzte Seite Kassenbuch:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(433, 9);
            this.label21.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(13, 13);
            this.label21.TabIndex = 12;
            this.label21.Text = "€";
            // 
            // belegnummerTextBox
            // 
            this.belegnummerTextBox.Location = new System.Drawing.Point(383, 68);
            this.belegnummerTextBox.Name = "belegnummerTextBox";
            this.belegnummerTextBox.Size = new System.Drawing.Size(50, 20);
            this.belegnummerTextBox.TabIndex = 14;
            this.belegnummerTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.belegnummerTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.belegnummerTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label22
            // 
            this.label22.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label22.Location = new System.Drawing.Point(6, 87);
            this.label22.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(371, 40);
            this.label22.TabIndex = 13;
            this.label22.Text = "Kann nur bearbeitet werden solange im aktuellen Wirtschaftsjahr keine Buchungen v" +
    "orhanden sind. Andernfalls wird die letzte Belegnummer im aktuellen Wirtschaftsj" +
    "ahr angezeigt.";
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.saveButton.Location = new System.Drawing.Point(336, 498);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "&Speichern";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(417, 498);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Abbre&chen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // EinstellungenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(504, 533);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "EinstellungenDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.kassenberichtPanel.ResumeLayout(false);
            this.kassenberichtPanel.PerformLayout();
            this.kontokbumsaetzePanel.ResumeLayout(false);
            this.kontokbumsaetzePanel.PerformLayout();
            this.kontokbumsaetze1Panel.ResumeLayout(false);
            this.kontokbumsaetze1Panel.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.allgemeinTabPage.PerformLayout();
            this.anfangsbestandTabPage.ResumeLayout(false);
            this.anfangsbestandTabPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
