/*
 * Edits one person record in a modal dialog and saves it through the embedded EditPersonControl.
 * The person is either loaded by id or passed in as a new object. Callers set optional context,
 * such as the current data ids and which child record and field to focus, through SetCurrentDaten
 * and the Show methods before showing the form, because OnShown reads those values only once, when
 * it loads. Closing with unsaved changes asks whether to save. A successful save ends with
 * DialogResult OK, and PressedKeine tells which save button was used.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Steuern;

namespace DrariRia.Design
{
	internal class PersonForm : Vallalia.Common.PositionedForm
	{
		readonly string laufwerk;
		readonly long personId;
		readonly bool useLedigAsDefaultFamilienstand;
		Person person;
		readonly string propertyNameSelect;
		BaseObjectDesignerHost designerHost;

		long currentDatenId;
		long currentDatenIdEhegatte;

		/// <summary>
		/// Only one of these ids takes effect. OnShown checks them in the order Kind,
		/// Bankverbindung, Kontakt, Steuerpflicht, Anschrift and uses the first one that is greater
		/// than 0.
		/// </summary>
		long showKindPersonId;
		long showBankverbindungId;
		long showKontaktId;
		long showSteuerpflichtId;
		long showAnschriftId;

		readonly IDictionary<string, string> tabTexte;
		bool pressedKeine;

		/// <summary>
		/// Shared by all the Show methods, so the last call sets the field name that is focused.
		/// </summary>
		string showInternProperty;

		bool _isBetriebsstaette;


		private System.ComponentModel.IContainer components = null;
		private DrariRia.Controls.Edit.EditPersonControl editPersonControl;
		private System.Windows.Forms.Button abbrBn;
		private System.Windows.Forms.Button speichernBn;
		private System.Windows.Forms.Button keineBn;




		/// <summary>
		/// The designer host is created and assigned as Site before InitializeComponent runs. Extra
		/// validators are added to its ValidatorService, and it applies validation as of
		/// validatorStichtag. A personId of 0 or less means nothing is loaded by id.
		/// </summary>
		public PersonForm(string laufwerk, long personId, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle, bool allowKeine, DateTime validatorStichtag)
		{
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentNullException("laufwerk");
			}

			this.designerHost = new BaseObjectDesignerHost(this, laufwerk, validatorStichtag);

			if (extraValidators != null) {
				foreach (IBaseObjectValidator extraValidator in extraValidators) {
					this.designerHost.ValidatorService.AddValidator(extraValidator);
				}
			}
			this.Site = this.designerHost;

			this.InitializeComponent();
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			this.laufwerk = laufwerk;

			this.personId = personId;
			this.propertyNameSelect = propertyNameSelect;

			this.BackColor = VallaliaColorTable.StammBackColor;
			this.ForeColor = VallaliaColorTable.StammForeColor;

			this.keineBn.Visible = allowKeine;

			if (!string.IsNullOrEmpty(alternativTitle)) {
				this.Text = alternativTitle;
			}
		}

		/// <summary>
		/// Passes id 0, so OnShown skips loading and edits newPerson as given.
		/// </summary>
		public PersonForm(string laufwerk, Person newPerson, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle, bool allowKeine, DateTime validatorStichtag)
			: this(laufwerk, 0, propertyNameSelect, extraValidators, alternativTitle, allowKeine, validatorStichtag)
		{
			this.person = newPerson;
		}

		public PersonForm(string laufwerk, long personId, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle, bool allowKeine, DateTime validatorStichtag, IDictionary<string, string> tabTexte)
			: this(laufwerk, personId, propertyNameSelect, extraValidators, alternativTitle, allowKeine, validatorStichtag)
		{
			this.tabTexte = tabTexte;
		}

		public PersonForm(string laufwerk, long personId, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle, bool allowKeine, DateTime validatorStichtag, IDictionary<string, string> tabTexte, bool useLedigAsDefaultFamilienstand)
			: this(laufwerk, personId, propertyNameSelect, extraValidators, alternativTitle, allowKeine, validatorStichtag, tabTexte)
		{
			this.useLedigAsDefaultFamilienstand = useLedigAsDefaultFamilienstand;
		}

		/// <summary>
		/// Reads from the control rather than the field, so it reflects the edits made in the
		/// dialog.
		/// </summary>
		public Person Person
		{
			get
			{
				return this.editPersonControl.Person;
			}
		}

		internal Kind SelectedKind
		{
			get
			{
				return this.editPersonControl.SelectedKind;
			}
		}

		internal Bankverbindung SelectedBankverbindung
		{
			get
			{
				return this.editPersonControl.SelectedBankverbindung;
			}
		}

		internal Kontakt SelectedKontakt
		{
			get
			{
				return this.editPersonControl.SelectedKontakt;
			}
		}

		internal Vallalia.Steuern.Steuerpflicht SelectedSteuerpflicht
		{
			get
			{
				return this.editPersonControl.SelectedSteuerpflicht;
			}
		}

		internal DrariRia.Anschrift SelectedAnschrift
		{
			get
			{
				return this.editPersonControl.SelectedAnschrift;
			}
		}

		internal bool PressedKeine
		{
			get { return this.pressedKeine; }
		}

		internal bool PersonDirectLoad
		{
			get;
			set;
		}

		internal bool IsBetriebsstaette
		{
			get
			{
				return this._isBetriebsstaette;
			}
			// Also tells the control to copy the postcode and town after a municipality is
			// selected.
			set
			{
				this._isBetriebsstaette = value;
				this.editPersonControl.CopyPlzOrtFromGemeindeAfterSelection = value;
			}
		}

		public bool WarenwirtschaftAnschriften
		{
			get
			{
				return this.editPersonControl.WarenwirtschaftAnschriften;
			}
			set
			{
				this.editPersonControl.WarenwirtschaftAnschriften = value;
			}
		}



		/// <summary>
		/// Takes effect only if called before the form is shown. Values of 0 or less are ignored.
		/// </summary>
		internal void SetCurrentDaten(long datenId, long datenIdEhegatte)
		{
			this.currentDatenId = datenId;
			this.currentDatenIdEhegatte = datenIdEhegatte;
		}

		internal void ShowKind(long kindPersonId, string kindPropertyName)
		{
			this.showKindPersonId = kindPersonId;
			this.showInternProperty = kindPropertyName;
		}

		internal void ShowBankverbindung(long bankverbindungId, string bankverbindungPropertyName)
		{
			this.showBankverbindungId = bankverbindungId;
			this.showInternProperty = bankverbindungPropertyName;
		}

		internal void ShowKontakt(long kontaktId, string kontaktPropertyName)
		{
			this.showKontaktId = kontaktId;
			this.showInternProperty = kontaktPropertyName;
		}

		internal void ShowSteuerpflicht(long steuerpflichtId, string steuerpflichtPropertyName)
		{
			this.showSteuerpflichtId = steuerpflichtId;
			this.showInternProperty = steuerpflichtPropertyName;
		}

		internal void ShowAnschrift(long anschriftId, string anschriftPropertyName)
		{
			this.showAnschriftId = anschriftId;
			this.showInternProperty = anschriftPropertyName;
		}





		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Applies the tab texts before the try block, so an exception here is not caught by
			// the error handler below.
			this.editPersonControl.SetTabText(this.tabTexte);

			try {
				// The pool and manager are disposed at the end of this block. Their connection is
				// used only for Init and SetPerson.
				using (ManagerPool managerPool = new ManagerPool(this.laufwerk)) {
					using (ExtendedDbManager manager = new ExtendedDbManager(managerPool)) {
						if (this.personId > 0) {

							if (this.PersonDirectLoad) {
								// DateTime.MinValue is passed as the date both here and to
								// LoadPersonen.
								PersonExtended personExtended = manager.LoadPersonDirect(this.personId, DateTime.MinValue);

								if (personExtended == null) {
									throw new ArgumentException("Person " + this.personId + " nicht gefunden.");
								}
								this.person = personExtended.Person;
							}
							else {
								// Loads by a single-id array and takes the first result.
								List<PersonExtended> personen = manager.LoadPersonen(new[] { this.personId }, DateTime.MinValue);

								if (personen.Count == 0) {
									// Not-found errors are caught below, shown to the user, and
									// the dialog closes.
									throw new ArgumentException("Person " + this.personId + " nicht gefunden.");
								}

								this.person = personen[0].Person;
							}
						}

						// Reached when neither an id nor a new Person was given.
						if (this.person == null) {
							throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");
						}

						// Set before Init and SetPerson so the default is already in place when
						// the person is bound.
						this.editPersonControl.UseLedigAsDefaultFamilienstand = this.useLedigAsDefaultFamilienstand;
						this.editPersonControl.Init(this.laufwerk, null, managerPool.Connection);

						this.editPersonControl.SetPerson(this.person, managerPool.Connection);

						if (!string.IsNullOrEmpty(this.propertyNameSelect)) {
							// Paints the form before focus moves to the requested field.
							this.Refresh();
							this.editPersonControl.SelectBindingField(this.person, this.propertyNameSelect);
						}

						if (this.currentDatenId > 0) {
							this.editPersonControl.CurrentDatenId = this.currentDatenId;

							if (!string.IsNullOrEmpty(this.propertyNameSelect)) {
								// Selects the field again after CurrentDatenId is set.
								this.editPersonControl.SelectBindingField(this.person, this.propertyNameSelect);
							}
						}

						if (this.currentDatenIdEhegatte > 0) {
							this.editPersonControl.CurrentDatenIdEhegatte = this.currentDatenIdEhegatte;
						}

						// Resets the change flag after loading and context set-up, so these steps
						// do not trigger the save prompt on close.
						this.editPersonControl.Changed = false;

						if (this.showKindPersonId > 0) {
							this.editPersonControl.SelectedKindPersonId = this.showKindPersonId;

							// The field is focused only if the requested child record was found.
							if (!string.IsNullOrEmpty(this.showInternProperty) && this.editPersonControl.SelectedKind != null) {
								this.editPersonControl.SelectBindingField(this.editPersonControl.SelectedKind, this.showInternProperty);
							}
						}
						else if (this.showBankverbindungId > 0) {
							this.editPersonControl.SelectedBankverbindungId = this.showBankverbindungId;

							if (!string.IsNullOrEmpty(this.showInternProperty) && this.editPersonControl.SelectedBankverbindung != null) {
								this.editPersonControl.SelectBindingField(this.editPersonControl.SelectedBankverbindung, this.showInternProperty);
							}
						}
						else if (this.showKontaktId > 0) {
							this.editPersonControl.SelectedKontaktId = this.showKontaktId;

							if (!string.IsNullOrEmpty(this.showInternProperty) && this.editPersonControl.SelectedKontakt != null) {
								this.editPersonControl.SelectBindingField(this.editPersonControl.SelectedKontakt, this.showInternProperty);
							}
						}
						else if (this.showSteuerpflichtId > 0) {
							this.editPersonControl.SelectedSteuerpflichtId = this.showSteuerpflichtId;

							if (!string.IsNullOrEmpty(this.showInternProperty) && this.editPersonControl.SelectedSteuerpflicht != null) {
								this.editPersonControl.SelectBindingField(this.editPersonControl.SelectedSteuerpflicht, this.showInternProperty);
							}
						}
						else if (this.showAnschriftId > 0) {
							this.editPersonControl.SelectedAnschriftId = this.showAnschriftId;

							if (!string.IsNullOrEmpty(this.showInternProperty) && this.editPersonControl.SelectedAnschrift != null) {
								this.editPersonControl.SelectBindingField(this.editPersonControl.SelectedAnschrift, this.showInternProperty);
							}
						}
					}
				}
			}
			catch (Exception exc) {
				ExceptionHandler.Show(this, exc);
				this.Close();
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			// Asks only if another handler has not already cancelled the close and the control
			// reports unsaved edits. Activate brings this form forward so the prompt appears over
			// it.
			if (!e.Cancel && this.editPersonControl.Changed) {
				this.Activate();

				DialogResult dr = MessageBox.Show(this, "Es wurden Änderungen an der Person vorgenommen.\r\nMöchten Sie diese speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				// Cancel keeps the form open.
				if (dr == DialogResult.Cancel) {
					e.Cancel = true;
					return;
				}

				// Yes closes with OK only if saving succeeds. A failed save or an exception keeps
				// the form open. No closes without saving and leaves DialogResult unchanged.
				if (dr == DialogResult.Yes) {
					try {
						if (this.Save()) {
							this.DialogResult = DialogResult.OK;
						}
						else {
							e.Cancel = true;
						}
					}
					catch (Exception exc) {
						ExceptionHandler.Show(this, exc);
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns false when the control refuses to save; callers then keep the dialog open.
		/// </summary>
		bool Save()
		{
			if (!this.editPersonControl.Save()) {
				return false;
			}


			return true;
		}

		/// <summary>
		/// abbrBn has no DialogResult and is not the CancelButton, so closing goes through
		/// OnClosing and its save prompt.
		/// </summary>
		private void AbbrBn_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void SpeichernBn_Click(object sender, System.EventArgs e)
		{
			if (this.Save()) {
				this.pressedKeine = false;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Keine saves the edits as Speichern does. It differs only in setting PressedKeine, which
		/// the caller reads after OK.
		/// </summary>
		private void KeineBn_Click(object sender, System.EventArgs e)
		{
			if (this.Save()) {
				this.pressedKeine = true;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}



		#region Vom Komponenten-Designer generierter Code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}

			// The host is owned by this form. It is disposed and cleared so it is released only
			// once.
			if ((disposing) && (this.designerHost != null)) {
				this.designerHost.Dispose();
				this.designerHost = null;
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.editPersonControl = new DrariRia.Controls.Edit.EditPersonControl();
            this.abbrBn = new System.Windows.Forms.Button();
            this.speichernBn = new System.Windows.Forms.Button();
            this.keineBn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // editPersonControl
            // 
            this.editPersonControl.AllowCreatePerson = true;
            this.editPersonControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editPersonControl.Headline = false;
            this.editPersonControl.KeyActionEnterLikeTab = true;
            this.editPersonControl.Location = new System.Drawing.Point(12, 12);
            this.editPersonControl.Name = "editPersonControl";
            this.editPersonControl.Size = new System.Drawing.Size(594, 404);
            this.editPersonControl.TabIndex = 0;
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(531, 422);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
            // 
            // speichernBn
            // 
            this.speichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.speichernBn.Location = new System.Drawing.Point(450, 422);
            this.speichernBn.Name = "speichernBn";
            this.speichernBn.Size = new System.Drawing.Size(75, 23);
            this.speichernBn.TabIndex = 2;
            this.speichernBn.Text = "Speichern";
            this.speichernBn.UseVisualStyleBackColor = true;
            this.speichernBn.Click += new System.EventHandler(this.SpeichernBn_Click);
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(369, 422);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new System.Drawing.Size(75, 23);
            this.keineBn.TabIndex = 3;
            this.keineBn.Text = "Keine";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new System.EventHandler(this.KeineBn_Click);
            // 
            // PersonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 457);
            this.Controls.Add(this.keineBn);
            this.Controls.Add(this.speichernBn);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.editPersonControl);
            this.Name = "PersonForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Kontakt / Person bearbeiten";
            this.ResumeLayout(false);
		}
		#endregion
	}
}
