/*
 * Dialog that edits one table definition taken from the building block passed in and returns it as
 * a layout string through GetTabellenAufbau. The constructor fetches the definition and
 * initialises it with the text type and the layout string. OnShown copies its display flags, page
 * breaks, number format and columns into the controls. Each grid column carries its
 * SpaltenDefinition in Tag. Checkbox, toolbar and grid events write changes straight back into the
 * definition. LastClickedColumn is the shared selection that the mouse handler, the toolbar
 * buttons, the property grid and cell painting all read.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Editable;
using Vallalia.Beratung.Text;
using Vallalia.Common.Controls;
using Vallalia.Beratung;
using Vallalia.Common;
#endregion

namespace Vallalia.Beratung.Design
{
    #region TabellenForm
    internal partial class TabellenForm : PositionedForm
	{
		#region constructor TabellenForm
		/// <summary>
		/// aufbau is the existing layout string that Init parses; beb supplies both the definition
		/// object and the template list.
		/// </summary>
		public TabellenForm(TextTyp textTyp, string aufbau, BausteinEditableBase beb) : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			this.AcceptButton = this.okBn;
			this.CancelButton = this.abbrBn;

			// clickedColumn starts at 0, so setting -1 here counts as a change and clears the
			// property grid.
			this.LastClickedColumn = -1;

			this.baustein = beb;
			this.kuerzelTyp = beb.Kuerzel.Objekt.Typ;

			this.textTyp = textTyp;
			this.tabellenDefinition = beb.GetTabellenDefinition();
			this.tabellenDefinition.Init(textTyp,aufbau);

			// The template list is copied so it can serve as the combo's data source; the panel
			// stays hidden when there are no templates.
			this.defaultDefinitions = new List<TabellenDefinition.DefaultDefinition>(this.tabellenDefinition.GetDefaultDefinitions());
			this.defaultCb.DataSource = this.defaultDefinitions;
			// With no template preselected, defaultBn_Click returns at once until the user picks
			// one.
			this.defaultCb.SelectedItem = null;
			this.defaultPanel.Visible = this.defaultDefinitions.Count > 0;


		}
		#endregion
		
		readonly BausteinEditableBase baustein;
		readonly BausteinKuerzelTyp kuerzelTyp;
		readonly TextTyp textTyp;
		/// <summary>
		/// Not readonly because applying a template swaps in a fresh definition.
		/// </summary>
		TabellenDefinition tabellenDefinition;

		readonly List<TabellenDefinition.DefaultDefinition> defaultDefinitions;

		/// <summary>
		/// Maps each base cell font to a bold, underlined copy, so painting creates at most one
		/// font per distinct base font; all are disposed in OnFormClosed.
		/// </summary>
		readonly Dictionary<Font, Font> markierteSpalteFonts = new Dictionary<Font, Font>();



		#region LastClickedColumn
		int clickedColumn;
		private int LastClickedColumn
		{
			get { return clickedColumn; }
			// The property grid updates only when the index actually changes. A negative value
			// clears it; otherwise it shows that column's SpaltenDefinition for editing.
			set
			{
				if (clickedColumn != value)
				{
					this.clickedColumn = value;
					if (value < 0)
						this.propertyGrid.SelectedObject = null;
					else
						this.propertyGrid.SelectedObject = this.spaltenGrid.Columns[value].Tag;
				}
			}
		} 
		#endregion

		#region ShowTabellenSettings
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.ShowTabellenSettings();
		}
		/// <summary>
		/// Also used after a template is applied, so it rebuilds every control from the current
		/// definition. Setting Checked raises anzeigeChk_CheckedChanged only on a real change, and
		/// the handler then writes back the same flag it was loaded from.
		/// </summary>
		private void ShowTabellenSettings()
		{
			this.sumChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitSumme) != 0;
			this.positiveChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitPositiven) != 0;
			this.negativeChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitNegativen) != 0;
			this.saldo0Chk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitSaldo0) != 0;
			this.titelChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitTitel) != 0;
			this.titleSchattiertChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitTitelSchattiert) != 0;
			this.mitGruppierungChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitGruppierung) != 0;
			this.borderChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitRahmen) != 0;
			this.summenzeilenFettdruckChk.Checked = (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.SummenzeilenFettdruck) != 0;
			this.pageBreakRowsTxt.Text = this.tabellenDefinition.PageBreakRowsFormatted;

			this.CheckSetEnableAnzeige();


			this.formatControl.Selected = this.tabellenDefinition.Formatierung;

			this.LastClickedColumn = -1;
			// Columns are rebuilt from scratch; passing false to AddSpalte stops the loaded
			// columns from being added to the definition a second time.
			this.spaltenGrid.Columns.Clear();

			foreach (SpaltenDefinition s in this.tabellenDefinition.Spalten)
				this.AddSpalte(s, false);

			this.gruppenGrid.DataSource = this.tabellenDefinition.GruppenSpalten;
			this.ResetSpaltenCombo();

		}
		/// <summary>
		/// Most checkboxes are enabled by AllowChangeAnzeige. Title shading instead depends on the
		/// title being on, and the group grid depends on grouping being both changeable and
		/// switched on.
		/// </summary>
		private void CheckSetEnableAnzeige()
		{
			this.sumChk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitSumme) != 0;
			this.positiveChk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitPositiven) != 0;
			this.negativeChk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitNegativen) != 0;
			this.saldo0Chk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitSaldo0) != 0;
			this.titelChk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitTitel) != 0;
			this.titleSchattiertChk.Enabled = this.titelChk.Checked && (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitTitel) != 0;
			this.mitGruppierungChk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitGruppierung) != 0;
			this.gruppenGrid.Enabled = this.mitGruppierungChk.Enabled && (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitGruppierung) != 0;
			this.borderChk.Enabled = (this.tabellenDefinition.AllowChangeAnzeige & TabellenAnzeigeArten.MitRahmen) != 0;
		}
		#endregion

		#region OnClosing
		/// <summary>
		/// Runs on every close, OK or Cancel, so the definition always receives the format
		/// control's selection; the caller tells the two apart by DialogResult.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			this.tabellenDefinition.Formatierung = this.formatControl.Selected;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			foreach (Font f in this.markierteSpalteFonts.Values)
				f.Dispose();
			this.markierteSpalteFonts.Clear();
		}
		#endregion

		#region Click Events
		/// <summary>
		/// Requires a selected template and a Yes answer. It then discards the current settings by
		/// fetching a new definition and initialising it with the template's layout string.
		/// </summary>
		private void defaultBn_Click(object sender, EventArgs e)
		{
			TabellenDefinition.DefaultDefinition def = this.defaultCb.SelectedItem as TabellenDefinition.DefaultDefinition;
			if (def == null)
				return;

			DialogResult res = MessageBox.Show(this, "Möchten Sie die Standardvorlage als neue Tabellengrundlage verwenden?" +
						 "\r\nDamit gehen die bisher gesetzten Einstellungen verloren.", "Standardvorlage anwenden", 
						 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (res == DialogResult.No)
				return;

			this.tabellenDefinition = this.baustein.GetTabellenDefinition();
			this.tabellenDefinition.Init(this.textTyp, def.Aufbau);
			this.ShowTabellenSettings();

		}
		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void okBn_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion


		#region anzeigeChk

		/// <summary>
		/// One handler serves all nine checkboxes; the sender is mapped to its flag, which is then
		/// set or cleared. Enabled states are re-evaluated afterwards because shading and the group
		/// grid depend on other flags.
		/// </summary>
		private void anzeigeChk_CheckedChanged(object sender, EventArgs e)
		{

			TabellenAnzeigeArten anzeige = TabellenAnzeigeArten.None;
			CheckBox chk = (CheckBox)sender;

			if (chk == this.sumChk)
				anzeige = TabellenAnzeigeArten.MitSumme;
			else if (chk == this.positiveChk)
				anzeige = TabellenAnzeigeArten.MitPositiven;
			else if (chk == this.negativeChk)
				anzeige = TabellenAnzeigeArten.MitNegativen;
			else if (chk == this.saldo0Chk)
				anzeige = TabellenAnzeigeArten.MitSaldo0;
			else if (chk == this.titelChk)
				anzeige = TabellenAnzeigeArten.MitTitel;
			else if (chk == this.titleSchattiertChk)
				anzeige = TabellenAnzeigeArten.MitTitelSchattiert;
			else if (chk == this.mitGruppierungChk)
				anzeige = TabellenAnzeigeArten.MitGruppierung;
			else if (chk == this.borderChk)
				anzeige = TabellenAnzeigeArten.MitRahmen;
			else if (chk == this.summenzeilenFettdruckChk)
				anzeige = TabellenAnzeigeArten.SummenzeilenFettdruck;

			if (chk.Checked)
				this.tabellenDefinition.Anzeige |= anzeige;
			else
				this.tabellenDefinition.Anzeige &= ~anzeige;

			this.CheckSetEnableAnzeige();

		}
		#endregion

		#region Spalten Toolstrip
		#region Click Events
		/// <summary>
		/// Reloading on drop-down keeps the list of creatable column types current after columns
		/// were added or removed.
		/// </summary>
		private void spalteStripCb_DropDown(object sender, EventArgs e)
		{
			this.ResetSpaltenCombo();
		}
		private void spalteAddStripBn_Click(object sender, EventArgs e)
		{
			if (this.spalteStripCb.SelectedItem is TabellenSpaltenTypen)
			{
				// A new column is added to both the grid and the definition, scrolled into view
				// and selected.
				this.AddSpalte(this.tabellenDefinition.CreateSpaltenObject((TabellenSpaltenTypen)this.spalteStripCb.SelectedItem),true);
				this.ResetSpaltenCombo();
			}
		}

		private void spalteDeleteStripBn_Click(object sender, EventArgs e)
		{
			// LastClickedColumn is a grid index. After RemoveAt the later columns shift left, so
			// the decrement selects the column just before the deleted one. Deleting column 0
			// clears the selection.
			if (this.LastClickedColumn > -1)
			{
				SpaltenDefinition spd = (SpaltenDefinition)this.spaltenGrid.Columns[this.LastClickedColumn].Tag;
				this.spaltenGrid.Columns.RemoveAt(this.LastClickedColumn);
				this.tabellenDefinition.RemoveSpalte(spd);

				if (this.LastClickedColumn > 0)
					this.LastClickedColumn--;
				else
					this.LastClickedColumn = -1;

				this.spaltenGrid.Refresh();
				this.ResetSpaltenCombo();
			}
		}

		private void spalteLeftStripBn_Click(object sender, EventArgs e)
		{
			this.MoveColumn(true);

		}
		private void spalteRightStripBn_Click(object sender, EventArgs e)
		{
			this.MoveColumn(false);
		}
		/// <summary>
		/// Changing DisplayIndex raises ColumnDisplayIndexChanged, which moves the
		/// SpaltenDefinition in the definition as well. An empty display rectangle means the moved
		/// column is scrolled out of view, so the grid scrolls to it. Nothing happens at the first
		/// or last display position.
		/// </summary>
		private void MoveColumn(bool left)
		{
			if(this.LastClickedColumn > -1)
			{
				if (left && this.spaltenGrid.Columns[this.LastClickedColumn].DisplayIndex > 0)
				{
					DataGridViewColumn dgc=this.spaltenGrid.Columns[this.LastClickedColumn];
					dgc.DisplayIndex--;

					if (this.spaltenGrid.GetColumnDisplayRectangle(dgc.Index, true).IsEmpty)
						this.spaltenGrid.FirstDisplayedScrollingColumnIndex = dgc.Index;

					this.spaltenGrid.Refresh();
					this.ResetSpaltenCombo();
				}
				else if (!left && this.spaltenGrid.Columns[this.LastClickedColumn].DisplayIndex < this.spaltenGrid.Columns.Count-1)
				{
					DataGridViewColumn dgc = this.spaltenGrid.Columns[this.LastClickedColumn];
					dgc.DisplayIndex++;

					if (this.spaltenGrid.GetColumnDisplayRectangle(dgc.Index, true).IsEmpty)
						this.spaltenGrid.FirstDisplayedScrollingColumnIndex = dgc.Index;

					
					
					this.spaltenGrid.Refresh();
					this.ResetSpaltenCombo();
				}
			}
		}
		#endregion
		


		/// <summary>
		/// The previous selection is kept if it is still allowed; otherwise the first entry is
		/// chosen. The group maps list only the types of existing columns that are not in the
		/// creatable list, plus a "-" entry keyed by the type's default value.
		/// </summary>
		private void ResetSpaltenCombo()
		{
			object o = this.spalteStripCb.SelectedItem;
			this.spalteStripCb.Items.Clear();
			foreach (TabellenSpaltenTypen typ in this.tabellenDefinition.GetAllowedToCreateSpalten())
				this.spalteStripCb.Items.Add(typ);
			if (o != null && this.spalteStripCb.Items.Contains(o))
				this.spalteStripCb.SelectedItem = o;
			else if (this.spalteStripCb.Items.Count > 0)
				this.spalteStripCb.SelectedItem = this.spalteStripCb.Items[0];

			List<TabellenSpaltenTypen> allowedGroupSpalten = this.tabellenDefinition.GetAllowedToCreateSpalten();
			List<TabellenSpaltenTypen> vorhandeneSpalten = new List<TabellenSpaltenTypen>();
			foreach (SpaltenDefinition spd in this.tabellenDefinition.Spalten)
				if (!allowedGroupSpalten.Contains(spd.Typ))
					vorhandeneSpalten.Add(spd.Typ);

			this.gruppenGrid.Cols["GroupSpalte"].DataMap = new Dictionary<TabellenSpaltenTypen, string>();
			this.gruppenGrid.Cols["GroupSpalte"].DataMap.Add(default(TabellenSpaltenTypen), "-");
			foreach (TabellenSpaltenTypen s in vorhandeneSpalten)
				this.gruppenGrid.Cols["GroupSpalte"].DataMap.Add(s, s.Bezeichnung);


			this.gruppenGrid.Cols["AlternativSpalte"].DataMap = new Dictionary<TabellenSpaltenTypen, string>();
			this.gruppenGrid.Cols["AlternativSpalte"].DataMap.Add(default(TabellenSpaltenTypen), "-");
			foreach (TabellenSpaltenTypen s in vorhandeneSpalten)
				this.gruppenGrid.Cols["AlternativSpalte"].DataMap.Add(s, s.Bezeichnung);

		}

		/// <summary>
		/// The column header shows the type's name. col.Name only needs to be unique among the
		/// grid's columns at the time it is added.
		/// </summary>
		private void AddSpalte(SpaltenDefinition spalte, bool setTabellenDef)
		{
			DataGridViewColumn col = new DataGridViewColumn();
			col.HeaderText = spalte.Typ.Bezeichnung;
			col.Name = "col" + this.spaltenGrid.Columns.Count;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.Tag = spalte;

			this.spaltenGrid.Columns.Add(col);
			if (setTabellenDef)
			{
				this.tabellenDefinition.AddSpalte(spalte);
				this.spaltenGrid.FirstDisplayedScrollingColumnIndex = col.Index;
				this.LastClickedColumn = col.Index;

			}
		}
		#endregion

		/// <summary>
		/// The definition's ToString form is the layout string the constructor takes as aufbau.
		/// </summary>
		public string GetTabellenAufbau()
		{
			return this.tabellenDefinition.ToString();
		}

		/// <summary>
		/// The text, for example "5, 10", is passed to the definition only when the box loses
		/// focus.
		/// </summary>
		private void pageBreakRowsTxt_Leave(object sender, EventArgs e)
		{
			this.tabellenDefinition.PageBreakRowsFormatted = this.pageBreakRowsTxt.Text;
		}

		private void spaltenGrid_MouseUp(object sender, MouseEventArgs e)
		{
			// A click outside any column gives ColumnIndex -1, which clears the selection.
			DataGridView.HitTestInfo info = this.spaltenGrid.HitTest(e.X, e.Y);
			if (info != null)
				this.LastClickedColumn = info.ColumnIndex;
			// Repainting moves the highlight to the newly clicked column.
			this.spaltenGrid.Refresh();
		}

		private void spaltenGrid_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
		{
			this.tabellenDefinition.MoveSpalte((SpaltenDefinition)e.Column.Tag, e.Column.DisplayIndex);
		}

		/// <summary>
		/// Every cell of the selected column, header included, is drawn in blue with the cached
		/// bold, underlined font.
		/// </summary>
		private void spaltenGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (this.LastClickedColumn == e.ColumnIndex)
			{
				Font markiert;
				if (!this.markierteSpalteFonts.TryGetValue(e.CellStyle.Font, out markiert))
				{
					markiert = new Font(e.CellStyle.Font, FontStyle.Bold | FontStyle.Underline);
					this.markierteSpalteFonts.Add(e.CellStyle.Font, markiert);
				}
				e.CellStyle.Font = markiert;
				e.CellStyle.ForeColor = Color.Blue;
			}
		}
	}
	#endregion
}
