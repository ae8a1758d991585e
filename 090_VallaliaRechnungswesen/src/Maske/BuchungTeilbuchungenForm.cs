/*
 * Lets the user split one main booking (maskeHaupt.BuchungHaupt) into partial bookings in a grid,
 * and rolls the split back unless it is accepted. Each grid row holds only its BuchungBilanzTeil
 * in UserData. Drawing, edit start, edit commit and the selection dialogs all read and write that
 * object through a per-part mask from maskeHaupt.Create. The constructor keeps clones of the
 * parts, and OnFormClosed restores them unless one of the two buttons set buttonClose first. Three
 * labels bound to the main booking show its amount, the sum of the parts and the remaining
 * difference.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;
using Vallalia.Steuerung;
using Vallalia.Tools;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Maske
{
	internal class BuchungTeilbuchungenForm : Form
	{
		//* Felder
		//*

		private readonly List<BuchungBilanzTeil> orgTeileListe;
		/// <summary>
		/// Set by the cancel and accept handlers just before Close; if it is still false in
		/// OnFormClosed, for example after closing from the title bar, the edits are rolled back.
		/// </summary>
		private bool buttonClose;
		/// <summary>
		/// Column handles resolved by name in the constructor; their Index values are what
		/// ReadField, WriteField and the selection dialogs compare to map a grid column to a mask
		/// field.
		/// </summary>
		private readonly Column colBetrag;
		private readonly Column colStS;
		private readonly Column colGKonto;
		private readonly Column colBelegnummer;
		private readonly Column colSolmerex;
		private readonly Column colKtr;
		private readonly Column colMenge;
		private readonly Column colFaelligdatum;
		private readonly Column colZusatztext;
		private BuchungMaskeBaseManagement maskeHaupt;
		/// <summary>
		/// Id of the part whose row is selected when OnShown fills the grid; a value of 0 or less
		/// selects none.
		/// </summary>
		private readonly long firstSelectedTeilId;

		private IContainer components;
		private Button abbrBn;
		private Button ueberBn;
		private ToolStripEx toolStrip;
		private ToolStripButton addStripBn;
		private ToolStripButton removeStripBn;
		private Label buchungTeileLb;
		private Label buchungBilanzLb;
		private Label buchungTeileBetragLb;
		private Label buchungBilanzBetragLb;
		private BindingSource bindingSource;
		private ProfessionalFlexGrid teileGrid;
		private Label label1;
		private Label label2;
		private Label buchungRestBetragLb;
		private Label buchungRestLb;

		//*
		//* Konstruktoren
		//*

		public BuchungTeilbuchungenForm(BuchungMaskeBaseManagement maskeHaupt, long selectedTeilId)
		{
			InitializeComponent();
			// Binds the labels against the BuchungBilanz type here; the real main booking becomes
			// the data source only in OnShown.
			CreateBindings();

			this.Font = SystemFonts.MessageBoxFont;
			CancelButton = abbrBn;
			// This sets the renderer on ToolStripManager for the whole application, not only for
			// this form's tool strip.
			ToolStripManager.Renderer = new VallaliaToolStripRenderer();

			this.maskeHaupt = maskeHaupt;
			firstSelectedTeilId = selectedTeilId;

			colBetrag = teileGrid.Cols["Betrag"];
			colStS = teileGrid.Cols["StS"];
			colGKonto = teileGrid.Cols["GKonto"];
			colBelegnummer = teileGrid.Cols["Belegnummer"];
			colSolmerex = teileGrid.Cols["Solmerex"];
			colKtr = teileGrid.Cols["Ktr"];
			colMenge = teileGrid.Cols["Menge"];
			colFaelligdatum = teileGrid.Cols["Faelligdatum"];
			colZusatztext = teileGrid.Cols["Zusatztext"];

			// The snapshot is taken before the placeholder part below is created, so a rollback
			// also discards that placeholder.
			orgTeileListe = new List<BuchungBilanzTeil>();
			foreach (var teil in maskeHaupt.BuchungHaupt.TeilbuchungenAll)
			{
				var kopie = (BuchungBilanzTeil)teil.Clone();
				kopie.HauptBuchung = maskeHaupt.BuchungHaupt;
				orgTeileListe.Add(kopie);
			}

			// An empty main booking gets one blank part so the grid has a row to edit.
			if (maskeHaupt.BuchungHaupt.Teilbuchungen.Count == 0)
			{
				maskeHaupt.BuchungHaupt.CreateTeilbuchung();
			}

			// Cost-centre and cost-unit columns follow the fiscal year's settings; Menge shows if
			// either is enabled; all three stay hidden when there is no fiscal year.
			colSolmerex.Visible = maskeHaupt.Wirtschaftsjahr != null && maskeHaupt.Wirtschaftsjahr.Kostenstellen;
			colKtr.Visible = maskeHaupt.Wirtschaftsjahr != null && maskeHaupt.Wirtschaftsjahr.Kostentraeger;
			colMenge.Visible = maskeHaupt.Wirtschaftsjahr != null && (maskeHaupt.Wirtschaftsjahr.Kostenstellen || maskeHaupt.Wirtschaftsjahr.Kostentraeger);
		}

		//*
		//* Methoden
		//*

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Teilbuchungenliste zuweisen und in Grid einfuegen
			//
			bindingSource.DataSource = maskeHaupt.BuchungHaupt;
			// Editing stays off while rows are added and the start row is selected, because
			// teileGrid_AfterSelChange only starts the editor when AllowEditing is set. Cells get
			// no values here; their text comes from teileGrid_OwnerDrawCell.
			teileGrid.Redraw = false;
			teileGrid.AllowEditing = false;
			foreach (var teil in maskeHaupt.BuchungHaupt.Teilbuchungen)
			{
				var newRow = teileGrid.Rows.Add();
				newRow.UserData = teil;
				if (firstSelectedTeilId > 0 && teil.Id == firstSelectedTeilId)
					teileGrid.Row = newRow.Index;
			}
			teileGrid.Redraw = true;
			teileGrid.AllowEditing = true;
			teileGrid.StartEditing();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// Only controls with a non-regular style, such as the underlined and bold labels, get
			// a new font. They keep their size and style but take the form's font family.
			var fontName = Font.Name;
			foreach (var ctrl in GetFlatControls(this))
			{
				if (ctrl.Font != null && ctrl.Font.Style != FontStyle.Regular)
					ctrl.Font = new Font(fontName, ctrl.Font.Size, ctrl.Font.Style);
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);

			// Escape also goes through abbrBn as CancelButton, so only other ways of closing reach
			// this rollback.
			if (!buttonClose)
				ResetEdit();

			RemoveBindings();
		}

		private void CreateBindings()
		{
			bindingSource.DataSource = typeof(BuchungBilanz);
			((ISupportInitialize)bindingSource).BeginInit();
			// Formatting is enabled with N2, so the labels show amounts with two decimals.
			buchungBilanzBetragLb.DataBindings.Add("Text", bindingSource, "Betrag", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
			buchungTeileBetragLb.DataBindings.Add("Text", bindingSource, "BetragTeilbuchungen", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
			// Bound to BetragTeilbuchungen only so that it refreshes when that value changes; the
			// Format handler replaces the shown value with the remainder.
			buchungRestBetragLb.DataBindings.Add("Text", bindingSource, "BetragTeilbuchungen", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2").Format += bindingBuchungRestBetrag_Format;
			((ISupportInitialize)bindingSource).EndInit();
		}

		private void RemoveBindings()
		{
			buchungBilanzBetragLb.DataBindings.Clear();
			buchungTeileBetragLb.DataBindings.Clear();
		}

		/// <summary>
		/// Walks the control tree depth first and lazily, yielding each control before its
		/// children.
		/// </summary>
		private IEnumerable<Control> GetFlatControls(Control startCtrl)
		{
			foreach (Control ctrl in startCtrl.Controls)
			{
				yield return ctrl;

				foreach (var childCtrl in GetFlatControls(ctrl))
				{
					yield return childCtrl;
				}
			}
		}

		/// <summary>
		/// A new mask is built for every read, write and dialog call; nothing is cached per part.
		/// </summary>
		private BuchungMaskeBaseManagement GetMaskeTeil(BuchungBilanzTeil teil)
		{
			return maskeHaupt.Create(this, teil);
		}

		/// <summary>
		/// Works only in the counter-account column. It parses the current text into an account id,
		/// preselects the account type from the chart of accounts and offers only
		/// KontenTypen.Konto. If the user confirms, data becomes the chosen account's display text,
		/// or empty for id 0. A false result, from another column or a cancelled dialog, lets the
		/// caller try the next dialog.
		/// </summary>
		private bool TryCheckKontoSelectionDialog(BuchungBilanzTeil teil, int col, ref string data)
		{
			if (col != colGKonto.Index)
				return false;

			var maske = GetMaskeTeil(teil);

			long id, kontotypId;
			BuchungMaskeSetIncompleteActions actions;
			maske.WriteKonten(data, BuchungMaskeControlFields.GKonto, out id, out kontotypId, out actions);

			var kontotyp = BuchungUtils.GetPreSelectedKontentyp(maske.Management.Wirtschaftsjahr.Kontenplan, data);
			if (maske.ShowDialogKonten(kontotyp, false, new[] { KontenTypen.Konto }, ref id, ref kontotypId))
			{
				data = (id > 0 ? maske.Management.GetDisplayKonto(id, false) : string.Empty);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same pattern for the tax key column; a confirmed choice returns the key's numeric id as
		/// text, or empty if it is 0 or less.
		/// </summary>
		private bool TryCheckStsSelectionDialog(BuchungBilanzTeil teil, int col, ref string data)
		{
			if (col != colStS.Index)
				return false;

			var maske = GetMaskeTeil(teil);

			long id;
			maske.WriteSteuerschluessel(data, out id);

			int resStsId;
			if (maske.ShowDialogSteuerschluessel(ref id, out resStsId))
			{
				data = (resStsId > 0 ? resStsId.ToString() : string.Empty);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shared by the cost-centre and cost-unit columns; traeger is true only for the Ktr column
		/// and selects which list the mask uses.
		/// </summary>
		private bool TryCheckSolmerexKtrSelectionDialog(BuchungBilanzTeil teil, int col, ref string data)
		{
			if (col != colSolmerex.Index && col != colKtr.Index)
				return false;

			var traeger = (col == colKtr.Index);
			var maske = GetMaskeTeil(teil);

			long id;
			maske.WriteKostenstelleTraeger(data, traeger, out id);

			long resId;
			if (maske.ShowDialogKostenstelleTraeger(traeger, ref id, out resId))
			{
				data = (resId > 0 ? resId.ToString() : string.Empty);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hidden columns still map to their field. Any unmapped column, such as the fixed column,
		/// returns false with null data. formatted is true for display text and false for the raw
		/// edit text.
		/// </summary>
		private bool ReadField(BuchungBilanzTeil teil, int col, bool formatted, out string data)
		{
			var field = BuchungMaskeControlFields.None;
			if (col == colBetrag.Index)
				field = BuchungMaskeControlFields.Betrag;
			else if (col == colGKonto.Index)
				field = BuchungMaskeControlFields.GKonto;
			else if (col == colBelegnummer.Index)
				field = BuchungMaskeControlFields.Belegnummer;
			else if (col == colStS.Index)
				field = BuchungMaskeControlFields.Steuerschluessel;
			else if (col == colSolmerex.Index)
				field = BuchungMaskeControlFields.Kostenstelle;
			else if (col == colKtr.Index)
				field = BuchungMaskeControlFields.Kostentraeger;
			else if (col == colMenge.Index)
				field = BuchungMaskeControlFields.Menge;
			else if (col == colFaelligdatum.Index)
				field = BuchungMaskeControlFields.Faelligdatum;
			else if (col == colZusatztext.Index)
				field = BuchungMaskeControlFields.Zusatztext;

			if (field != BuchungMaskeControlFields.None)
			{
				var maske = GetMaskeTeil(teil);
				data = maske.ReadField(field, formatted);
				return true;
			}

			data = null;
			return false;
		}

		/// <summary>
		/// Uses the same column mapping as ReadField; the mask stores the text into the part. For
		/// unmapped columns the text is discarded and false is returned.
		/// </summary>
		private bool WriteField(BuchungBilanzTeil teil, int col, string data)
		{
			var field = BuchungMaskeControlFields.None;
			if (col == colBetrag.Index)
				field = BuchungMaskeControlFields.Betrag;
			else if (col == colGKonto.Index)
				field = BuchungMaskeControlFields.GKonto;
			else if (col == colBelegnummer.Index)
				field = BuchungMaskeControlFields.Belegnummer;
			else if (col == colStS.Index)
				field = BuchungMaskeControlFields.Steuerschluessel;
			else if (col == colSolmerex.Index)
				field = BuchungMaskeControlFields.Kostenstelle;
			else if (col == colKtr.Index)
				field = BuchungMaskeControlFields.Kostentraeger;
			else if (col == colMenge.Index)
				field = BuchungMaskeControlFields.Menge;
			else if (col == colFaelligdatum.Index)
				field = BuchungMaskeControlFields.Faelligdatum;
			else if (col == colZusatztext.Index)
				field = BuchungMaskeControlFields.Zusatztext;

			if (field != BuchungMaskeControlFields.None)
			{
				var maske = GetMaskeTeil(teil);
				maske.WriteField(field, data);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Creates the part on the main booking first, then moves the cursor to the new row's first
		/// non-fixed column, since Cols.Fixed is the number of fixed columns.
		/// </summary>
		private void AddNewTeilbuchung()
		{
			var newRow = teileGrid.Rows.Add();
			newRow.UserData = maskeHaupt.BuchungHaupt.CreateTeilbuchung();
			teileGrid.Row = newRow.Index;
			teileGrid.Col = teileGrid.Cols.Fixed;
		}

		/// <summary>
		/// Appends a row and returns true only when all of these hold. The parts do not yet add up
		/// to the main amount. The grid has data rows. The cursor is in the last cell of the last
		/// row. That row has an amount or an account. For example, with a total of 100 and a last
		/// row holding 60 on its account, leaving its last cell adds a blank row and puts the
		/// cursor back where it was.
		/// </summary>
		private bool CheckCreateNewRow()
		{
			if (maskeHaupt != null && maskeHaupt.BuchungHaupt.BetragTeilbuchungen == maskeHaupt.BuchungHaupt.Betrag)
				return false;

			// das Grid ist leer
			if (teileGrid.Rows.Count <= teileGrid.Rows.Fixed)
				return false;

			if (teileGrid.Row != teileGrid.Rows.Count - 1 || teileGrid.Col != teileGrid.Cols.Count - 1)
				return false;

			var lastBuchungTeil = teileGrid.Rows[teileGrid.Rows.Count - 1].UserData as BuchungBilanzTeil;
			if (lastBuchungTeil == null)
				return false;

			// An untouched last row does not trigger another one, so blank rows do not pile up.
			if (lastBuchungTeil.Betrag == 0 && lastBuchungTeil.GKontoId == 0)
				return false;

			var row = teileGrid.Row;
			var col = teileGrid.Col;

			// Leere Buchung als neuer Datensatz anlegen
			//
			AddNewTeilbuchung();

			teileGrid.Row = row;
			teileGrid.Col = col;

			return true;
		}

		private void ResetEdit()
		{
			// Replaces the current parts with the clones taken in the constructor.
			maskeHaupt.BuchungHaupt.SetTeilbuchungen(orgTeileListe);
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			ResetEdit();
			buttonClose = true;
			Close();
		}

		private void ueberBn_Click(object sender, EventArgs e)
		{
			// A part with an amount but no counter account blocks acceptance. A part with neither
			// is removed, but only after all checks pass, so a rejected attempt leaves every part
			// in place. For example, 70 and 30 on accounts plus an empty part, against a total of
			// 100, is accepted and the empty part is removed. If every part is empty, the sum
			// check is skipped.
			if (maskeHaupt.BuchungHaupt.Teilbuchungen.Count > 0)
			{
				decimal sumTeile = decimal.Zero;
				var existTeile = false;
				var removeUnused = new List<BuchungBilanzTeil>();

				foreach (var teil in maskeHaupt.BuchungHaupt.Teilbuchungen)
				{
					if (teil.GKontoId == 0 && teil.Betrag != decimal.Zero)
					{
						MessageBox.Show(this, "Bei mindestens einer Teilbuchung wurde kein Gegenkonto angegeben.", "Kein Gegenkonto angegeben", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					if (teil.GKontoId == 0 && teil.Betrag == decimal.Zero)
					{
						removeUnused.Add(teil);
					}

					sumTeile = sumTeile + teil.Betrag;
					existTeile = existTeile || teil.GKontoId != 0 || teil.Betrag != decimal.Zero;
				}

				if (existTeile && maskeHaupt.BuchungHaupt.Betrag != sumTeile)
				{
					MessageBox.Show(this, "Die Beträge der Teilbuchungen müssen in der Summe den Betrag der Hauptbuchung ergeben.", "Beträge nicht komplett aufgeteilt", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				foreach (var remove in removeUnused)
				{
					maskeHaupt.BuchungHaupt.RemoveTeilbuchung(remove);
				}
			}

			buttonClose = true;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void bindingBuchungRestBetrag_Format(object sender, ConvertEventArgs e)
		{
			// Remainder is total minus the parts: 100 − 60 shows 40.00 in N2 format.
			e.Value = (maskeHaupt.BuchungHaupt.Betrag - maskeHaupt.BuchungHaupt.BetragTeilbuchungen).ToString("N2");
		}

		private void addStripBn_Click(object sender, EventArgs e)
		{
			AddNewTeilbuchung();
		}

		private void removeStripBn_Click(object sender, EventArgs e)
		{
			// Nothing happens without a selection. The grid row is removed only if the main
			// booking confirms it removed the part.
			if (teileGrid.Row < 0)
				return;

			var teil = teileGrid.Rows[teileGrid.Row].UserData as BuchungBilanzTeil;
			if (teil != null && maskeHaupt.BuchungHaupt.RemoveTeilbuchung(teil))
			{
				teileGrid.Rows.Remove(teileGrid.Row);
			}
		}

		private void teileGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			if (e.Row < 0 || e.Col < 0)
				return;

			// Mapped cells always show the part's formatted value, so changes made through the
			// mask or a dialog appear without writing to the grid.
			var teil = teileGrid.Rows[e.Row].UserData as BuchungBilanzTeil;
			if (teil == null)
				return;

			string data;
			if (ReadField(teil, e.Col, true, out data))
			{
				// Anzeigetext aktualisieren falls eine Information zur Buchungszeile hinzugefuegt wurde
				e.Text = data;
			}
		}

		private void teileGrid_BeforeEdit(object sender, RowColEventArgs e)
		{
			if (e.Cancel || e.Row < 0 || e.Col < 0)
				return;

			var teil = teileGrid.Rows[e.Row].UserData as BuchungBilanzTeil;
			if (teil == null)
				return;

			string data;
			// The unformatted value is put into the cell so the editor opens on raw text, not
			// display formatting.
			if (ReadField(teil, e.Col, false, out data))
			{
				teileGrid.Rows[e.Row][e.Col] = data;
			}
		}

		private void teileGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Cancel || e.Row < 0 || e.Col < 0)
				return;

			var teil = teileGrid.Rows[e.Row].UserData as BuchungBilanzTeil;
			if (teil == null)
				return;

			// Appending "" turns a null cell value into an empty string before it is written to
			// the part.
			WriteField(teil, e.Col, teileGrid.Rows[e.Row][e.Col] + "");
		}

		private void teileGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (teileGrid.Row < 0 || teileGrid.Col < 0)
				return;

			var teil = teileGrid.Rows[teileGrid.Row].UserData as BuchungBilanzTeil;
			if (teil == null)
				return;

			string data;

			// F4 Taste
			if (e.KeyData == maskeHaupt.Keys.Selection && ReadField(teil, teileGrid.Col, false, out data))
			{
				// Dialog zu Kontenrahmensuche
				//
				if (TryCheckKontoSelectionDialog(teil, teileGrid.Col, ref data))
				{
					WriteField(teil, teileGrid.Col, data);
				}

				// Dialog zu Steuerschluessel
				//
				else if (TryCheckStsSelectionDialog(teil, teileGrid.Col, ref data))
				{
					WriteField(teil, teileGrid.Col, data);
				}

				// Dialog zu SOLMEREX/KTR
				//
				else if (TryCheckSolmerexKtrSelectionDialog(teil, teileGrid.Col, ref data))
				{
					WriteField(teil, teileGrid.Col, data);
				}
			}
		}

		private void teileGrid_KeyDownEdit(object sender, KeyEditEventArgs e)
		{
			if (e.Row < 0 || e.Col < 0)
				return;

			var teil = teileGrid.Rows[teileGrid.Row].UserData as BuchungBilanzTeil;
			if (teil == null)
				return;

			string data;

			// F4 Taste
			if (e.KeyData == maskeHaupt.Keys.Selection)
			{
				// In edit mode the dialog starts from the editor's live text. After a choice,
				// FinishEditing commits it through teileGrid_AfterEdit, and editing restarts on
				// the same cell.
				data = teileGrid.Editor.Text;

				// Dialog zu Kontenrahmensuche
				//
				if (TryCheckKontoSelectionDialog(teil, e.Col, ref data))
				{
					teileGrid.Editor.Text = data;
					if (teileGrid.FinishEditing())
						teileGrid.StartEditing();
				}

				// Dialog zu Steuerschluessel
				//
				else if (TryCheckStsSelectionDialog(teil, e.Col, ref data))
				{
					teileGrid.Editor.Text = data;
					if (teileGrid.FinishEditing())
						teileGrid.StartEditing();
				}

				// Dialog zu SOLMEREX/KTR
				//
				else if (TryCheckSolmerexKtrSelectionDialog(teil, e.Col, ref data))
				{
					teileGrid.Editor.Text = data;
					if (teileGrid.FinishEditing())
						teileGrid.StartEditing();
				}
			}
		}

		private void teileGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			// Each selection change either appends a row or puts the grid back into edit mode, so
			// the user types straight into cells.
			if (!CheckCreateNewRow() && teileGrid.AllowEditing)
				teileGrid.StartEditing();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Drops the snapshot and the reference to the main mask when the form is disposed.
				orgTeileListe.Clear();
				maskeHaupt = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid's column layout and styles come from resources. DrawMode OwnerDraw is what
		/// raises teileGrid_OwnerDrawCell, and Rows.Count 1 leaves only the fixed header row.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BuchungTeilbuchungenForm));
			this.abbrBn = new Button();
			this.ueberBn = new Button();
			this.toolStrip = new ToolStripEx();
			this.addStripBn = new ToolStripButton();
			this.removeStripBn = new ToolStripButton();
			this.buchungTeileLb = new Label();
			this.buchungBilanzLb = new Label();
			this.buchungTeileBetragLb = new Label();
			this.buchungBilanzBetragLb = new Label();
			this.bindingSource = new BindingSource(this.components);
			this.teileGrid = new ProfessionalFlexGrid();
			this.label1 = new Label();
			this.label2 = new Label();
			this.buchungRestBetragLb = new Label();
			this.buchungRestLb = new Label();
			this.toolStrip.SuspendLayout();
			((ISupportInitialize)(this.bindingSource)).BeginInit();
			((ISupportInitialize)(this.teileGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.abbrBn.Location = new Point(630, 317);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new Size(75, 23);
			this.abbrBn.TabIndex = 7;
			this.abbrBn.Text = "&Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.ueberBn.Location = new Point(520, 317);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new Size(104, 23);
			this.ueberBn.TabIndex = 6;
			this.ueberBn.Text = "&Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.addStripBn,
				this.removeStripBn});
			this.toolStrip.Location = new Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new Size(717, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addStripBn
			// 
			this.addStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.addStripBn.Image = Images.NewDocumentHS;
			this.addStripBn.ImageTransparentColor = Color.Magenta;
			this.addStripBn.Name = "addStripBn";
			this.addStripBn.Size = new Size(23, 22);
			this.addStripBn.Text = "Neue Teilbuchung hinzufügen";
			this.addStripBn.Click += new EventHandler(this.addStripBn_Click);
			// 
			// removeStripBn
			// 
			this.removeStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.removeStripBn.Image = Images.DeleteHS;
			this.removeStripBn.ImageTransparentColor = Color.Magenta;
			this.removeStripBn.Name = "removeStripBn";
			this.removeStripBn.Size = new Size(23, 22);
			this.removeStripBn.Text = "Teilbuchung entfernen";
			this.removeStripBn.Click += new EventHandler(this.removeStripBn_Click);
			// 
			// buchungTeileLb
			// 
			this.buchungTeileLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buchungTeileLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
			this.buchungTeileLb.Location = new Point(119, 274);
			this.buchungTeileLb.Name = "buchungTeileLb";
			this.buchungTeileLb.Size = new Size(102, 20);
			this.buchungTeileLb.TabIndex = 4;
			this.buchungTeileLb.Text = "Betrag Teilbuch.";
			this.buchungTeileLb.TextAlign = ContentAlignment.TopCenter;
			// 
			// buchungBilanzLb
			// 
			this.buchungBilanzLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buchungBilanzLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
			this.buchungBilanzLb.Location = new Point(12, 274);
			this.buchungBilanzLb.Name = "buchungBilanzLb";
			this.buchungBilanzLb.Size = new Size(84, 20);
			this.buchungBilanzLb.TabIndex = 2;
			this.buchungBilanzLb.Text = "Gesamtbetrag";
			this.buchungBilanzLb.TextAlign = ContentAlignment.TopCenter;
			// 
			// buchungTeileBetragLb
			// 
			this.buchungTeileBetragLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buchungTeileBetragLb.Location = new Point(119, 294);
			this.buchungTeileBetragLb.Name = "buchungTeileBetragLb";
			this.buchungTeileBetragLb.Size = new Size(102, 20);
			this.buchungTeileBetragLb.TabIndex = 5;
			this.buchungTeileBetragLb.Text = "0,00";
			this.buchungTeileBetragLb.TextAlign = ContentAlignment.TopCenter;
			// 
			// buchungBilanzBetragLb
			// 
			this.buchungBilanzBetragLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buchungBilanzBetragLb.Location = new Point(12, 294);
			this.buchungBilanzBetragLb.Name = "buchungBilanzBetragLb";
			this.buchungBilanzBetragLb.Size = new Size(84, 20);
			this.buchungBilanzBetragLb.TabIndex = 3;
			this.buchungBilanzBetragLb.Text = "0,00";
			this.buchungBilanzBetragLb.TextAlign = ContentAlignment.TopCenter;
			// 
			// teileGrid
			// 
			this.teileGrid.AllowDragging = AllowDraggingEnum.None;
			this.teileGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.teileGrid.AutoGenerateColumns = false;
			this.teileGrid.AutoResize = false;
			this.teileGrid.ColumnInfo = resources.GetString("teileGrid.ColumnInfo");
			this.teileGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.teileGrid.ExtendLastCol = true;
			this.teileGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
			this.teileGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
			this.teileGrid.Location = new Point(12, 28);
			this.teileGrid.Name = "teileGrid";
			this.teileGrid.Rows.Count = 1;
			this.teileGrid.Rows.DefaultSize = 17;
			this.teileGrid.SelectionMode = SelectionModeEnum.Cell;
			this.teileGrid.Size = new Size(693, 243);
			this.teileGrid.StyleInfo = resources.GetString("teileGrid.StyleInfo");
			this.teileGrid.TabIndex = 8;
			this.teileGrid.AfterSelChange += new RangeEventHandler(this.teileGrid_AfterSelChange);
			this.teileGrid.BeforeEdit += new RowColEventHandler(this.teileGrid_BeforeEdit);
			this.teileGrid.AfterEdit += new RowColEventHandler(this.teileGrid_AfterEdit);
			this.teileGrid.KeyDownEdit += new KeyEditEventHandler(this.teileGrid_KeyDownEdit);
			this.teileGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.teileGrid_OwnerDrawCell);
			this.teileGrid.KeyDown += new KeyEventHandler(this.teileGrid_KeyDown);
			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new Point(102, 294);
			this.label1.Name = "label1";
			this.label1.Size = new Size(11, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "-";
			// 
			// label2
			// 
			this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new Point(227, 294);
			this.label2.Name = "label2";
			this.label2.Size = new Size(14, 13);
			this.label2.TabIndex = 12;
			this.label2.Text = "=";
			// 
			// buchungRestBetragLb
			// 
			this.buchungRestBetragLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buchungRestBetragLb.Location = new Point(247, 294);
			this.buchungRestBetragLb.Name = "buchungRestBetragLb";
			this.buchungRestBetragLb.Size = new Size(90, 20);
			this.buchungRestBetragLb.TabIndex = 11;
			this.buchungRestBetragLb.Text = "0,00";
			this.buchungRestBetragLb.TextAlign = ContentAlignment.TopCenter;
			// 
			// buchungRestLb
			// 
			this.buchungRestLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buchungRestLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
			this.buchungRestLb.Location = new Point(247, 274);
			this.buchungRestLb.Name = "buchungRestLb";
			this.buchungRestLb.Size = new Size(90, 20);
			this.buchungRestLb.TabIndex = 10;
			this.buchungRestLb.Text = "Rest";
			this.buchungRestLb.TextAlign = ContentAlignment.TopCenter;
			// 
			// BuchungTeilbuchungenForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(717, 352);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buchungRestBetragLb);
			this.Controls.Add(this.buchungRestLb);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.teileGrid);
			this.Controls.Add(this.buchungBilanzBetragLb);
			this.Controls.Add(this.buchungTeileBetragLb);
			this.Controls.Add(this.buchungBilanzLb);
			this.Controls.Add(this.buchungTeileLb);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.ueberBn);
			this.Controls.Add(this.abbrBn);
			this.MinimumSize = new Size(600, 390);
			this.Name = "BuchungTeilbuchungenForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Teilbuchungen";
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((ISupportInitialize)(this.bindingSource)).EndInit();
			((ISupportInitialize)(this.teileGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
