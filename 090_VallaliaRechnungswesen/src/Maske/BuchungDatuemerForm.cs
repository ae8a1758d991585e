/*
 * Lets the user choose which date a booking uses as its document date. On showing, it highlights
 * and focuses the button for the booking's current type. Each button click writes its type into
 * the shared booking object and closes with OK. Escape closes the form without changing the
 * booking.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    internal partial class BuchungDatuemerForm : Form
    {
        /// <summary>
        /// The booking is changed in place, so the caller reads the chosen type from the same
        /// object after the dialog closes.
        /// </summary>
        private readonly BuchungBilanzBase buchung;

        internal BuchungDatuemerForm(BuchungBilanzBase buchung)
        {
            this.InitializeComponent();
            this.buchung = buchung;
        }
  
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Focusing the current type's button means Enter or Space confirms the existing choice
            // at once.
            switch (this.buchung.BelegdatumTyp)
            {
                case BuchungBelegdatumTypen.Leistung:
                    this.leistungsdatumBn.BackColor = SystemColors.Highlight;
                    this.leistungsdatumBn.Focus();
                    break;
                case BuchungBelegdatumTypen.Belegeingang:
                    this.belegeingangBn.BackColor = SystemColors.Highlight;
                    this.belegeingangBn.Focus();
                    break;
                case BuchungBelegdatumTypen.Wertstellung:
                    this.wertstellungsdatumBn.BackColor = SystemColors.Highlight;
                    this.wertstellungsdatumBn.Focus();
                    break;
                // None (standard Belegdatum) and any unlisted value both highlight the Belegdatum button.
                default:
                    this.belegdatumBn.BackColor = SystemColors.Highlight;
                    this.belegdatumBn.Focus();
                    break;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // KeyPreview is set in the designer, so the form sees Escape even while a button has
            // focus.
            if (e.KeyChar == (char)Keys.Escape)  // ESC key
            {
                this.Close();
                e.Handled = true;
            }
        }

        private void belegdatumBn_Click(object sender, EventArgs e)
        {
            // The Belegdatum button stores None, which is the same value the default branch above
            // treats as the standard date.
            this.buchung.BelegdatumTyp = BuchungBelegdatumTypen.None;
            // Setting DialogResult before Close lets the caller tell a real choice apart from
            // Escape, which closes without setting it.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void leistungsdatumBn_Click(object sender, EventArgs e)
        {
            this.buchung.BelegdatumTyp = BuchungBelegdatumTypen.Leistung;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void belegeingangBn_Click(object sender, EventArgs e)
        {
            this.buchung.BelegdatumTyp = BuchungBelegdatumTypen.Belegeingang;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void wertstellungsdatumBn_Click(object sender, EventArgs e)
        {
            this.buchung.BelegdatumTyp = BuchungBelegdatumTypen.Wertstellung;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
