/*
 * Shows the Davon positions loaded through SachkontenManager for one laufwerk, either as a picker
 * or as an editor. In picker mode the bottom buttons put the result in SelectedBnDavonPosition and
 * close the form. In editor mode the toolbar edits a separately loaded copy of the selected
 * position. The copy is bound through davonBindingSource to the edit controls and to a second grid
 * of per-legal-form display exceptions. editDavonControl.ReadOnly marks whether a copy is in edit,
 * and saving swaps that copy into the grid's list. An optional language culture redirects the text
 * box to the position's translation dictionary.
 */
using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Common;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia.Controls;
using DrariRia.Controls.Edit;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Design {

	internal class DavonPositionenForm : PositionedForm, IStammChildForm {
		
		/// <summary>
		/// Result for the caller once the form closes: the chosen position after Übernehmen, null
		/// after Keine or Abbrechen.
		/// </summary>
		internal Vallalia.Rechnungswesen.DavonPositionen SelectedBnDavonPosition { get; private set; }

		/// <summary>
		/// Passed to every SachkontenManager, licence, authentication and culture lookup.
		/// </summary>
		private readonly string laufwerk;

		/// <summary>
		/// Fixed at construction; selects picker or editor mode for the toolbar, bottom panel,
		/// context menu, settings key and closing prompt.
		/// </summary>
		private readonly bool editable;

		/// <summary>
		/// Applied only once, after the first Reload in OnShown; 0 or an unknown Id leaves the
		/// selection unchanged.
		/// </summary>
		private readonly long firstSelectedDavonId;

		/// <summary>
		/// Backing list of davonGrid; holds the loaded positions, while edits happen on a separate
		/// copy until saved.
		/// </summary>
		private readonly Vallalia.ComponentModel.BindingListView<Vallalia.Rechnungswesen.DavonPositionen> bindList;


		/// <summary>
		/// Rows of the exception grid, rebuilt from the current position by DisplayDvRfAusnahmen.
		/// </summary>
		private readonly Vallalia.ComponentModel.BindingListView<DisplayRfAnzeigeAusnahme> bindListDvRfAusnahmen;

		/// <summary>
		/// Maps each text box whose binding gets language Parse/Format handlers to that binding, so
		/// a culture change can re-read it.
		/// </summary>
		private readonly Dictionary<ExtendedTextBoxInfoControl, Binding> languageControls;

		/// <summary>
		/// The position shown in the edit controls; setting it clears old error marks first, then
		/// rebinds, rebuilds the exception rows and recomputes read-only state in that order.
		/// </summary>
		private Vallalia.Rechnungswesen.DavonPositionen CurrentDavonPosition {
			get => this.davonBindingSource.Current as Vallalia.Rechnungswesen.DavonPositionen;
			set {
				this.DavonPositionClearErrors();
				// With null the source gets the type, so the bound controls stay bound but show no
				// object.
				if(value is null) {
					this.davonBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.DavonPositionen);
				} else {
					this.davonBindingSource.DataSource = value;
				}
				this.DisplayDvRfAusnahmen();
				this.CheckReadOnlyControls();
			}
		}

		/// <summary>
		/// The object behind the grid's cursor row, or null when no row is selected or the row
		/// holds something else.
		/// </summary>
		private Vallalia.Rechnungswesen.DavonPositionen SelectedDavonPosition {
			get {
				if(this.davonGrid.Row < 0) {
					return null;
				}
				return this.davonGrid.Rows[this.davonGrid.Row].DataSource as Vallalia.Rechnungswesen.DavonPositionen;
			}
		}

		/// <summary>
		/// Setting searches the grid rows by Id and selects the first match in the current column;
		/// no match leaves the selection as it was.
		/// </summary>
		private long SelectedDavonPositionId {
			get => this.SelectedDavonPosition is null ? 0 : this.SelectedDavonPosition.Id;
			set {
				foreach(var row in this.davonGrid.Rows.Cast<Row>()) {
					if(row.DataSource is Vallalia.Rechnungswesen.DavonPositionen davonPosition && davonPosition.Id == value) {
						this.davonGrid.Select(row.Index, this.davonGrid.Col, true);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Combo box item pairing a display text with the enum value that ValueMember writes into
		/// the bound property.
		/// </summary>
		private sealed class DisplayEnum {
			public string Bezeichnung { get; set; }

			public Enum Wert { get; set; }

			public override string ToString() => this.Bezeichnung;

			/// <summary>
			/// One item per enum value in declaration order, with the text coming from the enum's
			/// descriptive converter.
			/// </summary>
			internal static List<DisplayEnum> GetRechtsformGroessenklassen() {
				var result = new List<DisplayEnum>();
				var rechtsformGroessenConverter = new DescriptiveEnumConverter(typeof(RechtsformGroessenklassen));
				foreach(RechtsformGroessenklassen klasse in Enum.GetValues(typeof(RechtsformGroessenklassen))) {
					if(klasse == RechtsformGroessenklassen.Keine) { // Keine is this version's name of the undetermined size (Unbestimmt)
						result.Add(new DisplayEnum() { Wert = klasse, Bezeichnung = "unbestimmt" });
					} else {
						result.Add(new DisplayEnum() { Wert = klasse, Bezeichnung = rechtsformGroessenConverter.ConvertToString(klasse) });
					}
				}
				return result;
			}

			/// <summary>
			/// Three fixed choices for the BilRUG property; Default means the position applies to
			/// both kinds of Gliederung.
			/// </summary>
			internal static List<DisplayEnum> GetBooleanDefaultableBilRUG() {
				return new List<DisplayEnum>() {
					new DisplayEnum() { Wert = BooleanDefaultable.Default, Bezeichnung = "Standard (BilRUG und nicht BilRUG)" },
					new DisplayEnum() { Wert = BooleanDefaultable.True, Bezeichnung = "für BilRUG Gliederungen" },
					new DisplayEnum() { Wert = BooleanDefaultable.False, Bezeichnung = "für nicht BilRUG Gliederungen" }
				};
			}
		}

		/// <summary>
		/// Grid columns looked up by name in the constructor; the Rechtsform column is the one
		/// AdjustSizeAnzeigeAusnahmeRf stretches.
		/// </summary>
		private readonly Column colAaRfRechtsform;
		private readonly Column colAaRfAnzeige;

		/// <summary>
		/// One row of the exception grid; it stores only the legal form and reads or writes its
		/// display area straight in the position's exception dictionary, so the dictionary key is
		/// the row's identity.
		/// </summary>
		private sealed class DisplayRfAnzeigeAusnahme : INotifyPropertyChanged {
			private readonly DavonPositionen davonPosition;

			private Rechtsformen rechtsform;


			internal DisplayRfAnzeigeAusnahme(DavonPositionen davonPosition, Rechtsformen rechtsform) {
				if(davonPosition is null) {
					throw new ArgumentNullException(nameof(davonPosition));
				}
				this.davonPosition = davonPosition;
				this.rechtsform = rechtsform;
			}

			/// <summary>
			/// Changing the legal form moves the row's dictionary entry to the new key instead of
			/// creating a second entry.
			/// </summary>
			public Rechtsformen Rechtsform {
				get => this.rechtsform;
				set {
					if(this.rechtsform != value) {
						var oldRf = this.rechtsform;
						var oldAnzeige = this.Anzeige;
						this.rechtsform = value;
						// The old legal form is passed so that its entry moves to the new key
						// together with the current display area. Anzeige is read under the
						// old key before rechtsform is reassigned.
						SetInternal(oldRf, oldAnzeige);
						this.OnPropertyChanged(nameof(Rechtsform));
					}
				}
			}

			/// <summary>
			/// A legal form without an entry, such as a newly added Unbekannt row, reads as the
			/// enum default.
			/// </summary>
			public Anzeigebereiche Anzeige {
				get {
					if(this.davonPosition.GetAnzeigeAusnahmeRf().TryGetValue(this.Rechtsform, out Anzeigebereiche result)) {
						return result;
					}
					return default;
				}
				set {
					if(this.Anzeige != value) {
						SetInternal(this.Rechtsform, value);
						this.OnPropertyChanged(nameof(Anzeige));
					}
				}
			}

			/// <summary>
			/// Example: a row moved from A to B with display X removes A, then adds B=X or
			/// overwrites an existing B entry; moved to Unbekannt it only removes A. The dictionary
			/// is written back only when something changed.
			/// </summary>
			private void SetInternal(Rechtsformen oldRf, Anzeigebereiche anzeigeSet) {
				var d = this.davonPosition.GetAnzeigeAusnahmeRf();
				var shouldSave = false;
				if(oldRf != this.Rechtsform) {
					shouldSave |= d.Remove(oldRf);
				}
				// Unbekannt is never stored as a key, so a row set to it vanishes from the
				// dictionary.
				if(this.Rechtsform != Rechtsformen.Unbekannt) {
					if(anzeigeSet == Anzeigebereiche.None) { // guess: None (the enum default a row without entry shows) stands for the other version's Unbestimmt
						shouldSave |= d.Remove(this.Rechtsform);
					} else if(d.TryGetValue(this.Rechtsform, out Anzeigebereiche vorhandenAnzeigeSet)) {
						if(vorhandenAnzeigeSet != anzeigeSet) {
							d[this.Rechtsform] = anzeigeSet;
							shouldSave = true;
						}
					} else {
						d.Add(this.Rechtsform, anzeigeSet);
						shouldSave = true;
					}
				}
				if(shouldSave) {
					this.davonPosition.SetAnzeigeAusnahmeRf(d);
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// CreateBindings runs right after InitializeComponent, before any data source is assigned,
		/// so its Parse/Format handlers are in place for the first bind.
		/// </summary>
		public DavonPositionenForm(string laufwerk, bool editable, long selectedDavonId) {
			this.InitializeComponent();

			this.languageControls = new Dictionary<ExtendedTextBoxInfoControl, Binding>();

			this.CreateBindings();

			this.laufwerk = laufwerk;
			this.editable = editable;

			this.firstSelectedDavonId = selectedDavonId;

			// Grid Ebene für Rechtsformen
			var rechtsformConverter = new DescriptiveEnumConverter(typeof(Rechtsformen));

			this.colAaRfRechtsform = this.anzeigeAusnahmeRfGrid.Cols["Rechtsform"];
			// The sorted map fixes the order of the legal forms in the cell drop-down and maps
			// each enum value to its display text.
			this.colAaRfRechtsform.DataMap = new SortedDictionary<Rechtsformen, string>(new RechtsformenComparer());
			foreach(Rechtsformen rf in Enum.GetValues(typeof(Rechtsformen))) {
				this.colAaRfRechtsform.DataMap.Add(rf, rechtsformConverter.ConvertToString(rf));
			}

			// Grid Ebene für Anzeigebereiche.
			var anzeigebereichConverter = new DescriptiveEnumConverter(typeof(Anzeigebereiche));
			this.colAaRfAnzeige = this.anzeigeAusnahmeRfGrid.Cols["Anzeige"];
			this.colAaRfAnzeige.DataMap = new Dictionary<Anzeigebereiche, string>();
			foreach(Anzeigebereiche klasse in Enum.GetValues(typeof(Anzeigebereiche))) {
				this.colAaRfAnzeige.DataMap.Add(klasse, anzeigebereichConverter.ConvertToString(klasse));
			}
			// This combo binds SelectedItem, so its items are the raw enum values rather than
			// DisplayEnum entries.
			this.anzeigeCb.DataSource = Enum.GetValues(typeof(Anzeigebereiche));

			// Combobox für Rechtsformgroessenklasse, die der Anzeigebereich ab überschritten wird
			this.anzeigeAbGroesseCb.DataSource = DisplayEnum.GetRechtsformGroessenklassen();
			this.anzeigeAbGroesseCb.DisplayMember = nameof(DisplayEnum.Bezeichnung);
			this.anzeigeAbGroesseCb.ValueMember = nameof(DisplayEnum.Wert);

			// Combobox für BilRUG Position
			this.bilRUGCb.DataSource = DisplayEnum.GetBooleanDefaultableBilRUG();
			this.bilRUGCb.DisplayMember = nameof(DisplayEnum.Bezeichnung);
			this.bilRUGCb.ValueMember = nameof(DisplayEnum.Wert);

			this.bindList = new Vallalia.ComponentModel.BindingListView<Vallalia.Rechnungswesen.DavonPositionen>();
			this.davonGrid.DataSource = bindList;

			this.bindListDvRfAusnahmen = new Vallalia.ComponentModel.BindingListView<DisplayRfAnzeigeAusnahme>();
			this.anzeigeAusnahmeRfGrid.DataSource = this.bindListDvRfAusnahmen;

			// In editor mode the bottom buttons are hidden; in picker mode the toolbar and the
			// edit pane are hidden. Either way editing starts read-only, meaning no position is in
			// edit.
			this.toolStrip.Visible = editable;
			this.noneEditablePanel.Visible = !editable;
			this.splitContainer1.Panel2Collapsed = !editable;
			this.editDavonControl.ReadOnly = true;

			// The language buttons are visible only when this licence check for the laufwerk
			// returns true.
			var laenderpaket = VallaliaLizenz.IstVallaliaKanzleiLizenz(this.laufwerk);
			this.languageCultureStripSep.Visible = laenderpaket;
			this.languageCultureStripBn.Visible = laenderpaket;
			this.languageCultureAddStripBn.Visible = laenderpaket;

			this.AdjustSizeAnzeigeAusnahmeRf();
		}



		/// <summary>
		/// Separate settings keys keep the stored window placement apart for MDI, picker and editor
		/// use.
		/// </summary>
		protected internal override string SettingsSubKeyName {
			get {
				if(this.IsMdiChild) {
					return "MDIList";
				} else if(!this.editable) {
					return "List";
				} else {
					return "Edit";
				}
			}
		}


		public bool HasToolStrip {
			get { return true; }
		}

		public ToolStrip ToolStrip {
			get { return this.toolStrip; }
		}

		/// <summary>
		/// Clears and refills the list with change events off, then sorts by DavonNr. The finally
		/// block turns events back on and resets bindings, so the grid refreshes once even if
		/// loading throws.
		/// </summary>
		public void Reload() {
			try {
				this.Cursor = Cursors.WaitCursor;
				this.bindList.RaiseListChangedEvents = false;
				this.bindList.Clear();

				Dictionary<int, Vallalia.Rechnungswesen.DavonPositionen> positionen;
				using(var manager = new SachkontenManager(this.laufwerk)) {
					positionen = manager.LoadDavonPositionen();
					// Translations are loaded too, so the language picker can collect the
					// languages already in use.
					manager.LoadDavonPositionenLanguages(positionen.Values, false);
				}
				this.bindList.AddRange(positionen.Values);
				bindList.Sort((x, y) => x.DavonNr.CompareTo(y.DavonNr));
			} finally {
				this.bindList.RaiseListChangedEvents = true;
				this.bindList.ResetBindings();
				this.davonGrid.AutoSizeRows();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// The number commits on validation; the other controls commit on every change.
		/// </summary>
		private void CreateBindings() {
			((ISupportInitialize)this.davonBindingSource).BeginInit();

			this.davonNrTxt.DataBindings.Add("Text", this.davonBindingSource, "DavonNr", true, DataSourceUpdateMode.OnValidation);
			this.anzeigeCb.DataBindings.Add("SelectedItem", this.davonBindingSource, "Anzeige", true, DataSourceUpdateMode.OnPropertyChanged);
			this.languageControls.Add(this.davonTextTxt, this.davonTextTxt.DataBindings.Add("Text", this.davonBindingSource, "DavonText", false, DataSourceUpdateMode.OnPropertyChanged));
			this.anzeigeAbGroesseCb.DataBindings.Add("SelectedValue", this.davonBindingSource, "AnzeigeAbGroesse", true, DataSourceUpdateMode.OnPropertyChanged);
			this.bilRUGCb.DataBindings.Add("SelectedValue", this.davonBindingSource, "BilRUG", true, DataSourceUpdateMode.OnPropertyChanged);

			foreach(var control in this.languageControls.Keys) {
				var binding = this.languageControls[control];

				// With a culture selected, typed text goes to DavonTextLanguages under the culture
				// name, and the standard DavonText is handed back unchanged. Example: culture "en"
				// and input "x" set texte["en"]="x" and rewrite DavonText with its old value.
				binding.Parse += (sender, e) => {
					if(this.LanguageCulture is null || this.CurrentDavonPosition is null) {
						return;
					}
					if(e.DesiredType != typeof(string)) {
						return;
					}

					string standardText;
					Dictionary<string, string> texte;
					if(((Binding)sender).Control == this.davonTextTxt) {
						standardText = this.CurrentDavonPosition.DavonText;
						texte = this.CurrentDavonPosition.DavonTextLanguages;
					} else {
						// Only davonTextTxt is registered in languageControls.
						throw new ArgumentException("Unbekanntes Control");
					}

					texte[this.LanguageCulture.Name] = e.Value?.ToString() ?? string.Empty;
					e.Value = standardText;
				};

				// With a culture selected the box shows the translation, or an empty text when
				// that culture has none; without a culture the normal DavonText shows.
				binding.Format += (sender, e) => {
					if(this.LanguageCulture is null || this.CurrentDavonPosition is null) {
						return;
					}
					if(e.DesiredType != typeof(string)) {
						return;
					}

					Dictionary<string, string> texte;
					if(((Binding)sender).Control == this.davonTextTxt) {
						texte = this.CurrentDavonPosition.DavonTextLanguages;
					} else {
						throw new ArgumentException("Unbekanntes Control");
					}

					texte.TryGetValue(this.LanguageCulture.Name, out var text);
					e.Value = text ?? string.Empty;
				};
			}

			((ISupportInitialize)this.davonBindingSource).EndInit();
		}

		/// <summary>
		/// Clears every data binding, including the one carrying the language handlers, before the
		/// form is disposed.
		/// </summary>
		private void RemoveBindings() {
			this.davonNrTxt.DataBindings.Clear();
			this.anzeigeCb.DataBindings.Clear();
			this.davonTextTxt.DataBindings.Clear();
			this.anzeigeAbGroesseCb.DataBindings.Clear();
			this.bilRUGCb.DataBindings.Clear();
		}

		/// <summary>
		/// Data loading waits until the form is shown; any exception is reported and the form
		/// closes.
		/// </summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);

			try {
				// Autorisierung prüfen...
				if(AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter) {
					var account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
					if(account is null) {
						return;
					}
					AppStatWriter.Collect(this.laufwerk, 2300507, account.SBNummer, 1);
				}

				this.editDavonControl.Init(this.laufwerk);
				this.Reload();
				this.SelectedDavonPositionId = this.firstSelectedDavonId;
			} catch(Exception ex) {
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		/// <summary>
		/// In editor mode, closing with a position in edit asks to save; answering Cancel or
		/// failing validation keeps the form open.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing(e);

			if(this.editable) {
				if(!e.Cancel) {
					if(!this.DavonPositionSaveCheck(true)) {
						e.Cancel = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The number can be typed only while editing a position that has no Id yet; saved
		/// positions keep their number.
		/// </summary>
		private void CheckReadOnlyControls() {
			this.davonNrTxt.ReadOnly = this.editDavonControl.ReadOnly || (this.CurrentDavonPosition != null && this.CurrentDavonPosition.Id > 0);
		}

		/// <summary>
		/// OK with a null result, so the caller can tell "no position" apart from Abbrechen, which
		/// sets no DialogResult here.
		/// </summary>
		private void keineBn_Click(object sender, EventArgs e) {
			this.SelectedBnDavonPosition = null;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Leaves the form open with a hint when no row is selected.
		/// </summary>
		private void ueberBn_Click(object sender, EventArgs e) {
			{
				this.SelectedBnDavonPosition = this.SelectedDavonPosition;
				if(this.SelectedBnDavonPosition == null) {
					MessageBox.Show(this, "Bitte wählen Sie eine Davon-Position aus.", "Davon-Position auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				} else {
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}

		private void abbrBn_Click(object sender, EventArgs e) {
			this.SelectedBnDavonPosition = null;
			this.Close();
		}

		/// <summary>
		/// The grid's context menu opens only in editor mode.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {
			e.Cancel = !this.editable;
		}

		/// <summary>
		/// Moving focus away and back makes a text box that is still being edited validate, so its
		/// value reaches the object.
		/// </summary>
		private void cbs_SelectionChangeCommitted(object sender, EventArgs e) {
			// Focus um den noch nicht bearbeiketen Control zu verlassen
			this.davonTextTxt.Focus();
			((ComboBox)sender).Focus();
		}

		/// <summary>
		/// Setzt die Breite der ersten Spalte des Grids anAnzeigeAusnahmeRf anhand der anderen Spaltenbreite und der Breite des Grids.
		/// </summary>
		private void AdjustSizeAnzeigeAusnahmeRf() {
			// Guards calls that come before the constructor has assigned the column.
			if(this.colAaRfRechtsform is null) {
				return;
			}

			var widthAnd = 0;
			foreach(Column col in this.anzeigeAusnahmeRfGrid.Cols) {
				if(col.Index != this.colAaRfRechtsform.Index) {
					widthAnd += col.WidthDisplay;
				}
			}
			// Example: client width 229 minus the Anzeige column's 100 gives 129, which is used; a
			// width of 180 would give 80, so the minimum of 100 applies.
			if(this.anzeigeAusnahmeRfGrid.ClientRectangle.Width - widthAnd >= 100) {
				this.colAaRfRechtsform.WidthDisplay = this.anzeigeAusnahmeRfGrid.ClientRectangle.Width - widthAnd;
			} else {
				this.colAaRfRechtsform.WidthDisplay = 100;
			}
		}

		/// <summary>
		/// The new row starts as Unbekannt with no dictionary entry; it gets one only once a legal
		/// form is chosen, and until then a rebuild drops it.
		/// </summary>
		private void anzeigeAusnahmeRfAddBn_Click(object sender, EventArgs e) {
			if(this.CurrentDavonPosition is null) {
				return;
			}

			var newObject = new DisplayRfAnzeigeAusnahme(this.CurrentDavonPosition, Rechtsformen.Unbekannt);
			this.bindListDvRfAusnahmen.Add(newObject);
			// selektiere die neue Zeile im Grid
			foreach(Row r in this.anzeigeAusnahmeRfGrid.Rows) {
				if(r.DataSource == newObject) {
					this.anzeigeAusnahmeRfGrid.TopRow = r.Index;
					this.anzeigeAusnahmeRfGrid.Row = r.Index;
					break;
				}
			}
		}

		/// <summary>
		/// Removal works by setting the legal form to Unbekannt, which SetInternal turns into
		/// deleting the entry; the rebuild then drops the row.
		/// </summary>
		private void anzeigeAusnahmeRfRemoveBn_Click(object sender, EventArgs e) {
			if(this.CurrentDavonPosition is null) {
				return;
			}
			var selectedOrNull = (this.anzeigeAusnahmeRfGrid.Row < 0) ? null : this.anzeigeAusnahmeRfGrid.Rows[this.anzeigeAusnahmeRfGrid.Row].DataSource as DisplayRfAnzeigeAusnahme;
			if(selectedOrNull != null) {
				selectedOrNull.Rechtsform = Rechtsformen.Unbekannt;
				this.DisplayDvRfAusnahmen();
			}
		}

		/// <summary>
		/// Rebuilds the rows from the current position's dictionary keys, one per legal form,
		/// keeping whatever event setting the list had before.
		/// </summary>
		private void DisplayDvRfAusnahmen() {
			if(this.bindListDvRfAusnahmen is null) {
				return;
			}

			var raiseEvent = this.bindListDvRfAusnahmen.RaiseListChangedEvents;
			this.bindListDvRfAusnahmen.RaiseListChangedEvents = false;
			this.bindListDvRfAusnahmen.Clear();

			var davonPosition = this.CurrentDavonPosition;
			if(davonPosition != null) {
				var ausnahmen = davonPosition.GetAnzeigeAusnahmeRf();
				foreach(Rechtsformen rf in ausnahmen.Keys) {
					this.bindListDvRfAusnahmen.Add(new DisplayRfAnzeigeAusnahme(davonPosition, rf));
				}
			}
			this.bindListDvRfAusnahmen.RaiseListChangedEvents = raiseEvent;
			if(this.bindListDvRfAusnahmen.RaiseListChangedEvents) {
				this.bindListDvRfAusnahmen.ResetBindings();
			}
		}

		private void anzeigeAusnahmeRfGrid_SizeChanged(object sender, EventArgs e) {
			this.AdjustSizeAnzeigeAusnahmeRf();
		}

		/// <summary>
		/// Returns the position only while the edit pane is writable, which is this form's sign
		/// that an edit is running.
		/// </summary>
		private DavonPositionen DavonPositionInEdit() {
			if(this.editDavonControl.ReadOnly) {
				return null;
			}
			return this.CurrentDavonPosition;
		}

		/// <summary>
		/// Any running edit must be saved or discarded before a blank position starts.
		/// </summary>
		private void DavonPositionAdd() {
			if(this.DavonPositionSaveCheck(true)) {
				this.DavonPositionStartEdit(new Vallalia.Rechnungswesen.DavonPositionen());
			}
		}

		/// <summary>
		/// Loads a fresh copy by Id, so edits stay off the grid's object until saved; a null result
		/// leaves the pane read-only.
		/// </summary>
		private void DavonPositionStartEdit() {
			if(this.SelectedDavonPosition != null && this.DavonPositionSaveCheck(true)) {
				try {
					using(var manager = new SachkontenManager(this.laufwerk)) {
						var davon = manager.LoadDavonPosition(this.SelectedDavonPosition.Id);
						if(davon != null) {
							manager.LoadDavonPositionenLanguages(new[] { davon }, false);
						}
						this.DavonPositionStartEdit(davon);
					}
				} catch(Exception ex) {
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// The single place that switches between viewing and editing.
		/// </summary>
		private void DavonPositionStartEdit(Vallalia.Rechnungswesen.DavonPositionen davon) {
			this.CurrentDavonPosition = davon;
			this.editDavonControl.ReadOnly = (davon == null);
		}

		/// <summary>
		/// Returns true when the caller may go on. Nothing in edit gives true; Cancel gives false;
		/// No discards the edit and gives true; Yes or the save button without a prompt validates
		/// and saves.
		/// </summary>
		private bool DavonPositionSaveCheck(bool asktForSave) {
			var davon = this.DavonPositionInEdit();
			if(davon is null) {
				return true;
			}

			if(asktForSave) {
				this.Activate();
				switch(MessageBox.Show(this, "Möchten Sie die Änderungen an der Davon-Position speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
					case DialogResult.Cancel:
						return false;

					case DialogResult.No:
						this.DavonPositionEndEdit();
						return true;
				}
			}

			try {
				// Focusing both text boxes forces validation of the number box, whose binding
				// commits only on validation.
				this.davonTextTxt.Focus();
				this.davonNrTxt.Focus();

				if(!this.DavonPositionValidSettings()) {
					MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				// Recorded before saving, because the save may give the object an Id.
				var newDavon = davon.Id == 0;
				using(var manager = new SachkontenManager(this.laufwerk)) {
					manager.SaveDavonPosition(davon);
				}
				if(newDavon) {
					this.bindList.Add(davon);
				} else {
					// An existing position is swapped at the same index for the edited copy, so
					// the grid order stays the same.
					Vallalia.Rechnungswesen.DavonPositionen vorhAenderung = null;
					foreach(var vorhanden in this.bindList) {
						if(vorhanden.Id == davon.Id) {
							vorhAenderung = vorhanden;
							break;
						}
					}
					var idx = this.bindList.IndexOf(vorhAenderung);
					this.bindList.Insert(idx, davon);
					this.bindList.Remove(vorhAenderung);
				}
				// Selecting happens while the copy is still in edit, so the selection handler does
				// not rebind. EndEdit then clears the pane to null.
				this.SelectedDavonPositionId = davon.Id;
				this.DavonPositionEndEdit();
				return true;
			} catch(Exception ex) {
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		private void DavonPositionEndEdit() {
			if(this.DavonPositionInEdit() != null) {
				try {
					this.DavonPositionStartEdit(null);
				} catch(Exception ex) {
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// Refused while an edit runs, so the record being edited cannot be deleted under it.
		/// </summary>
		private void DavonPositionRemove() {
			if(this.DavonPositionInEdit() != null) {
				MessageBox.Show(this, "Es befindet sich zur Zeit eine Davon-Position in Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung", "Davon-Position in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			var selected = this.SelectedDavonPosition;
			if(selected != null) {
				try {
					if(MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", selected.DavonText), "Davon-Position löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						using(var manager = new SachkontenManager(this.laufwerk)) {
							// Removed from the list only after the manager call returns; an
							// exception skips this and is shown.
							manager.RemoveDavonPosition(selected);
							this.bindList.Remove(selected);
						}
					}
				} catch(Exception ex) {
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// Clears the marks the edit control set for the current object and the number box's own
		/// duplicate mark.
		/// </summary>
		private void DavonPositionClearErrors() {
			if(this.CurrentDavonPosition != null) {
				this.editDavonControl.ClearInvalidBindingErrorsEx(this.davonErrorProvider, this.CurrentDavonPosition);
			}
			this.davonErrorProvider.SetError(this.davonNrTxt, string.Empty);
		}

		/// <summary>
		/// Both checks always run, so field errors and a duplicate number can show together. A
		/// DavonNr of 0 skips the duplicate check.
		/// </summary>
		private bool DavonPositionValidSettings() {
			if(this.CurrentDavonPosition is null) {
				return false;
			}

			this.DavonPositionClearErrors();

			var valid = !this.editDavonControl.InvalidBindingFieldsEx(this.davonErrorProvider, this.CurrentDavonPosition);

			var davonNrValid = true;
			if(this.CurrentDavonPosition.DavonNr != 0) {
				using(var manager = new SachkontenManager(this.laufwerk)) {
					if(manager.ExistsDavonPositionNummer(this.CurrentDavonPosition)) {
						this.davonErrorProvider.SetError(this.davonNrTxt, "Die Nummer wird bereits verwendet.");
						davonNrValid = false;
					}
				}
			}

			return valid && davonNrValid;
		}

		private void addDavonStripBn_Click(object sender, EventArgs e) {
			this.DavonPositionAdd();
		}

		private void editDavonStripBn_Click(object sender, EventArgs e) {
			this.DavonPositionStartEdit();
		}

		private void editCancelDavonStripBn_Click(object sender, EventArgs e) {
			this.DavonPositionEndEdit();
		}

		/// <summary>
		/// Saves without the Yes/No/Cancel prompt.
		/// </summary>
		private void saveDavonStripBn_Click(object sender, EventArgs e) {
			this.DavonPositionSaveCheck(false);
		}

		private void removeDavonStripBn_Click(object sender, EventArgs e) {
			this.DavonPositionRemove();
		}

		/// <summary>
		/// Nachgeschaltete Textsprache
		/// </summary>
		private CultureInfo LanguageCulture {
			get => this.languageCulture;
			// Re-reading each binding reruns Format, so the text box switches between the standard
			// text and the translation. InfoText labels the box with the language.
			set {
				if(this.languageCulture != value) {
					this.languageCulture = value;
					if(this.languageControls != null) {
						foreach(var control in this.languageControls.Keys) {
							control.InfoText = value?.DisplayName ?? string.Empty;
							this.languageControls[control].ReadValue();
						}
						this.languageCultureStripBn.Text = "Sprache: " + (this.languageCulture?.DisplayName ?? "Standard");
						this.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Null means the standard text is edited.
		/// </summary>
		private CultureInfo languageCulture;

		/// <summary>
		/// Nachgeschaltete Textsprache auswählen - Bearbeiten des Textes der Davonposition in einer Fremdsprache
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void languageCultureStripBn_Click(object sender, EventArgs e) {
			var davon = this.DavonPositionInEdit();


			// Collects the language names from every listed position, the copy in edit and the
			// current culture, ignoring case, as the candidates for the dialog.
			var languagesUnion = this.bindList.SelectMany(x => x.DavonTextLanguages.Keys);
			var langs = languagesUnion.Union((IEnumerable<string>)davon?.DavonTextLanguages.Keys ?? Array.Empty<string>()).Union(this.LanguageCulture != null ? new[] { this.LanguageCulture.Name } : Array.Empty<string>()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			var cinfo = Vallalia.Rechnungswesen.GliederungCalculator.GetCulturesUsable(this.laufwerk, langs);

			// No usable culture for these names ends with a hint instead of an empty dialog.
			if(cinfo.Count == 0) {
				MessageBox.Show(this, "Es sind keine Sprachen hinterlegt.", "Keine Sprachen hinterlegt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			using(var dialog = new CultureInfoDialog(cinfo.Values, this.LanguageCulture, true)) {
				if(dialog.ShowDialog(this) == DialogResult.OK) {
					this.LanguageCulture = dialog.Selected;
				}
			}
		}

		/// <summary>
		/// Nachgeschaltete Textsprache anlegen - Bearbeiten des Textes der Davonposition in einer Fremdsprache
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void languageCultureAddStripBn_Click(object sender, EventArgs e) {
			// Offers the neutral cultures. An empty translation is added only to a copy in edit
			// and only if that language is missing, but the culture is switched either way.
			using(var cultures = new CultureInfoDialog(Gliederung.GetCulturesNeutral().Values, null, false)) {

				if(cultures.ShowDialog(this) == DialogResult.OK) {
					var davon = this.DavonPositionInEdit();
					if(davon != null && !davon.DavonTextLanguages.ContainsKey(cultures.Selected.Name)) {
						davon.DavonTextLanguages.Add(cultures.Selected.Name, string.Empty);
					}

					this.LanguageCulture = cultures.Selected;
				}
			}
		}

		private void editDavonControl_ReadOnlyChanged(object sender, EventArgs e) {
			this.CheckReadOnlyControls();
		}

		/// <summary>
		/// Outside an edit the pane follows the grid selection as a preview; during an edit the
		/// selection does not replace the copy.
		/// </summary>
		private void davonGrid_AfterSelChange(object sender, RangeEventArgs e) {
			if(this.editable && this.DavonPositionInEdit() == null) {
				this.CurrentDavonPosition = this.SelectedDavonPosition;
			}

		}

        /// <summary>
        /// In picker mode a double click acts like Übernehmen.
        /// </summary>
        private void davonGrid_MouseDoubleClick(object sender, MouseEventArgs e) {
			if(this.editable) {
				this.DavonPositionStartEdit();
			} else {
				ueberBn_Click(this.ueberBn, EventArgs.Empty);
			}
        }

        /// <summary>
        /// Bindings go first, then the designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
			if(disposing) {
				this.RemoveBindings();
			}
			if(disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;
		private Panel noneEditablePanel;
		private Button keineBn;
		private Button ueberBn;
		private Button abbrBn;
		private SplitContainer splitContainer1;
		private Vallalia.Common.Controls.ProfessionalFlexGrid davonGrid;
		private Vallalia.Common.Controls.ToolStripEx toolStrip;
		private ToolStripButton addDavonStripBn;
		private ToolStripButton editDavonStripBn;
		private ToolStripButton editCancelDavonStripBn;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton saveDavonStripBn;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton removeDavonStripBn;
		private EditBaseControl editDavonControl;
		private Label davonTextLb;
		private ExtendedTextBoxInfoControl davonTextTxt;
		private Label davonNrLb;
		private TextBox davonNrTxt;
		private BindingSource davonBindingSource;
		private ErrorProvider davonErrorProvider;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem neueDavonAnlegenToolStripMenuItem;
		private ToolStripMenuItem davonBearbeitenToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem davonEntfernenToolStripMenuItem;
		private Label anzeigeLb;
		private ComboBox anzeigeCb;
		private Label anzeigeAbGroesseLb;
		private ComboBox anzeigeAbGroesseCb;
		private Label bilRUGLb;
		private ComboBox bilRUGCb;
		private Vallalia.Common.Controls.ProfessionalFlexGrid anzeigeAusnahmeRfGrid;
		private Label anzeigeAusnahmeRfLb;
		private Button anzeigeAusnahmeRfRemoveBn;
		private Button anzeigeAusnahmeRfAddBn;
		private ToolStripSeparator languageCultureStripSep;
		private ToolStripButton languageCultureStripBn;
		private ToolStripButton languageCultureAddStripBn;

		/// <summary>
		/// Designer layout: bottom picker panel, splitter with the list grid and edit pane,
		/// toolbar, binding source and error provider. Event wiring here connects the handlers
		/// above.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			var resources = new ComponentResourceManager(typeof(DavonPositionenForm));
			this.noneEditablePanel = new Panel();
			this.keineBn = new Button();
			this.ueberBn = new Button();
			this.abbrBn = new Button();
			this.splitContainer1 = new SplitContainer();
			this.davonGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			this.neueDavonAnlegenToolStripMenuItem = new ToolStripMenuItem();
			this.davonBearbeitenToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.davonEntfernenToolStripMenuItem = new ToolStripMenuItem();
			this.editDavonControl = new EditBaseControl();
			this.anzeigeAusnahmeRfRemoveBn = new Button();
			this.anzeigeAusnahmeRfAddBn = new Button();
			this.anzeigeAusnahmeRfGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.anzeigeAusnahmeRfLb = new Label();
			this.bilRUGLb = new Label();
			this.bilRUGCb = new ComboBox();
			this.anzeigeAbGroesseLb = new Label();
			this.anzeigeAbGroesseCb = new ComboBox();
			this.anzeigeLb = new Label();
			this.anzeigeCb = new ComboBox();
			this.davonTextLb = new Label();
			this.davonTextTxt = new ExtendedTextBoxInfoControl();
			this.davonNrLb = new Label();
			this.davonNrTxt = new TextBox();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.addDavonStripBn = new ToolStripButton();
			this.editDavonStripBn = new ToolStripButton();
			this.editCancelDavonStripBn = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.saveDavonStripBn = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.removeDavonStripBn = new ToolStripButton();
			this.languageCultureStripSep = new ToolStripSeparator();
			this.languageCultureStripBn = new ToolStripButton();
			this.languageCultureAddStripBn = new ToolStripButton();
			this.davonBindingSource = new BindingSource(this.components);
			this.davonErrorProvider = new ErrorProvider(this.components);
			this.noneEditablePanel.SuspendLayout();
			((ISupportInitialize)this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((ISupportInitialize)this.davonGrid).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.editDavonControl.SuspendLayout();
			((ISupportInitialize)this.anzeigeAusnahmeRfGrid).BeginInit();
			this.toolStrip.SuspendLayout();
			((ISupportInitialize)this.davonBindingSource).BeginInit();
			((ISupportInitialize)this.davonErrorProvider).BeginInit();
			this.SuspendLayout();
			// 
			// noneEditablePanel
			// 
			this.noneEditablePanel.Controls.Add(this.keineBn);
			this.noneEditablePanel.Controls.Add(this.ueberBn);
			this.noneEditablePanel.Controls.Add(this.abbrBn);
			this.noneEditablePanel.Dock = DockStyle.Bottom;
			this.noneEditablePanel.Location = new Point(0, 426);
			this.noneEditablePanel.Name = "noneEditablePanel";
			this.noneEditablePanel.Size = new Size(676, 43);
			this.noneEditablePanel.TabIndex = 2;
			// 
			// keineBn
			// 
			this.keineBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.keineBn.Location = new Point(382, 6);
			this.keineBn.Name = "keineBn";
			this.keineBn.Size = new Size(75, 23);
			this.keineBn.TabIndex = 0;
			this.keineBn.Text = "Keine";
			this.keineBn.UseVisualStyleBackColor = true;
			this.keineBn.Click += new EventHandler(this.keineBn_Click);
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.ueberBn.Location = new Point(490, 6);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new Size(93, 23);
			this.ueberBn.TabIndex = 1;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.abbrBn.Location = new Point(589, 6);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new Size(75, 23);
			this.abbrBn.TabIndex = 2;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel1;
			this.splitContainer1.Location = new Point(0, 25);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.davonGrid);
			this.splitContainer1.Panel2.Controls.Add(this.editDavonControl);
			this.splitContainer1.Size = new Size(676, 401);
			this.splitContainer1.SplitterDistance = 262;
			this.splitContainer1.TabIndex = 1;
			// 
			// davonGrid
			// 
			this.davonGrid.AllowDragging = AllowDraggingEnum.None;
			this.davonGrid.AllowEditing = false;
			this.davonGrid.AllowSorting = AllowSortingEnum.None;
			this.davonGrid.AutoGenerateColumns = false;
			this.davonGrid.AutoResize = false;
			this.davonGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:50;Name:\"DavonNr\";Caption:\"Nummer\";AllowEditing:False;}\t1{Width:125;Name:\"DavonText\";Caption:\"Text\";AllowEditing:False;}\t";
			this.davonGrid.ContextMenuStrip = this.contextMenuStrip;
			this.davonGrid.Dock = DockStyle.Fill;
			this.davonGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.davonGrid.ExtendLastCol = true;
			this.davonGrid.Location = new Point(0, 0);
			this.davonGrid.Name = "davonGrid";
			this.davonGrid.ReselectWithRightMouse = true;
			this.davonGrid.Rows.Count = 1;
			this.davonGrid.Rows.DefaultSize = 17;
			this.davonGrid.SelectionMode = SelectionModeEnum.Row;
			this.davonGrid.Size = new Size(262, 401);
			this.davonGrid.StyleInfo = resources.GetString("davonGrid.StyleInfo");
			this.davonGrid.TabIndex = 0;
			this.davonGrid.AfterSelChange += new RangeEventHandler(this.davonGrid_AfterSelChange);
			this.davonGrid.MouseDoubleClick += new MouseEventHandler(this.davonGrid_MouseDoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.neueDavonAnlegenToolStripMenuItem,
				this.davonBearbeitenToolStripMenuItem,
				this.toolStripSeparator3,
				this.davonEntfernenToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new Size(233, 76);
			this.contextMenuStrip.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// neueDavonAnlegenToolStripMenuItem
			// 
			this.neueDavonAnlegenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
			this.neueDavonAnlegenToolStripMenuItem.Name = "neueDavonAnlegenToolStripMenuItem";
			this.neueDavonAnlegenToolStripMenuItem.Size = new Size(232, 22);
			this.neueDavonAnlegenToolStripMenuItem.Text = "Neue Davon-Position anlegen";
			this.neueDavonAnlegenToolStripMenuItem.Click += new EventHandler(this.addDavonStripBn_Click);
			// 
			// davonBearbeitenToolStripMenuItem
			// 
			this.davonBearbeitenToolStripMenuItem.Image = Vallalia.Properties.Resources.doc_edit;
			this.davonBearbeitenToolStripMenuItem.Name = "davonBearbeitenToolStripMenuItem";
			this.davonBearbeitenToolStripMenuItem.Size = new Size(232, 22);
			this.davonBearbeitenToolStripMenuItem.Text = "Davon-Position bearbeiten";
			this.davonBearbeitenToolStripMenuItem.Click += new EventHandler(this.editDavonStripBn_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(229, 6);
			// 
			// davonEntfernenToolStripMenuItem
			// 
			this.davonEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
			this.davonEntfernenToolStripMenuItem.Name = "davonEntfernenToolStripMenuItem";
			this.davonEntfernenToolStripMenuItem.Size = new Size(232, 22);
			this.davonEntfernenToolStripMenuItem.Text = "Davon-Position entfernen";
			this.davonEntfernenToolStripMenuItem.Click += new EventHandler(this.removeDavonStripBn_Click);
			// 
			// editDavonControl
			// 
			this.editDavonControl.Controls.Add(this.anzeigeAusnahmeRfRemoveBn);
			this.editDavonControl.Controls.Add(this.anzeigeAusnahmeRfAddBn);
			this.editDavonControl.Controls.Add(this.anzeigeAusnahmeRfGrid);
			this.editDavonControl.Controls.Add(this.anzeigeAusnahmeRfLb);
			this.editDavonControl.Controls.Add(this.bilRUGLb);
			this.editDavonControl.Controls.Add(this.bilRUGCb);
			this.editDavonControl.Controls.Add(this.anzeigeAbGroesseLb);
			this.editDavonControl.Controls.Add(this.anzeigeAbGroesseCb);
			this.editDavonControl.Controls.Add(this.anzeigeLb);
			this.editDavonControl.Controls.Add(this.anzeigeCb);
			this.editDavonControl.Controls.Add(this.davonTextLb);
			this.editDavonControl.Controls.Add(this.davonTextTxt);
			this.editDavonControl.Controls.Add(this.davonNrLb);
			this.editDavonControl.Controls.Add(this.davonNrTxt);
			this.editDavonControl.Dock = DockStyle.Fill;
			this.editDavonControl.Headline = false;
			this.editDavonControl.Location = new Point(0, 0);
			this.editDavonControl.Name = "editDavonControl";
			this.editDavonControl.Size = new Size(410, 401);
			this.editDavonControl.TabIndex = 0;
			this.editDavonControl.Text = "editBaseControl1";
			this.editDavonControl.ReadOnlyChanged += new EventHandler(this.editDavonControl_ReadOnlyChanged);
			// 
			// anzeigeAusnahmeRfRemoveBn
			// 
			this.anzeigeAusnahmeRfRemoveBn.Location = new Point(323, 319);
			this.anzeigeAusnahmeRfRemoveBn.Name = "anzeigeAusnahmeRfRemoveBn";
			this.anzeigeAusnahmeRfRemoveBn.Size = new Size(75, 23);
			this.anzeigeAusnahmeRfRemoveBn.TabIndex = 9;
			this.anzeigeAusnahmeRfRemoveBn.Text = "Löschen";
			this.anzeigeAusnahmeRfRemoveBn.UseVisualStyleBackColor = true;
			this.anzeigeAusnahmeRfRemoveBn.Click += new EventHandler(this.anzeigeAusnahmeRfRemoveBn_Click);
			// 
			// anzeigeAusnahmeRfAddBn
			// 
			this.anzeigeAusnahmeRfAddBn.Location = new Point(242, 319);
			this.anzeigeAusnahmeRfAddBn.Name = "anzeigeAusnahmeRfAddBn";
			this.anzeigeAusnahmeRfAddBn.Size = new Size(75, 23);
			this.anzeigeAusnahmeRfAddBn.TabIndex = 8;
			this.anzeigeAusnahmeRfAddBn.Text = "Hinzufügen";
			this.anzeigeAusnahmeRfAddBn.UseVisualStyleBackColor = true;
			this.anzeigeAusnahmeRfAddBn.Click += new EventHandler(this.anzeigeAusnahmeRfAddBn_Click);
			// 
			// anzeigeAusnahmeRfGrid
			// 
			this.anzeigeAusnahmeRfGrid.AllowDragging = AllowDraggingEnum.None;
			this.anzeigeAusnahmeRfGrid.AllowSorting = AllowSortingEnum.None;
			this.anzeigeAusnahmeRfGrid.AutoGenerateColumns = false;
			this.anzeigeAusnahmeRfGrid.AutoResize = false;
			this.anzeigeAusnahmeRfGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:100;Name:\"Rechtsform\";Caption:\"Rechtsform\";}\t1{Width:100;Name:\"Anzeige\";Caption:\"Anzeigen in\";}\t";
			this.anzeigeAusnahmeRfGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.anzeigeAusnahmeRfGrid.Location = new Point(169, 142);
			this.anzeigeAusnahmeRfGrid.Name = "anzeigeAusnahmeRfGrid";
			this.anzeigeAusnahmeRfGrid.Rows.Count = 1;
			this.anzeigeAusnahmeRfGrid.Rows.DefaultSize = 17;
			this.anzeigeAusnahmeRfGrid.SelectionMode = SelectionModeEnum.Row;
			this.anzeigeAusnahmeRfGrid.Size = new Size(229, 171);
			this.anzeigeAusnahmeRfGrid.StyleInfo = resources.GetString("anzeigeAusnahmeRfGrid.StyleInfo");
			this.anzeigeAusnahmeRfGrid.TabIndex = 7;
			this.anzeigeAusnahmeRfGrid.SizeChanged += new EventHandler(this.anzeigeAusnahmeRfGrid_SizeChanged);
			// 
			// anzeigeAusnahmeRfLb
			// 
			this.anzeigeAusnahmeRfLb.AutoSize = true;
			this.anzeigeAusnahmeRfLb.Location = new Point(3, 145);
			this.anzeigeAusnahmeRfLb.Name = "anzeigeAusnahmeRfLb";
			this.anzeigeAusnahmeRfLb.Size = new Size(139, 13);
			this.anzeigeAusnahmeRfLb.TabIndex = 6;
			this.anzeigeAusnahmeRfLb.Text = "Anzeigebereich Ausnahmen";
			// 
			// bilRUGLb
			// 
			this.bilRUGLb.AutoSize = true;
			this.bilRUGLb.Location = new Point(3, 377);
			this.bilRUGLb.Name = "bilRUGLb";
			this.bilRUGLb.Size = new Size(84, 13);
			this.bilRUGLb.TabIndex = 12;
			this.bilRUGLb.Text = "BilRUG Ausweis";
			// 
			// bilRUGCb
			// 
			this.bilRUGCb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.bilRUGCb.FormattingEnabled = true;
			this.bilRUGCb.Location = new Point(169, 374);
			this.bilRUGCb.Name = "bilRUGCb";
			this.bilRUGCb.Size = new Size(229, 21);
			this.bilRUGCb.TabIndex = 13;
			this.bilRUGCb.SelectionChangeCommitted += new EventHandler(this.cbs_SelectionChangeCommitted);
			// 
			// anzeigeAbGroesseLb
			// 
			this.anzeigeAbGroesseLb.AutoSize = true;
			this.anzeigeAbGroesseLb.Location = new Point(3, 350);
			this.anzeigeAbGroesseLb.Name = "anzeigeAbGroesseLb";
			this.anzeigeAbGroesseLb.Size = new Size(160, 13);
			this.anzeigeAbGroesseLb.TabIndex = 10;
			this.anzeigeAbGroesseLb.Text = "Ausweis ab Unternehmensgröße";
			// 
			// anzeigeAbGroesseCb
			// 
			this.anzeigeAbGroesseCb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.anzeigeAbGroesseCb.FormattingEnabled = true;
			this.anzeigeAbGroesseCb.Location = new Point(169, 347);
			this.anzeigeAbGroesseCb.Name = "anzeigeAbGroesseCb";
			this.anzeigeAbGroesseCb.Size = new Size(229, 21);
			this.anzeigeAbGroesseCb.TabIndex = 11;
			this.anzeigeAbGroesseCb.SelectionChangeCommitted += new EventHandler(this.cbs_SelectionChangeCommitted);
			// 
			// anzeigeLb
			// 
			this.anzeigeLb.AutoSize = true;
			this.anzeigeLb.Location = new Point(3, 118);
			this.anzeigeLb.Name = "anzeigeLb";
			this.anzeigeLb.Size = new Size(80, 13);
			this.anzeigeLb.TabIndex = 4;
			this.anzeigeLb.Text = "Anzeigebereich";
			// 
			// anzeigeCb
			// 
			this.anzeigeCb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.anzeigeCb.FormattingEnabled = true;
			this.anzeigeCb.Location = new Point(169, 115);
			this.anzeigeCb.Name = "anzeigeCb";
			this.anzeigeCb.Size = new Size(229, 21);
			this.anzeigeCb.TabIndex = 5;
			this.anzeigeCb.SelectionChangeCommitted += new EventHandler(this.cbs_SelectionChangeCommitted);
			// 
			// davonTextLb
			// 
			this.davonTextLb.AutoSize = true;
			this.davonTextLb.Location = new Point(3, 32);
			this.davonTextLb.Name = "davonTextLb";
			this.davonTextLb.Size = new Size(28, 13);
			this.davonTextLb.TabIndex = 2;
			this.davonTextLb.Text = "Text";
			// 
			// davonTextTxt
			// 
			this.davonErrorProvider.SetIconAlignment(this.davonTextTxt, ErrorIconAlignment.MiddleLeft);
			this.davonTextTxt.InfoText = null;
			this.davonTextTxt.Location = new Point(169, 29);
			this.davonTextTxt.Multiline = true;
			this.davonTextTxt.Name = "davonTextTxt";
			this.davonTextTxt.Size = new Size(229, 80);
			this.davonTextTxt.TabIndex = 3;
			// 
			// davonNrLb
			// 
			this.davonNrLb.AutoSize = true;
			this.davonNrLb.Location = new Point(3, 6);
			this.davonNrLb.Name = "davonNrLb";
			this.davonNrLb.Size = new Size(46, 13);
			this.davonNrLb.TabIndex = 0;
			this.davonNrLb.Text = "Nummer";
			// 
			// davonNrTxt
			// 
			this.davonErrorProvider.SetIconAlignment(this.davonNrTxt, ErrorIconAlignment.MiddleLeft);
			this.davonNrTxt.Location = new Point(169, 3);
			this.davonNrTxt.Name = "davonNrTxt";
			this.davonNrTxt.Size = new Size(229, 20);
			this.davonNrTxt.TabIndex = 1;
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.addDavonStripBn,
				this.editDavonStripBn,
				this.editCancelDavonStripBn,
				this.toolStripSeparator1,
				this.saveDavonStripBn,
				this.toolStripSeparator2,
				this.removeDavonStripBn,
				this.languageCultureStripSep,
				this.languageCultureStripBn,
				this.languageCultureAddStripBn});
			this.toolStrip.Location = new Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new Size(676, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addDavonStripBn
			// 
			this.addDavonStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.addDavonStripBn.Image = Vallalia.Properties.Resources.NewDocument;
			this.addDavonStripBn.ImageTransparentColor = Color.Magenta;
			this.addDavonStripBn.Name = "addDavonStripBn";
			this.addDavonStripBn.Size = new Size(23, 22);
			this.addDavonStripBn.Text = "Neue Davon-Position anlegen";
			this.addDavonStripBn.Click += new EventHandler(this.addDavonStripBn_Click);
			// 
			// editDavonStripBn
			// 
			this.editDavonStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.editDavonStripBn.Image = Vallalia.Properties.Resources.doc_edit;
			this.editDavonStripBn.ImageTransparentColor = Color.Magenta;
			this.editDavonStripBn.Name = "editDavonStripBn";
			this.editDavonStripBn.Size = new Size(23, 22);
			this.editDavonStripBn.Text = "Davon-Position bearbeiten";
			this.editDavonStripBn.Click += new EventHandler(this.editDavonStripBn_Click);
			// 
			// editCancelDavonStripBn
			// 
			this.editCancelDavonStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.editCancelDavonStripBn.Image = Vallalia.Properties.Resources.doc_editCancel;
			this.editCancelDavonStripBn.ImageTransparentColor = Color.Magenta;
			this.editCancelDavonStripBn.Name = "editCancelDavonStripBn";
			this.editCancelDavonStripBn.Size = new Size(23, 22);
			this.editCancelDavonStripBn.Text = "Die aktuelle Bearbeitung abbrechen";
			this.editCancelDavonStripBn.Click += new EventHandler(this.editCancelDavonStripBn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			// 
			// saveDavonStripBn
			// 
			this.saveDavonStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.saveDavonStripBn.Image = Vallalia.Properties.Resources.doc_save;
			this.saveDavonStripBn.ImageTransparentColor = Color.Magenta;
			this.saveDavonStripBn.Name = "saveDavonStripBn";
			this.saveDavonStripBn.Size = new Size(23, 22);
			this.saveDavonStripBn.Text = "Änderungen speichern";
			this.saveDavonStripBn.Click += new EventHandler(this.saveDavonStripBn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(6, 25);
			// 
			// removeDavonStripBn
			// 
			this.removeDavonStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.removeDavonStripBn.Image = Vallalia.Properties.Resources.Delete;
			this.removeDavonStripBn.ImageTransparentColor = Color.Magenta;
			this.removeDavonStripBn.Name = "removeDavonStripBn";
			this.removeDavonStripBn.Size = new Size(23, 22);
			this.removeDavonStripBn.Text = "Ausgewählte Davon-Position löschen";
			this.removeDavonStripBn.Click += new EventHandler(this.removeDavonStripBn_Click);
			// 
			// languageCultureStripSep
			// 
			this.languageCultureStripSep.Name = "languageCultureStripSep";
			this.languageCultureStripSep.Size = new Size(6, 25);
			// 
			// languageCultureStripBn
			// 
			this.languageCultureStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.languageCultureStripBn.Image = (Image)resources.GetObject("languageCultureStripBn.Image");
			this.languageCultureStripBn.ImageTransparentColor = Color.Magenta;
			this.languageCultureStripBn.Name = "languageCultureStripBn";
			this.languageCultureStripBn.Size = new Size(106, 22);
			this.languageCultureStripBn.Text = "Sprache: Standard";
			this.languageCultureStripBn.ToolTipText = "Fremdsprache auswählen - Bearbeiten des Textes einer Davon-Position in einer Fremdsprache";
			this.languageCultureStripBn.Click += new EventHandler(this.languageCultureStripBn_Click);
			// 
			// languageCultureAddStripBn
			// 
			this.languageCultureAddStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.languageCultureAddStripBn.Image = Vallalia.Properties.Resources.NewDocument;
			this.languageCultureAddStripBn.ImageTransparentColor = Color.Magenta;
			this.languageCultureAddStripBn.Name = "languageCultureAddStripBn";
			this.languageCultureAddStripBn.Size = new Size(23, 22);
			this.languageCultureAddStripBn.Text = "toolStripButton1";
			this.languageCultureAddStripBn.ToolTipText = "Fremdsprache anlegen - Bearbeiten des Textes einer Davon-Position in einer Fremdsprache";
			this.languageCultureAddStripBn.Click += new EventHandler(this.languageCultureAddStripBn_Click);
			// 
			// davonBindingSource
			// 
			this.davonBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.DavonPositionen);
			// 
			// davonErrorProvider
			// 
			this.davonErrorProvider.ContainerControl = this;
			// 
			// DavonPositionenForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(676, 469);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.noneEditablePanel);
			this.Name = "DavonPositionenForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Davon-Positionen";
			this.noneEditablePanel.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((ISupportInitialize)this.davonGrid).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.editDavonControl.ResumeLayout(false);
			this.editDavonControl.PerformLayout();
			((ISupportInitialize)this.anzeigeAusnahmeRfGrid).EndInit();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((ISupportInitialize)this.davonBindingSource).EndInit();
			((ISupportInitialize)this.davonErrorProvider).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
