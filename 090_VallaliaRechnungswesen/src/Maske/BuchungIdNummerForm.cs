/*
 * Shows a small modal dialog for editing the intra-community VAT ID number of a booking, and
 * optionally of its person account. The constructor takes the management object, the booking, the
 * account and a preset number. OnShown reloads the account into a second copy and may replace the
 * preset text with that account's stored number. The accept button validates the input, may run an
 * online check of foreign numbers that can produce a PDF temp file, and then writes the number to
 * the booking. It also attaches the PDF, saves the reloaded account and mirrors the change onto
 * the caller's account without marking it dirty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.BusinessObjects.Rechnungswesen.FibuFastForm;
using Vallalia.BusinessObjects.Stammdaten;
using Vallalia.Common;
using Vallalia.Data.Stammdaten;
using Vallalia.Applications;
using System.IO;
using Vallalia.IO;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Formular zum Bearbeiten der ID-Nummer für Binnenmarktgeschäft.
    /// </summary>
    internal class BuchungIdNummerForm : Form
    {
        #region Fields

        /// <summary>
        /// The management object supplies the client, settings, account loading, saving and the
        /// foreign number check.
        /// </summary>
        private IBuchungBaseManagement management;
        private BuchungBilanzBase buchung;
        /// <summary>
        /// The account passed in by the caller, which may be null; it is only updated in memory,
        /// never saved here.
        /// </summary>
        private Personenkonto orgKontoForIdNr;
        /// <summary>
        /// A freshly loaded copy of the same account, set in OnShown; this copy is the one that
        /// gets saved.
        /// </summary>
        private Personenkonto newKontoForIdNr;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="management">Definiert den Datenlieferant.</param>
        /// <param name="buchung">Definiert die Buchung.</param>
        /// <param name="kontoForIdNr">Definiert das Konto, welchem die ID-Nummer zugeordnet
        /// wird.</param>
        internal BuchungIdNummerForm(IBuchungBaseManagement management, BuchungBilanzBase buchung,
            Personenkonto kontoForIdNr, string erfIdNummer)
        {
            // Controls are created before the argument checks, so idNummerTxt exists when its text
            // is set below.
            this.InitializeComponent();

            if (management == null)
                throw new ArgumentNullException("management");
            if (buchung == null)
                throw new ArgumentNullException("buchung");

            base.Font = SystemFonts.MessageBoxFont;
            // Escape closes the dialog through abbrBn without setting DialogResult.
            this.CancelButton = this.abbrBn;
            this.management = management;
            this.buchung = buchung;
            this.orgKontoForIdNr = kontoForIdNr;
            // This preset is kept only when there is no account or it is a collective account;
            // OnShown otherwise overwrites it.
            this.idNummerTxt.Text = erfIdNummer;
        }
        #endregion

        #region Events
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                if (this.orgKontoForIdNr != null)
                {
                    Konto loaded;
                    // The account is looked up by its Id in the result of CheckLoadKonten; a
                    // missing entry or one that is not a Personenkonto leaves newKontoForIdNr
                    // null.
                    this.management.CheckLoadKonten(new long[] { orgKontoForIdNr.Id }, true).TryGetValue(orgKontoForIdNr.Id, out loaded);
                    this.newKontoForIdNr = loaded as Personenkonto;
                    if (this.newKontoForIdNr == null)
                        throw new InvalidOperationException("Konto konnte nicht geladen werden.");

                    // Collective accounts keep the preset number, since their stored number is not
                    // shown.
                    if (!this.orgKontoForIdNr.IsSammelkonto)
                        this.idNummerTxt.Text = this.newKontoForIdNr.IDNummer;
                }


                // Pending window messages are handled first so the focus call takes effect on the
                // now visible form.
                Application.DoEvents();
                this.idNummerTxt.Focus();
            }
            catch (Exception ex)
            {
                // A load failure is shown and the dialog closes at once, so the caller gets no OK
                // result.
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        private void idNummerTxt_KeyUp(object sender, KeyEventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl == null)
                return;

            // Return in the text box moves focus to the accept button rather than accepting
            // directly.
            if (e.KeyCode == Keys.Return && ctrl == this.idNummerTxt)
            {
                ueberBn.Focus();
            }
        }

        private void ueberBn_Click(object sender, System.EventArgs e)
        {
            short? idPruef = null;
            // Holds the PDF written by the foreign check; it must outlive the try block because it
            // is attached to the booking afterwards.
            string tmpPdfTempFile = null;

            try
            {
                if (string.IsNullOrEmpty(this.idNummerTxt.Text))
                {
                    MessageBox.Show(this, "Bitte eine Umsatzsteuer-Identifikationsnummer eingeben.",
                        "Umsatzsteuer-Identifikationsnummer",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                string strMessage;
                // Check reports the reason for a rejection through strMessage, which is appended
                // to the error text.
                if (!Vallalia.Steuern.UstIdChecker.Check(this.idNummerTxt.Text, out strMessage))
                {
                    MessageBox.Show(this, "Ungültige Umsatzsteuer-Identifikationsnummer: " + strMessage,
                        "Umsatzsteuer-Identifikationsnummer",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // A number with the same country prefix as the client's own VAT ID is refused
                // here.
                if(Vallalia.Steuern.UstIdChecker.UStIdSameCountryAsMandantUStId(this.management.Mandant, this.idNummerTxt.Text))
                {
                    MessageBox.Show(this, "Das Länderkürzel der USt-Id-Nr. darf nicht identisch mit dem Länderkürzel der USt-Id-Nr. in den Mandantenstammdaten sein.",
                        "Umsatzsteuer-Identifikationsnummer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Numbers starting with "de" in any case skip the foreign check, so idPruef stays
                // null for them.
                if (!this.idNummerTxt.Text.StartsWith("de", StringComparison.OrdinalIgnoreCase))
                {
                    // The check runs only when the settings object exists and PruefenAuslUStId is
                    // true.
                    if (this.management.MaskeSettings?.PruefenAuslUStId == true)
                    {
                        using (ProgessForm progessForm = new ProgessForm("Prüfe ausl. USt-Id", "ausländische USt-Id wird geprüft..."))
                        {
                            progessForm.Show(this);
                            progessForm.Refresh();

                            // perDat is null when the account is missing or is a collective
                            // account, because IsSammelkonto != false is true for both null and
                            // true; PersonId then falls back to 0.
                            var perDat = (this.newKontoForIdNr?.IsSammelkonto != false) ? null
                                       : this.newKontoForIdNr?.FindDaten(BuchungBilanz.GetDatumBuchungSteuer(this.buchung));
                            short ergebnis;
                            if (!this.management.PruefenUStIdNummerAuslaendisch(this.idNummerTxt.Text, perDat?.PersonId ?? 0, out strMessage, out ergebnis, out tmpPdfTempFile))
                            {
                                // On a failed check the PDF is removed, or registered for later
                                // cleanup if it cannot be deleted now.
                                if (!string.IsNullOrEmpty(tmpPdfTempFile) && File.Exists(tmpPdfTempFile))
                                {
                                    if (!Vallalia.IO.Path.TryDeleteFile(tmpPdfTempFile))
                                        TempFileManager.AddTempFile(tmpPdfTempFile, false);
                                }

                                progessForm.Close();
                                MessageBox.Show(this, "Die Prüfung der ausländischen Umsatzsteuer-Identifikationsnummer ergab folgendes Ergebnis:\n\n" + strMessage,
                                    "Umsatzsteuer-Identifikationsnummer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            // On success the PDF stays on disk for the attachment below and is
                            // only registered for later cleanup.
                            if (!string.IsNullOrEmpty(tmpPdfTempFile) && File.Exists(tmpPdfTempFile))
                                TempFileManager.AddTempFile(tmpPdfTempFile, false);

                            idPruef = ergebnis;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                // Returning keeps the dialog open so the user can correct the input.
                return;
            }

            // Nothing is written when the number is unchanged, yet the dialog still ends with OK.
            if (this.buchung.IdNummerBinnenmarkt != this.idNummerTxt.Text)
            {
                this.buchung.IdNummerBinnenmarkt = this.idNummerTxt.Text;


                IBuchung iBuchung = this.buchung as IBuchung;
                if (iBuchung != null)
                {
                    // Any earlier check document is dropped first, so at most one document with
                    // this key stays attached.
                    iBuchung.ZusatzInfo.Dokumente.RemoveAll(x => x.Key == BuchungZusatzinfoDokument.KeyIdNummerPruefung);

                    if (!string.IsNullOrEmpty(tmpPdfTempFile) && File.Exists(tmpPdfTempFile))
                    {
                        // In the ClusterClient scenario the file bytes are embedded, otherwise
                        // only the path is stored.
                        if (this.management.DataFactory?.ApplicationModel?.ApplicationScenario == ApplicationScenario.ClusterClient)
                            iBuchung.ZusatzInfo.Dokumente.Add(new BuchungZusatzinfoDokument(tmpPdfTempFile, string.Empty, File.ReadAllBytes(tmpPdfTempFile)) { Key = BuchungZusatzinfoDokument.KeyIdNummerPruefung });
                        else
                            iBuchung.ZusatzInfo.Dokumente.Add(new BuchungZusatzinfoDokument(tmpPdfTempFile, string.Empty) { Key = BuchungZusatzinfoDokument.KeyIdNummerPruefung });
                    }
                }


                // Konto direkt in die Datenbank übernehmen.
                if (this.newKontoForIdNr != null && !this.newKontoForIdNr.IsSammelkonto)
                {
                    // The account is saved only when its number really differs, and the saved
                    // instance returned by SavePersonenkonto replaces the local copy.
                    if (this.newKontoForIdNr.IDNummer != this.idNummerTxt.Text)
                    {
                        this.newKontoForIdNr.IDNummer = this.idNummerTxt.Text;
                        // A stored check result sets IDNummerPruefungIgnoreSaveCheck, for example
                        // after a successful foreign check; German numbers and unchecked foreign
                        // numbers clear it.
                        if (!idPruef.HasValue)
                        {
                            this.newKontoForIdNr.IDNummerPruefungIgnoreSaveCheck = false;
                        }
                        else
                        {
                            this.newKontoForIdNr.IDNummerPruefungIgnoreSaveCheck = true;
                            this.newKontoForIdNr.IDNummerPruefung = idPruef.Value;
                        }
                        this.newKontoForIdNr = this.management.SavePersonenkonto(this.newKontoForIdNr);
                    }

                    // Die geladenen Konten auf den neusten Stand bringen.
                    if (this.orgKontoForIdNr != null &&
                        this.newKontoForIdNr.IDNummer != this.orgKontoForIdNr.IDNummer)
                    {
                        // The result is discarded; the call only reloads the saved account by its
                        // Id.
                        this.management.CheckLoadKonten(new long[] { this.newKontoForIdNr.Id }, true);

                        // The Changed flag is saved and restored so mirroring the saved values
                        // onto the caller's copy does not mark it as having unsaved edits.
                        bool orgChanged = this.orgKontoForIdNr.Changed;
                        this.orgKontoForIdNr.IDNummer = this.newKontoForIdNr.IDNummer;
                        if (!idPruef.HasValue)
                        {
                            this.orgKontoForIdNr.IDNummerPruefungIgnoreSaveCheck = false;
                        }
                        else
                        {
                            this.orgKontoForIdNr.IDNummerPruefungIgnoreSaveCheck = true;
                            this.orgKontoForIdNr.IDNummerPruefung = idPruef.Value;
                        }
                        this.orgKontoForIdNr.Changed = orgChanged;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Protected Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // References are released so the form keeps no booking or account alive after it
                // is disposed.
                this.management = null;
                this.buchung = null;
                this.orgKontoForIdNr = null;
                this.newKontoForIdNr = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Controls

        private System.ComponentModel.IContainer components;

        private TextBox idNummerTxt;
        private Label idNummerLb;
        private Button ueberBn;
        private Button abbrBn;

        /// <summary>
        /// Lays out the label, the text box with a maximum of 20 characters, and the accept and
        /// cancel buttons in a fixed dialog centred on its parent.
        /// </summary>
        private void InitializeComponent()
        {
            this.idNummerTxt = new TextBox();
            this.idNummerLb = new Label();
            this.ueberBn = new Button();
            this.abbrBn = new Button();

            this.SuspendLayout();

            this.idNummerTxt.Anchor = AnchorStyles.Top
                | AnchorStyles.Left | AnchorStyles.Right;
            this.idNummerTxt.Location = new Point(78, 12);
            this.idNummerTxt.MaxLength = 20;
            this.idNummerTxt.Name = "idNummerTxt";
            this.idNummerTxt.Size = new System.Drawing.Size(211, 20);
            this.idNummerTxt.TabIndex = 1;
            this.idNummerTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.idNummerTxt_KeyUp);

            this.idNummerLb.AutoSize = true;
            this.idNummerLb.Location = new System.Drawing.Point(12, 15);
            this.idNummerLb.Name = "idNummerLb";
            this.idNummerLb.Size = new System.Drawing.Size(60, 13);
            this.idNummerLb.TabIndex = 0;
            this.idNummerLb.Text = "ID-Nummer";

            this.ueberBn.Anchor = ((AnchorStyles)
                ((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(112, 49);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(96, 23);
            this.ueberBn.TabIndex = 2;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);

            this.abbrBn.Anchor = ((AnchorStyles)
                ((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(214, 49);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 3;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 84);
            this.Controls.Add( this.ueberBn);
            this.Controls.Add( this.abbrBn);
            this.Controls.Add(this.idNummerLb);
            this.Controls.Add(this.idNummerTxt);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BuchungIdNummerForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ID-Nummer";

            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }




}
