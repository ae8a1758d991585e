/*
 * Modal dialog that edits the von/bis debtor range of a KAMAutoDebitoren object through two text
 * boxes bound directly to it. Init must be called before the form is shown: it stores a clone as a
 * snapshot and then binds the text boxes, so edits write straight into the passed object.
 * Übernehmen closes the dialog only when ValidSettings passes. Cancelling, or closing in any other
 * way, makes the KAMAutoDebitoren property return the snapshot instead.
 */
using System;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;

namespace DrariRia.Design
{
    internal class KAMAutoDebiEditForm : System.Windows.Forms.Form
    {
        private KAMAutoDebitoren autoDebi;
        /// <summary>
        /// Pre-edit copy, reassigned to autoDebi whenever the dialog ends without OK.
        /// </summary>
        private KAMAutoDebitoren backupAutoDebi;

        public KAMAutoDebiEditForm()
        {
            InitializeComponent();

            Font = System.Drawing.SystemFonts.MessageBoxFont;
            BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
        }

        /// <summary>
        /// Gibt die KAMAutoDebitoren zurück
        /// </summary>
        public KAMAutoDebitoren KAMAutoDebitoren
        {
            get { return autoDebi; }
        }

        /// <summary>
        /// Initialisiert das Formular mit den KAMAutoDebitoren.
        /// </summary>
        /// <param name="autoDebi"></param>
        public void Init(KAMAutoDebitoren autoDebi)
        {
            // Cloned before binding, so the copy still holds the values from before the user's
            // edits.
            backupAutoDebi = (KAMAutoDebitoren)autoDebi.Clone();

            this.autoDebi = autoDebi;
            kamAutoDeboitorBindingSource.DataSource = autoDebi;

            // OnPropertyChanged pushes every keystroke into autoDebi at once, which is why the
            // snapshot is needed.
            vonDebitorTextBox.DataBindings.Add("Text", kamAutoDeboitorBindingSource, "VonDebitor", false, DataSourceUpdateMode.OnPropertyChanged);
            bisDebitorTextBox.DataBindings.Add("Text", kamAutoDeboitorBindingSource, "BisDebitor", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void okBn_Click(object sender, System.EventArgs e)
        {
            // If validation fails, DialogResult stays unset and the modal form remains open
            // showing the error.
            if (ValidSettings())
                DialogResult = DialogResult.OK;
        }

        private void abbrechenBn_Click(object sender, System.EventArgs e)
        {
            autoDebi = backupAutoDebi;

            DialogResult = DialogResult.Cancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Runs base first so that a handler which sets Cancel keeps the form open without
            // reverting; the edits are kept only on OK.
            if (!e.Cancel && DialogResult != DialogResult.OK)
                autoDebi = backupAutoDebi;
        }

        private void ClearErrors()
        {
            errorProvider.SetError(errorLabel, string.Empty);
        }

        private bool ValidSettings()
        {
            ClearErrors();

            // Equal values also fail, so a range of 100 to 100 is rejected.
            if (autoDebi.VonDebitor >= autoDebi.BisDebitor)
            {
                var msg = "Der Von-Wert darf nicht kleiner Bis-Wert sein";
                errorProvider.SetError(errorLabel, msg);
                errorLabel.Text = msg;

                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.abbrechenBn = new System.Windows.Forms.Button();
            this.okBn = new System.Windows.Forms.Button();
            this.vonDebitorLabel = new System.Windows.Forms.Label();
            this.vonDebitorTextBox = new System.Windows.Forms.TextBox();
            this.bisDebitorTextBox = new System.Windows.Forms.TextBox();
            this.bisDebitorLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.kamAutoDeboitorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kamAutoDeboitorBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // abbrechenBn
            // 
            this.abbrechenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.abbrechenBn.Location = new System.Drawing.Point(330, 56);
            this.abbrechenBn.Name = "abbrechenBn";
            this.abbrechenBn.Size = new System.Drawing.Size(81, 23);
            this.abbrechenBn.TabIndex = 35;
            this.abbrechenBn.Text = "Abbrechen";
            this.abbrechenBn.UseVisualStyleBackColor = true;
            this.abbrechenBn.Click += new System.EventHandler(this.abbrechenBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(243, 56);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(81, 23);
            this.okBn.TabIndex = 34;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // vonDebitorLabel
            // 
            this.vonDebitorLabel.AutoSize = true;
            this.vonDebitorLabel.Location = new System.Drawing.Point(12, 15);
            this.vonDebitorLabel.Name = "vonDebitorLabel";
            this.vonDebitorLabel.Size = new System.Drawing.Size(62, 13);
            this.vonDebitorLabel.TabIndex = 36;
            this.vonDebitorLabel.Text = "von Debitor";
            // 
            // vonDebitorTextBox
            // 
            this.vonDebitorTextBox.Location = new System.Drawing.Point(81, 12);
            this.vonDebitorTextBox.Name = "vonDebitorTextBox";
            this.vonDebitorTextBox.Size = new System.Drawing.Size(130, 20);
            this.vonDebitorTextBox.TabIndex = 37;
            // 
            // bisDebitorTextBox
            // 
            this.bisDebitorTextBox.Location = new System.Drawing.Point(280, 12);
            this.bisDebitorTextBox.Name = "bisDebitorTextBox";
            this.bisDebitorTextBox.Size = new System.Drawing.Size(130, 20);
            this.bisDebitorTextBox.TabIndex = 39;
            // 
            // bisDebitorLabel
            // 
            this.bisDebitorLabel.AutoSize = true;
            this.bisDebitorLabel.Location = new System.Drawing.Point(217, 15);
            this.bisDebitorLabel.Name = "bisDebitorLabel";
            this.bisDebitorLabel.Size = new System.Drawing.Size(57, 13);
            this.bisDebitorLabel.TabIndex = 38;
            this.bisDebitorLabel.Text = "bis Debitor";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // kamAutoDeboitorBindingSource
            // 
            this.kamAutoDeboitorBindingSource.DataMember = "KAMAutoDebitoren";
            // 
            // errorLabel
            // 
            this.errorLabel.AutoSize = true;
            this.errorLabel.ForeColor = System.Drawing.Color.Red;
            this.errorLabel.Location = new System.Drawing.Point(12, 39);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(0, 13);
            this.errorLabel.TabIndex = 40;
            // 
            // KAMAutoDebiEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.abbrechenBn;
            this.ClientSize = new System.Drawing.Size(423, 91);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.bisDebitorTextBox);
            this.Controls.Add(this.bisDebitorLabel);
            this.Controls.Add(this.vonDebitorTextBox);
            this.Controls.Add(this.vonDebitorLabel);
            this.Controls.Add(this.abbrechenBn);
            this.Controls.Add(this.okBn);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(439, 129);
            this.MinimumSize = new System.Drawing.Size(439, 129);
            this.Name = "KAMAutoDebiEditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Automatische Debitorenzuordnung";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kamAutoDeboitorBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button abbrechenBn;
        private System.Windows.Forms.Button okBn;
        private System.Windows.Forms.Label vonDebitorLabel;
        private System.Windows.Forms.TextBox vonDebitorTextBox;
        private System.Windows.Forms.TextBox bisDebitorTextBox;
        private System.Windows.Forms.Label bisDebitorLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.BindingSource kamAutoDeboitorBindingSource;
        private System.Windows.Forms.Label errorLabel;
    }
}
