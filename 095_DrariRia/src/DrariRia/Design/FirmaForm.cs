/*
 * Loads one company record by id when the dialog is first shown, hands it to the embedded edit
 * control and saves it on request. The constructor only stores the drive path and id. Loading
 * happens in OnShown, and a failed load shows the error and closes the form. The Save button and
 * the Yes answer in the closing prompt both go through Save, which keeps the form open when the
 * input is invalid or saving throws.
 */
using Vallalia;
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using DrariRia;
using DrariRia.Controls.Edit;
using Vallalia.Properties;

namespace DrariRia.Design {
    internal partial class FirmaForm : PositionedForm {

        readonly string laufwerk;
        readonly long firmaId;

        public FirmaForm(string laufwerk, long firmaId) {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;

            // Rejects an empty string as well as null, and does so after the designer controls
            // already exist.
            if (string.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentNullException("laufwerk");
            }

            this.laufwerk = laufwerk;
            this.firmaId = firmaId;

            BackColor = VallaliaColorTable.StammBackColor;
            ForeColor = VallaliaColorTable.StammForeColor;
        }

        public Firma Firma {
            get {
                return editFirmaControl.Firma;
            }
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            try {
                // The pool is disposed when this block ends, so Init and SetFirma run while its
                // connection is open.
                using(ManagerPool pool = new ManagerPool(laufwerk)) {
                    Firma firma = pool.GetManager<FirmaManager>().LoadFull<Firma>(firmaId);
                    if(firma == null) {
                        throw new ArgumentException("Firma " + firmaId + " nicht gefunden.");
                    }
                    editFirmaControl.Init(laufwerk, null, pool.Connection);
                    editFirmaControl.SetFirma(firma, pool);
                }
            } catch(Exception ex) {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            base.OnClosing(e);

            // Skips the prompt when another handler has already cancelled closing.
            if(!e.Cancel) {
                if(editFirmaControl.Changed) { // Änderungen?
                    // Brings the form to the front so the prompt appears over it.
                    this.Activate();
                    DialogResult dlgRes = MessageBox.Show(this, Resources.FirmaChanged, "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Cancel keeps the form open, while No falls through and closes without
                    // saving.
                    if(dlgRes == DialogResult.Cancel) { // Abbrechen?
                        e.Cancel = true; // dann gar nicht schliessen
                        return;
                    } else if(dlgRes == DialogResult.Yes) {
                        // Änderungen speichern
                        try {
                            if(Save()) {
                                this.DialogResult = DialogResult.OK;
                            } else {
                                e.Cancel = true;
                            }
                        } catch(Exception ex) {
                            ExceptionHandler.Show(this, ex);
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        bool Save() {
            // A false result means the control rejected the input, while exceptions propagate to
            // the callers, which show them.
            if(editFirmaControl.Save() == false) {
                MessageBox.Show(this, "Bitte die Angaben überprüfen.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closing still passes through OnClosing, so unsaved changes trigger the prompt.
        /// </summary>
        private void abbrBn_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void speichernBn_Click(object sender, EventArgs e) {
            try {
                if(Save()) {
                    DialogResult = DialogResult.OK;
                    // This close also runs OnClosing, which prompts again only if the control
                    // still reports changes.
                    this.Close();
                }
            } catch(Exception ex) {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
