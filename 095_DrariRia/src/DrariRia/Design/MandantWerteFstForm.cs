/*
 * Shows a small dialog in which the user edits two boolean flags of a Mandant through two
 * data-bound checkboxes. The constructor saves both flags and the Changed state, then binds the
 * checkboxes against the Mandant type. The real object is attached only in OnShown. Each click
 * writes straight into the Mandant, so closing without OK writes the saved values back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    public sealed class MandantWerteFstForm : Form
    {
        private readonly string _laufwerk;
        private readonly Mandant _mandant;
        /// <summary>
        /// Saved before any binding runs, so they hold the values the dialog opened with.
        /// </summary>
        private readonly bool _backupFstGesellschaft15Abs4Satz6Bis8EstG;
        private readonly bool _backupFstGesellschaft2B15BEstG;
        private readonly bool _backupChanged;

        private IContainer components;
        private Panel buttonPanel;
        private Button cancelBn;
        private Button okBn;
        private Panel allgemeineAngabenPanel;
        private CheckBox fstbezSelBCheckBox;
        private CheckBox fstbezSelACheckBox;
        private Label label1;
        private GroupBox allgemeineAngabenGroupBox;
        private BindingSource mandantBindingSource;
        private BindingSource vollmachtBindingSource;

        public MandantWerteFstForm(Mandant mandant, string laufwerk)
        {
            InitializeComponent();
            _mandant = mandant;
            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;
            _laufwerk = laufwerk;
            // Captured before the bindings can write, so restoring it on cancel leaves the
            // Mandant's Changed flag as it was.
            _backupChanged = ((BaseObject)mandant).Changed;
            _backupFstGesellschaft15Abs4Satz6Bis8EstG = mandant.FSTGesellschaft15Abs4Satz6bis8EStG;
            _backupFstGesellschaft2B15BEstG = mandant.FSTGesellschaft2b15bEStG;
            CreateBindings();
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        private void CreateBindings()
        {
            // Binding to the type first lets the bindings be built before an instance is attached.
            mandantBindingSource.DataSource = typeof(Mandant);

            ((ISupportInitialize)mandantBindingSource).BeginInit();
            // OnPropertyChanged pushes every click into the Mandant at once, which is why the
            // closing handler must undo edits.
            fstbezSelACheckBox.DataBindings.Add("Checked", mandantBindingSource, "FSTGesellschaft2b15bEStG", true, DataSourceUpdateMode.OnPropertyChanged);
            fstbezSelBCheckBox.DataBindings.Add("Checked", mandantBindingSource, "FSTGesellschaft15Abs4Satz6bis8EStG", true, DataSourceUpdateMode.OnPropertyChanged);
            ((ISupportInitialize)mandantBindingSource).EndInit();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Attaching the instance here makes the checkboxes show the Mandant's current values.
            mandantBindingSource.DataSource = _mandant;
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // On a modal form this closes the dialog, and FormClosing then keeps the edits.
            DialogResult = DialogResult.OK;
        }

        private void cancelBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void MandantWerteFstForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close other than Übernehmen, including Escape through CancelButton, takes this
            // branch.
            if (DialogResult != DialogResult.OK)
            {
                _mandant.FSTGesellschaft15Abs4Satz6bis8EStG = _backupFstGesellschaft15Abs4Satz6Bis8EstG;
                _mandant.FSTGesellschaft2b15bEStG = _backupFstGesellschaft2B15BEstG;
                ((BaseObject)_mandant).Changed = _backupChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.buttonPanel = new Panel();
            this.cancelBn = new Button();
            this.okBn = new Button();
            this.allgemeineAngabenPanel = new Panel();
            this.fstbezSelBCheckBox = new CheckBox();
            this.fstbezSelACheckBox = new CheckBox();
            this.label1 = new Label();
            this.allgemeineAngabenGroupBox = new GroupBox();
            this.mandantBindingSource = new BindingSource(this.components);
            this.vollmachtBindingSource = new BindingSource(this.components);
            this.buttonPanel.SuspendLayout();
            this.allgemeineAngabenPanel.SuspendLayout();
            this.allgemeineAngabenGroupBox.SuspendLayout();
            ((ISupportInitialize)this.mandantBindingSource).BeginInit();
            ((ISupportInitialize)this.vollmachtBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelBn);
            this.buttonPanel.Controls.Add(this.okBn);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(10, 117);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(484, 30);
            this.buttonPanel.TabIndex = 30;
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelBn.DialogResult = DialogResult.Cancel;
            this.cancelBn.Location = new Point(406, 4);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new Size(75, 23);
            this.cancelBn.TabIndex = 4;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            this.cancelBn.Click += new EventHandler(this.cancelBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okBn.Location = new Point(318, 4);
            this.okBn.Name = "okBn";
            this.okBn.Size = new Size(82, 23);
            this.okBn.TabIndex = 2;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new EventHandler(this.okBn_Click);
            // 
            // allgemeineAngabenPanel
            // 
            this.allgemeineAngabenPanel.AutoSize = true;
            this.allgemeineAngabenPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.allgemeineAngabenPanel.Controls.Add(this.fstbezSelBCheckBox);
            this.allgemeineAngabenPanel.Controls.Add(this.fstbezSelACheckBox);
            this.allgemeineAngabenPanel.Controls.Add(this.label1);
            this.allgemeineAngabenPanel.Dock = DockStyle.Top;
            this.allgemeineAngabenPanel.Location = new Point(10, 16);
            this.allgemeineAngabenPanel.Name = "allgemeineAngabenPanel";
            this.allgemeineAngabenPanel.Size = new Size(464, 72);
            this.allgemeineAngabenPanel.TabIndex = 2;
            // 
            // fstbezSelBCheckBox
            // 
            this.fstbezSelBCheckBox.AutoSize = true;
            this.fstbezSelBCheckBox.Location = new Point(200, 39);
            this.fstbezSelBCheckBox.Name = "fstbezSelBCheckBox";
            this.fstbezSelBCheckBox.Size = new Size(258, 30);
            this.fstbezSelBCheckBox.TabIndex = 2;
            this.fstbezSelBCheckBox.Text = "eine Gesellschaft i. S. d. § 15 Abs. 4 Satz 6 bis 8 \r\nEStG.";
            this.fstbezSelBCheckBox.UseVisualStyleBackColor = true;
            // 
            // fstbezSelACheckBox
            // 
            this.fstbezSelACheckBox.AutoSize = true;
            this.fstbezSelACheckBox.Location = new Point(200, 3);
            this.fstbezSelACheckBox.Name = "fstbezSelACheckBox";
            this.fstbezSelACheckBox.Size = new Size(242, 30);
            this.fstbezSelACheckBox.TabIndex = 1;
            this.fstbezSelACheckBox.Text = "eine Gesellschaft / eine Gemeinschaft / \r\nein ähnliches Modell i. S. d §§ 2b / 15b EStG.";
            this.fstbezSelACheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(163, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bei der Gesellschaft oder \r\nGemeinschaft handelt es sich um";
            // 
            // allgemeineAngabenGroupBox
            // 
            this.allgemeineAngabenGroupBox.AutoSize = true;
            this.allgemeineAngabenGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.allgemeineAngabenGroupBox.Controls.Add(this.allgemeineAngabenPanel);
            this.allgemeineAngabenGroupBox.Dock = DockStyle.Top;
            this.allgemeineAngabenGroupBox.Location = new Point(10, 10);
            this.allgemeineAngabenGroupBox.Name = "allgemeineAngabenGroupBox";
            this.allgemeineAngabenGroupBox.Padding = new Padding(10, 3, 10, 3);
            this.allgemeineAngabenGroupBox.Size = new Size(484, 91);
            this.allgemeineAngabenGroupBox.TabIndex = 2;
            this.allgemeineAngabenGroupBox.TabStop = false;
            this.allgemeineAngabenGroupBox.Text = "Allgemeine Angaben";
            // 
            // MandantWerteFstForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelBn;
            this.ClientSize = new Size(504, 157);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.allgemeineAngabenGroupBox);
            this.MinimumSize = new Size(520, 196);
            this.Name = "MandantWerteFstForm";
            this.Padding = new Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Werte für die Feststellungserklärung";
            this.FormClosing += new FormClosingEventHandler(this.MandantWerteFstForm_FormClosing);
            this.buttonPanel.ResumeLayout(false);
            this.allgemeineAngabenPanel.ResumeLayout(false);
            this.allgemeineAngabenPanel.PerformLayout();
            this.allgemeineAngabenGroupBox.ResumeLayout(false);
            this.allgemeineAngabenGroupBox.PerformLayout();
            ((ISupportInitialize)this.mandantBindingSource).EndInit();
            ((ISupportInitialize)this.vollmachtBindingSource).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
