using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Util;
using Vallalia.AuthClient;
using Vallalia.Common.Controls;
using Vallalia.Controls;
using Vallalia.Data;
using Vallalia.Fibu.Clearing.Sepa;

namespace DrariRia.Controls.Edit
{
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Person in die Stammdaten")]
    public class EditBankverbindungControl : EditBaseControl
    {
	[Serializable()]
	    internal class BankDisplay: Bank {
            public override string ToString()
            {
                if (BLZ == 0 && string.IsNullOrEmpty(Name))
                {
                    return string.Empty;
                }

                return base.ToString();
            }
        }
        
        private Bankverbindung bankverbindung;
        private bool changingBinding = false;
        private bool visibleLastschriftvereinbarung = false;
	private bool visibleAnsprechpartner = false;
	private List<BankDisplay> bankList;

        public EditBankverbindungControl()
        {
            this.InitializeComponent();
            this.ansprechAnredeCb.DataSource = Enum.GetValues(typeof(Geschlechter));

            this.CreateBindings();

            // Defaults setzen
            this.visibleLastschriftvereinbarung = true;
            VisibleAnsprechpartner = false;
            CheckVisibilityControls();
            
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Bankverbindung Bankverbindung
        {
            get
            {
                return this.bankverbindung;
            }
        }

        [Description("Lastschriftvereinbarung anzeigen")]
        [DefaultValue(true)]
        public bool VisibleLastschriftvereinbarung
        {
            get
            {
                return this.visibleLastschriftvereinbarung;
            }
            set
            {
                visibleLastschriftvereinbarung = value;
                this.lastschriftvereinbarungPanel.Visible = value;
            }
        }
        
        [Description("Ansprechpartner anzeigen")]
        [DefaultValue(false)]
        public bool VisibleAnsprechpartner
        {
            get
            {
                return this.visibleAnsprechpartner;
            }
            set
            {
                visibleAnsprechpartner = value;
	        this.ansprechPanel.Visible = value;
            }
        }


        private void CreateBindings()
        {
            this.bindingSource.DataSource = typeof(Bankverbindung);
            this.bindingSource.BeginInit();
            
            Binding b = this.blzComboBox.DataBindings.Add("SelectedItem", this.bindingSource, "Bank", false, DataSourceUpdateMode.OnValidation);
            b.Parse += blzBinding_Parse;
            b.Format += blzBinding_Format;
            
            this.kontonummerTxt.DataBindings.Add("Text", this.bindingSource, "Kontonummer", false, DataSourceUpdateMode.OnPropertyChanged);
            this.ibanTxt.DataBindings.Add("Text", this.bindingSource, "IBAN", false, DataSourceUpdateMode.OnPropertyChanged);
            this.abweichenderKtoInhaberTxt.DataBindings.Add("Text", this.bindingSource, "Kontoinhaber", false, DataSourceUpdateMode.OnPropertyChanged);
            this.lastschriftChk.DataBindings.Add("Checked", this.bindingSource, "Lastschriftvereinbarung", false, DataSourceUpdateMode.OnPropertyChanged);
            this.abweichendeKdnrTextBox.DataBindings.Add("Text", this.bindingSource, "Kundennummer", false, DataSourceUpdateMode.OnPropertyChanged);

            this.auslandBankChk.DataBindings.Add("Checked", this.bindingSource, "AuslandBank", false, DataSourceUpdateMode.OnPropertyChanged);
            this.auslandBankNameTxt.DataBindings.Add("Text", this.bindingSource, "AuslandBankName", false, DataSourceUpdateMode.OnPropertyChanged);
            this.auslandBankBicTxt.DataBindings.Add("Text", this.bindingSource, "AuslandBankBIC", false, DataSourceUpdateMode.OnPropertyChanged);

	    this.ansprechAnredeCb.DataBindings.Add("SelectedItem", this.bindingSource, "AnsprechAnrede", false, DataSourceUpdateMode.OnPropertyChanged);
	    this.ansprechVornameTxt.DataBindings.Add("Text", this.bindingSource, "AnsprechVorname", false, DataSourceUpdateMode.OnPropertyChanged);
	    this.ansprechNachnameTxt.DataBindings.Add("Text", this.bindingSource, "AnsprechNachname", false, DataSourceUpdateMode.OnPropertyChanged);
	    
            this.bindingSource.EndInit();
        }
       
	
	private void blzBinding_Format(object sender, ConvertEventArgs e) {
	    Bank bank = e.Value as Bank;
	    if (bank != null) {
		BankDisplay b = this.bankList.Find(_bd => _bd.Id == bank.Id);
		this.blzComboBox.SelectedItem = b;
	    } else {
		this.blzComboBox.SelectedItem = null;
	    }
	}
	
	private void blzBinding_Parse(object sender, ConvertEventArgs e) {
	    Bank bank = e.Value as Bank;
	    if (bank != null && bank.BLZ == 0) {
		e.Value = null;
	    }
	}
        
        private void CheckVisibilityControls()
        {
            this.bankInlandPanel.Visible = !this.auslandBankChk.Checked;
            this.bankAuslandPanel.Visible = this.auslandBankChk.Checked;
        }
        
        public void SetBankverbindung(Bankverbindung bankv, VallaliaDbConnection connection)
        {
            Refresh();

            // Nur dann neu setzen, wenn eine andere Bank übergeben wird
            if (this.bankverbindung != bankv)
            {
                ClearErrors();
                // Referenz auf Bank setzen
                this.bankverbindung = bankv;
                
                this.LoadBanken(connection);
                this.LoadBankverbindungsdaten(connection);

                // Bindings erzeugen
                this.SetBindings();
                
		this.lastschriftvereinbarungPanel.Visible = this.VisibleLastschriftvereinbarung;
                
                this.CheckVisibilityControls();

                this.Changed = false;
            }
        }

	private void LoadBanken(VallaliaDbConnection connection) {
	  if (this.bankList == null) {
                using (ManagerPool mp = new ManagerPool(this.Laufwerk, connection))
                {
                    BankManager bankManager = mp.GetManager<BankManager>();
                    this.bankList = new List<BankDisplay>(bankManager.LoadList<BankDisplay>((IEnumerable<long>)new long[0], DateTime.Now, null).Values);
                    this.bankList.Insert(0, new BankDisplay());
                    this.bankList.RemoveAll(b => b.Geloescht);
                    this.bankList.Sort((x,y) => x.BLZ.CompareTo(y.BLZ));
                    this.blzComboBox.DataSource = this.bankList;
                }
            }
	}

        private void ClearErrors()
        {
            // alte Fehlereinträge löschen
            if (this.bankverbindung != null)
            {
               base.ClearInvalidBindingErrorsEx(this.errorProvider, this.bankverbindung);
            }
        }
        
        private void LoadBankverbindungsdaten(VallaliaDbConnection connection)
        {
            // Bankverbindungsdaten nachladen?
            if (this.bankverbindung != null && this.bankverbindung.Id > 0 && this.bankverbindung.BankId > 0 && !this.bankverbindung.BankLoaded)
            {
                using (ManagerPool mp = new ManagerPool(this.Laufwerk, connection))
                {
                    BankverbindungManager bvmanager = mp.GetManager<BankverbindungManager>();
                    
                    if (this.StichtagInit.HasValue)
                        bvmanager.LoadBank(new Bankverbindung[] { this.bankverbindung }, this.StichtagInit.Value);
                    else
                        bvmanager.LoadBank<Bank>(new Bankverbindung[] { this.bankverbindung });
                }
            }
        }

        private void SetBindings()
        {
            this.changingBinding = true;
            this.bindingSource.DataSource = typeof(Bankverbindung);            
            this.kontonummerTxt.Text = string.Empty;
            this.ibanTxt.Text = string.Empty;
            this.abweichenderKtoInhaberTxt.Text = string.Empty;

            if (this.bankverbindung != null)
            {
		this.bindingSource.DataSource = this.bankverbindung;
                StyleDeletedBindingFields();
            }
            this.changingBinding = false;
        }
        
        public bool ValidSettings()
        {
            if (this.bankverbindung == null) return false;
            
            this.ClearErrors();
            
            return !InvalidBindingFieldsEx(this.errorProvider, this.bankverbindung);
        }

        private void bankBn_Click(object sender, EventArgs e)
        {
            if (this.bankverbindung == null) return;
            
            OeffEinrichtung bank = this.bankverbindung.Bank;
            
            if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Bank, ref bank))
            {
                this.bankverbindung.Bank = bank as Bank;
            }
        }

