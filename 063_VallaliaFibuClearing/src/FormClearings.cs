/*
 * Shows the clearing logs that ClearingManager returns, limited to the fiscal period containing
 * the given date, in a grid, and loads the detail records of the selected log. Resetting deletes
 * each detail's entry through ClearingManager and collects the affected personal account numbers,
 * which callers read through GetDeletedKonten. OnShown does the loading and is run again after a
 * reset to refresh the grid. It then closes the form if the Fibu activation for the client is
 * running or already active.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Stamm;

namespace Vallalia.Fibu.Clearing {
    internal partial class FormClearings : Form {
        /// <summary>
        /// Counts successful deletions of the most recent reset only, because btnReset_Click sets
        /// it back to 0 at its start.
        /// </summary>
        internal uint deletedRows = 0;

        private ClearingManager clMan;
        private List<DtausLog> clearingListe;
        private List<DtausLog> clearingDetails;

        /// <summary>
        /// Grows across all resets in this form's lifetime and holds each account number at most
        /// once.
        /// </summary>
        private List<uint> changedPersoKonten = new List<uint>();
        /// <summary>
        /// Holds the LfdNr of the log whose details are currently loaded, so repeated clicks on the
        /// same row skip the refetch; OnShown sets it to 0 to force a reload.
        /// </summary>
        private uint currLfdNr = 0;
        private System.DateTime datumSuche;

        internal FormClearings() {
            InitializeComponent();
            ruecksetzenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
        }

        /// <summary>
        /// OnShown reads clMan, so the form must be built through this constructor before it is
        /// shown.
        /// </summary>
        internal FormClearings(ClearingManager clm, System.DateTime datumImWj)
            : this() {
            clMan = clm;
            datumSuche = datumImWj;
        }

        protected override void OnShown(System.EventArgs e) {
            clearingListe = clMan.GetClearings();
            var zr = ZeitraumManager.GetZeitraeume(clMan.ProgLaufwerk, clMan.MandantenNummer)
                .GetZeitraumByDate(this.datumSuche);

            //Clearings nach GJ - Zeitraum  filtern
            clearingListe.Sort();
            // If no period matches the date, the whole sorted list is shown unfiltered.
            if (zr != null) {
                var list = new List<DtausLog>();
                foreach (var dlog in clearingListe) {
                    // Keeps a log only if its takeover date lies within the period and not before
                    // the last account print, unless that print is not after the period start.
                    // Example: period Jan 1 to Dec 31 with the last print on Jun 30 drops a May
                    // log and keeps a July log.
                    if ((zr.LetzterKontendruck <= zr.Beginn) || (zr.LetzterKontendruck <= dlog.UebernahmeDatum)) {
                        if ((dlog.UebernahmeDatum >= zr.Beginn) && (dlog.UebernahmeDatum <= zr.Ende)) {
                            list.Add(dlog);
                        }
                    }
                }
                clearingListe = list;
            }

            clearingDetails = new List<DtausLog>();
            currLfdNr = 0;
            ruecksetzenGrid.DataSource = clearingListe;
            // Calling the click handler loads the details for whichever row the new data source
            // leaves selected.
            base.OnShown(e);

            //Detailanzeige und Clr-ErfNrn befüllen
            this.professionalFlexGrid1_Click(this.ruecksetzenGrid, e);

            //etz no schnenll prüfen, ob die Fibu gerade aktiviert wird:
            ObjectLock fabLck;
            // These checks run after the data is loaded and also on every refresh after a reset,
            // so a reset can end with the form closing.
            if (FibuAktivChecker.IsActivationRunningWithMNr(this.clMan.ProgLaufwerk, (int)this.clMan.MandantenNummer, out fabLck))
            {
                MessageBox.Show(this,
string.Format("Aufruf nicht möglich." + System.Environment.NewLine +
"Die vallalia.fibu Aktivierung für diesen Mandanten läuft gerade." + System.Environment.NewLine +
"Diese wurde am {0} von {1} ({2}) gestartet.",
fabLck.ErstelltAm.ToString("dd.MM.yyyy HH:mm"),
fabLck.UserName,
fabLck.MachineName
)
, "vallalia.fibu wird gerade aktiviert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
                return;
            }

            //prüfen, ob die vallalia.fibu schon aktiv ist:
            if (FibuAktivChecker.IsActiveWithMNr(this.clMan.ProgLaufwerk, (int)this.clMan.MandantenNummer, System.DateTime.Today))
            {
                MessageBox.Show(this, "Die vallalia.fibu wurde für diesen Mandanten aktiv geschaltet. Aufruf nicht möglich.", "vallalia.fibu ist aktiv", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
                return;
            }

        }




        private void professionalFlexGrid1_Click(object sender, System.EventArgs e) {

            uint lfdNr = 0;
            var selRange = this.ruecksetzenGrid.Selection;
            // Negative indices mean nothing is selected.
            if ((selRange.c1 < 0) || (selRange.r1 < 0)) {
                this.tlStripLabel.Text = "   ";
                return;
            }

            if (!(ruecksetzenGrid.Rows[selRange.r1].DataSource is DtausLog)) {
                return;
            }

            var aktLog = ruecksetzenGrid.Rows[selRange.r1].DataSource as DtausLog;
            if (aktLog == null) {
                return;
            }

            lfdNr = aktLog.LfdNr;
            // An empty detail list is not treated as cached, so selecting that log again queries
            // ClearingManager once more.
            if ((lfdNr == currLfdNr) && (clearingDetails != null) && (clearingDetails.Count > 0)) {
                return;
            }

            currLfdNr = lfdNr;
            clearingDetails = clMan.GetClearingDetails(clMan.ProgLaufwerk, clMan.MandantenNummer, aktLog);
            this.tlStripLabel.Text = clearingDetails.Count.ToString()+" Datensätze vorhanden.";
        }

        private void btnCancel_Click(object sender, System.EventArgs e) {
            this.Close();
        }

        private void btnReset_Click(object sender, System.EventArgs e) {
            this.deletedRows = 0;
            // Details exist only after a log row has been selected and loaded.
            if ((clearingDetails == null) || (clearingDetails.Count == 0)) {
                return;
            }

            var result = MessageBox.Show(this,
                                         "Sollen die markierten Clearingdaten wirklich zurückgesetzt werden?" +
                                         "\r\nEs werden damit auch die vom Programm erzeugten Erfassungen gelöscht.",
                                         "Löschen Clearingdaten",
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question,
                                         MessageBoxDefaultButton.Button2);
            // The second button, No, is the default, so pressing Enter cancels.
            if (result == DialogResult.No) {
                return;
            }

            this.tlStripProgress.Minimum = 0;
            this.tlStripProgress.Maximum = clearingDetails.Count;
            this.tlStripProgress.Value = 0;

            // The progress bar advances only for successful deletions, and null entries are
            // skipped. Refresh repaints the label and the progress bar on each pass.
            for (int i = 0; i < clearingDetails.Count; i++) {
                var clr = clearingDetails[i];
                if (clr != null) {
                    tlStripLabel.Text = "Lösche Erfassung " + clr.Erfassungsnummer.ToString();
                    if (clMan.DeleteErfassung(clr)) {
                        deletedRows++;
                        if (!changedPersoKonten.Contains(clr.PersKtoNr)) {
                            changedPersoKonten.Add(clr.PersKtoNr);
                        }
                        this.tlStripProgress.Value = (int)deletedRows;

                    }
                }
                this.Refresh();
            }
            // Re-running OnShown reloads the filtered list and the details of the new selection,
            // and it repeats the activation checks.
            OnShown(e);
            this.tlStripProgress.Minimum = 0;
            this.tlStripProgress.Maximum = 10;
            this.tlStripProgress.Value = 0;
        }

        private void professionalFlexGrid2_Click(object sender, System.EventArgs e) {
        }

        private void btnMarkAll_Click(object sender, System.EventArgs e) {
        }

        private void btnDemarkAll_Click(object sender, System.EventArgs e) {
        }
        /// <summary>
        /// Returns the live list rather than a copy.
        /// </summary>
        internal List<uint> GetDeletedKonten() {
            return changedPersoKonten;
        }

        /// <summary>
        /// Routes every selection change, including keyboard navigation, through the same
        /// detail-loading logic.
        /// </summary>
        private void ruecksetzenGrid_SelChange(object sender, System.EventArgs e) {
            this.professionalFlexGrid1_Click(sender, e);
        }
    }
}
