/*
 * Collects the size of a partial disposal for the booking held in an AfaBuchungBilanzContainer,
 * either as a share of AHK (percent or euro amount) or as a BW amount. The constructor reads AHK
 * and book values from the last HB and SB bookings, and OnShown displays them. The three Leave
 * handlers parse entries, keep the percent and AHK amount fields in step and lock the BW field, or
 * the reverse. OK writes the amount, the month checkbox and the BW amount back to the container's
 * AfaBuchungBilanz; Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Anlag
{
    public partial class AfaTeilabgangDialog : Form
    {
        #region Members
        /// <summary>
        /// Supplies the selected asset id and the AfaBuchungBilanz that okButton_Click writes the
        /// results into.
        /// </summary>
        private AfaBuchungBilanzContainer container;
        private AfaBuchung anschaffungsbuchungHb;
        private AfaBuchungEStG anschaffungsbuchungSb;
        private AfaBuchung letzteBuchungHb;
        private AfaBuchungEStG letzteBuchungSb;

        /// <summary>
        /// AHK share of the disposal in euros, typed directly or derived from the percent; every
        /// handler keeps at most one of dBetrag and abgangRBW nonzero.
        /// </summary>
        private decimal dBetrag;
        private decimal dProzent;
        /// <summary>
        /// BW amount of the disposal, the alternative to dBetrag.
        /// </summary>
        private decimal abgangRBW;

        private decimal ahk;
        private decimal buchwertHb;
        private decimal buchwertSb;

        /// <summary>
        /// Reference for percent conversion in corrections; stays zero unless the constructor's
        /// else branch runs for a correction with an SB booking.
        /// </summary>
        private decimal ahkBasis;
        #endregion
        #region Ctor
        public AfaTeilabgangDialog(AfaBuchungBilanzContainer container)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            // SelWgId zero means no asset is selected; all three checks run before
            // InitializeComponent, so no controls are built for an invalid container.
            if (container.SelWgId == 0)
                throw new ArgumentNullException("container.SelectedWirtschaftsgut");

            if (container.AfaBuchungBilanz == null)
                throw new ArgumentNullException("container.AfaBuchungBilanz");

            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            this.container = container;
            anschaffungsbuchungHb = container.GetAnschaffungsbuchungHb(container.SelWgId);
            anschaffungsbuchungSb = container.GetAnschaffungsbuchungSb(container.SelWgId);

            // At least one acquisition booking must exist; the HB one may still be null past this
            // point.
            if (anschaffungsbuchungHb == null && anschaffungsbuchungSb == null)
                throw new Exception("Keine Anschaffungsbuchungen geladen oder vorhanden!");

            // The last bookings up to the posting date of the edited booking supply AHK and
            // current book values.
            letzteBuchungHb = container.GetLetzteBuchungHb(container.SelWgId, container.AfaBuchungBilanz.Buchungsdatum);
            letzteBuchungSb = container.GetLetzteBuchungSb(container.SelWgId, container.AfaBuchungBilanz.Buchungsdatum);

            // HB values are used only when the target includes the HB and the HB acquisition
            // booking has an Id above zero; otherwise AHK comes from SB and the HB book value
            // falls back to zero without an HB booking.
            var hbZiel = container.AfaBuchungBilanz.AfaBuchungsziel == AfaBuchungsZiel.Handelsbilanz || container.AfaBuchungBilanz.AfaBuchungsziel == AfaBuchungsZiel.HandelsSteueBilanz;

            if (hbZiel && anschaffungsbuchungHb != null && anschaffungsbuchungHb.Id > 0)
            {
                this.ahk = letzteBuchungHb.AHK;
                this.buchwertHb = letzteBuchungHb.BuchwertAktuell;
            }
            else
            {
                this.buchwertHb = letzteBuchungHb != null ? letzteBuchungHb.BuchwertAktuell : decimal.Zero;

                if (letzteBuchungSb != null)
                {
                    this.ahk = letzteBuchungSb.AHK;

                    // For a correction the earlier Abgang is added back: AHK 8.000 with Abgang
                    // 2.000 gives ahkBasis 10.000.
                    if (container.AfaBuchungBilanz.IsKorrektur)
                    {
                        ahkBasis = ahk;
                        ahkBasis += letzteBuchungSb.Abgang;
                    }
                }
            }

            if (letzteBuchungSb != null)
            {
                this.buchwertSb = letzteBuchungSb.BuchwertAktuell;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Both AHK boxes show the same ahk, since the constructor keeps a single AHK value.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.ahkEditProzTextBox.Focus();

            this.ahkHbValueTextBox.Text = ahk.ToString("N2");
            this.buchwertHbBegWJValueTextBox.Text = buchwertHb.ToString("N2");

            this.ahkSbValueTextBox.Text = ahk.ToString("N2");
            this.buchwertSbBwValueTextBox.Text = buchwertSb.ToString("N2");
        }
        #endregion
        #region Eventhandling

        /// <summary>
        /// Parses the AHK euro amount and derives the percent field from it.
        /// </summary>
        private void ahkEditBetragTextBox_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                ((TextBox)sender).Text = "0,00";
                dBetrag = decimal.Zero;
                this.buchwertEditTextBox.ReadOnly = false;
                return;
            }

            var tb = sender as TextBox;

            var wert = tb.Text;
            var nachkommastellen = string.Empty;

            // The text is read as whole cents: the comma is removed and decimals padded to two
            // digits, so "12,5" becomes "1250" and then 12.50; text without a comma, such as "12",
            // becomes 0.12.
            if (wert.Contains(","))
            {
                nachkommastellen = wert.Substring(wert.IndexOf(",") + 1);
                wert = wert.Replace(",", "");

                if (nachkommastellen.Length == 0)
                {
                    wert = wert + "00";
                }
                else if (nachkommastellen.Length == 1)
                {
                    wert = wert + "0";
                }
            }

            // A failed parse yields zero, which takes the else branch and clears the field.
            decimal.TryParse(wert, out dBetrag);

            dBetrag = dBetrag / 100;

            if (dBetrag != decimal.Zero)
            {
                this.abgangRBW = decimal.Zero;

                // Example: dBetrag 2.500 against ahk 10.000 shows 25.00 percent; corrections use
                // ahkBasis only when it is nonzero.
                if (container.AfaBuchungBilanz.IsKorrektur && this.ahkBasis != decimal.Zero)
                {
                    this.ahkEditProzTextBox.Text = ((dBetrag / this.ahkBasis) * 100).ToString("N2");
                }
                else
                {
                    this.ahkEditProzTextBox.Text = ((dBetrag / ahk) * 100).ToString("N2");
                }

                tb.Text = dBetrag.ToString("N2");
                // A nonzero AHK entry locks the BW field and resets it, so AHK and BW entries
                // exclude each other.
                this.buchwertEditTextBox.ReadOnly = true;
                this.buchwertEditTextBox.Text = "0,00";
            }
            else
            {
                tb.Text = "";
                this.buchwertEditTextBox.ReadOnly = false;
            }
        }

        private void ahkEditProzTextBox_Leave(object sender, EventArgs e)
        {
            // An empty field only resets the display and unlocks the BW field; dProzent and
            // dBetrag keep their earlier values.
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                ((TextBox)sender).Text = "0,00";
                this.buchwertEditTextBox.ReadOnly = false;
                return;
            }

            var tb = sender as TextBox;

            var wert = tb.Text;
            var nachkommastellen = string.Empty;

            if (wert.Contains(","))
            {
                nachkommastellen = wert.Substring(wert.IndexOf(",") + 1);
                wert = wert.Replace(",", "");

                if (nachkommastellen.Length == 0)
                {
                    wert = wert + "00";
                }
                else if (nachkommastellen.Length == 1)
                {
                    wert = wert + "0";
                }
            }

            decimal.TryParse(wert, out dProzent);

            dProzent = dProzent / 100;

            if (dProzent != decimal.Zero)
            {
                this.abgangRBW = decimal.Zero;

                tb.Text = dProzent.ToString("N2");

                // Example: 25 percent of ahk 10.000 gives (10.000 / 100) × 25 = 2.500. Setting the
                // amount box from code does not raise its Leave handler, so the percent is not
                // recomputed.
                if (container.AfaBuchungBilanz.IsKorrektur) { dBetrag = (ahkBasis / 100) * dProzent; }
                else { dBetrag = (ahk / 100) * dProzent; }

                ahkEditBetragTextBox.Text = dBetrag.ToString("N2");

                this.buchwertEditTextBox.ReadOnly = true;
                this.buchwertEditTextBox.Text = "0,00";
            }
            else
            {
                tb.Text = "";
                this.buchwertEditTextBox.ReadOnly = false;
            }
        }

        /// <summary>
        /// Parses the BW amount with the same cent rule; a nonzero value clears dBetrag and locks
        /// both AHK fields, mirroring the other two handlers.
        /// </summary>
        private void buchwertEditTextBox_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                ((TextBox)sender).Text = "0,00";

                this.ahkEditProzTextBox.ReadOnly = false;
                this.ahkEditBetragTextBox.ReadOnly = false;

                return;
            }

            var tb = sender as TextBox;

            var wert = tb.Text;
            var nachkommastellen = string.Empty;

            if (wert.Contains(","))
            {
                nachkommastellen = wert.Substring(wert.IndexOf(",") + 1);
                wert = wert.Replace(",", "");

                if (nachkommastellen.Length == 0)
                {
                    wert = wert + "00";
                }
                else if (nachkommastellen.Length == 1)
                {
                    wert = wert + "0";
                }
            }

            decimal.TryParse(wert, out abgangRBW);

            abgangRBW = abgangRBW / 100;

            if (abgangRBW != decimal.Zero)
            {
                dBetrag = decimal.Zero;

                tb.Text = abgangRBW.ToString("N2");

                this.ahkEditProzTextBox.Text = "0,00";
                this.ahkEditProzTextBox.ReadOnly = true;

                this.ahkEditBetragTextBox.Text = "0,00";
                this.ahkEditBetragTextBox.ReadOnly = true;
            }
            else
            {
                tb.Text = "";
                this.ahkEditProzTextBox.ReadOnly = false;
                this.ahkEditBetragTextBox.ReadOnly = false;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Either an AHK amount or a BW amount is required; dProzent is not passed on, only the
            // dBetrag derived from it.
            if (this.dBetrag == decimal.Zero && this.abgangRBW == decimal.Zero)
            {
                MessageBox.Show(this, "Bitte geben Sie % von AHK, Betrag AHK oder Betrag BW ein!", "Fehlende Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            container.AfaBuchungBilanz.ManBetrag = this.dBetrag;
            container.AfaBuchungBilanz.InclusiveAbgangsMonat = this.abgangsMonatCheckBox.Checked;
            container.AfaBuchungBilanz.AbgangRbw = this.abgangRBW;

            // Setting DialogResult closes the modally shown form; the Cancel button closes with
            // Cancel and leaves the container untouched.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Enter moves focus onward instead of submitting, so the Leave handler of the field just
        /// left parses its value; on a button Enter clicks it first.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                var active = this.ActiveControl;
                // Descends through nested container controls to the innermost focused control; the
                // self-reference check stops a container that reports itself as active.
                while (active is ContainerControl && active != ((ContainerControl)active).ActiveControl)
                {
                    active = ((ContainerControl)active).ActiveControl;
                }
                if (active != null && ProcessKeyActionEnter(active))
                {
                    // Moves forward in tab order, wrapping at the end, and returns that result
                    // without calling the base handler.
                    return SelectNextControl(active, true, true, true, true);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Returns true so focus moves on; a subclass returning false lets the base key handling
        /// run.
        /// </summary>
        protected virtual bool ProcessKeyActionEnter(Control control)
        {
            if (control is Button)
                ((Button)control).PerformClick();

            return true;
        }
        #endregion
    }
}
