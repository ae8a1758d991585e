/*
 * Edits three groups of settings in place and then either keeps or rolls back the changes. OnShown
 * points each BindingSource at its part of the shared TachoSettings, then calls BeginEdit on each
 * part, so every part holds a snapshot before the user changes anything. The bound controls write
 * each change straight into those objects. Save ends the edits and writes the values to the
 * registry through TachoSettingsManager; Cancel, or any other way of closing, restores the
 * snapshots through CancelEdit. All three settings classes use the same pattern of
 * change-notifying properties plus a single MemberwiseClone snapshot.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Beratung.Tacho
{
    internal class FormSettings : Form
    {
	    /// <summary>
	    /// This is the caller's object, not a copy, so after Save the caller already holds the new
	    /// values and after Cancel it holds the restored ones.
	    /// </summary>
	    private readonly TachoSettings tachoSettings;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cancelBn;
        private System.Windows.Forms.Button saveBn;
        private System.Windows.Forms.GroupBox liquiGroup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown yellowLiquiNum;
        private System.Windows.Forms.GroupBox ergebnisGroup;
        private System.Windows.Forms.BindingSource liquiSettingsBinding;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown yellowErgNum;
        private System.Windows.Forms.CheckBox vorjahrErgChk;
        private System.Windows.Forms.TextBox vorjahrErgTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.BindingSource ergebnisSettingsBinding;
        private System.Windows.Forms.GroupBox aussenGroup;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown yellowAussenNum;
        private System.Windows.Forms.CheckBox vorjahrAussenChk;
        private System.Windows.Forms.TextBox vorAussenVerbTxt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox vorAussenFordTxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.BindingSource aussenSettingsBinding;

        public FormSettings(TachoSettings tachoSettings)
        {
	        this.InitializeComponent();
	        this.Icon = global::Vallalia.Beratung.Tacho.Properties.Resources.vallalia;
	        this.tachoSettings = tachoSettings;

			// Enter runs saveBn_Click and Escape runs cancelBn_Click, so the keys follow the same
			// paths as the buttons.
			this.AcceptButton = this.saveBn;
			this.CancelButton = this.cancelBn;
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.Refresh();

            this.liquiSettingsBinding.DataSource = this.tachoSettings.Liquiditaet;
            this.ergebnisSettingsBinding.DataSource = this.tachoSettings.Ergebnis;
            this.aussenSettingsBinding.DataSource = this.tachoSettings.Aussenstaende;

            // BeginEdit only snapshots when no snapshot exists, so calling it again before EndEdit
            // or CancelEdit would not move the restore point.
            this.tachoSettings.Liquiditaet.BeginEdit();
            this.tachoSettings.Ergebnis.BeginEdit();
            this.tachoSettings.Aussenstaende.BeginEdit();
        }

        /// <summary>
        /// The restored setters raise PropertyChanged, so the controls show the old values again;
        /// the later CancelEdit calls in OnFormClosed find no snapshot and do nothing.
        /// </summary>
        private void cancelBn_Click(Object sender, EventArgs e)
        {
            this.tachoSettings.Liquiditaet.CancelEdit();
            this.tachoSettings.Ergebnis.CancelEdit();
            this.tachoSettings.Aussenstaende.CancelEdit();

            this.Close();
        }
        /// <summary>
        /// EndEdit drops the snapshots before saving, so OnFormClosed cannot undo the edits. If
        /// SaveSettings throws, Close is never reached, and the edits stay in memory without a
        /// snapshot.
        /// </summary>
        private void saveBn_Click(Object sender, EventArgs e)
        {
            this.tachoSettings.Liquiditaet.EndEdit();
            this.tachoSettings.Ergebnis.EndEdit();
            this.tachoSettings.Aussenstaende.EndEdit();

            TachoSettingsManager.SaveSettings(this.tachoSettings);

            this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Closing the window any other way than Save undoes the edits; after Save or Cancel
            // the snapshots are already gone and these calls do nothing.
            this.tachoSettings.Liquiditaet.CancelEdit();
            this.tachoSettings.Ergebnis.CancelEdit();
            this.tachoSettings.Aussenstaende.CancelEdit();

            base.OnFormClosed(e);
        }

        protected override void Dispose( Boolean disposing )
        {
	        if (disposing && this.components != null)
		        this.components.Dispose();
	        base.Dispose( disposing );
        }

        /// <summary>
        /// Each NumericUpDown is limited to 10–50 and bound to YellowProz. Each Vorjahr text box
        /// shows its value with format N0 and is enabled only while UseManualVorjahr is true. Every
        /// binding uses OnPropertyChanged, so each keystroke or spin updates the settings object at
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cancelBn = new System.Windows.Forms.Button();
			this.saveBn = new System.Windows.Forms.Button();
			this.liquiGroup = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.yellowLiquiNum = new System.Windows.Forms.NumericUpDown();
			this.liquiSettingsBinding = new System.Windows.Forms.BindingSource(this.components);
			this.ergebnisGroup = new System.Windows.Forms.GroupBox();
			this.vorjahrErgTxt = new System.Windows.Forms.TextBox();
			this.ergebnisSettingsBinding = new System.Windows.Forms.BindingSource(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.vorjahrErgChk = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.yellowErgNum = new System.Windows.Forms.NumericUpDown();
			this.aussenGroup = new System.Windows.Forms.GroupBox();
			this.vorAussenVerbTxt = new System.Windows.Forms.TextBox();
			this.aussenSettingsBinding = new System.Windows.Forms.BindingSource(this.components);
			this.label6 = new System.Windows.Forms.Label();
			this.vorAussenFordTxt = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.vorjahrAussenChk = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.yellowAussenNum = new System.Windows.Forms.NumericUpDown();
			this.panel1.SuspendLayout();
			this.liquiGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.yellowLiquiNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.liquiSettingsBinding)).BeginInit();
			this.ergebnisGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ergebnisSettingsBinding)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yellowErgNum)).BeginInit();
			this.aussenGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.aussenSettingsBinding)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yellowAussenNum)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cancelBn);
			this.panel1.Controls.Add(this.saveBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(10, 279);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(267, 29);
			this.panel1.TabIndex = 0;
			// 
			// cancelBn
			// 
			this.cancelBn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cancelBn.Location = new System.Drawing.Point(189, 3);
			this.cancelBn.Name = "cancelBn";
			this.cancelBn.Size = new System.Drawing.Size(75, 23);
			this.cancelBn.TabIndex = 1;
			this.cancelBn.Text = "Abbrechen";
			this.cancelBn.UseVisualStyleBackColor = true;
			this.cancelBn.Click += new System.EventHandler(this.cancelBn_Click);
			// 
			// saveBn
			// 
			this.saveBn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.saveBn.Location = new System.Drawing.Point(108, 3);
			this.saveBn.Name = "saveBn";
			this.saveBn.Size = new System.Drawing.Size(75, 23);
			this.saveBn.TabIndex = 0;
			this.saveBn.Text = "Speichern";
			this.saveBn.UseVisualStyleBackColor = true;
			this.saveBn.Click += new System.EventHandler(this.saveBn_Click);
			// 
			// liquiGroup
			// 
			this.liquiGroup.Controls.Add(this.label1);
			this.liquiGroup.Controls.Add(this.yellowLiquiNum);
			this.liquiGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.liquiGroup.Location = new System.Drawing.Point(10, 10);
			this.liquiGroup.Name = "liquiGroup";
			this.liquiGroup.Size = new System.Drawing.Size(267, 48);
			this.liquiGroup.TabIndex = 1;
			this.liquiGroup.TabStop = false;
			this.liquiGroup.Text = "Liquidität";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(166, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Proz. Anteil des gelben Bereiches";
			// 
			// yellowLiquiNum
			// 
			this.yellowLiquiNum.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.liquiSettingsBinding, "YellowProz", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.yellowLiquiNum.Location = new System.Drawing.Point(178, 20);
			this.yellowLiquiNum.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.yellowLiquiNum.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.yellowLiquiNum.Name = "yellowLiquiNum";
			this.yellowLiquiNum.Size = new System.Drawing.Size(49, 21);
			this.yellowLiquiNum.TabIndex = 0;
			this.yellowLiquiNum.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// liquiSettingsBinding
			// 
			this.liquiSettingsBinding.DataSource = typeof(TachoLiquiSettings);
			// 
			// ergebnisGroup
			// 
			this.ergebnisGroup.Controls.Add(this.vorjahrErgTxt);
			this.ergebnisGroup.Controls.Add(this.label3);
			this.ergebnisGroup.Controls.Add(this.vorjahrErgChk);
			this.ergebnisGroup.Controls.Add(this.label2);
			this.ergebnisGroup.Controls.Add(this.yellowErgNum);
			this.ergebnisGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.ergebnisGroup.Location = new System.Drawing.Point(10, 58);
			this.ergebnisGroup.Name = "ergebnisGroup";
			this.ergebnisGroup.Size = new System.Drawing.Size(267, 95);
			this.ergebnisGroup.TabIndex = 2;
			this.ergebnisGroup.TabStop = false;
			this.ergebnisGroup.Text = "Ergebnis";
			// 
			// vorjahrErgTxt
			// 
			this.vorjahrErgTxt.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.ergebnisSettingsBinding, "Vorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
			this.vorjahrErgTxt.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.ergebnisSettingsBinding, "UseManualVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.vorjahrErgTxt.Location = new System.Drawing.Point(140, 68);
			this.vorjahrErgTxt.Name = "vorjahrErgTxt";
			this.vorjahrErgTxt.Size = new System.Drawing.Size(87, 21);
			this.vorjahrErgTxt.TabIndex = 7;
			// 
			// ergebnisSettingsBinding
			// 
			this.ergebnisSettingsBinding.DataSource = typeof(TachoErgebnisSettings);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(43, 71);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(79, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Vorjahreswert:";
			// 
			// vorjahrErgChk
			// 
			this.vorjahrErgChk.AutoSize = true;
			this.vorjahrErgChk.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.ergebnisSettingsBinding, "UseManualVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.vorjahrErgChk.Location = new System.Drawing.Point(9, 51);
			this.vorjahrErgChk.Name = "vorjahrErgChk";
			this.vorjahrErgChk.Size = new System.Drawing.Size(254, 17);
			this.vorjahrErgChk.TabIndex = 5;
			this.vorjahrErgChk.Text = "Manuell eingestellten Vorjahreswert verwenden";
			this.vorjahrErgChk.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(166, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Proz. Anteil des gelben Bereiches";
			// 
			// yellowErgNum
			// 
			this.yellowErgNum.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.ergebnisSettingsBinding, "YellowProz", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.yellowErgNum.Location = new System.Drawing.Point(178, 20);
			this.yellowErgNum.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.yellowErgNum.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.yellowErgNum.Name = "yellowErgNum";
			this.yellowErgNum.Size = new System.Drawing.Size(49, 21);
			this.yellowErgNum.TabIndex = 3;
			this.yellowErgNum.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// aussenGroup
			// 
			this.aussenGroup.Controls.Add(this.vorAussenVerbTxt);
			this.aussenGroup.Controls.Add(this.label6);
			this.aussenGroup.Controls.Add(this.vorAussenFordTxt);
			this.aussenGroup.Controls.Add(this.label5);
			this.aussenGroup.Controls.Add(this.vorjahrAussenChk);
			this.aussenGroup.Controls.Add(this.label4);
			this.aussenGroup.Controls.Add(this.yellowAussenNum);
			this.aussenGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.aussenGroup.Location = new System.Drawing.Point(10, 153);
			this.aussenGroup.Name = "aussenGroup";
			this.aussenGroup.Size = new System.Drawing.Size(267, 120);
			this.aussenGroup.TabIndex = 3;
			this.aussenGroup.TabStop = false;
			this.aussenGroup.Text = "Außenstände";
			// 
			// vorAussenVerbTxt
			// 
			this.vorAussenVerbTxt.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.aussenSettingsBinding, "VerbindlichkeitenVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
			this.vorAussenVerbTxt.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.aussenSettingsBinding, "UseManualVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.vorAussenVerbTxt.Location = new System.Drawing.Point(140, 93);
			this.vorAussenVerbTxt.Name = "vorAussenVerbTxt";
			this.vorAussenVerbTxt.Size = new System.Drawing.Size(87, 21);
			this.vorAussenVerbTxt.TabIndex = 11;
			// 
			// aussenSettingsBinding
			// 
			this.aussenSettingsBinding.DataSource = typeof(TachoAussenSettings);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(43, 96);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(91, 13);
			this.label6.TabIndex = 10;
			this.label6.Text = "Verbindlichkeiten:";
			// 
			// vorAussenFordTxt
			// 
			this.vorAussenFordTxt.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.aussenSettingsBinding, "ForderungenVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
			this.vorAussenFordTxt.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.aussenSettingsBinding, "UseManualVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.vorAussenFordTxt.Location = new System.Drawing.Point(140, 68);
			this.vorAussenFordTxt.Name = "vorAussenFordTxt";
			this.vorAussenFordTxt.Size = new System.Drawing.Size(87, 21);
			this.vorAussenFordTxt.TabIndex = 9;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(43, 71);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(73, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Forderungen:";
			// 
			// vorjahrAussenChk
			// 
			this.vorjahrAussenChk.AutoSize = true;
			this.vorjahrAussenChk.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.aussenSettingsBinding, "UseManualVorjahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.vorjahrAussenChk.Location = new System.Drawing.Point(9, 51);
			this.vorjahrAussenChk.Name = "vorjahrAussenChk";
			this.vorjahrAussenChk.Size = new System.Drawing.Size(254, 17);
			this.vorjahrAussenChk.TabIndex = 7;
			this.vorjahrAussenChk.Text = "Manuell eingestellten Vorjahreswert verwenden";
			this.vorjahrAussenChk.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(166, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Proz. Anteil des gelben Bereiches";
			// 
			// yellowAussenNum
			// 
			this.yellowAussenNum.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.aussenSettingsBinding, "YellowProz", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.yellowAussenNum.Location = new System.Drawing.Point(178, 20);
			this.yellowAussenNum.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.yellowAussenNum.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.yellowAussenNum.Name = "yellowAussenNum";
			this.yellowAussenNum.Size = new System.Drawing.Size(49, 21);
			this.yellowAussenNum.TabIndex = 5;
			this.yellowAussenNum.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// FormSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(287, 318);
			this.Controls.Add(this.aussenGroup);
			this.Controls.Add(this.ergebnisGroup);
			this.Controls.Add(this.liquiGroup);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FormSettings";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Einstellungen";
			this.panel1.ResumeLayout(false);
			this.liquiGroup.ResumeLayout(false);
			this.liquiGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.yellowLiquiNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.liquiSettingsBinding)).EndInit();
			this.ergebnisGroup.ResumeLayout(false);
			this.ergebnisGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ergebnisSettingsBinding)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yellowErgNum)).EndInit();
			this.aussenGroup.ResumeLayout(false);
			this.aussenGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.aussenSettingsBinding)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yellowAussenNum)).EndInit();
			this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds the Liquidität settings: one percentage with change notification and a one-level undo.
    /// </summary>
    internal class TachoLiquiSettings : INotifyPropertyChanged, IEditableObject
    {
        private Byte yellowProz;

        internal TachoLiquiSettings()
        {
	        this.yellowProz = 10;
        }

        public Byte YellowProz
        {
	        get => this.yellowProz;
	        set
	        {
		        // Returning early on equal values means PropertyChanged fires only on a real
		        // change, so CancelEdit restores unchanged fields silently.
		        if (this.yellowProz == value) return;
		        this.yellowProz = value;
		        this.OnPropertyChanged( "YellowProz" );
	        }
        }

        #region INotifyPropertyChanged-Member
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
	        this.OnPropertyChanged( new PropertyChangedEventArgs( propertyName ) );
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, e);
        }
        #endregion

        #region IEditableObject-Member
        /// <summary>
        /// This is the snapshot taken by BeginEdit; null means no edit is open. MemberwiseClone is
        /// enough because the data fields are value types, so later changes to this object never
        /// reach the copy.
        /// </summary>
        private TachoLiquiSettings copy;
        public void BeginEdit()
        {
            if (this.copy == null)
            {
                this.copy = (TachoLiquiSettings)this.MemberwiseClone();
            }
        }

        public void CancelEdit()
        {
            if (this.copy != null)
            {
                // The value is restored through the property so bound controls are notified. For
                // example, snapshot 10, user picks 30: CancelEdit sets 10 and raises
                // PropertyChanged, and a second CancelEdit finds copy null and does nothing.
                this.YellowProz = this.copy.YellowProz;
                this.copy = null;
            }
        }

        public void EndEdit()
        {
            // Keeps the current values and only forgets the snapshot; no event is raised.
            this.copy = null;
        }
        #endregion
    }
    /// <summary>
    /// Holds the Ergebnis settings, with the same notify-and-snapshot rules as TachoLiquiSettings,
    /// plus a Vorjahr amount and the UseManualVorjahr flag that enables its text box.
    /// </summary>
    internal class TachoErgebnisSettings : INotifyPropertyChanged, IEditableObject
    {
        private Byte yellowProz;
        private Decimal vorjahr;
        private Boolean useManualVorjahr;

        internal TachoErgebnisSettings()
        {
	        this.yellowProz = 10;
	        this.vorjahr = 0;
	        this.useManualVorjahr = false;
        }

        public Decimal Vorjahr
        {
            get => this.vorjahr;
            set
            {
                if (this.Vorjahr == value) return;
                this.vorjahr = value;
                this.OnPropertyChanged("Vorjahr");
            }
        }

        public Boolean UseManualVorjahr
        {
            get => this.useManualVorjahr;
            set
            {
                if (this.useManualVorjahr == value) return;
                this.useManualVorjahr = value;
                this.OnPropertyChanged("UseManualVorjahr");
            }
        }

        public Byte YellowProz
        {
            get => this.yellowProz;
            set
            {
                if (this.yellowProz == value) return;
                this.yellowProz = value;
                this.OnPropertyChanged("YellowProz");
            }
        }

        #region INotifyPropertyChanged-Member
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, e);
        }
        #endregion

        #region IEditableObject-Member
        private TachoErgebnisSettings copy;
        public void BeginEdit()
        {
            if (this.copy == null)
            {
                this.copy = (TachoErgebnisSettings)this.MemberwiseClone();
            }
        }

        public void CancelEdit()
        {
            if (this.copy != null)
            {
                this.YellowProz = this.copy.YellowProz;
                this.Vorjahr = this.copy.Vorjahr;
                this.UseManualVorjahr = this.copy.UseManualVorjahr;
                this.copy = null;
            }
        }

        public void EndEdit()
        {
            this.copy = null;
        }
        #endregion
    }
    /// <summary>
    /// Holds the Außenstände settings: a percentage, UseManualVorjahr, and two Decimal Vorjahr
    /// amounts, with the same notify-and-snapshot rules.
    /// </summary>
    internal class TachoAussenSettings : INotifyPropertyChanged, IEditableObject
    {
        private Byte yellowProz;
        private Boolean useManualVorjahr;
        private Decimal forderungenVorjahr;
        private Decimal verbindlichkeitenVorjahr;

        internal TachoAussenSettings()
        {
	        this.yellowProz = 10;
	        this.forderungenVorjahr = 0;
	        this.verbindlichkeitenVorjahr = 0;
	        this.useManualVorjahr = false;
        }

        public Byte YellowProz
        {
            get => this.yellowProz;
            set
            {
                if (this.yellowProz == value) return;
                this.yellowProz = value;
                this.OnPropertyChanged("YellowProz");
            }
        }
        public Boolean UseManualVorjahr
        {
            get => this.useManualVorjahr;
            set
            {
                if (this.useManualVorjahr == value) return;
                this.useManualVorjahr = value;
                this.OnPropertyChanged("UseManualVorjahr");
            }
        }
        public Decimal ForderungenVorjahr
        {
            get => this.forderungenVorjahr;
            set
            {
                if (this.forderungenVorjahr == value) return;
                this.forderungenVorjahr = value;
                this.OnPropertyChanged("ForderungenVorjahr");
            }
        }
        public Decimal VerbindlichkeitenVorjahr
        {
            get => this.verbindlichkeitenVorjahr;
            set
            {
                if (this.verbindlichkeitenVorjahr == value) return;
                this.verbindlichkeitenVorjahr = value;
                this.OnPropertyChanged("VerbindlichkeitenVorjahr");
            }
        }

        #region INotifyPropertyChanged-Member
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, e);
        }
        #endregion

        #region IEditableObject-Member
        private TachoAussenSettings copy;
        public void BeginEdit()
        {
            if (this.copy == null)
            {
                this.copy = (TachoAussenSettings)this.MemberwiseClone();
            }
        }

        public void CancelEdit()
        {
            if (this.copy != null)
            {
                // MemberwiseClone snapshots every field, but only the fields listed here are
                // copied back. A new field must be added here and to TachoSettingsManager to take
                // part in undo and storage.
                this.YellowProz = this.copy.YellowProz;
                this.UseManualVorjahr = this.copy.UseManualVorjahr;
                this.ForderungenVorjahr = this.copy.ForderungenVorjahr;
                this.VerbindlichkeitenVorjahr = this.copy.VerbindlichkeitenVorjahr;
                this.copy = null;
            }
        }

        public void EndEdit()
        {
            this.copy = null;
        }
        #endregion
    }
}
