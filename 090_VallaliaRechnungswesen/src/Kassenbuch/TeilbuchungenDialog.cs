/*
 * Lets the user split one cash book entry, hauptbuchung, into partial entries (Teilbuchungen)
 * through a single keyboard-driven input row, with a grid that lists every part. The input row is
 * bound to currentTeilBuchung. Each text box's Validating handler checks its value through
 * management and writes it straight into that part. Pressing Return in the text box adds the part,
 * and every add, delete or correction rebuilds the grid and recomputes the unallocated remainder.
 * The constructor opens an edit on every existing part. Saving is refused while the remainder is
 * not zero, and otherwise commits all parts. Any other close removes the parts added in this
 * session and cancels the edits on the rest.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.UI;
using Vallalia.Data.Rechnungswesen;

#endregion

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Also implements the WPF interop IWin32Window, which the form's public Handle property
    /// satisfies, so the dialog can be passed as owner wherever that interface is expected.
    /// </summary>
    public class TeilbuchungenDialog : PositionedForm, System.Windows.Interop.IWin32Window
    {
        /// <summary>
        /// Source of settings, display lookups, input checks and helper dialogs; every field
        /// validation and every lookup key press goes through it.
        /// </summary>
        private readonly KasseBaseManagement management;

        /// <summary>
        /// Column indices are resolved once by column name in the constructor, and DisplayList
        /// writes cells only through them, so the names must match the columns defined in the
        /// grid's ColumnInfo resource.
        /// </summary>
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
        /// Parts added during this session. Closing without OK removes each of them from
        /// hauptbuchung by Beleg, and DeleteBuchung drops entries here too so a deleted part is not
        /// removed a second time on cancel.
        /// </summary>
        private readonly List<KassenBuchung> newTeilbuchungen;

        /// <summary>
        /// When true, the settings-based hiding of columns and panels is skipped, and parts with a
        /// nonzero Id cannot be deleted.
        /// </summary>
        private readonly bool uebernahmeMode;

        private KassenBuchung hauptbuchung;

        /// <summary>
        /// The part shown in the input row: either a fresh part from CreateTeilbuchung that is not
        /// yet added, or an existing part picked from the grid for correction. Validation writes
        /// into it directly, so corrections take effect at once and are only reverted through
        /// CancelEditTeilbuchung.
        /// </summary>
        private KassenBuchung currentTeilBuchung;
        /// <summary>
        /// True while an existing part is being corrected; it enables F9 and Ctrl+L, and tells
        /// AddCurrentBuchung not to add the part a second time.
        /// </summary>
        private bool currentTeilBuchungKorrektur;

        /// <summary>
        /// Set by the Return handler only when Return is pressed in the text box, read by that
        /// box's Validating handler to decide whether to add the part, and then cleared.
        /// </summary>
        private bool addBuchung;
        /// <summary>
        /// Set in OnKeyDown while Shift is held, then read and cleared in OnKeyUp; F5 in the konto
        /// box passes the typed text to the account search only when it is set.
        /// </summary>
        private bool key_shift;

        public TeilbuchungenDialog(KasseBaseManagement management, KassenBuchung buchung,
            bool uebernahmeMode)
        {
            // Must run first, because the grid, panels and text boxes used below are created here.
            InitializeComponent();

            // Changing Font raises OnFontChanged, which derives the bold heading fonts from the
            // new font.
            Font = SystemFonts.MessageBoxFont;

            this.management = management;
            this.uebernahmeMode = uebernahmeMode;

            // Hauptbuchung und aktuell bearbeitete Teilbuchungen verwalten
            hauptbuchung = buchung;
            // Opens an edit on every part that existed when the dialog opened, so a cancel can
            // restore them even though validation writes into them directly.
            foreach (var item in hauptbuchung.Teilbuchungen)
            {
                item.BeginEditTeilbuchung();
            }
            newTeilbuchungen = new List<KassenBuchung>();

            // Feldindizes
            belegColIdx = buchungGrid.Cols["Beleg"].Index;
            betragColIdx = buchungGrid.Cols["Betrag"].Index;
            eaColIdx = buchungGrid.Cols["Einnahme"].Index;
            stsColIdx = buchungGrid.Cols["StS"].Index;
            kontoColIdx = buchungGrid.Cols["KontoNummer"].Index;
            oposColIdx = buchungGrid.Cols["Opos"].Index;
            solmerexColIdx = buchungGrid.Cols["SolmerexNummer"].Index;
            ktrColIdx = buchungGrid.Cols["KtrNummer"].Index;
            textColIdx = buchungGrid.Cols["Text"].Index;

            // The settings apply only outside uebernahmeMode. Each input panel is hidden together
            // with its grid column so the input row and the list stay consistent. The panels are
            // docked left, so hiding one shifts the others left.
            if (!uebernahmeMode)
            {
                if (!management.Einstellungen.MitKonten)
                {
                    stsPanel.Visible = buchungGrid.Cols[stsColIdx].Visible = false;
                    kontoPanel.Visible = buchungGrid.Cols[kontoColIdx].Visible = false;
                }
                if (!management.Einstellungen.MitPersonenkonten)
                {
                    oposPanel.Visible = buchungGrid.Cols[oposColIdx].Visible = false;
                }
                if (!management.Einstellungen.MitKostenstellen)
                {
                    solmerexPanel.Visible = buchungGrid.Cols[solmerexColIdx].Visible = false;
                }
                if (!management.EinstellungenMitKostentraeger)
                {
                    ktrPanel.Visible = buchungGrid.Cols[ktrColIdx].Visible = false;
                }
            }
        }

        // Overrides

        protected override void OnShown(EventArgs e)
        {
            // The header fields and the first input part are filled after the form is shown, and
            // Refresh paints the form before the lookups run.
            base.OnShown(e);

            Refresh();

            // Feldanzeige
            var s = management.GetKontoFuerAnzeige(hauptbuchung.KontoId);
            // Joins the first two entries of the display array for the cash account with a comma.
            kontoSumTextBox.Text = s[0] + ", " + s[1];
            datumSumTextBox.Text = hauptbuchung.Datum.ToShortDateString();
            betragSumTextBox.Text = BetragToString(hauptbuchung.Betrag);
            // The order matters: DisplayBuchung focuses the amount box, and CalcRestbetrag,
            // running last, moves focus to save when the existing parts already cover the full
            // amount.
            DisplayBuchung(null);
            DisplayList();
            CalcRestbetrag();
        }


        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any result other than OK (the Cancel button, the close box, Escape through
            // CancelButton) discards the session. New parts are removed first by Beleg, then the
            // edits on the parts still listed are cancelled. The close itself is never blocked
            // here.
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK)
            {
                // Änderungen nicht übernehmen
                foreach (KassenBuchung item in newTeilbuchungen)
                {
                    hauptbuchung.RemoveTeilbuchung(item.Beleg);
                }
                foreach (var item in hauptbuchung.Teilbuchungen)
                {
                    item.CancelEditTeilbuchung();
                }
            }
        }


        /// <summary>
        /// KeyPreview is on, so the form sees every key before the focused control does.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Shift)
            {
                key_shift = true;
            }

            // Nur bei Texteingabe behandeln
            if (!IsBuchenPanel(ActiveControl.Parent))
            {
                return;
            }

            // The numeric keypad minus acts as Shift+Tab to step back a field, and is suppressed
            // so no character reaches the box.
            if (e.KeyCode == Keys.Subtract)
            {
                SendKeys.Send("+{TAB}");
                e.Handled = e.SuppressKeyPress = true;
            }
        }


        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // Nur bei Texteingabe behandeln
            if (!IsBuchenPanel(ActiveControl.Parent))
            {
                return;
            }

            // Return acts as Tab. In the konto box the account is resolved first, so the Tab and
            // the validation that follows work on a resolved account.
            if (e.KeyChar == (char) Keys.Return)
            {
                if (ActiveControl == kontoTextBox)
                {
                    IKontoSimple konto;
                    string errMsg;
                    // && binds tighter than ||, so the search dialog opens only when CheckKonto
                    // fails and the box is not empty.
                    if (management.CheckKonto(kontoTextBox.Text, false, out konto, out errMsg) ||
                        !String.IsNullOrEmpty(kontoTextBox.Text) &&
                        management.FindKonto(this, kontoTextBox.Text, ref konto))
                    {
                        // Bei Anzeige auch Beschreibung anzeigen
                        kontoTextBox.Text = konto.DisplayNummer;
                        // Opos ?
                        if (!management.OnlineKasse && 
                            string.IsNullOrEmpty(currentTeilBuchung.OposBelegnummer))
                        {
                            PersonenkontoSimple personenkonto = konto as PersonenkontoSimple;
                            if (personenkonto != null)
                            {
                                decimal skontobetrag;
                                OposZahlungsbeleg opos = management.ShowDialogOpos(this, currentTeilBuchung,
                                    null, personenkonto, currentTeilBuchung.Betrag, out skontobetrag);
                                if (opos != null)
                                {
                                    // A chosen Opos document sets the Opos number, the skonto
                                    // amount and the Gegenkonto. The konto text is replaced by the
                                    // document's account number, which can differ from the account
                                    // typed.
                                    oposTextBox.Text = currentTeilBuchung.OposBelegnummer = opos.Belegnummer;
                                    currentTeilBuchung.OposSkontoBetrag = skontobetrag;
                                    currentTeilBuchung.GegenkontoId = opos.KontoId;
                                    kontoTextBox.Text = opos.Kontonummer;
                                }
                            }
                        }
                    }
                }
                // Set before the Tab is sent, so the text box's Validating handler, raised when
                // focus leaves, sees the flag and adds the part.
                addBuchung = (ActiveControl == textTextBox);
                SendKeys.Send("{TAB}");
                e.Handled = true;
            }
            else
            {
                // In the amount box, '+', 'a' and 'e' leave the field like Tab and are swallowed,
                // so they never appear in the amount.
                if (e.KeyChar == '+' || e.KeyChar == 'a' || e.KeyChar == 'e')
                {
                    if (ActiveControl == betragTextBox)
                    {
                        addBuchung = false;
                        SendKeys.Send("{TAB}");
                        e.Handled = true;
                    }
                }
            }
        }


        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Shift is captured, then cleared, so it reflects only the key press that is ending
            // now.
            var withShift = key_shift;
            key_shift = false;

            // Nur bei Texteingabe behandeln
            if (!IsBuchenPanel(ActiveControl.Parent))
            {
                return;
            }

            switch (e.KeyCode)
            {
                // F3 in the tax-key box replaces the amount with the gross amount from
                // CalcBruttobetrag. It works only when the typed key resolves to a nonzero Id. It
                // starts from currentTeilBuchung.Betrag, the last validated amount, not from any
                // unvalidated text in the amount box.
                case Keys.F3:
                    long stsId;
                    int stsNr;
                    string errMsg;
                    if (ActiveControl == stsTextBox)
                    {
                        // Bruttobetrag
                        if (management.CheckSteuerschluessel(stsTextBox.Text, out stsId, out stsNr, out errMsg) && stsId != 0)
                        {
                            decimal? brutto = management.CalcBruttobetrag(
                                currentTeilBuchung.Betrag, stsId,
                                currentTeilBuchung.KontoId,
                                currentTeilBuchung.GegenkontoId);
                            if (brutto.HasValue)
                            {
                                betragTextBox.Text = BetragToString(brutto.Value);
                                currentTeilBuchung.Betrag = brutto.Value;
                            }
                        }
                        e.Handled = true;
                    }
                    break;

                case Keys.F4:
                    // The text-template dialog needs a Gegenkonto on the part, so F4 does nothing
                    // until an account has been validated.
                    if (ActiveControl == textTextBox && currentTeilBuchung.GegenkontoId > 0)
                    {
                        using (KasseBuchungstexteDialog dialog = new KasseBuchungstexteDialog(management, currentTeilBuchung))
                        {
                            if (dialog.ShowDialog(this) == DialogResult.OK)
                            {
                                textTextBox.Text = dialog.Buchungstext;
                            }
                        }
                        e.Handled = true;
                    }
                    break;

                // F5 opens the lookup for the focused field. In each lookup the typed text is
                // checked first, and the dialog receives that text as a search only when it did
                // not resolve to an Id, so a valid entry opens the dialog on that entry.
                case Keys.F5:
                    IKontoSimple konto;
                    long knr;
                    if (ActiveControl == kontoTextBox)
                    {
                        if (management.CheckKonto(kontoTextBox.Text, false, out konto, out errMsg) ||
                            management.FindKonto(this, withShift ? kontoTextBox.Text : null, ref konto))
                        {
                            kontoTextBox.Text = konto.DisplayNummer;
                        }
                        e.Handled = true;
                    }
                    else
                    {
                        if (ActiveControl == stsTextBox)
                        {
                            management.CheckSteuerschluessel(stsTextBox.Text, out stsId, out stsNr, out errMsg);
                            if (management.ShowDialogSteuerschluessel(this, stsId != 0 ? null : stsTextBox.Text, ref stsId, out stsNr))
                            {
                                stsTextBox.Text = stsNr.ToString();
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            long solmerex;
                            long kstnr;
                            if (ActiveControl == solmerexTextBox)
                            {
                                // The false/true argument selects solmerex or ktr in
                                // CheckSolmerexKtr and ShowDialogKostenstelleTraeger. Here the
                                // check only supplies the current Id; its other outputs are not
                                // used.
                                management.CheckSolmerexKtr(solmerexTextBox.Text, false, 0, out solmerex, out knr, out errMsg);
                                if (management.ShowDialogKostenstelleTraeger(this, false, solmerex != 0 ? null : solmerexTextBox.Text, ref solmerex, out kstnr))
                                {
                                    solmerexTextBox.Text = kstnr.ToString();
                                }
                                e.Handled = true;
                            }
                            else
                            {
                                long ktr;
                                long ktrnr;
                                if (ActiveControl == ktrTextBox)
                                {
                                    management.CheckSolmerexKtr(ktrTextBox.Text, true, 0, out ktr, out knr, out errMsg);
                                    if (management.ShowDialogKostenstelleTraeger(this, true, ktr != 0 ? null : ktrTextBox.Text, ref ktr, out ktrnr))
                                    {
                                        ktrTextBox.Text = ktrnr.ToString();
                                    }
                                    e.Handled = true;
                                }
                                else
                                {
                                    if (ActiveControl == textTextBox)
                                    {
                                        string text;
                                        // In the text box F5 offers templates, and
                                        // textbausteinLabel then shows whether a template is
                                        // linked to the part.
                                        if (management.CheckShowDialogTextbausteine(currentTeilBuchung,
                                            null, true, true, out text))
                                        {
                                            textTextBox.Text = text;
                                        }
                                        textbausteinLabel.Visible = currentTeilBuchung.TextbausteinId > 0;
                                    }
                                }
                            }
                        }
                    }
                    break;

                // F7 and F8 step focus backward and forward without wrapping. The amount box is
                // the first edit field and the text box the last, so focus cannot leave the input
                // row this way.
                case Keys.F7:
                    if (ActiveControl != betragTextBox)
                    {
                        SelectNextControl(ActiveControl, false, true, true, false);
                        e.Handled = true;
                    }
                    break;

                case Keys.F8:
                    if (ActiveControl != textTextBox)
                    {
                        SelectNextControl(ActiveControl, true, true, true, false);
                        e.Handled = true;
                    }
                    break;

                // F9 abandons the correction and returns to a fresh part. Values already validated
                // into the corrected part stay in it until the dialog closes.
                case Keys.F9:
                    if (currentTeilBuchungKorrektur)
                    {
                        DisplayBuchung(null);
                        DisplayList();
                        CalcRestbetrag();
                        e.Handled = true;
                    }
                    break;

                // F10 opens the Opos dialog by hand when the kasse is not online. The amount, the
                // account and the Opos number are each taken from the focused box when it holds
                // that field, and otherwise from the part's stored values.
                case Keys.F10:
                    if (!management.OnlineKasse)
                    {
                        // Neuer Opos-Beleg

                        // Betrag
                        decimal? betrag = null;
                        if (ActiveControl == betragTextBox)
                        {
                            decimal b;
                            // FeldLostFocus returns true when the field's input is rejected (it is
                            // used as e.Cancel elsewhere). A rejected or unparsable amount leaves
                            // betrag null, and the dialog opens without an amount.
                            if (!KasseBaseManagement.FeldLostFocus(betragTextBox, KasseFeldArtEnum.Decimal) &&
                                management.CheckBetrag(betragTextBox.Text, out b, out errMsg))
                            {
                                betrag = b;
                            }
                        }
                        else
                        {
                            betrag = currentTeilBuchung.Betrag;
                        }

                        // Konto
                        PersonenkontoSimple pk = null;
                        if (ActiveControl == kontoTextBox)
                        {
                            IKontoSimple k;
                            if (management.CheckKonto(kontoTextBox.Text, false, out k, out errMsg))
                            {
                                pk = k as PersonenkontoSimple;
                            }
                        }
                        else
                        {
                            if (currentTeilBuchung.GegenkontoId != 0)
                            {
                                pk = management.GetPersonenkonto(currentTeilBuchung.GegenkontoId);
                            }
                        }

                        // Nothing opens unless the account is a PersonenkontoSimple, but the key
                        // is marked handled either way.
                        if (pk != null)
                        {
                            // Opos
                            string beleg = (ActiveControl == oposTextBox) ? oposTextBox.Text : 
                                currentTeilBuchung.OposBelegnummer;
                            decimal skonto;
                            OposZahlungsbeleg opos = management.ShowDialogOpos(this, currentTeilBuchung,
                                beleg, pk, betrag, out skonto);
                            if (opos != null)
                            {
                                oposTextBox.Text = currentTeilBuchung.OposBelegnummer = opos.Belegnummer;
                                currentTeilBuchung.OposSkontoBetrag = skonto;
                                currentTeilBuchung.GegenkontoId = opos.KontoId;
                                kontoTextBox.Text = opos.Kontonummer;
                            }
                        }
                        e.Handled = true;
                    }
                    break;

                case Keys.L:
                    // Ctrl+L deletes only the part being corrected; a fresh, unadded part cannot
                    // be deleted this way.
                    if (e.Control && currentTeilBuchungKorrektur)
                    {
                        DeleteBuchung(currentTeilBuchung);
                        e.Handled = true;
                    }
                    break;
            }
        }


        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Replaces the designer's fixed bold fonts with bold variants of the current form
            // font.
            buchungLabel.Font = aufteilungLabel.Font = new Font(Font, FontStyle.Bold);
        }


        private bool IsBuchenPanel(Control control)
        {
            // The seven panels of the input row; keyboard handling applies only to controls inside
            // them.
            return control == panel1 || control == stsPanel || control == kontoPanel || control == oposPanel ||
                control == solmerexPanel || control == ktrPanel || control == textPanel;
        }


        /// <summary>
        /// Wired to both Click and Enter, so clicking a box that already has focus prepares it
        /// again. Each box passes its field kind to FeldGotFocus: Decimal for the amount, Numerisch
        /// for sts, solmerex and ktr, Text for konto, Opos and text.
        /// </summary>
        private void Textbox_Enter(object sender, EventArgs e)
        {
            if (sender == betragTextBox)
            {
                KasseBaseManagement.FeldGotFocus(betragTextBox, KasseFeldArtEnum.Decimal);
            }
            else
            {
                if (sender == stsTextBox)
                {
                    KasseBaseManagement.FeldGotFocus(stsTextBox, KasseFeldArtEnum.Numerisch);
                }
                else
                {
                    if (sender == kontoTextBox)
                    {
                        KasseBaseManagement.FeldGotFocus(kontoTextBox, KasseFeldArtEnum.Text);
                    }
                    else
                    {
                        if (sender == oposTextBox)
                        {
                            KasseBaseManagement.FeldGotFocus(oposTextBox, KasseFeldArtEnum.Text);
                        }
                        else
                        {
                            if (sender == solmerexTextBox)
                            {
                                KasseBaseManagement.FeldGotFocus(solmerexTextBox, KasseFeldArtEnum.Numerisch);
                            }
                            else
                            {
                                if (sender == ktrTextBox)
                                {
                                    KasseBaseManagement.FeldGotFocus(ktrTextBox, KasseFeldArtEnum.Numerisch);
                                }
                                else
                                {
                                    if (sender == textTextBox)
                                    {
                                        KasseBaseManagement.FeldGotFocus(textTextBox, KasseFeldArtEnum.Text);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Each box follows the same pattern: FeldLostFocus may cancel, then a management check
        /// either writes normalized text and the Id into currentTeilBuchung, or shows the error and
        /// cancels so focus stays in the box.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            if (sender == betragTextBox)
            {
                e.Cancel = KasseBaseManagement.FeldLostFocus(betragTextBox, KasseFeldArtEnum.Decimal);
                if (!e.Cancel)
                {
                    decimal betrag;
                    string errMsg;
                    if (management.CheckBetrag(betragTextBox.Text, out betrag, out errMsg))
                    {
                        // Only the amount is stored here. The remainder is recalculated when the
                        // part is added, deleted or the row reset, not on every amount change.
                        currentTeilBuchung.Betrag = betrag;
                    }
                    else
                    {
                        MessageBox.Show(this, errMsg, "Eingabe ungültig", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                if (sender == stsTextBox)
                {
                    e.Cancel = KasseBaseManagement.FeldLostFocus(stsTextBox, KasseFeldArtEnum.Numerisch);
                    if (!e.Cancel)
                    {
                        long stsId;
                        int stsNr;
                        string errMsg;
                        if (management.CheckSteuerschluessel(stsTextBox.Text, out stsId, out stsNr, out errMsg))
                        {
                            stsTextBox.Text = stsNr.ToString();
                            currentTeilBuchung.SteuerschluesselId = stsId;
                        }
                        else
                        {
                            MessageBox.Show(this, errMsg, "Eingabe ungültig", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                }
                else
                {
                    if (sender == kontoTextBox)
                    {
                        IKontoSimple konto;
                        string errMsg;
                        if (management.CheckKonto(kontoTextBox.Text, true, out konto, out errMsg))
                        {
                            // The account may imply a different tax key;
                            // CheckKontoSteuerschluessel updates sts by ref, and the box and the
                            // part follow it.
                            long sts = currentTeilBuchung.SteuerschluesselId;
                            if (management.CheckKontoSteuerschluessel(konto, ref sts))
                            {
                                stsTextBox.Text = management.GetSteuerschluesselFuerAnzeige(sts)[0];
                                currentTeilBuchung.SteuerschluesselId = sts;
                            }
                            // Wurde Gegenkonto geändert? Opos muss evtl. neu gesucht werden.
                            if (currentTeilBuchung.GegenkontoId != konto.Id)
                            {
                                currentTeilBuchung.OposBelegnummer = oposTextBox.Text = null;
                            }
                            kontoTextBox.Text = konto.DisplayNummer;
                            currentTeilBuchung.GegenkontoId = konto.Id;

                            // A template is suggested only when none is linked yet, so
                            // re-validating the same account does not overwrite linked text.
                            if (currentTeilBuchung.TextbausteinId == 0)
                            {
                                string text;
                                if (management.CheckShowDialogTextbausteine(currentTeilBuchung,
                                    null, false, true, out text))
                                {
                                    textTextBox.Text = text;
                                }
                            }
                            textbausteinLabel.Visible = currentTeilBuchung.TextbausteinId > 0;
                        }
                        else
                        {
                            MessageBox.Show(this, errMsg, "Eingabe ungültig", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        if (sender == oposTextBox)
                        {
                            e.Cancel = KasseBaseManagement.FeldLostFocus(oposTextBox, KasseFeldArtEnum.Text);
                            if (!e.Cancel)
                            {
                                // Kein Opos-Check, werden je nach Länge anders interpretiert.
                                // Wird bei Übernahme OPOS-geprüft
                                currentTeilBuchung.OposBelegnummer = oposTextBox.Text;
                            }
                        }
                        else
                        {
                            if (sender == solmerexTextBox)
                            {
                                e.Cancel = KasseBaseManagement.FeldLostFocus(solmerexTextBox, KasseFeldArtEnum.Numerisch);
                                if (!e.Cancel)
                                {
                                    long solmerexId;
                                    long solmerexNr;
                                    string errMsg;
                                    // The part's Gegenkonto is passed to the check, so a valid
                                    // number can still be refused for the current account.
                                    // Validate the account before this field.
                                    if (management.CheckSolmerexKtr(solmerexTextBox.Text, false,
                                        currentTeilBuchung.GegenkontoId, out solmerexId, out solmerexNr, out errMsg))
                                    {
                                        solmerexTextBox.Text = solmerexNr.ToString();
                                        currentTeilBuchung.KostenstelleId = solmerexId;
                                    }
                                    else
                                    {
                                        MessageBox.Show(this, errMsg, "Eingabe ungültig",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        e.Cancel = true;
                                    }
                                }
                            }
                            else
                            {
                                if (sender == ktrTextBox)
                                {
                                    e.Cancel = KasseBaseManagement.FeldLostFocus(ktrTextBox, KasseFeldArtEnum.Numerisch);
                                    if (!e.Cancel)
                                    {
                                        long ktrId;
                                        long ktrNr;
                                        string errMsg;
                                        if (management.CheckSolmerexKtr(ktrTextBox.Text, true,
                                            currentTeilBuchung.GegenkontoId, out ktrId, out ktrNr, out errMsg))
                                        {
                                            ktrTextBox.Text = ktrNr.ToString();
                                            currentTeilBuchung.KostentraegerId = ktrId;
                                        }
                                        else
                                        {
                                            MessageBox.Show(this, errMsg, "Eingabe ungültig",
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            e.Cancel = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (sender == textTextBox)
                                    {
                                        e.Cancel = KasseBaseManagement.FeldLostFocus(textTextBox, KasseFeldArtEnum.Text);
                                        if (!e.Cancel)
                                        {
                                            // The typed text is stored first, so it is kept if the
                                            // template check changes nothing.
                                            currentTeilBuchung.Buchungstext = textTextBox.Text;

                                            // Zuordnung von Textbaustein prüfen
                                            string text;
                                            if (management.CheckShowDialogTextbausteine(currentTeilBuchung,
                                                textTextBox.Text, false, false, out text))
                                            {
                                                currentTeilBuchung.Buchungstext = textTextBox.Text = text;
                                            }
                                            textbausteinLabel.Visible = currentTeilBuchung.TextbausteinId > 0;

                                            // A failed add (for example a missing required
                                            // solmerex) cancels validation so the user can fix the
                                            // part. The flag is cleared either way, so a later
                                            // plain Tab does not add.
                                            if (addBuchung && !AddCurrentBuchung())
                                            {
                                                e.Cancel = true;
                                            }
                                            addBuchung = false;
                                        }
                                        else
                                        {
                                            e.Cancel = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        private void textbausteinLabel_Click(object sender, EventArgs e)
        {
            // Only the template link is dropped; the text already in the box and on the part
            // stays.
            if (currentTeilBuchung != null)
            {
                currentTeilBuchung.TextbausteinId = 0;
            }
            textbausteinLabel.Visible = false;
        }


        // Buchungen

        private KassenBuchung SelectedBuchung
        {
            // Returns null when the cursor is on a fixed header row or there is no selection (Row
            // below Fixed). Otherwise returns the part that DisplayList stored in the row's
            // UserData.
            get
            {
                if (buchungGrid.Row < buchungGrid.Rows.Fixed)
                {
                    return null;
                }
                else
                {
                    return buchungGrid.Rows[buchungGrid.Row].UserData as KassenBuchung;
                }
            }
        }


        private void DisplayBuchung(KassenBuchung kb)
        {
            // A non-null part is loaded for correction and marked with a red "Korrektur" heading.
            // Null creates a fresh part through CreateTeilbuchung that only becomes part of
            // hauptbuchung when AddCurrentBuchung adds it.
            if (kb != null)
            {
                // Korrektur einer Buchung
                aufteilungLabel.Text = "Korrektur";
                aufteilungLabel.ForeColor = Color.Red;
                currentTeilBuchung = kb;
                currentTeilBuchungKorrektur = true;
            }
            else
            {
                aufteilungLabel.Text = "Aufteilung";
                aufteilungLabel.ResetForeColor();

                currentTeilBuchung = hauptbuchung.CreateTeilbuchung();

                // Neue Buchung: Wenn EÜR und StSchlüssel gibt, dann mit diesem vorbelegen.
                long stsId;
                int stsNr;
                string errMsg;
                // Only for EÜR with accounts, and only if CheckSteuerschluessel resolves a key
                // without input. EÜR (cash basis) is read as Ist, as 090 ErfassenKassenberichtBewegungForm does.
                if (management.Einstellungen.MitKonten && management.Wirtschaftsjahr.Versteuerungsart == 
                    Vallalia.Versteuerungsart.Ist &&
                    management.CheckSteuerschluessel(null, out stsId, out stsNr, out errMsg))
                {
                    currentTeilBuchung.SteuerschluesselId = stsId;
                }
                currentTeilBuchungKorrektur = false;
            }

            // All boxes are refilled from the part; ids of 0 come back from the display lookups as
            // whatever text they map to.
            belegTextBox.Text = currentTeilBuchung.Beleg.ToString();
            betragTextBox.Text = BetragToString(currentTeilBuchung.Betrag);
            // E/A always follows the main entry; a part cannot change direction.
            eaTextBox.Text = hauptbuchung.Einnahme ? "E" : "A";
            string[] texts = management.GetSteuerschluesselFuerAnzeige(currentTeilBuchung.SteuerschluesselId);
            stsTextBox.Text = texts[0];
            texts = management.GetKontoFuerAnzeige(currentTeilBuchung.GegenkontoId);
            kontoTextBox.Text = texts[0];
            oposTextBox.Text = currentTeilBuchung.OposBelegnummer;
            texts = management.GetSolmerexKtrFuerAnzeige(currentTeilBuchung.KostenstelleId, false);
            solmerexTextBox.Text = texts[0];
            texts = management.GetSolmerexKtrFuerAnzeige(currentTeilBuchung.KostentraegerId, true);
            ktrTextBox.Text = texts[0];
            textTextBox.Text = currentTeilBuchung.Buchungstext;
            textbausteinLabel.Visible = false;
            // The template link is cleared for fresh and corrected parts alike; the text box's
            // validation can set it again.
            currentTeilBuchung.TextbausteinId = 0;

            // Focus always returns to the amount box, the first edit field.
            betragTextBox.Focus();
        }


        private bool AddCurrentBuchung()
        {
            // Refused before any change when the Gegenkonto requires a solmerex and the part has
            // none; the part stays in the input row unchanged.
            if (currentTeilBuchung.KostenstelleId == 0 && management.IsKostenstelleRequired(currentTeilBuchung.GegenkontoId))
            {
                MessageBox.Show(this, "Buchung für GuV-Konto benötigt eine Kostenstelle.", "Speichern nicht möglich",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // With Personenkonten enabled, an Opos number is kept only when the Gegenkonto is a
            // Personenkonto.
            if (management.Einstellungen.MitPersonenkonten && !management.IsPersonenkonto(currentTeilBuchung.GegenkontoId))
            {
                currentTeilBuchung.OposBelegnummer = null;
            }

            // A corrected part is already in hauptbuchung, so only a fresh part is added, both to
            // hauptbuchung and to newTeilbuchungen for rollback.
            if (!currentTeilBuchungKorrektur)
            {
                hauptbuchung.AddTeilbuchung(currentTeilBuchung);
                newTeilbuchungen.Add(currentTeilBuchung);
            }
            DisplayBuchung(null);
            DisplayList();
            CalcRestbetrag();
            return true;
        }


        private void DeleteBuchung(KassenBuchung kb)
        {
            // In uebernahmeMode a part with a nonzero Id is kept silently; the context menu
            // disables deletion by the same rule.
            if (kb.Id != 0 && uebernahmeMode)
            {
                return;
            }

            // Removal is by Beleg. The list removal does nothing for parts that existed before the
            // dialog opened. The input row is reset even when the deleted part was not the one
            // being edited.
            hauptbuchung.RemoveTeilbuchung(kb.Beleg);
            newTeilbuchungen.Remove(kb);
            DisplayBuchung(null);
            DisplayList();
            CalcRestbetrag();
        }


        // Listenanzeige

        private void DisplayList()
        {
            // Rebuilds the grid from scratch on each call: redraw is suspended and the rows are
            // cut back to the fixed header before every part of hauptbuchung is added again.
            buchungGrid.Redraw = false;
            buchungGrid.Rows.Count = buchungGrid.Rows.Fixed;
            try
            {
                foreach (KassenBuchung item in hauptbuchung.Teilbuchungen)
                {
                    Row r = buchungGrid.Rows.Add();
                    r.UserData = item;
                    // Shows the main and part Beleg numbers, e.g. main 12 and part 3 give "12 /
                    // 3".
                    r[belegColIdx] = string.Format("{0} / {1}", hauptbuchung.Beleg, item.Beleg);
                    if (item.Geloescht)
                    {
                        // A part flagged Geloescht stays listed but shows only the notice, with no
                        // amount or accounts.
                        r[textColIdx] = "Wurde gelöscht!";
                    }
                    else
                    {
                        r[betragColIdx] = BetragToString(item.Betrag);
                        r[eaColIdx] = hauptbuchung.Einnahme ? "E" : "A";
                        // Ids of 0 or less give empty cells instead of a lookup. The konto cell is
                        // always looked up.
                        r[stsColIdx] = (item.SteuerschluesselId > 0) ?
                            management.GetSteuerschluesselFuerAnzeige(item.SteuerschluesselId)[0] :
                            string.Empty;
                        r[kontoColIdx] = management.GetKontoFuerAnzeige(item.GegenkontoId)[0];
                        r[oposColIdx] = item.OposBelegnummer;
                        r[solmerexColIdx] = (item.KostenstelleId > 0) ?
                            management.GetSolmerexKtrFuerAnzeige(item.KostenstelleId, false)[0] :
                            string.Empty;
                        r[ktrColIdx] = (item.KostentraegerId > 0) ?
                            management.GetSolmerexKtrFuerAnzeige(item.KostentraegerId, true)[0] :
                            string.Empty;
                        r[textColIdx] = item.Buchungstext;
                    }
                }
            }
            finally
            {
                // Runs in finally, so the grid redraws and resizes its columns even if a lookup
                // throws.
                buchungGrid.Redraw = true;
                buchungGrid.AutoSizeCols();
            }
        }


        private void CalcRestbetrag()
        {
            // Example: main amount 100.00 with parts 60.00 and 40.00 gives a sum of 100.00 and a
            // remainder of 0.00, which clears the error and focuses save. With only the 60.00
            // part, the remainder is 40.00 and the error is set.
            decimal sumTeilbetrag = hauptbuchung.GetSummeTeilbuchungen();
            aufteilungSumTextBox.Text = BetragToString(sumTeilbetrag);
            var restbetrag = hauptbuchung.Betrag - sumTeilbetrag;
            restbetragSumTextBox.Text = BetragToString(restbetrag);

            // The error text on the remainder box is the gate checked by saveButton_Click. Any
            // nonzero remainder, positive or negative, blocks saving.
            errorProvider.SetError(restbetragSumTextBox,
                restbetrag != 0 ? "Der Betrag wurde nich vollständig aufgeteilt." : string.Empty);
            // Focus moves to save only when parts exist. A main amount of 0 with no parts leaves
            // no error but keeps focus in the input row.
            if (hauptbuchung.ContainsTeilbuchungen && restbetrag == 0)
            {
                saveButton.Focus();
            }
        }


        private string BetragToString(decimal betrag)
        {
            // Uses the current culture's separators: 1234.5 gives "1,234.50" under en-US and
            // "1.234,50" under de-DE; 0 gives "0.00" and -5 gives "-5.00".
            return betrag.ToString("#,###,##0.00");
        }


        // Events

        private void buchungGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A left double-click on a data row loads that part for correction, replacing the
            // fresh part in the input row.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var kb = SelectedBuchung;
            if (kb != null)
            {
                DisplayBuchung(kb);
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // With no data row selected the menu does not open. Delete is enabled by the same rule
            // DeleteBuchung enforces.
            var kb = SelectedBuchung;
            if (kb == null)
            {
                e.Cancel = true;
                return;
            }
            delBuchungMenuItem.Enabled = kb.Id == 0 || !uebernahmeMode;
        }


        private void delBuchungMenuItem_Click(object sender, EventArgs e)
        {
            var kb = SelectedBuchung;
            if (kb != null)
            {
                DeleteBuchung(kb);
            }
        }


        private void saveButton_Click(object sender, EventArgs e)
        {
            // Does nothing while the remainder error is set, so the dialog stays open.
            if (!String.IsNullOrEmpty(errorProvider.GetError(restbetragSumTextBox)))
            {
                return;
            }
            // Commits the edit on every part before setting DialogResult. Setting it closes the
            // modal form, and OnFormClosing then sees OK and keeps the changes. The save button
            // has no DialogResult of its own, so this is the only way to close with OK.
            foreach (var item in hauptbuchung.Teilbuchungen)
            {
                item.EndEditTeilbuchung();
            }
            DialogResult = DialogResult.OK;
        }


        // WinForms-Designer
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the context menu and the error provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private Label label5;
        private Label label4;
        /// <summary>
        /// Read-only; besides showing the remainder, its error provider text decides whether saving
        /// is allowed.
        /// </summary>
        private TextBox restbetragSumTextBox;
        private TextBox aufteilungSumTextBox;
        private Label label3;
        private TextBox betragSumTextBox;
        private Label label2;
        private TextBox datumSumTextBox;
        private Label label1;
        private TextBox kontoSumTextBox;
        private Button cancelButton;
        private Button saveButton;
        private Label buchungLabel;
        private Vallalia.Common.Controls.Divider divider1;
        private Vallalia.Common.Controls.Divider divider2;
        private Label aufteilungLabel;
        private TextBox solmerexTextBox;
        private Label solmerexLabel;
        private TextBox textTextBox;
        private Label textLabel;
        private TextBox kontoTextBox;
        private Label kontoLabel;
        private TextBox stsTextBox;
        private Label stsLabel;
        private TextBox eaTextBox;
        private Label eaLabel;
        private TextBox betragTextBox;
        private Label betargLabel;
        private TextBox belegTextBox;
        private Label belegLabel;
        /// <summary>
        /// Read-only grid with row selection, no sorting and no dragging; its named columns come
        /// from the ColumnInfo resource.
        /// </summary>
        private Vallalia.Common.Controls.ProfessionalFlexGrid buchungGrid;
        private Label label9;
        /// <summary>
        /// Hosts the input row: panel1 (Beleg, amount, E/A) and the sts, konto, Opos, solmerex and
        /// ktr panels, all docked left, plus the text panel, which fills the rest.
        /// </summary>
        private Panel eingabePanel;
        private ErrorProvider errorProvider;
        private Label statusLabel;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem delBuchungMenuItem;
        private Panel panel1;
        private Panel textPanel;
        private Panel solmerexPanel;
        private Panel oposPanel;
        private TextBox oposTextBox;
        private Label label6;
        private Panel kontoPanel;
        private Panel stsPanel;
        /// <summary>
        /// Shown while a template is linked to the part; clicking it removes the link.
        /// </summary>
        private Label textbausteinLabel;
        private Panel ktrPanel;
        private TextBox ktrTextBox;
        private Label ktrLabel;
        private Panel panel2;

        /// <summary>
        /// Designer layout. KeyPreview routes keys to the OnKey overrides, and CancelButton maps
        /// Escape to a Cancel result, which OnFormClosing rolls back. Every edit box wires Click
        /// and Enter to Textbox_Enter and Validating to TextBox_Validating. The Beleg and E/A boxes
        /// are read-only and skipped by Tab, and the tax-key box accepts at most two characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeilbuchungenDialog));
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.restbetragSumTextBox = new System.Windows.Forms.TextBox();
            this.aufteilungSumTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.betragSumTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.datumSumTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.kontoSumTextBox = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.buchungLabel = new System.Windows.Forms.Label();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.aufteilungLabel = new System.Windows.Forms.Label();
            this.solmerexTextBox = new System.Windows.Forms.TextBox();
            this.solmerexLabel = new System.Windows.Forms.Label();
            this.textTextBox = new System.Windows.Forms.TextBox();
            this.textLabel = new System.Windows.Forms.Label();
            this.kontoTextBox = new System.Windows.Forms.TextBox();
            this.kontoLabel = new System.Windows.Forms.Label();
            this.stsTextBox = new System.Windows.Forms.TextBox();
            this.stsLabel = new System.Windows.Forms.Label();
            this.eaTextBox = new System.Windows.Forms.TextBox();
            this.eaLabel = new System.Windows.Forms.Label();
            this.betragTextBox = new System.Windows.Forms.TextBox();
            this.betargLabel = new System.Windows.Forms.Label();
            this.belegTextBox = new System.Windows.Forms.TextBox();
            this.belegLabel = new System.Windows.Forms.Label();
            this.buchungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.delBuchungMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label9 = new System.Windows.Forms.Label();
            this.eingabePanel = new System.Windows.Forms.Panel();
            this.textPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textbausteinLabel = new System.Windows.Forms.Label();
            this.ktrPanel = new System.Windows.Forms.Panel();
            this.ktrTextBox = new System.Windows.Forms.TextBox();
            this.ktrLabel = new System.Windows.Forms.Label();
            this.solmerexPanel = new System.Windows.Forms.Panel();
            this.oposPanel = new System.Windows.Forms.Panel();
            this.oposTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.kontoPanel = new System.Windows.Forms.Panel();
            this.stsPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.buchungGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.eingabePanel.SuspendLayout();
            this.textPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ktrPanel.SuspendLayout();
            this.solmerexPanel.SuspendLayout();
            this.oposPanel.SuspendLayout();
            this.kontoPanel.SuspendLayout();
            this.stsPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(145, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Restbetrag:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(145, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Aufteilung:";
            // 
            // restbetragSumTextBox
            // 
            this.restbetragSumTextBox.Location = new System.Drawing.Point(223, 84);
            this.restbetragSumTextBox.Name = "restbetragSumTextBox";
            this.restbetragSumTextBox.ReadOnly = true;
            this.restbetragSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.restbetragSumTextBox.TabIndex = 10;
            this.restbetragSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungSumTextBox
            // 
            this.aufteilungSumTextBox.Location = new System.Drawing.Point(223, 58);
            this.aufteilungSumTextBox.Name = "aufteilungSumTextBox";
            this.aufteilungSumTextBox.ReadOnly = true;
            this.aufteilungSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.aufteilungSumTextBox.TabIndex = 8;
            this.aufteilungSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Betrag:";
            // 
            // betragSumTextBox
            // 
            this.betragSumTextBox.Location = new System.Drawing.Point(59, 58);
            this.betragSumTextBox.Name = "betragSumTextBox";
            this.betragSumTextBox.ReadOnly = true;
            this.betragSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.betragSumTextBox.TabIndex = 6;
            this.betragSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Datum:";
            // 
            // datumSumTextBox
            // 
            this.datumSumTextBox.Location = new System.Drawing.Point(59, 32);
            this.datumSumTextBox.Name = "datumSumTextBox";
            this.datumSumTextBox.ReadOnly = true;
            this.datumSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.datumSumTextBox.TabIndex = 2;
            this.datumSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(145, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Kassenkonto:";
            // 
            // kontoSumTextBox
            // 
            this.kontoSumTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoSumTextBox.Location = new System.Drawing.Point(223, 32);
            this.kontoSumTextBox.Name = "kontoSumTextBox";
            this.kontoSumTextBox.ReadOnly = true;
            this.kontoSumTextBox.Size = new System.Drawing.Size(409, 20);
            this.kontoSumTextBox.TabIndex = 4;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(557, 427);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Abbre&chen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(466, 427);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(85, 23);
            this.saveButton.TabIndex = 15;
            this.saveButton.Text = "Ü&bernehmen";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // buchungLabel
            // 
            this.buchungLabel.AutoSize = true;
            this.buchungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buchungLabel.Location = new System.Drawing.Point(12, 9);
            this.buchungLabel.Name = "buchungLabel";
            this.buchungLabel.Size = new System.Drawing.Size(108, 13);
            this.buchungLabel.TabIndex = 0;
            this.buchungLabel.Text = "Eingangsbuchung";
            // 
            // divider1
            // 
            this.divider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divider1.Location = new System.Drawing.Point(15, 25);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(617, 1);
            this.divider1.TabIndex = 0;
            // 
            // divider2
            // 
            this.divider2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divider2.Location = new System.Drawing.Point(15, 123);
            this.divider2.Name = "divider2";
            this.divider2.Size = new System.Drawing.Size(617, 1);
            this.divider2.TabIndex = 0;
            // 
            // aufteilungLabel
            // 
            this.aufteilungLabel.AutoSize = true;
            this.aufteilungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aufteilungLabel.Location = new System.Drawing.Point(12, 107);
            this.aufteilungLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.aufteilungLabel.Name = "aufteilungLabel";
            this.aufteilungLabel.Size = new System.Drawing.Size(64, 13);
            this.aufteilungLabel.TabIndex = 11;
            this.aufteilungLabel.Text = "Aufteilung";
            // 
            // solmerexTextBox
            // 
            this.solmerexTextBox.Location = new System.Drawing.Point(3, 19);
            this.solmerexTextBox.Name = "solmerexTextBox";
            this.solmerexTextBox.Size = new System.Drawing.Size(55, 20);
            this.solmerexTextBox.TabIndex = 1;
            this.solmerexTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.solmerexTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.solmerexTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.solmerexTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // solmerexLabel
            // 
            this.solmerexLabel.AutoSize = true;
            this.solmerexLabel.Location = new System.Drawing.Point(0, 3);
            this.solmerexLabel.Name = "solmerexLabel";
            this.solmerexLabel.Size = new System.Drawing.Size(51, 13);
            this.solmerexLabel.TabIndex = 0;
            this.solmerexLabel.Text = "Kostenst.";
            // 
            // textTextBox
            // 
            this.textTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textTextBox.Location = new System.Drawing.Point(3, 19);
            this.textTextBox.Name = "textTextBox";
            this.textTextBox.Size = new System.Drawing.Size(171, 20);
            this.textTextBox.TabIndex = 1;
            this.textTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.textTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.textTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // textLabel
            // 
            this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLabel.AutoSize = true;
            this.textLabel.Location = new System.Drawing.Point(0, 3);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(28, 13);
            this.textLabel.TabIndex = 0;
            this.textLabel.Text = "Text";
            // 
            // kontoTextBox
            // 
            this.kontoTextBox.Location = new System.Drawing.Point(3, 19);
            this.kontoTextBox.Name = "kontoTextBox";
            this.kontoTextBox.Size = new System.Drawing.Size(55, 20);
            this.kontoTextBox.TabIndex = 1;
            this.kontoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.kontoTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.kontoTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.kontoTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // kontoLabel
            // 
            this.kontoLabel.AutoSize = true;
            this.kontoLabel.Location = new System.Drawing.Point(0, 3);
            this.kontoLabel.Name = "kontoLabel";
            this.kontoLabel.Size = new System.Drawing.Size(35, 13);
            this.kontoLabel.TabIndex = 0;
            this.kontoLabel.Text = "Konto";
            // 
            // stsTextBox
            // 
            this.stsTextBox.Location = new System.Drawing.Point(3, 19);
            this.stsTextBox.MaxLength = 2;
            this.stsTextBox.Name = "stsTextBox";
            this.stsTextBox.Size = new System.Drawing.Size(35, 20);
            this.stsTextBox.TabIndex = 1;
            this.stsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.stsTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.stsTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.stsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // stsLabel
            // 
            this.stsLabel.AutoSize = true;
            this.stsLabel.Location = new System.Drawing.Point(0, 3);
            this.stsLabel.Name = "stsLabel";
            this.stsLabel.Size = new System.Drawing.Size(41, 13);
            this.stsLabel.TabIndex = 0;
            this.stsLabel.Text = "StSchl.";
            // 
            // eaTextBox
            // 
            this.eaTextBox.Location = new System.Drawing.Point(127, 19);
            this.eaTextBox.Name = "eaTextBox";
            this.eaTextBox.ReadOnly = true;
            this.eaTextBox.Size = new System.Drawing.Size(23, 20);
            this.eaTextBox.TabIndex = 5;
            this.eaTextBox.TabStop = false;
            this.eaTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // eaLabel
            // 
            this.eaLabel.AutoSize = true;
            this.eaLabel.Location = new System.Drawing.Point(124, 3);
            this.eaLabel.Name = "eaLabel";
            this.eaLabel.Size = new System.Drawing.Size(26, 13);
            this.eaLabel.TabIndex = 4;
            this.eaLabel.Text = "E/A";
            // 
            // betragTextBox
            // 
            this.betragTextBox.Location = new System.Drawing.Point(41, 19);
            this.betragTextBox.Name = "betragTextBox";
            this.betragTextBox.Size = new System.Drawing.Size(80, 20);
            this.betragTextBox.TabIndex = 3;
            this.betragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.betragTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.betragTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.betragTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // betargLabel
            // 
            this.betargLabel.AutoSize = true;
            this.betargLabel.Location = new System.Drawing.Point(38, 3);
            this.betargLabel.Name = "betargLabel";
            this.betargLabel.Size = new System.Drawing.Size(38, 13);
            this.betargLabel.TabIndex = 2;
            this.betargLabel.Text = "Betrag";
            // 
            // belegTextBox
            // 
            this.belegTextBox.Location = new System.Drawing.Point(0, 19);
            this.belegTextBox.Name = "belegTextBox";
            this.belegTextBox.ReadOnly = true;
            this.belegTextBox.Size = new System.Drawing.Size(35, 20);
            this.belegTextBox.TabIndex = 1;
            this.belegTextBox.TabStop = false;
            this.belegTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // belegLabel
            // 
            this.belegLabel.AutoSize = true;
            this.belegLabel.Location = new System.Drawing.Point(-3, 3);
            this.belegLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.belegLabel.Name = "belegLabel";
            this.belegLabel.Size = new System.Drawing.Size(34, 13);
            this.belegLabel.TabIndex = 0;
            this.belegLabel.Text = "Beleg";
            // 
            // buchungGrid
            // 
            this.buchungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.buchungGrid.AllowEditing = false;
            this.buchungGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.buchungGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buchungGrid.AutoGenerateColumns = false;
            this.buchungGrid.AutoResize = false;
            this.buchungGrid.ColumnInfo = resources.GetString("buchungGrid.ColumnInfo");
            this.buchungGrid.ContextMenuStrip = this.contextMenuStrip;
            this.buchungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.buchungGrid.ExtendLastCol = true;
            this.buchungGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.buchungGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.buchungGrid.Location = new System.Drawing.Point(15, 175);
            this.buchungGrid.Name = "buchungGrid";
            this.buchungGrid.ReselectWithRightMouse = true;
            this.buchungGrid.Rows.Count = 1;
            this.buchungGrid.Rows.DefaultSize = 17;
            this.buchungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.buchungGrid.Size = new System.Drawing.Size(617, 246);
            this.buchungGrid.StyleInfo = resources.GetString("buchungGrid.StyleInfo");
            this.buchungGrid.TabIndex = 13;
            this.buchungGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.buchungGrid_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.delBuchungMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(167, 26);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // delBuchungMenuItem
            // 
            this.delBuchungMenuItem.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.delBuchungMenuItem.Name = "delBuchungMenuItem";
            this.delBuchungMenuItem.Size = new System.Drawing.Size(166, 22);
            this.delBuchungMenuItem.Text = "Buchung löschen";
            this.delBuchungMenuItem.Click += new System.EventHandler(this.delBuchungMenuItem_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(139, 133);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "E/A";
            // 
            // eingabePanel
            // 
            this.eingabePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eingabePanel.Controls.Add(this.textPanel);
            this.eingabePanel.Controls.Add(this.ktrPanel);
            this.eingabePanel.Controls.Add(this.solmerexPanel);
            this.eingabePanel.Controls.Add(this.oposPanel);
            this.eingabePanel.Controls.Add(this.kontoPanel);
            this.eingabePanel.Controls.Add(this.stsPanel);
            this.eingabePanel.Controls.Add(this.panel1);
            this.eingabePanel.Location = new System.Drawing.Point(15, 127);
            this.eingabePanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.eingabePanel.Name = "eingabePanel";
            this.eingabePanel.Size = new System.Drawing.Size(617, 42);
            this.eingabePanel.TabIndex = 12;
            // 
            // textPanel
            // 
            this.textPanel.Controls.Add(this.panel2);
            this.textPanel.Controls.Add(this.textTextBox);
            this.textPanel.Controls.Add(this.textLabel);
            this.textPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textPanel.Location = new System.Drawing.Point(443, 0);
            this.textPanel.Name = "textPanel";
            this.textPanel.Size = new System.Drawing.Size(174, 42);
            this.textPanel.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.textbausteinLabel);
            this.panel2.Location = new System.Drawing.Point(31, 3);
            this.panel2.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(143, 15);
            this.panel2.TabIndex = 2;
            // 
            // textbausteinLabel
            // 
            this.textbausteinLabel.AutoSize = true;
            this.textbausteinLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textbausteinLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.textbausteinLabel.ForeColor = System.Drawing.Color.Red;
            this.textbausteinLabel.Location = new System.Drawing.Point(25, 0);
            this.textbausteinLabel.Name = "textbausteinLabel";
            this.textbausteinLabel.Size = new System.Drawing.Size(118, 15);
            this.textbausteinLabel.TabIndex = 0;
            this.textbausteinLabel.Text = "Textbaustein entfernen";
            this.textbausteinLabel.Visible = false;
            this.textbausteinLabel.Click += new System.EventHandler(this.textbausteinLabel_Click);
            // 
            // ktrPanel
            // 
            this.ktrPanel.Controls.Add(this.ktrTextBox);
            this.ktrPanel.Controls.Add(this.ktrLabel);
            this.ktrPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.ktrPanel.Location = new System.Drawing.Point(382, 0);
            this.ktrPanel.Name = "ktrPanel";
            this.ktrPanel.Size = new System.Drawing.Size(61, 42);
            this.ktrPanel.TabIndex = 5;
            // 
            // ktrTextBox
            // 
            this.ktrTextBox.Location = new System.Drawing.Point(3, 19);
            this.ktrTextBox.Name = "ktrTextBox";
            this.ktrTextBox.Size = new System.Drawing.Size(55, 20);
            this.ktrTextBox.TabIndex = 1;
            this.ktrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ktrTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.ktrTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.ktrTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // ktrLabel
            // 
            this.ktrLabel.AutoSize = true;
            this.ktrLabel.Location = new System.Drawing.Point(0, 3);
            this.ktrLabel.Name = "ktrLabel";
            this.ktrLabel.Size = new System.Drawing.Size(49, 13);
            this.ktrLabel.TabIndex = 0;
            this.ktrLabel.Text = "Kostentr.";
            // 
            // solmerexPanel
            // 
            this.solmerexPanel.Controls.Add(this.solmerexTextBox);
            this.solmerexPanel.Controls.Add(this.solmerexLabel);
            this.solmerexPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.solmerexPanel.Location = new System.Drawing.Point(321, 0);
            this.solmerexPanel.Name = "solmerexPanel";
            this.solmerexPanel.Size = new System.Drawing.Size(61, 42);
            this.solmerexPanel.TabIndex = 4;
            // 
            // oposPanel
            // 
            this.oposPanel.Controls.Add(this.oposTextBox);
            this.oposPanel.Controls.Add(this.label6);
            this.oposPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.oposPanel.Location = new System.Drawing.Point(255, 0);
            this.oposPanel.Name = "oposPanel";
            this.oposPanel.Size = new System.Drawing.Size(66, 42);
            this.oposPanel.TabIndex = 3;
            // 
            // oposTextBox
            // 
            this.oposTextBox.Location = new System.Drawing.Point(3, 19);
            this.oposTextBox.Name = "oposTextBox";
            this.oposTextBox.Size = new System.Drawing.Size(60, 20);
            this.oposTextBox.TabIndex = 1;
            this.oposTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.oposTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.oposTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.oposTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Opos Beleg";
            // 
            // kontoPanel
            // 
            this.kontoPanel.Controls.Add(this.kontoTextBox);
            this.kontoPanel.Controls.Add(this.kontoLabel);
            this.kontoPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.kontoPanel.Location = new System.Drawing.Point(194, 0);
            this.kontoPanel.Name = "kontoPanel";
            this.kontoPanel.Size = new System.Drawing.Size(61, 42);
            this.kontoPanel.TabIndex = 2;
            // 
            // stsPanel
            // 
            this.stsPanel.Controls.Add(this.stsTextBox);
            this.stsPanel.Controls.Add(this.stsLabel);
            this.stsPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.stsPanel.Location = new System.Drawing.Point(153, 0);
            this.stsPanel.Name = "stsPanel";
            this.stsPanel.Size = new System.Drawing.Size(41, 42);
            this.stsPanel.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.belegLabel);
            this.panel1.Controls.Add(this.belegTextBox);
            this.panel1.Controls.Add(this.eaTextBox);
            this.panel1.Controls.Add(this.eaLabel);
            this.panel1.Controls.Add(this.betargLabel);
            this.panel1.Controls.Add(this.betragTextBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(153, 42);
            this.panel1.TabIndex = 0;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 427);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(388, 23);
            this.statusLabel.TabIndex = 14;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TeilbuchungenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(644, 462);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.eingabePanel);
            this.Controls.Add(this.buchungGrid);
            this.Controls.Add(this.divider2);
            this.Controls.Add(this.aufteilungLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buchungLabel);
            this.Controls.Add(this.restbetragSumTextBox);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.aufteilungSumTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.betragSumTextBox);
            this.Controls.Add(this.datumSumTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.kontoSumTextBox);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "TeilbuchungenDialog";
            this.SaveLocation = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buchungsaufteilung";
            ((System.ComponentModel.ISupportInitialize)(this.buchungGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.eingabePanel.ResumeLayout(false);
            this.textPanel.ResumeLayout(false);
            this.textPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ktrPanel.ResumeLayout(false);
            this.ktrPanel.PerformLayout();
            this.solmerexPanel.ResumeLayout(false);
            this.solmerexPanel.PerformLayout();
            this.oposPanel.ResumeLayout(false);
            this.oposPanel.PerformLayout();
            this.kontoPanel.ResumeLayout(false);
            this.kontoPanel.PerformLayout();
            this.stsPanel.ResumeLayout(false);
            this.stsPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code
    }
}