        private void auslandBankChk_CheckedChanged(object sender, EventArgs e)
        {
            CheckVisibilityControls();
        }

	private void blzComboBox_Validating(object sender, CancelEventArgs e) {
	  if (!(this.blzComboBox.SelectedItem is BankDisplay)) {
	    this.errorProvider.SetIconAlignment(this.blzComboBox, ErrorIconAlignment.MiddleLeft);
	    this.errorProvider.SetError(this.blzComboBox, "Eingabe ungültig");
	    e.Cancel = true;
	  }
	}

	private void blzComboBox_Validated(object sender, EventArgs e) {
	    this.errorProvider.SetError(this.blzComboBox, string.Empty);
	}
	
	private void blzTxt_Validating(object sender, CancelEventArgs e)
	{
	    this.CheckIBAN();
        }

        private void kontonummerTxt_Validating(object sender, CancelEventArgs e)
	{
	    this.CheckIBAN();
        }
        
        private void CheckIBAN()
        {
            // IBAN nachberechnen?
            if (this.bankverbindung != null && string.IsNullOrEmpty(this.bankverbindung.IBAN) && !string.IsNullOrEmpty(this.bankverbindung.Kontonummer) && 
		!string.IsNullOrEmpty(this.bankverbindung.BankBLZ) && !this.bankverbindung.AuslandBank)
            {
                try
                {
                    if (this.bankverbindung.Bank != null)
                    {
                        // Nach BIC den Code extrahieren
                        string countryCode = string.Empty;
                        if (this.bankverbindung.Bank.BIC.Length > 7)
                        {
                            countryCode = this.bankverbindung.Bank.BIC.Substring(4, 2);
                        }

                        this.bankverbindung.IBAN = IBANValidator.CalculateIBAN(this.bankverbindung.BankBLZ, this.bankverbindung.Bank.IbanRegel, this.bankverbindung.Kontonummer, countryCode);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Fehler beim Kalkulieren der IBAN: {0}", ex.Message);
                }
            }
        }

        private void ansprechAnredeCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.ansprechVornameTxt.Focus();
            this.ansprechAnredeCb.Focus();
        }

