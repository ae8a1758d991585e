/*
 * Shows a modal dialog that copies chosen FST fields from a shareholder record, fetched through
 * GesellschafterManager, into the FST properties of the passed-in psqlGesellschafter. The
 * constructor stores the lookup keys and binds read-only controls to a BindingSource. OnShown
 * fills the enum combos, loads the record unless InitGesellschafter already supplied one, attaches
 * it and preselects checkboxes. Clicking Übernehmen copies only the checked fields and closes with
 * OK; a failed lookup closes with Abort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using C1.Win.C1FlexGrid;
using System.Data.SqlClient;
using Vallalia;
using Vallalia.Connector;
using Vallalia.DALC.CorePersistence;
using System.Xml.Serialization;
using Vallalia.Stamm.PGbV;
using Vallalia.Stamm.Import;
using Vallalia.Stamm;
using Vallalia.Erwerb.Import;
using Stamm = Vallalia.Stamm;

namespace DrariRia.Import
{
    internal class GesellschafterFSTUebernahmeForm : Form
    {
        readonly string laufwerk;
        /// <summary>
        /// Target object; only SetFSTData writes to it, and only the fields whose checkbox is
        /// ticked.
        /// </summary>
        readonly Gesellschafter psqlGesellschafter;
        readonly string adresscode;
        readonly int mdnr;
        /// <summary>
        /// Source record; set by InitGesellschafter before showing, or by the lookup in OnShown
        /// when still null.
        /// </summary>
        Vallalia.Stamm.Gesellschafter vbGesellschafter;

        private System.ComponentModel.IContainer components;
        private TextBox einlagenLtHandelsregisterTxt;
        private TextBox zeichnernummerTxt;
        private TextBox anteilProzUntererbetKapGTxt;
        private Label einlageLtHandelsregisterLb;
        private Label zeichennummerLb;
        private Label beteiligungIstNachLb;
        private Label anteilProzUnterbetKapGLb;
        private Label anteilHalbeinkuenfteLb;
        private Label vorlageFSTAnschreibenLb;
        private TextBox vorlageFSTAnschreibenTxt;
        private CheckBox vorlageCb;
        private CheckBox anteilHalbEinkuenfteCb;
        private CheckBox prozentAnteilHECb;
        private CheckBox kapitalArtCb;
        private CheckBox zeichnernummerCb;
        private CheckBox handelsregisterEinlageCb;
        private Button okBn;
        private Button cancelBn;
        private BindingSource vbGesellschafterBindingSource;
        private ComboBox artDerBeteiligungCombo;
        private ComboBox beteiligungIstNachCombo;

        public GesellschafterFSTUebernahmeForm(string laufwerk, Gesellschafter psqlGesellschafter, int mdnr, string adresscode)
        {
            InitializeComponent();
            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;
            this.laufwerk = laufwerk;
            this.psqlGesellschafter = psqlGesellschafter;
            this.mdnr = mdnr;
            this.adresscode = adresscode;
            // Must run after InitializeComponent, because the controls and the binding source are
            // created there.
            this.CreateBindings();
        }

        protected override void  OnShown(EventArgs e)
        {
 	        base.OnShown(e);
            // Combo items are filled before the binding source receives its object, so the
            // SelectedItem bindings find a matching enum entry.
            artDerBeteiligungCombo.DataSource = Enum.GetValues(typeof(FSTAnteilHalbeinkuenfte));
            beteiligungIstNachCombo.DataSource = Enum.GetValues(typeof(FSTBeteiligungIstNach));
            if (this.vbGesellschafter == null)
            {
                // The unchecked cast reinterprets the bits instead of throwing, e.g. mdnr -1
                // becomes 4294967295.
                Vallalia.Stamm.GesellschafterCollection vbGesellschafterList = Vallalia.Stamm.GesellschafterManager.GetGesellschafter(this.laufwerk, unchecked((uint)this.mdnr), this.adresscode);
                // Only exactly one match is accepted; zero or several results both lead to the
                // not-found message.
                if (vbGesellschafterList.Count == 1)
                {
                    this.vbGesellschafter = vbGesellschafterList[0];
                }
                else
                {
                    MessageBox.Show(string.Format("Es wurde kein Gesellschafter mit dem Adresscode {0} zu der Mandantennummer {1} gefunden.", this.adresscode, this.mdnr), "Gesellschafter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // On a modal form this closes the dialog; the return skips binding, so
                    // PreSelect never reads a null record.
                    this.DialogResult = DialogResult.Abort;
                    return;
                }
            }
            this.vbGesellschafterBindingSource.DataSource = this.vbGesellschafter;
            this.PreSelect();
        }

        /// <summary>
        /// Text-backed fields are ticked only when they hold a value (non-empty string or a number
        /// above zero, so an Einlage of 0 stays unticked); the two enum fields are always ticked.
        /// </summary>
        private void PreSelect()
        {
            if (!string.IsNullOrEmpty(this.vbGesellschafter.VorlageAnschreibenEx))
            {
                this.vorlageCb.Checked = true;
            }
            this.anteilHalbEinkuenfteCb.Checked = true;
            if (this.vbGesellschafter.ProzentAnteilHE > 0)
            {
                this.prozentAnteilHECb.Checked = true;
            }
            this.kapitalArtCb.Checked = true;
            if (!string.IsNullOrEmpty(this.vbGesellschafter.Zeichnernummer))
            {
                this.zeichnernummerCb.Checked = true;
            }
            if (this.vbGesellschafter.HandelsregisterEinlage > 0)
            {
                this.handelsregisterEinlageCb.Checked = true;
            }
        }

        /// <summary>
        /// Using the type as data source lets the bindings resolve property names before any object
        /// exists; OnShown later swaps in the real record.
        /// </summary>
        private void CreateBindings()
        {
            vbGesellschafterBindingSource.DataSource = typeof(Stamm.Gesellschafter);
            ((System.ComponentModel.ISupportInitialize)vbGesellschafterBindingSource).BeginInit();
            this.vorlageFSTAnschreibenTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "VorlageAnschreibenEx", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.anteilProzUntererbetKapGTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "ProzentAnteilHE", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.zeichnernummerTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "Zeichnernummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.einlagenLtHandelsregisterTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "HandelsregisterEinlage", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.artDerBeteiligungCombo.DataBindings.Add("SelectedItem", this.vbGesellschafterBindingSource, "AnteilHalbeinkuenfte", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.beteiligungIstNachCombo.DataBindings.Add("SelectedItem", this.vbGesellschafterBindingSource, "KapitalArt", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            ((System.ComponentModel.ISupportInitialize)vbGesellschafterBindingSource).EndInit();
        }

        /// <summary>
        /// Has effect only if called before the form is shown, since OnShown checks for null only
        /// at that point.
        /// </summary>
        internal void InitGesellschafter(Vallalia.Stamm.Gesellschafter vbGesellschafter)
        {
            this.vbGesellschafter = vbGesellschafter;
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            SetFSTData();
        }

        /// <summary>
        /// Each checkbox gates one assignment; unchecked fields keep whatever value the target
        /// already had.
        /// </summary>
        private void SetFSTData()
        {
            if (this.vorlageCb.Checked)
            {
                this.psqlGesellschafter.FSTVorlageAnschreiben = this.vbGesellschafter.VorlageAnschreibenEx;
            }
            if (this.anteilHalbEinkuenfteCb.Checked)
            {
                this.psqlGesellschafter.FSTAnteilHalbeinkuenfte = this.vbGesellschafter.AnteilHalbeinkuenfte;
            }
            if (this.prozentAnteilHECb.Checked)
            {
                this.psqlGesellschafter.FSTAnteilProzunterbetKapG = this.vbGesellschafter.ProzentAnteilHE;
            }
            if (this.kapitalArtCb.Checked)
            {
                this.psqlGesellschafter.FSTBeteiligungIstNach = this.vbGesellschafter.KapitalArt;
            }
            if (this.zeichnernummerCb.Checked)
            {
                this.psqlGesellschafter.FSTZeichennummer = this.vbGesellschafter.Zeichnernummer;
            }
            if (this.handelsregisterEinlageCb.Checked)
            {
                // HandelsregisterEinlage is cast because the target property is decimal.
                this.psqlGesellschafter.FSTEinlageLtHandelsregister = (decimal)this.vbGesellschafter.HandelsregisterEinlage;
            }
            // okBn has no DialogResult set in the designer, so this assignment is what closes the
            // dialog with OK.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the binding source, so disposing it releases that too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: all value controls are read-only or disabled, leaving the checkboxes
        /// and buttons as the only input.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.einlagenLtHandelsregisterTxt = new TextBox();
            this.zeichnernummerTxt = new TextBox();
            this.anteilProzUntererbetKapGTxt = new TextBox();
            this.einlageLtHandelsregisterLb = new Label();
            this.zeichennummerLb = new Label();
            this.beteiligungIstNachLb = new Label();
            this.anteilProzUnterbetKapGLb = new Label();
            this.anteilHalbeinkuenfteLb = new Label();
            this.vorlageFSTAnschreibenLb = new Label();
            this.vorlageFSTAnschreibenTxt = new TextBox();
            this.vorlageCb = new CheckBox();
            this.anteilHalbEinkuenfteCb = new CheckBox();
            this.prozentAnteilHECb = new CheckBox();
            this.kapitalArtCb = new CheckBox();
            this.zeichnernummerCb = new CheckBox();
            this.handelsregisterEinlageCb = new CheckBox();
            this.okBn = new Button();
            this.cancelBn = new Button();
            this.vbGesellschafterBindingSource = new BindingSource(this.components);
            this.artDerBeteiligungCombo = new ComboBox();
            this.beteiligungIstNachCombo = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.vbGesellschafterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // einlagenLtHandelsregisterTxt
            // 
            this.einlagenLtHandelsregisterTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.einlagenLtHandelsregisterTxt.Location = new Point(172, 145);
            this.einlagenLtHandelsregisterTxt.MaxLength = 9;
            this.einlagenLtHandelsregisterTxt.Name = "einlagenLtHandelsregisterTxt";
            this.einlagenLtHandelsregisterTxt.ReadOnly = true;
            this.einlagenLtHandelsregisterTxt.Size = new Size(229, 20);
            this.einlagenLtHandelsregisterTxt.TabIndex = 24;
            this.einlagenLtHandelsregisterTxt.TabStop = false;
            // 
            // zeichnernummerTxt
            // 
            this.zeichnernummerTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.zeichnernummerTxt.Location = new Point(172, 119);
            this.zeichnernummerTxt.Name = "zeichnernummerTxt";
            this.zeichnernummerTxt.ReadOnly = true;
            this.zeichnernummerTxt.Size = new Size(229, 20);
            this.zeichnernummerTxt.TabIndex = 23;
            this.zeichnernummerTxt.TabStop = false;
            // 
            // anteilProzUntererbetKapGTxt
            // 
            this.anteilProzUntererbetKapGTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.anteilProzUntererbetKapGTxt.Location = new Point(172, 66);
            this.anteilProzUntererbetKapGTxt.MaxLength = 3;
            this.anteilProzUntererbetKapGTxt.Name = "anteilProzUntererbetKapGTxt";
            this.anteilProzUntererbetKapGTxt.ReadOnly = true;
            this.anteilProzUntererbetKapGTxt.Size = new Size(78, 20);
            this.anteilProzUntererbetKapGTxt.TabIndex = 21;
            this.anteilProzUntererbetKapGTxt.TabStop = false;
            // 
            // einlageLtHandelsregisterLb
            // 
            this.einlageLtHandelsregisterLb.AutoSize = true;
            this.einlageLtHandelsregisterLb.Location = new Point(12, 148);
            this.einlageLtHandelsregisterLb.Name = "einlageLtHandelsregisterLb";
            this.einlageLtHandelsregisterLb.Size = new Size(129, 13);
            this.einlageLtHandelsregisterLb.TabIndex = 20;
            this.einlageLtHandelsregisterLb.Text = "Einlage lt. Handelsregister";
            // 
            // zeichennummerLb
            // 
            this.zeichennummerLb.AutoSize = true;
            this.zeichennummerLb.Location = new Point(13, 122);
            this.zeichennummerLb.Name = "zeichennummerLb";
            this.zeichennummerLb.Size = new Size(86, 13);
            this.zeichennummerLb.TabIndex = 18;
            this.zeichennummerLb.Text = "Zeichnernummer";
            // 
            // beteiligungIstNachLb
            // 
            this.beteiligungIstNachLb.AutoSize = true;
            this.beteiligungIstNachLb.Location = new Point(12, 95);
            this.beteiligungIstNachLb.Name = "beteiligungIstNachLb";
            this.beteiligungIstNachLb.Size = new Size(99, 13);
            this.beteiligungIstNachLb.TabIndex = 17;
            this.beteiligungIstNachLb.Text = "Beteiligung ist nach";
            // 
            // anteilProzUnterbetKapGLb
            // 
            this.anteilProzUnterbetKapGLb.AutoSize = true;
            this.anteilProzUnterbetKapGLb.Location = new Point(12, 69);
            this.anteilProzUnterbetKapGLb.Name = "anteilProzUnterbetKapGLb";
            this.anteilProzUnterbetKapGLb.Size = new Size(122, 13);
            this.anteilProzUnterbetKapGLb.TabIndex = 15;
            this.anteilProzUnterbetKapGLb.Text = "Anteil (%) unterbet.KapG";
            // 
            // anteilHalbeinkuenfteLb
            // 
            this.anteilHalbeinkuenfteLb.AutoSize = true;
            this.anteilHalbeinkuenfteLb.Location = new Point(12, 42);
            this.anteilHalbeinkuenfteLb.Name = "anteilHalbeinkuenfteLb";
            this.anteilHalbeinkuenfteLb.Size = new Size(92, 13);
            this.anteilHalbeinkuenfteLb.TabIndex = 14;
            this.anteilHalbeinkuenfteLb.Text = "Art des Beteiligten";
            // 
            // vorlageFSTAnschreibenLb
            // 
            this.vorlageFSTAnschreibenLb.AutoSize = true;
            this.vorlageFSTAnschreibenLb.Location = new Point(12, 15);
            this.vorlageFSTAnschreibenLb.Name = "vorlageFSTAnschreibenLb";
            this.vorlageFSTAnschreibenLb.Size = new Size(128, 13);
            this.vorlageFSTAnschreibenLb.TabIndex = 13;
            this.vorlageFSTAnschreibenLb.Text = "Vorlage FST-Anschreiben";
            // 
            // vorlageFSTAnschreibenTxt
            // 
            this.vorlageFSTAnschreibenTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vorlageFSTAnschreibenTxt.Location = new Point(172, 12);
            this.vorlageFSTAnschreibenTxt.Name = "vorlageFSTAnschreibenTxt";
            this.vorlageFSTAnschreibenTxt.ReadOnly = true;
            this.vorlageFSTAnschreibenTxt.Size = new Size(229, 20);
            this.vorlageFSTAnschreibenTxt.TabIndex = 27;
            this.vorlageFSTAnschreibenTxt.TabStop = false;
            // 
            // vorlageCb
            // 
            this.vorlageCb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vorlageCb.AutoSize = true;
            this.vorlageCb.Location = new Point(407, 15);
            this.vorlageCb.Name = "vorlageCb";
            this.vorlageCb.Size = new Size(15, 14);
            this.vorlageCb.TabIndex = 2;
            this.vorlageCb.UseVisualStyleBackColor = true;
            // 
            // anteilHalbEinkuenfteCb
            // 
            this.anteilHalbEinkuenfteCb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.anteilHalbEinkuenfteCb.AutoSize = true;
            this.anteilHalbEinkuenfteCb.Location = new Point(407, 42);
            this.anteilHalbEinkuenfteCb.Name = "anteilHalbEinkuenfteCb";
            this.anteilHalbEinkuenfteCb.Size = new Size(15, 14);
            this.anteilHalbEinkuenfteCb.TabIndex = 4;
            this.anteilHalbEinkuenfteCb.UseVisualStyleBackColor = true;
            // 
            // prozentAnteilHECb
            // 
            this.prozentAnteilHECb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.prozentAnteilHECb.AutoSize = true;
            this.prozentAnteilHECb.Location = new Point(407, 69);
            this.prozentAnteilHECb.Name = "prozentAnteilHECb";
            this.prozentAnteilHECb.Size = new Size(15, 14);
            this.prozentAnteilHECb.TabIndex = 6;
            this.prozentAnteilHECb.UseVisualStyleBackColor = true;
            // 
            // kapitalArtCb
            // 
            this.kapitalArtCb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.kapitalArtCb.AutoSize = true;
            this.kapitalArtCb.Location = new Point(407, 95);
            this.kapitalArtCb.Name = "kapitalArtCb";
            this.kapitalArtCb.Size = new Size(15, 14);
            this.kapitalArtCb.TabIndex = 8;
            this.kapitalArtCb.UseVisualStyleBackColor = true;
            // 
            // zeichnernummerCb
            // 
            this.zeichnernummerCb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.zeichnernummerCb.AutoSize = true;
            this.zeichnernummerCb.Location = new Point(407, 122);
            this.zeichnernummerCb.Name = "zeichnernummerCb";
            this.zeichnernummerCb.Size = new Size(15, 14);
            this.zeichnernummerCb.TabIndex = 10;
            this.zeichnernummerCb.UseVisualStyleBackColor = true;
            // 
            // handelsregisterEinlageCb
            // 
            this.handelsregisterEinlageCb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.handelsregisterEinlageCb.AutoSize = true;
            this.handelsregisterEinlageCb.Location = new Point(407, 148);
            this.handelsregisterEinlageCb.Name = "handelsregisterEinlageCb";
            this.handelsregisterEinlageCb.Size = new Size(15, 14);
            this.handelsregisterEinlageCb.TabIndex = 12;
            this.handelsregisterEinlageCb.UseVisualStyleBackColor = true;
            // 
            // okBn
            // 
            this.okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okBn.Location = new Point(258, 177);
            this.okBn.Name = "okBn";
            this.okBn.Size = new Size(83, 23);
            this.okBn.TabIndex = 16;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new EventHandler(this.okBn_Click);
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelBn.DialogResult = DialogResult.Cancel;
            this.cancelBn.Location = new Point(347, 177);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new Size(75, 23);
            this.cancelBn.TabIndex = 18;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            // 
            // artDerBeteiligungCombo
            // 
            this.artDerBeteiligungCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.artDerBeteiligungCombo.Enabled = false;
            this.artDerBeteiligungCombo.FormattingEnabled = true;
            this.artDerBeteiligungCombo.Location = new Point(172, 39);
            this.artDerBeteiligungCombo.Name = "artDerBeteiligungCombo";
            this.artDerBeteiligungCombo.Size = new Size(226, 21);
            this.artDerBeteiligungCombo.TabIndex = 37;
            this.artDerBeteiligungCombo.TabStop = false;
            // 
            // beteiligungIstNachCombo
            // 
            this.beteiligungIstNachCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.beteiligungIstNachCombo.Enabled = false;
            this.beteiligungIstNachCombo.FormattingEnabled = true;
            this.beteiligungIstNachCombo.Location = new Point(172, 92);
            this.beteiligungIstNachCombo.Name = "beteiligungIstNachCombo";
            this.beteiligungIstNachCombo.Size = new Size(226, 21);
            this.beteiligungIstNachCombo.TabIndex = 38;
            this.beteiligungIstNachCombo.TabStop = false;
            // 
            // GesellschafterFSTUebernahmeForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(434, 212);
            this.Controls.Add(this.beteiligungIstNachCombo);
            this.Controls.Add(this.artDerBeteiligungCombo);
            this.Controls.Add(this.cancelBn);
            this.Controls.Add(this.vorlageCb);
            this.Controls.Add(this.handelsregisterEinlageCb);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.anteilHalbEinkuenfteCb);
            this.Controls.Add(this.zeichnernummerCb);
            this.Controls.Add(this.vorlageFSTAnschreibenTxt);
            this.Controls.Add(this.prozentAnteilHECb);
            this.Controls.Add(this.kapitalArtCb);
            this.Controls.Add(this.einlagenLtHandelsregisterTxt);
            this.Controls.Add(this.zeichnernummerTxt);
            this.Controls.Add(this.anteilProzUntererbetKapGTxt);
            this.Controls.Add(this.einlageLtHandelsregisterLb);
            this.Controls.Add(this.zeichennummerLb);
            this.Controls.Add(this.beteiligungIstNachLb);
            this.Controls.Add(this.anteilProzUnterbetKapGLb);
            this.Controls.Add(this.anteilHalbeinkuenfteLb);
            this.Controls.Add(this.vorlageFSTAnschreibenLb);
            this.MinimumSize = new Size(450, 250);
            this.Name = "GesellschafterFSTUebernahmeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Übernahme Feststellungserklärung";
            ((System.ComponentModel.ISupportInitialize)(this.vbGesellschafterBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
