/*
 * Lists account charts (Kontenplan) in a grid and works either as an editor or, when not editable,
 * as a chooser whose pick is read through SelectedBnKontenplan after an OK result. OnShown
 * initialises the edit control, Reload fills bindList sorted by Nummer, and the plan given to the
 * constructor is then selected. Selecting a grid row sets CurrentKontenplan, which rebinds
 * planBindingSource and redraws the alpha-format grid. Editing starts from a freshly loaded copy
 * plus a KontenplanAlphaHelper, and KontenplanSaveCheck validates, saves and swaps that copy back
 * into the list. The ReadOnly state of editKontenplanControl is the single flag that says whether
 * a plan is in edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia.Common;


namespace DrariRia.Design
{
	internal partial class KontenplaeneForm : PositionedForm, IStammChildForm
	{
		#region Innere Klasse
		/// <summary>
		/// Caches checks against the account numbers already stored for the plan in edit, so that
		/// changes to its type or digit count can be refused when existing numbers would no longer
		/// fit. Each cache is filled on its first call and kept for the helper's lifetime, and
		/// KontenplanStartEdit builds a new helper for each edit.
		/// </summary>
		private sealed class KontenplanAlphaHelper
		{
			/// <summary>
			/// Created once in the constructor and shared with CheckSetAlphaFormatDescription,
			/// which reads and sets the column types on this same instance.
			/// </summary>
			private readonly Kontenplan.AlphaFormatDescription alphaFormatDescription;
			private readonly IEnumerable<string> existingKontonummern;

			//variablen für die zwischengespeicherten alpha-prüfungen
			//wenn die variablen innerhalb der verwendenden funktionen deklariert werden,
			//sind diese nicht zwischen zwei aufrufen der funktion persistent
			//deshalb ist hier die Deklarierung notwendig
			private Nullable<bool> bExistsAlphaKontonummer;
			/// <summary>
			/// Null until CanChangeAnzahlStellen first needs it for an alpha plan; it then holds
			/// the length of the longest existing number, or 0 if there are none.
			/// </summary>
			private Nullable<int> maxExistingKontoLength;

			/// <summary>
			/// For a new plan the caller passes an empty array, so ExistsAlphaKontonummer yields
			/// false and every digit count of zero or more passes CanChangeAnzahlStellen.
			/// </summary>
			internal KontenplanAlphaHelper(Kontenplan kontenplan, IEnumerable<string> existingKontonummern)
			{
				if (kontenplan == null)					throw new ArgumentNullException("kontenplan");
				if (existingKontonummern == null)		throw new ArgumentNullException("existingKontonummern");

				this.alphaFormatDescription = kontenplan.CreateAlphaFormatDescription();
				this.existingKontonummern = existingKontonummern;
			}

			public Kontenplan.AlphaFormatDescription AlphaFormatDescription
			{
				get	{	return this.alphaFormatDescription;	}
			}

			public IEnumerable<string> ExistingKontonummern
			{
				get	{	return this.existingKontonummern;	}
			}

			/// <summary>
			/// Stops at the first character outside '0'..'9'. For example, {"4400", "12A"} gives
			/// true at the 'A'. An empty sequence gives false. The result is cached, so later
			/// changes to the sequence are not seen.
			/// </summary>
			public bool ExistsAlphaKontonummer()	//O(n), n=anzahl existing kontonummern
			{
				if (this.bExistsAlphaKontonummer.HasValue)	return this.bExistsAlphaKontonummer.Value;

				foreach (string kontonr in this.existingKontonummern)
				{
					for (int i = 0; i < kontonr.Length; i++)
					{
						char c = kontonr[i];
						if (c < '0' || c > '9')
						{
							this.bExistsAlphaKontonummer = true;
							return this.bExistsAlphaKontonummer.Value;
						}
					}
				}
				this.bExistsAlphaKontonummer = false;
				return this.bExistsAlphaKontonummer.Value;
			}

			/// <summary>
			/// Numeric plans always pass. For alpha plans the count must not be below the longest
			/// existing number: if the longest number has 6 characters, 5 fails with errorText set
			/// and 6 passes. On success errorText stays null.
			/// </summary>
			public bool CanChangeAnzahlStellen(int stellen, out string errorText)		//O(n), n=anzahl existing kontonummern
			{
				errorText = null;

				if (AlphaFormatDescription.Kontenplan.Typ == KontenplanTypen.Numerisch)		//für numerische pläne immer möglich
					return true;

				if (!this.maxExistingKontoLength.HasValue)
				{
					maxExistingKontoLength = 0;
					foreach (string kontonr in existingKontonummern)
					{
						if (kontonr.Length > maxExistingKontoLength.Value)
							maxExistingKontoLength = kontonr.Length;
					}
				}

				if (stellen < maxExistingKontoLength.Value)
				{
					errorText = stellen + " Stellen ist für diesen alphanum. Kontenplan zu klein, "
						                + "es existieren bereits Kontonummern mit " + maxExistingKontoLength.Value
										+ " Stellen.";
					return false;
				}

				return true;
			}
		}
		#endregion

		#region Attribute
		private readonly string laufwerk;
		/// <summary>
		/// Chooses edit mode (toolbar, edit panel, save check on closing) or chooser mode (bottom
		/// buttons, and a double-click takes the row).
		/// </summary>
		private readonly bool editable;
		/// <summary>
		/// Applied once in OnShown after the first Reload. A value of 0 together with
		/// PrepairForEditing starts a new plan.
		/// </summary>
		private readonly long firstSelectedPlanId;
		/// <summary>
		/// Data source of plaeneGrid. Reload refills it, and saving or removing a plan updates it
		/// in place.
		/// </summary>
		private readonly Vallalia.ComponentModel.BindingListView<Kontenplan> bindList;

        private readonly UserAgent _userAgent;
        /// <summary>
        /// Set only by PrepairForEditing; OnShown reads it to enter editing directly after loading.
        /// </summary>
        private bool _goesInEditModeAfterLoad;

		/// <summary>
		/// Built in KontenplanStartEdit, for a new plan as well, using an empty number list. The
		/// CurrentKontenplan setter resets it to null.
		/// </summary>
		private KontenplanAlphaHelper kontenplanAlphaHelper;		//null = neuer oder nicht editierbarer kontenplan
		#endregion

		#region Konstruktor
		public KontenplaeneForm(string laufwerk, bool editable, long selectedPlanId)
		{
			// Must run before CreateBindings, which attaches bindings to the controls created
			// here.
			InitializeComponent();
			this.Font = SystemFonts.MessageBoxFont;
			CreateBindings();

			this.laufwerk = laufwerk;
			this.editable = editable;
			this.firstSelectedPlanId = selectedPlanId;

			this.bindList = new Vallalia.ComponentModel.BindingListView<Kontenplan>();
			this.plaeneGrid.DataSource = this.bindList;

			this.toolStrip.Visible = editable;
			this.noneEditablePanel.Visible = !editable;

			this.splitContainer1.Panel2Collapsed = !editable;
			// Starting read-only means KontenplanInEdit returns null until a plan is explicitly
			// put into edit.
			this.editKontenplanControl.ReadOnly = true;

			this.alphaFormatPanel.Visible = false;
			this.alphaFormatGrid.Styles.EmptyArea.BackColor = this.editKontenplanControl.BackColor;
			this.alphaFormatGrid.Styles.Fixed.BackColor = this.editKontenplanControl.BackColor;

			// The licence number fields appear only when the licence check for this drive
			// succeeds.
			this.lizenzPanel.Visible = VallaliaLizenz.IstVallaliaKanzleiLizenz(laufwerk);

			this._userAgent = UserAgent.GetAgent(laufwerk);
			_goesInEditModeAfterLoad = false;
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// MDI child is checked first, then chooser mode; anything else is the edit layout.
		/// </summary>
		protected internal override string SettingsSubKeyName
		{
			get
			{
				if (this.IsMdiChild)	return "MDIList";
				if (!editable)			return "List";
				return "Edit";
			}
		}

		private Kontenplan CurrentKontenplan
		{
			get
			{
				return this.planBindingSource.Current as Kontenplan;
			}
			// Errors are cleared before the data source changes, because KontenplanClearErrors
			// works on the plan that is still current. A null value binds the type itself, so the
			// bound controls show no plan.
			set
			{
				KontenplanClearErrors();
				this.kontenplanAlphaHelper = null;
				if (value == null)			this.planBindingSource.DataSource = typeof(Kontenplan);
				else						this.planBindingSource.DataSource = value;

				CheckReadOnlyControls();
				DisplayAlphaSettings();
			}
		}

		private Kontenplan SelectedKontenplan
		{
			get
			{
				// Row is -1 when nothing is selected. Rows whose data source is not a Kontenplan
				// also yield null.
				if (this.plaeneGrid.Row < 0)	return null;
				return this.plaeneGrid.Rows[this.plaeneGrid.Row].DataSource as Kontenplan;
			}
		}

		private long SelectedKontenplanId
		{
			get	{	return this.SelectedKontenplan == null ? 0 : SelectedKontenplan.Id;	}
			// Selects the first row whose plan has the given Id and keeps the current column. An
			// unknown Id, such as 0, leaves the selection unchanged.
			set
			{
				foreach (C1.Win.C1FlexGrid.Row row in this.plaeneGrid.Rows)
				{
					Kontenplan plan = row.DataSource as Kontenplan;
					if (plan != null && plan.Id == value)
					{
						this.plaeneGrid.Select(row.Index, this.plaeneGrid.Col, true);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Gibt den vom User ausgewählten Kontenplan zurück, kann auch null sein.
		/// Darf immer nur gelesen werden, wenn die Kind-Form mit true zurückgegeben hat.
		/// </summary>
		internal Kontenplan SelectedBnKontenplan
		{
			get	{	return this.selectedBnKontenplan;	}
		}
		/// <summary>
		/// Set to null by keineBn and abbrBn, and to the grid selection by ueberBn.
		/// </summary>
		private Kontenplan selectedBnKontenplan;
		#endregion

		#region Sonstige Funktionen
		/// <summary>
		/// Öffnet die Maske zur Bearbeitung eines Kontenplans.
		/// Die Maske kann nach erstellung weiterhin geschlossen werden.
		/// Diese Methode muss von der Parent-Form direkt nach der Erstellung der
		/// Child-Form aufgerufen worden werden.
		/// </summary>
		internal void PrepairForEditing()
		{
			// Hides the list and toolbar and shows the save/cancel panel. The flag is only read in
			// OnShown, so this must be called before the form is shown.
			this.toolStrip.Visible = false;
			this.splitContainer1.Panel1Collapsed = true;
			this.editsavePanel.Visible = true;
			_goesInEditModeAfterLoad = true;
		}

		#region Bindings
		private void CreateBindings()
		{
			// BeginInit/EndInit bracket adding all the bindings.
			this.planBindingSource.BeginInit();

			// Nummer, Stellen and the licence fields are written to the plan only on validation,
			// while Bezeichnung, the linked plan and Typ are written on every change.
			// KontenplanSaveCheck moves focus to trigger that validation.
			this.nummerTxt.DataBindings.Add("Text", this.planBindingSource, "Nummer", true, DataSourceUpdateMode.OnValidation);
			this.bezeichnungTxt.DataBindings.Add("Text", this.planBindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
			this.stellenTxt.DataBindings.Add("Text", this.planBindingSource, "Stellen", true, DataSourceUpdateMode.OnValidation);
			this.aehnlichKontenplanTxt.DataBindings.Add("Text", this.planBindingSource, "AehnlichKontenplan", true, DataSourceUpdateMode.OnPropertyChanged);

			// Typ is an enum but the checkbox holds a bool; typAlphaBinding_Format and
			// typAlphaBinding_Parse convert between the two.
			Binding typAlphaBinding = this.typAlphaChk.DataBindings.Add(
							"Checked", this.planBindingSource, "Typ", true, DataSourceUpdateMode.OnPropertyChanged);
			typAlphaBinding.Parse += new ConvertEventHandler(typAlphaBinding_Parse);
			typAlphaBinding.Format += new ConvertEventHandler(typAlphaBinding_Format);

			this.lizProgTxt.DataBindings.Add("Text", this.planBindingSource, "LizProg", true, DataSourceUpdateMode.OnValidation);
			this.lizUnterProgTxt.DataBindings.Add("Text", this.planBindingSource, "LizUnterProg", true, DataSourceUpdateMode.OnValidation);

			this.planBindingSource.EndInit();
		}

		/// <summary>
		/// Called from Dispose, so the bindings are detached from planBindingSource before the
		/// components container is disposed.
		/// </summary>
		private void RemoveBindings()
		{
			this.nummerTxt.DataBindings.Clear();
			this.bezeichnungTxt.DataBindings.Clear();
			this.stellenTxt.DataBindings.Clear();
			this.aehnlichKontenplanTxt.DataBindings.Clear();
			this.typAlphaChk.DataBindings.Clear();
			this.lizProgTxt.DataBindings.Clear();
			this.lizUnterProgTxt.DataBindings.Clear();
		}
		#endregion

		#region Überschriebene Funktionen
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Any failure while loading shows the error and closes the form instead of leaving it
			// half filled.
			try
			{
				#region TELEMETRIE
				// Statistics are collected only in the classic Sachbearbeiter mode and only for an
				// authenticated user.
				if (AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter)
				{
					var user = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
					if (user != null)
					{
					    Vallalia.Common.AppStatWriter.Collect(this.laufwerk, 2300514, user.SBNummer, 1);
					}
				}
				#endregion

				this.editKontenplanControl.Init(this.laufwerk);
				Reload();
				// Selection must follow Reload, because the rows to search exist only afterwards.
				SelectedKontenplanId = firstSelectedPlanId;

				if (_goesInEditModeAfterLoad)
				{
					// Id 0 means a new plan. Otherwise the selected plan is edited, which does
					// nothing if no row matched the Id.
					if (firstSelectedPlanId == 0)
					{
						KontenplanAdd();			//in edit modus gehen
					}
					else
					{
						KontenplanStartEdit();		//in edit modus gehen
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			// Only checks when the base handler has not already cancelled. If the user cancels the
			// question or the save fails, the form stays open.
			if (editable && !e.Cancel && !KontenplanSaveCheck(true))
			{
				e.Cancel = true;
			}
		}
		#endregion

		private void CheckReadOnlyControls()
		{
			// The number can be typed only while editing a plan that has not yet been saved (Id
			// 0).
			this.nummerTxt.ReadOnly = editKontenplanControl.ReadOnly
				|| this.CurrentKontenplan != null && this.CurrentKontenplan.Id > 0;
		}

		private void keineBn_Click(object sender, EventArgs e)
		{
			// OK with a null result means "no plan", which differs from abbrBn, where no OK result
			// is set.
			this.selectedBnKontenplan = null;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void ueberBn_Click(object sender, EventArgs e)
		{
			this.selectedBnKontenplan = this.SelectedKontenplan;
			if (this.selectedBnKontenplan == null)
			{
				MessageBox.Show(this, "Bitte wählen Sie ein Kontenplan aus.",
					"Kontenplan auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.selectedBnKontenplan = null;
			// DialogResult is not set here, so a modal caller gets Cancel when the form closes.
			this.Close();
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes a modal form. OnClosing then finds no plan in edit,
			// because a successful save already ended the edit.
			if (KontenplanSaveCheck(false))
			{
				this.DialogResult = DialogResult.OK;
			}
		}
		
		#region ContextMenu
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// The context menu is for editing only, so it is suppressed in chooser mode.
			e.Cancel = !this.editable;
		}
		#endregion

		#region Korrespondierender Kontenplan


		private void aehnlichKontenplanBn_Click(object sender, EventArgs e)
		{
			if (this.CurrentKontenplan == null)		return;

			Kontenplan akplan = this.CurrentKontenplan.AehnlichKontenplan;
			// The chooser starts with the current linked plan. A null result counts as Id 0, and
			// the plan is assigned only when the Id actually differs.
			if (Selector.ShowDialogKontenplaene(this, laufwerk, ref akplan))
			{
				long newId = akplan == null ? 0 : akplan.Id;
				if (this.CurrentKontenplan.AehnlichKontenplanId != newId)
					this.CurrentKontenplan.AehnlichKontenplan = akplan;
			}
		}
		#endregion

		#region Alpha-Format
		/// <summary>
		/// An alpha plan gets one column per digit, and any other case gets none. Row 0 is the
		/// fixed header captioned "1.", "2.", …, and row 1 is filled by
		/// alphaFormatGrid_OwnerDrawCell. For example, Stellen 6 gives six columns captioned "1."
		/// to "6.".
		/// </summary>
		private void DisplayAlphaSettings()
		{
			Kontenplan kplan = this.CurrentKontenplan;

			this.alphaFormatPanel.Visible = kplan != null && kplan.Typ == KontenplanTypen.Alpha;
			this.alphaFormatGrid.Cols.Count = kplan != null && kplan.Typ == KontenplanTypen.Alpha
						? kplan.Stellen : 0;
			this.alphaFormatGrid.Rows.Count = 2;
			this.alphaFormatGrid.Rows.Fixed = 1;

			for (int c = 0; c < this.alphaFormatGrid.Cols.Count; c++)
			{
				this.alphaFormatGrid.Cols[c].Caption = (c + 1) + ".";
			}

			this.alphaFormatGrid.Invalidate();
		}
		#endregion

		#region Kontenpläne bearbeiten
		/// <summary>
		/// Returns null whenever the edit control is read-only, whatever plan is currently bound.
		/// </summary>
		private Kontenplan KontenplanInEdit()
		{
			if (this.editKontenplanControl.ReadOnly)
				return null;

			return this.CurrentKontenplan;
		}

		private void KontenplanAdd()
		{
			if (!this._userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			// Any pending edit is saved or discarded first. A refusal keeps it open and no new
			// plan is started.
			if (KontenplanSaveCheck(true))
			{
				KontenplanStartEdit(new Kontenplan(), null);
				this.nummerTxt.SelectAll();
			}
		}

		private void KontenplanStartEdit()
		{
			if (!this._userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			// Loads the selected plan again by Id, so the edit works on a separate instance and
			// the list keeps the old one until a save swaps them.
			if (this.SelectedKontenplan != null && KontenplanSaveCheck(true))
			{
				try
				{
					using (ManagerPool pool = new ManagerPool(laufwerk))
					{
						KontenplanStartEdit(pool.GetManager<KontenplanManager>().LoadKontenplanById(SelectedKontenplan.Id), pool);
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// Passing null ends the edit: the control becomes read-only and the helper is dropped. The
		/// helper is created after the setter, because the setter clears it. managerPool is used
		/// only for saved plans (Id &gt; 0).
		/// </summary>
		private void KontenplanStartEdit(Kontenplan plan, ManagerPool managerPool)
		{
			this.CurrentKontenplan = plan;
			this.editKontenplanControl.ReadOnly = plan == null;
			this.kontenplanAlphaHelper = null;

			if (plan != null)
				kontenplanAlphaHelper = new KontenplanAlphaHelper(plan,
										(plan.Id == 0) ? new string[]{} : managerPool.GetManager<KontenplanManager>().LoadKontenplanKontonummern(plan));
		}


		/// <summary>
		/// Returns true when there is nothing to save, when the user chooses No, or after a
		/// successful save. Returns false on Cancel, missing permission, invalid input or an
		/// exception. A new plan (Id 0) always counts as having changes.
		/// </summary>
		private bool KontenplanSaveCheck(bool asktForSave)
		{
			//das automatische event wird verwendet, um die bindings zu aktualisieren,
			//deshalb muss es manuell aufgerufen werden
			this.bezeichnungTxt.Focus();
			// Moving focus raises Validating on the text boxes, so their OnValidation bindings
			// write into the plan before Changed is checked.
			this.nummerTxt.Focus();

			Kontenplan plan = this.KontenplanInEdit();
			if (plan == null || (!plan.Changed && plan.Id > 0))
				return true;

			if (!this._userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return false;

			if (asktForSave)
			{
				this.Activate();

				// Yes falls through to the save below. With asktForSave false the plan is saved
				// without asking.
				switch (MessageBox.Show(this, "Möchten Sie die Änderungen an dem Kontenplan speichern?",
					"Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Cancel:
						return false;
					case DialogResult.No:
						KontenplanEndEdit();
						return true;
				}
			}

			try
			{
				if (!this.KontenplanValidSettings())
				{
					MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.",
						"Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

                // Whether the plan is new is read before the save, because that decides between
                // adding a row and replacing one.
                bool isNew = plan.Id == 0;
				using (KontenplanManager manager = new KontenplanManager(laufwerk))
                {
				    manager.SaveKontenplan(plan);
                }

                if (isNew)
                {
                    this.bindList.Add(plan);
                }
                else
                {   //neuinitialisierung in liste, damit änderung in binding gleich angezeigt werden
					// The list still holds the instance from before the edit. Inserting the saved
					// plan at that index and then removing the old one keeps the row in place.
					Kontenplan alterKplan = null;
					foreach (Kontenplan kplan in this.bindList)
					{
						if (kplan.Id == plan.Id)
						{
							alterKplan = kplan;
							break;
						}
					}
					int index = this.bindList.IndexOf(alterKplan);
					this.bindList.Insert(index, plan);
					this.bindList.Remove(alterKplan);
                }
				// While a plan is still in edit, the selection change does not rebind the panel.
				// KontenplanEndEdit then sets CurrentKontenplan to null.
				SelectedKontenplanId = plan.Id;
				KontenplanEndEdit();
				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		/// <summary>
		/// Beendet die aktuelle Bearbeitung, ohne zu fragen, ob zuerst gespeichert werden soll
		/// </summary>
		private void KontenplanEndEdit()
		{
			if (KontenplanInEdit() != null)
			{
				try
				{
					KontenplanStartEdit(null, null);
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		private void KontenplanRemove()
		{
			if (!this._userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;
			// Deleting is refused while any plan is in edit, so the deleted plan cannot be the one
			// being changed.
			if (KontenplanInEdit() != null)
			{
                MessageBox.Show(this, "Es befindet sich zur Zeit ein Kontenplan in Bearbeitung." + "\r\n"
										+ "Bitte beenden Sie zuerst die Bearbeitung",
                    "Kontenplan in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			Kontenplan plan = SelectedKontenplan;
			if (plan != null)
			{
				try
				{
					if (MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", plan.Bezeichnung),
						"Kontenplan löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						using (KontenplanManager manager = new KontenplanManager(laufwerk))
						{
							// A second confirmation is asked when account numbers are already
							// assigned to this plan. Answering No stops the deletion.
							if (manager.IsKontenplanZugeordnet(plan))
							{
								if (MessageBox.Show(this, "Für den zu löschenden Kontenplan wurden bereits Kontonummern hinterlegt." + "\r\n"
														+ "Möchten Sie den Kontenplan dennoch löschen?",
									"Kontenplan löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
									return;
							}
							manager.RemoveKontenplan(plan);
							this.bindList.Remove(plan);
						}
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// Removes the binding errors for the current plan and the manual errors that
		/// KontenplanValidSettings sets on Nummer and Stellen.
		/// </summary>
		private void KontenplanClearErrors()
		{
			if (this.CurrentKontenplan != null)
			{
				this.editKontenplanControl.ClearInvalidBindingErrorsEx(this.planErrorProvider, this.CurrentKontenplan);
			}
            planErrorProvider.SetError(nummerTxt, string.Empty);
            planErrorProvider.SetError(stellenTxt, string.Empty);
		}

		private bool KontenplanValidSettings()
		{
			if (this.CurrentKontenplan == null)
			{
				return false;
			}

			KontenplanClearErrors();

			// Every check runs even after an earlier failure, so all faulty fields get their error
			// icon at once.
			bool valid = !editKontenplanControl.InvalidBindingFieldsEx(this.planErrorProvider, this.CurrentKontenplan);
			bool valid2 = true;

			// A Nummer of 0 skips the duplicate check against stored plans.
			if (this.CurrentKontenplan.Nummer != 0)
			{
				using (KontenplanManager manager = new KontenplanManager(this.laufwerk))
				{
					if (manager.ExistsKontenplanNummer(this.CurrentKontenplan))
					{
                        this.planErrorProvider.SetError(nummerTxt, "Die Nummer wird bereits verwendet.");
						valid2 = false;
					}
				}
			}
			// A digit count of 0 passes stellenTxt_Validating but is rejected here. Only a
			// positive count is then checked against existing numbers.
			if (this.CurrentKontenplan.Stellen <= 0)
            {
                this.planErrorProvider.SetError(stellenTxt, "Anzahl Stellen muss größer 0 sein.");
				valid2 = false;
            }
			else
			{
				if (kontenplanAlphaHelper != null)
				{
					string errorText;
					if (!kontenplanAlphaHelper.CanChangeAnzahlStellen(this.CurrentKontenplan.Stellen, out errorText))
					{
						this.planErrorProvider.SetError(stellenTxt, errorText);
						valid2 = false;
					}
				}
			}

			return valid && valid2;
		}
		#endregion
		#endregion

		#region Plaene bearbeiten
		private void addPlanStripBn_Click(object sender, EventArgs e)
		{
			KontenplanAdd();
		}

		private void editPlanStripBn_Click(object sender, EventArgs e)
		{
			KontenplanStartEdit();
		}

		private void editCancelPlanStripBn_Click(object sender, EventArgs e)
		{
			KontenplanEndEdit();
		}

		private void savePlanStripBn_Click(object sender, EventArgs e)
		{
			KontenplanSaveCheck(false);
		}

		private void removePlanStripBn_Click(object sender, EventArgs e)
		{
			KontenplanRemove();
		}

		private void editKontenplanControl_ReadOnlyChanged(object sender, EventArgs e)
		{
			CheckReadOnlyControls();
		}

		private void plaeneGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			// While a plan is in edit, selecting another row leaves the edit panel bound to the
			// edited plan.
			if (this.editable && this.KontenplanInEdit() == null)
			{
				this.CurrentKontenplan = this.SelectedKontenplan;
			}
		}

		private void plaeneGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (editable)
			{
				KontenplanStartEdit();
			}
			else
			{
				// In chooser mode a double-click acts like the Übernehmen button.
				this.ueberBn_Click(this.ueberBn, EventArgs.Empty);
			}
		}
		#endregion

		#region Alpha Format Grid
		private void alphaFormatGrid_MouseHoverCell(object sender, EventArgs e)
		{
			// A hand cursor marks the clickable digit cells; the header row and the area outside
			// the columns keep the default cursor.
			if (this.alphaFormatGrid.MouseRow < this.alphaFormatGrid.Rows.Fixed || this.alphaFormatGrid.MouseCol < 0)
			{
				this.alphaFormatGrid.Cursor = Cursors.Default;
				return;
			}

			this.alphaFormatGrid.Cursor = Cursors.Hand;
		}

		private void alphaFormatGrid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			if (e.Row < this.alphaFormatGrid.Rows.Fixed || e.Col < 0)
			{
				return;
			}

			if (this.CurrentKontenplan == null || this.CurrentKontenplan.Typ != KontenplanTypen.Alpha
				|| this.CurrentKontenplan.Stellen <= 0)
			{
				return;
			}

			// The description is rebuilt from the plan on every paint, and each cell shows "N" or
			// "A" for its column type.
			Kontenplan.AlphaFormatDescriptionTypes dtype
				= this.CurrentKontenplan.CreateAlphaFormatDescription().GetDescriptionType(e.Col);
			switch (dtype)
			{
				case Kontenplan.AlphaFormatDescriptionTypes.Numerisch:
					e.Text = "N";
					break;
				case Kontenplan.AlphaFormatDescriptionTypes.Alpha:
					e.Text = "A";
					break;
			}
		}

		private void alphaFormatGrid_Click(object sender, EventArgs e)
		{
			// Only data-row cells toggle; clicks on the header or outside any column are ignored.
			int row = this.alphaFormatGrid.MouseRow;
			int col = this.alphaFormatGrid.MouseCol;
			if (row < this.alphaFormatGrid.Rows.Fixed || col < 0)
			{
				return;
			}

			CheckSetAlphaFormatDescription(col);
		}

		private void alphaFormatGrid_KeyUp(object sender, KeyEventArgs e)
		{
			if (this.alphaFormatGrid.Row < this.alphaFormatGrid.Rows.Fixed || this.alphaFormatGrid.Col < 0)
			{
				return;
			}

			// Space or Enter toggles the focused cell, like a click.
			if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
			{
				CheckSetAlphaFormatDescription(this.alphaFormatGrid.Col);
			}
		}

		/// <summary>
		/// Ignored unless an alpha plan is in edit with a helper. A column flips between N and A
		/// only if the description allows it against the existing numbers; otherwise its message is
		/// shown and nothing changes.
		/// </summary>
		private void CheckSetAlphaFormatDescription(int col)
		{
			if (this.editKontenplanControl.ReadOnly)		return;

			if (this.CurrentKontenplan == null || this.CurrentKontenplan.Typ != KontenplanTypen.Alpha
				|| kontenplanAlphaHelper == null)			return;

			Kontenplan.AlphaFormatDescriptionTypes dtype
				= this.kontenplanAlphaHelper.AlphaFormatDescription.GetDescriptionType(col);
			switch (dtype)
			{
				case Kontenplan.AlphaFormatDescriptionTypes.Numerisch:
					{
						string errorText;
						if (!kontenplanAlphaHelper.AlphaFormatDescription.CanChangeDescriptionType(col,
								Kontenplan.AlphaFormatDescriptionTypes.Alpha, kontenplanAlphaHelper.ExistingKontonummern, out errorText))
						{
							MessageBox.Show(this, errorText, "Alphanum. Format Änderung",
								MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else
						{
							this.kontenplanAlphaHelper.AlphaFormatDescription.SetDescriptionType(col,
								Kontenplan.AlphaFormatDescriptionTypes.Alpha);
						}
					}
					break;
				case Kontenplan.AlphaFormatDescriptionTypes.Alpha:
					{
						string errorText;
						if (!kontenplanAlphaHelper.AlphaFormatDescription.CanChangeDescriptionType(col,
								Kontenplan.AlphaFormatDescriptionTypes.Numerisch, kontenplanAlphaHelper.ExistingKontonummern, out errorText))
						{
							MessageBox.Show(this, errorText, "Alphanum. Format Änderung",
								MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else
						{
							this.kontenplanAlphaHelper.AlphaFormatDescription.SetDescriptionType(col,
								Kontenplan.AlphaFormatDescriptionTypes.Numerisch);
						}
					}
					break;
			}

			this.alphaFormatGrid.Invalidate();
		}
		#endregion

		private void planBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			DisplayAlphaSettings();
		}

		private void planBindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
			// Also fires when a property of the same plan changes, such as Typ or Stellen, so the
			// grid follows those edits.
			DisplayAlphaSettings();
		}

		private void typAlphaBinding_Format(object sender, ConvertEventArgs e)
		{
			if (e.Value is KontenplanTypen)
			{
				// Enum to checkbox: checked exactly for Alpha.
				e.Value = ((KontenplanTypen)e.Value == KontenplanTypen.Alpha);
			}
		}

		private void typAlphaBinding_Parse(object sender, ConvertEventArgs e)
		{
			if (e.Value is bool)
			{
				// Checkbox to enum: checked gives Alpha, unchecked gives Numerisch.
				e.Value = ((bool)e.Value) ? KontenplanTypen.Alpha : KontenplanTypen.Numerisch;
			}
		}

		private void typAlphaChk_CheckedChanged(object sender, EventArgs e)
		{
			if (this.editKontenplanControl.ReadOnly || kontenplanAlphaHelper == null
					|| this.CurrentKontenplan == null)
			{
				return;
			}

			// Switching back to numeric is refused when existing numbers contain non-digits, and
			// the box is checked again. That raises this handler once more, which then takes no
			// action because the box is checked.
			if (!this.typAlphaChk.Checked && kontenplanAlphaHelper.ExistsAlphaKontonummer())
			{
				MessageBox.Show(this, "Es existieren bereits alphanumerische Kontonummern für diesen Kontenplan.",
					"Wechsel nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.typAlphaChk.Checked = true;
			}
		}

		private void stellenTxt_Validating(object sender, CancelEventArgs e)
		{
			if (this.editKontenplanControl.ReadOnly || kontenplanAlphaHelper == null
					|| this.CurrentKontenplan == null)
			{
				return;
			}

			bool errorOccured = false;
			int stellen;
			// The validation is not cancelled. Instead, on error the text is reset to the plan's
			// current Stellen, so the binding writes back the old value. For example, "-3" or "x"
			// restores the previous count.
			if (!int.TryParse(this.stellenTxt.Text, out stellen) || stellen < 0)
			{
				MessageBox.Show(this, "Keinen oder negativen numerischen Wert angegeben.",
						"Anzahl Stellen Änderung nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
				errorOccured = true;
			}
			else
			{
				string errorText;
				if (!this.kontenplanAlphaHelper.CanChangeAnzahlStellen(stellen, out errorText))
				{
					MessageBox.Show(this, errorText, "Anzahl Stellen Änderung nicht möglich",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					errorOccured = true;
				}
			}

			if (errorOccured)
				this.stellenTxt.Text = this.CurrentKontenplan.Stellen.ToString();
		}



		#region IStammChildForm Member

		public bool HasToolStrip
		{
			get { return true; }
		}

		public ToolStrip ToolStrip
		{
			get { return this.toolStrip; }
		}

		public void Reload()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// List change events are suppressed while clearing, adding and sorting, and one
				// ResetBindings in finally refreshes the grid even if loading fails. Exceptions
				// still reach the caller.
				this.bindList.RaiseListChangedEvents = false;

				Dictionary<long, Kontenplan> dict;
				using (SachkontenManager manager = new SachkontenManager(this.laufwerk))
					dict = manager.LoadKontenplaene();
				this.bindList.Clear();
				bindList.AddRange(dict.Values);

				// The rows are sorted by Nummer in ascending order.
				this.bindList.Sort(delegate(Kontenplan x, Kontenplan y)
				{
					return x.Nummer.CompareTo(y.Nummer);
				});
			}
			finally
			{
				this.bindList.RaiseListChangedEvents = true;
				this.bindList.ResetBindings();

				this.Cursor = Cursors.Default;
			}
		}
		#endregion
	}
}
