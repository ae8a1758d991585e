/*
 * Edits a tree of KundeninfoGruppe objects, each holding child groups and KundeninfoWert value
 * fields, shown as tree rows in groupGrid, where each row's UserData holds the group or value it
 * shows. Display or DisplayValueSelectionMode sets _mainGroup, and DrawGroups rebuilds every row
 * from that root. Toolbar, context menu, clipboard and drag-drop handlers change the object tree,
 * then redraw and find the changed item again by reference. Grid edit events write cell input back
 * into the objects, while StartEdit and BeforeEdit block cells that don't apply to a row's kind,
 * to linked values, to ReadOnly or to value-selection mode. Init should run before Display, Save
 * or the dialogs, because they all use _laufwerk.
 */
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common.Controls;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.StammDaten;
using Vallalia.Stamm.Kanzlei;
using DrariRia.Controls;
using DrariRia.Controls.Edit;
using DrariRia.Design;
using mainlib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
	public partial class EditKundeninfoControl : UserControl
	{
		#region private variables

		/// <summary>
		/// Root of the tree being edited. DrawGroups starts from it and Save hands it to
		/// KundeninfoGruppeManager; while it is null nothing is drawn and Save returns false.
		/// </summary>
		private KundeninfoGruppe _mainGroup;
		/// <summary>
		/// Set only by Display. It is passed on to ZisFormelForm, and Display expands each group in
		/// it before drawing.
		/// </summary>
		private IEnumerable<KundeninfoGruppe> _mainGroups;
		/// <summary>
		/// Grid column indexes, looked up once by column name in the constructor. Every handler
		/// compares e.Col against these fields rather than against fixed numbers.
		/// </summary>
		private readonly int _colBezeichnung;
		private readonly int _colSummieren;
		private readonly int _colDatentyp;
		private readonly int _colFormatAuswahl;
		private readonly int _colStandardwert;
		private bool _readOnly;
		/// <summary>
		/// True after DisplayValueSelectionMode. It blocks drag start, cell editing and the context
		/// menu, and SetSelectionMode hides the extra columns.
		/// </summary>
		private bool _valueSelectionMode;
		private string _laufwerk;
		
		/// <summary>
		/// Maps each KundeninfoEigenePerson value to its display text. Built by CreateDataMap and
		/// attached to the "EigenePerson" cell style, so a cell can store the enum value while
		/// showing text.
		/// </summary>
		private Dictionary<KundeninfoEigenePerson, string> _dataMapEigenePerson;
		
		/// <summary>
		/// LeaDefinition per number passed to cp.GetVorg. LoadLeistungen and the Standardwert
		/// button dialogs fill it, and DrawValues reads it to show a Bezeichnung instead of raw
		/// numbers; entries are added once and never removed.
		/// </summary>
		private readonly Dictionary<int, LeaDefinition> _leaDefCache;

		#endregion

		#region public events

		/// <summary>
		/// Raised from groupGrid_SelChange on every selection change, including moves onto group
		/// rows, where SelectedKundeninfoWert is null.
		/// </summary>
		[Description("Ereignis wird ausgelöst wenn ein anderer KundeninfoWert selektiert wird.")]
		public event EventHandler KundeninfoWertSelChange;

		[Description("Ereignis wird ausgelöst wenn ein KundeninfoWert doppelt angeklickt wird.")]
		public event EventHandler KundeninfoWertMouseDoubleClick;

		[Description("Ereignis wird ausgelöst wenn ein KundeninfoGruppe doppelt angeklickt wird.")]
		public event EventHandler KundeninfoGruppeMouseDoubleClick;

		#endregion

		#region constructor

		public EditKundeninfoControl()
		{
			// Must run first: the column lookups below read columns that InitializeComponent
			// creates from the ColumnInfo resource.
			this.InitializeComponent();

			_colBezeichnung = groupGrid.Cols["Bezeichnung"].Index;
			_colSummieren = groupGrid.Cols["Summieren"].Index;
			_colDatentyp = groupGrid.Cols["Datentyp"].Index;
			_colFormatAuswahl = groupGrid.Cols["FormatAuswahl"].Index;
			_colStandardwert = groupGrid.Cols["Standardwert"].Index;

			// Must follow the column lookups, because CreateDataMap attaches a DataMap to the
			// column at _colDatentyp.
			this.CreateDataMap();

			_leaDefCache = new Dictionary<int, LeaDefinition>();
		}

		#endregion

		#region public methods

		/// <summary>
		/// Only stores the value. Display, LoadLeistungen, the button dialogs, AddFormel,
		/// SetCustomSelection and Save all read it later.
		/// </summary>
		public void Init(string laufwerk)
		{
			_laufwerk = laufwerk;
		}

		/// <summary>
		/// Grid type that the designer uses for groupGrid. Its only override hands the call
		/// straight to the base class.
		/// </summary>
		public class KundenInfoGrid : ProfessionalFlexGrid
		{
			public override CellRange GetMergedRange(int row, int col, bool clip)
			{
				return base.GetMergedRange(row, col, clip);
			}
		}

		#endregion

		#region control events

		/// <summary>
		/// Starts out cancelled and is re-enabled only when the pointer is over a group row or a
		/// value row of groupGrid. A row holds one kind of object, so at most one of the two blocks
		/// below sets the dragged object.
		/// </summary>
		private void dragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
		{
			e.Cancel = true;

			if (_valueSelectionMode)
			{
				return;
			}

			if (e.DragControl != this.groupGrid)
			{
				return;
			}

			var group = this.MouseInKundeninfoGruppe;
			if (group != null)
			{
				e.DisplayText = group.Bezeichnung;
				e.DragDropObject = group;
				e.Effect = DragDropEffects.Link;
				e.Cancel = false;
			}

			var value = this.MouseInKundeninfoWert;
			if (value != null)
			{
				e.DisplayText = value.Bezeichnung;
				e.DragDropObject = value;
				e.Effect = DragDropEffects.Link;
				e.Cancel = false;
			}
		}

		/// <summary>
		/// Shows no drop effect unless the target under the pointer is a group row. A value may be
		/// dropped on any group. A group is refused when RecursivCheck finds the target is the
		/// dragged group, lies inside it, or already holds it as a direct child.
		/// </summary>
		private void dragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(typeof(KundeninfoGruppe)))
			{
				var group = this.MouseInKundeninfoGruppe;
				var checkGroup = (KundeninfoGruppe)e.Data.GetData(typeof(KundeninfoGruppe));

				if (group == null)
				{
					return;
				}

				if (!this.RecursivCheck(group, checkGroup))
				{
					e.Effect = e.AllowedEffect;
				}
			}
			else if (e.Data.GetDataPresent(typeof(KundeninfoWert)))
			{
				var group = this.MouseInKundeninfoGruppe;
				if (group == null)
				{
					return;
				}

				e.Effect = e.AllowedEffect;
			}
		}

		/// <summary>
		/// Moves the dropped object into the group under the pointer: it is detached from the tree
		/// below _mainGroup, re-parented, appended to the target's list, and then the grid is
		/// redrawn and the moved item is selected again.
		/// </summary>
		private void dragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(KundeninfoGruppe)))
			{
				KundeninfoGruppe droppedGroup = null;
				if (e.Data.GetDataPresent(typeof(KundeninfoGruppe)))
				{
					droppedGroup = (KundeninfoGruppe)e.Data.GetData(typeof(KundeninfoGruppe));
				}

				// Same-group and already-a-direct-child drops are left unchanged here as well as
				// in the DragOver check.
				var group = this.MouseInKundeninfoGruppe;
				if (group == null)
				{
					return;
				}
				if (group == droppedGroup)
				{
					return;
				}
				if (droppedGroup != null && group.Childs.Contains(droppedGroup))
				{
					return;
				}

				// The search starts at _mainGroup.Childs and goes down, so the root itself is
				// never detached.
				this.RemoveGroup(_mainGroup.Childs, droppedGroup);

				if (droppedGroup != null)
				{
					droppedGroup.Parent = group;
					group.Childs.Add(droppedGroup);
				}

				this.DrawGroups();

				this.SelectGroup(droppedGroup);
			}
			else if (e.Data.GetDataPresent(typeof(KundeninfoWert)))
			{
				KundeninfoWert droppedValue = null;
				if (e.Data.GetDataPresent(typeof(KundeninfoWert)))
				{
					droppedValue = (KundeninfoWert)e.Data.GetData(typeof(KundeninfoWert));
				}

				var group = this.MouseInKundeninfoGruppe;
				// The early return checks the selected group, while the move itself uses the group
				// under the pointer.
				var curGroup = this.SelectedKundeninfoGruppe;

				if (curGroup == null)
				{
					return;
				}
				if (droppedValue != null && group.Values.Contains(droppedValue))
				{
					return;
				}

				// Starting from a one-element list holding _mainGroup lets the search also cover
				// values placed directly on the root.
				this.RemoveValue(new List<KundeninfoGruppe>() { _mainGroup }, droppedValue);

				if (droppedValue != null)
				{
					droppedValue.KundeninfoGruppe = group;
					group.Values.Add(droppedValue);
				}

				this.DrawGroups();
				this.SelectValue(droppedValue);
			}
		}

		/// <summary>
		/// A selected group row takes precedence; the selected value is moved only when the current
		/// row is not a group. A false result from MoveChild or MoveValue skips the redraw and
		/// reselection.
		/// </summary>
		private void upToolStripButton_Click(object sender, EventArgs e)
		{
			var group = this.SelectedRealKundeninfoGruppe;
			if (group != null)
			{
				if (!group.MoveChild(true))
				{
					return;
				}

				// DrawGroups rebuilds every row, so the moved item is found again by reference
				// rather than by its old row index.
				this.DrawGroups();
				this.SelectGroup(group);
			}
			else
			{
				var value = this.SelectedKundeninfoWert;
				if (value == null)
				{
					return;
				}
				if (!value.MoveValue(true))
				{
					return;
				}

				this.DrawGroups();
				this.SelectValue(value);
			}
		}

		/// <summary>
		/// Mirror of upToolStripButton_Click; passing false to MoveChild or MoveValue moves the
		/// item one place down.
		/// </summary>
		private void downToolStripButton_Click(object sender, EventArgs e)
		{
			var group = this.SelectedRealKundeninfoGruppe;
			if (group != null)
			{
				if (!group.MoveChild(false))
				{
					return;
				}

				this.DrawGroups();
				this.SelectGroup(group);
			}
			else
			{
				var value = this.SelectedKundeninfoWert;
				if (value == null)
				{
					return;
				}
				if (!value.MoveValue(false))
				{
					return;
				}

				this.DrawGroups();
				this.SelectValue(value);
			}
		}

		private void addGroupToolStripButton_Click(object sender, EventArgs e)
		{
			this.AddGroup();
		}

		private void removeGroupToolStripButton_Click(object sender, EventArgs e)
		{
			this.RemoveGroup();
		}

		private void addValueToolStripButton_Click(object sender, EventArgs e)
		{
			this.AddValueField();
		}

		private void removeValueToolStripButton_Click(object sender, EventArgs e)
		{
			this.RemoveValueField();
		}

		private void addValuefieldToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.AddValueField();
		}

		private void removeValuefieldToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.RemoveValueField();
		}

		private void addGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.AddGroup();
		}

		private void removeGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.RemoveGroup();
		}

		/// <summary>
		/// Stores the object under the string formats "KundeninfoGruppe" or "KundeninfoWert", which
		/// pasteToolStripMenuItem_Click and contextMenuStrip_Opening test for. A group row wins
		/// over a value row.
		/// </summary>
		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.SelectedRealKundeninfoGruppe != null)
			{
				Clipboard.SetData("KundeninfoGruppe", this.SelectedRealKundeninfoGruppe);
			}
			else if (this.SelectedKundeninfoWert != null)
			{
				Clipboard.SetData("KundeninfoWert", this.SelectedKundeninfoWert);
			}
		}

		/// <summary>
		/// Pastes a Copy of the clipboard object into SelectedKundeninfoGruppe, which for a value
		/// row is the group that owns it. A group is refused when the target has the same Id, so a
		/// group isn't pasted into itself.
		/// </summary>
		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Clipboard.ContainsData("KundeninfoGruppe"))
			{
				var group = (KundeninfoGruppe)Clipboard.GetData("KundeninfoGruppe");
				if (group == null)
				{
					return;
				}

				var parent = this.SelectedKundeninfoGruppe;
				if (parent == null || parent.Id == group.Id)
				{
					return;
				}

				var copy = group.Copy();
				copy.Parent = parent;
				parent.Childs.Add(copy);
				// Sortindex becomes the copy's list position, which is the last index: a parent
				// that had 3 children gives the copy 3.
				copy.Sortindex = parent.Childs.IndexOf(copy);

				this.DrawGroups();
				this.SelectGroup(copy);
			}
			else if (Clipboard.ContainsData("KundeninfoWert"))
			{
				var value = (KundeninfoWert)Clipboard.GetData("KundeninfoWert");
				var parent = this.SelectedKundeninfoGruppe;

				if (value == null || parent == null)
				{
					return;
				}

				var copy = value.Copy();
				copy.KundeninfoGruppe = parent;
				parent.Values.Add(copy);
				copy.Sortindex = parent.Values.IndexOf(copy);

				this.DrawGroups();
				this.SelectValue(copy);
			}
		}

		private void formelToolStripButton_Click(object sender, EventArgs e)
		{
			this.AddFormel();
		}

		private void addFormelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.AddFormel();
		}

		/// <summary>
		/// Writes an edited cell back into the row's object. The branch is picked by column: name,
		/// data type, format or selection, summing checkbox, or default value.
		/// </summary>
		private void groupGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Col == _colBezeichnung)
			{
				var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
				if (group != null)
				{
					group.Bezeichnung = groupGrid.GetData(e.Row, e.Col).ToString();
				}

				var value = groupGrid.Rows[e.Row].UserData as KundeninfoWert;
				if (value != null)
				{
					value.Bezeichnung = groupGrid.GetData(e.Row, e.Col).ToString();
				}

				// Repaints column 0 of the edited row after the name changes.
				groupGrid.Invalidate(e.Row, 0);
			}
			else if (e.Col == _colDatentyp)
			{
				// The object comes from the current row, not from e.Row.
				var value = this.SelectedKundeninfoWert;
				if (value == null)
				{
					return;
				}

				var newTyp = (KundeninfoDatentyp)groupGrid.GetData(e.Row, e.Col);

				if (newTyp == value.Datentyp)
				{
					return;
				}

				// Changing the type of a field that already has person values needs confirmation;
				// on No, the cell gets the old type back and nothing else changes.
				if (value.HasPersonValues)
				{
					if (MessageBox.Show(this, "Wenn Sie den Datentyp bei einem Wertefeld mit bereits existierenden Personendaten ändern, werden die Personenbezogene-Werte zurückgesetzt."+Environment.NewLine+Environment.NewLine+"Möchten Sie den Datentyp dennoch ändern?", "Änderung eines Datentyps", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						groupGrid.SetData(e.Row, e.Col, value.Datentyp);
						return;
					}
				}
				// A new type clears the format and the format cell, and sets DatentypChanged on
				// the value.
				value.Datentyp = newTyp;
				value.Format = string.Empty;
				value.DatentypChanged = true;
				groupGrid.SetData(e.Row, _colFormatAuswahl, string.Empty);

				// Gives the format cell the style of the new type. For Leistungstyp and
				// Leistungsgruppe the same style goes onto the Standardwert cell, so that cell
				// gets the "|..." button handled in groupGrid_CellButtonClick.
				var cs = GetCellStyle(value);
				if (cs != null)
				{
					var cr = groupGrid.GetCellRange(e.Row, _colFormatAuswahl);
					cr.Style = cs;
                    if (value.Datentyp == KundeninfoDatentyp.Leistungstyp ||
                        value.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
                    {
                        var cr2 = groupGrid.GetCellRange(e.Row, _colStandardwert);
                        cr2.Style = cs;
                    }
                }
                // The default is reset for every type change, and the cell shows whatever
                // DefaultWert holds afterwards.
                value.SetDefaultWert(string.Empty);
                groupGrid.SetData(e.Row, _colStandardwert, value.DefaultWert);
				// Selection types open the custom selection dialog at once, so the new choice list
				// can be entered straight away.
				if (value.Datentyp == KundeninfoDatentyp.Auswahl ||
					value.Datentyp == KundeninfoDatentyp.Mehrfachauswahl)
				{
					this.SetCustomSelection();
				}
			}
			else if (e.Col == _colFormatAuswahl)
			{
                // For value rows, the format text is stored only when FormatSupported. When
                // AuswahlSupported, the cell holds a KundeninfoEigenePerson mapped through
                // _dataMapEigenePerson; its ToString gives the enum name that Enum.Parse reads
                // back, and an empty cell leaves the old choice in place.
                var value = this.SelectedKundeninfoWert;
                if (value != null)
                {
                    if (value.FormatSupported)
                    {
                        value.Format = groupGrid.GetData(e.Row, e.Col).ToString();
                    }
                    else if (value.AuswahlSupported)
                    {
                        if (!string.IsNullOrEmpty(groupGrid.GetData(e.Row, e.Col).ToString()))
                        {
                            KundeninfoEigenePerson p = (KundeninfoEigenePerson)Enum.Parse(typeof(KundeninfoEigenePerson), groupGrid.GetData(e.Row, e.Col).ToString());
                            value.EigenePersonAuswahl = p;
                        }
                    }
                    // The default cell is refreshed after a format change, from the DefaultWert
                    // the value now holds.
                    groupGrid.SetData(e.Row, _colStandardwert, value.DefaultWert);
                }
                // On a group row the same column holds the summing format, stored as
                // FormatSummierung.
                var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
                if (group != null)
                {
                    group.FormatSummierung = groupGrid.GetData(e.Row, e.Col).ToString();
                }
            }
            else if (e.Col == _colSummieren)
            {
                // The checkbox only matters on group rows. Unchecking it clears FormatSummierung
                // and the format cell, because BeforeEdit locks that cell on groups that don't
                // sum.
                var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
                if (group == null)
                {
                    return;
                }

                var check = groupGrid.GetCellCheck(e.Row, e.Col);
                group.Summieren = (check == CheckEnum.Checked);

                if (!group.Summieren)
                {
                    group.FormatSummierung = string.Empty;
                    groupGrid.SetData(e.Row, _colFormatAuswahl, string.Empty);
                }

                // Swaps the format cell between the "GroupFormat" style, which has a combo list of
                // summing formats, and "GroupNormal", whose combo list is empty.
                var cs = GetCellStyle(group, _colFormatAuswahl);
                if (cs == null)
                {
                    return;
                }
                var cr = groupGrid.GetCellRange(e.Row, _colFormatAuswahl);
                cr.Style = cs;
            }
            else if (e.Col == _colStandardwert)
            {
                // Leistungstyp and Leistungsgruppe defaults are set only through the button
                // dialog, so typed text is ignored for them. Other types pass through
                // SetDefaultWert, and the cell shows the resulting DefaultWert.
                var value = this.SelectedKundeninfoWert;
                if (value == null)
                {
                    return;
                }
                if (value.Datentyp == KundeninfoDatentyp.Leistungsgruppe || value.Datentyp == KundeninfoDatentyp.Leistungstyp)
                {
                    return;
                }
                value.SetDefaultWert(groupGrid.GetData(e.Row, e.Col).ToString());
                groupGrid.SetData(e.Row, e.Col, value.DefaultWert);
            }
        }

        /// <summary>
        /// Row 0 and the type, format, summing and default columns never show an error; the other
        /// columns show the Error of the row's group or value. A row holds one kind of object, so
        /// at most one of the two checks applies.
        /// </summary>
        private void groupGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
        {
            if (e.Row <= 0)
            {
                return;
            }
            if (e.Col == _colDatentyp || e.Col == _colFormatAuswahl || e.Col == _colSummieren || e.Col == _colStandardwert)
            {
                return;
            }

            var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
            if (!string.IsNullOrEmpty(group?.Error))
            {
                e.ErrorText = group.Error;
            }
            var value = groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (!string.IsNullOrEmpty(value?.Error))
            {
                e.ErrorText = value.Error;
            }
        }

        /// <summary>
        /// Refuses any new selection whose left column is 0, so selections never include column 0.
        /// </summary>
        private void groupGrid_BeforeSelChange(object sender, RangeEventArgs e)
        {
            var range = e.NewRange;
            if (range.IsValid)
            {
                if (e.NewRange.c1 == 0)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Blocks editing entirely when ReadOnly or when the row's value has a live link
        /// (SyncInformation present and not Geloescht). For the Standardwert column it also blocks
        /// values that are not Defaultable, values edited through a dialog, and group rows.
        /// </summary>
        private void groupGrid_StartEdit(object sender, RowColEventArgs e)
        {
            if (this.ReadOnly)
            {
                e.Cancel = true;
                return;
            }
            var value = groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (value?.SyncInformation != null)
            {
                if (value != null && value.SyncInformation?.Geloescht == false)
                {
                    e.Cancel = true;
                    return;
                }
            }
            if (e.Row > -1)
            {
                if (e.Col == _colStandardwert)
                {
                    if (e.Col == _colStandardwert && value != null && !value.Defaultable)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (e.Col == _colStandardwert && value != null)
                    {
                        if (value.IsDialogWert)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    // A numeric default is placed in the cell as DefaultWertNumerisch before the
                    // editor opens, so editing starts from that form instead of the displayed
                    // DefaultWert.
                    if (e.Col == _colStandardwert && value != null && value.Datentyp == KundeninfoDatentyp.Numerisch)
                    {
                        this.groupGrid.SetData(e.Row, e.Col, value.DefaultWertNumerisch);
                        return;
                    }
                    var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
                    if (group != null)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Every edit is blocked in value-selection mode. On group rows the type and default cells
        /// are always locked, and the format cell is locked while Summieren is false.
        /// </summary>
        private void groupGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (e.Row <= -1)
            {
                return;
            }
            if (_valueSelectionMode)
            {
                e.Cancel = true;
                return;
            }

            var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
            if (group != null)
            {
                if (e.Col == _colDatentyp || (group.Summieren == false && e.Col == _colFormatAuswahl) || e.Col == _colStandardwert)
                {
                    e.Cancel = true;
                    return;
                }
            }

            var value = groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (value == null)
            {
                return;
            }
            // On value rows the format cell is locked when the type supports neither a format nor
            // a selection.
            if (e.Col == _colFormatAuswahl && !value.FormatSupported && !value.AuswahlSupported)
            {
                e.Cancel = true;
                return;
            }
            if (e.Col == _colSummieren || (e.Col == _colFormatAuswahl && !value.FormatSupported && !value.AuswahlSupported))
            {
                // The summing cell of a value row is locked only while the value has a live link.
                if (value.SyncInformation != null && (value.SyncInformation?.Geloescht ?? false) == false)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Sets which value commands are available. Custom selection needs an unlinked Auswahl or
        /// Mehrfachauswahl value, the formula command needs a Formel value, and link removal needs
        /// a live link. On a group row value is null, so all six are disabled.
        /// </summary>
        private void groupGrid_SelChange(object sender, EventArgs e)
        {
            var value = this.SelectedKundeninfoWert;
            this.customSelectionToolStripButton.Enabled = (value != null && (value.SyncInformation == null || value.SyncInformation.Geloescht) && (value.Datentyp == KundeninfoDatentyp.Auswahl || value.Datentyp == KundeninfoDatentyp.Mehrfachauswahl));
            this.customSelectionToolStripMenuItem.Enabled = (value != null && (value.SyncInformation == null || value.SyncInformation.Geloescht) && (value.Datentyp == KundeninfoDatentyp.Auswahl || value.Datentyp == KundeninfoDatentyp.Mehrfachauswahl));
            this.formelToolStripButton.Enabled = value != null && value.Datentyp == KundeninfoDatentyp.Formel;
            this.addFormelToolStripMenuItem.Enabled = value != null && value.Datentyp == KundeninfoDatentyp.Formel;
            this.deleteLinkToKundeninfoToolStripButton.Enabled = ((value?.SyncInformation) != null && !value.SyncInformation.Geloescht);
            this.deleteLinkToKundeninfoToolStripMenuItem.Enabled = ((value?.SyncInformation) != null && !value.SyncInformation.Geloescht);
            this.OnKundeninfoWertSelChange(e);
        }

        /// <summary>
        /// Double clicks on row 0 or outside rows are ignored. The event raised follows the current
        /// selection rather than the clicked row, and the value check comes before the group check.
        /// </summary>
        private void groupGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (groupGrid.MouseRow <= 0)
            {
                return;
            }

            if (this.SelectedKundeninfoWert != null)
            {
                this.OnKundeninfoWertMouseDoubleClick(EventArgs.Empty);
            }
            if (this.SelectedRealKundeninfoGruppe != null)
            {
                this.OnKundeninfoGruppeMouseDoubleClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the "|..." button of Standardwert cells on dialog values. The chosen item is
        /// stored as default text "bereich;id": bereich 12 with an item Id of 5 gives "12;5". No
        /// bereich or no item gives an empty default.
        /// </summary>
        private void groupGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            if (e.Row <= -1)
            {
                return;
            }
            if (e.Col != _colStandardwert)
            {
                return;
            }

            var value = groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (value == null || !value.IsDialogWert)
            {
                return;
            }

            if (value.Datentyp == KundeninfoDatentyp.Leistungstyp)
            {
                Leistungstyp leistung;
                int bereichNummer;
                if (LeistungsSelector.ShowDialogBereichSelection(this, _laufwerk, "Leistung auswählen", value.Leistungstypnummer, value.Leistungstypbereichsnummer, out leistung, out bereichNummer))
                {
                    LeaDefinition leaDef;
                    // The LeaDefinition of a bereich not yet cached is loaded now, so the lookup
                    // below can find its display name; the connection pool is opened only in that
                    // case.
                    if (bereichNummer > 0 && !_leaDefCache.ContainsKey(bereichNummer))
                    {
                        using (VallaliaConnectionPool cp = new VallaliaConnectionPool(_laufwerk))
                        {
                            _leaDefCache.Add(bereichNummer, LeaManager.LoadAll(cp.GetVorg((uint)bereichNummer)));
                        }
                    }
                    if (bereichNummer > 0 && leistung != null)
                    {
                        value.SetDefaultWert(bereichNummer + ";" + leistung.Id);
                    }
                    else
                    {
                        value.SetDefaultWert(string.Empty);
                    }
                    // Reads the display name back through the value's own
                    // Leistungstypbereichsnummer and Leistungstypnummer. The cell text changes
                    // only if both cache lookups succeed.
                    Leistungstyp lea;
                    if (_leaDefCache.TryGetValue(value.Leistungstypbereichsnummer, out leaDef))
                    {
                        if (leaDef.TryGetLea(value.Leistungstypnummer, out lea))
                        {
                            groupGrid.SetData(e.Row, e.Col, lea.Bezeichnung);
                        }
                    }
                }
            }
            else if (value.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
            {
                Leistungsgruppe leistungsgruppe;
                int bereichNummer;
                if (LeistungsSelector.ShowDialogBereichGruppeSelection(this, _laufwerk, "Leistunggruppe auswählen", value.Leistungsgruppennummer, value.Leistungsgruppebereichsnummer, out leistungsgruppe, out bereichNummer))
                {
                    LeaDefinition leaDef;
                    // Same caching step as the Leistungstyp branch, for the bereich of a
                    // Leistungsgruppe.
                    if (bereichNummer > 0 && !_leaDefCache.ContainsKey(bereichNummer))
                    {
                        using (VallaliaConnectionPool cp = new VallaliaConnectionPool(_laufwerk))
                        {
                            _leaDefCache.Add(bereichNummer, LeaManager.LoadAll(cp.GetVorg((uint)bereichNummer)));
                        }
                    }
                    if (bereichNummer > 0 && leistungsgruppe != null)
                    {
                        value.SetDefaultWert(bereichNummer + ";" + leistungsgruppe.Id);
                    }
                    else
                    {
                        value.SetDefaultWert(string.Empty);
                    }

                    // The group name is looked up through the value's
                    // Leistungsgruppebereichsnummer and Leistungsgruppennummer; the cell changes
                    // only when both lookups succeed.
                    Leistungsgruppe gruppe;
                    if (_leaDefCache.TryGetValue(value.Leistungsgruppebereichsnummer, out leaDef))
                    {
                        if (leaDef.TryGetGruppe(value.Leistungsgruppennummer, out gruppe))
                        {
                            groupGrid.SetData(e.Row, e.Col, gruppe.Bezeichnung);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the node's collapsed state into the group, so the next DrawGroups, which rebuilds
        /// every row, restores it.
        /// </summary>
        private void groupGrid_AfterCollapse(object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Row >= groupGrid.Rows.Count)
            {
                return;
            }
            var row = this.groupGrid.Rows[e.Row];
            if (row != null && row.IsNode)
            {
                var group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
                if (group != null)
                {
                    group.Collapsed = row.Node.Collapsed;
                }
            }
        }

        private void customSelectionToolStripButton_Click(object sender, EventArgs e)
        {
            this.SetCustomSelection();
        }

        private void customSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetCustomSelection();
        }

        /// <summary>
        /// The menu doesn't open at all in value-selection mode. Otherwise Paste is enabled when
        /// the clipboard holds either custom format.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (_valueSelectionMode)
            {
                e.Cancel = true;
                return;
            }

            this.pasteToolStripMenuItem.Enabled = Clipboard.ContainsData("KundeninfoGruppe") ||
                                          Clipboard.ContainsData("KundeninfoWert");
        }

        protected virtual void OnKundeninfoWertMouseDoubleClick(EventArgs e)
        {
            this.KundeninfoWertMouseDoubleClick?.Invoke(this, e);
        }

        private void OnKundeninfoGruppeMouseDoubleClick(EventArgs e)
        {
            this.KundeninfoGruppeMouseDoubleClick?.Invoke(this, e);
        }

        private void OnKundeninfoWertSelChange(EventArgs e)
        {
            this.KundeninfoWertSelChange?.Invoke(this, e);
        }

        #endregion

        #region properties

        /// <summary>
        /// Turning ReadOnly on first ends any open cell edit, so it is committed through AfterEdit
        /// before the grid is disabled. Toolbar, grid and company panel are enabled or disabled
        /// together.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                if (_readOnly)
                {
                    groupGrid.FinishEditing();
                }
                this.kundenInfoToolStrip.Enabled = !_readOnly;
                this.groupGrid.Enabled = !_readOnly;
                this.firmenfreigabePanel.Enabled = !_readOnly;
            }
        }

        #endregion

        #region public methods

        public void FinishEditing()
        {
            groupGrid.FinishEditing();
        }

        #endregion

        #region private properties

        /// <summary>
        /// Only returns a group when the current row itself is a group; on a value row it returns
        /// null.
        /// </summary>
        private KundeninfoGruppe SelectedRealKundeninfoGruppe
        {
            get
            {
                return groupGrid.Row <= -1 ? null : groupGrid.Rows[groupGrid.Row].UserData as KundeninfoGruppe;
            }
        }

        /// <summary>
        /// On a value row this returns the owning group. DrawGroup writes a group's values right
        /// after the group row and before its child groups, so the nearest group row above a value
        /// owns it: with rows 1 A, 2 a1, 3 B, 4 b1, row 4 gives B and row 2 gives A.
        /// </summary>
        internal KundeninfoGruppe SelectedKundeninfoGruppe
        {
            get
            {
                if (groupGrid.Row > -1)
                {
                    var value = groupGrid.Rows[groupGrid.Row].UserData as KundeninfoWert;
                    if (value != null)
                    {
                        for (var i = groupGrid.Row - 1; i > -1; i--)
                        {
                            var group = groupGrid.Rows[i].UserData as KundeninfoGruppe;
                            if (group != null)
                            {
                                return group;
                            }
                        }
                    }
                    else
                    {
                        return groupGrid.Rows[groupGrid.Row].UserData as KundeninfoGruppe;
                    }

                    return null;
                }

                return null;
            }
            // Selects the first group row with the same Id and scrolls it into view. Ids of 0 or
            // below are ignored, so groups without a stored Id can't be selected this way.
            set
            {
                if (value.Id <= 0)
                {
                    return;
                }

                foreach (Row row in groupGrid.Rows)
                {
                    var group = row.UserData as KundeninfoGruppe;
                    if (group?.Id == value.Id)
                    {
                        groupGrid.Select(row.Index, _colBezeichnung, true);
                        row.Node.EnsureVisible();
                        break;
                    }
                }
            }
        }

        public KundeninfoWert SelectedKundeninfoWert
        {
            get
            {
                return groupGrid.Row <= -1 ? null : groupGrid.Rows[groupGrid.Row].UserData as KundeninfoWert;
            }
            // Expands every tree level first, so a value inside a collapsed group can be found and
            // selected by Id; an Id of 0 is ignored.
            internal set
            {
                if (value.Id == 0)
                {
                    return;
                }

                groupGrid.Tree.Show(groupGrid.Tree.MaximumLevel);

                foreach (Row row in groupGrid.Rows)
                {
                    var group = row.UserData as KundeninfoWert;
                    if (group?.Id == value.Id)
                    {
                        groupGrid.Select(row.Index, _colBezeichnung, true);
                        row.Node.EnsureVisible();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Goes by pointer position rather than selection, which the drag-drop handlers need. It
        /// returns null outside the cells or on a value row.
        /// </summary>
        private KundeninfoGruppe MouseInKundeninfoGruppe
        {
            get
            {
                int row = groupGrid.MouseRow;
                int col = groupGrid.MouseCol;
                if (row < 0)
                {
                    return null;
                }
                if (col < 0)
                {
                    return null;
                }
                return groupGrid.Rows[row].UserData as KundeninfoGruppe;
            }
        }

        private KundeninfoWert MouseInKundeninfoWert
        {
            get
            {
                int row = groupGrid.MouseRow;
                int col = groupGrid.MouseCol;
                if (row < 0)
                {
                    return null;
                }
                if (col < 0)
                {
                    return null;
                }
                return groupGrid.Rows[row].UserData as KundeninfoWert;
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// Binding the source to a type detaches the radio buttons from any earlier group object.
        /// The panel is hidden, the grid is switched to selection mode and the root is drawn. A new
        /// group with no name gets its editor opened on row 1, the first row after the header.
        /// </summary>
        public void DisplayValueSelectionMode(KundeninfoGruppe group)
        {
            firmenfreigabeBindingSource.DataSource = typeof(KundenInfoGruppeFirmenfreigabe);
            this.firmenfreigabePanel.Visible = false;
            this.SetSelectionMode(true);

            _mainGroup = group;
            this.DrawGroups();
            if (_mainGroup != null && (_mainGroup.Id == 0 && string.IsNullOrEmpty(_mainGroup.Bezeichnung)))
            {
                groupGrid.StartEditing(1, _colBezeichnung);
            }
        }

        /// <summary>
        /// In selection mode only the Bezeichnung column stays visible, the toolbar and context
        /// menu go away and the focus rectangle is hidden; false restores them.
        /// </summary>
        internal void SetSelectionMode(bool b)
        {
            _valueSelectionMode = b;

            this.kundenInfoToolStrip.Visible = !_valueSelectionMode;
            groupGrid.Cols[_colSummieren].Visible = !_valueSelectionMode;
            groupGrid.Cols[_colDatentyp].Visible = !_valueSelectionMode;
            groupGrid.Cols[_colFormatAuswahl].Visible = !_valueSelectionMode;
            groupGrid.Cols[_colStandardwert].Visible = !_valueSelectionMode;
            this.contextMenuStrip.Enabled = !_valueSelectionMode;
            groupGrid.FocusRect = _valueSelectionMode ? FocusRectEnum.None : FocusRectEnum.Light;
        }

        /// <summary>
        /// Binds the company panel to the group and the current Firma returned by
        /// MainManager.GetFirma. The "all companies" radio is disabled while any value in the tree
        /// has a live link.
        /// </summary>
        public void Display(KundeninfoGruppe group, IEnumerable<KundeninfoGruppe> mainGroups)
        {
            var mainGruppenFreigabe = new KundenInfoGruppeFirmenfreigabe(group, MainManager.GetFirma(_laufwerk));
            firmenfreigabeBindingSource.DataSource = mainGruppenFreigabe;
            this.firmenfreigabePanel.Visible = true;
            this.firmenfreigabeRadioButton.Enabled = !mainGruppenFreigabe.HasValidVerknuepfung();


            this.SetSelectionMode(false);

            _mainGroup = @group;
            _mainGroups = mainGroups;

            // Preloads the LeaDefinition of every bereich that the values use, so DrawValues can
            // show names for Leistung defaults.
            LoadLeistungen(group);

            // Only the groups in mainGroups are expanded here; their descendants keep their own
            // Collapsed flags.
            foreach (KundeninfoGruppe gr in _mainGroups)
            {
                gr.Collapsed = false;
            }
            this.DrawGroups();
            if (_mainGroup != null && _mainGroup.Id == 0)
            {
                if (string.IsNullOrEmpty(_mainGroup.Bezeichnung))
                {
                    groupGrid.StartEditing(1, _colBezeichnung);
                }
            }
        }

		/// <summary>
		/// Collects the distinct positive bereich numbers of all Leistung values in the tree and
		/// loads each one not yet cached, over one connection pool. Values with bereich numbers 3,
		/// 3 and 7 give the list [3, 7].
		/// </summary>
		private void LoadLeistungen(KundeninfoGruppe group)
		{
			this.Cursor = Cursors.WaitCursor;

			var cache = new List<int>();
			var werte = new List<KundeninfoWert>();
			this.GetWerte(group, ref werte);

			foreach (var w in werte)
			{
				if (w.Datentyp== KundeninfoDatentyp.Leistungstyp )
				{
					if (w.Leistungstypbereichsnummer > 0 && !cache.Contains(w.Leistungstypbereichsnummer))
					{
						cache.Add(w.Leistungstypbereichsnummer);
					}
				}
				else if (w.Datentyp==KundeninfoDatentyp.Leistungsgruppe)
				{
					if (w.Leistungsgruppebereichsnummer > 0 && !cache.Contains(w.Leistungsgruppebereichsnummer))
					{
						cache.Add(w.Leistungsgruppebereichsnummer);
					}
				}
			}

			using (var cp = new VallaliaConnectionPool(_laufwerk))
			{
				foreach (var c in cache)
				{
					if (!_leaDefCache.ContainsKey(c))
					{
						_leaDefCache.Add(c, LeaManager.LoadAll(cp.GetVorg((uint)c)));
					}
				}
			}

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Walks the tree depth first: the group's values, then each child group's. The same value
		/// object is added only once, and deleted values are included.
		/// </summary>
		private void GetWerte(KundeninfoGruppe group, ref List<KundeninfoWert> werte)
		{
			if (group == null)
			{
				return;
			}
			if (werte == null)
			{
				werte = new List<KundeninfoWert>();
			}
			foreach (var w in group.Values)
			{
				if (!werte.Contains(w))
				{
					werte.Add(w);
				}
			}

			foreach (var g in group.Childs)
			{
				this.GetWerte(g, ref werte);
			}
		}
		#endregion

		#region private methods

		#region draw

		/// <summary>
		/// Redraw stays off while rows are rebuilt. Cutting the row count to the fixed rows removes
		/// all data rows before the recursive draw starts at level 0.
		/// </summary>
		private void DrawGroups()
		{
			groupGrid.Redraw = false;

			groupGrid.Rows.Count = groupGrid.Rows.Fixed;
			this.DrawGroup(_mainGroup, 0);

			this.groupGrid.Redraw = true;
		}

		/// <summary>
		/// Writes one group row, then its values at level + 1, then each child group at level + 1.
		/// A deleted group is skipped with its whole subtree, values included.
		/// </summary>
		private void DrawGroup(KundeninfoGruppe gruppe, int level)
		{
			if (gruppe == null || gruppe.Geloescht)
			{
				return;
			}

			var row = groupGrid.Rows.Add();
			row.Style = groupGrid.Styles["GroupStyle"];
			row.IsNode = true;
			row.Node.Level = level;

			// Bezeichnung
			row[_colBezeichnung] = gruppe.Bezeichnung;
			// The summing style sets the column to bool, so the cell shows a checkbox.
			var cs = GetCellStyle(gruppe, _colSummieren);
			if (cs != null)
			{
				var cr = groupGrid.GetCellRange(row.Index, _colSummieren);
				cr.Style = cs;
			}
			row[_colSummieren] = gruppe.Summieren;

			cs = GetCellStyle(gruppe, _colFormatAuswahl);
			if (cs != null)
			{
				var cr = groupGrid.GetCellRange(row.Index, _colFormatAuswahl);
				cr.Style = cs;
			}
			row[_colFormatAuswahl] = gruppe.FormatSummierung;
			row.UserData = gruppe;

			this.DrawValues(gruppe.Values, level + 1);

			if (gruppe.Childs.Count > 0)
			{
				foreach (var item in gruppe.Childs)
				{
					this.DrawGroup(item, level + 1);
				}
			}

			// Collapsed is set only after the child rows exist, so collapsing the node also hides
			// them.
			row.Node.Collapsed = gruppe.Collapsed;
		}

		/// <summary>
		/// Adds one tree row per value that isn't deleted. Linked values get a shared "linked"
		/// style across the Bezeichnung to Standardwert cells, plus a link image; that style is
		/// created on first use.
		/// </summary>
		private void DrawValues(IEnumerable<KundeninfoWert> values, int level)
		{
			foreach (KundeninfoWert item in values)
			{
				if (item.Geloescht)
				{
					continue;
				}
				var row = groupGrid.Rows.Add();
				row.IsNode = true;
				row.Node.Level = level;

				if (item.SyncInformation != null)
				{
					if (item.SyncInformation?.Geloescht == false)
					{
						if (!groupGrid.Styles.Contains("linked"))
						{
							groupGrid.Styles.Add("linked", this.groupGrid.Styles.Normal);
						}
						CellStyle linkedStyle = groupGrid.Styles["linked"];
						linkedStyle.BackColor = Color.GhostWhite;
						groupGrid.SetCellImage(row.Index, _colBezeichnung, Vallalia.Properties.Resources.link);
						CellRange cr = groupGrid.GetCellRange(row.Index, _colBezeichnung, row.Index, _colStandardwert);
						cr.Style = linkedStyle;
					}
				}

				// Bezeichnung
				row[_colBezeichnung] = item.Bezeichnung;
				row[_colDatentyp] = item.Datentyp;
				// The format column holds the person choice for selection types, otherwise the
				// format text.
				if (item.AuswahlSupported)
				{
					row[_colFormatAuswahl] = item.EigenePersonAuswahl;
				}
				else
				{
					row[_colFormatAuswahl] = item.Format;
				}

				// Leistung defaults are shown by their Bezeichnung from _leaDefCache; if the
				// bereich or item isn't found, the default cell stays empty.
				if (item.Datentyp == KundeninfoDatentyp.Leistungstyp )
				{
					LeaDefinition leaDef;
					Leistungstyp lea;
					if (_leaDefCache.TryGetValue(item.Leistungstypbereichsnummer, out leaDef)
						&&
						item.Datentyp == KundeninfoDatentyp.Leistungstyp
						&&
						leaDef.TryGetLea(item.Leistungstypnummer, out lea))
					{
						row[_colStandardwert] = lea.Bezeichnung;
					}
				}
				else if (item.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
				{
					LeaDefinition leaDef;
					Leistungsgruppe leag;
					if (_leaDefCache.TryGetValue(item.Leistungsgruppebereichsnummer, out leaDef)
						&&
						item.Datentyp == KundeninfoDatentyp.Leistungsgruppe
						&&
						leaDef.TryGetGruppe(item.Leistungsgruppennummer, out leag))
					{
						row[_colStandardwert] = leag.Bezeichnung;
					}
				}
				else
				{
					row[_colStandardwert] = item.DefaultWert;
				}

				row.UserData = item;

				// Linked values stop here and keep the "linked" style, without the type style,
				// combo list or button below.
				if (item.SyncInformation != null)
				{
					if (item.SyncInformation?.Geloescht == false)
					{
						continue;
					}
				}

				var cs = GetCellStyle(item);
				if (cs != null)
				{
					var cr = groupGrid.GetCellRange(row.Index, _colFormatAuswahl);
					cr.Style = cs;

					if (item.Datentyp == KundeninfoDatentyp.Leistungstyp || item.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
					{
						var cr2 = groupGrid.GetCellRange(row.Index, _colStandardwert);
						cr2.Style = cs;
					}
				}
			}
		}

		/// <summary>
		/// Returns the format-column style for a value type. Numerisch and Formel share the
		/// "Numerisch" style and Datum has "Datum", each with a combo list of format examples.
		/// EigenePerson maps enum values to text. Leistung types get a style named after the value
		/// Id with a "|..." combo list, which shows the cell button. Any other type gets an
		/// Id-named style with an empty list.
		/// </summary>
		private CellStyle GetCellStyle(KundeninfoWert value)
		{
			CellStyle cs;
			switch (value.Datentyp)
			{
				case KundeninfoDatentyp.Numerisch:
				case KundeninfoDatentyp.Datum:
				case KundeninfoDatentyp.Formel:
					string name = value.Datentyp == KundeninfoDatentyp.Datum ? "Datum" : "Numerisch";
					cs = groupGrid.Styles.Add(name, this.groupGrid.Styles.Normal);
					cs.TextAlign = TextAlignEnum.LeftCenter;

					string list = null;
					if (value.FormatSupported)
					{
						list = this.BuildFormatString(value.FormatExamples);
					}

					if (!string.IsNullOrEmpty(list))
					{
						cs.ComboList = list;
					}
					break;
				case KundeninfoDatentyp.EigenePerson:
                    cs = groupGrid.Styles.Add("EigenePerson", this.groupGrid.Styles.Normal);
					cs.DataMap = _dataMapEigenePerson;
					break;
				case KundeninfoDatentyp.Leistungstyp:
					cs = groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
					cs.ComboList = "|...";
					cs.ImageAlign = ImageAlignEnum.LeftCenter;
					cs.TextAlign = TextAlignEnum.LeftCenter;
					break;
				case KundeninfoDatentyp.Leistungsgruppe:
					cs = groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
					cs.ComboList = "|...";
					cs.ImageAlign = ImageAlignEnum.LeftCenter;
					cs.TextAlign = TextAlignEnum.LeftCenter;
					break;
				default:
					cs = groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
					cs.ComboList = string.Empty;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Returns the group style for a column. For the format column it is "GroupFormat" with the
		/// summing formats when Summieren is set, otherwise "GroupNormal" with an empty list. For
		/// the summing column it is a bool checkbox style. For any other column it returns null,
		/// and the callers then skip the style.
		/// </summary>
		private CellStyle GetCellStyle(KundeninfoGruppe group, int colIdx)
		{
			CellStyle cs = null;
			if (colIdx == _colFormatAuswahl)
			{
				if (group.Summieren)
				{
					cs = groupGrid.Styles.Add("GroupFormat", this.groupGrid.Styles.Normal);

					var list = this.BuildFormatString(KundeninfoGruppe.FormatExampleSummierung);
					if (!string.IsNullOrEmpty(list))
					{
						cs.ComboList = list;
					}
				}
				else
				{
					cs = groupGrid.Styles.Add("GroupNormal", this.groupGrid.Styles.Normal);
					cs.ComboList = string.Empty;
				}
			}
			else if (colIdx == _colSummieren)
			{
				cs = groupGrid.Styles.Add("GroupSumSelection", this.groupGrid.Styles.Normal);
				cs.DataType = typeof(bool);
			}
			return cs;
		}

		/// <summary>
		/// Joins format examples into a combo list separated by "|" and drops the trailing pipe:
		/// {"0", "0.00"} gives "0|0.00". A null array gives null and an empty array gives an empty
		/// string.
		/// </summary>
		private string BuildFormatString(string[] formats)
		{
			if (formats == null)
			{
				return null;
			}

			var builder = new StringBuilder();
			foreach (var format in formats)
			{
				builder.Append(format + "|");
			}

			if (builder.Length == 0)
			{
				return string.Empty;
			}

			return builder.Remove(builder.Length - 1, 1).ToString();
		}

		/// <summary>
		/// Gives the Datentyp column a map from each KundeninfoDatentyp value to its
		/// DescriptiveEnumConverter text, so cells store the enum value that AfterEdit casts back.
		/// The same kind of map is built for KundeninfoEigenePerson and kept for its cell style.
		/// </summary>
		private void CreateDataMap()
		{
			var converter = new DescriptiveEnumConverter(typeof(KundeninfoDatentyp));

			var map = new Dictionary<KundeninfoDatentyp, string>();
			// ReSharper disable once LoopCanBeConvertedToQuery
			foreach (KundeninfoDatentyp value in Enum.GetValues(typeof(KundeninfoDatentyp)))
			{
				map.Add(value, converter.ConvertToString(value));
			}
            groupGrid.Cols[_colDatentyp].DataMap = map;

			converter = new DescriptiveEnumConverter(typeof(KundeninfoEigenePerson));

			_dataMapEigenePerson = new Dictionary<KundeninfoEigenePerson, string>();
			// ReSharper disable once LoopCanBeConvertedToQuery
			foreach (KundeninfoEigenePerson value in Enum.GetValues(typeof(KundeninfoEigenePerson)))
			{
				_dataMapEigenePerson.Add(value, converter.ConvertToString(value));
			}
		}
		#endregion

		#region non visual stuff

		/// <summary>
		/// Adds the new group under SelectedKundeninfoGruppe, which on a value row is the owning
		/// group, and expands that parent so the new row is visible. Sortindex becomes the group's
		/// position, the last index in Childs. With no group selected, the new group isn't
		/// attached, so after the redraw there is no row for SelectGroup to find.
		/// </summary>
		private void AddGroup()
		{
			var newGroup = new KundeninfoGruppe();
			var parentGroup = this.SelectedKundeninfoGruppe;
			if (parentGroup != null)
			{
				parentGroup.Collapsed = false;
				newGroup.Parent = parentGroup;

				parentGroup.Childs.Add(newGroup);

				newGroup.Sortindex = parentGroup.Childs.IndexOf(newGroup);
			}

			this.DrawGroups();

			this.SelectGroup(newGroup);
		}

		/// <summary>
		/// Deletes the selected group, or the owning group when a value row is selected. The root
		/// has no Parent and cannot be removed. The group and its descendants are only flagged
		/// Geloescht and then skipped by DrawGroup.
		/// </summary>
		private void RemoveGroup()
		{
			var removeGroup = this.SelectedKundeninfoGruppe;
			if (removeGroup?.Parent == null)
			{
				return;
			}

			this.RemoveGroupRecursive(removeGroup);
			removeGroup.Parent?.ResortChildsSortIdx();

			// Selection moves to the row above the old one, such as row 4 after row 5. With no
			// current row it goes to 0, and after the redraw it is clamped to the last row.
			int nextRow = groupGrid.Row > -1 && groupGrid.Row - 1 <= groupGrid.Rows.Count - 1 ? groupGrid.Row - 1 : 0;

			this.DrawGroups();

			if (nextRow <= groupGrid.Rows.Count - 1)
			{
				groupGrid.Select(nextRow, groupGrid.Col);
			}
			else
			{
				groupGrid.Select(groupGrid.Rows.Count - 1, groupGrid.Col);
			}
		}

		/// <summary>
		/// Flags the group and every descendant group; values aren't flagged, but they disappear
		/// with their group because DrawGroup skips the whole subtree.
		/// </summary>
		private void RemoveGroupRecursive(KundeninfoGruppe group)
		{
			if (group == null)
			{
				return;
			}

			group.Geloescht = true;

			foreach (var child in group.Childs)
			{
				this.RemoveGroupRecursive(child);
			}
		}

		/// <summary>
		/// The new field joins the selected or owning group, is given its position as Sortindex and
		/// becomes selected. With no group selected, a message appears and nothing is added.
		/// </summary>
		private void AddValueField()
		{
			var newValue = new KundeninfoWert();
			var parentGroup = this.SelectedKundeninfoGruppe;
			if (parentGroup != null)
			{
				parentGroup.Collapsed = false;

				newValue.KundeninfoGruppe = parentGroup;
				parentGroup.Values.Add(newValue);
				newValue.Sortindex = parentGroup.Values.IndexOf(newValue);

				this.DrawGroups();

				this.SelectValue(newValue);
			}
			else
			{
				MessageBox.Show(this, @"Sie müssen zuerst eine Gruppe auswählen um ein Wertefeld zu hinterlegen.",
								@"Keine Gruppe ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// A field that has person values needs confirmation, and only Yes deletes it. It is
		/// flagged Geloescht rather than removed, and its group's Sortindex values are renumbered.
		/// </summary>
		private void RemoveValueField()
		{
			var value = this.SelectedKundeninfoWert;
			if (value == null)
			{
				return;
			}
			if (value.HasPersonValues)
			{
				if (MessageBox.Show(this,
									@"Es existieren bereits personenbezogene Werte zu diesem Wertefeld. Möchten Sie wirklich löschen?",
									@"Wertefeld löschen", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) !=
					DialogResult.Yes)
				{
					return;
				}
			}

			value.Geloescht = true;
			value.KundeninfoGruppe?.ResortValuesSortIdx();

			int nextRow = groupGrid.Row > -1 && groupGrid.Row - 1 <= groupGrid.Rows.Count - 1 ? groupGrid.Row - 1 : 0;

			this.DrawGroups();

			if (nextRow <= groupGrid.Rows.Count - 1)
			{
				groupGrid.Select(nextRow, groupGrid.Col);
			}
			else
			{
				groupGrid.Select(groupGrid.Rows.Count - 1, groupGrid.Col);
			}
		}

		/// <summary>
		/// Detaches removeGroup from the first list that holds it, searching depth first, and
		/// returns true once it has been removed.
		/// </summary>
		private bool RemoveGroup(IList<KundeninfoGruppe> groups, KundeninfoGruppe removeGroup)
		{
			if (groups.Contains(removeGroup))
			{
				groups.Remove(removeGroup);
				return true;
			}

			foreach (var group in groups)
			{
				if (group.Childs.Count > 0 && this.RemoveGroup(group.Childs, removeGroup))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Searches each group's values, then each child's values, then recurses into the child's
		/// own children, and stops at the first list that held the value.
		/// </summary>
		private bool RemoveValue(IList<KundeninfoGruppe> groups, KundeninfoWert removeValue)
		{
			foreach (var group in groups)
			{
				if (group.Values.Count > 0 && this.RemoveValue(group.Values, removeValue))
				{
					return true;
				}

				foreach (var item in group.Childs)
				{
					if (item.Values.Count > 0 && this.RemoveValue(item.Values, removeValue))
					{
						return true;
					}
					if (item.Childs.Count > 0 && this.RemoveValue(item.Childs, removeValue))
					{
						return true;
					}
				}
			}

			return false;
		}

		private bool RemoveValue(IList<KundeninfoWert> values, KundeninfoWert removeValue)
		{
			if (values.Contains(removeValue))
			{
				values.Remove(removeValue);
				return true;
			}

			return false;
		}

		/// <summary>
		/// True when the drop target is the dragged group or lies inside it, which
		/// ParentRecursivCheck finds by walking the target's parents, or when the dragged group is
		/// already a direct child of the target.
		/// </summary>
		private bool RecursivCheck(KundeninfoGruppe group, KundeninfoGruppe checkGroup)
		{
			if (this.ParentRecursivCheck(group, checkGroup))
			{
				return true;
			}

			if (this.ChildsRecursivCheck(group, checkGroup))
			{
				return true;
			}

			return false;
		}

		private bool ParentRecursivCheck(KundeninfoGruppe group, KundeninfoGruppe checkGroup)
		{
			if (group == checkGroup)
			{
				return true;
			}

			if (group.Parent == null)
			{
				return false;
			}
			if (this.ParentRecursivCheck(group.Parent, checkGroup))
			{
				return true;
			}
			return false;
		}

		private bool ChildsRecursivCheck(KundeninfoGruppe group, KundeninfoGruppe checkGroup)
		{
			if (group.Childs.Contains(checkGroup))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the row whose UserData is this exact object and selects it, keeping the current
		/// column; an object with no row selects nothing.
		/// </summary>
		private void SelectGroup(KundeninfoGruppe group)
		{
			if (group == null)
			{
				return;
			}

			foreach (Row row in this.groupGrid.Rows)
			{
				var checkGroup = row.UserData as KundeninfoGruppe;
				if (checkGroup != null && (checkGroup == group))
				{
					this.groupGrid.Select(row.Index, groupGrid.Col);
					break;
				}
			}
		}

		private void SelectValue(KundeninfoWert value)
		{
			if (value == null)
			{
				return;
			}

			foreach (Row row in groupGrid.Rows)
			{
				var checkValue = row.UserData as KundeninfoWert;
				if (checkValue != null && (checkValue == value))
				{
					groupGrid.Select(row.Index, groupGrid.Col);
					break;
				}
			}
		}

		/// <summary>
		/// The whole tree is saved before the formula dialog opens, and nothing happens if that
		/// save fails. ZisFormelForm receives the root and _mainGroups, and its Formel is stored
		/// only on OK.
		/// </summary>
		private void AddFormel()
		{
			var value = this.SelectedKundeninfoWert;
			if (value == null)
			{
				return;
			}

			if (!this.Save())
			{
				return;
			}

			using (var f = new ZisFormelForm(_laufwerk, _mainGroup, _mainGroups))
			{
				f.Formel = value.Formel;
				if (f.ShowDialog(this) == DialogResult.OK)
				{
					value.Formel = f.Formel;
				}
			}
		}

		/// <summary>
		/// Edits the choice list of the selected value, first warning when person values exist. On
		/// OK the new text is stored. Person choices are reset through KundeninfoWertPersonManager
		/// only for values with a positive Id that have person values.
		/// </summary>
		private void SetCustomSelection()
		{
			var value = this.SelectedKundeninfoWert;
			if (value == null)
			{
				return;
			}

			if (value.HasPersonValues)
			{
				MessageBox.Show(this, "Für diese Auswahl existieren bereits personenbezogene Werte. " + Environment.NewLine + "Wenn Sie ein Auswahlelement löschen oder verändern, wird bei den jeweiligen Personen die Auswahl zurückgesetzt.", "Es existieren bereits personenbezogene Werte", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			using (var selectionForm = new CustomSelectionForm(string.Format("Auswahl für \"{0}\"", value.Bezeichnung), value.AuswahlAngaben))
			{
				if (selectionForm.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				value.AuswahlAngaben = selectionForm.CustomSelectionText;

				if (value.Id <= 0 || !value.HasPersonValues)
				{
					return;
				}

				this.UseWaitCursor = true;
				this.Cursor = Cursors.WaitCursor;

				using (var manager = new KundeninfoWertPersonManager(_laufwerk))
				{
					manager.ResetAuswahl(value);
				}

				this.Cursor = Cursors.Default;
				this.UseWaitCursor = false;
			}
		}

		/// <summary>
		/// Ending the open edit first runs its AfterEdit, so the last input is part of what IsValid
		/// checks. An invalid tree shows a message and returns false without saving.
		/// </summary>
		public bool Save()
		{
			if (_mainGroup == null)
			{
				return false;
			}

			this.FinishEditing();
			if (!_mainGroup.IsValid)
			{
				MessageBox.Show(this, "Bitte überprüfen Sie Ihre Angaben!", "Fehlende Angaben", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}

			using (var manager = new KundeninfoGruppeManager(_laufwerk))
			{
				manager.Save(_mainGroup);
			}

			return true;
		}
		#endregion
		#endregion

		/// <summary>
		/// Removes the link of the selected value by flagging its SyncInformation as Geloescht.
		/// Confirmation is asked only while the link is live, and only Yes continues. After the
		/// redraw, the "all companies" radio is re-evaluated if the binding source holds a group
		/// object and not a type.
		/// </summary>
		private void deleteLinkToKundeninfoToolStripButton_Click(object sender, EventArgs e)
		{
			var value = this.SelectedKundeninfoWert;
			if (value?.SyncInformation == null)
			{
				return;
			}

			if (value.SyncInformation?.Geloescht == false && MessageBox.Show(this, "Möchten Sie wirklich die Verknüpfung zur Kundeninfo (Vorprogramm) aufheben?", "Kundeninfo-Verknüpfung aufheben", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			value.SyncInformation.Geloescht = true;

			this.DrawGroups();

			if (firmenfreigabeBindingSource.DataSource is KundenInfoGruppeFirmenfreigabe fbRRuppe)
			{
				this.firmenfreigabeRadioButton.Enabled = !fbRRuppe.HasValidVerknuepfung();
			}
		}

		/// <summary>
		/// Binding adapter for the company radio buttons: it exposes the group's ErstelltVonFirmaId
		/// as two bool properties. Setting either calls SetFirma and raises PropertyChanged for
		/// both, so both buttons refresh together.
		/// </summary>
		internal class KundenInfoGruppeFirmenfreigabe : INotifyPropertyChanged
		{
			private readonly KundeninfoGruppe _group;
			private readonly Firma _currentFirma;

			internal KundenInfoGruppeFirmenfreigabe(KundeninfoGruppe group, Firma currentFirma)
			{
				_group = @group;
				_currentFirma = currentFirma;
			}

			public bool IsFirmaOnly
			{
				// True when the group's ErstelltVonFirmaId matches the current Firma's Id. Setting
				// true assigns the current Firma and false passes null.
				get { return _group?.ErstelltVonFirmaId == _currentFirma?.Id; }
				set
				{
					_group.SetFirma(value ? _currentFirma : null);
					this.OnPropertyChanged(nameof(this.IsFirmaOnly));
					this.OnPropertyChanged(nameof(this.IsForAllFirmen));
				}
			}

			public bool HasValidVerknuepfung()
			{
				return this.HasValidVerknuepfungInternal(_group);
			}

			/// <summary>
			/// Depth first: true as soon as any value in the group or its descendants has a
			/// SyncInformation that is not Geloescht. A null group gives false.
			/// </summary>
			private bool HasValidVerknuepfungInternal(KundeninfoGruppe group)
			{
				if (group == null)
				{
					return false;
				}

				foreach (var value in group.Values)
				{
					if (value?.SyncInformation != null && !value.SyncInformation.Geloescht)
					{
						return true;
					}
				}

				foreach (var childGroup in group.Childs)
				{
					if (this.HasValidVerknuepfungInternal(childGroup))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Bound to the company-only radio button's Text, replacing the designer text: Nummer 1
			/// and Bezeichnung "A" give "Freigabe für Firma '1 - A'".
			/// </summary>
			public string FirmaOnlyText => $@"Freigabe für Firma '{_currentFirma.Nummer} - {_currentFirma.Bezeichnung}'";

			public bool IsForAllFirmen
			{
				// True when ErstelltVonFirmaId is 0. Setting true passes null to SetFirma and
				// false passes the current Firma, the reverse of IsFirmaOnly.
				get { return _group?.ErstelltVonFirmaId == 0; }
				set
				{
					_group.SetFirma(value ? null : _currentFirma);
					this.OnPropertyChanged(nameof(this.IsFirmaOnly));
					this.OnPropertyChanged(nameof(this.IsForAllFirmen));
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
