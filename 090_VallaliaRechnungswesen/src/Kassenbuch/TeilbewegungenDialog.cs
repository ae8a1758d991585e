/*
 * Edits how one cash-book entry (hauptbewegung) is split into part entries. The constructor starts
 * an edit on each existing part. Closing either ends those edits on save, or removes the parts
 * added here and cancels the edits. The input row in eingabePanel edits currentTeilBewegung, which
 * is either a fresh part from CreateTeilbuchung or an existing part picked from the grid for
 * correction. TextBox_Validating writes each checked field straight into it, and Enter in
 * textTextBox adds it. After each add, delete or reset, DisplayBewegung, DisplayList and
 * CalcRestbetrag run in that order to refresh the input row, the grid and the totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal partial class TeilbewegungenDialog : Vallalia.Common.PositionedForm
    {
        /// <summary>
        /// Supplies settings, lookups, field checks and selection dialogs; bericht gives the cash
        /// account id and the date used for those lookups.
        /// </summary>
        private readonly KasseBaseManagement management;
        private readonly KassenBericht bericht;

        /// <summary>
        /// Grid column positions, resolved once by column name in the constructor so the rest of
        /// the code indexes rows by number.
        /// </summary>
        private readonly int
            zaehlerColIdx,
            betragColIdx,
            eaColIdx,
            stsColIdx,
            kontoColIdx,
            solmerexColIdx,
            ktrColIdx,
            textColIdx;

        /// <summary>
        /// Parts added during this dialog, kept so that closing without OK can remove exactly these
        /// from hauptbewegung again.
        /// </summary>
        private readonly List<KassenBerichtBewegung> newTeilbewegungen;
        private KassenBerichtBewegung hauptbewegung;
        private KassenBerichtBewegung currentTeilBewegung;
        /// <summary>
        /// True while currentTeilBewegung is an existing part being corrected rather than a new
        /// one; it gates F9, Ctrl+L and whether AddCurrentBewegung adds the part.
        /// </summary>
        private Boolean currentTeilBewegungKorrektur;
        /// <summary>
        /// Set by OnKeyPress when Enter is pressed in textTextBox, read and cleared by that box's
        /// Validating step to trigger AddCurrentBewegung.
        /// </summary>
        private Boolean addBewegung;
        /// <summary>
        /// Remembers a Shift press from OnKeyDown until the next OnKeyUp, because F5 on
        /// kontoTextBox passes the typed text to FindKonto only when Shift was held.
        /// </summary>
        private Boolean key_Shift;

        public TeilbewegungenDialog(KasseBaseManagement management, KassenBericht bericht, KassenBerichtBewegung bewegung)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            this.management = management;
            this.bericht = bericht;
            hauptbewegung = bewegung;
            // Each existing part enters edit mode here; OnFormClosing cancels these edits and
            // saveButton_Click ends them, so every path out of the dialog closes them.
            foreach (var tb in hauptbewegung.Teilbewegungen)
                tb.BeginEditTeilbewegung();
            newTeilbewegungen = new List<KassenBerichtBewegung>();

            zaehlerColIdx = buchungGrid.Cols["Zaehler"].Index;
            betragColIdx = buchungGrid.Cols["Betrag"].Index;
            eaColIdx = buchungGrid.Cols["Einnahme"].Index;
            stsColIdx = buchungGrid.Cols["StS"].Index;
            kontoColIdx = buchungGrid.Cols["KontoNummer"].Index;
            solmerexColIdx = buchungGrid.Cols["SolmerexNummer"].Index;
            ktrColIdx = buchungGrid.Cols["KtrNummer"].Index;
            textColIdx = buchungGrid.Cols["Text"].Index;

            // Without accounts, the four account-related inputs and grid columns are hidden and
            // the text field moves left into the first hidden slot. Clearing TabStop keeps the tab
            // walk used by Enter, F7 and F8 off the hidden boxes.
            if (!management.Einstellungen.MitKonten)
            {
                stsLabel.Visible = stsTextBox.Visible = stsTextBox.TabStop = false;
                buchungGrid.Cols[stsColIdx].Visible = false;

                kontoLabel.Visible = kontoTextBox.Visible = kontoTextBox.TabStop = false;
                buchungGrid.Cols[kontoColIdx].Visible = false;

                solmerexLabel.Visible = solmerexTextBox.Visible = solmerexTextBox.TabStop = false;
                buchungGrid.Cols[solmerexColIdx].Visible = false;

                ktrLabel.Visible = ktrTextBox.Visible = ktrTextBox.TabStop = false;
                buchungGrid.Cols[ktrColIdx].Visible = false;

                textLabel.Left = stsLabel.Left;
                textTextBox.Left = stsTextBox.Left;
            }
            else
            {
                if (!management.Einstellungen.MitKostenstellen)
                {
                    solmerexLabel.Visible = solmerexTextBox.Visible = solmerexTextBox.TabStop = false;
                    buchungGrid.Cols[solmerexColIdx].Visible = false;

                    textLabel.Left = solmerexLabel.Left;
                    textTextBox.Left = solmerexTextBox.Left;
                }
                // Only the cost-object field is hidden here; the text box takes the cost-object
                // slot if the cost-centre field is still shown, otherwise the cost-centre slot.
                if (!management.EinstellungenMitKostentraeger)
                {
                    ktrLabel.Visible = ktrTextBox.Visible = ktrTextBox.TabStop = false;
                    buchungGrid.Cols[ktrColIdx].Visible = false;

                    textLabel.Left = (management.Einstellungen.MitKostenstellen ? ktrLabel.Left : solmerexLabel.Left);
                    textTextBox.Left = (management.Einstellungen.MitKostenstellen ? ktrTextBox.Left : solmerexTextBox.Left);
                }
            }
            // Stretches the text box to the panel's right edge from wherever it ended up; for
            // example, a panel width of 566, Left 386 and Margin.Right 3 give a width of 177.
            textTextBox.Width = eingabePanel.Width - textTextBox.Left - textTextBox.Margin.Right;
        }

        #region Overrides

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Paints the form before the account lookups and list filling below run.
            Refresh();

            var kontoDesc = management.GetKontoFuerAnzeige(bericht.KontoId);
            kontoSumTextBox.Text = kontoDesc[0] + ", " + kontoDesc[1];
            datumSumTextBox.Text = bericht.Datum.ToShortDateString();
            betragSumTextBox.Text = BetragToString(hauptbewegung.Betrag);
            // Starts with a blank new part, so the input row is in "Aufteilung" mode rather than
            // correction mode.
            DisplayBewegung(null);
            DisplayList();
            CalcRestbetrag();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Any close other than OK, including the cancel button and the window close box, drops
            // the parts added here and cancels edits on the remaining ones.
            if (DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                foreach (var tb in newTeilbewegungen)
                    hauptbewegung.RemoveTeilbewegung(tb.Zaehler);
                foreach (var tb in hauptbewegung.Teilbewegungen)
                    tb.CancelEditTeilbewegung();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Shift)
                key_Shift = true;

            // Key handling below applies only while focus is inside the input row, so keys in the
            // grid or on the buttons keep their default behaviour.
            if (ActiveControl.Parent != eingabePanel)
                return;
            // The keypad minus acts as Shift+Tab and moves to the previous input; it is suppressed
            // so no '-' reaches the box.
            if (e.KeyCode == Keys.Subtract)
            {
                SendKeys.Send("+{TAB}");
                e.Handled = e.SuppressKeyPress = true;
                return;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (ActiveControl.Parent != eingabePanel)
                return;
            // Enter anywhere in the row, or '+', 'a' or 'e' in the amount box, moves focus
            // forward. Focus leaving raises the Validating step that stores the field.
            if (e.KeyChar == '\r' || (ActiveControl == betragTextBox && (e.KeyChar == '+' || e.KeyChar == 'a' || e.KeyChar == 'e')))
            {
                // Only Enter in the last field (text) requests that the part be added; the Tab
                // sent next triggers that field's validation, which performs the add.
                addBewegung = (ActiveControl == textTextBox && e.KeyChar == '\r');
                SendKeys.Send("{TAB}");
                e.Handled = true;
                return;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // The Shift flag is cleared on every key release, so it only counts for the key
            // released right after Shift went down.
            var keyShift = key_Shift;
            key_Shift = false;

            if (ActiveControl.Parent != eingabePanel)
                return;
            switch (e.KeyCode)
            {
                case Keys.F3:
                    if (ActiveControl == stsTextBox)
                    {
                        // F3 in the key field converts the current amount to a gross amount for
                        // the typed key. It does so only when the key checks out with a non-zero
                        // id and CalcBruttobetrag returns a value; otherwise the amount stays
                        // unchanged.
                        if (management.CheckSteuerschluessel(stsTextBox.Text, out long stsId, out int stsNummer, out _) &&
                            stsId != 0)
                        {
                            decimal? betrag = management.CalcBruttobetrag(currentTeilBewegung.Betrag, stsId, bericht.KontoId, currentTeilBewegung.GegenkontoId);
                            if (betrag != null)
                            {
                                betragTextBox.Text = BetragToString(betrag.Value);
                                currentTeilBewegung.Betrag = betrag.Value;
                            }
                        }
                        e.Handled = true;
                        return;
                    }
                    break;
                case Keys.F5:
                    if (ActiveControl == kontoTextBox)
                    {
                        // F5 on the account field keeps a valid typed account. Otherwise it opens
                        // the search, passing the typed text only with Shift held; either success
                        // shows the account's DisplayNummer.
                        if (management.CheckKonto(kontoTextBox.Text, false, hauptbewegung.Art,
                                out var konto, out var kontoMessage) ||
                            management.FindKonto(this, keyShift ? kontoTextBox.Text : null, ref konto))
                            kontoTextBox.Text = konto.DisplayNummer;
                        e.Handled = true;
                        return;
                    }
                    if (ActiveControl == stsTextBox)
                    {
                        // The typed value is passed as a search text only when it did not resolve
                        // to an id; a resolved id preselects the entry instead. The same pattern
                        // is used for both cost fields below.
                        management.CheckSteuerschluessel(stsTextBox.Text, out long stsId, out _, out _);
                        if (management.ShowDialogSteuerschluessel(this, stsId != 0 ? null : stsTextBox.Text, ref stsId, out var stsNummer))
                            stsTextBox.Text = stsNummer.ToString();
                        e.Handled = true;
                        return;
                    }
                    if (ActiveControl == solmerexTextBox)
                    {
                        management.CheckSolmerexKtr(solmerexTextBox.Text, false, 0, out var solmerexId, out _, out _);
                        if (management.ShowDialogKostenstelleTraeger(this, false, solmerexId != 0 ? null : solmerexTextBox.Text,
                                ref solmerexId, out var solmerexNummer))
                            solmerexTextBox.Text = solmerexNummer.ToString();
                        e.Handled = true;
                        return;
                    }
                    if (ActiveControl == ktrTextBox)
                    {
                        management.CheckSolmerexKtr(ktrTextBox.Text, true, 0, out var ktrId, out _, out _);
                        if (management.ShowDialogKostenstelleTraeger(this, true, ktrId != 0 ? null : ktrTextBox.Text,
                                ref ktrId, out var ktrNummer))
                            ktrTextBox.Text = ktrNummer.ToString();
                        e.Handled = true;
                        return;
                    }
                    if (ActiveControl == textTextBox)
                    {
                        // Opens the text-module choice for the current part and then shows the
                        // remove label only if a module id ended up set on the part.
                        if (management.CheckShowDialogTextbausteine(currentTeilBewegung, bericht.Datum, textTextBox.Text, true, true,
                                out var text))
                            textTextBox.Text = text;
                        textbausteinLabel.Visible = (currentTeilBewegung.TextbausteinId > 0);
                        return;
                    }
                    break;
                case Keys.F7:
                    // F7 steps back and F8 steps forward through the input row, except on the
                    // first (amount) and last (text) field, where the key falls through.
                    if (ActiveControl != betragTextBox)
                    {
                        SelectNextControl(ActiveControl, false, true, true, false);
                        e.Handled = true;
                        return;
                    }
                    break;
                case Keys.F8:
                    if (ActiveControl != textTextBox)
                    {
                        SelectNextControl(ActiveControl, true, true, true, false);
                        e.Handled = true;
                        return;
                    }
                    break;
                case Keys.F9:
                    // F9 abandons a correction and returns to a new blank part. Values already
                    // validated into the corrected part stay on that object; only closing without
                    // OK cancels them.
                    if (currentTeilBewegungKorrektur)
                    {
                        DisplayBewegung(null);
                        DisplayList();
                        CalcRestbetrag();
                        e.Handled = true;
                        return;
                    }
                    break;
                case Keys.L:
                    // Ctrl+L deletes the part currently under correction; it does nothing while
                    // entering a new part.
                    if (e.Control && currentTeilBewegungKorrektur)
                    {
                        DeleteBewegung(currentTeilBewegung);
                        e.Handled = true;
                    }
                    break;
            }
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Rebuilds the two bold headings from the current font; this also runs when the
            // constructor assigns MessageBoxFont.
            buchungLabel.Font = aufteilungLabel.Font = new Font(Font, FontStyle.Bold);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Wired to both Click and Enter of the input boxes, so FeldGotFocus runs with the field's
        /// kind however the box gains focus.
        /// </summary>
        private void Textbox_Enter(object sender, EventArgs e)
        {
            if (sender == betragTextBox)
                KasseBaseManagement.FeldGotFocus(betragTextBox, KasseFeldArtEnum.Decimal);
            else if (sender == stsTextBox)
                KasseBaseManagement.FeldGotFocus(stsTextBox, KasseFeldArtEnum.Numerisch);
            else if (sender == kontoTextBox)
                KasseBaseManagement.FeldGotFocus(kontoTextBox, KasseFeldArtEnum.Text);
            else if (sender == solmerexTextBox)
                KasseBaseManagement.FeldGotFocus(solmerexTextBox, KasseFeldArtEnum.Numerisch);
            else if (sender == textTextBox)
                KasseBaseManagement.FeldGotFocus(textTextBox, KasseFeldArtEnum.Text);
        }

        /// <summary>
        /// Each branch first lets FeldLostFocus veto leaving the box, then parses the text with the
        /// matching management check. On success it normalises the displayed value and stores the
        /// result in currentTeilBewegung; on failure it shows the message and cancels, keeping
        /// focus in the box.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            if (sender == betragTextBox)
            {
                e.Cancel = KasseBaseManagement.FeldLostFocus(betragTextBox, KasseFeldArtEnum.Decimal);
                if (!e.Cancel)
                {
                    if (management.CheckBetrag(betragTextBox.Text, out var betrag, out var message))
                    {
                        currentTeilBewegung.Betrag = betrag;
                        return;
                    }
                    MessageBox.Show(this, message, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                return;
            }
            if (sender == stsTextBox)
            {
                e.Cancel = KasseBaseManagement.FeldLostFocus(stsTextBox, KasseFeldArtEnum.Numerisch);
                if (!e.Cancel)
                {
                    if (management.CheckSteuerschluessel(stsTextBox.Text, out var id, out var stsNummer, out var message))
                    {
                        stsTextBox.Text = stsNummer.ToString();
                        currentTeilBewegung.SteuerschluesselId = id;
                        return;
                    }
                    MessageBox.Show(this, message, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                return;
            }

            if (sender == kontoTextBox)
            {
                // The account check uses the main entry's Art. A valid account may replace the key
                // through CheckKontoSteuerschluessel and, if no text module is set yet, offer one
                // for the new account.
                if (management.CheckKonto(kontoTextBox.Text, true, hauptbewegung.Art, out var konto, out var message))
                {
                    var stsId = currentTeilBewegung.SteuerschluesselId;
                    if (management.CheckKontoSteuerschluessel(konto, ref stsId))
                    {
                        stsTextBox.Text = management.GetSteuerschluesselFuerAnzeige(stsId)[0];
                        currentTeilBewegung.SteuerschluesselId = stsId;
                    }

                    kontoTextBox.Text = konto.DisplayNummer;
                    currentTeilBewegung.GegenkontoId = konto.Id;

                    if ((currentTeilBewegung.TextbausteinId == 0) &&
                        management.CheckShowDialogTextbausteine(currentTeilBewegung, bericht.Datum, null, false, true, out var text))
                        textTextBox.Text = text;
                    textbausteinLabel.Visible = (currentTeilBewegung.TextbausteinId > 0);

                    return;
                }
                MessageBox.Show(this, message, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            if (sender == solmerexTextBox)
            {
                e.Cancel = KasseBaseManagement.FeldLostFocus(solmerexTextBox, KasseFeldArtEnum.Numerisch);
                if (!e.Cancel)
                {
                    // The cost-centre and cost-object checks receive GegenkontoId, so their result
                    // depends on the account field having been validated first, which the tab
                    // order (account before both) provides.
                    if (management.CheckSolmerexKtr(solmerexTextBox.Text, false, currentTeilBewegung.GegenkontoId, out var id, out var solmerexNummer, out var message))
                    {
                        solmerexTextBox.Text = solmerexNummer.ToString();
                        currentTeilBewegung.KostenstelleId = id;
                        return;
                    }
                    MessageBox.Show(this, message, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                return;
            }
            if (sender == ktrTextBox)
            {
                e.Cancel = KasseBaseManagement.FeldLostFocus(ktrTextBox, KasseFeldArtEnum.Numerisch);
                if (!e.Cancel)
                {
                    if (management.CheckSolmerexKtr(ktrTextBox.Text, true, currentTeilBewegung.GegenkontoId, out var id, out var ktrNummer, out var message))
                    {
                        ktrTextBox.Text = ktrNummer.ToString();
                        currentTeilBewegung.KostentraegerId = id;
                        return;
                    }
                    MessageBox.Show(this, message, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                return;
            }

            if (sender == textTextBox)
            {
                if (!KasseBaseManagement.FeldLostFocus(textTextBox, KasseFeldArtEnum.Text))
                {
                    // The typed text is stored first; a text-module match may then replace it in
                    // both the part and the box.
                    currentTeilBewegung.Bewegungstext = textTextBox.Text;
                    if (management.CheckShowDialogTextbausteine(currentTeilBewegung, bericht.Datum, textTextBox.Text, false, false, out var text))
                        currentTeilBewegung.Bewegungstext = textTextBox.Text = text;
                    textbausteinLabel.Visible = (currentTeilBewegung.TextbausteinId > 0);
                    // When Enter asked for an add that AddCurrentBewegung refuses, the focus
                    // change is cancelled so the user stays in the row to fix it.
                    if (addBewegung && !AddCurrentBewegung())
                        e.Cancel = true;
                    addBewegung = false;
                    return;
                }
                e.Cancel = true;
            }
        }

        private void textbausteinLabel_Click(object sender, EventArgs e)
        {
            // Only unlinks the text module; the text already in the box and on the part is kept.
            if (currentTeilBewegung != null)
                currentTeilBewegung.TextbausteinId = 0;
            textbausteinLabel.Visible = false;
        }

        #endregion
        /// <summary>
        /// Null when the grid cursor is on a fixed header row or on no row; otherwise the part
        /// stored in the row's UserData.
        /// </summary>
        private KassenBerichtBewegung SelectedBewegung =>
            buchungGrid.Row < buchungGrid.Rows.Fixed ? null : buchungGrid.Rows[buchungGrid.Row].UserData as KassenBerichtBewegung;

        private void DisplayBewegung(KassenBerichtBewegung kbb)
        {
            if (kbb != null)
            {
                // A given part is corrected in place: it is the same object held in
                // Teilbewegungen, so changes show up there directly.
                aufteilungLabel.Text = "Korrektur";
                aufteilungLabel.ForeColor = Color.Red;
                currentTeilBewegung = kbb;
                currentTeilBewegungKorrektur = true;
            }
            else
            {
                aufteilungLabel.Text = "Aufteilung";
                aufteilungLabel.ResetForeColor();

                // A new part is created but not yet attached to hauptbewegung; AddCurrentBewegung
                // attaches it.
                currentTeilBewegung = hauptbewegung.CreateTeilbuchung();
                // With accounts enabled and a Soll, Ist or SollIst taxation type, the new part
                // starts with the key that CheckSteuerschluessel returns for a null input.
                if (management.Einstellungen.MitKonten &&
                    management.Wirtschaftsjahr.Versteuerungsart is Versteuerungsart.Soll or Versteuerungsart.Ist or Versteuerungsart.SollIst &&
                    management.CheckSteuerschluessel(null, out var ustId, out _, out _))
                    currentTeilBewegung.SteuerschluesselId = ustId;

                currentTeilBewegungKorrektur = false;
            }
            zaehlerTextBox.Text = currentTeilBewegung.Zaehler.ToString();
            betragTextBox.Text = BetragToString(currentTeilBewegung.Betrag);
            // "A" when the main entry is Rechnungen or Bareinlagen, otherwise "E"; every part
            // shows its main entry's value.
            eaTextBox.Text = (hauptbewegung.Art == KassenberichtBewegung.Rechnungen || hauptbewegung.Art == KassenberichtBewegung.Bareinlagen
                ? "A"
                : "E");
            var text = management.GetSteuerschluesselFuerAnzeige(currentTeilBewegung.SteuerschluesselId);
            stsTextBox.Text = text[0];
            text = management.GetKontoFuerAnzeige(currentTeilBewegung.GegenkontoId);
            kontoTextBox.Text = text[0];
            text = management.GetSolmerexKtrFuerAnzeige(currentTeilBewegung.KostenstelleId, false);
            solmerexTextBox.Text = text[0];
            text = management.GetSolmerexKtrFuerAnzeige(currentTeilBewegung.KostentraegerId, true);
            ktrTextBox.Text = text[0];
            textTextBox.Text = currentTeilBewegung.Bewegungstext;
            // Clears any text-module link on the part being shown, so the remove label always
            // starts hidden.
            currentTeilBewegung.TextbausteinId = 0;
            textbausteinLabel.Visible = false;
            betragTextBox.Focus();
        }

        private Boolean AddCurrentBewegung()
        {
            // A part whose counter-account requires a cost centre cannot be added without one;
            // returning false lets the text box's validation keep focus.
            if (currentTeilBewegung.KostenstelleId == 0 && management.IsKostenstelleRequired(currentTeilBewegung.GegenkontoId))
            {
                MessageBox.Show(
                    this,
                    "Bewegung für GuV-Konto benötigt eine Kostenstelle.",
                    "Speichern nicht möglich",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
            // A corrected part is already in Teilbewegungen, so only a new part is added and
            // recorded in newTeilbewegungen.
            if (!currentTeilBewegungKorrektur)
            {
                hauptbewegung.AddTeilbewegung(currentTeilBewegung);
                newTeilbewegungen.Add(currentTeilBewegung);
            }
            DisplayBewegung(null);
            DisplayList();
            CalcRestbetrag();
            return true;
        }

        private void DeleteBewegung(KassenBerichtBewegung kbb)
        {
            hauptbewegung.RemoveTeilbewegung(kbb.Zaehler);
            // For parts that existed before the dialog this Remove finds nothing, so cancelling
            // never re-removes them.
            newTeilbewegungen.Remove(kbb);
            DisplayBewegung(null);
            DisplayList();
            CalcRestbetrag();
        }

        private void DisplayList()
        {
            buchungGrid.Redraw = false;
            // Truncating to the fixed rows clears all data rows before refilling; the try/finally
            // restores Redraw even if a lookup throws.
            buchungGrid.Rows.Count = buchungGrid.Rows.Fixed;
            try
            {
                foreach (var tb in hauptbewegung.Teilbewegungen)
                {
                    var row = buchungGrid.Rows.Add();
                    row.UserData = tb;
                    // The counter column shows main and part counters, for example "12 / 3" for
                    // part 3 of entry 12.
                    row[zaehlerColIdx] = string.Format("{0} / {1}", hauptbewegung.Zaehler, tb.Zaehler);
                    // A part flagged Geloescht shows only the deletion note and leaves the other
                    // cells empty.
                    if (tb.Geloescht)
                        row[textColIdx] = "Wurde gelöscht!";
                    else
                    {
                        row[betragColIdx] = BetragToString(tb.Betrag);
                        row[eaColIdx] = (hauptbewegung.Art == KassenberichtBewegung.Rechnungen || hauptbewegung.Art == KassenberichtBewegung.Bareinlagen
                            ? "A"
                            : "E");
                        // Id columns with a value of 0 stay blank instead of looking up a display
                        // text.
                        row[stsColIdx] = tb.SteuerschluesselId > 0
                            ? management.GetSteuerschluesselFuerAnzeige(tb.SteuerschluesselId)[0]
                            : string.Empty;
                        row[kontoColIdx] = management.GetKontoFuerAnzeige(tb.GegenkontoId)[0];
                        row[solmerexColIdx] = (tb.KostenstelleId > 0 ? management.GetSolmerexKtrFuerAnzeige(tb.KostenstelleId, false)[0] : string.Empty);
                        row[ktrColIdx] = (tb.KostentraegerId > 0 ? management.GetSolmerexKtrFuerAnzeige(tb.KostentraegerId, true)[0] : string.Empty);
                        row[textColIdx] = tb.Bewegungstext;
                    }
                }
            }
            finally
            {
                buchungGrid.Redraw = true;
                buchungGrid.AutoSizeCols();
            }
        }

        private void CalcRestbetrag()
        {
            var summe = hauptbewegung.GetSummeTeilbewegungen();
            aufteilungSumTextBox.Text = BetragToString(summe);
            // For example, a main amount of 100.00 with parts of 60.00 and 30.00 gives a total of
            // 90.00 and a remainder of 10.00, which sets the error text.
            var restbetrag = hauptbewegung.Betrag - summe;
            restbetragSumTextBox.Text = BetragToString(restbetrag);
            // The error text doubles as the save condition: saveButton_Click refuses while it is
            // non-empty.
            errorProvider.SetError(restbetragSumTextBox, restbetrag != 0 ? "Der Betrag wurde nich vollständig aufgeteilt." : string.Empty);
            // Once the split is complete and at least one part exists, focus jumps to the save
            // button.
            if (hauptbewegung.ContainsTeilbewegungen && restbetrag == 0)
                saveButton.Focus();
        }

        private String BetragToString(Decimal betrag)
        {
            // Always two decimals with digit grouping, for example 1234.5 gives "1,234.50" and 0
            // gives "0.00"; the separators follow the current culture.
            return betrag.ToString("#,###,##0.00");
        }

        private void buchungGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            var selectedBewegung = SelectedBewegung;
            // A left double-click on a data row loads that part into the input row for correction.
            if (selectedBewegung != null)
                DisplayBewegung(selectedBewegung);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Suppresses the context menu when no data row is selected, so the delete item never
            // runs without a part.
            if (SelectedBewegung == null)
                e.Cancel = true;
        }

        private void delBuchungMenuItem_Click(object sender, EventArgs e)
        {
            var selectedBewegung = SelectedBewegung;
            if (selectedBewegung != null)
                DeleteBewegung(selectedBewegung);
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Saving is refused while CalcRestbetrag has left a remainder error.
            if (!string.IsNullOrEmpty(errorProvider.GetError(restbetragSumTextBox)))
                return;

            // Ending the edits before setting OK matters because OnFormClosing only rolls back
            // when the result is not OK.
            foreach (var tb in hauptbewegung.Teilbewegungen)
                tb.EndEditTeilbewegung();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
