/*
 * Implements a modal dialog for editing a Mandant's extended company dates, an optional Fusion
 * record (merger partner and date), per-year Kontingentierung flags and an 11-digit church-tax
 * Zulassungsnummer. The caller builds the form and then calls Init, which snapshots clones and
 * binds the given objects, so edits go straight into them. Init also builds the year list. OK only
 * closes the dialog. Cancel swaps the fields back to the clones, so Mandant and Fusion then return
 * the snapshot. Enter-key handlers chain focus through the date boxes, and a Validating handler
 * checks the Zulassungsnummer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;

namespace DrariRia.Design
{
    internal sealed class ErweiterteFirmenangabenForm : Form
    {
        /// <summary>
        /// Drive or path handed unchanged to the person selector when choosing a merger partner.
        /// </summary>
        private string _laufwerk;
        private Mandant _mandant;
        private Fusion _fusion;
        /// <summary>
        /// Clones taken in Init before any binding; read only by the cancel handler.
        /// </summary>
        private Mandant _backupMandant;
        private Fusion _backupFusion;
        /// <summary>
        /// Created once and cleared on every rebuild, so kontingentierungenBindingSource keeps
        /// pointing at the same list instance.
        /// </summary>
        private readonly List<Kontingentierung> _kontigentierungen;

        public ErweiterteFirmenangabenForm()
        {
            // Controls and binding sources must exist before CreateBindings attaches to them.
            InitializeComponent();
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            BackColor = VallaliaColorTable.StammBackColor;
            _kontigentierungen = new List<Kontingentierung>();
            CreateBindings();
        }

        public Fusion Fusion
        {
            get
            {
                // Before Init the field is null. After Init it is only null again if Cancel
                // restored a null backup, e.g. when Init received f == null.
                if (_fusion != null)
                {
                    // Attaches the current Mandant on every read, so after Cancel the returned
                    // Fusion carries the restored clone.
                    _fusion.Mandant = Mandant;
                    return _fusion;
                }
                return null;
            }
        }

        public Mandant Mandant => _mandant;

        public void Init(Mandant md, Fusion f, string laufwerk)
        {
            _laufwerk = laufwerk;
            // Cloning happens before the objects are bound, so the snapshot holds the pre-edit
            // state.
            _backupMandant = (Mandant)md.Clone();
            _backupFusion = f != null
                                ? (Fusion)f.Clone()
                                : null;

            _mandant = md;
            _fusion = f;

            bindingSource.DataSource = _mandant;

            // When no merger exists, a blank Fusion is created for the bindings. Fusion then
            // returns this non-null object unless the dialog is cancelled.
            if (_fusion == null)
                _fusion = new Fusion { MandantId = _mandant.Id };

            fusionBindingSource.DataSource = _fusion;

            // The list must be filled before it is bound so the grid shows every year at once.
            GetKontigentierungen();
            kontingentierungenBindingSource.DataSource = _kontigentierungen;

            CheckReadOnlyControls();
        }

        private void GetKontigentierungen()
        {
            _kontigentierungen.Clear();
            // Builds one row per year from the first flagged year up to the current year, newest
            // first. If the first year is Y-3 (Y = current year), there are four rows, Y down to
            // Y-3. A result of 0 or Y yields the two rows Y and Y-1. A year after Y leaves the
            // list empty.
            int min = _mandant.GetFirstKontingentierungYear();
            if (min == 0)
                min = DateTime.Now.Year - 1;
            else if (min == DateTime.Now.Year)
                --min;
            for (int i = min; i <= DateTime.Now.Year; ++i)
                _kontigentierungen.Add(new Kontingentierung(i, _mandant));

            // Sortieren nach dem Jahr (neuste zuerst)
            _kontigentierungen.Sort((x, y) => x.Jahr.CompareTo(y.Jahr) * -1);
        }

        private void CheckReadOnlyControls()
        {
            // The merger date is editable only while a merger partner is set.
            jurFusionsdatumTxt.ReadOnly = _fusion == null || _fusion.FusionMit == null;
        }

        private void kontingentierungenGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Passing false re-reads the values without re-reading the property schema. Every
            // row's Aktiv is fetched again from the Mandant, so rows whose value may have changed
            // through another row's setter are redrawn.
            kontingentierungenBindingSource.ResetBindings(false);
        }

        #region Control Events

        private void CreateBindings()
        {
            // A type as DataSource lets the bindings resolve property names before Init supplies a
            // real Fusion.
            fusionBindingSource.DataSource = typeof(Fusion);
            bindingSource.BeginInit();
            fusionBindingSource.BeginInit();
            // Date bindings enable formatting and write back only on validation. FusionMit and
            // KiStZulassungsnummer write on every property change without formatting.
            gruendungdTB.DataBindings.Add("Text", bindingSource, "Gruendungsdatum", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            liquidationsdTB.DataBindings.Add("Text", bindingSource, "Liquidationsdatum", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            gewerbeanmeldungTxt.DataBindings.Add("Text", bindingSource, "Gewerbeanmeldung", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            beginnTxt.DataBindings.Add("Text", bindingSource, "DatumBeginn", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            endeTxt.DataBindings.Add("Text", bindingSource, "DatumEnde", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            insolvenzBeginnTxt.DataBindings.Add("Text", bindingSource, "DatumInsolvenzBeginn", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            insolvenzEndeTxt.DataBindings.Add("Text", bindingSource, "DatumInsolvenzEnde", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            endeGeschTxt.DataBindings.Add("Text", bindingSource, "DatumEndeGeschaeftsbetrieb", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            jurFusionMitTxt.DataBindings.Add("Text", fusionBindingSource, "FusionMit", false, DataSourceUpdateMode.OnPropertyChanged);
            jurFusionsdatumTxt.DataBindings.Add("Text", fusionBindingSource, "Fusionsdatum", true, DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
            kiStZulassungsnummerTextBox.DataBindings.Add("Text", bindingSource, "KiStZulassungsnummer", false, DataSourceUpdateMode.OnPropertyChanged);
            bindingSource.EndInit();
            fusionBindingSource.EndInit();
        }

        private void bindingDate_Format(object sender, ConvertEventArgs e)
        {
            // A value whose date part equals DateTime.MaxValue's shows as an empty box. Any other
            // date, including DateTime.MinValue, is formatted normally.
            if (e.Value is DateTime v && v.Date == DateTime.MaxValue.Date)
                e.Value = null;
        }

        private void jurFusionMitBn_Click(object sender, EventArgs e)
        {
            if (_mandant == null)
                return;

            // The current partner, if any, is passed by ref as the selector's preselection and
            // comes back as the chosen person or null.
            Person neueFusion = _fusion != null && _fusion.FusionMit != null
                ? _fusion.FusionMit
                : null;

            // A false result means the selector was dismissed; the Fusion stays untouched.
            if (!Selector.ShowDialogPersonen(this, _laufwerk, PersonExtendedTypes.Juristische, false, ref neueFusion))
                return;

            if (neueFusion != null)
            {
                if (_fusion != null)
                {
                    _fusion.FusionMit = (JuristischePerson)neueFusion;
                    // The MandantId is set again whenever a partner is chosen, keeping the Fusion
                    // linked to the edited Mandant.
                    _fusion.MandantId = _mandant.Id;
                }
            }
            else if (neueFusion == null && _fusion != null && _fusion.FusionMit != null)
                _fusion.FusionMit = null;

            if (_fusion != null)
            {
                if (_fusion.FusionMit == null)
                {
                    jurFusionMitTxt.Text = string.Empty;
                    // With no partner, the date is reset to DateTime.MinValue and the display text
                    // is cleared directly.
                    _fusion.Fusionsdatum = DateTime.MinValue;
                }
                else
                    jurFusionMitTxt.Text = _fusion.FusionMit.ToString();
            }

            // Re-evaluated last, after FusionMit has its final value, so the date box lock matches
            // the new state.
            CheckReadOnlyControls();
        }

        private void OkBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void AbbrechenBn_Click(object sender, EventArgs e)
        {
            // Daten wieder herstellen
            _mandant = _backupMandant;
            // Only the fields are swapped. Objects the caller passed to Init keep any edits
            // already pushed into them by the bindings.
            _fusion = _backupFusion;
            DialogResult = DialogResult.Cancel;
        }

        #region beginnTxt_KeyDown

        /// <summary>
        /// Enter moves focus Beginn to Ende to the grid. In the Mandant group it runs Gründung,
        /// Gewerbeanmeldung, Fusionsdatum, Insolvenz Beginn, Insolvenz Ende, Ende Geschäftsbetrieb,
        /// Liquidation, then the OK button.
        /// </summary>
        private void beginnTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                endeTxt.Focus();
        }

        #endregion

        #region endeTxt_KeyDown

        private void endeTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                kontingentierungenGrid.Focus();
        }

        #endregion

        #region gruendungdTB_KeyDown

        private void GruendungdTB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                gewerbeanmeldungTxt.Focus();
        }

        #endregion

        #region gewerbeanmeldungTxt_KeyDown

        private void gewerbeanmeldungTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Return)
                return;

            // Enter skips the merger date while that box is read-only.
            if (!jurFusionsdatumTxt.ReadOnly)
                jurFusionsdatumTxt.Focus();
            else
                insolvenzBeginnTxt.Focus();
        }

        #endregion

        #region jurFusionsdatumTxt_KeyDown

        private void jurFusionsdatumTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                insolvenzBeginnTxt.Focus();
        }

        #endregion

        #region insolvenzBeginnTxt_KeyDown

        private void insolvenzBeginnTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                insolvenzEndeTxt.Focus();
        }

        #endregion

        #region insolvenzEndeTxt_KeyDown

        private void insolvenzEndeTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                endeGeschTxt.Focus();
        }

        #endregion

        #region endeGeschTxt_KeyDown

        private void endeGeschTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                liquidationsdTB.Focus();
        }

        #endregion

        #region LiquidationsdTB_KeyDown

        private void LiquidationsdTB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                OkBn.Focus();
        }

        #endregion

        #region kiStZulassungsnummerTextBox_Validating

        private void kiStZulassungsnummerTextBox_Validating(object sender, CancelEventArgs e)
        {
            // Any earlier error is cleared first, so a corrected or emptied value loses its icon.
            errorProvider.SetError(kiStZulassungsnummerTextBox, string.Empty);

            // An empty number is accepted without further checks.
            if(string.IsNullOrEmpty(kiStZulassungsnummerTextBox.Text))
                return;

            // Entferne Leerzeichen
            kiStZulassungsnummerTextBox.Text = kiStZulassungsnummerTextBox.Text.Replace(" ", "");

            // Spaces are stripped and written back before the check. For example, "123 456 789 01"
            // becomes "12345678901", which parses as a long and has 11 characters, so it passes.
            // Setting e.Cancel keeps focus in the box until the value is valid.
            e.Cancel = !long.TryParse(kiStZulassungsnummerTextBox.Text, out var _) ||
                       kiStZulassungsnummerTextBox.Text.Length != 11;

            if(e.Cancel)
                errorProvider.SetError(kiStZulassungsnummerTextBox, "Die Eingabe ist nur für eine 11-stellige numerische Eingabe gültig.");
        }
        #endregion
        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider and the three binding sources created in
            // InitializeComponent.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

        /// <summary>
        /// Represents one grid row: a year plus an Aktiv flag that holds no state of its own but
        /// reads and writes through the Mandant for that year, so the grid always shows the
        /// Mandant's current values.
        /// </summary>
        private class Kontingentierung
        {
            private readonly int _jahr;
            private readonly Mandant _mandant;

            internal Kontingentierung(int jahr, Mandant mandant)
            {
                _jahr = jahr;
                _mandant = mandant;
            }

            public int Jahr => _jahr;

            public bool Aktiv {
                get => _mandant.GetKontingentierung(Jahr);
                set => _mandant.SetKontigentierungAb(Jahr, value);
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErweiterteFirmenangabenForm));
            this.label1 = new System.Windows.Forms.Label();
            this.liquidationsLabel = new System.Windows.Forms.Label();
            this.gruendungdTB = new System.Windows.Forms.TextBox();
            this.liquidationsdTB = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.OkBn = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.jurFusionsdatumTxt = new System.Windows.Forms.TextBox();
            this.jurFusionMitTxt = new System.Windows.Forms.TextBox();
            this.beginnTxt = new System.Windows.Forms.TextBox();
            this.kiStZulassungsnummerTextBox = new System.Windows.Forms.TextBox();
            this.jurFusionMitLb = new System.Windows.Forms.Label();
            this.jurFusionsdatumLb = new System.Windows.Forms.Label();
            this.jurFusionMitBn = new System.Windows.Forms.Button();
            this.fusionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gewerbeanmeldungTxt = new System.Windows.Forms.TextBox();
            this.gewerbeanmeldungLb = new System.Windows.Forms.Label();
            this.beginnLabel = new System.Windows.Forms.Label();
            this.endeTxt = new System.Windows.Forms.TextBox();
            this.endeLabel = new System.Windows.Forms.Label();
            this.kontingentierungLabel = new System.Windows.Forms.Label();
            this.mandatGroupBox = new System.Windows.Forms.GroupBox();
            this.kontingentierungenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.kontingentierungenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mandantGroupBox = new System.Windows.Forms.GroupBox();
            this.endeGeschTxt = new System.Windows.Forms.TextBox();
            this.endeGeschLabel = new System.Windows.Forms.Label();
            this.insolvenzEndeTxt = new System.Windows.Forms.TextBox();
            this.insolvenzEndeLabel = new System.Windows.Forms.Label();
            this.insolvenzBeginnTxt = new System.Windows.Forms.TextBox();
            this.insolvenzBeginnLabel = new System.Windows.Forms.Label();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kiStGroupBox = new System.Windows.Forms.GroupBox();
            this.kiStZulassungsnummerLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fusionBindingSource)).BeginInit();
            this.mandatGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontingentierungenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontingentierungenBindingSource)).BeginInit();
            this.mandantGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.kiStGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Gründungsdatum";
            // 
            // liquidationsLabel
            // 
            this.liquidationsLabel.AutoSize = true;
            this.liquidationsLabel.Location = new System.Drawing.Point(13, 212);
            this.liquidationsLabel.Name = "liquidationsLabel";
            this.liquidationsLabel.Size = new System.Drawing.Size(92, 13);
            this.liquidationsLabel.TabIndex = 15;
            this.liquidationsLabel.Text = "Liquidationsdatum";
            // 
            // gruendungdTB
            // 
            this.gruendungdTB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gruendungdTB.Location = new System.Drawing.Point(134, 26);
            this.gruendungdTB.Name = "gruendungdTB";
            this.gruendungdTB.Size = new System.Drawing.Size(258, 20);
            this.gruendungdTB.TabIndex = 1;
            this.gruendungdTB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GruendungdTB_KeyDown);
            // 
            // liquidationsdTB
            // 
            this.liquidationsdTB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.liquidationsdTB.Location = new System.Drawing.Point(134, 209);
            this.liquidationsdTB.Name = "liquidationsdTB";
            this.liquidationsdTB.Size = new System.Drawing.Size(258, 20);
            this.liquidationsdTB.TabIndex = 16;
            this.liquidationsdTB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LiquidationsdTB_KeyDown);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(335, 466);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.AbbrechenBn_Click);
            // 
            // OkBn
            // 
            this.OkBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkBn.Location = new System.Drawing.Point(249, 466);
            this.OkBn.Name = "OkBn";
            this.OkBn.Size = new System.Drawing.Size(80, 23);
            this.OkBn.TabIndex = 3;
            this.OkBn.Text = "Übernehmen";
            this.OkBn.UseVisualStyleBackColor = true;
            this.OkBn.Click += new System.EventHandler(this.OkBn_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // jurFusionsdatumTxt
            // 
            this.jurFusionsdatumTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.jurFusionsdatumTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jurFusionsdatumTxt.Location = new System.Drawing.Point(134, 78);
            this.jurFusionsdatumTxt.MaxLength = 50;
            this.jurFusionsdatumTxt.Name = "jurFusionsdatumTxt";
            this.jurFusionsdatumTxt.Size = new System.Drawing.Size(258, 20);
            this.jurFusionsdatumTxt.TabIndex = 5;
            this.jurFusionsdatumTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.jurFusionsdatumTxt_KeyDown);
            // 
            // jurFusionMitTxt
            // 
            this.jurFusionMitTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.jurFusionMitTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jurFusionMitTxt.Location = new System.Drawing.Point(134, 104);
            this.jurFusionMitTxt.Name = "jurFusionMitTxt";
            this.jurFusionMitTxt.ReadOnly = true;
            this.jurFusionMitTxt.Size = new System.Drawing.Size(222, 20);
            this.jurFusionMitTxt.TabIndex = 7;
            this.jurFusionMitTxt.TabStop = false;
            // 
            // beginnTxt
            // 
            this.beginnTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.beginnTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.beginnTxt.Location = new System.Drawing.Point(134, 20);
            this.beginnTxt.MaxLength = 50;
            this.beginnTxt.Name = "beginnTxt";
            this.beginnTxt.Size = new System.Drawing.Size(258, 20);
            this.beginnTxt.TabIndex = 1;
            this.beginnTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.beginnTxt_KeyDown);
            // 
            // kiStZulassungsnummerTextBox
            // 
            this.kiStZulassungsnummerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.kiStZulassungsnummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.kiStZulassungsnummerTextBox.Location = new System.Drawing.Point(134, 26);
            this.kiStZulassungsnummerTextBox.MaxLength = 11;
            this.kiStZulassungsnummerTextBox.Name = "kiStZulassungsnummerTextBox";
            this.kiStZulassungsnummerTextBox.Size = new System.Drawing.Size(258, 20);
            this.kiStZulassungsnummerTextBox.TabIndex = 1;
            this.kiStZulassungsnummerTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.kiStZulassungsnummerTextBox_Validating);
            // 
            // jurFusionMitLb
            // 
            this.jurFusionMitLb.AutoSize = true;
            this.jurFusionMitLb.Location = new System.Drawing.Point(13, 107);
            this.jurFusionMitLb.Name = "jurFusionMitLb";
            this.jurFusionMitLb.Size = new System.Drawing.Size(54, 13);
            this.jurFusionMitLb.TabIndex = 6;
            this.jurFusionMitLb.Text = "Fusion mit";
            // 
            // jurFusionsdatumLb
            // 
            this.jurFusionsdatumLb.AutoSize = true;
            this.jurFusionsdatumLb.Location = new System.Drawing.Point(13, 81);
            this.jurFusionsdatumLb.Name = "jurFusionsdatumLb";
            this.jurFusionsdatumLb.Size = new System.Drawing.Size(72, 13);
            this.jurFusionsdatumLb.TabIndex = 4;
            this.jurFusionsdatumLb.Text = "Fusionsdatum";
            // 
            // jurFusionMitBn
            // 
            this.jurFusionMitBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jurFusionMitBn.Location = new System.Drawing.Point(362, 102);
            this.jurFusionMitBn.Name = "jurFusionMitBn";
            this.jurFusionMitBn.Size = new System.Drawing.Size(30, 23);
            this.jurFusionMitBn.TabIndex = 8;
            this.jurFusionMitBn.Text = "...";
            this.jurFusionMitBn.UseVisualStyleBackColor = true;
            this.jurFusionMitBn.Click += new System.EventHandler(this.jurFusionMitBn_Click);
            // 
            // gewerbeanmeldungTxt
            // 
            this.gewerbeanmeldungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gewerbeanmeldungTxt.Location = new System.Drawing.Point(134, 52);
            this.gewerbeanmeldungTxt.Name = "gewerbeanmeldungTxt";
            this.gewerbeanmeldungTxt.Size = new System.Drawing.Size(258, 20);
            this.gewerbeanmeldungTxt.TabIndex = 3;
            this.gewerbeanmeldungTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gewerbeanmeldungTxt_KeyDown);
            // 
            // gewerbeanmeldungLb
            // 
            this.gewerbeanmeldungLb.AutoSize = true;
            this.gewerbeanmeldungLb.Location = new System.Drawing.Point(13, 55);
            this.gewerbeanmeldungLb.Name = "gewerbeanmeldungLb";
            this.gewerbeanmeldungLb.Size = new System.Drawing.Size(102, 13);
            this.gewerbeanmeldungLb.TabIndex = 2;
            this.gewerbeanmeldungLb.Text = "Gewerbeanmeldung";
            // 
            // beginnLabel
            // 
            this.beginnLabel.AutoSize = true;
            this.beginnLabel.Location = new System.Drawing.Point(13, 23);
            this.beginnLabel.Name = "beginnLabel";
            this.beginnLabel.Size = new System.Drawing.Size(40, 13);
            this.beginnLabel.TabIndex = 0;
            this.beginnLabel.Text = "Beginn";
            // 
            // endeTxt
            // 
            this.endeTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.endeTxt.Location = new System.Drawing.Point(134, 46);
            this.endeTxt.Name = "endeTxt";
            this.endeTxt.Size = new System.Drawing.Size(258, 20);
            this.endeTxt.TabIndex = 3;
            this.endeTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.endeTxt_KeyDown);
            // 
            // endeLabel
            // 
            this.endeLabel.AutoSize = true;
            this.endeLabel.Location = new System.Drawing.Point(13, 49);
            this.endeLabel.Name = "endeLabel";
            this.endeLabel.Size = new System.Drawing.Size(32, 13);
            this.endeLabel.TabIndex = 2;
            this.endeLabel.Text = "Ende";
            // 
            // kontingentierungLabel
            // 
            this.kontingentierungLabel.AutoSize = true;
            this.kontingentierungLabel.Location = new System.Drawing.Point(13, 72);
            this.kontingentierungLabel.Name = "kontingentierungLabel";
            this.kontingentierungLabel.Size = new System.Drawing.Size(107, 26);
            this.kontingentierungLabel.TabIndex = 4;
            this.kontingentierungLabel.Text = "Kontingentierung\r\npro Veranlagungsjahr";
            // 
            // mandatGroupBox
            // 
            this.mandatGroupBox.Controls.Add(this.kontingentierungenGrid);
            this.mandatGroupBox.Controls.Add(this.beginnTxt);
            this.mandatGroupBox.Controls.Add(this.kontingentierungLabel);
            this.mandatGroupBox.Controls.Add(this.endeLabel);
            this.mandatGroupBox.Controls.Add(this.endeTxt);
            this.mandatGroupBox.Controls.Add(this.beginnLabel);
            this.mandatGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.mandatGroupBox.Location = new System.Drawing.Point(10, 10);
            this.mandatGroupBox.Name = "mandatGroupBox";
            this.mandatGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.mandatGroupBox.Size = new System.Drawing.Size(405, 152);
            this.mandatGroupBox.TabIndex = 0;
            this.mandatGroupBox.TabStop = false;
            this.mandatGroupBox.Text = "Mandat";
            // 
            // kontingentierungenGrid
            // 
            this.kontingentierungenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontingentierungenGrid.AutoGenerateColumns = false;
            this.kontingentierungenGrid.AutoResize = false;
            this.kontingentierungenGrid.ColumnInfo = resources.GetString("kontingentierungenGrid.ColumnInfo");
            this.kontingentierungenGrid.DataSource = this.kontingentierungenBindingSource;
            this.kontingentierungenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontingentierungenGrid.ExtendLastCol = true;
            this.kontingentierungenGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.kontingentierungenGrid.Location = new System.Drawing.Point(134, 72);
            this.kontingentierungenGrid.Name = "kontingentierungenGrid";
            this.kontingentierungenGrid.Rows.Count = 1;
            this.kontingentierungenGrid.Rows.DefaultSize = 17;
            this.kontingentierungenGrid.Rows.Fixed = 0;
            this.kontingentierungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.kontingentierungenGrid.Size = new System.Drawing.Size(66, 70);
            this.kontingentierungenGrid.StyleInfo = resources.GetString("kontingentierungenGrid.StyleInfo");
            this.kontingentierungenGrid.TabIndex = 6;
            this.kontingentierungenGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.kontingentierungenGrid_AfterEdit);
            // 
            // kontingentierungenBindingSource
            // 
            this.kontingentierungenBindingSource.AllowNew = true;
            this.kontingentierungenBindingSource.DataSource = typeof(DrariRia.Design.ErweiterteFirmenangabenForm.Kontingentierung);
            // 
            // mandantGroupBox
            // 
            this.mandantGroupBox.Controls.Add(this.endeGeschTxt);
            this.mandantGroupBox.Controls.Add(this.endeGeschLabel);
            this.mandantGroupBox.Controls.Add(this.gewerbeanmeldungTxt);
            this.mandantGroupBox.Controls.Add(this.gewerbeanmeldungLb);
            this.mandantGroupBox.Controls.Add(this.insolvenzEndeTxt);
            this.mandantGroupBox.Controls.Add(this.insolvenzEndeLabel);
            this.mandantGroupBox.Controls.Add(this.insolvenzBeginnTxt);
            this.mandantGroupBox.Controls.Add(this.insolvenzBeginnLabel);
            this.mandantGroupBox.Controls.Add(this.liquidationsdTB);
            this.mandantGroupBox.Controls.Add(this.liquidationsLabel);
            this.mandantGroupBox.Controls.Add(this.gruendungdTB);
            this.mandantGroupBox.Controls.Add(this.label1);
            this.mandantGroupBox.Controls.Add(this.jurFusionsdatumTxt);
            this.mandantGroupBox.Controls.Add(this.jurFusionsdatumLb);
            this.mandantGroupBox.Controls.Add(this.jurFusionMitLb);
            this.mandantGroupBox.Controls.Add(this.jurFusionMitTxt);
            this.mandantGroupBox.Controls.Add(this.jurFusionMitBn);
            this.mandantGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.mandantGroupBox.Location = new System.Drawing.Point(10, 162);
            this.mandantGroupBox.Name = "mandantGroupBox";
            this.mandantGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.mandantGroupBox.Size = new System.Drawing.Size(405, 240);
            this.mandantGroupBox.TabIndex = 1;
            this.mandantGroupBox.TabStop = false;
            this.mandantGroupBox.Text = "Mandant";
            // 
            // endeGeschTxt
            // 
            this.endeGeschTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.endeGeschTxt.Location = new System.Drawing.Point(134, 183);
            this.endeGeschTxt.Name = "endeGeschTxt";
            this.endeGeschTxt.Size = new System.Drawing.Size(258, 20);
            this.endeGeschTxt.TabIndex = 14;
            this.endeGeschTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.endeGeschTxt_KeyDown);
            // 
            // endeGeschLabel
            // 
            this.endeGeschLabel.AutoSize = true;
            this.endeGeschLabel.Location = new System.Drawing.Point(13, 186);
            this.endeGeschLabel.Name = "endeGeschLabel";
            this.endeGeschLabel.Size = new System.Drawing.Size(115, 13);
            this.endeGeschLabel.TabIndex = 13;
            this.endeGeschLabel.Text = "Ende Geschäftsbetrieb";
            // 
            // insolvenzEndeTxt
            // 
            this.insolvenzEndeTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.insolvenzEndeTxt.Location = new System.Drawing.Point(134, 157);
            this.insolvenzEndeTxt.Name = "insolvenzEndeTxt";
            this.insolvenzEndeTxt.Size = new System.Drawing.Size(258, 20);
            this.insolvenzEndeTxt.TabIndex = 12;
            this.insolvenzEndeTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.insolvenzEndeTxt_KeyDown);
            // 
            // insolvenzEndeLabel
            // 
            this.insolvenzEndeLabel.AutoSize = true;
            this.insolvenzEndeLabel.Location = new System.Drawing.Point(13, 160);
            this.insolvenzEndeLabel.Name = "insolvenzEndeLabel";
            this.insolvenzEndeLabel.Size = new System.Drawing.Size(83, 13);
            this.insolvenzEndeLabel.TabIndex = 11;
            this.insolvenzEndeLabel.Text = "Ende Insolvenz ";
            // 
            // insolvenzBeginnTxt
            // 
            this.insolvenzBeginnTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.insolvenzBeginnTxt.Location = new System.Drawing.Point(134, 131);
            this.insolvenzBeginnTxt.Name = "insolvenzBeginnTxt";
            this.insolvenzBeginnTxt.Size = new System.Drawing.Size(258, 20);
            this.insolvenzBeginnTxt.TabIndex = 10;
            this.insolvenzBeginnTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.insolvenzBeginnTxt_KeyDown);
            // 
            // insolvenzBeginnLabel
            // 
            this.insolvenzBeginnLabel.AutoSize = true;
            this.insolvenzBeginnLabel.Location = new System.Drawing.Point(13, 134);
            this.insolvenzBeginnLabel.Name = "insolvenzBeginnLabel";
            this.insolvenzBeginnLabel.Size = new System.Drawing.Size(91, 13);
            this.insolvenzBeginnLabel.TabIndex = 9;
            this.insolvenzBeginnLabel.Text = "Beginn Insolvenz ";
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Mandant);
            // 
            // kiStGroupBox
            // 
            this.kiStGroupBox.Controls.Add(this.kiStZulassungsnummerTextBox);
            this.kiStGroupBox.Controls.Add(this.kiStZulassungsnummerLabel);
            this.kiStGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.kiStGroupBox.Location = new System.Drawing.Point(10, 402);
            this.kiStGroupBox.Name = "kiStGroupBox";
            this.kiStGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.kiStGroupBox.Size = new System.Drawing.Size(405, 59);
            this.kiStGroupBox.TabIndex = 2;
            this.kiStGroupBox.TabStop = false;
            this.kiStGroupBox.Text = "Kirchensteuerabzug";
            // 
            // kiStZulassungsnummerLabel
            // 
            this.kiStZulassungsnummerLabel.AutoSize = true;
            this.kiStZulassungsnummerLabel.Location = new System.Drawing.Point(13, 29);
            this.kiStZulassungsnummerLabel.Name = "kiStZulassungsnummerLabel";
            this.kiStZulassungsnummerLabel.Size = new System.Drawing.Size(98, 13);
            this.kiStZulassungsnummerLabel.TabIndex = 0;
            this.kiStZulassungsnummerLabel.Text = "Zulassungsnummer";
            // 
            // ErweiterteFirmenangabenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(425, 502);
            this.Controls.Add(this.OkBn);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.kiStGroupBox);
            this.Controls.Add(this.mandantGroupBox);
            this.Controls.Add(this.mandatGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErweiterteFirmenangabenForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Erweiterte Firmenangaben";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fusionBindingSource)).EndInit();
            this.mandatGroupBox.ResumeLayout(false);
            this.mandatGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontingentierungenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontingentierungenBindingSource)).EndInit();
            this.mandantGroupBox.ResumeLayout(false);
            this.mandantGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.kiStGroupBox.ResumeLayout(false);
            this.kiStGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container passed to ErrorProvider and BindingSource constructors so Dispose can release
        /// them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label liquidationsLabel;
        private System.Windows.Forms.TextBox gruendungdTB;
        private System.Windows.Forms.TextBox liquidationsdTB;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button OkBn;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox jurFusionsdatumTxt;
        private System.Windows.Forms.Label jurFusionMitLb;
        private System.Windows.Forms.Label jurFusionsdatumLb;
        private System.Windows.Forms.TextBox jurFusionMitTxt;
        private System.Windows.Forms.Button jurFusionMitBn;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.BindingSource fusionBindingSource;
        private System.Windows.Forms.TextBox gewerbeanmeldungTxt;
        private System.Windows.Forms.Label gewerbeanmeldungLb;
        private System.Windows.Forms.Label kontingentierungLabel;
        private System.Windows.Forms.TextBox beginnTxt;
        private System.Windows.Forms.Label beginnLabel;
        private System.Windows.Forms.TextBox endeTxt;
        private System.Windows.Forms.Label endeLabel;
        private System.Windows.Forms.GroupBox mandantGroupBox;
        private System.Windows.Forms.TextBox endeGeschTxt;
        private System.Windows.Forms.Label endeGeschLabel;
        private System.Windows.Forms.TextBox insolvenzEndeTxt;
        private System.Windows.Forms.Label insolvenzEndeLabel;
        private System.Windows.Forms.TextBox insolvenzBeginnTxt;
        private System.Windows.Forms.Label insolvenzBeginnLabel;
        private System.Windows.Forms.GroupBox mandatGroupBox;
        private System.Windows.Forms.GroupBox kiStGroupBox;
        private System.Windows.Forms.TextBox kiStZulassungsnummerTextBox;
        private System.Windows.Forms.Label kiStZulassungsnummerLabel;
        /// <summary>
        /// Bound to kontingentierungenBindingSource. Its AfterEdit event triggers the binding reset
        /// that refreshes all year rows.
        /// </summary>
        private Vallalia.Common.Controls.ProfessionalFlexGrid kontingentierungenGrid;
        private System.Windows.Forms.BindingSource kontingentierungenBindingSource;
		#endregion
    }
}
