/*
 * Shows the number and two designations of an archived Sachkonto, lets the user edit both
 * designations, and on confirmation copies the account into the current Mandant. The constructor
 * stores the shared management object and the archive id, OnShown loads the archive entry and
 * fills the fields, and ueberBn_Click copies the account, applies any edited designations, saves
 * and reloads it. The caller reads KontoMandant only after the dialog has ended with
 * DialogResult.OK.
 */
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Dialogfenster zur Übernahme von Sachkonten aus dem Sachkonten-Archiv und zur Pflege der Kontobezeichnungen.
    /// </summary>
    internal class KontoImportArchivDialog : Form
    {
        /// <summary>
        /// Shared with the calling dialog and used for loading, copying and saving; Dispose sets it
        /// to null, so the dialog cannot be reused after disposal.
        /// </summary>
        private KasseBaseManagement management;
        private readonly Int64 archivKontoId;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="management">Das im aufrufenden Dialog benutzte DataManagement-Objekt.</param>
        /// <param name="archivKontoId">Die Id des zu übernehmenden Archivkontos.</param>
        public KontoImportArchivDialog(KasseBaseManagement management, Int64 archivKontoId)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;
            // Enter triggers Übernehmen and Escape triggers Abbrechen.
            this.AcceptButton = ueberBn;
            this.CancelButton = abbrBn;

            this.management = management;
            this.archivKontoId = archivKontoId;
        }

        /// <summary>
        /// Ermöglicht die Abfrage des ausgewählten Kontos.
        /// </summary>
        public Sachkonto KontoMandant { get; private set; }

        /// <summary>
        /// Verarbeitet das Shown-Ereignis.
        /// </summary>
        /// <param name="e">Die Ereignisparameter.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Paints the form before the blocking load below, which runs under the wait cursor.
            Refresh();

            try
            {
                Cursor = Cursors.WaitCursor;

                // Konto-Archiveintrag laden:
                Sachkonto archivKonto;
                // A missing key and an entry flagged Geloescht are both treated as failure; the
                // exception goes to the catch below, which shows it and closes the dialog.
                if (!management.LoadSachkonten(new Int64[] { archivKontoId }, true).TryGetValue(archivKontoId, out archivKonto) || archivKonto.Geloescht)
                {
                    throw new InvalidOperationException("Das Konto mit der Id '" + archivKontoId + "' konnte nicht geladen werden.");
                }

                // Kontodaten anzeigen:
                kontoNrTxt.Text = archivKonto.GetKontonummer(management.Wirtschaftsjahr.Kontenplan.Nummer);
                // These text values are the baseline that ueberBn_Click compares against, so only
                // edited designations are written back.
                bezeichnungFibuTxt.Text = archivKonto.GetKontoBezeichnungFibu(management.Wirtschaftsjahr.Kontenplan.Nummer, false);
                bezeichnungFremdTxt.Text = archivKonto.GetKontoBezeichnungFremd(management.Wirtschaftsjahr.Kontenplan.Nummer, false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                // Closing here leaves DialogResult unset, so the caller does not see OK.
                Close();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Verarbeitet den Klick auf den Abbrechen-Button.
        /// </summary>
        /// <param name="sender">Das auslösende Objekt.</param>
        /// <param name="e">Die Ereignisparameter.</param>
        private void abbrBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Verarbeitet den Klick auf den Übernehmen-Button.
        /// </summary>
        /// <param name="sender">Das auslösende Objekt.</param>
        /// <param name="e">Die Ereignisparameter.</param>
        private void ueberBn_Click(object sender, EventArgs e)
        {
            try
            {
                // Konto übertragen:
                Int64 mandantKontoId = management.CopyArchivKontoToMandant(management.Mandant.Id, archivKontoId);
                // A returned id of zero means the copy failed; the dialog stays open and
                // KontoMandant is unchanged.
                if (mandantKontoId == 0)
                {
                    MessageBox.Show(this, "Das Archivkonto konnte nicht zum Mandanten übertragen werden.", "Archivübernahme", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                // Konto im Mandanten laden:
                Konto konto;
                management.CheckLoadKonten(new Int64[] { mandantKontoId }, true).TryGetValue(mandantKontoId, out konto);
                KontoMandant = konto as Sachkonto;

                // Kontobezeichnungen übergeben:
                if (KontoMandant.CurrentDaten.BezeichnungFibu != bezeichnungFibuTxt.Text)
                {
                    // The flag is OR'ed in, so flags that are already set are kept, and it is set
                    // only when the text differs. An untouched dialog therefore changes nothing on
                    // the account.
                    KontoMandant.CurrentDaten.DisconnectedProperties |= DisconnectedSachkontodatenProperties.BezeichnungFibu;
                    KontoMandant.CurrentDaten.BezeichnungFibu = bezeichnungFibuTxt.Text;
                }
                if (KontoMandant.CurrentDaten.BezeichnungFremd != bezeichnungFremdTxt.Text)
                {
                    KontoMandant.CurrentDaten.DisconnectedProperties |= DisconnectedSachkontodatenProperties.BezeichnungFremd;
                    KontoMandant.CurrentDaten.BezeichnungFremd = bezeichnungFremdTxt.Text;
                }

                // Eventuelle Änderungen speichern und Mandant-Konto neu einlesen:
                if (KontoMandant.ChangedDatas)
                {
                    management.SaveSachkonto(KontoMandant);
                    management.CheckLoadKonten(new Int64[] { mandantKontoId }, true).TryGetValue(mandantKontoId, out konto);
                    KontoMandant = konto as Sachkonto;
                }
            }
            catch (Exception ex)
            {
                // Any failure in copying, loading or saving is shown, and the return skips setting
                // OK, so the dialog stays open for another attempt or cancellation.
                ExceptionHandler.Show(this, ex);

                return;
            }

            // Reached only after a nonzero copy id and a completed load and save, which is the
            // signal for the caller to read KontoMandant.
            DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// Verarbeitet das Dispose-Ereignis.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the reference to the caller's management object.
                this.management = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Button abbrBn;
        private Button ueberBn;
        private TextBox kontoNrTxt;
        private Label kontoNrLb;
        private TextBox bezeichnungFibuTxt;
        private TextBox bezeichnungFremdTxt;
        private Label bezeichnungFibuLb;
        private Label bezeichnungFremdLb;

        private void InitializeComponent()
        {
            this.abbrBn = new Button();
            this.ueberBn = new Button();
            this.kontoNrTxt = new TextBox();
            this.kontoNrLb = new Label();
            this.bezeichnungFibuTxt = new TextBox();
            this.bezeichnungFremdTxt = new TextBox();
            this.bezeichnungFibuLb = new Label();
            this.bezeichnungFremdLb = new Label();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.Location = new Point(313, 90);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.TabIndex = 7;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ueberBn.Location = new Point(207, 90);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new Size(100, 23);
            this.ueberBn.TabIndex = 6;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
            // 
            // kontoNrTxt
            // 
            this.kontoNrTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.kontoNrTxt.Location = new Point(152, 12);
            this.kontoNrTxt.Name = "kontoNrTxt";
            this.kontoNrTxt.ReadOnly = true;
            this.kontoNrTxt.Size = new Size(236, 20);
            this.kontoNrTxt.TabIndex = 1;
            this.kontoNrTxt.TabStop = false;
            // 
            // kontoNrLb
            // 
            this.kontoNrLb.AutoSize = true;
            this.kontoNrLb.Location = new Point(12, 15);
            this.kontoNrLb.Name = "kontoNrLb";
            this.kontoNrLb.Size = new Size(72, 13);
            this.kontoNrLb.TabIndex = 0;
            this.kontoNrLb.Text = "Kontonummer";
            // 
            // bezeichnungFibuTxt
            // 
            this.bezeichnungFibuTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.bezeichnungFibuTxt.Location = new Point(152, 38);
            this.bezeichnungFibuTxt.MaxLength = 255;
            this.bezeichnungFibuTxt.Name = "bezeichnungFibuTxt";
            this.bezeichnungFibuTxt.Size = new Size(236, 20);
            this.bezeichnungFibuTxt.TabIndex = 3;
            // 
            // bezeichnungFremdTxt
            // 
            this.bezeichnungFremdTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.bezeichnungFremdTxt.Location = new Point(152, 64);
            this.bezeichnungFremdTxt.MaxLength = 255;
            this.bezeichnungFremdTxt.Name = "bezeichnungFremdTxt";
            this.bezeichnungFremdTxt.Size = new Size(236, 20);
            this.bezeichnungFremdTxt.TabIndex = 5;
            // 
            // bezeichnungFibuLb
            // 
            this.bezeichnungFibuLb.AutoSize = true;
            this.bezeichnungFibuLb.Location = new Point(12, 41);
            this.bezeichnungFibuLb.Name = "bezeichnungFibuLb";
            this.bezeichnungFibuLb.Size = new Size(102, 13);
            this.bezeichnungFibuLb.TabIndex = 2;
            this.bezeichnungFibuLb.Text = "Kontenbezeichnung";
            // 
            // bezeichnungFremdLb
            // 
            this.bezeichnungFremdLb.AutoSize = true;
            this.bezeichnungFremdLb.Location = new Point(12, 67);
            this.bezeichnungFremdLb.Name = "bezeichnungFremdLb";
            this.bezeichnungFremdLb.Size = new Size(134, 13);
            this.bezeichnungFremdLb.TabIndex = 4;
            this.bezeichnungFremdLb.Text = "Kontenbezeichnung Fremd";
            // 
            // KontoImportArchivDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 125);
            this.Controls.Add(this.bezeichnungFremdLb);
            this.Controls.Add(this.bezeichnungFibuLb);
            this.Controls.Add(this.bezeichnungFremdTxt);
            this.Controls.Add(this.bezeichnungFibuTxt);
            this.Controls.Add(this.kontoNrLb);
            this.Controls.Add(this.kontoNrTxt);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KontoImportArchivDialog";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Archivübernahme";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
