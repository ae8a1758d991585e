/*
 * Asks where a booking that changes an already reported UStVA period is to be accounted: in the
 * next period still due or in the original period. The constructor turns the UStVA and ZM return
 * lists into arrays indexed by month. OnShown then runs BelegenDaten, which fills a read-only grid
 * with the year's return months, finds the next due period, labels the two radio buttons and picks
 * the default. While belegen is true, radioButton1's ZM checks are skipped; after that, user
 * changes are validated and may prompt about the ELSTER pool. When the dialog has closed, the
 * caller reads the outcome through GetKorrektur, GetVorbelegung, GetLoeschenPool and
 * GetKeineKorrekturMoeglich.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.UStVA
{
    internal class UStVAFirst_KorrekturDialog : System.Windows.Forms.Form
    {
        private Vallalia.Rechnungswesen.BuchungBilanzBase buchung;
        /// <summary>
        /// Indexed by month 1 to 12, with slot 0 unused; every slot holds an object, a fresh one
        /// where the list had no return for that month.
        /// </summary>
        private Vallalia.Rechnungswesen.UStVAAbgabe[] ustvaAbgabeliste;
        private Vallalia.Rechnungswesen.UStVAAbgabe[] zmAbgabeliste;
        private bool loeschen;
        private bool isInPool;
        /// <summary>
        /// Together with isInPool, selects between the pool question and the forced switch to the
        /// next period in radioButton2_CheckedChanged.
        /// </summary>
        private bool vaIsSent;
        /// <summary>
        /// Set only when the user agrees to reset the pooled return; GetKorrektur then returns
        /// Keine whatever button is checked.
        /// </summary>
        private bool loeschenPool;
        private bool datumKorrektur;
        /// <summary>
        /// The choice from an earlier run; BelegenDaten restores it through SetKorrektur when no
        /// booking correction exists.
        /// </summary>
        private Vallalia.UStVAKorrektur lastSetKorrektur;
        /// <summary>
        /// When not null, BelegenDaten refuses a second correction and closes the dialog, and the
        /// pool question is not asked.
        /// </summary>
        private Vallalia.Rechnungswesen.UStVAKorrekturen lastBuchungKorrektur;

        /// <summary>
        /// 0 preselects radioButton1 and any other value radioButton2, matching the values
        /// GetVorbelegung returns.
        /// </summary>
        private int vorbelegung;

        /// <summary>
        /// Grid row, equal to the month number, of the next return due. For a date correction
        /// BelegenDaten replaces it with the original period's month, so radioButton1 then selects
        /// that row.
        /// </summary>
        private int naechsterMonat;
        /// <summary>
        /// Month of the booking's UStVA date, set in BelegenDaten; radioButton2_CheckedChanged maps
        /// it to the row of its period.
        /// </summary>
        private int monat;

        /// <summary>
        /// Keys have the form year * 100 + month, e.g. 201204; each rhythm applies from its key
        /// until the next larger key.
        /// </summary>
        private System.Collections.Generic.SortedDictionary<int, Vallalia.UStVARhythmus> uStVARhytmusliste;
        /// <summary>
        /// True while BelegenDaten fills the dialog, so that radioButton1_CheckedChanged does not
        /// run its ZM checks on selections made by code.
        /// </summary>
        private bool belegen;
        /// <summary>
        /// Set when the booking already has a correction; read through GetKeineKorrekturMoeglich.
        /// </summary>
        private bool keineKorrekturMoeglich;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private Vallalia.Common.Controls.ProfessionalFlexGrid abgabeGrid;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button weiterButton;
        private System.Windows.Forms.Button abbruchButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;

        
        /// <summary>
        /// Only stores the inputs; the grid, labels and radio buttons are not filled until OnShown.
        /// Both lists go through BelegenAbgabeliste and must not be null.
        /// </summary>
        internal UStVAFirst_KorrekturDialog(Vallalia.Rechnungswesen.BuchungBilanzBase buchung, 
                                            System.Collections.Generic.SortedDictionary<int, Vallalia.UStVARhythmus> uStVARhytmusliste, 
                                            System.Collections.Generic.List<Vallalia.Rechnungswesen.UStVAAbgabe> ustvaAbgabeliste, 
                                            System.Collections.Generic.List<Vallalia.Rechnungswesen.UStVAAbgabe> zmAbgabeliste, 
                                            bool loeschen, bool isInPool, bool vaIsSent, 
                                            Vallalia.UStVAKorrektur korrektur, bool datumKorrektur, int vorbelegung, 
                                            Vallalia.Rechnungswesen.UStVAKorrekturen buchungKorrektur)
       {
            this.InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            this.buchung = buchung;
            // Converted here so that BelegenDaten and AnzeigeMonatOk can index by month and read
            // every slot without null checks.
            this.ustvaAbgabeliste = BelegenAbgabeliste(ustvaAbgabeliste);
            this.zmAbgabeliste = BelegenAbgabeliste(zmAbgabeliste);

            this.loeschen = loeschen;
            this.isInPool = isInPool;
            this.vaIsSent = vaIsSent;
            this.datumKorrektur = datumKorrektur;
            this.lastSetKorrektur = korrektur;
            this.loeschenPool = false;

            this.vorbelegung = vorbelegung;
            this.lastBuchungKorrektur = buchungKorrektur;

            this.uStVARhytmusliste = uStVARhytmusliste;
            this.belegen = true;

            this.naechsterMonat = 0;
            this.monat = 0;
            
        }

        #region Events
        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // Paints the form before BelegenDaten runs, which may show message boxes or close the
            // dialog.
            this.Refresh();
            this.BelegenDaten();
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // KeyPreview is set in InitializeComponent, so Escape reaches the form even while a
            // radio button has focus; it goes through the cancel button's handler.
            if (e.KeyCode == Keys.Escape)
            {
                this.abbruchButton.PerformClick();
            }
        }

        /// <summary>
        /// The only place that sets DialogResult.OK. It is reached by the button, by Return on a
        /// radio button, or by a Yes to the pool question.
        /// </summary>
        private void weiterButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without setting DialogResult, so a caller that used ShowDialog gets Cancel.
        /// </summary>
        private void abbruchButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void radioButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.weiterButton.PerformClick();
            }
        }

        /// <summary>
        /// Runs when the button is checked and also when it is unchecked. The ZM checks act only
        /// when radioButton1 becomes checked after BelegenDaten has cleared belegen.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // A booking already reported in a ZM period may be corrected only in its original
            // month, so the choice is switched back to radioButton2.
            if (!belegen && this.buchung.ZMZeitraum != 0 && this.radioButton1.Checked)
            {
                System.Windows.Forms.MessageBox.Show(this, "ZM-relevante Buchungen dürfen nur im Originalmonat berichtigt werden!", 
                                                     this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.radioButton2.Checked = true;
                return;
            }

            // The same rule applies to a booking that is not yet in any UStVA period but has a
            // non-empty IdNummerBinnenmarkt; the message calls both cases ZM-relevant.
            if (!belegen && this.buchung.UStVAZeitraum == 0 && !string.IsNullOrEmpty(this.buchung.IdNummerBinnenmarkt) && this.radioButton1.Checked)
            {
                System.Windows.Forms.MessageBox.Show(this, "ZM-relevante Buchungen dürfen nur im Originalmonat nachgebucht werden!",
                                                     this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.radioButton2.Checked = true;
                return;
            }

            // Selects the next due period in the grid.
            this.abgabeGrid.Row = this.naechsterMonat;
        }

        /// <summary>
        /// Does not check belegen, so the pool question can also appear when BelegenDaten checks
        /// radioButton2 as the default.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            bool keinePeriode;
            System.DateTime datumUStVAWert = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.buchung, out keinePeriode);
            // The rhythm is looked up for the booking's UStVA date. The grid row used is the row
            // that holds that period's return: December for yearly filers, the quarter's last
            // month for quarterly filers, the booking month itself for monthly filers.
            Vallalia.UStVARhythmus rhythmus = GetAktuellenUStVARhytmus(this.uStVARhytmusliste, datumUStVAWert.Month, datumUStVAWert.Year);
            // monat comes from BelegenDaten; for example, a quarterly rhythm with monat 8 gives
            // row 9. A rhythm of Keine leaves the row unchanged.
            if (rhythmus == Vallalia.UStVARhythmus.Jahr)
            {
                this.abgabeGrid.Row = 12;
            }
            else if (rhythmus == Vallalia.UStVARhythmus.Monat)
            {
                this.abgabeGrid.Row = this.monat;
            }
            else if (rhythmus == Vallalia.UStVARhythmus.Quartal)
            {

                if (this.monat >= 1 && this.monat <= 3)
                {
                    this.abgabeGrid.Row = 3;
                }
                else if (this.monat >= 4 && this.monat <= 6)
                {
                    this.abgabeGrid.Row = 6;
                }
                else if (this.monat >= 7 && this.monat <= 9)
                {
                    this.abgabeGrid.Row = 9;
                }
                else if (this.monat >= 10 && this.monat <= 12)
                {
                    this.abgabeGrid.Row = 12;
                }
            }

            // Abfrage ob die UVa im Original Zeitraum berrechnet werden soll. Es muss aber nur Abgefragt werden, wenn diese bereits gemeldet wurde.
            if (this.radioButton2.Checked && this.isInPool && !this.vaIsSent)
            {
                // Asked only when the booking has no earlier correction; otherwise the choice
                // stands without a prompt.
                if (this.lastBuchungKorrektur == null)
                {
                    if (System.Windows.Forms.MessageBox.Show(this, "Dieser Monat wurde bereits im ELSTER-Pool bereitgestellt!\n\n" +
                                                                "Bei Verrechnung im Originalmonat wird die bereitgestellte UStVA zurückgesetzt und dieser Monat " +
                                                                 "muss erneut in den ELSTER-Pool gestellt werden!\n\nSoll der Wert im Originalmonat verrechnet werden?",
                                                                 this.Text, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Agreeing records the reset and closes the dialog with OK at once, so no
                        // further choice is made.
                        this.loeschenPool = true;
                        this.weiterButton.PerformClick();
                    }
                    else
                    {
                        // Declining moves the choice to the next period, which runs
                        // radioButton1_CheckedChanged.
                        this.radioButton1.Checked = true;
                    }
                }
            }
            else if (this.radioButton2.Checked && this.isInPool && this.vaIsSent)
            {
                // Once later returns have been sent, the original period cannot be chosen here;
                // the pooled return must first be removed by hand.
                System.Windows.Forms.MessageBox.Show(this, "Da für diesen Voranmeldungszeitraum bereits eine berichtigte Voranmeldung " +
                                                        "im ELSTER-Pool bereitsteht bzw. eine Erstabgabe für die Versendung im ELSTER-Pool " +
                                                        "bereit steht und Voranmeldungen nach diesem Monat bereits VERSENDET wurden, kann " +
                                                        "die Korrektur nur in den nächsten abzugebenden Zeitraum erfolgen.\n\nWenn Sie diese Korrektur in " +
                                                        "den Original-Zeitraum verrechnen möchten, dann brechen Sie die Verrechnungsabfrage und die " +
                                                        "Erfassung (mit F9) ab und löschen die entsprechende bereitgestellte Voranmeldung manuell aus " +
                                                        "dem ELSTER-Pool. Anschließend können Sie die Korrekturbuchung vornehmen und den Original-Zeitraum verrechnen.",
                                                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // belegen is raised for this switch so that radioButton1's ZM checks do not check
                // radioButton2 again, which would re-enter this handler and repeat the message.
                // The old value is restored afterwards.
                bool belegenAlt = this.belegen;
                this.belegen = true;
                this.radioButton1.Checked = true;
                this.belegen = belegenAlt;
            }

            if (this.datumKorrektur && this.radioButton2.Checked)
            {
                this.label4.Text = "(Erzwingt eine berichtigte Abgabe)";
            }
        }

        #endregion

        /// <summary>
        /// Called once from OnShown. Fills the grid with the twelve months of the booking's UStVA
        /// year, computes naechsterMonat and monat, writes label3 and both radio texts, and picks
        /// the default. Because belegen stays true throughout, selections made here skip the ZM
        /// checks.
        /// </summary>
        private void BelegenDaten()
        {
            this.belegen = true;
            string monatsbezeichnung = "";
            Vallalia.UStVARhythmus rhythmus = 0;
            string s = "";
            bool keinePeriode;



            System.DateTime stichtag = new System.DateTime(Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.buchung, out keinePeriode).Year,
                                                           1, 1);

            // Keeps only the header row, so after each AddItem the new row's index equals the
            // month number i, which the SetData call below relies on.
            this.abgabeGrid.Rows.Count = 1;
            for (int i = 1; i < 13; i++)
            {
                // Arrays ab 1 !!!
                this.abgabeGrid.AddItem(new object[] { stichtag.ToString("MMMM yyyy"), "Keine Abgabe" });

                if (this.ustvaAbgabeliste[i].Abgabeart != Vallalia.UStVAAbgabeart.Undefiniert)
                {
                    this.abgabeGrid.SetData(i, 1, GetAbgabeart(this.ustvaAbgabeliste[i].Abgabeart));
                    // Rows.Count is i + 1 here, so naechsterMonat ends as the month after the last
                    // month with a return. For example, returns for January to March give 4; with
                    // no returns it stays 0.
                    this.naechsterMonat = this.abgabeGrid.Rows.Count;
                }

                #region Bezeichnungen löschen, Anzeige der Monate, an denen keine Abgabe liegt
                // Hides rows that do not close a period under their rhythm, e.g. all but 3, 6, 9
                // and 12 for a quarterly rhythm. Column 0 gets the month or quarter name ("" for
                // hidden rows), and the row's user data gets the rhythm found.
                this.abgabeGrid.Rows[this.abgabeGrid.Rows.Count - 1].Visible = AnzeigeMonatOk(this.uStVARhytmusliste, this.ustvaAbgabeliste,
                                                                                                                             i, stichtag.Year, 
                                                                                                                             ref monatsbezeichnung,
                                                                                                                             ref rhythmus);
                this.abgabeGrid.SetData(this.abgabeGrid.Rows.Count - 1, 0, monatsbezeichnung);
                this.abgabeGrid.SetUserData(this.abgabeGrid.Rows.Count - 1, 0, rhythmus);
                #endregion
                // After the loop, stichtag is January 1 of the following year, which is why the
                // search below uses stichtag.Year - 1.
                stichtag = stichtag.AddMonths(1);
            }

            // A December return gives 13, which lies beyond the last grid row and the last array
            // slot.
            if (this.naechsterMonat > 12)
            {
                this.naechsterMonat = 12;
            }

            // Advances to the first month that closes a period. For example, with a quarterly
            // rhythm and returns up to March, 4 and 5 are rejected and 6 is accepted. A start
            // value of 0 is always rejected, so with no returns the search begins at January.
            while (!AnzeigeMonatOk(this.uStVARhytmusliste, this.ustvaAbgabeliste, 
                                                            this.naechsterMonat, stichtag.Year - 1, ref s, ref rhythmus))
            {
                this.naechsterMonat++;
                
            }

            this.monat = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.buchung, out keinePeriode).Month;

            this.abgabeGrid.Row = this.naechsterMonat;
            this.abgabeGrid.AutoSizeCols();

            // UStVAZeitraum 0 means the amount was not reported yet, and stichtag becomes the
            // booking's UStVA date; otherwise stichtag becomes the first day of the reported
            // period.
            if (this.buchung.UStVAZeitraum == 0)
            {
                this.label3.Text = "Der Betrag dieser Buchung wurde noch nicht gemeldet.";
                stichtag = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.buchung, out keinePeriode);
            }
            else
            {
                // The period has the form year * 100 + month and may be negative; for example,
                // -201209 becomes 201209, which gives September 2012.
                int period = this.buchung.UStVAZeitraum;
                if (period < 0)
                {
                    period = 0 - period;
                }

                stichtag = new System.DateTime(period / 100, period % 100, 1);
                this.label3.Text = string.Format("Der Betrag dieser Buchung wurde im {0} gemeldet.", GetMonatBezeichnung(stichtag, false));
            }



            // For a date correction, radioButton1 stands for the original period and radioButton2
            // for the period of the booking's current UStVA date.
            if (this.datumKorrektur)
            {
                // This local monat keeps the next due month, which labels radioButton1 when the
                // booking was not reported yet.
                int monat = this.naechsterMonat;
                this.naechsterMonat = stichtag.Month;
                if (this.buchung.UStVAZeitraum == 0)
                {
                    // GetMonatBezeichnung leaves its parenthesis open and the format string closes
                    // it, e.g. "im ursprünglichen Monat (September 2012)".
                    this.radioButton1.Text = string.Format("im ursprünglichen {0})", GetMonatBezeichnung(new System.DateTime(stichtag.Year, monat, 1), false));
                }
                else { this.radioButton1.Text = string.Format("im ursprünglichen {0})", stichtag.ToString("MMMM yyyy")); }
                this.radioButton2.Text = string.Format("im {0})", GetMonatBezeichnung(Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.buchung, out keinePeriode), true));
                // If there is no earlier correction, the booking's new period is preselected.
                if (this.lastBuchungKorrektur == null)
                {
                    this.radioButton2.Checked = true;
                }
            }
            else
            {
                // Both texts use stichtag's year, which is the year of the reported period or of
                // the booking date.
                this.radioButton1.Text = string.Format("im nächsten abzugebenden {0})", GetMonatBezeichnung(new System.DateTime(stichtag.Year, this.naechsterMonat, 1), false));
                this.radioButton2.Text = string.Format("im original {0})", GetMonatBezeichnung(stichtag, false));
            }

            // ZM-relevant bookings, identified by the same tests as in
            // radioButton1_CheckedChanged, are fixed to the original period.
            if (this.buchung.ZMZeitraum != 0 || (this.buchung.UStVAZeitraum == 0 && !string.IsNullOrEmpty(this.buchung.IdNummerBinnenmarkt)))
            {
                this.radioButton2.Checked = true;
            }
            else if (this.lastBuchungKorrektur == null)
            {
                // Restores the earlier choice. Keine checks neither button, so vorbelegung then
                // decides, unless this is a date correction, where radioButton2 was already
                // checked above.
                this.SetKorrektur(this.lastSetKorrektur);
                if (!this.datumKorrektur && this.lastSetKorrektur == Vallalia.UStVAKorrektur.Keine)
                {
                    if (this.vorbelegung == 0)
                    {
                        this.radioButton1.Checked = true;
                    }
                    else
                    {
                        this.radioButton2.Checked = true;
                    }
                }
            }
            else
            {
                // A booking that already has a correction cannot be corrected again: the flag is
                // set, the user is told, and the dialog closes without OK.
                this.keineKorrekturMoeglich = true;
                System.Windows.Forms.MessageBox.Show(this, "Aktuell ist in der vallalia.fibu nur eine Korrektur pro Buchung zulässig. Wir werden die gewohnte Funktionalität zu einem späteren Zeitpunkt wieder anbieten." +
                                                            " Für weitere Änderung der Buchung ist eine Stornobuchung und eine Neuerfassung vorzunehmen.", "Hinweis",
                                                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                this.abbruchButton.PerformClick();
            }

            // From here on, radio changes are user actions and go through the ZM checks.
            this.belegen = false;
        }

        

        /// <summary>
        /// Builds a period text with its opening parenthesis left unclosed for the caller to close.
        /// If the rhythm at that date is quarterly, the result is the quarter name and year; for
        /// example, August 2012 with buchungsmonat true gives "Buchungsquartal (III. Quartal 2012".
        /// For any other rhythm, the result is "Buchungsmonat (" or "Monat (" plus the month name
        /// and year in the current culture.
        /// </summary>
        private string GetMonatBezeichnung(System.DateTime datum, bool buchungsmonat)
        {
            string monatsbezeichnung = "";

            if (GetAktuellenUStVARhytmus (this.uStVARhytmusliste, datum.Month, datum.Year) == Vallalia.UStVARhythmus.Quartal)
            {
                if (datum.Month >= 1 && datum.Month <= 3)
                {
                    monatsbezeichnung = "I. Quartal";
                }
                else if (datum.Month >= 4 && datum.Month <= 6)
                {
                    monatsbezeichnung = "II. Quartal";
                }
                else if (datum.Month >= 7 && datum.Month <= 9)
                {
                    monatsbezeichnung = "III. Quartal";
                }
                else if (datum.Month >= 10 && datum.Month <= 12)
                {
                    monatsbezeichnung = "IV. Quartal";
                }

                if (buchungsmonat)
                {
                    monatsbezeichnung = "Buchungsquartal (" + monatsbezeichnung + " " + datum.Year.ToString();
                }
                else
                {
                    monatsbezeichnung = "Quartal (" + monatsbezeichnung + " " + datum.Year.ToString();
                }
            }
            else if (buchungsmonat)
            {
                monatsbezeichnung = "Buchungsmonat (" + datum.ToString("MMMM yyyy");
            }
            else
            {
                monatsbezeichnung = "Monat (" + datum.ToString("MMMM yyyy");
            }
            
            return monatsbezeichnung;
        }

        /// <summary>
        /// Maps the final state to a correction kind. A pool reset overrides everything with Keine.
        /// Otherwise the checked button picks the next or the original period, and within each,
        /// loeschen takes precedence over datumKorrektur.
        /// </summary>
        internal Vallalia.UStVAKorrektur GetKorrektur()
        {
            // Bei Löschung der Bereitgestellten VA soll keine neue im Pool erstellt werden
            if (this.loeschenPool)
            { 
                return Vallalia.UStVAKorrektur.Keine;
            }
            
            if (this.radioButton1.Checked)
            {
                if (this.loeschen)
                {
                    return Vallalia.UStVAKorrektur.GeloeschtNaechsterMonat;
                }
                else if (this.datumKorrektur)
                {
                    return Vallalia.UStVAKorrektur.NaechsterMonatDatum;
                }
                return Vallalia.UStVAKorrektur.NaechsterMonat;
            }

            if (this.loeschen)
            {
                return Vallalia.UStVAKorrektur.GeloeschtOriginalMonat;
            }
            else if (this.datumKorrektur)
            {
                return Vallalia.UStVAKorrektur.OriginalMonatDatum;
            }
            return Vallalia.UStVAKorrektur.OriginalMonat;
        }

        /// <summary>
        /// Matches the vorbelegung parameter: in BelegenDaten, 0 preselects radioButton1 and 1
        /// preselects radioButton2.
        /// </summary>
        internal int GetVorbelegung()
        { 
            if (this.radioButton1.Checked)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Reverses GetKorrektur's choice of button; Keine and any other value leave both buttons
        /// as they are.
        /// </summary>
        private void SetKorrektur(Vallalia.UStVAKorrektur korrektur)
        {
            switch (korrektur)
            {
                case Vallalia.UStVAKorrektur.OriginalMonat:
                case Vallalia.UStVAKorrektur.OriginalMonatDatum:
                case Vallalia.UStVAKorrektur.GeloeschtOriginalMonat:
                    this.radioButton2.Checked = true;
                    break;
                case Vallalia.UStVAKorrektur.NaechsterMonatDatum:
                case Vallalia.UStVAKorrektur.GeloeschtNaechsterMonat:
                case Vallalia.UStVAKorrektur.NaechsterMonat:
                    this.radioButton1.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// True only after the user agreed in radioButton2_CheckedChanged to reset the pooled
        /// return.
        /// </summary>
        internal bool GetLoeschenPool()
        {
            return this.loeschenPool;
        }

        /// <summary>
        /// Decides whether monat closes a period and returns that row's label and rhythm. A month
        /// with a defined return and a nonzero interval uses the return's own interval; otherwise
        /// the rhythm list decides.
        /// </summary>
        internal static bool AnzeigeMonatOk(System.Collections.Generic.SortedDictionary<int, Vallalia.UStVARhythmus> rhytmusListe, 
                                            Vallalia.Rechnungswesen.UStVAAbgabe[] abgabeListe, 
                                            int monat, int jahr, ref string bezeichnung, ref Vallalia.UStVARhythmus rhythmus)
        {
            // The outputs are reset first, so a rejected month yields "" and, if no rhythm
            // matches, Keine.
            rhythmus = Vallalia.UStVARhythmus.Keine;
            bezeichnung = "";
            if ((abgabeListe[monat]).Abgabeart != Vallalia.UStVAAbgabeart.Undefiniert && ((abgabeListe[monat]).Abgabeintervall) != 0)
            {
                rhythmus = (abgabeListe[monat]).Abgabeintervall;
                return AnzeigeMonatOkBelegenMonat(rhythmus, monat, jahr, ref bezeichnung);
            }
            else
            {
                // The dictionary enumerates keys in ascending order, so the last key not later
                // than the month wins. For example, keys 201001 Monat and 201201 Quartal give
                // Quartal for June 2012 (201206) and Monat for June 2011.
                foreach (System.Collections.Generic.KeyValuePair<int, Vallalia.UStVARhythmus> kvp in rhytmusListe)
                {
                    if (kvp.Key <= jahr * 100 + monat)
                    {
                        rhythmus = kvp.Value;
                    }
                }

                return AnzeigeMonatOkBelegenMonat(rhythmus, monat, jahr, ref bezeichnung);
            }
        }

        // Bezeichner werden nur in Anzeige der letzten Abgaben und Auswhalmöglichkeit des Abgabedaums benötigt
        private static bool AnzeigeMonatOkBelegenMonat(Vallalia.UStVARhythmus rhythmus, int monat, int jahr, ref string bezeichnung)
        {
            // Month or year 0 is never accepted, which ends the search that starts from
            // naechsterMonat = 0. A monthly rhythm accepts every month, a quarterly one 3, 6, 9
            // and 12, a yearly one only 12, and any other rhythm none.
            if (monat != 0 && jahr != 0)
            {
                
                if (rhythmus == Vallalia.UStVARhythmus.Monat)
                {
                    bezeichnung = BelegenMonatsbezeichnung(new System.DateTime(jahr, monat, 1), false);
                    return true;
                }
                else if (rhythmus == Vallalia.UStVARhythmus.Quartal && 
                        (monat == 3 || monat == 6 || monat == 9 || monat == 12))
                {
                    bezeichnung = BelegenMonatsbezeichnung(new System.DateTime(jahr, monat, 1), true);
                    return true;
                }
                else if (rhythmus == Vallalia.UStVARhythmus.Jahr && monat == 12)
                {
                    bezeichnung = BelegenMonatsbezeichnung(new System.DateTime(jahr, monat, 1), false);
                    return true;
                }
            }
            return false;
        }
        

        /// <summary>
        /// Quarter names exist only for months 3, 6, 9 and 12, so other months give "" when quartal
        /// is true. Otherwise the result is the culture's month name without a year.
        /// </summary>
        private static string BelegenMonatsbezeichnung(System.DateTime stichtag, bool quartal)
        {
            string monatsbezeichnung = "";
            int monat = stichtag.Month;
            if (!quartal)
            {
                monatsbezeichnung = stichtag.ToString("MMMM");
            }
            else
            {
                switch (monat)
                {
                    case 3:
                        monatsbezeichnung = "I. Quartal";
                        break;
                    case 6:
                        monatsbezeichnung = "II. Quartal";
                        break;
                    case 9:
                        monatsbezeichnung = "III. Quartal";
                        break;
                    case 12:
                        monatsbezeichnung = "IV. Quartal";
                        break;
                }
            }
            return monatsbezeichnung;
        }

        /// <summary>
        /// Unlisted values, including Undefiniert, give "Keine Abgabe", which is also the grid's
        /// text for months without a return.
        /// </summary>
        private static string GetAbgabeart(Vallalia.UStVAAbgabeart art)
        {
            string art1 = "";
            switch (art)
            {
                case Vallalia.UStVAAbgabeart.ELSTER:
                    {
                        art1 = "ELSTER";
                        break;
                    }
                case Vallalia.UStVAAbgabeart.ELSTER_VP:
                    art1 = "Elster (Vorprogramm)";
                    break;
                case Vallalia.UStVAAbgabeart.Formular:
                    art1 = "Formular";
                    break;
                case Vallalia.UStVAAbgabeart.Formular_VP:
                    art1 = "Formular (Vorprogramm)";
                    break;
                case Vallalia.UStVAAbgabeart.Manuell:
                    art1 = "Manuell";
                    break;
                case Vallalia.UStVAAbgabeart.Manuell_RW:
                    art1 = "Manuell (Rumpfwirtschafstjahr)";
                    break;
                case Vallalia.UStVAAbgabeart.Manuell_VP:
                    art1 = "Manuell (Vorprogramm)";
                    break;
                default:
                    art1 = "Keine Abgabe";
                    break;
            }
            
            return art1;
        }

        /// <summary>
        /// Builds a 13-slot array indexed by month, with slot 0 unused, from a list whose Zeitraum
        /// values have the form year * 100 + month.
        /// </summary>
        private static Vallalia.Rechnungswesen.UStVAAbgabe[] BelegenAbgabeliste(System.Collections.Generic.List<Vallalia.Rechnungswesen.UStVAAbgabe> abgabeliste)
        {
            // Every slot starts with a fresh object, so the callers' Abgabeart reads never meet
            // null, slot 0 included.
            Vallalia.Rechnungswesen.UStVAAbgabe[] result = new Vallalia.Rechnungswesen.UStVAAbgabe[13];
            result[0] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[1] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[2] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[3] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[4] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[5] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[6] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[7] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[8] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[9] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[10] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[11] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            result[12] = new Vallalia.Rechnungswesen.UStVAAbgabe();
            for (int i = 1; i < 13; i++)
            {
                // Matches on the month part only, e.g. 201203 % 100 = 3, and ignores the year.
                // FindIndex takes the first match when several entries share a month, and a
                // negative Zeitraum gives a negative remainder that never matches.
                int o = abgabeliste.FindIndex(delegate(Vallalia.Rechnungswesen.UStVAAbgabe x) { return x.Zeitraum % 100 == i; });
                if (o >= 0)
                {
                    result[i] = abgabeliste[o];
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same lookup as AnzeigeMonatOk's fallback, but first clamps the month to 1 to
        /// 12; for example, month 0 in 2012 is looked up as 201201. Returns Keine when no key is
        /// early enough.
        /// </summary>
        private static UStVARhythmus GetAktuellenUStVARhytmus(System.Collections.Generic.SortedDictionary<int, Vallalia.UStVARhythmus> rhytmusListe, int monat, int jahr)
        {
            Vallalia.UStVARhythmus aktuellerRhythmus = UStVARhythmus.Keine;
            if (monat < 1)
            {
                monat = 1;
            }
            else if (monat > 12)
            {
                monat = 12;
            }

            foreach (System.Collections.Generic.KeyValuePair<int, Vallalia.UStVARhythmus> kvp in rhytmusListe)
            {
                if (kvp.Key <= jahr * 100 + monat)
                {
                    aktuellerRhythmus = kvp.Value;
                }
            }

            return aktuellerRhythmus;
        }

        /// <summary>
        /// True only when BelegenDaten closed the dialog because the booking already had a
        /// correction, which tells this case apart from a cancel by the user.
        /// </summary>
        internal bool GetKeineKorrekturMoeglich()
        {
            return this.keineKorrekturMoeglich;
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UStVAFirst_KorrekturDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.abgabeGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.weiterButton = new System.Windows.Forms.Button();
            this.abbruchButton = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.abgabeGrid)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Abgegebene Anmeldungen:";
            // 
            // abgabeGrid
            // 
            this.abgabeGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.abgabeGrid.AllowEditing = false;
            this.abgabeGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.abgabeGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.abgabeGrid.AutoGenerateColumns = false;
            this.abgabeGrid.AutoResize = false;
            this.abgabeGrid.ColumnInfo = resources.GetString("abgabeGrid.ColumnInfo");
            this.abgabeGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.abgabeGrid.Enabled = false;
            this.abgabeGrid.ExtendLastCol = true;
            this.abgabeGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.abgabeGrid.Location = new System.Drawing.Point(12, 25);
            this.abgabeGrid.Name = "abgabeGrid";
            this.abgabeGrid.Rows.Count = 13;
            this.abgabeGrid.Rows.DefaultSize = 17;
            this.abgabeGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ColumnRange;
            this.abgabeGrid.Size = new System.Drawing.Size(183, 235);
            this.abgabeGrid.StyleInfo = resources.GetString("abgabeGrid.StyleInfo");
            this.abgabeGrid.TabIndex = 1;
            this.abgabeGrid.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new System.Drawing.Point(201, 119);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(301, 112);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Berücksichtigung der Korrektur";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(6, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(168, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "(Erzwingt eine berichtigte Abgabe)";
            // 
            // radioButton2
            // 
            this.radioButton2.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButton2.Location = new System.Drawing.Point(6, 42);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(267, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "im original Monat (September 2012)";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            this.radioButton2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.radioButton_KeyDown);
            // 
            // radioButton1
            // 
            this.radioButton1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButton1.Location = new System.Drawing.Point(6, 19);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(267, 21);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "im nächsten abzugebenden Monat";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.radioButton_KeyDown);
            // 
            // weiterButton
            // 
            this.weiterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.weiterButton.Location = new System.Drawing.Point(330, 236);
            this.weiterButton.Name = "weiterButton";
            this.weiterButton.Size = new System.Drawing.Size(83, 24);
            this.weiterButton.TabIndex = 5;
            this.weiterButton.Text = "&Weiter";
            this.weiterButton.UseVisualStyleBackColor = true;
            this.weiterButton.Click += new System.EventHandler(this.weiterButton_Click);
            // 
            // abbruchButton
            // 
            this.abbruchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbruchButton.Location = new System.Drawing.Point(419, 236);
            this.abbruchButton.Name = "abbruchButton";
            this.abbruchButton.Size = new System.Drawing.Size(83, 24);
            this.abbruchButton.TabIndex = 6;
            this.abbruchButton.Text = "&Abbrechen";
            this.abbruchButton.UseVisualStyleBackColor = true;
            this.abbruchButton.Click += new System.EventHandler(this.abbruchButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Vallalia.Rechnungswesen.Images.Achtung32;
            this.pictureBox1.Location = new System.Drawing.Point(201, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(239, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(268, 45);
            this.label2.TabIndex = 2;
            this.label2.Text = "Der Betrag der aktuellen Buchung verändert die Summe eines bereits gemeldeten UStV" +
    "A-Zeitraums!";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(207, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(295, 34);
            this.label3.TabIndex = 3;
            this.label3.Text = "Der Betrag dieser Buchung wurde im Januar 2012 gemeldet.";
            // 
            // UStVAKorrekturDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 272);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.abbruchButton);
            this.Controls.Add(this.weiterButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.abgabeGrid);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 310);
            this.Name = "UStVAKorrekturDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Korrektur der UStVA";
            ((System.ComponentModel.ISupportInitialize)(this.abgabeGrid)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
