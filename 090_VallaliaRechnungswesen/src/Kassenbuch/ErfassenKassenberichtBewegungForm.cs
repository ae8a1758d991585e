/*
 * Lets the user enter, correct and delete the cash-report movements of one KassenberichtBewegung
 * kind for a single cash report, using a detail panel above a grid that lists them newest first,
 * with split parts as child rows. OnShown fits the panel and grid columns to the management
 * settings and loads a cloned working copy of the passed-in list, so edits touch only that copy
 * until the caller reads it back through GetBewegungen and GetSumme. Each field is checked in
 * TextBox_Validating, which writes the value into the current movement and publishes it through
 * UpdateBewegung; pressing Enter in the text field commits the movement through BeendenBewegung.
 * Double-clicking a row enters correction mode, where a clone is edited and replaces the entry
 * with the same counter on commit. The fields korrektur, korrekturGeaendert, feldok and init carry
 * state between handlers, and the enabled state of the save and discard buttons serves as the
 * unsaved-changes flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class ErfassenKassenberichtBewegungForm : PositionedForm, System.Windows.Interop.IWin32Window
    {
        /// <summary>
        /// Source of every check, lookup dialog and setting used here; the constructor rejects
        /// null.
        /// </summary>
        KasseBaseManagement management;
        /// <summary>
        /// Supplies the date for the day column and the Endgueltig flag that locks the detail panel
        /// and blocks corrections.
        /// </summary>
        KassenBericht kassenbericht;
        /// <summary>
        /// bewegungenOriginal is the caller's list and is only read when BelegenDaten clones it;
        /// bewegungen is that working clone, used by the grid, the sum, the counter and
        /// GetBewegungen. Entries of another kind are skipped when listing and summing.
        /// </summary>
        List<KassenBerichtBewegung> bewegungen, bewegungenOriginal;
        /// <summary>
        /// The movement shown in the detail panel: a fresh one for new input, or a clone of the
        /// selected row in correction mode. Validating handlers write into it.
        /// </summary>
        KassenBerichtBewegung bewegung;
        /// <summary>
        /// The kind edited here; it selects title and E/A marker, filters grid and sum, and is
        /// passed to the account checks.
        /// </summary>
        KassenberichtBewegung art;
        /// <summary>
        /// In correction mode, the original list entry being corrected, which is also the entry a
        /// delete flags; null otherwise.
        /// </summary>
        KassenBerichtBewegung korrektur;
        /// <summary>
        /// Set by Speichern and never reset, so one save in a session makes the dialog return OK.
        /// </summary>
        bool gespeichert;
        /// <summary>
        /// Sum of Betrag over the non-deleted movements of this kind, as last computed by
        /// BelegenSumme.
        /// </summary>
        decimal summe;
        /// <summary>
        /// feldok is set only by an Enter key press inside the panel and cleared by the next key
        /// press, key up or commit, and it tells the text field's Validating to commit the
        /// movement. init is true while ListBewegung adds rows, so grid_RowColChange ignores those
        /// selection changes.
        /// </summary>
        bool feldok, init;
        /// <summary>
        /// Set once any corrected value differs from the original; it stays set even if the value
        /// is changed back, until the commit resets it.
        /// </summary>
        bool korrekturGeaendert;
        /// <summary>
        /// Shift state caught on key down and consumed on the following key up, where F5 on the
        /// account field uses it.
        /// </summary>
        bool key_shift;

        /// <summary>
        /// management must not be null, and kassenbericht is dereferenced below for its date and
        /// Endgueltig flag, so it must not be null either. The list is only stored; nothing is
        /// loaded until the form is shown.
        /// </summary>
        public ErfassenKassenberichtBewegungForm(KasseBaseManagement management, KassenBericht kassenbericht, KassenberichtBewegung art, List<KassenBerichtBewegung> bewegungen)
        {
            InitializeComponent();
            if (management == null)
            {
                throw new ArgumentNullException("management");
            }
            this.Font = SystemFonts.MessageBoxFont;
            this.management = management;
            this.kassenbericht = kassenbericht;
            this.art = art;
            this.bewegungenOriginal = bewegungen;

            this.bewegung = new KassenBerichtBewegung();
            this.gespeichert = false;
            this.feldok = false;
            this.init = false;
            this.korrekturGeaendert = false;

            // Each kind sets the window title, the sum label and the E/A marker; ListRowData
            // copies the marker text into column 4 of every grid row. A kind not listed keeps the
            // designer defaults.
            switch (art)
            {
                case KassenberichtBewegung.Betriebsausgaben:
                    this.Text = "Erfassen Kassenberichtbewegungen (Betriebsausgaben)";
                    this.label1.Text = "Summe Betriebsausgaben";
                    this.eaTextBox.Text = "A";
                    break;

                case KassenberichtBewegung.Barentnahmen:
                    this.Text = "Erfassen Kassenberichtbewegungen (Barentnahmen)";
                    this.label1.Text = "Summe Barentnahmen";
                    this.eaTextBox.Text = "A";
                    break;

                case KassenberichtBewegung.Bareinlagen:
                    this.Text = "Erfassen Kassenberichtbewegungen (Bareinlagen)";
                    this.label1.Text = "Summe Bareinlagen";
                    this.eaTextBox.Text = "E";
                    break;

                case KassenberichtBewegung.Rechnungen:
                    this.Text = "Erfassen Kassenberichtbewegungen (Bereits versteuerte Rechnungen)";
                    this.label1.Text = "Summe bereits verst. Rechnungen";
                    this.eaTextBox.Text = "E";
                    break;
            }

            // Positionieren in Oberer Zeile
            summeTextBox.Left = label1.Left + label1.Width + label1.Margin.Right + summeTextBox.Margin.Left;
            // The sum box follows the label plus both margins, e.g. 12 + 130 + 3 + 3 = 148 with
            // the designer label, and the euro sign then sits flush at 148 + 54 = 202.
            label15.Left = summeTextBox.Left + summeTextBox.Width;

            // Datum anzeigen
            this.tagTextBox.Text = this.kassenbericht.Datum.ToString("dd.MM.");

            // Wenn endgültig dann festschreiben
            this.panel2.Enabled = !this.kassenbericht.Endgueltig;
        }

        /// <summary>
        /// BelegenForm hides the columns and fields that the settings switch off, then BelegenDaten
        /// loads the clone, lists it and prepares an empty movement.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            BelegenForm();
            BelegenDaten();
        }

        /// <summary>
        /// An enabled save button means there are unsaved changes. Yes runs Speichern and keeps the
        /// form open if it fails, Cancel keeps it open, and No disables both buttons and lets the
        /// form close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (this.speichernToolStripButton.Enabled)
            {
                var dr = MessageBox.Show(this, "Es wurden Änderungen vorgenommen die noch nicht gespeichert sind. Möchten Sie diese Änderungen vor dem Beenden des Programms speichern?", "Änderungen speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    if (!Speichern())
                    {
                        e.Cancel = true;
                    }
                }
                else if (dr == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else
                {
                    UpdateStatus(false);
                }
            }
        }

        /// <summary>
        /// Because gespeichert is never reset, a save earlier in the session yields OK even if
        /// later edits were dropped with No on closing.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (gespeichert)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
        
        /// <summary>
        /// key_shift stays set until the next key up, so the key up of F5 pressed with Shift still
        /// sees it. The keypad minus inside the panel is suppressed and turned into Shift+Tab, so
        /// it steps back one field instead of typing a sign.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Shift gedrückt speicher (wird benötigt um Kontosuche umzukehren
            if (e.Shift)
            {
                key_shift = true;
            }

            // Subtract abfangen im Detailpanel und auf Shift-Tab umswitchen
            if (e.KeyCode == Keys.Subtract && this.ActiveControl.Parent == panel2)
            {
                SendKeys.Send("+{TAB}");
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// feldok is cleared on every key press, so only an Enter pressed just now counts. Enter in
        /// a panel field is swallowed and replaced by a Tab, whose focus change runs Validating for
        /// the field being left.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            feldok = false;
            if (this.ActiveControl.Parent == panel2)
            {
                switch (e.KeyChar)
                {
                    case '\r':
                        feldok = true;
                        e.Handled = true;
                        // On the account field: a valid account turns split mode off; an invalid
                        // entry with split mode on opens the split-parts dialog for the current
                        // movement, and cancelling it returns without the Tab so focus stays;
                        // otherwise a non-empty entry is searched and the found account's number
                        // replaces the text. If the search finds nothing, the Tab still follows
                        // and Validating reports the entry.
                        if (this.ActiveControl == kontoTextBox)
                        {
                            IKontoSimple konto;
                            string errorMessage;
                            if (management.CheckKonto(kontoTextBox.Text, false, art, out konto, out errorMessage))
                            {
                                if (splittCheckBox.Checked)
                                {
                                    splittCheckBox.Checked = false;
                                }
                            }
                            else if (splittCheckBox.Checked)
                            {
                                using (var f = new TeilbewegungenDialog(management, kassenbericht, bewegung))
                                {
                                    if (f.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                                    {
                                        return;
                                    }
                                }
                            }
                            else if (!string.IsNullOrEmpty(kontoTextBox.Text) &&  management.FindKonto(this, kontoTextBox.Text, ref konto))
                            {
                                kontoTextBox.Text = konto.DisplayNummer;
                            }
                        }
                        // Focus Control weiterschalten
                        SendKeys.Send("{TAB}");
                        break;

                    // Typing s on the split button turns split mode on and moves to the next
                    // field; on other controls the s is left alone.
                    case 's':   // Auto-Teile einschalten
                        if (this.ActiveControl == splittCheckBox)
                        {
                            splittCheckBox.Checked = true;
                            SendKeys.Send("{TAB}");
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Clears feldok and consumes the stored Shift state, so each key up starts clean. These
        /// keys act only while focus is inside the detail panel.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            feldok = false;
            bool shift = key_shift;
            key_shift = false;

            if (this.ActiveControl.Parent == panel2)
            {
                switch (e.KeyCode)
                {
                    // Escape triggers the discard button, which asks before reloading everything.
                    case Keys.Escape:
                        verwerfenToolStripButton.PerformClick();
                        e.Handled = true;
                        break;

                    // F3 on the tax-key field: for a valid key with a non-zero id,
                    // CalcBruttobetrag runs on the last validated amount in bewegung, and its
                    // result replaces both the amount text and bewegung.Betrag. Typed but
                    // unvalidated amount text is not used.
                    case Keys.F3:
                        if (this.ActiveControl == stschlTextBox)
                        {
                            long pStId;
                            int schluessel;
                            string fehlermeldung;
                            if (management.CheckSteuerschluessel(stschlTextBox.Text, out pStId, out schluessel, out fehlermeldung)
                                && pStId != 0)
                            {
                                decimal? netto = management.CalcBruttobetrag(bewegung.Betrag, pStId, 0, bewegung.GegenkontoId);

                                if (netto.HasValue)
                                {
                                    betragTextBox.Text = netto.Value.ToString("#,###,##0.00");
                                    bewegung.Betrag = netto.Value;
                                }
                            }
                        }
                        e.Handled = true;
                        break;

                    // F4 and F6 are accepted but do nothing and are not marked handled.
                    case Keys.F4:
                    case Keys.F6:
                        break;

                    // F5 opens the lookup for the focused field. For the account, a valid entry is
                    // just normalized to its display number; otherwise the search opens empty, or
                    // with the typed text when Shift was held. With split parts the account field
                    // ignores F5.
                    case Keys.F5:
                        if (this.ActiveControl == kontoTextBox)
                        {
                            if (!bewegung.ContainsTeilbewegungen)
                            {
                                IKontoSimple konto;
                                string fehlermeldung;
                                if (management.CheckKonto(kontoTextBox.Text, false, art, out konto, out fehlermeldung)
                                        || management.FindKonto(this, shift ? kontoTextBox.Text : null, ref konto))
                                {
                                    kontoTextBox.Text = konto.DisplayNummer;
                                }
                            }
                        }
                        else if (this.ActiveControl == stschlTextBox)
                        {
                            // The check resolves the typed key to an id that preselects the
                            // dialog; the typed text is passed as search text only when no id was
                            // found.
                            long pStId;
                            int schluessel;
                            string fehlermeldung;
                            management.CheckSteuerschluessel(stschlTextBox.Text, out pStId, out schluessel, out fehlermeldung);
                            int schl;
                            if (management.ShowDialogSteuerschluessel(this, pStId == 0 ? this.stschlTextBox.Text : null, ref pStId, out schl))
                            {
                                stschlTextBox.Text = schl.ToString();
                            }
                        }
                        else if (this.ActiveControl == solmerexTextBox)
                        {
                            // Same pattern for cost centres (false) and, below, cost carriers
                            // (true): a resolved id preselects, unresolved text becomes the search
                            // term, and the chosen number replaces the field.
                            long pSolmerexId;
                            string fehlermeldung;
                            long schluessel;
                            management.CheckSolmerexKtr(solmerexTextBox.Text, false, 0, out pSolmerexId, out schluessel, out fehlermeldung);
                            long solmerexId;
                            if (management.ShowDialogKostenstelleTraeger(this, false, pSolmerexId == 0 ? this.solmerexTextBox.Text : null, ref pSolmerexId, out solmerexId))
                            {
                                solmerexTextBox.Text = solmerexId.ToString();
                            }
                        }
                        else if (this.ActiveControl == ktrTextBox)
                        {
                            long pSolmerexId;
                            string fehlermeldung;
                            long schluessel;
                            management.CheckSolmerexKtr(ktrTextBox.Text, true, 0, out pSolmerexId, out schluessel, out fehlermeldung);
                            long solmerexId;
                            if (management.ShowDialogKostenstelleTraeger(this, true, pSolmerexId == 0 ? this.ktrTextBox.Text : null, ref pSolmerexId, out solmerexId))
                            {
                                ktrTextBox.Text = solmerexId.ToString();
                            }
                        }
                        else if (this.ActiveControl == textTextBox)
                        {
                            string errorMessage;
                            // The text-module dialog may change bewegung, including
                            // TextbausteinId; on success the returned string, here named
                            // errorMessage, becomes the field text, and the remove-module label
                            // shows while a module id is set.
                            if (management.CheckShowDialogTextbausteine(bewegung, this.kassenbericht.Datum, this.textTextBox.Text, true, true, out errorMessage))
                            {
                                textTextBox.Text = errorMessage;
                            }
                            textbausteinLabel.Visible = (bewegung.TextbausteinId > 0);
                        }
                        e.Handled = true;
                        break;

                    // F7 and F8 step to the previous or next tab stop without wrapping; F7 does
                    // nothing on the amount field and F8 does nothing on the text field.
                    case Keys.F7:
                        if (this.ActiveControl != betragTextBox)
                        {
                            this.SelectNextControl(this.ActiveControl, false, true, true, false);
                        }
                        e.Handled = true;
                        break;

                    case Keys.F8:
                        if (this.ActiveControl != textTextBox)
                        {
                            this.SelectNextControl(this.ActiveControl, true, true, true, false);
                        }
                        e.Handled = true;
                        break;

                    // F9 drops the current input, leaves correction mode if active and starts a
                    // fresh movement; edits not yet committed are lost.
                    case Keys.F9:
                        if (korrektur != null)
                        {
                            BeendenKorrektur();
                        }
                        BelegenNeueBewegung();
                        e.Handled = true;
                        break;

                    // Ctrl+L flags the corrected movement as deleted after confirmation; outside
                    // correction mode it does nothing.
                    case Keys.L:
                        if (e.Control && korrektur != null)
                        {
                            StartLoeschen();
                        }
                        e.Handled = true;
                        break;
                }
            }           
        }

        #region Events

        private void panel2_Enter(object sender, EventArgs e)
        {
            // Windows setzt beim Klick auf Detailpanel den Focus auf das letzte aktive Control, deshalb auf 
            // jeden Fall Bewegung senden (Transaktionsliste soll auch bei Klick auf Panel immer Korrekt geupdated
            // werden.
            UpdateBewegung(this.bewegung);
        }

        /// <summary>
        /// Closes only when Speichern succeeds; the close then skips the unsaved prompt because
        /// Speichern has disabled the save button.
        /// </summary>
        private void speichernToolStripButton_Click(object sender, EventArgs e)
        {
            if (Speichern())
            {
                this.Close();
            }
        }

        /// <summary>
        /// After confirmation, reloads a new clone of the original list, so all edits including
        /// deletions are dropped and both buttons are disabled again.
        /// </summary>
        private void verwerfenToolStripButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Möchten Sie wirklich alle Änderungen verwerfen?", "Verwerfen Änderungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                BelegenDaten();
            }
        }

        private void tagTextBox_MouseHover(object sender, EventArgs e)
        {
            this.toolTip1.SetToolTip(tagTextBox, this.kassenbericht.Datum.ToString("dddd dd.MM.yyyy"));
        }

        /// <summary>
        /// Reads the stored id in bewegung, so the tooltip reflects the last validated key; an
        /// empty or "0" number leaves any previous tooltip in place.
        /// </summary>
        private void stschlTextBox_MouseHover(object sender, EventArgs e)
        {
            string[] stschl = management.GetSteuerschluesselFuerAnzeige(bewegung.SteuerschluesselId);
            if (!string.IsNullOrEmpty(stschl[0]) && stschl[0] != "0")
            {
                this.toolTip1.SetToolTip(stschlTextBox, stschl[0] + " " + stschl[1]);
            }
        }

        /// <summary>
        /// Same as the tax-key tooltip, based on the stored offset account id.
        /// </summary>
        private void kontoTextBox_MouseHover(object sender, EventArgs e)
        {
            string[] konto = management.GetKontoFuerAnzeige(bewegung.GegenkontoId);
            if (!string.IsNullOrEmpty(konto[0]) && konto[0] != "0")
            {
                this.toolTip1.SetToolTip(kontoTextBox, konto[0] + " " + konto[1]);
            }
        }

        private void solmerexTextBox_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A final report rejects corrections with a message; its detail panel is already disabled
        /// by the constructor.
        /// </summary>
        private void grid_DoubleClick(object sender, EventArgs e)
        {
            if (SelectedBewegung != null)
            {
                if (kassenbericht.Endgueltig)
                {
                    MessageBox.Show(this, "Der Kassenbericht für den " + kassenbericht.Datum.ToShortDateString() + " wurde bereits als 'Endgültig' gekennzeichnet.", "Erfassungen bearbeiten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    StartKorrektur();
                }
            }
        }

        /// <summary>
        /// init blocks this while rows are being added, and in correction mode the panel's movement
        /// is kept. Otherwise the selected movement, or an empty one when no data row is selected,
        /// is published through UpdateBewegung; the panel fields and bewegung are not changed.
        /// </summary>
        private void grid_RowColChange(object sender, EventArgs e)
        {
            // Wenn Grid nicht im Korrektur-Modus ist und das Grid den Focus hat, dann muss das Detailpanel immer in Senkung gesetzt werden
            if (korrektur == null && this.ActiveControl == grid && !init)
            {
                KassenBerichtBewegung kasbew = SelectedBewegung;
                if (kasbew == null)
                {
                    kasbew = new KassenBerichtBewegung();
                }
                UpdateBewegung(kasbew);
            }
        }

        /// <summary>
        /// The tooltip is cleared first so text from an earlier cell does not linger; row 0 is the
        /// header. Columns 5 to 8 hold tax key, account, cost centre and cost carrier; other
        /// columns leave the text empty and get no tooltip. Split child rows work too, since they
        /// carry their part as UserData.
        /// </summary>
        private void grid_MouseHoverCell(object sender, EventArgs e)
        {
            this.toolTip1.SetToolTip(grid, "");
            int mouserow = grid.MouseRow;
            int mousecol = grid.MouseCol;
            if (mouserow > 0)
            {
                string[] text = new string[] { "", "" };

                KassenBerichtBewegung g = grid.Rows[mouserow].UserData as KassenBerichtBewegung;
                if (g != null)
                {
                    if (mousecol == 5)
                    {
                        text = management.GetSteuerschluesselFuerAnzeige(g.SteuerschluesselId);
                    }
                    else if (mousecol == 6)
                    {
                        text = management.GetKontoFuerAnzeige(g.GegenkontoId);
                    }
                    else if (mousecol == 7)
                    {
                        text = management.GetSolmerexKtrFuerAnzeige(g.KostenstelleId, false);
                    }
                    else if (mousecol == 8)
                    {
                        text = management.GetSolmerexKtrFuerAnzeige(g.KostentraegerId, true);
                    }

                    if (!string.IsNullOrEmpty(text[0]) && text[0] != "0")
                    {
                        this.toolTip1.SetToolTip(grid, text[0] + " " + text[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Wired to both Click and Enter, and it switches on the active control's name rather than
        /// the sender. It sets the input mode per field; the account field is skipped once the
        /// movement has split parts.
        /// </summary>
        private void Textbox_Enter(object o, EventArgs e)
        {
            switch (this.ActiveControl.Name)
            {
                case "betragTextBox":
                    KasseBaseManagement.FeldGotFocus(betragTextBox, KasseFeldArtEnum.Decimal);
                    break;

                case "stschlTextBox":
                    KasseBaseManagement.FeldGotFocus(stschlTextBox, KasseFeldArtEnum.Numerisch);
                    break;

                case "kontoTextBox":
                    if (!bewegung.ContainsTeilbewegungen)
                    {
                        KasseBaseManagement.FeldGotFocus(kontoTextBox, KasseFeldArtEnum.Text);
                    }
                    break;

                case "solmerexTextBox":
                    KasseBaseManagement.FeldGotFocus(solmerexTextBox, KasseFeldArtEnum.Numerisch);
                    break;

                case "textTextBox":
                    KasseBaseManagement.FeldGotFocus(textTextBox, KasseFeldArtEnum.Text);
                    break;
            }
        }

        /// <summary>
        /// Runs when a field is left. FeldLostFocus decides first; if it passes, management checks
        /// the text, the normalized value replaces the field and is written to bewegung, and a
        /// failed check shows the message and keeps focus there. Whenever the field is accepted,
        /// the movement is published at the end.
        /// </summary>
        private void TextBox_Validating(object o, CancelEventArgs e)
        {
            TextBox t = (TextBox)o;

            switch (t.Name)
            {
                case "betragTextBox":
                    e.Cancel = KasseBaseManagement.FeldLostFocus(t, KasseFeldArtEnum.Decimal);
                    if (!e.Cancel)
                    {
                        decimal betrag;
                        string errorMessage;
                        if (management.CheckBetrag(betragTextBox.Text, out betrag, out errorMessage))
                        {
                            bewegung.Betrag = betrag;
                            // In correction mode each accepted value is compared with the original
                            // entry; one difference is enough to count the correction as changed.
                            if (korrektur != null && bewegung.Betrag != korrektur.Betrag)
                            {
                                korrekturGeaendert = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this, errorMessage, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                    break;

                case "stschlTextBox":
                    e.Cancel = KasseBaseManagement.FeldLostFocus(t, KasseFeldArtEnum.Numerisch);
                    if (!e.Cancel)
                    {
                        long pStId;
                        int schluessel;
                        string errorMessage;
                        if (management.CheckSteuerschluessel(stschlTextBox.Text, out pStId, out schluessel, out errorMessage))
                        {
                            // The field shows the resolved key number and bewegung stores its id.
                            this.stschlTextBox.Text = schluessel.ToString();
                            bewegung.SteuerschluesselId = pStId;
                            if (korrektur != null && bewegung.SteuerschluesselId != korrektur.SteuerschluesselId)
                            {
                                korrekturGeaendert = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this, errorMessage, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                    break;

                case "kontoTextBox":
                    e.Cancel = KasseBaseManagement.FeldLostFocus(t, KasseFeldArtEnum.Text);
                    if (!e.Cancel)
                    {
                        // With split parts the field shows "*" and the movement carries no offset
                        // account of its own; a correction counts as changed when any part
                        // changed.
                        if (bewegung.ContainsTeilbewegungen)
                        {
                            this.kontoTextBox.Text = "*";
                            bewegung.GegenkontoId = 0;
                            if (korrektur != null && bewegung.AnyTeilbewegungChanged)
                            {
                                korrekturGeaendert = true;
                            }
                        }
                        else if (management.CheckKonto(kontoTextBox.Text, true, art, out IKontoSimple konto, out var errorMessage))
                        {
                            // The account can dictate a tax key: CheckKontoSteuerschluessel may
                            // change stschlId, and then both field and movement take the new key,
                            // which also counts for the correction check below.
                            long stschlId = bewegung.SteuerschluesselId;
                            if (management.CheckKontoSteuerschluessel(konto, ref stschlId))
                            {
                                this.stschlTextBox.Text = management.GetSteuerschluesselFuerAnzeige(stschlId)[0];
                                bewegung.SteuerschluesselId = stschlId;
                            }
                            kontoTextBox.Text = konto.DisplayNummer;
                            bewegung.GegenkontoId = konto.Id;
                            if (korrektur != null)
                            {
                                if (bewegung.GegenkontoId != korrektur.GegenkontoId || bewegung.SteuerschluesselId != korrektur.SteuerschluesselId)
                                {
                                    korrekturGeaendert = true;
                                }
                            }
                            // A text module is looked up without search text only while none is
                            // set yet, and its text fills the field on success.
                            if (bewegung.TextbausteinId == 0
                                && management.CheckShowDialogTextbausteine(bewegung, this.kassenbericht.Datum, null, false, true, out var text))
                            {
                                textTextBox.Text = text;
                            }
                            textbausteinLabel.Visible = (bewegung.TextbausteinId > 0);
                        }
                        else
                        {
                            MessageBox.Show(this, errorMessage, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                    break;

                case "solmerexTextBox":
                    e.Cancel = KasseBaseManagement.FeldLostFocus(t, KasseFeldArtEnum.Numerisch);
                    if (!e.Cancel)
                    {
                        // The cost centre check gets the already validated offset account, so the
                        // account has to be confirmed first. The tab order runs Konto (13), then
                        // Solmerex (15), then Ktr (17).
                        if (management.CheckSolmerexKtr(solmerexTextBox.Text, false, bewegung.GegenkontoId, out var pSolmerexId, out var solmerexNr, out var errorMessage))
                        {
                            // The cost centre is checked against the offset account already stored
                            // in bewegung; the field shows the resolved number and bewegung stores
                            // its id.
                            this.solmerexTextBox.Text = solmerexNr.ToString();
                            bewegung.KostenstelleId = pSolmerexId;
                            if (korrektur != null && bewegung.KostenstelleId != korrektur.KostenstelleId)
                            {
                                korrekturGeaendert = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this, errorMessage, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                    break;

                case "ktrTextBox":
                    e.Cancel = KasseBaseManagement.FeldLostFocus(t, KasseFeldArtEnum.Numerisch);
                    if (!e.Cancel)
                    {
                        long pKtrId;
                        long ktrNr;
                        string errorMessage;
                        // The cost carrier is checked the same way against the stored offset
                        // account.
                        if (management.CheckSolmerexKtr(ktrTextBox.Text, true, bewegung.GegenkontoId, out pKtrId, out ktrNr, out errorMessage))
                        {
                            this.ktrTextBox.Text = ktrNr.ToString();
                            bewegung.KostentraegerId = pKtrId;
                            if (korrektur != null && bewegung.KostentraegerId != korrektur.KostentraegerId)
                            {
                                korrekturGeaendert = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this, errorMessage, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                    break;

                case "textTextBox":
                    e.Cancel = KasseBaseManagement.FeldLostFocus(t, KasseFeldArtEnum.Text);
                    if (!e.Cancel)
                    {
                        // The typed text is stored first and replaced only if the module lookup
                        // returns a text.
                        bewegung.Bewegungstext = textTextBox.Text;
                        if (management.CheckShowDialogTextbausteine(bewegung, this.kassenbericht.Datum, textTextBox.Text, false, false, out var text))
                        {
                            bewegung.Bewegungstext = textTextBox.Text = text;
                        }
                        textbausteinLabel.Visible = (bewegung.TextbausteinId > 0);
                        if (korrektur != null && bewegung.Bewegungstext != korrektur.Bewegungstext)
                        {
                            korrekturGeaendert = true;
                        }
                        // Only when the field is left through Enter is the movement committed; a
                        // rejected commit keeps focus here. After a successful commit bewegung is
                        // already the next fresh movement, so the publish below sends that one.
                        if (feldok)
                        {
                            if (!BeendenBewegung())
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                    break;
            }

            if (!e.Cancel)
            {
                this.UpdateBewegung(this.bewegung);
            }
        }

        #endregion
        
        /// <summary>
        /// Removes only the module link; the text in the field and in bewegung stays.
        /// </summary>
        private void textbausteinLabel_Click(object sender, EventArgs e)
        {
            if (bewegung != null)
            {
                bewegung.TextbausteinId = 0;
            }
            textbausteinLabel.Visible = false;
        }

        #region Methods

        /// <summary>
        /// bewegungen must be cloned before anything else, because listing, summing and the new
        /// counter all read it; both buttons end disabled since the copy matches the original.
        /// </summary>
        private void BelegenDaten()
        {
            bewegungen = management.GetCloneKassenBerichtBewegungen(bewegungenOriginal);
            ListBewegungen();
            BelegenSumme();
            BelegenNeueBewegung();
            BelegenBewegungDaten();
            UpdateStatus(false);
        }

        /// <summary>
        /// Hidden fields also lose their tab stop and their grid column. Without accounts the text
        /// field moves into the tax-key slot, e.g. label to 243 and box to 246.
        /// </summary>
        private void BelegenForm()
        {
            if (!management.Einstellungen.MitKonten)
            {
                this.label10.Visible = false;
                this.stschlTextBox.Visible = false;
                this.stschlTextBox.TabStop = false;
                this.grid.Cols["StSchl"].Visible = false;

                this.label11.Visible = false;
                this.kontoTextBox.Visible = false;
                this.kontoTextBox.TabStop = false;
                this.grid.Cols["Konto"].Visible = false;

                this.label16.Visible = false;
                this.solmerexTextBox.Visible = false;
                this.solmerexTextBox.TabStop = false;
                this.grid.Cols["Solmerex"].Visible = false;

                this.label2.Visible = false;
                this.ktrTextBox.Visible = false;
                this.ktrTextBox.TabStop = false;
                this.grid.Cols["Ktr"].Visible = false;

                this.splittCheckBox.Enabled = false;

                this.label12.Left = this.label10.Left;
                this.textTextBox.Left = this.stschlTextBox.Left;
            }
            else
            {
                // With accounts but no cost centres, the text field moves into the cost-centre
                // slot.
                if (!management.Einstellungen.MitKostenstellen)
                {
                    this.label16.Visible = false;
                    this.solmerexTextBox.Visible = false;
                    this.solmerexTextBox.TabStop = false;
                    this.grid.Cols["Solmerex"].Visible = false;

                    this.label12.Left = this.label16.Left;
                    this.textTextBox.Left = this.solmerexTextBox.Left;
                }

                if (!management.EinstellungenMitKostentraeger)
                {
                    this.label2.Visible = false;
                    this.ktrTextBox.Visible = false;
                    this.ktrTextBox.TabStop = false;
                    this.grid.Cols["Ktr"].Visible = false;

                    // If cost centres stay visible the text takes the carrier slot at 411,
                    // otherwise the cost-centre slot at 349.
                    this.label12.Left = management.Einstellungen.MitKostenstellen ? this.label2.Left : this.label16.Left;
                    this.textTextBox.Left = management.Einstellungen.MitKostenstellen ? this.ktrTextBox.Left : this.solmerexTextBox.Left;
                }
            }

            // The text box stretches to 14 pixels short of the panel edge, e.g. 634 - 473 - 14 =
            // 147 at the designer width.
            textTextBox.Width = panel2.Width - textTextBox.Left - 14;
        }

        /// <summary>
        /// Builds an empty movement for this report and kind, publishes it and fills the panel from
        /// it.
        /// </summary>
        private void BelegenNeueBewegung()
        {
            // Neue Transaktion erstellen 
            bewegung = new KassenBerichtBewegung();
            bewegung.KassenberichtId = this.kassenbericht.Id;
            bewegung.Art = this.art;

            // Transaktions-Nr berechnen
            if (bewegungen.Count > 0)
            {
                // The counter follows the last list entry, whatever its kind, e.g. 7 gives 8; an
                // empty list gives 1. It is the last entry, not the highest counter, and the
                // result is cast to short.
                bewegung.Zaehler = (short)(bewegungen[bewegungen.Count - 1].Zaehler + 1);
            }
            else
            {
                bewegung.Zaehler = 1;
            }

            bewegung.SteuerschluesselId = 0;

            if (management.Einstellungen.MitKonten)
            {
                bewegung.GegenkontoId = 0;
                // Wenn SOLL-Versteuerung dann Steuerschlüssel laden
                long pStId;
                int schluessel;
                string fehlermeldung;
                // A default tax key is looked up, by checking null text, only when the
                // Versteuerungsart is Ist; otherwise the key stays 0.
                if (management.Wirtschaftsjahr.Versteuerungsart == Versteuerungsart.Ist)
                {
                    if (management.CheckSteuerschluessel(null, out pStId, out schluessel, out fehlermeldung))
                    {
                        bewegung.SteuerschluesselId = pStId;
                    }
                }
            }
            else
            {
                // Without accounts the offset account is the standard account for this kind.
                bewegung.GegenkontoId = management.GetStandardKontoId(art);
            }

            bewegung.KostenstelleId = 0;

            bewegung.Bewegungstext = "";

            this.UpdateBewegung(bewegung);

            BelegenBewegungDaten();
        }

        /// <summary>
        /// Copies bewegung into the fields; fields of switched-off features are left untouched, and
        /// the cost centre is filled only when both the setting and the Wirtschaftsjahr enable it.
        /// It always clears TextbausteinId, also on a correction clone, and puts focus and input
        /// mode on the amount.
        /// </summary>
        private void BelegenBewegungDaten()
        {
            string[] text = new string[] { "", "" };

            // Einstellungen holen
            zaehlerTextBox.Text = this.bewegung.Zaehler.ToString();
            betragTextBox.Text = this.bewegung.Betrag.ToString("#,###,##0.00");
            splittCheckBox.Checked = this.bewegung.ContainsTeilbewegungen;

            if (management.Einstellungen.MitKonten)
            {
                text = management.GetSteuerschluesselFuerAnzeige(bewegung.SteuerschluesselId);
                stschlTextBox.Text = text[0];
                if (bewegung.ContainsTeilbewegungen)
                {
                    kontoTextBox.Text = "*";
                }
                else
                {
                    text = management.GetKontoFuerAnzeige(bewegung.GegenkontoId);
                    kontoTextBox.Text = text[0];
                }
            }
            if (management.Einstellungen.MitKostenstellen && management.Wirtschaftsjahr.Kostenstellen)
            {
                text = management.GetSolmerexKtrFuerAnzeige(bewegung.KostenstelleId, false);
                solmerexTextBox.Text = text[0];
            }
            if (management.EinstellungenMitKostentraeger)
            {
                text = management.GetSolmerexKtrFuerAnzeige(bewegung.KostentraegerId, true);
                ktrTextBox.Text = text[0];
            }
            this.textTextBox.Text = bewegung.Bewegungstext;

            // Textbaustein-Id entfernen
            bewegung.TextbausteinId = 0;
            textbausteinLabel.Visible = false;

            // Focussieren
            this.ActiveControl = this.betragTextBox;
            KasseBaseManagement.FeldGotFocus(betragTextBox, KasseFeldArtEnum.Decimal);
        }

        /// <summary>
        /// Commits bewegung and returns false, leaving it in the panel, when the account requires a
        /// cost centre that is missing (not checked for split movements) or when the parts do not
        /// add up, e.g. Betrag 100,00 against parts 60,00 + 30,00 = 90,00.
        /// </summary>
        private bool BeendenBewegung()
        {
            feldok = false;

            // Prüfung Kostenstelle, wenn GuV-Konto ausgewählt wurde
            if (!this.bewegung.ContainsTeilbewegungen && bewegung.KostenstelleId == 0 && management.IsKostenstelleRequired(bewegung.GegenkontoId))
            {
                MessageBox.Show(this, "Bewegung für GuV-Konto benötigt eine Kostenstelle.", "Speichern nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            this.bewegung.UpdateTeilbewegungen();
            if (this.bewegung.GetSummeTeilbewegungen() != this.bewegung.Betrag)
            {
                MessageBox.Show(this, "Die Summe der Teilbewegungen entspricht nicht dem Betrag der Bewegung. Bitte prüfen Sie die Teilbewegungen.", "Speichern nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // A new movement is appended, so it becomes the last entry the next counter is taken
            // from, and it always marks the form as changed. A correction replaces the entry with
            // the same counter at its position and marks the form only if something differed.
            if (korrektur == null)
            {
                UpdateStatus(true);
                this.bewegungen.Add(this.bewegung);
            }
            else
            {
                // Zuerst alte Transaktion ersetzen 
                if (korrekturGeaendert)
                {
                    UpdateStatus(true);
                }
                korrekturGeaendert = false;
                int idx = bewegungen.FindIndex(x => x.Zaehler == bewegung.Zaehler);
                bewegungen.RemoveAt(idx);
                bewegungen.Insert(idx, bewegung);
            }

            // The grid and sum are refreshed before correction mode ends and the next fresh
            // movement is prepared.
            ListBewegungen();
            BelegenSumme();
            if (korrektur != null)
            {
                BeendenKorrektur();
            }
            BelegenNeueBewegung();

            return true;
        }

        /// <summary>
        /// Only non-deleted movements of this kind count, e.g. 10,00 + 5,50 plus a deleted 3,00
        /// gives 15,50.
        /// </summary>
        private void BelegenSumme()
        {
            this.summe = 0;
            foreach (KassenBerichtBewegung t in bewegungen)
            {
                if (!t.Geloescht && t.Art == this.art)
                {
                    this.summe += t.Betrag;
                }
            }
            this.summeTextBox.Text = this.summe.ToString("#,###,##0.00");
        }

        /// <summary>
        /// Returns null when no data row is selected (the row index is below the fixed rows); a
        /// split child row returns its part.
        /// </summary>
        private KassenBerichtBewegung SelectedBewegung
        {
            get
            {
                return grid.Row < grid.Rows.Fixed ? null : grid.Rows[grid.Row].UserData as KassenBerichtBewegung;
            }
        }

        /// <summary>
        /// Rebuilds the grid from the working list in reverse, so the newest entry is on top, and
        /// finds the previously selected movement again by its counter. Without a match the first
        /// data row is selected; an empty list leaves only the header.
        /// </summary>
        private void ListBewegungen()
        {
            // SelectedEintrag ermitteln
            KassenBerichtBewegung sb = SelectedBewegung;
            int r = -1;
            grid.Rows.Count = grid.Rows.Fixed;
            var bewegungen = new List<KassenBerichtBewegung>(this.bewegungen);
            // Werte in umgekehrter Reihenfolge dem Grid übergeben
            bewegungen.Reverse();

            foreach (KassenBerichtBewegung b in bewegungen)
            {
                if (b.Art != this.art)
                {
                    continue;
                }

                Row line = ListBewegung(b);

                // Position gegebenenfalls merken
                if (sb != null && sb.Zaehler == b.Zaehler)
                {
                    r = line.Index;
                }
            }

            // Wenn eine Transaktion im Grid vorhanden ist Autosize machen
            if (grid.Rows.Count > grid.Rows.Fixed)
            {
                grid.AutoSizeCols();
                grid.Tree.Show(0);
                grid.Row = r >= grid.Rows.Fixed ? r : grid.Rows.Fixed;
            }
        }
        

        /// <summary>
        /// Adds a level-0 node for the movement and a level-1 node for each part, whose counter
        /// reads parent and part, e.g. "3 / 2". init stays set during the adds so the selection
        /// changes are ignored.
        /// </summary>
        private Row ListBewegung(KassenBerichtBewegung bewegung)
        {
            init = true;
            Row row = grid.Rows.Add();
            row.IsNode = true;
            row.Node.Level = 0;
            row.UserData = bewegung;

            row[1] = kassenbericht.Datum.ToString("dd.MM.");
            row[2] = bewegung.Zaehler.ToString();

            ListRowData(row, bewegung);

            foreach (KassenBerichtBewegung t in bewegung.Teilbewegungen)
            {
                Row row2 = grid.Rows.Add();
                row2.IsNode = true;
                row2.Node.Level = 1;
                row2.UserData = t;

                row2[1] = kassenbericht.Datum.ToString("dd.MM.");
                row2[2] = String.Format("{0} / {1}", bewegung.Zaehler, t.Zaehler);
                ListRowData(row2, t);
            }
            init = false;
            return row;
        }

        /// <summary>
        /// A deleted movement shows only the notice in column 9. Row colour marks the report date
        /// as already covered: the InFibu style wins over Endgueltig when both dates reach it.
        /// </summary>
        private void ListRowData(Row r, KassenBerichtBewegung bewegung)
        {
            if (bewegung.Geloescht)
            {
                r[9] = "Wurde gelöscht!";
            }
            else
            {
                r[3] = bewegung.Betrag;
                r[4] = eaTextBox.Text;
                r[5] = bewegung.SteuerschluesselId > 0 ? management.GetSteuerschluesselFuerAnzeige(bewegung.SteuerschluesselId)[0] : String.Empty;
                if (bewegung.ContainsTeilbewegungen)
                {
                    r[6] = "*";
                }
                else
                {
                    r[6] = management.GetKontoFuerAnzeige(bewegung.GegenkontoId)[0];
                }
                r[7] = bewegung.KostenstelleId > 0 ? management.GetSolmerexKtrFuerAnzeige(bewegung.KostenstelleId, false)[0] : String.Empty;
                r[8] = bewegung.KostentraegerId > 0 ? management.GetSolmerexKtrFuerAnzeige(bewegung.KostentraegerId, true)[0] : String.Empty;
                r[9] = bewegung.Bewegungstext;
            }

            if (management.DatumInFibuBis >= kassenbericht.Datum)
            {
                var cr = grid.GetCellRange(r.Index, grid.Cols.Fixed, r.Index, grid.Cols.Count - 1);
                cr.Style = grid.Styles["InFibu"];
            }
            else if (management.DatumEndgueltigBis >= kassenbericht.Datum)
            {
                var cr = grid.GetCellRange(r.Index, grid.Cols.Fixed, r.Index, grid.Cols.Count - 1);
                cr.Style = grid.Styles["Endgueltig"];
            }
        }

        /// <summary>
        /// Only top-level movements can be corrected; the clone is edited so the original stays
        /// untouched until the commit. Any other selection ends correction mode and starts a fresh
        /// movement.
        /// </summary>
        private void StartKorrektur()
        {
            KassenBerichtBewegung kasbew = SelectedBewegung;
            if (kasbew != null && !kasbew.IsTeilbewegung)
            {
                this.bewegung = (KassenBerichtBewegung)kasbew.Clone();
                korrektur = kasbew;
                korrekturGeaendert = false;
                korrekturPanel.Visible = true;
                UpdateBewegung(this.bewegung);
                BelegenBewegungDaten();
            }
            else
            {
                if (korrektur != null)
                {
                    BeendenKorrektur();
                }
                BelegenNeueBewegung();
            }
        }

        /// <summary>
        /// Only clears the mode and hides the marker; the panel keeps its movement until the caller
        /// loads a new one.
        /// </summary>
        private void BeendenKorrektur()
        {
            korrektur = null;
            korrekturPanel.Visible = false;
        }

        /// <summary>
        /// Flags the original entry deleted; it stays in the list, shown as deleted and left out of
        /// the sum, and the form counts as changed.
        /// </summary>
        private void StartLoeschen()
        {
            if (MessageBox.Show(this, "Soll die ausgewählte Bewegung wirklich gelöscht werden?", "Löschen von Bewegungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                korrektur.Geloescht = true;
                UpdateStatus(true);
                BeendenKorrektur();
                BelegenSumme();
                ListBewegungen();
                BelegenNeueBewegung();
            }
        }

        /// <summary>
        /// Always returns true; it only disables both buttons and sets gespeichert, and the data
        /// reaches the caller through GetBewegungen after closing.
        /// </summary>
        private bool Speichern()
        {
            bool result = true;

            UpdateStatus(false);

            this.gespeichert = true;

            return result;
        }

        /// <summary>
        /// Converts the movement with the report date into a booking and passes it to
        /// management.OnBuchungChanged; the list and grid are not changed.
        /// </summary>
        private void UpdateBewegung(KassenBerichtBewegung _bewegung)
        {
            KassenBuchung buchung = management.ConvertBewegung(kassenbericht.Datum, _bewegung);
            management.OnBuchungChanged(buchung);
        }

        /// <summary>
        /// Both buttons share one state: enabled means unsaved changes exist.
        /// </summary>
        private void UpdateStatus(bool status)
        {
            this.speichernToolStripButton.Enabled = status;
            this.verwerfenToolStripButton.Enabled = status;
        }

        #endregion

        /// <summary>
        /// AutoCheck is off, so clicks toggle split mode only while the movement has no parts; with
        /// parts it stays checked as set by BelegenBewegungDaten.
        /// </summary>
        private void splittCheckBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (!bewegung.ContainsTeilbewegungen)
            {
                splittCheckBox.Checked = !splittCheckBox.Checked;
            }
        }

        #region interface

        /// <summary>
        /// Sum of the non-deleted movements of this kind as last computed.
        /// </summary>
        internal decimal GetSumme()
        {
            return this.summe;
        }

        /// <summary>
        /// Returns the working list itself, including entries flagged deleted and entries of other
        /// kinds.
        /// </summary>
        internal List<KassenBerichtBewegung> GetBewegungen()
        {
            return this.bewegungen;
        }

        #endregion
    }
}
