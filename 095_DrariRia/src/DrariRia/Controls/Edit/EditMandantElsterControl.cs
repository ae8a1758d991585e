/*
 * Lets the user edit a client's Elster settings, held in a MandantElster object, inside a WinForms
 * user control. Initialize must run before anything else, because every handler reads the fields
 * it sets. It may import old settings from the mandantenelster table, loads the client's person
 * and address through a ManagerPool, and binds the input controls to the MandantElster object
 * through a BindingSource. The two sender radio buttons decide whether the read-only sender fields
 * show adviser data or client data, and which inputs are enabled. Choosing a new certificate file
 * or removing the current one also clears the stored password.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.BusinessObjects.Stammdaten;
using Vallalia.Data;
using Vallalia.UI;
using Vallalia;

namespace DrariRia.Controls.Edit
{
	public class EditMandantElsterControl : UserControl
	{
		//Pfad zum Laufwerk
		string laufwerk = null;

		//Mandant, der bearbeitet wird
		Mandant mandant;

		//Mandant eLster, der bearbeitet wird
		MandantElster mandantElster;

		//Anschrift des Mandanten
		Anschrift anschrift;

		private System.ComponentModel.IContainer components;
		private GroupBox groupBox3;
		private TextBox strasseTextBox;
		private TextBox nameTextBox;
		private RadioButton beraterAbsRadioButton;
		private RadioButton mandAbsRadioButton;
		private GroupBox groupBox1;
		private CheckBox activeCheckBox;
		private BindingSource bindingSource;
		private Label label1;
		private TextBox mandNameZMTextBox;
		private GroupBox nameGroupBox;
		private Label vornameLabel;
		private TextBox mandVornameTextBox;
		private Label nameLabel;
		private TextBox mandNameTextBox;
		private GroupBox groupBox2;
		private Button browseCertiButton;
		private TextBox zertTextBox;
		private TextBox ortTextBox;
		private TextBox plzTextBox;
		private Label label14;
		private Button btnMandantPasswortDelete;
		private Button mailSelectButton;
		private TextBox mailTextBox;
		private Label label2;

		/// <summary>
		/// Only builds the designer layout; no data is bound until Initialize is called.
		/// </summary>
		public EditMandantElsterControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initialisiert das EditMandantElster-Control
		/// </summary>
		/// <param name="laufwerk">Quelle der Anwendung</param>
		/// <param name="mandant">Mandant dessen eLster-Daten bearbeitet werden sollen</param>
		public void Initialize(string laufwerk, Mandant mandant)
		{
			// Both null and empty paths throw; mandant is not checked and must be non-null, since
			// it is dereferenced right after.
			if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException("laufwerk");

			// Runs before the fields are assigned and before any binding, so imported values land
			// in mandant.MandantElster and are then shown by the bindings.
			CheckExistingSettings(laufwerk, mandant);

			this.laufwerk = laufwerk;
			this.mandant = mandant;
			this.mandantElster = mandant.MandantElster;

			
			// All lazy loads share one ManagerPool, which is disposed when this block ends.
			using (ManagerPool mp = new ManagerPool(laufwerk))
			{
				//Person wird bei Bedarf nachgeladen
				//anschrift des Mandaten ermitteln, zunächst unternehmensanschrift prüfen,
				//wenn unternehmensanschrift nicht vorhaden, dann wohnanschrift verwenden,
				//wenn auch nicht vorhanden, anschrift verwenden
				if (mandant.PersonId > 0 && !mandant.PersonLoaded)
				{
					// Only runs when PersonId is positive and the person is not loaded yet; an
					// already loaded person is reused.
					PersonManager pm = mp.GetManager<PersonManager>();
					mandant.Person = pm.LoadPerson(mandant.PersonId);
				}

				if (mandant.Person is NatuerlichePerson)
				{
					NatuerlichePerson np = mandant.Person as NatuerlichePerson;
					//AnschriftUntern ist AnschriftNatuerlichePerson
					if (!np.AnschriftUnternLoaded)
					{
						// Addresses are loaded as of DateTime.Now, so the result depends on the
						// moment Initialize is called.
						mp.GetManager<NatuerlichePersonManager>().LoadAnschriftUntern(new NatuerlichePerson[] { (NatuerlichePerson)mandant.Person }, DateTime.Now);
					}

					//AnschriftWohnort ist AnschriftNatuerlichePerson
					if (!np.AnschriftWohnortLoaded)
					{
						mp.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(new NatuerlichePerson[] { (NatuerlichePerson)mandant.Person }, DateTime.Now);
					}

					// A loaded entry whose EigenschaftId is 0 counts as missing. Example: business
					// EigenschaftId 0 and home EigenschaftId 17 gives the home address.
					if (np.AnschriftUnternLoaded && np.AnschriftUntern.EigenschaftId > 0)
					{
						anschrift = np.AnschriftUntern.Eigenschaft;
					}
					else if (np.AnschriftWohnortLoaded && np.AnschriftWohnort.EigenschaftId > 0)
					{
						anschrift = np.AnschriftWohnort.Eigenschaft;
					}

					// Falls back to an empty StrassenAnschrift so the sender fields show blanks.
					// If the person is neither natural nor legal, anschrift stays null, and
					// UpdateAbsender allows for that.
					if (anschrift == null) anschrift = new StrassenAnschrift();
				}
				else if (mandant.Person is JuristischePerson)
				{
					JuristischePerson jp = mandant.Person as JuristischePerson;
					//AnschriftUntern ist typisierte Anschrift
					if (!jp.AnschriftUnternLoaded)
					{
						mp.GetManager<JuristischePersonManager>().LoadAnschriftUntern(new JuristischePerson[] { (JuristischePerson)mandant.Person }, DateTime.Now);
					}
					if (jp.AnschriftUnternLoaded && jp.AnschriftUntern.EigenschaftId > 0)
					{
						anschrift = jp.AnschriftUntern.Eigenschaft;
					}
					if (anschrift == null) anschrift = new StrassenAnschrift();
				}
			}

			// CreateBindings needs the type-based data source, SetBindings then swaps in the real
			// instance, and PruefePasswort comes last because it reads the bound Zertifikat.
			CreateBindings();
			SetBindings();
			PruefePasswort();
		}

		/// <summary>
		/// gibt es bei diesem Mandanten noch alte Einstellungen in mandantenelster, wenn ja
		/// biete diese zur Übernahme an
		/// </summary>
		/// <param name="laufwerk"></param>
		/// <param name="mandant"></param>
		private void CheckExistingSettings(string laufwerk, Mandant mandant)
		{
			// Import is offered only when the Elster object is loaded, non-null and still has Id
			// 0; otherwise nothing is read.
			if (!mandant.MandantElsterLoaded || mandant.MandantElster==null || mandant.MandantElster.Id!=0) return;
			using (var hdbc = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
			{
				using (var reader= Vallalia.Data.VallaliaDataConnector.ExecuteReader(hdbc,
					"SELECT * FROM mandantenelster WHERE mandantennummer=?",
					new object[] { mandant.Nummer }))
				{
					// Only the first matching row is read. The question defaults to No, so
					// pressing Enter skips the import.
					if (reader.Read() && MessageBox.Show(ParentForm, "Es wurden für die Mandantennummer bestehende\r\n" +
								"Daten der alten Stammdatenverwaltung gefunden.\r\n\r\nSollen diese jetzt übernommen werden?",
								"Übernahme aus Mandantenverwaltung alt", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						mandant.MandantElster.BeraterTyp = VallaliaSQLValues.GetShort(reader, "BeraterTyp");
						mandant.MandantElster.Giltfuer = VallaliaSQLValues.GetInt(reader, "Giltfuer");
						mandant.MandantElster.InitPrintCopies = VallaliaSQLValues.GetShort(reader, "InitPrintCopies");
						mandant.MandantElster.MandantennameZM = VallaliaSQLValues.GetString(reader, "MandantennameZM");
						mandant.MandantElster.MandantenVorname = VallaliaSQLValues.GetString(reader, "MandantenVorname");
						mandant.MandantElster.Mandantname = VallaliaSQLValues.GetString(reader, "Mandantname");
						mandant.MandantElster.Passwort = (Byte[])(VallaliaSQLValues.GetValue(reader, "Passwort"));
						mandant.MandantElster.SelectedMandantEmail = VallaliaSQLValues.GetString(reader, "SelectedMandantEmail");
						mandant.MandantElster.Steuer = VallaliaSQLValues.GetString(reader, "Steuer");
						mandant.MandantElster.Teilnahme = VallaliaSQLValues.GetBoolean(reader, "Teilnahme");
						mandant.MandantElster.Zertifikat = VallaliaSQLValues.GetString(reader, "Zertifikat");
						mandant.MandantElster.ZmViaElma5Verfahren = VallaliaSQLValues.GetBoolean(reader, "ZmViaElma5Verfahren");
					}
				}
			}
		}

		private void CreateBindings()
		{
			// Binding to the type lets the property-name bindings be created before an instance is
			// assigned.
			this.bindingSource.DataSource = typeof(MandantElster);

			this.bindingSource.BeginInit();

			// OnPropertyChanged writes each change to MandantElster at once, not only on
			// validation, so Changed reflects edits immediately.
			this.activeCheckBox.DataBindings.Add("Checked", this.bindingSource,
					"Teilnahme", false, DataSourceUpdateMode.OnPropertyChanged);
			this.mandNameZMTextBox.DataBindings.Add("Text", this.bindingSource,
					"MandantennameZM", false, DataSourceUpdateMode.OnPropertyChanged);
			// Each radio button is bound to its own property; being in the same group box,
			// checking one clears the other.
			this.beraterAbsRadioButton.DataBindings.Add("Checked", this.bindingSource,
					"UseBeraterAbsender", false, DataSourceUpdateMode.OnPropertyChanged);
			this.mandAbsRadioButton.DataBindings.Add("Checked", this.bindingSource,
					"UseMandantAbsender", false, DataSourceUpdateMode.OnPropertyChanged);
			this.mailTextBox.DataBindings.Add("Text", this.bindingSource,
					"SelectedMandantEmail", false, DataSourceUpdateMode.OnPropertyChanged);
			this.zertTextBox.DataBindings.Add("Text", this.bindingSource,
					"Zertifikat", false, DataSourceUpdateMode.OnPropertyChanged);
			this.mandNameTextBox.DataBindings.Add("Text", this.bindingSource,
					"Mandantname", false, DataSourceUpdateMode.OnPropertyChanged);
			this.mandVornameTextBox.DataBindings.Add("Text", this.bindingSource,
					"MandantenVorname", false, DataSourceUpdateMode.OnPropertyChanged);

			this.bindingSource.EndInit();
		}

		private void SetBindings()
		{
			//wenn kein Mandant gegeben (weil laufwerk-Eintrag noch neu in Mandant-Tabelle)
			//dann Mandantverweis hier zuweisen
			if (mandantElster.Mandant == null && mandantElster.MandantId == 0) mandantElster.Mandant = mandant;
			if (string.IsNullOrEmpty(mandantElster.Steuer))
			{
				// A null or empty Steuer gets this default value, which marks the object as edited
				// if the setter tracks changes.
				mandantElster.Steuer = "UStVA";
			}
			this.bindingSource.DataSource = mandantElster;

			// Called directly so the sender fields and enabled states are right on first display,
			// without waiting for a click.
			this.absRadioButton_CheckedChanged(this, new EventArgs());
		}

		/// <summary>
		/// liefert true, wenn die Eigenschaften geändert wurden.
		/// </summary>
		internal bool Changed
		{
			get
			{
				// Before Initialize there is no object, so this reports false.
				if (mandantElster == null) return false;
				return mandantElster.Changed;
			}
		}

		/// <summary>
		/// liefert das Mandant_Elster-BusinessObject
		/// </summary>
		internal MandantElster Elster
		{
			get
			{
				return mandantElster;
			}
		}

		/// <summary>
		/// Wired to both radio buttons, so one switch can run it twice, once for the button losing
		/// its check and once for the one gaining it.
		/// </summary>
		private void absRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateAbsender();

			// The alternative name inputs apply only when the adviser is the sender, so they are
			// disabled when the client is the sender.
			this.EnableMandInput(!this.mandantElster.UseMandantAbsender);
		}

		/// <summary>
		/// berechnet die Daten & einstellungen des Absenders
		/// </summary>
		private void UpdateAbsender()
		{
			//Teilabschnitt Absender leeren
			this.nameTextBox.Text = string.Empty;
			// The fields are cleared first, so they stay empty when adviser data is missing or no
			// address exists.
			this.strasseTextBox.Text = string.Empty;
			this.plzTextBox.Text = string.Empty;
			this.ortTextBox.Text = string.Empty;

			// Adviser data is shown only if it is already loaded; this method never loads it.
			if (this.mandantElster.UseBeraterAbsender)
			{
				//Anzeige der Beraterdaten im Editierbereich
				if (this.mandant.BeraterLoaded && this.mandant.Berater != null)
				{
					this.nameTextBox.Text = this.mandant.Berater.TitelVornameName;
					this.strasseTextBox.Text = this.mandant.Berater.StrasseHausnummerZusatz;
					this.plzTextBox.Text = this.mandant.Berater.PLZ;
					this.ortTextBox.Text = this.mandant.Berater.Ort;
				}
			}
			else
			{ 
				//wenn nicht Berater, automatisch die Mandantenbezeichnung verwenden
				this.nameTextBox.Text = this.mandant.Bezeichnung;

				// The client's Bezeichnung is shown even without an address; street, postcode and
				// city come from the address chosen in Initialize.
				if (this.anschrift != null)
				{
					this.strasseTextBox.Text = this.anschrift.StrassePostfach;
					this.plzTextBox.Text = this.anschrift.PLZ;
					this.ortTextBox.Text = this.anschrift.Ort;
				}
			}
		}

		private void EnableMandInput(bool enable)
		{
			this.nameGroupBox.Enabled = enable;
			this.nameLabel.Enabled = enable;
			this.mandNameTextBox.Enabled = enable;
			this.vornameLabel.Enabled = enable;
			this.mandVornameTextBox.Enabled = enable;
			// These follow UseMandantAbsender directly, the opposite of the name inputs above:
			// certificate and mail are editable only for the client sender.
			this.zertTextBox.Enabled = this.mandantElster.UseMandantAbsender;
			this.browseCertiButton.Enabled = this.zertTextBox.Enabled;
			this.mailTextBox.Enabled = this.mandantElster.UseMandantAbsender;
			this.mailSelectButton.Enabled = this.mandantElster.UseMandantAbsender;
		}

		/// <summary>
		/// prüft, ob das Passwort hinterlegt ist und ob es einen Dateinamen gibt
		/// zeigt diese in entsprechenden Textboxen an
		/// </summary>
		private void PruefePasswort()
		{
			// Deleting is offered only when a password text exists.
			if (!string.IsNullOrEmpty(this.mandantElster.PasswordText))
			{
				this.btnMandantPasswortDelete.Enabled = true;
			}
			else
			{
				this.btnMandantPasswortDelete.Enabled = false;
			}

			// Sets the text directly too, so the read-only box also updates when Zertifikat
			// changed in code rather than through the box.
			if (string.IsNullOrEmpty(this.mandantElster.Zertifikat))
			{
				this.zertTextBox.Text = string.Empty;
			}
			else
			{
				this.zertTextBox.Text = this.mandantElster.Zertifikat;
			}
		}

		private void btnMandantPasswortDelete_Click(object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(this, "Wollen Sie das hinterlegte Passwort für das Mandanten-Zertifikat wirklich löschen?",
					"Löschen Passwort für Mandantenauthentifizierung", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
			{
				// Clearing the text then calling PruefePasswort disables the delete button again.
				this.mandantElster.PasswordText = string.Empty;
				this.PruefePasswort();
			}
		}

		private void browseCertiButton_Click(object sender, System.EventArgs e)
		{
			using (System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog())
			{
				if (!string.IsNullOrEmpty(this.mandantElster.Zertifikat))
				{
					// Opens the dialog at the current certificate's folder and file.
					ofd.InitialDirectory = System.IO.Path.GetDirectoryName(this.mandantElster.Zertifikat);
					ofd.FileName = this.mandantElster.Zertifikat;
				}
				ofd.Filter = "Schlüsseldateien|*.pfx;*.p12|alle Dateien|*.*";
				if (ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					//wenn neuer Dateiname == alter Dateiname, dann nichts ändern
					if (this.mandantElster.Zertifikat == null ||
						!this.mandantElster.Zertifikat.Equals(ofd.FileName, StringComparison.CurrentCultureIgnoreCase))
					{
						this.mandantElster.PasswordText = string.Empty;
						this.mandantElster.Zertifikat = ofd.FileName;
					}
				}
				else
				{
					//Abbruch im Filebrowser

					//aktuellen Dateinamen abfragen
					if (!string.IsNullOrEmpty(this.mandantElster.Zertifikat) &&
						System.Windows.Forms.MessageBox.Show(this, "Soll die Zuordnung der Zertifikatdatei entfernt werden?",
							"Zertifikat entfernen", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
					{
						//FileName entfernen
						this.mandantElster.PasswordText = string.Empty;
						// Cancelling the dialog with a certificate set offers to remove it;
						// removing also clears its password, and No keeps both.
						this.mandantElster.Zertifikat = string.Empty;
					}
				}
			}

			//Anzeige des Pfad aktualisieren
			this.PruefePasswort();
		}

		/// <summary>
		/// components owns the bindingSource, so disposing it releases the bindings too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mandNameZMTextBox = new System.Windows.Forms.TextBox();
			this.nameGroupBox = new System.Windows.Forms.GroupBox();
			this.vornameLabel = new System.Windows.Forms.Label();
			this.mandVornameTextBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.mandNameTextBox = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.mailTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnMandantPasswortDelete = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.browseCertiButton = new System.Windows.Forms.Button();
			this.zertTextBox = new System.Windows.Forms.TextBox();
			this.ortTextBox = new System.Windows.Forms.TextBox();
			this.plzTextBox = new System.Windows.Forms.TextBox();
			this.strasseTextBox = new System.Windows.Forms.TextBox();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.beraterAbsRadioButton = new System.Windows.Forms.RadioButton();
			this.mandAbsRadioButton = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.activeCheckBox = new System.Windows.Forms.CheckBox();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.mailSelectButton = new System.Windows.Forms.Button();
			this.groupBox3.SuspendLayout();
			this.nameGroupBox.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.mandNameZMTextBox);
			this.groupBox3.Location = new System.Drawing.Point(3, 53);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(406, 43);
			this.groupBox3.TabIndex = 8;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Angaben zur ZM";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name Mandant:";
			// 
			// mandNameZMTextBox
			// 
			this.mandNameZMTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mandNameZMTextBox.Location = new System.Drawing.Point(95, 14);
			this.mandNameZMTextBox.MaxLength = 30;
			this.mandNameZMTextBox.Name = "mandNameZMTextBox";
			this.mandNameZMTextBox.Size = new System.Drawing.Size(305, 20);
			this.mandNameZMTextBox.TabIndex = 1;
			// 
			// nameGroupBox
			// 
			this.nameGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.nameGroupBox.Controls.Add(this.vornameLabel);
			this.nameGroupBox.Controls.Add(this.mandVornameTextBox);
			this.nameGroupBox.Controls.Add(this.nameLabel);
			this.nameGroupBox.Controls.Add(this.mandNameTextBox);
			this.nameGroupBox.Location = new System.Drawing.Point(3, 370);
			this.nameGroupBox.Name = "nameGroupBox";
			this.nameGroupBox.Size = new System.Drawing.Size(406, 79);
			this.nameGroupBox.TabIndex = 10;
			this.nameGroupBox.TabStop = false;
			this.nameGroupBox.Text = "Alternativer Mandantenname, wenn Absender = Berater";
			// 
			// vornameLabel
			// 
			this.vornameLabel.AutoSize = true;
			this.vornameLabel.Location = new System.Drawing.Point(6, 50);
			this.vornameLabel.Name = "vornameLabel";
			this.vornameLabel.Size = new System.Drawing.Size(52, 13);
			this.vornameLabel.TabIndex = 2;
			this.vornameLabel.Text = "Vorname:";
			// 
			// mandVornameTextBox
			// 
			this.mandVornameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mandVornameTextBox.Location = new System.Drawing.Point(65, 47);
			this.mandVornameTextBox.MaxLength = 30;
			this.mandVornameTextBox.Name = "mandVornameTextBox";
			this.mandVornameTextBox.Size = new System.Drawing.Size(335, 20);
			this.mandVornameTextBox.TabIndex = 3;
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(6, 23);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(38, 13);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			// 
			// mandNameTextBox
			// 
			this.mandNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mandNameTextBox.Location = new System.Drawing.Point(65, 20);
			this.mandNameTextBox.MaxLength = 60;
			this.mandNameTextBox.Name = "mandNameTextBox";
			this.mandNameTextBox.Size = new System.Drawing.Size(335, 20);
			this.mandNameTextBox.TabIndex = 1;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.mailSelectButton);
			this.groupBox2.Controls.Add(this.mailTextBox);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.btnMandantPasswortDelete);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.browseCertiButton);
			this.groupBox2.Controls.Add(this.zertTextBox);
			this.groupBox2.Controls.Add(this.ortTextBox);
			this.groupBox2.Controls.Add(this.plzTextBox);
			this.groupBox2.Controls.Add(this.strasseTextBox);
			this.groupBox2.Controls.Add(this.nameTextBox);
			this.groupBox2.Controls.Add(this.beraterAbsRadioButton);
			this.groupBox2.Controls.Add(this.mandAbsRadioButton);
			this.groupBox2.Location = new System.Drawing.Point(3, 102);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(406, 262);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Angaben zum Absender";
			// 
			// mailTextBox
			// 
			this.mailTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mailTextBox.Location = new System.Drawing.Point(30, 164);
			this.mailTextBox.Name = "mailTextBox";
			this.mailTextBox.Size = new System.Drawing.Size(370, 20);
			this.mailTextBox.TabIndex = 7;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(27, 148);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(229, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "zwingend zu verwendende Email als Absender:";
			// 
			// btnMandantPasswortDelete
			// 
			this.btnMandantPasswortDelete.Enabled = false;
			this.btnMandantPasswortDelete.Location = new System.Drawing.Point(30, 231);
			this.btnMandantPasswortDelete.Name = "btnMandantPasswortDelete";
			this.btnMandantPasswortDelete.Size = new System.Drawing.Size(103, 23);
			this.btnMandantPasswortDelete.TabIndex = 11;
			this.btnMandantPasswortDelete.Text = "&Passwort löschen";
			this.btnMandantPasswortDelete.UseVisualStyleBackColor = true;
			this.btnMandantPasswortDelete.Click += new System.EventHandler(this.btnMandantPasswortDelete_Click);
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(27, 188);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(79, 13);
			this.label14.TabIndex = 8;
			this.label14.Text = "Zertifikat-Datei:";
			// 
			// browseCertiButton
			// 
			this.browseCertiButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseCertiButton.Location = new System.Drawing.Point(375, 202);
			this.browseCertiButton.Name = "browseCertiButton";
			this.browseCertiButton.Size = new System.Drawing.Size(25, 23);
			this.browseCertiButton.TabIndex = 10;
			this.browseCertiButton.Text = "...";
			this.browseCertiButton.UseVisualStyleBackColor = true;
			this.browseCertiButton.Click += new System.EventHandler(this.browseCertiButton_Click);
			// 
			// zertTextBox
			// 
			this.zertTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.zertTextBox.Location = new System.Drawing.Point(30, 204);
			this.zertTextBox.Name = "zertTextBox";
			this.zertTextBox.ReadOnly = true;
			this.zertTextBox.Size = new System.Drawing.Size(339, 20);
			this.zertTextBox.TabIndex = 9;
			// 
			// ortTextBox
			// 
			this.ortTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.ortTextBox.Location = new System.Drawing.Point(120, 124);
			this.ortTextBox.Name = "ortTextBox";
			this.ortTextBox.ReadOnly = true;
			this.ortTextBox.Size = new System.Drawing.Size(280, 20);
			this.ortTextBox.TabIndex = 5;
			// 
			// plzTextBox
			// 
			this.plzTextBox.Location = new System.Drawing.Point(30, 124);
			this.plzTextBox.Name = "plzTextBox";
			this.plzTextBox.ReadOnly = true;
			this.plzTextBox.Size = new System.Drawing.Size(84, 20);
			this.plzTextBox.TabIndex = 4;
			// 
			// strasseTextBox
			// 
			this.strasseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.strasseTextBox.Location = new System.Drawing.Point(30, 97);
			this.strasseTextBox.Name = "strasseTextBox";
			this.strasseTextBox.ReadOnly = true;
			this.strasseTextBox.Size = new System.Drawing.Size(370, 20);
			this.strasseTextBox.TabIndex = 3;
			// 
			// nameTextBox
			// 
			this.nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.nameTextBox.Location = new System.Drawing.Point(30, 70);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.ReadOnly = true;
			this.nameTextBox.Size = new System.Drawing.Size(370, 20);
			this.nameTextBox.TabIndex = 2;
			// 
			// beraterAbsRadioButton
			// 
			this.beraterAbsRadioButton.AutoSize = true;
			this.beraterAbsRadioButton.Checked = true;
			this.beraterAbsRadioButton.Location = new System.Drawing.Point(6, 23);
			this.beraterAbsRadioButton.Name = "beraterAbsRadioButton";
			this.beraterAbsRadioButton.Size = new System.Drawing.Size(157, 17);
			this.beraterAbsRadioButton.TabIndex = 0;
			this.beraterAbsRadioButton.TabStop = true;
			this.beraterAbsRadioButton.Text = "Beraterangaben verwenden";
			this.beraterAbsRadioButton.UseVisualStyleBackColor = true;
			this.beraterAbsRadioButton.CheckedChanged += new System.EventHandler(this.absRadioButton_CheckedChanged);
			// 
			// mandAbsRadioButton
			// 
			this.mandAbsRadioButton.AutoSize = true;
			this.mandAbsRadioButton.Location = new System.Drawing.Point(6, 47);
			this.mandAbsRadioButton.Name = "mandAbsRadioButton";
			this.mandAbsRadioButton.Size = new System.Drawing.Size(172, 17);
			this.mandAbsRadioButton.TabIndex = 1;
			this.mandAbsRadioButton.Text = "Mandantenadresse verwenden";
			this.mandAbsRadioButton.UseVisualStyleBackColor = true;
			this.mandAbsRadioButton.CheckedChanged += new System.EventHandler(this.absRadioButton_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.activeCheckBox);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(406, 46);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Teilnahme an Elster";
			// 
			// activeCheckBox
			// 
			this.activeCheckBox.AutoSize = true;
			this.activeCheckBox.Location = new System.Drawing.Point(6, 20);
			this.activeCheckBox.Name = "activeCheckBox";
			this.activeCheckBox.Size = new System.Drawing.Size(161, 17);
			this.activeCheckBox.TabIndex = 0;
			this.activeCheckBox.Text = "Umsatzsteuer-Voranmeldung";
			this.activeCheckBox.UseVisualStyleBackColor = true;
			// 
			// mailSelectButton
			// 
			this.mailSelectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mailSelectButton.Location = new System.Drawing.Point(375, 162);
			this.mailSelectButton.Name = "mailSelectButton";
			this.mailSelectButton.Size = new System.Drawing.Size(25, 23);
			this.mailSelectButton.TabIndex = 12;
			this.mailSelectButton.Text = "...";
			this.mailSelectButton.UseVisualStyleBackColor = true;
			this.mailSelectButton.Visible = false;
			// 
			// EditMandantElsterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.nameGroupBox);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "EditMandantElsterControl";
			this.Size = new System.Drawing.Size(412, 462);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.nameGroupBox.ResumeLayout(false);
			this.nameGroupBox.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
