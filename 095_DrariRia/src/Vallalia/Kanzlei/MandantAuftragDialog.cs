/*
 * Edits one client order in a modal dialog, covering its standard order, client, dates, interval
 * and user-defined field values, and saves them in one database transaction. The constructor
 * validates its arguments and fills the audit text boxes. OnShown then binds the order and builds
 * the field list, so the data binding starts only once the form is visible. Choosing a standard
 * order clears the cached client list, may clear the client, and rebuilds the allowed intervals.
 * Clients and sub-orders are loaded lazily through ManagerPool or UnterAuftragManager on the drive
 * path given to the constructor. Save checks every field value's IDataErrorInfo.Error before it
 * writes anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Data;
using DrariRia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Dialog zum Bearbeiten von Mandantenaufträgen.
	/// </summary>
	public partial class MandantAuftragDialog : Vallalia.Common.PositionedForm
	{
		/// <summary>
		/// The order being edited; controls are bound to it through auftragBindingSource, so edits
		/// change this object directly.
		/// </summary>
		private readonly MandantAuftrag auftrag;
		/// <summary>
		/// Supplies the standard orders, the field definitions and the user lookup; the dialog only
		/// reads from it.
		/// </summary>
		private readonly MandantAuftragCollection auftragCol;
		/// <summary>
		/// Every client read from the drive, loaded once on the first EnsureMandanten call and kept
		/// for the dialog's lifetime.
		/// </summary>
		private List<Mandant> sbMandanten;
		/// <summary>
		/// Clients offered in the selection dialog, which may be a filtered subset of sbMandanten;
		/// null means it must be rebuilt, and a standard order change resets it to null.
		/// </summary>
		private List<Mandant> auftragMandanten;
		private readonly string laufwerk;
		/// <summary>
		/// Value wrappers for the user-defined fields shown in fieldGrid; the same list instance is
		/// cleared and refilled so the binding source keeps its reference.
		/// </summary>
		private readonly List<AuftragFieldValue> fields;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox stdAuftragComboBox;
		private System.Windows.Forms.Label label2;
		private TextBoxEx mandantTextBox;
		private System.Windows.Forms.Button selectMandantButton;
		private VisualStylePanel toolStripPanel;
		private System.Windows.Forms.ToolStripButton leaToolStripButton;
		private System.Windows.Forms.ToolStripButton artikelToolStripButton;
		private System.Windows.Forms.ToolStripButton sbToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private ProfessionalFlexGrid artikelGrid;
		private ProfessionalFlexGrid leaGrid;
		private ProfessionalFlexGrid sbGrid;
		private System.Windows.Forms.BindingSource artikelBindingSource;
		private System.Windows.Forms.BindingSource leaTypBindingSource;
		private System.Windows.Forms.BindingSource sbBindingSource;
		private SelectionContextMenuStrip selectionContextMenuStrip;
		private BoundGridColumnToolTip gridToolTip;
		private System.Windows.Forms.BindingSource auftragBindingSource;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.BindingSource stdAuftragBindingSource;
		/// <summary>
		/// Set at the start of Dispose so combo box handlers ignore the change events raised while
		/// controls are torn down.
		/// </summary>
		private bool isDisposing;
		private System.Windows.Forms.Label statusLabel;
		private ErrorProvider auftragErrorProvider;
		private System.Windows.Forms.TextBox lastChangedByTextBox;
		private System.Windows.Forms.TextBox createdByTextBox;
		private System.Windows.Forms.TextBox lastChangeTextBox;
		private System.Windows.Forms.TextBox createdTextBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox intervallComboBox;
		private System.Windows.Forms.TextBox endeTextBox;
		private System.Windows.Forms.TextBox beginnTextBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox erteiltAmTextBox;
		private System.Windows.Forms.Label label10;
		private Button button1;
		private ToolStripEx toolStrip;
		private SearchToolStripItem searchToolStripItem;
		private TabControl tabControl;
		private TabPage commonTabPage;
		private ProfessionalFlexGrid fieldGrid;
		private Label label11;
		private TabPage artikelTabPage;
		private TabPage leaTabPage;
		private TabPage docsTabPage;
		private TabPage sbTabPage;
		private SplitContainer docsSplitContainer;
		private Button customFieldsButton;
		private TabPage unterAuftragTabPage;
		private SplitContainer unterAuftragSplitContainer;
		private ProfessionalFlexGrid zeitraumGrid;
		private Vallalia.Common.Controls.ToolStripEx unterAuftragToolStrip;
		private ToolStripButton toolStripButton1;
		private ToolStripButton toolStripButton2;
		private ToolStripButton toolStripButton3;
		private ToolStripSeparator toolStripSeparator2;
		private SearchToolStripItem searchToolStripItem1;
		private ProfessionalFlexGrid professionalFlexGrid1;
		private BindingSource unterAuftragBindingSource;
		private SplitContainer commonSplitContainer;
		private Panel attListControl;
		private PreviewBox previewBox;
		private BindingSource auftragFieldValueBindingSource;
		private ErrorProvider fieldErrorProvider;
		private Label lastZRLabel;
		private Label firstZRLabel;

		/// <summary>
		/// Shared setup for the public constructor, which chains to it through this().
		/// </summary>
		private MandantAuftragDialog()
		{
			InitializeComponent();

			// Font is set after InitializeComponent, so it replaces any font assigned in designer
			// code.
			Font = SystemFonts.MessageBoxFont;
			Icon = Vallalia.Properties.Resources.EditIcon;

			// The standard order list is shown sorted by its display name.
			stdAuftragBindingSource.Sort = "Bezeichnung";

			// benutzerdefinierte Felder
			fields = new List<AuftragFieldValue>();
		}

		/// <summary>
		/// Erzeugt eine neue Instanz von MandantAuftragDialog.
		/// </summary>
		/// <param name="laufwerk">Laufwerk zum Einlesen der Mandanten.</param>
		/// <param name="auftragCol">Mandantenaufträge.</param>
		/// <param name="auftrag">Auftrag.</param>
		public MandantAuftragDialog(string laufwerk,
			MandantAuftragCollection auftragCol, MandantAuftrag auftrag) : this()
		{
			// All three arguments are required; a null one fails before any state is stored.
			if (laufwerk == null)
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			if (auftrag == null)
				throw new ArgumentNullException("auftrag");
			if (auftragCol == null)
				throw new ArgumentNullException("auftragCol");

			this.laufwerk = laufwerk;
			this.auftrag = auftrag;
			this.auftragCol = auftragCol;

			// Standardaufträge zur Auswahl anbieten
			stdAuftragBindingSource.DataSource = auftragCol.Standardauftraege;

			// A positive Id marks an order that already exists, so audit data is shown and the
			// standard order and client are locked. A new order shows "neu" instead.
			if (auftrag.Id > 0)
			{
				createdTextBox.Text = DateConverter.ToFriendlyTimeString(auftrag.ErstelltAm, true);
				// The ?. yields null when no user matches, which leaves the text box empty.
				createdByTextBox.Text = auftragCol.Standardauftraege.Sachbearbeiter.FindFromUserId(auftrag.ErstelltVon)?.FullName;

				DateTime laenderung = auftrag.LastChange;
				// DateTime.MinValue marks an order that was never changed, shown as "nie".
				if (laenderung > DateTime.MinValue)
				{
					lastChangeTextBox.Text = DateConverter.ToFriendlyTimeString(laenderung, true);
					lastChangedByTextBox.Text = auftragCol.Standardauftraege.Sachbearbeiter
						.FindFromUserId(auftrag.LastChangeBy)?.FullName;
				}
				else
				{
					lastChangeTextBox.Text = "nie";
				}

				// Standardauftrag und Mandant dürfen nicht geändert werden.
				stdAuftragComboBox.Enabled = false;
				// The dropdown-list style stops free text, so the Validating and TextChanged code
				// that parses typed codes cannot change the locked value.
				stdAuftragComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				mandantTextBox.Enabled = false;
				selectMandantButton.Enabled = false;
			}
			else
			{
				createdTextBox.Text = "neu";
				lastChangeTextBox.Text = "neu";
				// No standard order is preselected for a new order, so the interval list stays at
				// its single fallback entry until one is chosen.
				stdAuftragComboBox.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Löst das <see cref="E:System.Windows.Forms.Form.Shown"/>-Ereignis aus.
		/// Das Standardverhalten besteht darin, die Datenbindungen abzufragen. Es wird der
		/// Auftrag an das <see cref="System.Windows.Forms.BindingSource"/> übergeben.
		/// </summary>
		/// <param name="e">Ein <see cref="T:System.EventArgs"/>, der die Ereignisdaten enthält.</param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Paints the form before the binding work below, which may take time.
			Refresh();

			// Filled before the order is bound, so the interval combo already has its list when
			// the SelectedItem binding to Intervall is applied.
			FillIntervalCombo();

			auftragBindingSource.DataSource = auftrag;

			// individuelle Felder
			BuildFieldList();
			// The list is filled before it is bound, so the grid creates its rows in one pass;
			// ApplyFieldCellStyles needs those rows to exist.
			auftragFieldValueBindingSource.DataSource = fields;

			ApplyFieldCellStyles();
		}

		/// <summary>
		/// Baut die Liste der individuellen Felder auf.
		/// </summary>
		private void BuildFieldList()
		{
			fields.Clear();

			foreach (AuftragFieldDef field in auftragCol.Fields)
			{
				// A field is kept when it is global, when the order has no standard order or a
				// global one, or when the field and the standard order were created by the same
				// firm id. Only fields flagged for client orders are then added.
				if (field.IsGlobal ||
					auftrag.Standardauftrag == null || auftrag.Standardauftrag.IsGlobal ||
					auftrag.Standardauftrag != null &&
					field.ErstelltVonFirmaId == auftrag.Standardauftrag.ErstelltVonFirmaId)
				{
					if (field.Auftragstypen.HasFlag(AuftragFieldBereiche.MdAuftrag))
					{
						AuftragFieldValue fieldValue = new AuftragFieldValue(field);
						string rawValue = auftrag.GetFieldValue(field.Id);
						string value;
						// A stored value is copied only if IsValid accepts it; otherwise the field
						// starts without a value, but it is still listed.
						if (field.IsValid(rawValue, out value))
							fieldValue.FieldValue = value;
						fields.Add(fieldValue);
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Zellformatierungen für die individuellen Felder.
		/// </summary>
		private void ApplyFieldCellStyles()
		{
			// Styles go only on the value column, because column 0 holds the field name and never
			// enters edit mode.
			int valueCol = fieldGrid.Cols["FieldValue"].Index;

			for (int row = fieldGrid.Rows.Fixed; row < fieldGrid.Rows.Count; row++)
			{
				AuftragFieldValue fieldValue = fieldGrid.Rows[row].DataSource as AuftragFieldValue;

				if (fieldValue != null)
				{
					var style = fieldGrid.GetCellStyle(row, valueCol);
					if (style == null)
					{
						// Each row gets its own named style, so one row's data type and combo list
						// do not affect other rows.
						style = fieldGrid.Styles.Add("_edit" + row);
						fieldGrid.SetCellStyle(row, valueCol, style);
					}

					Type type = fieldValue.Field.GetFieldType();
					if (type == typeof(DateTime))
						type = typeof(object);	// der DateTimeCellEditor bekommt einen falschen Wert

					style.DataType = type;
					style.TextAlign = TextAlignEnum.LeftCenter;
					if (string.IsNullOrEmpty(fieldValue.Field.AllowedValues))
						style.ComboList = null;
					else
						style.ComboList = fieldValue.Field.AllowedValues.Replace("\r\n", "|");
				}
			}

			fieldGrid.AutoSizeCol(0);
		}

		/// <summary>
		/// Gibt ein Statusobjekt zurück, das die Bedienoberfläche für die Dauer einer Operation blockiert.
		/// </summary>
		/// <param name="statusText">Statustext</param>
		/// <returns>Instanz von <see cref="WorkerStatus"/>.</returns>
		private WorkerStatus GetWorkerStatus(string statusText)
		{
			// The status shows the given text and a wait cursor; callers wrap it in using so it
			// covers exactly the guarded operation.
			return new WorkerStatus(statusLabel, this, null)
			{
				Cursor = Cursors.WaitCursor,
				Text = statusText
			};
		}

		/// <summary>
		/// Öffnet das Dialogfenster zur Auswahl eines Mandanten.
		/// </summary>
		private void SelectMandantButton_Click(object sender, EventArgs e)
		{
			// The client list must be loaded first, and this fails if no standard order is chosen
			// yet.
			if (!EnsureMandanten())
				return;

			SelectMandant();
		}

		/// <summary>
		/// Zeigt ein Fenster zum Auswählen eines Mandanten.
		/// </summary>
		/// <returns>true, wenn der Benutzer das Fenster mit OK geschlossen hat.</returns>
		private bool SelectMandant()
		{
			// The typed text is passed as a search term only when Tag is null, meaning the text
			// was typed rather than set from a selected client.
			try
			{
				// Mandantenauswahl-Dialog anzeigen
				using (MandantSelectionDialog dlg = new MandantSelectionDialog(
					auftragMandanten, auftrag.Mandant,
					mandantTextBox.Tag == null ? mandantTextBox.Text : null))
				{
					DialogResult result = dlg.ShowDialog(this);
					switch (result)
					{
						case DialogResult.OK:
							auftrag.Mandant = dlg.CurrentMandant;
							break;

						// No from the selection dialog removes the client from the order; any
						// other result except OK leaves it unchanged.
						case DialogResult.No:
							// kein Mandant
							auftrag.Mandant = null;
							break;

						default:
							// Dialog wurde abgebrochen
							return false;
					}
				}

				// Mandant im Textfeld anzeigen und in Tag hinterlegen für Validierung
				mandantTextBox.Text = auftrag.Mandantenname;
				mandantTextBox.Tag = auftrag.Mandant;

				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		/// <summary>
		/// Löscht den Tag-Wert der Textbox.
		/// </summary>
		private void MandantTextBox_TextChanged(object sender, EventArgs e)
		{
			// Any edit to the text means it no longer matches the stored client object, so the
			// object reference is dropped.
			mandantTextBox.Tag = null;
		}

		/// <summary>
		/// Überprüft die Eingabe im Standardauftrag-Feld.
		/// </summary>
		/// <remarks>
		/// <para>Ohne Auswahl wird der eingegebene Text als Auftragscode gesucht.</para>
		/// </remarks>
		private void StdAuftragComboBox_Validating(object sender, CancelEventArgs e)
		{
			// Typed text with no list selection is matched case-insensitively against the order
			// codes; an unknown code cancels validation and keeps focus, and empty text is
			// accepted.
			if (stdAuftragComboBox.SelectedIndex == -1)
			{
				// keine Auswahl via SelectedIndex, Wert aus .Text wird geparst
				string value = stdAuftragComboBox.Text;
				if (!string.IsNullOrEmpty(value))
				{
					int idx = auftragCol.Standardauftraege.FindIndex(x => StringComparer.OrdinalIgnoreCase.Equals(x.Auftragscode, value));
					if (idx > -1)
					{
						stdAuftragComboBox.SelectedIndex = idx;
					}
					else
					{
						e.Cancel = true;
					}
				}
			}             
		}

		/// <summary>
		/// Löscht die Auswahl bei der Eingabe neuer Werte.
		/// </summary>
		private void StdAuftragComboBox_TextChanged(object sender, EventArgs e)
		{
			if (isDisposing)
				return;

			// A disabled combo belongs to a saved order, so its text changes must not remove the
			// standard order.
			if (stdAuftragComboBox.Enabled &&
				stdAuftragComboBox.SelectedIndex == -1)
			{
				auftrag.Standardauftrag = null;
			}
		}

		/// <summary>
		/// Liest die Mandanten ein, wenn diese <c>null</c> sind.
		/// </summary>
		/// <returns><c>true</c>, wenn die Mandanten gültig sind</returns>
		private bool EnsureMandanten()
		{
			// A cached list is reused; a new one is built only after a standard order change has
			// reset it.
			if (auftragMandanten != null)
				return true;

			if (auftrag.Standardauftrag == null)
			{
				MessageBox.Show(this, "Wählen Sie bitte zuerst den Standardauftrag aus.",
					"Kein Standardauftrag", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			try
			{
				using (GetWorkerStatus("Mandanten werden eingelesen..."))
				{
					// Einlesen des gesamten Bestands und das Auswählen des Mandanten
					// ist schneller als die Abfrage auf einen einzelnen Mandanten (der zudem noch
					// überprüft werden muss, ob ausgeblendet).
					// Selbes gilt für Mandanten einer ausgewählten Firma.
					using (ManagerPool pool = new ManagerPool(this.laufwerk))
					{
						if (this.sbMandanten == null)
						{
							this.sbMandanten = pool.GetManager<MandantManager>().LoadMandanten<Mandant>();
						}

						if (this.auftrag.Standardauftrag.IsLocal)
						{
							long fid = auftrag.Standardauftrag.ErstelltVonFirmaId;
							// For a local standard order, clients active at its firm and not
							// deleted are kept; the order's current client is kept even if it is
							// deleted or inactive.
							auftragMandanten = this.sbMandanten.FindAll(x =>
								x.Id == this.auftrag.MandantId ||
								!x.Geloescht && x.Firmen.IsAktiv(fid));
						}
						else
						{
							this.auftragMandanten = this.sbMandanten;
						}
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		/// <summary>
		/// Löscht ggf. die Mandanten.
		/// </summary>
		private void StdAuftragComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (isDisposing || auftrag == null)
				return;

			// Mandanten neu einlesen
			auftragMandanten = null;

			// ggf. Mandant leeren, wenn nicht zu Firma des Standardauftrags passend
			if (auftrag.Mandant != null && auftrag.Standardauftrag != null &&
				auftrag.Standardauftrag.IsLocal &&
				!auftrag.Mandant.Firmen.IsAktiv(auftrag.Standardauftrag.ErstelltVonFirmaId))
			{
				auftrag.Mandant = null;
			}

			auftrag.Standardauftrag = stdAuftragComboBox.SelectedItem as StandardAuftrag;

			FillIntervalCombo();
		}

		/// <summary>
		/// Legt für die Standardaufträge fest, welche Zeitbasis belegt werden kann.
		/// </summary>
		private void FillIntervalCombo()
		{
			// Starts from every interval value and removes the ones the period type does not
			// allow. For example, JahrWoche removes Stunde, Monat and Woche.
			List<AuftragIntervall> source = new List<AuftragIntervall>(
			  (AuftragIntervall[])Enum.GetValues(typeof(AuftragIntervall)));

			// No standard order, or an unknown period type, empties the list, and the fallback
			// below then applies.
			if (auftrag.Standardauftrag == null)
			{
				source.Clear();
			}
			else
			{
				switch (auftrag.Standardauftrag.ZeitraumTyp)
				{
					case AuftragZRType.StundenMonat:
						break;
					case AuftragZRType.JahrTag:
						source.Remove(AuftragIntervall.Stunde);
						source.Remove(AuftragIntervall.Monat);
						break;
					case AuftragZRType.JahrWoche:
						source.Remove(AuftragIntervall.Stunde);
						source.Remove(AuftragIntervall.Monat);
						source.Remove(AuftragIntervall.Woche);
						break;
					case AuftragZRType.Ohne:
						source.Remove(AuftragIntervall.Stunde);
						source.Remove(AuftragIntervall.Monat);
						source.Remove(AuftragIntervall.Woche);
						source.Remove(AuftragIntervall.Tag);
						break;
					default:
						source.Clear();
						break;
				}
			}

			// mind. ein Eintrag muss existieren
			if (source.Count == 0)
				source.Add(AuftragIntervall.Keine);

			intervallComboBox.DataSource = source;
			// A single choice is shown but cannot be changed.
			intervallComboBox.Enabled = source.Count > 1;
		}

		/// <summary>
		/// Speichert den Mandantenauftrag und schließt den Dialog.
		/// </summary>
		private void SaveButton_Click(object sender, EventArgs e)
		{
			// On failure the dialog stays open; setting DialogResult closes the modal dialog.
			if (Save())
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Speichert den Mandantenauftrag.
		/// </summary>
		/// <returns><c>true</c>, wenn der Vorgang erfolgreich war.</returns>
		private bool Save()
		{
			// Invalid field values stop the save before a database connection is opened.
			if (!this.ValidateFieldValues())
				return false;

			try
			{
				using (GetWorkerStatus("Mandantenauftrag wird gespeichert..."))
				{
					using (ManagerPool pool = new ManagerPool(this.laufwerk))
					{
						// The order and its field values are written in one transaction; an
						// exception before Commit leaves the using block without committing and
						// goes to the catch below.
						using (VallaliaDbTransaction tr = pool.StartTransaction())
						{
							// Auftrag speichern
							if (auftrag.Changed)
								pool.GetManager<MandantAuftragManager>().SaveAuftrag(auftrag);

							// individuelle Felder speichern
							pool.GetManager<AuftragFieldManager>().SaveAuftragFields(auftrag.Id, fields);

							tr.Commit();

							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		/// <summary>
		/// Überprüft die individuellen Felder.
		/// </summary>
		private bool ValidateFieldValues()
		{
			// Collects every field's error text so the user sees all problems in one message
			// instead of one at a time.
			StringBuilder sb = new StringBuilder();
			foreach(var field in fields)
			{
				string error = ((IDataErrorInfo)field).Error;
				if(!string.IsNullOrEmpty(error))
				{
					sb.AppendLine(error);
				}
			}

			if(sb.Length > 0)
			{
				MessageBox.Show(this, sb.ToString().TrimEnd(), "Eingabefelder prüfen",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Öffnet den Dialog zum Bearbeiten der benutzerdefinierten Felder.
		/// </summary>
		private void CustomFieldsButton_Click(object sender, EventArgs e)
		{
			if (EditCustomFields())
			{
				// Definitions may have been added or removed, so the field list is rebuilt, the
				// grid rebound and the per-row styles applied again to the new rows.
				BuildFieldList();
				auftragFieldValueBindingSource.ResetBindings(false);

				ApplyFieldCellStyles();
			}
		}

		/// <summary>
		/// Öffnet den Dialog zum Bearbeiten der benutzerdefinierten Felder.
		/// </summary>
		/// <returns><c>true</c>, wenn der Dialog mit OK geschlossen wurde.</returns>
		private bool EditCustomFields()
		{
			using (var dlg = new AuftragFieldDefDialog(laufwerk, auftragCol.Fields))
			{
				return dlg.ShowDialog(this) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Zeigt die Beschreibungen im Tooltip an.
		/// </summary>
		private void FieldGrid_MouseHoverCell(object sender, EventArgs e)
		{
			int r = fieldGrid.MouseRow;
			int c = fieldGrid.MouseCol;
			// Descriptions are shown only while hovering the name column of a data row; elsewhere
			// the tooltip is cleared.
			if (r > -1 && c == 0)
			{
				AuftragFieldValue fieldValue = fieldGrid.Rows[r].DataSource as AuftragFieldValue;
				if (fieldValue != null)
				{
					gridToolTip.SetToolTip(fieldGrid, fieldValue.Field.ToolTip);
					return;
				}
			}

			gridToolTip.SetToolTip(fieldGrid, null);
		}

		/// <summary>
		/// Editing a name cell is cancelled and moved to the value cell in column 1 of the same
		/// row.
		/// </summary>
		private void FieldGrid_StartEdit(object sender, RowColEventArgs e)
		{
			if (e.Col == 0)
			{
				e.Cancel = true;
				fieldGrid.StartEditing(e.Row, 1);
			}
		}

		/// <summary>
		/// A selection that touches the name column is replaced by the value cell in the top row of
		/// the new range.
		/// </summary>
		private void FieldGrid_BeforeSelChange(object sender, RangeEventArgs e)
		{
			if (e.NewRange.ContainsCol(0))
			{
				e.Cancel = true;
				fieldGrid.Select(e.NewRange.TopRow, 1);
			}
		}

		private void UnterAuftragTabPage_Enter(object sender, EventArgs e)
		{
			EnsureUnterAuftraege();
		}

		/// <summary>
		/// Sorgt dafür, dass die Daten vorliegen.
		/// </summary>
		private void EnsureUnterAuftraege()
		{
			// Sub-orders are read once per order, on the first entry to their tab.
			if (auftrag.UnterAuftraegeLoaded)
			{
				return;
			}

			try
			{
				using (GetWorkerStatus("Unteraufträge werden eingelesen..."))
				{
					using (var manager = new UnterAuftragManager(laufwerk))
					{
						// Load errors are shown to the user and not rethrown, so the flag above
						// decides whether entering the tab again retries the load.
						manager.LoadUnterAuftraege(auftrag, auftragCol.Standardauftraege.StatusCollection);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#region Windows Form Designer generated code, Vallalia.Kanzlei.MandantAuftragDialog

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Set before anything is disposed, so handlers raised during teardown return early.
			isDisposing = true;
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. mandantTextBox binds Tag to Mandant with update mode Never, so the
		/// client object reaches the order only through SelectMandant, while
		/// unterAuftragBindingSource takes the order's UnterAuftraege list from
		/// auftragBindingSource.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantAuftragDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.stdAuftragComboBox = new System.Windows.Forms.ComboBox();
            this.auftragBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.stdAuftragBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.mandantTextBox = new Vallalia.Common.Controls.TextBoxEx();
            this.selectMandantButton = new System.Windows.Forms.Button();
            this.intervallComboBox = new System.Windows.Forms.ComboBox();
            this.lastChangedByTextBox = new System.Windows.Forms.TextBox();
            this.createdByTextBox = new System.Windows.Forms.TextBox();
            this.lastChangeTextBox = new System.Windows.Forms.TextBox();
            this.endeTextBox = new System.Windows.Forms.TextBox();
            this.erteiltAmTextBox = new System.Windows.Forms.TextBox();
            this.beginnTextBox = new System.Windows.Forms.TextBox();
            this.createdTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.sbGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.leaGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.artikelGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.toolStripPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.leaToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.artikelToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sbToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.searchToolStripItem = new Vallalia.Common.Controls.SearchToolStripItem();
            this.artikelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.leaTypBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.sbBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.gridToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            this.customFieldsButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.auftragErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.commonTabPage = new System.Windows.Forms.TabPage();
            this.commonSplitContainer = new System.Windows.Forms.SplitContainer();
            this.lastZRLabel = new System.Windows.Forms.Label();
            this.firstZRLabel = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.fieldGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.auftragFieldValueBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.fieldErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.docsTabPage = new System.Windows.Forms.TabPage();
            this.docsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.attListControl = new System.Windows.Forms.Panel();
            this.previewBox = new Vallalia.Common.Controls.PreviewBox(this.components);
            this.artikelTabPage = new System.Windows.Forms.TabPage();
            this.leaTabPage = new System.Windows.Forms.TabPage();
            this.sbTabPage = new System.Windows.Forms.TabPage();
            this.unterAuftragTabPage = new System.Windows.Forms.TabPage();
            this.unterAuftragSplitContainer = new System.Windows.Forms.SplitContainer();
            this.zeitraumGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.unterAuftragBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.professionalFlexGrid1 = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.unterAuftragToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.searchToolStripItem1 = new Vallalia.Common.Controls.SearchToolStripItem();
            ((System.ComponentModel.ISupportInitialize)(this.auftragBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stdAuftragBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leaGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.artikelGrid)).BeginInit();
            this.toolStripPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.artikelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leaTypBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.auftragErrorProvider)).BeginInit();
            this.tabControl.SuspendLayout();
            this.commonTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commonSplitContainer)).BeginInit();
            this.commonSplitContainer.Panel1.SuspendLayout();
            this.commonSplitContainer.Panel2.SuspendLayout();
            this.commonSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.auftragFieldValueBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldErrorProvider)).BeginInit();
            this.docsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.docsSplitContainer)).BeginInit();
            this.docsSplitContainer.Panel1.SuspendLayout();
            this.docsSplitContainer.Panel2.SuspendLayout();
            this.docsSplitContainer.SuspendLayout();
            this.artikelTabPage.SuspendLayout();
            this.leaTabPage.SuspendLayout();
            this.sbTabPage.SuspendLayout();
            this.unterAuftragTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.unterAuftragSplitContainer)).BeginInit();
            this.unterAuftragSplitContainer.Panel1.SuspendLayout();
            this.unterAuftragSplitContainer.Panel2.SuspendLayout();
            this.unterAuftragSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zeitraumGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unterAuftragBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.professionalFlexGrid1)).BeginInit();
            this.unterAuftragToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Standardauftrag:";
            // 
            // stdAuftragComboBox
            // 
            this.stdAuftragComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stdAuftragComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.auftragBindingSource, "Standardauftrag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.stdAuftragComboBox.DataSource = this.stdAuftragBindingSource;
            this.stdAuftragComboBox.DisplayMember = "Bezeichnung";
            this.stdAuftragComboBox.FormattingEnabled = true;
            this.stdAuftragComboBox.Location = new System.Drawing.Point(96, 3);
            this.stdAuftragComboBox.Name = "stdAuftragComboBox";
            this.stdAuftragComboBox.Size = new System.Drawing.Size(301, 21);
            this.stdAuftragComboBox.TabIndex = 1;
            this.stdAuftragComboBox.SelectedIndexChanged += new System.EventHandler(this.StdAuftragComboBox_SelectedIndexChanged);
            this.stdAuftragComboBox.TextChanged += new System.EventHandler(this.StdAuftragComboBox_TextChanged);
            this.stdAuftragComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.StdAuftragComboBox_Validating);
            // 
            // auftragBindingSource
            // 
            this.auftragBindingSource.DataSource = typeof(Vallalia.Kanzlei.MandantAuftrag);
            // 
            // stdAuftragBindingSource
            // 
            this.stdAuftragBindingSource.DataSource = typeof(Vallalia.Kanzlei.StandardAuftrag);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Mandant:";
            // 
            // mandantTextBox
            // 
            this.mandantTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mandantTextBox.CueBanner = "Nummer oder Name eingeben";
            this.mandantTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.auftragBindingSource, "Mandant", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.mandantTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auftragBindingSource, "Mandantenname", true));
            this.mandantTextBox.Location = new System.Drawing.Point(96, 30);
            this.mandantTextBox.Name = "mandantTextBox";
            this.mandantTextBox.Size = new System.Drawing.Size(269, 20);
            this.mandantTextBox.TabIndex = 3;
            this.mandantTextBox.TextChanged += new System.EventHandler(this.MandantTextBox_TextChanged);
            this.mandantTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.MandantTextBox_Validating);
            // 
            // selectMandantButton
            // 
            this.selectMandantButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectMandantButton.AutoSize = true;
            this.selectMandantButton.Location = new System.Drawing.Point(371, 28);
            this.selectMandantButton.Name = "selectMandantButton";
            this.selectMandantButton.Size = new System.Drawing.Size(26, 23);
            this.selectMandantButton.TabIndex = 4;
            this.selectMandantButton.Text = "...";
            this.selectMandantButton.UseVisualStyleBackColor = true;
            this.selectMandantButton.Click += new System.EventHandler(this.SelectMandantButton_Click);
            // 
            // intervallComboBox
            // 
            this.intervallComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.auftragBindingSource, "Intervall", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.intervallComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.intervallComboBox.FormattingEnabled = true;
            this.intervallComboBox.Location = new System.Drawing.Point(96, 108);
            this.intervallComboBox.Name = "intervallComboBox";
            this.intervallComboBox.Size = new System.Drawing.Size(72, 21);
            this.intervallComboBox.TabIndex = 10;
            // 
            // lastChangedByTextBox
            // 
            this.lastChangedByTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lastChangedByTextBox.Location = new System.Drawing.Point(236, 315);
            this.lastChangedByTextBox.Name = "lastChangedByTextBox";
            this.lastChangedByTextBox.Size = new System.Drawing.Size(161, 20);
            this.lastChangedByTextBox.TabIndex = 20;
            this.lastChangedByTextBox.ReadOnly = true;
            // 
            // createdByTextBox
            // 
            this.createdByTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.createdByTextBox.Location = new System.Drawing.Point(236, 289);
            this.createdByTextBox.Name = "createdByTextBox";
            this.createdByTextBox.Size = new System.Drawing.Size(161, 20);
            this.createdByTextBox.TabIndex = 16;
            this.createdByTextBox.ReadOnly = true;
            // 
            // lastChangeTextBox
            // 
            this.lastChangeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lastChangeTextBox.Location = new System.Drawing.Point(96, 315);
            this.lastChangeTextBox.Name = "lastChangeTextBox";
            this.lastChangeTextBox.Size = new System.Drawing.Size(100, 20);
            this.lastChangeTextBox.TabIndex = 18;
            this.lastChangeTextBox.ReadOnly = true;
            // 
            // endeTextBox
            // 
            this.endeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auftragBindingSource, "EndetAm", true));
            this.endeTextBox.Location = new System.Drawing.Point(96, 135);
            this.endeTextBox.Name = "endeTextBox";
            this.endeTextBox.Size = new System.Drawing.Size(72, 20);
            this.endeTextBox.TabIndex = 12;
            this.endeTextBox.Text = "31.12.2017";
            // 
            // erteiltAmTextBox
            // 
            this.erteiltAmTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auftragBindingSource, "ErteiltAm", true));
            this.erteiltAmTextBox.Location = new System.Drawing.Point(96, 56);
            this.erteiltAmTextBox.Name = "erteiltAmTextBox";
            this.erteiltAmTextBox.Size = new System.Drawing.Size(72, 20);
            this.erteiltAmTextBox.TabIndex = 6;
            // 
            // beginnTextBox
            // 
            this.beginnTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auftragBindingSource, "BeginntAm", true));
            this.beginnTextBox.Location = new System.Drawing.Point(96, 82);
            this.beginnTextBox.Name = "beginnTextBox";
            this.beginnTextBox.Size = new System.Drawing.Size(72, 20);
            this.beginnTextBox.TabIndex = 8;
            // 
            // createdTextBox
            // 
            this.createdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.createdTextBox.Location = new System.Drawing.Point(96, 289);
            this.createdTextBox.Name = "createdTextBox";
            this.createdTextBox.Size = new System.Drawing.Size(100, 20);
            this.createdTextBox.TabIndex = 14;
            this.createdTextBox.ReadOnly = true;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(202, 318);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(28, 13);
            this.label6.TabIndex = 19;
            this.label6.Text = "von:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 138);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(55, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Endet am:";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(1, 318);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "Letzte Änderung:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(4, 59);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "Erteilt am:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(4, 111);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = "Intervall:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 85);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Beginnt am:";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(202, 292);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "von:";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 292);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Erstellt am:";
            // 
            // sbGrid
            // 
            this.sbGrid.AutoClipboard = true;
            this.sbGrid.AutoGenerateColumns = false;
            this.sbGrid.ColumnInfo = resources.GetString("sbGrid.ColumnInfo");
            this.sbGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sbGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.sbGrid.ExtendLastCol = true;
            this.sbGrid.Location = new System.Drawing.Point(3, 3);
            this.sbGrid.Name = "sbGrid";
            this.sbGrid.Rows.Count = 1;
            this.sbGrid.Rows.DefaultSize = 17;
            this.sbGrid.Size = new System.Drawing.Size(846, 340);
            this.sbGrid.TabIndex = 4;
            // 
            // leaGrid
            // 
            this.leaGrid.AutoClipboard = true;
            this.leaGrid.AutoGenerateColumns = false;
            this.leaGrid.ColumnInfo = resources.GetString("leaGrid.ColumnInfo");
            this.leaGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leaGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.leaGrid.ExtendLastCol = true;
            this.leaGrid.Location = new System.Drawing.Point(3, 3);
            this.leaGrid.Name = "leaGrid";
            this.leaGrid.Rows.Count = 1;
            this.leaGrid.Rows.DefaultSize = 17;
            this.leaGrid.Size = new System.Drawing.Size(846, 340);
            this.leaGrid.TabIndex = 3;
            // 
            // artikelGrid
            // 
            this.artikelGrid.AutoClipboard = true;
            this.artikelGrid.AutoGenerateColumns = false;
            this.artikelGrid.ColumnInfo = resources.GetString("artikelGrid.ColumnInfo");
            this.artikelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.artikelGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.artikelGrid.ExtendLastCol = true;
            this.artikelGrid.Location = new System.Drawing.Point(3, 3);
            this.artikelGrid.Name = "artikelGrid";
            this.artikelGrid.Rows.Count = 1;
            this.artikelGrid.Rows.DefaultSize = 17;
            this.artikelGrid.Size = new System.Drawing.Size(846, 340);
            this.artikelGrid.TabIndex = 2;
            // 
            // toolStripPanel
            // 
            this.toolStripPanel.AutoSize = true;
            this.toolStripPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.toolStripPanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Top | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripPanel.Controls.Add(this.toolStrip);
            this.toolStripPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.toolStripPanel.Name = "toolStripPanel";
            this.toolStripPanel.Size = new System.Drawing.Size(66, 26);
            this.toolStripPanel.TabIndex = 1;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.leaToolStripButton,
            this.artikelToolStripButton,
            this.sbToolStripButton,
            this.toolStripSeparator1,
            this.searchToolStripItem});
            this.toolStrip.Location = new System.Drawing.Point(1, 1);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(64, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // leaToolStripButton
            // 
            this.leaToolStripButton.Checked = true;
            this.leaToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.leaToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.leaToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.leaToolStripButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.leaToolStripButton.Name = "leaToolStripButton";
            this.leaToolStripButton.Size = new System.Drawing.Size(91, 19);
            this.leaToolStripButton.Text = "&Leistungstypen";
            // 
            // artikelToolStripButton
            // 
            this.artikelToolStripButton.CheckOnClick = true;
            this.artikelToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.artikelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.artikelToolStripButton.Name = "artikelToolStripButton";
            this.artikelToolStripButton.Size = new System.Drawing.Size(102, 19);
            this.artikelToolStripButton.Text = "Artikel/&Gebühren";
            // 
            // sbToolStripButton
            // 
            this.sbToolStripButton.CheckOnClick = true;
            this.sbToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.sbToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbToolStripButton.Name = "sbToolStripButton";
            this.sbToolStripButton.Size = new System.Drawing.Size(89, 19);
            this.sbToolStripButton.Text = "Sach&bearbeiter";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // searchToolStripItem
            // 
            this.searchToolStripItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.searchToolStripItem.BackColor = System.Drawing.SystemColors.Window;
            this.searchToolStripItem.CueBanner = "Suchen";
            this.searchToolStripItem.Name = "searchToolStripItem";
            this.searchToolStripItem.SelectionStart = 0;
            this.searchToolStripItem.Size = new System.Drawing.Size(150, 20);
            // 
            // artikelBindingSource
            // 
            this.artikelBindingSource.DataSource = typeof(Vallalia.Kanzlei.OrgaArtikelBase);
            // 
            // leaTypBindingSource
            // 
            this.leaTypBindingSource.DataSource = typeof(Vallalia.Kanzlei.LeaTypBase);
            // 
            // sbBindingSource
            // 
            this.sbBindingSource.DataSource = typeof(DrariRia.Sachbearbeiter);
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // customFieldsButton
            // 
            this.customFieldsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.customFieldsButton.AutoSize = true;
            this.customFieldsButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.customFieldsButton.Location = new System.Drawing.Point(412, 4);
            this.customFieldsButton.Name = "customFieldsButton";
            this.customFieldsButton.Size = new System.Drawing.Size(22, 22);
            this.customFieldsButton.TabIndex = 1;
            this.customFieldsButton.TabStop = false;
            this.gridToolTip.SetToolTip(this.customFieldsButton, "Benutzerdefinierte Eingabefelder bearbeiten");
            this.customFieldsButton.UseVisualStyleBackColor = true;
            this.customFieldsButton.Click += new System.EventHandler(this.CustomFieldsButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(797, 390);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(716, 390);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 2;
            this.saveButton.Text = "&Speichern";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.statusLabel.Location = new System.Drawing.Point(12, 390);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(698, 23);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel.UseMnemonic = false;
            // 
            // auftragErrorProvider
            // 
            this.auftragErrorProvider.ContainerControl = this;
            this.auftragErrorProvider.DataSource = this.auftragBindingSource;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.AutoSize = true;
            this.button1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button1.Location = new System.Drawing.Point(370, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(26, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "...";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.commonTabPage);
            this.tabControl.Controls.Add(this.docsTabPage);
            this.tabControl.Controls.Add(this.artikelTabPage);
            this.tabControl.Controls.Add(this.leaTabPage);
            this.tabControl.Controls.Add(this.sbTabPage);
            this.tabControl.Controls.Add(this.unterAuftragTabPage);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(860, 372);
            this.tabControl.TabIndex = 0;
            // 
            // commonTabPage
            // 
            this.commonTabPage.BackColor = System.Drawing.SystemColors.Window;
            this.commonTabPage.Controls.Add(this.commonSplitContainer);
            this.commonTabPage.Location = new System.Drawing.Point(4, 22);
            this.commonTabPage.Name = "commonTabPage";
            this.commonTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.commonTabPage.Size = new System.Drawing.Size(852, 346);
            this.commonTabPage.TabIndex = 0;
            this.commonTabPage.Text = "Auftragsdaten";
            // 
            // commonSplitContainer
            // 
            this.commonSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.commonSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commonSplitContainer.Location = new System.Drawing.Point(3, 3);
            this.commonSplitContainer.Name = "commonSplitContainer";
            this.commonSplitContainer.Panel1.Controls.Add(this.lastZRLabel);
            this.commonSplitContainer.Panel1.Controls.Add(this.firstZRLabel);
            this.commonSplitContainer.Panel1.Controls.Add(this.stdAuftragComboBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.selectMandantButton);
            this.commonSplitContainer.Panel1.Controls.Add(this.lastChangedByTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.createdByTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.intervallComboBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.label4);
            this.commonSplitContainer.Panel1.Controls.Add(this.label8);
            this.commonSplitContainer.Panel1.Controls.Add(this.lastChangeTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.label6);
            this.commonSplitContainer.Panel1.Controls.Add(this.label3);
            this.commonSplitContainer.Panel1.Controls.Add(this.label1);
            this.commonSplitContainer.Panel1.Controls.Add(this.label10);
            this.commonSplitContainer.Panel1.Controls.Add(this.mandantTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.createdTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.label9);
            this.commonSplitContainer.Panel1.Controls.Add(this.label5);
            this.commonSplitContainer.Panel1.Controls.Add(this.beginnTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.label2);
            this.commonSplitContainer.Panel1.Controls.Add(this.label7);
            this.commonSplitContainer.Panel1.Controls.Add(this.erteiltAmTextBox);
            this.commonSplitContainer.Panel1.Controls.Add(this.endeTextBox);
            this.commonSplitContainer.Panel1MinSize = 330;
            // 
            // commonSplitContainer.Panel2
            // 
            this.commonSplitContainer.Panel2.Controls.Add(this.label11);
            this.commonSplitContainer.Panel2.Controls.Add(this.customFieldsButton);
            this.commonSplitContainer.Panel2.Controls.Add(this.fieldGrid);
            this.commonSplitContainer.Panel2MinSize = 200;
            this.commonSplitContainer.Size = new System.Drawing.Size(846, 340);
            this.commonSplitContainer.SplitterDistance = 402;
            this.commonSplitContainer.TabIndex = 0;
            // 
            // lastZRLabel
            // 
            this.lastZRLabel.AutoSize = true;
            this.lastZRLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auftragBindingSource, "LastZR", true));
            this.lastZRLabel.Location = new System.Drawing.Point(174, 138);
            this.lastZRLabel.Name = "lastZRLabel";
            this.lastZRLabel.Size = new System.Drawing.Size(46, 13);
            this.lastZRLabel.TabIndex = 22;
            this.lastZRLabel.Text = "12.2017";
            // 
            // firstZRLabel
            // 
            this.firstZRLabel.AutoSize = true;
            this.firstZRLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auftragBindingSource, "FirstZR", true));
            this.firstZRLabel.Location = new System.Drawing.Point(174, 85);
            this.firstZRLabel.Name = "firstZRLabel";
            this.firstZRLabel.Size = new System.Drawing.Size(46, 13);
            this.firstZRLabel.TabIndex = 21;
            this.firstZRLabel.Text = "01.2017";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 6);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(93, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Weitere Angaben:";
            // 
            // fieldGrid
            // 
            this.fieldGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fieldGrid.AutoGenerateColumns = false;
            this.fieldGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.fieldGrid.ColumnInfo = resources.GetString("fieldGrid.ColumnInfo");
            this.fieldGrid.DataSource = this.auftragFieldValueBindingSource;
            this.fieldGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fieldGrid.EditorErrorProvider = this.fieldErrorProvider;
            this.fieldGrid.ExtendLastCol = true;
            this.fieldGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fieldGrid.Location = new System.Drawing.Point(3, 30);
            this.fieldGrid.Name = "fieldGrid";
            this.fieldGrid.ReselectWithRightMouse = true;
            this.fieldGrid.Rows.Count = 0;
            this.fieldGrid.Rows.DefaultSize = 17;
            this.fieldGrid.Rows.Fixed = 0;
            this.fieldGrid.Rows.MinSize = 21;
            this.fieldGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fieldGrid.ShowErrors = true;
            this.fieldGrid.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Columns;
            this.fieldGrid.Size = new System.Drawing.Size(432, 305);
            this.fieldGrid.StyleInfo = resources.GetString("fieldGrid.StyleInfo");
            this.fieldGrid.TabIndex = 2;
            this.fieldGrid.UseTypeConvertersInEditor = true;
            this.fieldGrid.MouseHoverCell += new System.EventHandler(this.FieldGrid_MouseHoverCell);
            this.fieldGrid.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.FieldGrid_BeforeSelChange);
            this.fieldGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.FieldGrid_StartEdit);
            // 
            // auftragFieldValueBindingSource
            // 
            this.auftragFieldValueBindingSource.DataSource = typeof(Vallalia.Kanzlei.AuftragFieldValue);
            // 
            // fieldErrorProvider
            // 
            this.fieldErrorProvider.ContainerControl = this;
            this.fieldErrorProvider.DataSource = this.auftragFieldValueBindingSource;
            // 
            // docsTabPage
            // 
            this.docsTabPage.Controls.Add(this.docsSplitContainer);
            this.docsTabPage.Location = new System.Drawing.Point(4, 22);
            this.docsTabPage.Name = "docsTabPage";
            this.docsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.docsTabPage.Size = new System.Drawing.Size(852, 346);
            this.docsTabPage.TabIndex = 3;
            this.docsTabPage.Text = "Dokumente";
            this.docsTabPage.UseVisualStyleBackColor = true;
            // 
            // docsSplitContainer
            // 
            this.docsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.docsSplitContainer.Location = new System.Drawing.Point(3, 3);
            this.docsSplitContainer.Name = "docsSplitContainer";
            // 
            // docsSplitContainer.Panel1
            // 
            this.docsSplitContainer.Panel1.Controls.Add(this.attListControl);
            // 
            // docsSplitContainer.Panel2
            // 
            this.docsSplitContainer.Panel2.Controls.Add(this.previewBox);
            this.docsSplitContainer.Size = new System.Drawing.Size(846, 340);
            this.docsSplitContainer.SplitterDistance = 441;
            this.docsSplitContainer.TabIndex = 21;
            // 
            // attListControl
            // 
            this.attListControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.attListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attListControl.Location = new System.Drawing.Point(0, 0);
            this.attListControl.Name = "attListControl";
            this.attListControl.Size = new System.Drawing.Size(441, 340);
            this.attListControl.TabIndex = 2;
            // 
            // previewBox
            // 
            this.previewBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.previewBox.Location = new System.Drawing.Point(0, 0);
            this.previewBox.Name = "previewBox";
            this.previewBox.Size = new System.Drawing.Size(401, 340);
            this.previewBox.TabIndex = 2;
            // 
            // artikelTabPage
            // 
            this.artikelTabPage.Controls.Add(this.artikelGrid);
            this.artikelTabPage.Location = new System.Drawing.Point(4, 22);
            this.artikelTabPage.Name = "artikelTabPage";
            this.artikelTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.artikelTabPage.Size = new System.Drawing.Size(852, 346);
            this.artikelTabPage.TabIndex = 1;
            this.artikelTabPage.Text = "Artikel";
            this.artikelTabPage.UseVisualStyleBackColor = true;
            // 
            // leaTabPage
            // 
            this.leaTabPage.Controls.Add(this.leaGrid);
            this.leaTabPage.Location = new System.Drawing.Point(4, 22);
            this.leaTabPage.Name = "leaTabPage";
            this.leaTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.leaTabPage.Size = new System.Drawing.Size(852, 346);
            this.leaTabPage.TabIndex = 2;
            this.leaTabPage.Text = "Leistungstypen";
            this.leaTabPage.UseVisualStyleBackColor = true;
            // 
            // sbTabPage
            // 
            this.sbTabPage.Controls.Add(this.sbGrid);
            this.sbTabPage.Location = new System.Drawing.Point(4, 22);
            this.sbTabPage.Name = "sbTabPage";
            this.sbTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.sbTabPage.Size = new System.Drawing.Size(852, 346);
            this.sbTabPage.TabIndex = 4;
            this.sbTabPage.Text = "Sachbearbeiter";
            this.sbTabPage.UseVisualStyleBackColor = true;
            // 
            // unterAuftragTabPage
            // 
            this.unterAuftragTabPage.Controls.Add(this.unterAuftragSplitContainer);
            this.unterAuftragTabPage.Location = new System.Drawing.Point(4, 22);
            this.unterAuftragTabPage.Name = "unterAuftragTabPage";
            this.unterAuftragTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.unterAuftragTabPage.Size = new System.Drawing.Size(852, 346);
            this.unterAuftragTabPage.TabIndex = 5;
            this.unterAuftragTabPage.Text = "Unteraufträge";
            this.unterAuftragTabPage.UseVisualStyleBackColor = true;
            this.unterAuftragTabPage.Enter += new System.EventHandler(this.UnterAuftragTabPage_Enter);
            // 
            // unterAuftragSplitContainer
            // 
            this.unterAuftragSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.unterAuftragSplitContainer.Location = new System.Drawing.Point(3, 3);
            this.unterAuftragSplitContainer.Name = "unterAuftragSplitContainer";
            // 
            // unterAuftragSplitContainer.Panel1
            // 
            this.unterAuftragSplitContainer.Panel1.Controls.Add(this.zeitraumGrid);
            // 
            // unterAuftragSplitContainer.Panel2
            // 
            this.unterAuftragSplitContainer.Panel2.Controls.Add(this.professionalFlexGrid1);
            this.unterAuftragSplitContainer.Panel2.Controls.Add(this.unterAuftragToolStrip);
            this.unterAuftragSplitContainer.Size = new System.Drawing.Size(846, 340);
            this.unterAuftragSplitContainer.SplitterDistance = 393;
            this.unterAuftragSplitContainer.TabIndex = 0;
            // 
            // zeitraumGrid
            // 
            this.zeitraumGrid.AutoClipboard = true;
            this.zeitraumGrid.ColumnInfo = resources.GetString("zeitraumGrid.ColumnInfo");
            this.zeitraumGrid.DataSource = this.unterAuftragBindingSource;
            this.zeitraumGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zeitraumGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.zeitraumGrid.ExtendLastCol = true;
            this.zeitraumGrid.Location = new System.Drawing.Point(0, 0);
            this.zeitraumGrid.Name = "zeitraumGrid";
            this.zeitraumGrid.Rows.Count = 1;
            this.zeitraumGrid.Rows.DefaultSize = 17;
            this.zeitraumGrid.Size = new System.Drawing.Size(393, 340);
            this.zeitraumGrid.TabIndex = 5;
            // 
            // unterAuftragBindingSource
            // 
            this.unterAuftragBindingSource.DataMember = "UnterAuftraege";
            this.unterAuftragBindingSource.DataSource = this.auftragBindingSource;
            // 
            // professionalFlexGrid1
            // 
            this.professionalFlexGrid1.AutoClipboard = true;
            this.professionalFlexGrid1.AutoGenerateColumns = false;
            this.professionalFlexGrid1.ColumnInfo = resources.GetString("professionalFlexGrid1.ColumnInfo");
            this.professionalFlexGrid1.ContextMenuStrip = this.selectionContextMenuStrip;
            this.professionalFlexGrid1.DataSource = this.artikelBindingSource;
            this.professionalFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.professionalFlexGrid1.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.professionalFlexGrid1.ExtendLastCol = true;
            this.professionalFlexGrid1.Location = new System.Drawing.Point(0, 25);
            this.professionalFlexGrid1.Name = "professionalFlexGrid1";
            this.professionalFlexGrid1.Rows.Count = 1;
            this.professionalFlexGrid1.Rows.DefaultSize = 17;
            this.professionalFlexGrid1.Size = new System.Drawing.Size(449, 315);
            this.professionalFlexGrid1.TabIndex = 2;
            // 
            // unterAuftragToolStrip
            // 
            this.unterAuftragToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.unterAuftragToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripSeparator2,
            this.searchToolStripItem1});
            this.unterAuftragToolStrip.Location = new System.Drawing.Point(0, 0);
            this.unterAuftragToolStrip.Name = "unterAuftragToolStrip";
            this.unterAuftragToolStrip.Size = new System.Drawing.Size(449, 25);
            this.unterAuftragToolStrip.TabIndex = 1;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Checked = true;
            this.toolStripButton1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(91, 22);
            this.toolStripButton1.Text = "&Leistungstypen";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.CheckOnClick = true;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(102, 22);
            this.toolStripButton2.Text = "Artikel/&Gebühren";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.CheckOnClick = true;
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(89, 22);
            this.toolStripButton3.Text = "Sach&bearbeiter";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // searchToolStripItem1
            // 
            this.searchToolStripItem1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.searchToolStripItem1.BackColor = System.Drawing.SystemColors.Window;
            this.searchToolStripItem1.CueBanner = "Suchen";
            this.searchToolStripItem1.Name = "searchToolStripItem1";
            this.searchToolStripItem1.SelectionStart = 0;
            this.searchToolStripItem1.Size = new System.Drawing.Size(150, 20);
            // 
            // MandantAuftragDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(884, 425);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 400);
            this.Name = "MandantAuftragDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mandantenauftrag bearbeiten";
            ((System.ComponentModel.ISupportInitialize)(this.auftragBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stdAuftragBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leaGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.artikelGrid)).EndInit();
            this.toolStripPanel.ResumeLayout(false);
            this.toolStripPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.artikelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leaTypBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.auftragErrorProvider)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.commonTabPage.ResumeLayout(false);
            this.commonSplitContainer.Panel1.ResumeLayout(false);
            this.commonSplitContainer.Panel1.PerformLayout();
            this.commonSplitContainer.Panel2.ResumeLayout(false);
            this.commonSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commonSplitContainer)).EndInit();
            this.commonSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fieldGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.auftragFieldValueBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldErrorProvider)).EndInit();
            this.docsTabPage.ResumeLayout(false);
            this.docsSplitContainer.Panel1.ResumeLayout(false);
            this.docsSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.docsSplitContainer)).EndInit();
            this.docsSplitContainer.ResumeLayout(false);
            this.artikelTabPage.ResumeLayout(false);
            this.leaTabPage.ResumeLayout(false);
            this.sbTabPage.ResumeLayout(false);
            this.unterAuftragTabPage.ResumeLayout(false);
            this.unterAuftragSplitContainer.Panel1.ResumeLayout(false);
            this.unterAuftragSplitContainer.Panel2.ResumeLayout(false);
            this.unterAuftragSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.unterAuftragSplitContainer)).EndInit();
            this.unterAuftragSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.zeitraumGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unterAuftragBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.professionalFlexGrid1)).EndInit();
            this.unterAuftragToolStrip.ResumeLayout(false);
            this.unterAuftragToolStrip.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
