/*
 * Shows a tree of template groups, their templates and their subgroups in a flex grid, and lets
 * the user add groups and subgroups, rename groups, move them up or down, and delete groups or
 * templates. Init checks its arguments, stores the caller's group list, the template kind, an
 * optional naming callback and a license flag, then Display rebuilds every grid row from that
 * list. Each row's UserData holds either a group or a DisplayVorlage wrapper, and the selection
 * properties read the row's object back from there. Toolbar handlers change the caller's list in
 * place, call Display again, and raise the removal events after that. Mouse events from the grid
 * are raised again on this control.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using DrariRia.BusinessObjects;
using DrariRia.DALC;
using DrariRia.Objects;

#endregion

namespace DrariRia.Controls.Edit
{
	/// <summary> Steuerelement zum Einrichten und/oder darstellen von Fachbereichvorlagengruppen mit ihren Vorlagen </summary>
	[Description("Steuerelement zum Einrichten und/oder darstellen von Fachbereichvorlagengruppen mit ihren Vorlagen")]
	internal class EditVorlagenGruppenControl : UserControl
	{
		/// <summary>
		/// Index of the single "Bezeichnung" column, looked up once; it is used both to write row
		/// text and to decide which edited column is stored back.
		/// </summary>
		private readonly int colBezeichnung;
		/// <summary>
		/// Bold copy of the Normal style, given only to group rows so they stand out from template
		/// rows.
		/// </summary>
		private readonly CellStyle styleBoldFont;
		private Fachbereich fachbereich;
		/// <summary>
		/// Top-level groups owned by the caller; adding, deleting and moving change this list
		/// directly, so the caller sees every change.
		/// </summary>
		private IList vorlagenList;
		private Vallalia.FBVorlagenArt vorlagenArt;
		/// <summary>
		/// Optional; when null, or when it returns null, the wrapper's own Bezeichnung is shown.
		/// </summary>
		private GetAlternativBezeichnung alternativBezeichnung;
		/// <summary>
		/// When true, groups marked Gesperrt may still be deleted.
		/// </summary>
		private bool vallaliaLizenz;

		private IContainer components;
		private ProfessionalFlexGrid groupGrid;
		private ToolStripEx toolStrip;
		private ToolStripButton newGroupTsb;
		private ToolStripButton newSubGroupTsb;
		private ToolStripButton deleteTsb;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton upGroupTsb;
		private ToolStripButton downGroupTsb;
		private ToolStripSeparator toolStripSeparator2;

		/// <summary> Das Ereignis wird ausgelöst wenn eine Vorlagengruppe oder Vorlage selektiert/deselektiert wurde </summary>
		[Description("Das Ereignis wird ausgelöst wenn eine Vorlagengruppe oder Vorlage selektiert/deselektiert wurde")]
		public event EventHandler SelectionChanged;

		/// <summary> Das Ereignis wird ausgelöst wenn eine Vorlagengruppe gelöscht wurde </summary>
		[Description("Das Ereignis wird ausgelöst wenn eine Vorlagengruppe gelöscht wurde")]
		public event EventHandler<VorlagengruppeRemovedEventArgs> VorlagengruppeRemoved;

		/// <summary> Das Ereignis wird ausglöst wenn eine Vorlage gelöscht wurde </summary>
		[Description("Das Ereignis wird ausglöst wenn eine Vorlage gelöscht wurde")]
		public event EventHandler<VorlageRemovedEventArgs> VorlageRemoved;

		public EditVorlagenGruppenControl()
		{
			InitializeComponent();

			// Must come after InitializeComponent, because the column is only defined by the
			// ColumnInfo set there.
			this.colBezeichnung = this.groupGrid.Cols["Bezeichnung"].Index;

			this.styleBoldFont = this.groupGrid.Styles.Add("BoldFont", this.groupGrid.Styles.Normal);
			this.styleBoldFont.Font = new System.Drawing.Font(this.groupGrid.Styles.Normal.Font, System.Drawing.FontStyle.Bold);
		}



		/// <summary> Liefert die interne ToolStrip Komponente zum einfügen von Buttons </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStrip ToolStrip
		{
			get
			{
				return this.toolStrip;
			}
		}

		/// <summary> Die selektierte Vorlagengruppe </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FBVorlagenGruppe SelectedVorlagenGruppe
		{
			get
			{
				// Row -1 means nothing is selected; on a template row the cast gives null.
				if (this.groupGrid.Row < 0)
				{
					return null;
				}
				return this.groupGrid.Rows[this.groupGrid.Row].UserData as FBVorlagenGruppe;
			}
			private set
			{
				// Searches by reference; when no row holds the group, row -1 is selected, which
				// clears the selection.
				foreach (C1.Win.C1FlexGrid.Row i in this.groupGrid.Rows)
				{
					if (i.UserData == value)
					{
						this.groupGrid.Select(i.Index, this.groupGrid.Col, true);
						return;
					}
				}
				this.groupGrid.Select(-1, this.groupGrid.Col, true);
			}
		}

		/// <summary> Gibt die Vorlagengruppe des selektierten Elements zurück </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FBVorlagenGruppe SelectedInVorlagenGruppe
		{
			get
			{
				// Unlike SelectedVorlagenGruppe, this also returns the parent group when a
				// template row is selected.
				return this.GetVorlagengruppe(this.groupGrid.Row);
			}
		}

		/// <summary> Gibt die Vorlagengruppe an der Stelle des Mauszeigers zurück </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FBVorlagenGruppe MouseInVorlagenGruppe
		{
			get
			{
				int row = this.groupGrid.MouseRow;

				// Both mouse row and mouse column must be valid; outside the cells this gives
				// null.
				return row < 0 || this.groupGrid.MouseCol < 0
				       	? null
				       	: this.GetVorlagengruppe(row);
			}
		}

		/// <summary> Die selektierte Vorlage </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private DisplayVorlage SelectedVorlageDisplay
		{
			get
			{
				if (this.groupGrid.Row < 0)
				{
					return null;
				}
				return this.groupGrid.Rows[this.groupGrid.Row].UserData as DisplayVorlage;
			}
		}

		/// <summary> Die selektierte Vorlage </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedVorlage
		{
			get
			{
				DisplayVorlage display = this.SelectedVorlageDisplay;
				return display != null ? display.VorlageObj : null;
			}
			private set
			{
				// Matches on the wrapped template object by reference, because the DisplayVorlage
				// wrappers are created anew on each rebuild.
				foreach (C1.Win.C1FlexGrid.Row row in this.groupGrid.Rows)
				{
					DisplayVorlage display = row.UserData as DisplayVorlage;
					if (display != null && display.VorlageObj == value)
					{
						this.groupGrid.Select(row.Index, this.groupGrid.Col, true);
						return;
					}
				}
				this.groupGrid.Select(-1, this.groupGrid.Col, true);
			}
		}

		public void Init(string laufwerk, Fachbereich fachbereich, IList vorlagenList, FBVorlagenArt vorlagenArt)
		{
			this.Init(laufwerk, fachbereich, vorlagenList, vorlagenArt, null);
		}

		/// <summary>
		/// fachbereich may be null only for Dokument, the one kind for which CreateVorlagenGruppe
		/// does not assign a Fachbereich.
		/// </summary>
		public void Init(string laufwerk, Fachbereich fachbereich, IList vorlagenList, FBVorlagenArt vorlagenArt, GetAlternativBezeichnung alternativBezeichnung)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}
			else if (fachbereich == null && vorlagenArt != FBVorlagenArt.Dokument)
			{
				throw new ArgumentNullException("fachbereich", "Es wurde kein Fachbereich für die Vorlagenart " + vorlagenArt + " übergeben");
			}
			else if (vorlagenList == null)
			{
				throw new ArgumentNullException("vorlagenList");
			}

			this.fachbereich = fachbereich;
			this.vorlagenList = vorlagenList;
			this.vorlagenArt = vorlagenArt;
			this.alternativBezeichnung = alternativBezeichnung;
			this.vallaliaLizenz = Vallalia.Common.VallaliaLizenz.IstVallaliaLizenz(laufwerk);
			this.Display();
		}

		private void Display()
		{
			// Selection and row index are captured first, because resetting Rows.Count drops every
			// row's UserData.
			FBVorlagenGruppe group = this.SelectedVorlagenGruppe;
			object vorlage = this.SelectedVorlage;
			int row = this.groupGrid.Row;

			// Redraw stays off while rows are rebuilt and is restored in finally, even when
			// GetVorlagen throws.
			bool result = this.groupGrid.Redraw;
			this.groupGrid.Redraw = false;

			// Collapsed rows are remembered by their UserData. Group objects keep their identity
			// across rebuilds, but template wrappers are new objects and never match.
			List<object> collapsedObjects = new List<object>();
			foreach (C1.Win.C1FlexGrid.Row r in this.groupGrid.Rows)
			{
				if (r.IsNode && r.Node.Collapsed)
				{
					collapsedObjects.Add(r.UserData);
				}
			}

			try
			{
				// Keeps only the fixed header rows before the tree is rebuilt.
				this.groupGrid.Rows.Count = this.groupGrid.Rows.Fixed;
				this.Display(this.vorlagenList, 0);

				for (int i = this.groupGrid.Rows.Count - 1; i >= 0; i--)
				{
					Row r = this.groupGrid.Rows[i];
					if (r.IsNode && collapsedObjects.Contains(r.UserData))
					{
						r.Node.Collapsed = true;
					}
				}

				// Restores the selection in order: template first, then group, then the old row
				// index if it is still in range. For example, after a deleted row 5 with 8 rows
				// left, row 5 is selected again.
				if (vorlage != null)
				{
					this.SelectedVorlage = vorlage;
				}
				else if (group != null)
				{
					this.SelectedVorlagenGruppe = group;
				}

				if (this.SelectedVorlage == null && this.SelectedVorlagenGruppe == null &&
				    row < this.groupGrid.Rows.Count)
				{
					this.groupGrid.Row = row;
				}
			}
			finally
			{
				this.groupGrid.Redraw = result;
			}
		}

		/// <summary>
		/// Adds one row per group at the given level, then its templates at level+1, then recurses
		/// into its subgroups at level+1. For example, group A with two templates and subgroup B
		/// gives A(0), t1(1), t2(1), B(1), and B's templates at level 2.
		/// </summary>
		private void Display(IList list, int level)
		{
			// Every element must implement IFBVorlagenGruppe, otherwise the foreach cast throws
			// InvalidCastException; the order of the source list is kept.
			List<IFBVorlagenGruppe> sortedList = new List<IFBVorlagenGruppe>();
			foreach (IFBVorlagenGruppe gr in list)
			{
				sortedList.Add(gr);
			}

			foreach (IFBVorlagenGruppe gr in sortedList.ToArray())
			{
				Row row = this.groupGrid.Rows.Add();
				row.UserData = gr;
				row.Style = this.styleBoldFont;
				row.IsNode = true;
				row.Node.Level = level;
				row[this.colBezeichnung] = gr.Bezeichnung;

				foreach (DisplayVorlage v in this.GetVorlagen(gr))
				{
					row = this.groupGrid.Rows.Add();
					row.UserData = v;
					row.IsNode = true;
					row.Node.Level = level + 1;
					string s = this.alternativBezeichnung != null ? this.alternativBezeichnung(v.VorlageObj) : null;
					row[this.colBezeichnung] = s ?? v.Bezeichnung;
				}

				this.Display(gr.Untergruppen, level + 1);
			}
		}

		/// <summary>
		/// If validation keeps the editor open because its text is empty, the text is set to a
		/// single space and committed, so the group's name becomes " ".
		/// </summary>
		public void EditFinish()
		{
			this.groupGrid.FinishEditing();

			if (this.groupGrid.Editor != null)
			{
				this.groupGrid.Editor.Text = " ";
				this.groupGrid.FinishEditing();
			}
		}

		/// <summary>
		/// Runs lazily and casts each template to the type of the current kind; a wrong type throws
		/// InvalidCastException while rows are added. An unknown kind throws only if the group has
		/// at least one template.
		/// </summary>
		private IEnumerable<DisplayVorlage> GetVorlagen(IFBVorlagenGruppe gr)
		{
			foreach (object v in gr.Vorlagen)
			{
				switch (this.vorlagenArt)
				{
					case FBVorlagenArt.BeratungsManager:
						yield return new DisplayVorlage((FBVorlageBMTabelle) v);
						break;
					case FBVorlagenArt.Dokument:
						yield return new DisplayVorlage((FBDokumentVorlage) v);
						break;
					case FBVorlagenArt.KorrBaustein:
					case FBVorlagenArt.KorrBausteinBericht:
						yield return new DisplayVorlage((FBKorrBaustein) v);
						break;
					default:
						throw new ArgumentException("Unbekannte Vorlagenart '" + this.vorlagenArt + "'", "vorlagenArt");
				}
			}
		}

		/// <summary>
		/// Every kind except Dokument gets the stored Fachbereich, which Init requires for those
		/// kinds.
		/// </summary>
		private FBVorlagenGruppe CreateVorlagenGruppe()
		{
			FBVorlagenGruppe vorlagenGruppe;
			switch (this.vorlagenArt)
			{
				case FBVorlagenArt.BeratungsManager:
					vorlagenGruppe = new FBVorlagenGruppeBM();
					vorlagenGruppe.Fachbereich = this.fachbereich;
					break;
				case FBVorlagenArt.Dokument:
					vorlagenGruppe = new FBVorlagenGruppeDokument();
					break;
				case FBVorlagenArt.KorrBaustein:
					vorlagenGruppe = new FBVorlagenGruppeKorrBaustein();
					vorlagenGruppe.Fachbereich = this.fachbereich;
					break;
				case FBVorlagenArt.KorrBausteinBericht:
					vorlagenGruppe = new FBVorlagenGruppeBerBaustein();
					vorlagenGruppe.Fachbereich = this.fachbereich;
					break;
				default:
					throw new ArgumentException("Unbekannte Vorlagenart '" + this.vorlagenArt + "'", "vorlagenArt");
			}
			return vorlagenGruppe;
		}

		/// <summary>
		/// Works on the selected group, or on the parent group of a selected template. It picks the
		/// parent's Untergruppen or the top-level list as the sibling list, and redraws and
		/// reselects only when Fachbereich.MoveVorlagenGruppe reports a move.
		/// </summary>
		private void MoveVorlagenGruppe(bool down)
		{
			FBVorlagenGruppe group = this.SelectedInVorlagenGruppe;
			if (!this.CheckFinishEditing() || group == null)
			{
				return;
			}

			IList groupList = group.Hauptgruppe == null ? this.vorlagenList : ((IFBVorlagenGruppe)group.Hauptgruppe).Untergruppen;
			if (Fachbereich.MoveVorlagenGruppe(groupList, group, down))
			{
				this.Display();
				this.SelectedVorlagenGruppe = group;
			}
		}

		/// <summary>
		/// Returns false while an editor is still open, which happens when ValidateEdit rejected an
		/// empty name.
		/// </summary>
		internal bool CheckFinishEditing()
		{
			this.groupGrid.FinishEditing();

			return this.groupGrid.Editor == null;
		}

		/// <summary>
		/// For a template row, the group comes from the grid tree's parent node; rows that are not
		/// nodes give null.
		/// </summary>
		private FBVorlagenGruppe GetVorlagengruppe(int gridRow)
		{
			if (gridRow < 0)
			{
				return null;
			}

			FBVorlagenGruppe result = this.groupGrid.Rows[gridRow].UserData as FBVorlagenGruppe;
			if (result != null)
			{
				return result;
			}

			Row row = this.groupGrid.Rows[gridRow];
			if (!row.IsNode)
			{
				return null;
			}

			Node n = row.Node.GetNode(NodeTypeEnum.Parent);
			result = n != null ? n.Row.UserData as FBVorlagenGruppe : null;

			return result;
		}

		#region ToolStrip Ereignisse

		/// <summary>
		/// Adds a top-level group, selects it, and opens the name cell for editing at once.
		/// </summary>
		private void newGroupTsb_Click(object sender, EventArgs e)
		{
			if (this.CheckFinishEditing())
			{
				FBVorlagenGruppe vorlagenGruppe = this.CreateVorlagenGruppe();
				this.vorlagenList.Add(vorlagenGruppe);
				this.Display();
				this.SelectedVorlagenGruppe = vorlagenGruppe;
				this.groupGrid.StartEditing(this.groupGrid.Row, this.colBezeichnung);
			}
		}

		/// <summary>
		/// The target group is read before editing ends, so a selected template row adds the
		/// subgroup to its parent group.
		/// </summary>
		private void newSubGroupTsb_Click(object sender, EventArgs e)
		{
			FBVorlagenGruppe group = this.SelectedInVorlagenGruppe;

			if (this.CheckFinishEditing() && group != null)
			{
				FBVorlagenGruppe vorlagenGruppe = this.CreateVorlagenGruppe();
				vorlagenGruppe.Hauptgruppe = group;
				((IFBVorlagenGruppe)group).Untergruppen.Add(vorlagenGruppe);
				this.Display();
				this.SelectedVorlagenGruppe = vorlagenGruppe;
				this.groupGrid.StartEditing(this.groupGrid.Row, this.colBezeichnung);
			}
		}

		private void deleteTsb_Click(object sender, EventArgs e)
		{
			FBVorlagenGruppe vorlagenGruppe = this.SelectedVorlagenGruppe;

			if (vorlagenGruppe != null)
			{
				// Locked groups can only be deleted under the license flag.
				if (!this.vallaliaLizenz && vorlagenGruppe.Gesperrt)
				{
					MessageBox.Show(
						this, "Die Gruppe stammt aus dem Archiv und kann nicht gelöscht werden."
						, "Löschen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// An open editor with an empty name cannot be committed, so it gets a space first;
				// if the second try still fails, deletion stops.
				if (!this.CheckFinishEditing())
				{
					this.groupGrid.Editor.Text = " ";
				}

				if (!this.CheckFinishEditing())
				{
					return;
				}

				if (MessageBox.Show(
					this, "Möchten Sie die Vorlagengruppe " + vorlagenGruppe.Bezeichnung + " und auch damit alle Zuordnungen wirklich löschen?"
					, "Vorlagengruppe löschen?"
					, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				// Top-level groups are removed from the caller's list. Otherwise the parent group
				// is found through the grid tree and the group is removed from that parent's
				// Untergruppen.
				int index = this.vorlagenList.IndexOf(vorlagenGruppe);
				if (index > -1)
				{
					this.vorlagenList.RemoveAt(index);
				}
				else
				{
					Row row = this.groupGrid.Rows[this.groupGrid.Row];
					if (row.IsNode && row.Node.Level > 0)
					{
						Node parentNode = row.Node.GetNode(NodeTypeEnum.Parent);
						IFBVorlagenGruppe parentG = parentNode != null ? parentNode.Row.UserData as IFBVorlagenGruppe : null;

						if (parentG != null)
						{
							index = parentG.Untergruppen.IndexOf(vorlagenGruppe);
							if (index > -1)
							{
								parentG.Untergruppen.RemoveAt(index);
							}
						}
					}
				}

				this.Display();
				// Raised only after the rebuild, so handlers see the updated grid.
				this.OnVorlagengruppeRemoved(new VorlagengruppeRemovedEventArgs(vorlagenGruppe));
			}
			else if (this.SelectedVorlageDisplay != null)
			{
				if (MessageBox.Show(
					this, "Soll die Vorlage " + this.SelectedVorlageDisplay.Bezeichnung + " wirklich entfernt werden?"
					, "Vorlage entfernen?"
					, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				object vorlage = this.SelectedVorlageDisplay.VorlageObj;
				((IFBVorlagenGruppe)this.SelectedInVorlagenGruppe).Vorlagen.Remove(vorlage);

				this.Display();
				this.OnVorlageRemoved(new VorlageRemovedEventArgs(vorlage));
			}
		}

		private void upGroupTsb_Click(object sender, EventArgs e)
		{
			this.MoveVorlagenGruppe(false);
		}

		private void downGroupTsb_Click(object sender, EventArgs e)
		{
			this.MoveVorlagenGruppe(true);
		}

		#endregion

		#region Grid Ereignisse

		private void groupGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			this.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Only group rows may be edited; template rows and an invalid row cancel the edit.
		/// </summary>
		private void groupGrid_BeforeEdit(object sender, RowColEventArgs e)
		{
			if (e.Row < 0 || !(this.groupGrid.Rows[e.Row].UserData is FBVorlagenGruppe))
			{
				e.Cancel = true;
			}
		}

		private void groupGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Row < 0)
			{
				return;
			}

			FBVorlagenGruppe vorlagenGruppe = this.groupGrid.Rows[e.Row].UserData as FBVorlagenGruppe;
			if (vorlagenGruppe == null)
			{
				return;
			}

			if (e.Col == this.colBezeichnung)
			{
				// Concatenating with "" turns a null cell value into an empty string.
				vorlagenGruppe.Bezeichnung = "" + this.groupGrid[e.Row, e.Col];
			}
		}

		private void groupGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			// An empty text cancels validation and keeps the editor open; CheckFinishEditing and
			// EditFinish depend on this.
			if (this.groupGrid.Editor != null && string.IsNullOrEmpty(this.groupGrid.Editor.Text))
			{
				e.Cancel = true;
			}
		}

		private void groupGrid_MouseDown(object sender, MouseEventArgs e)
		{
			// The event is raised again with coordinates relative to the grid's parent, this
			// control, taken from the screen cursor position. For example, with the grid at (0,25)
			// below the toolbar, grid point (10,5) becomes (10,30).
			System.Drawing.Point point = ((Control) sender).Parent.PointToClient(System.Windows.Forms.Control.MousePosition);
			OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
		}

		private void groupGrid_MouseUp(object sender, MouseEventArgs e)
		{
			System.Drawing.Point point = ((Control) sender).Parent.PointToClient(System.Windows.Forms.Control.MousePosition);
			OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
		}

		private void groupGrid_MouseMove(object sender, MouseEventArgs e)
		{
			System.Drawing.Point point = ((Control) sender).Parent.PointToClient(System.Windows.Forms.Control.MousePosition);
			OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
		}

		private void groupGrid_MouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(EventArgs.Empty);
		}

		private void groupGrid_MouseHover(object sender, EventArgs e)
		{
			OnMouseHover(EventArgs.Empty);
		}

		private void groupGrid_MouseLeave(object sender, EventArgs e)
		{
			OnMouseLeave(EventArgs.Empty);
		}

		private void groupGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			System.Drawing.Point point = ((Control) sender).Parent.PointToClient(System.Windows.Forms.Control.MousePosition);
			OnMouseDoubleClick(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
		}

		private void groupGrid_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(EventArgs.Empty);
		}
		#endregion

		#region eigene Events auslösen

		/// <summary>
		/// All three raisers call handlers only when at least one is attached.
		/// </summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, e);
			}
		}

		protected virtual void OnVorlagengruppeRemoved(VorlagengruppeRemovedEventArgs e)
		{
			if (this.VorlagengruppeRemoved != null)
			{
				this.VorlagengruppeRemoved(this, e);
			}
		}

		protected virtual void OnVorlageRemoved(VorlageRemovedEventArgs e)
		{
			if (this.VorlageRemoved != null)
			{
				this.VorlageRemoved(this, e);
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up a grid with one tree column named Bezeichnung, row selection, and no dragging,
		/// resizing or sorting, and connects all grid and toolbar handlers.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EditVorlagenGruppenControl));
			this.groupGrid = new ProfessionalFlexGrid();
			this.toolStrip = new ToolStripEx();
			this.newGroupTsb = new ToolStripButton();
			this.newSubGroupTsb = new ToolStripButton();
			this.deleteTsb = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.downGroupTsb = new ToolStripButton();
			this.upGroupTsb = new ToolStripButton();
			((ISupportInitialize) this.groupGrid).BeginInit();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupGrid
			// 
			this.groupGrid.AllowDragging = AllowDraggingEnum.None;
			this.groupGrid.AllowResizing = AllowResizingEnum.None;
			this.groupGrid.AllowSorting = AllowSortingEnum.None;
			this.groupGrid.AutoGenerateColumns = false;
			this.groupGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.groupGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Name:\"Bezeichnung\";}\t";
			this.groupGrid.Dock = DockStyle.Fill;
			this.groupGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.groupGrid.ExtendLastCol = true;
			this.groupGrid.Location = new System.Drawing.Point(0, 25);
			this.groupGrid.Name = "groupGrid";
			this.groupGrid.Rows.Count = 1;
			this.groupGrid.Rows.DefaultSize = 17;
			this.groupGrid.SelectionMode = SelectionModeEnum.Row;
			this.groupGrid.Size = new System.Drawing.Size(588, 289);
			this.groupGrid.StyleInfo = resources.GetString("groupGrid.StyleInfo");
			this.groupGrid.TabIndex = 2;
			this.groupGrid.Tree.Column = 0;
			this.groupGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
			this.groupGrid.AfterSelChange += new RangeEventHandler(this.groupGrid_AfterSelChange);
			this.groupGrid.BeforeEdit += new RowColEventHandler(this.groupGrid_BeforeEdit);
			this.groupGrid.AfterEdit += new RowColEventHandler(this.groupGrid_AfterEdit);
			this.groupGrid.ValidateEdit += new ValidateEditEventHandler(this.groupGrid_ValidateEdit);
			this.groupGrid.DoubleClick += new EventHandler(this.groupGrid_DoubleClick);
			this.groupGrid.MouseDoubleClick += new MouseEventHandler(this.groupGrid_MouseDoubleClick);
			this.groupGrid.MouseDown += new MouseEventHandler(this.groupGrid_MouseDown);
			this.groupGrid.MouseEnter += new EventHandler(this.groupGrid_MouseEnter);
			this.groupGrid.MouseLeave += new EventHandler(this.groupGrid_MouseLeave);
			this.groupGrid.MouseHover += new EventHandler(this.groupGrid_MouseHover);
			this.groupGrid.MouseMove += new MouseEventHandler(this.groupGrid_MouseMove);
			this.groupGrid.MouseUp += new MouseEventHandler(this.groupGrid_MouseUp);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[]
			                              {
			                              	this.newGroupTsb,
			                              	this.newSubGroupTsb,
			                              	this.toolStripSeparator1,
			                              	this.upGroupTsb,
			                              	this.downGroupTsb,
			                              	this.toolStripSeparator2,
			                              	this.deleteTsb
			                              });
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(588, 25);
			this.toolStrip.TabIndex = 5;
			this.toolStrip.Text = "toolStrip1";
			// 
			// newGroupTsb
			// 
			this.newGroupTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.newGroupTsb.Image = global::Vallalia.Properties.Resources.NewFolderHS;
			this.newGroupTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.newGroupTsb.Name = "newGroupTsb";
			this.newGroupTsb.Size = new System.Drawing.Size(23, 22);
			this.newGroupTsb.Text = "Neue Gruppe";
			this.newGroupTsb.Click += new EventHandler(this.newGroupTsb_Click);
			// 
			// newSubGroupTsb
			// 
			this.newSubGroupTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.newSubGroupTsb.Image = global::Vallalia.Properties.Resources.CopyFolderHS;
			this.newSubGroupTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.newSubGroupTsb.Name = "newSubGroupTsb";
			this.newSubGroupTsb.Size = new System.Drawing.Size(23, 22);
			this.newSubGroupTsb.Text = "Neue Untergruppe";
			this.newSubGroupTsb.Click += new EventHandler(this.newSubGroupTsb_Click);
			// 
			// deleteTsb
			// 
			this.deleteTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.deleteTsb.Image = global::Vallalia.Properties.Resources.Delete;
			this.deleteTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteTsb.Name = "deleteTsb";
			this.deleteTsb.Size = new System.Drawing.Size(23, 22);
			this.deleteTsb.Text = "Löschen";
			this.deleteTsb.Click += new EventHandler(this.deleteTsb_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// downGroupTsb
			// 
			this.downGroupTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.downGroupTsb.Image = global::Vallalia.Properties.Resources.arrow_down;
			this.downGroupTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.downGroupTsb.Name = "downGroupTsb";
			this.downGroupTsb.Size = new System.Drawing.Size(23, 22);
			this.downGroupTsb.Text = "Gruppe nach unten verschieben";
			this.downGroupTsb.Click += new EventHandler(this.downGroupTsb_Click);
			// 
			// upGroupTsb
			// 
			this.upGroupTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.upGroupTsb.Image = global::Vallalia.Properties.Resources.arrow_up;
			this.upGroupTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.upGroupTsb.Name = "upGroupTsb";
			this.upGroupTsb.Size = new System.Drawing.Size(23, 22);
			this.upGroupTsb.Text = "Gruppe nach oben verschieben";
			this.upGroupTsb.Click += new EventHandler(this.upGroupTsb_Click);
			// 
			// EditVorlagenGruppenControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupGrid);
			this.Controls.Add(this.toolStrip);
			this.Name = "EditVorlagenGruppenControl";
			this.Size = new System.Drawing.Size(588, 314);
			((ISupportInitialize) this.groupGrid).EndInit();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Wraps one template of one of the three kinds, keeping it both typed and as VorlageObj,
		/// with its display text: the table number, the name, or the building block's Bezeichnung.
		/// In each wrapper only one typed field is set.
		/// </summary>
		private sealed class DisplayVorlage
		{
			private readonly FBVorlageBMTabelle bmVorlage;
			private readonly FBDokumentVorlage dokVorlage;
			private readonly FBKorrBaustein korrVorlage;
			private readonly string bezeichnung;
			private readonly object vorlageObj;

			internal DisplayVorlage(FBVorlageBMTabelle bmVorlage)
			{
				if (bmVorlage == null)
				{
					throw new ArgumentNullException("bmVorlage");
				}

				this.bmVorlage = bmVorlage;
				vorlageObj = bmVorlage;
				this.bezeichnung = bmVorlage.TabellenNummer.ToString();
			}

			internal DisplayVorlage(FBDokumentVorlage dokVorlage)
			{
				if (dokVorlage == null)
				{
					throw new ArgumentNullException("dokVorlage");
				}

				this.dokVorlage = dokVorlage;
				vorlageObj = dokVorlage;
				this.bezeichnung = dokVorlage.Name;
			}

			internal DisplayVorlage(FBKorrBaustein korrVorlage)
			{
				if (korrVorlage == null)
				{
					throw new ArgumentNullException("korrVorlage");
				}

				this.korrVorlage = korrVorlage;
				vorlageObj = korrVorlage;
				this.bezeichnung = korrVorlage.Baustein.Bezeichnung;
			}

			public string Bezeichnung
			{
				get { return bezeichnung; }
			}

			internal FBVorlageBMTabelle BmVorlage
			{
				get { return bmVorlage; }
			}

			internal FBDokumentVorlage DokVorlage
			{
				get { return dokVorlage; }
			}

			internal FBKorrBaustein KorrVorlage
			{
				get { return korrVorlage; }
			}

			internal object VorlageObj
			{
				get { return vorlageObj; }
			}
		}

		/// <summary>
		/// Carries the group that was just removed from its list.
		/// </summary>
		public class VorlagengruppeRemovedEventArgs : EventArgs
		{
			private readonly FBVorlagenGruppe gruppe;

			public VorlagengruppeRemovedEventArgs(FBVorlagenGruppe gruppe)
			{
				this.gruppe = gruppe;
			}

			public FBVorlagenGruppe Gruppe
			{
				get { return gruppe; }
			}
		}

		public class VorlageRemovedEventArgs : EventArgs
		{
			private readonly object vorlage;

			public VorlageRemovedEventArgs(object vorlage)
			{
				this.vorlage = vorlage;
			}

			public object Vorlage
			{
				get { return vorlage; }
			}
		}

		/// <summary>
		/// Returns the text to show for a template, or null to fall back to the default text.
		/// </summary>
		public delegate string GetAlternativBezeichnung(object vorlage);
	}
}
