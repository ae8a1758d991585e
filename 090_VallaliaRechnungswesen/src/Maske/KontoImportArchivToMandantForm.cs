/*
 * Shows one archive account (number, Fibu designation, foreign designation) and, when the user
 * confirms, copies it to the current client as a new account. OnShown loads the archive account by
 * its id and fills the text boxes, using the chart of accounts of the current fiscal year.
 * ueberBn_Click copies the account, reloads the copy, applies any designations the user edited,
 * saves, and reloads again. After DialogResult.OK the caller reads the copied account from
 * KontoMandant.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Maske
{
    public class KontoImportArchivToMandantForm : Form
    {
        private IBuchungMaskeBaseManagement management;
        private readonly long archivKontoId;
        /// <summary>
        /// Stays null until ueberBn_Click succeeds, so KontoMandant is meaningful only after
        /// DialogResult.OK.
        /// </summary>
        private Sachkonto kontoMandant;

		public KontoImportArchivToMandantForm(IBuchungMaskeBaseManagement management,long archivKontoId)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            this.AcceptButton = this.ueberBn;
            this.CancelButton = this.abbrBn;

            this.management = management;
            this.archivKontoId = archivKontoId;
        }

        public Sachkonto KontoMandant
        {
            get { return kontoMandant; }
        }


        #region Ereignisbehandler

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
		    this.Refresh();

		    try
		    {
                // Cursor auf Warten stellen
                this.Cursor = Cursors.WaitCursor;

                Sachkonto konto;
                // A missing dictionary entry and an account flagged Geloescht are both treated as
                // a load failure, and the catch below reports it.
                if (!this.management.Management.LoadSachkonten(new[] { archivKontoId }, true).TryGetValue(archivKontoId, out konto) || konto.Geloescht)
                    throw new InvalidOperationException("Das Konto mit der Id '" + archivKontoId + "' konnte nicht geladen werden.");

		        // All three values are resolved against the chart of accounts number of the
		        // current Wirtschaftsjahr, so the same account can show different numbers and
		        // designations in another fiscal year.
		        this.kontoNrTxt.Text = konto.GetKontonummer(management.Management.Wirtschaftsjahr.Kontenplan.Nummer);
                this.bezeichnungFibuTxt.Text = konto.GetKontoBezeichnungFibu(this.management.Management.Wirtschaftsjahr.Kontenplan.Nummer, false);
                this.bezeichnungFremdTxt.Text = konto.GetKontoBezeichnungFremd(this.management.Management.Wirtschaftsjahr.Kontenplan.Nummer, false);
            }
		    catch (Exception ex)
		    {
		        ExceptionHandler.Show(this, ex);
                // Closing here means the dialog never stays open with empty fields after a failed
                // load.
                this.Close();
            }
            finally
		    {
                // Cursor zurücksetzen
                this.Cursor = Cursors.Default;
            }
		}

		private void abbrBn_Click(Object sender,EventArgs e)
        {
            this.Close();
        }

        private void ueberBn_Click(Object sender,EventArgs e)
        {
            try
            {
                // A returned id of 0 counts as a failed copy, so the dialog stays open without a
                // DialogResult.
                long contoId = management.Management.CopyArchivKontoToMandant(management.Management.Wirtschaftsjahr.MandantId, archivKontoId);

                if (contoId == 0)
                {
                    MessageBox.Show(this, "Das Archivkonto konnte nicht zum Mandanten übertragen werden.", "Archivübernahme", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                else
                {
                    Konto konto;
                    // The TryGetValue result is ignored, so if the id is missing or the account is
                    // not a Sachkonto, kontoMandant is null and the next access throws into the
                    // catch below.
                    this.management.Management.CheckLoadKonten(new[] { contoId }, true).TryGetValue(contoId, out konto);
                    this.kontoMandant = konto as Sachkonto;

                    // Only a designation that differs from the copy is overwritten, and its bit is
                    // ORed into DisconnectedProperties, so flags already set for the other
                    // designation are kept.
                    if (this.kontoMandant.CurrentDaten.BezeichnungFibu != this.bezeichnungFibuTxt.Text)
                    {
                        this.kontoMandant.CurrentDaten.DisconnectedProperties |= DisconnectedSachkontodatenProperties.BezeichnungFibu;
                        this.kontoMandant.CurrentDaten.BezeichnungFibu = this.bezeichnungFibuTxt.Text;
                    }

                    if (this.kontoMandant.CurrentDaten.BezeichnungFremd != this.bezeichnungFremdTxt.Text)
                    {
                        this.kontoMandant.CurrentDaten.DisconnectedProperties |= DisconnectedSachkontodatenProperties.BezeichnungFremd;
                        this.kontoMandant.CurrentDaten.BezeichnungFremd = this.bezeichnungFremdTxt.Text;
                    }

                    // The account is saved only if it reports changes, and it is then reloaded so
                    // KontoMandant holds the stored state rather than the edited object.
                    if (this.kontoMandant.ChangedDatas)
                    {
                        this.management.Management.SaveSachkonto(this.kontoMandant);

                        this.management.Management.CheckLoadKonten(new[] { contoId }, true).TryGetValue(contoId, out konto);
                        this.kontoMandant = konto as Sachkonto;
                    }
                }
            }
            catch (Exception ex)
            {
                // After any failure the dialog stays open and DialogResult is not set to OK, so
                // the user can retry or cancel.
                ExceptionHandler.Show(this, ex);

                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
                this.management = null;

			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

        #endregion



        #region Vom Windows Form Designer generierter Code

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
            this.abbrBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.kontoNrTxt = new System.Windows.Forms.TextBox();
            this.kontoNrLb = new System.Windows.Forms.Label();
            this.bezeichnungFibuTxt = new System.Windows.Forms.TextBox();
            this.bezeichnungFremdTxt = new System.Windows.Forms.TextBox();
            this.bezeichnungFibuLb = new System.Windows.Forms.Label();
            this.bezeichnungFremdLb = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(313, 98);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 7;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(207, 98);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(100, 23);
            this.ueberBn.TabIndex = 6;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // kontoNrTxt
            // 
            this.kontoNrTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoNrTxt.Location = new System.Drawing.Point(152, 12);
            this.kontoNrTxt.Name = "kontoNrTxt";
            this.kontoNrTxt.ReadOnly = true;
            this.kontoNrTxt.Size = new System.Drawing.Size(234, 20);
            this.kontoNrTxt.TabIndex = 1;
            this.kontoNrTxt.TabStop = false;
            // 
            // kontoNrLb
            // 
            this.kontoNrLb.AutoSize = true;
            this.kontoNrLb.Location = new System.Drawing.Point(12, 15);
            this.kontoNrLb.Name = "kontoNrLb";
            this.kontoNrLb.Size = new System.Drawing.Size(72, 13);
            this.kontoNrLb.TabIndex = 0;
            this.kontoNrLb.Text = "Kontonummer";
            // 
            // bezeichnungFibuTxt
            // 
            this.bezeichnungFibuTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bezeichnungFibuTxt.Location = new System.Drawing.Point(152, 38);
            this.bezeichnungFibuTxt.MaxLength = 255;
            this.bezeichnungFibuTxt.Name = "bezeichnungFibuTxt";
            this.bezeichnungFibuTxt.Size = new System.Drawing.Size(234, 20);
            this.bezeichnungFibuTxt.TabIndex = 3;
            // 
            // bezeichnungFremdTxt
            // 
            this.bezeichnungFremdTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bezeichnungFremdTxt.Location = new System.Drawing.Point(152, 64);
            this.bezeichnungFremdTxt.MaxLength = 255;
            this.bezeichnungFremdTxt.Name = "bezeichnungFremdTxt";
            this.bezeichnungFremdTxt.Size = new System.Drawing.Size(234, 20);
            this.bezeichnungFremdTxt.TabIndex = 5;
            // 
            // bezeichnungFibuLb
            // 
            this.bezeichnungFibuLb.AutoSize = true;
            this.bezeichnungFibuLb.Location = new System.Drawing.Point(12, 41);
            this.bezeichnungFibuLb.Name = "bezeichnungFibuLb";
            this.bezeichnungFibuLb.Size = new System.Drawing.Size(102, 13);
            this.bezeichnungFibuLb.TabIndex = 2;
            this.bezeichnungFibuLb.Text = "Kontenbezeichnung";
            // 
            // bezeichnungFremdLb
            // 
            this.bezeichnungFremdLb.AutoSize = true;
            this.bezeichnungFremdLb.Location = new System.Drawing.Point(12, 67);
            this.bezeichnungFremdLb.Name = "bezeichnungFremdLb";
            this.bezeichnungFremdLb.Size = new System.Drawing.Size(134, 13);
            this.bezeichnungFremdLb.TabIndex = 4;
            this.bezeichnungFremdLb.Text = "Kontenbezeichnung Fremd";
            // 
            // KontoImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 133);
            this.Controls.Add(this.bezeichnungFremdLb);
            this.Controls.Add(this.bezeichnungFibuLb);
            this.Controls.Add(this.bezeichnungFremdTxt);
            this.Controls.Add(this.bezeichnungFibuTxt);
            this.Controls.Add(this.kontoNrLb);
            this.Controls.Add(this.kontoNrTxt);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KontoImportForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Archivübernahme";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