        private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Freigeben von ClearInvalidError hat keinen Änderung
            // in der Datenstruktur zur Folge
            if (this.bankverbindung != null && !this.changingBinding)
            {
                this.Changed = true;
            }
        }

	protected override void Dispose(bool disposing) {
	    if (disposing && this.components != null) {
		this.components.Dispose();
	    }
	    base.Dispose(disposing);
	}
	
	#region Vom Komponenten-Designer generierter Code
	
	private System.ComponentModel.IContainer components;

	private void InitializeComponent() {
	  this.components = new System.ComponentModel.Container();
	  this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
	  this.panel1 = new System.Windows.Forms.Panel();
	  this.ansprechPanel = new System.Windows.Forms.Panel();
	  this.label3 = new System.Windows.Forms.Label();
	  this.ansprechLb = new System.Windows.Forms.Label();
	  this.ansprechAnredeCb = new System.Windows.Forms.ComboBox();
	  this.ansprechNachnameTxt = new System.Windows.Forms.TextBox();
	  this.ansprechNachnameLb = new System.Windows.Forms.Label();
	  this.ansprechVornameTxt = new System.Windows.Forms.TextBox();
	  this.ansprechVornameLb = new System.Windows.Forms.Label();
	  this.lastschriftvereinbarungPanel = new System.Windows.Forms.Panel();
	  this.lastschriftLb = new System.Windows.Forms.Label();
	  this.lastschriftChk = new System.Windows.Forms.CheckBox();
	  this.panel2 = new System.Windows.Forms.Panel();
	  this.abweichendeKdnrTextBox = new System.Windows.Forms.TextBox();
	  this.label2 = new System.Windows.Forms.Label();
	  this.abwInhPanel = new System.Windows.Forms.Panel();
	  this.abweichenderKtoInhaberTxt = new System.Windows.Forms.TextBox();
	  this.abweichenderKtoInhaberLb = new System.Windows.Forms.Label();
	  this.ktoIbanPanel = new System.Windows.Forms.Panel();
	  this.kontonummerTxt = new System.Windows.Forms.TextBox();
	  this.kontonummerLb = new System.Windows.Forms.Label();
	  this.ibanTxt = new System.Windows.Forms.TextBox();
	  this.label1 = new System.Windows.Forms.Label();
	  this.bankPanel = new System.Windows.Forms.Panel();
	  this.bankAuslandPanel = new System.Windows.Forms.Panel();
	  this.auslandBankNameTxt = new System.Windows.Forms.TextBox();
	  this.auslandBankNameLb = new System.Windows.Forms.Label();
	  this.auslandBankBicTxt = new System.Windows.Forms.TextBox();
	  this.auslandBankBicLb = new System.Windows.Forms.Label();
	  this.bankInlandPanel = new System.Windows.Forms.Panel();
	  this.bankBn = new System.Windows.Forms.Button();
	  this.blzComboBox = new System.Windows.Forms.ComboBox();
	  this.blzLb = new System.Windows.Forms.Label();
	  this.bankInAusPanel = new System.Windows.Forms.Panel();
	  this.auslandBankChk = new System.Windows.Forms.CheckBox();
	  this.auslandBankLb = new System.Windows.Forms.Label();
	  this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
	  ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
	  this.panel1.SuspendLayout();
	  this.ansprechPanel.SuspendLayout();
	  this.lastschriftvereinbarungPanel.SuspendLayout();
	  this.panel2.SuspendLayout();
	  this.abwInhPanel.SuspendLayout();
	  this.ktoIbanPanel.SuspendLayout();
	  this.bankPanel.SuspendLayout();
	  this.bankAuslandPanel.SuspendLayout();
	  this.bankInlandPanel.SuspendLayout();
	  this.bankInAusPanel.SuspendLayout();
	  ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
	  this.SuspendLayout();
	  // 
	  // bindingSource
	  // 
	  this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
	  // 
	  // panel1
	  // 
	  this.panel1.AutoSize = true;
	  this.panel1.Controls.Add(this.ansprechPanel);
	  this.panel1.Controls.Add(this.lastschriftvereinbarungPanel);
	  this.panel1.Controls.Add(this.panel2);
	  this.panel1.Controls.Add(this.abwInhPanel);
	  this.panel1.Controls.Add(this.ktoIbanPanel);
	  this.panel1.Controls.Add(this.bankPanel);
	  this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
	  this.panel1.Location = new System.Drawing.Point(0, 19);
	  this.panel1.Name = "panel1";
	  this.panel1.Size = new System.Drawing.Size(254, 352);
	  this.panel1.TabIndex = 0;
	  // 
	  // ansprechPanel
	  // 
	  this.ansprechPanel.Controls.Add(this.label3);
	  this.ansprechPanel.Controls.Add(this.ansprechLb);
	  this.ansprechPanel.Controls.Add(this.ansprechAnredeCb);
	  this.ansprechPanel.Controls.Add(this.ansprechNachnameTxt);
	  this.ansprechPanel.Controls.Add(this.ansprechNachnameLb);
	  this.ansprechPanel.Controls.Add(this.ansprechVornameTxt);
	  this.ansprechPanel.Controls.Add(this.ansprechVornameLb);
	  this.ansprechPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.ansprechPanel.Location = new System.Drawing.Point(0, 243);
	  this.ansprechPanel.Name = "ansprechPanel";
	  this.ansprechPanel.Size = new System.Drawing.Size(254, 109);
	  this.ansprechPanel.TabIndex = 9;
	  // 
	  // label3
	  // 
	  this.label3.AutoSize = true;
	  this.label3.Location = new System.Drawing.Point(3, 9);
	  this.label3.Name = "label3";
	  this.label3.Size = new System.Drawing.Size(102, 13);
	  this.label3.TabIndex = 7;
	  this.label3.Text = "Banksachbearbeiter";
	  // 
	  // ansprechLb
	  // 
	  this.ansprechLb.AutoSize = true;
	  this.ansprechLb.Location = new System.Drawing.Point(15, 35);
	  this.ansprechLb.Name = "ansprechLb";
	  this.ansprechLb.Size = new System.Drawing.Size(41, 13);
	  this.ansprechLb.TabIndex = 0;
	  this.ansprechLb.Text = "Anrede";
	  // 
	  // ansprechAnredeCb
	  // 
	  this.ansprechAnredeCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.ansprechAnredeCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	  this.ansprechAnredeCb.FormattingEnabled = true;
	  this.ansprechAnredeCb.Location = new System.Drawing.Point(200, 32);
	  this.ansprechAnredeCb.Name = "ansprechAnredeCb";
	  this.ansprechAnredeCb.Size = new System.Drawing.Size(51, 21);
	  this.ansprechAnredeCb.TabIndex = 1;
	  this.ansprechAnredeCb.SelectionChangeCommitted += new System.EventHandler(this.ansprechAnredeCb_SelectionChangeCommitted);
	  // 
	  // ansprechNachnameTxt
	  // 
	  this.ansprechNachnameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.ansprechNachnameTxt.Location = new System.Drawing.Point(200, 85);
	  this.ansprechNachnameTxt.MaxLength = 50;
	  this.ansprechNachnameTxt.Name = "ansprechNachnameTxt";
	  this.ansprechNachnameTxt.Size = new System.Drawing.Size(51, 20);
	  this.ansprechNachnameTxt.TabIndex = 5;
	  // 
	  // ansprechNachnameLb
	  // 
	  this.ansprechNachnameLb.AutoSize = true;
	  this.ansprechNachnameLb.Location = new System.Drawing.Point(15, 88);
	  this.ansprechNachnameLb.Name = "ansprechNachnameLb";
	  this.ansprechNachnameLb.Size = new System.Drawing.Size(59, 13);
	  this.ansprechNachnameLb.TabIndex = 4;
	  this.ansprechNachnameLb.Text = "Nachname";
	  // 
	  // ansprechVornameTxt
	  // 
	  this.ansprechVornameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.ansprechVornameTxt.Location = new System.Drawing.Point(200, 59);
	  this.ansprechVornameTxt.MaxLength = 50;
	  this.ansprechVornameTxt.Name = "ansprechVornameTxt";
	  this.ansprechVornameTxt.Size = new System.Drawing.Size(51, 20);
	  this.ansprechVornameTxt.TabIndex = 3;
	  // 
	  // ansprechVornameLb
	  // 
	  this.ansprechVornameLb.AutoSize = true;
	  this.ansprechVornameLb.Location = new System.Drawing.Point(15, 62);
	  this.ansprechVornameLb.Name = "ansprechVornameLb";
	  this.ansprechVornameLb.Size = new System.Drawing.Size(49, 13);
	  this.ansprechVornameLb.TabIndex = 2;
	  this.ansprechVornameLb.Text = "Vorname";
	  // 
	  // lastschriftvereinbarungPanel
	  // 
	  this.lastschriftvereinbarungPanel.Controls.Add(this.lastschriftLb);
	  this.lastschriftvereinbarungPanel.Controls.Add(this.lastschriftChk);
	  this.lastschriftvereinbarungPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.lastschriftvereinbarungPanel.Location = new System.Drawing.Point(0, 216);
	  this.lastschriftvereinbarungPanel.Name = "lastschriftvereinbarungPanel";
	  this.lastschriftvereinbarungPanel.Size = new System.Drawing.Size(254, 27);
	  this.lastschriftvereinbarungPanel.TabIndex = 8;
	  // 
	  // lastschriftLb
	  // 
	  this.lastschriftLb.AutoSize = true;
	  this.lastschriftLb.Location = new System.Drawing.Point(3, 7);
	  this.lastschriftLb.Name = "lastschriftLb";
	  this.lastschriftLb.Size = new System.Drawing.Size(117, 13);
	  this.lastschriftLb.TabIndex = 0;
	  this.lastschriftLb.Text = "Lastschriftvereinbarung";
	  // 
	  // lastschriftChk
	  // 
	  this.lastschriftChk.AutoSize = true;
	  this.lastschriftChk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
	  this.lastschriftChk.Location = new System.Drawing.Point(200, 6);
	  this.lastschriftChk.Margin = new System.Windows.Forms.Padding(0);
	  this.lastschriftChk.Name = "lastschriftChk";
	  this.lastschriftChk.Size = new System.Drawing.Size(15, 14);
	  this.lastschriftChk.TabIndex = 1;
	  this.lastschriftChk.UseVisualStyleBackColor = true;
	  // 
	  // panel2
	  // 
	  this.panel2.Controls.Add(this.abweichendeKdnrTextBox);
	  this.panel2.Controls.Add(this.label2);
	  this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
	  this.panel2.Location = new System.Drawing.Point(0, 189);
	  this.panel2.Name = "panel2";
	  this.panel2.Size = new System.Drawing.Size(254, 27);
	  this.panel2.TabIndex = 7;
	  // 
	  // abweichendeKdnrTextBox
	  // 
	  this.abweichendeKdnrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.abweichendeKdnrTextBox.Location = new System.Drawing.Point(200, 3);
	  this.abweichendeKdnrTextBox.MaxLength = 50;
	  this.abweichendeKdnrTextBox.Name = "abweichendeKdnrTextBox";
	  this.abweichendeKdnrTextBox.Size = new System.Drawing.Size(51, 20);
	  this.abweichendeKdnrTextBox.TabIndex = 1;
	  // 
	  // label2
	  // 
	  this.label2.AutoSize = true;
	  this.label2.Location = new System.Drawing.Point(3, 6);
	  this.label2.Name = "label2";
	  this.label2.Size = new System.Drawing.Size(148, 13);
	  this.label2.TabIndex = 0;
	  this.label2.Text = "abweichende Kundennummer";
	  // 
	  // abwInhPanel
	  // 
	  this.abwInhPanel.Controls.Add(this.abweichenderKtoInhaberTxt);
	  this.abwInhPanel.Controls.Add(this.abweichenderKtoInhaberLb);
	  this.abwInhPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.abwInhPanel.Location = new System.Drawing.Point(0, 162);
	  this.abwInhPanel.Name = "abwInhPanel";
	  this.abwInhPanel.Size = new System.Drawing.Size(254, 27);
	  this.abwInhPanel.TabIndex = 6;
	  // 
	  // abweichenderKtoInhaberTxt
	  // 
	  this.abweichenderKtoInhaberTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.abweichenderKtoInhaberTxt.Location = new System.Drawing.Point(200, 3);
	  this.abweichenderKtoInhaberTxt.MaxLength = 50;
	  this.abweichenderKtoInhaberTxt.Name = "abweichenderKtoInhaberTxt";
	  this.abweichenderKtoInhaberTxt.Size = new System.Drawing.Size(51, 20);
	  this.abweichenderKtoInhaberTxt.TabIndex = 1;
	  // 
	  // abweichenderKtoInhaberLb
	  // 
	  this.abweichenderKtoInhaberLb.AutoSize = true;
	  this.abweichenderKtoInhaberLb.Location = new System.Drawing.Point(3, 6);
	  this.abweichenderKtoInhaberLb.Name = "abweichenderKtoInhaberLb";
	  this.abweichenderKtoInhaberLb.Size = new System.Drawing.Size(140, 13);
	  this.abweichenderKtoInhaberLb.TabIndex = 0;
	  this.abweichenderKtoInhaberLb.Text = "abweichender Kontoinhaber";
	  // 
	  // ktoIbanPanel
	  // 
	  this.ktoIbanPanel.Controls.Add(this.kontonummerTxt);
	  this.ktoIbanPanel.Controls.Add(this.kontonummerLb);
	  this.ktoIbanPanel.Controls.Add(this.ibanTxt);
	  this.ktoIbanPanel.Controls.Add(this.label1);
	  this.ktoIbanPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.ktoIbanPanel.Location = new System.Drawing.Point(0, 108);
	  this.ktoIbanPanel.Name = "ktoIbanPanel";
	  this.ktoIbanPanel.Size = new System.Drawing.Size(254, 54);
	  this.ktoIbanPanel.TabIndex = 4;
	  // 
	  // kontonummerTxt
	  // 
	  this.kontonummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.kontonummerTxt.Location = new System.Drawing.Point(200, 3);
	  this.kontonummerTxt.MaxLength = 20;
	  this.kontonummerTxt.Name = "kontonummerTxt";
	  this.kontonummerTxt.Size = new System.Drawing.Size(51, 20);
	  this.kontonummerTxt.TabIndex = 6;
	  this.kontonummerTxt.Validating += new System.ComponentModel.CancelEventHandler(this.kontonummerTxt_Validating);
	  // 
	  // kontonummerLb
	  // 
	  this.kontonummerLb.AutoSize = true;
	  this.kontonummerLb.Location = new System.Drawing.Point(3, 6);
	  this.kontonummerLb.Name = "kontonummerLb";
	  this.kontonummerLb.Size = new System.Drawing.Size(72, 13);
	  this.kontonummerLb.TabIndex = 6;
	  this.kontonummerLb.Text = "Kontonummer";
	  // 
	  // ibanTxt
	  // 
	  this.ibanTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.ibanTxt.Location = new System.Drawing.Point(200, 29);
	  this.ibanTxt.MaxLength = 34;
	  this.ibanTxt.Name = "ibanTxt";
	  this.ibanTxt.Size = new System.Drawing.Size(51, 20);
	  this.ibanTxt.TabIndex = 8;
	  // 
	  // label1
	  // 
	  this.label1.AutoSize = true;
	  this.label1.Location = new System.Drawing.Point(3, 32);
	  this.label1.Name = "label1";
	  this.label1.Size = new System.Drawing.Size(32, 13);
	  this.label1.TabIndex = 2;
	  this.label1.Text = "IBAN";
	  // 
	  // bankPanel
	  // 
	  this.bankPanel.AutoSize = true;
	  this.bankPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	  this.bankPanel.Controls.Add(this.bankAuslandPanel);
	  this.bankPanel.Controls.Add(this.bankInlandPanel);
	  this.bankPanel.Controls.Add(this.bankInAusPanel);
	  this.bankPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.bankPanel.Location = new System.Drawing.Point(0, 0);
	  this.bankPanel.Name = "bankPanel";
	  this.bankPanel.Size = new System.Drawing.Size(254, 108);
	  this.bankPanel.TabIndex = 2;
	  // 
	  // bankAuslandPanel
	  // 
	  this.bankAuslandPanel.Controls.Add(this.auslandBankNameTxt);
	  this.bankAuslandPanel.Controls.Add(this.auslandBankNameLb);
	  this.bankAuslandPanel.Controls.Add(this.auslandBankBicTxt);
	  this.bankAuslandPanel.Controls.Add(this.auslandBankBicLb);
	  this.bankAuslandPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.bankAuslandPanel.Location = new System.Drawing.Point(0, 54);
	  this.bankAuslandPanel.Name = "bankAuslandPanel";
	  this.bankAuslandPanel.Size = new System.Drawing.Size(254, 54);
	  this.bankAuslandPanel.TabIndex = 6;
	  // 
	  // auslandBankNameTxt
	  // 
	  this.auslandBankNameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.auslandBankNameTxt.Location = new System.Drawing.Point(200, 4);
	  this.auslandBankNameTxt.MaxLength = 255;
	  this.auslandBankNameTxt.Name = "auslandBankNameTxt";
	  this.auslandBankNameTxt.Size = new System.Drawing.Size(51, 20);
	  this.auslandBankNameTxt.TabIndex = 1;
	  // 
	  // auslandBankNameLb
	  // 
	  this.auslandBankNameLb.AutoSize = true;
	  this.auslandBankNameLb.Location = new System.Drawing.Point(3, 7);
	  this.auslandBankNameLb.Name = "auslandBankNameLb";
	  this.auslandBankNameLb.Size = new System.Drawing.Size(58, 13);
	  this.auslandBankNameLb.TabIndex = 0;
	  this.auslandBankNameLb.Text = "Bankname";
	  // 
	  // auslandBankBicTxt
	  // 
	  this.auslandBankBicTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.auslandBankBicTxt.Location = new System.Drawing.Point(200, 28);
	  this.auslandBankBicTxt.MaxLength = 255;
	  this.auslandBankBicTxt.Name = "auslandBankBicTxt";
	  this.auslandBankBicTxt.Size = new System.Drawing.Size(51, 20);
	  this.auslandBankBicTxt.TabIndex = 3;
	  // 
	  // auslandBankBicLb
	  // 
	  this.auslandBankBicLb.AutoSize = true;
	  this.auslandBankBicLb.Location = new System.Drawing.Point(3, 31);
	  this.auslandBankBicLb.Name = "auslandBankBicLb";
	  this.auslandBankBicLb.Size = new System.Drawing.Size(24, 13);
	  this.auslandBankBicLb.TabIndex = 2;
	  this.auslandBankBicLb.Text = "BIC";
	  // 
	  // bankInlandPanel
	  // 
	  this.bankInlandPanel.Controls.Add(this.bankBn);
	  this.bankInlandPanel.Controls.Add(this.blzComboBox);
	  this.bankInlandPanel.Controls.Add(this.blzLb);
	  this.bankInlandPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.bankInlandPanel.Location = new System.Drawing.Point(0, 27);
	  this.bankInlandPanel.Name = "bankInlandPanel";
	  this.bankInlandPanel.Size = new System.Drawing.Size(254, 27);
	  this.bankInlandPanel.TabIndex = 4;
	  // 
	  // bankBn
	  // 
	  this.bankBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	  this.bankBn.Location = new System.Drawing.Point(227, 1);
	  this.bankBn.Name = "bankBn";
	  this.bankBn.Size = new System.Drawing.Size(24, 23);
	  this.bankBn.TabIndex = 4;
	  this.bankBn.Text = "...";
	  this.bankBn.UseVisualStyleBackColor = true;
	  this.bankBn.Click += new System.EventHandler(this.bankBn_Click);
	  // 
	  // blzComboBox
	  // 
	  this.blzComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		      | System.Windows.Forms.AnchorStyles.Right)));
	  this.blzComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
	  this.blzComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
	  this.blzComboBox.FormattingEnabled = true;
	  this.blzComboBox.Location = new System.Drawing.Point(200, 3);
	  this.blzComboBox.Name = "blzComboBox";
	  this.blzComboBox.Size = new System.Drawing.Size(26, 21);
	  this.blzComboBox.TabIndex = 2;
	  this.blzComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.blzComboBox_Validating);
	  this.blzComboBox.Validated += new System.EventHandler(this.blzComboBox_Validated);
	  // 
	  // blzLb
	  // 
	  this.blzLb.AutoSize = true;
	  this.blzLb.Location = new System.Drawing.Point(3, 6);
	  this.blzLb.Name = "blzLb";
	  this.blzLb.Size = new System.Drawing.Size(64, 13);
	  this.blzLb.TabIndex = 4;
	  this.blzLb.Text = "Bankleitzahl";
	  // 
	  // bankInAusPanel
	  // 
	  this.bankInAusPanel.Controls.Add(this.auslandBankChk);
	  this.bankInAusPanel.Controls.Add(this.auslandBankLb);
	  this.bankInAusPanel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.bankInAusPanel.Location = new System.Drawing.Point(0, 0);
	  this.bankInAusPanel.Name = "bankInAusPanel";
	  this.bankInAusPanel.Size = new System.Drawing.Size(254, 27);
	  this.bankInAusPanel.TabIndex = 2;
	  // 
	  // auslandBankChk
	  // 
	  this.auslandBankChk.AutoSize = true;
	  this.auslandBankChk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
	  this.auslandBankChk.Location = new System.Drawing.Point(200, 6);
	  this.auslandBankChk.Margin = new System.Windows.Forms.Padding(0);
	  this.auslandBankChk.Name = "auslandBankChk";
	  this.auslandBankChk.Size = new System.Drawing.Size(15, 14);
	  this.auslandBankChk.TabIndex = 1;
	  this.auslandBankChk.UseVisualStyleBackColor = true;
	  this.auslandBankChk.CheckedChanged += new System.EventHandler(this.auslandBankChk_CheckedChanged);
	  // 
	  // auslandBankLb
	  // 
	  this.auslandBankLb.AutoSize = true;
	  this.auslandBankLb.Location = new System.Drawing.Point(3, 7);
	  this.auslandBankLb.Name = "auslandBankLb";
	  this.auslandBankLb.Size = new System.Drawing.Size(74, 13);
	  this.auslandBankLb.TabIndex = 0;
	  this.auslandBankLb.Text = "Auslandsbank";
	  // 
	  // errorProvider
	  // 
	  this.errorProvider.ContainerControl = this;
	  // 
	  // EditBankverbindungControl
	  // 
	  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	  this.Controls.Add(this.panel1);
	  this.MinimumSize = new System.Drawing.Size(254, 0);
	  this.Name = "EditBankverbindungControl";
	  this.Size = new System.Drawing.Size(254, 437);
	  this.Text = "Bankverbindung";
	  ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
	  this.panel1.ResumeLayout(false);
	  this.panel1.PerformLayout();
	  this.ansprechPanel.ResumeLayout(false);
	  this.ansprechPanel.PerformLayout();
	  this.lastschriftvereinbarungPanel.ResumeLayout(false);
	  this.lastschriftvereinbarungPanel.PerformLayout();
	  this.panel2.ResumeLayout(false);
	  this.panel2.PerformLayout();
	  this.abwInhPanel.ResumeLayout(false);
	  this.abwInhPanel.PerformLayout();
	  this.ktoIbanPanel.ResumeLayout(false);
	  this.ktoIbanPanel.PerformLayout();
	  this.bankPanel.ResumeLayout(false);
	  this.bankAuslandPanel.ResumeLayout(false);
	  this.bankAuslandPanel.PerformLayout();
	  this.bankInlandPanel.ResumeLayout(false);
	  this.bankInlandPanel.PerformLayout();
	  this.bankInAusPanel.ResumeLayout(false);
	  this.bankInAusPanel.PerformLayout();
	  ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
	  this.ResumeLayout(false);
	  this.PerformLayout();

	}

	private TextBox kontonummerTxt;
	private Label kontonummerLb;
	private Label label1;
	private TextBox ibanTxt;
	private CheckBox lastschriftChk;
	private Label abweichenderKtoInhaberLb;
	private TextBox abweichenderKtoInhaberTxt;
	private BindingSource bindingSource;
	private Panel panel1;
	private ErrorProvider errorProvider;
	private Label lastschriftLb;
	private Panel lastschriftvereinbarungPanel;
	private Panel ktoIbanPanel;
	private Panel abwInhPanel;
	private Panel bankAuslandPanel;
	private Panel bankPanel;
	private TextBox auslandBankNameTxt;
	private Label auslandBankNameLb;
	private TextBox auslandBankBicTxt;
	private Label auslandBankBicLb;
	private Panel bankInlandPanel;
	private Panel bankInAusPanel;
	private CheckBox auslandBankChk;
	private Label auslandBankLb;
	private Label blzLb;
	private ComboBox blzComboBox;
	private Button bankBn;
	private Panel panel2;
	private TextBox abweichendeKdnrTextBox;
	private Label label2;
	private Panel ansprechPanel;
	private Label ansprechLb;
	private ComboBox ansprechAnredeCb;
	private TextBox ansprechNachnameTxt;
	private Label ansprechNachnameLb;
	private TextBox ansprechVornameTxt;
	private Label ansprechVornameLb;
	private Label label3;
	
	#endregion
    }
}
