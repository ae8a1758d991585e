/*
 * A WinForms control for assigning tables to template groups by drag and drop. Init reads the
 * table lists over two connections, keeps only main tables, tags each with its Herkunft and binds
 * them to a grid grouped by that origin. It then makes sure the Fachbereich's group templates are
 * loaded, hands them to the embedded group editor and keeps shallow clones in BackupGroups.
 * Dragging a grid row adds a new entry to the group under the mouse, and dragging an entry inside
 * the editor moves it to another group. After every accepted drop the editor is re-initialized to
 * redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.BaseBusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Framework;

namespace DrariRia.Controls.Edit
{
	internal class EditVorlagenBMControl : UserControl
	{
		/// <summary>
		/// Calls the table manager in another assembly through reflection and wraps each object it
		/// returns in a local TabelleSimple.
		/// </summary>
		private static class TabellenManager
		{
			public static List<TabelleSimple> GetSimpleTabellen(VallaliaDbConnection con)
			{
				return GetSimpleTabellen(con, null);
			}

			public static List<TabelleSimple> GetSimpleTabellen(VallaliaDbConnection con, IEnumerable<uint> tabellen)
			{
				List<TabelleSimple> list = new List<TabelleSimple>();
				// Looks up the generic GetSimpleTabellen overload by its exact parameter types,
				// closes it over the other assembly's TabelleSimple type and invokes it as a
				// static method.
				Assembly assembly = Assembly.Load(new AssemblyName("Vallalia.Beratung.Manager"));
				IEnumerable enumerable = (IEnumerable)assembly.GetType("Vallalia.Beratung.Manager.TabellenManager").GetMethod("GetSimpleTabellen", new System.Type[2]
				{
					typeof(VallaliaDbConnection),
					System.Type.GetType("System.Collections.Generic.IEnumerable`1[System.UInt32]")
				}).MakeGenericMethod(assembly.GetType("Vallalia.Beratung.Manager.TabelleSimple"))
					.Invoke(null, new object[2] { con, tabellen });
				foreach (object item in enumerable)
				{
					list.Add(new TabelleSimple(item));
				}
				return list;
			}
		}

		/// <summary>
		/// Copies Nummer, Bezeichnung and the table kind from the wrapped object once, at
		/// construction; later changes to that object are not seen.
		/// </summary>
		[System.Diagnostics.DebuggerDisplay("{Bezeichnung}")]
		private sealed class TabelleSimple
		{
			private readonly object refObject;

			private readonly uint nummer;

			private readonly string bezeichnung;

			private readonly bool isHaupttabelle;

			/// <summary>
			/// Not known when the object is built; SetTableHerkunft sets it afterwards, and
			/// together with Nummer it identifies a table.
			/// </summary>
			private BMTabellenHerkunft herkunft;

			public uint Nummer => nummer;

			public string Bezeichnung => bezeichnung;

			public bool IsHaupttabelle => isHaupttabelle;

			public BMTabellenHerkunft Herkunft
			{
				get
				{
					return herkunft;
				}
				set
				{
					herkunft = value;
				}
			}

			internal TabelleSimple(object refObject)
			{
				if (refObject == null)
				{
					throw new ArgumentNullException("refObject");
				}
				this.refObject = refObject;
				// Read by name through reflection, so the cast only works if the property's value
				// is a boxed uint.
				nummer = (uint)refObject.GetType().InvokeMember("Nummer", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, refObject, null);
				bezeichnung = (string)refObject.GetType().InvokeMember("Bezeichnung", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, refObject, null);
				// A TabellenArt that converts to 0 marks a main table; LoadBMData keeps only
				// those.
				isHaupttabelle = Convert.ToInt32(refObject.GetType().InvokeMember("TabellenArt", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, refObject, null)) == 0;
			}
		}

		private string laufwerk;

		private readonly Vallalia.ComponentModel.BindingListView<FBVorlagenGruppeBM> backupGroups;

		private List<TabelleSimple> bmList;

		private Fachbereich fb;

		/// <summary>
		/// Cached index of the "Herkunft" column, which is the key for the grid's group rows.
		/// </summary>
		private readonly int colHerkunft;

		private System.ComponentModel.IContainer components;

		private C1FlexGrid bmTabellenGrid;

		private SplitContainer splitContainer1;

		private DragDropManager bmDragDropManager;

		private ToolStripEx bmVorlagenControlTS;

		private EditVorlagenGruppenControl editVorlagenGruppenControl;

		/// <summary>
		/// Returns null when the current grid row has no TabelleSimple bound to it.
		/// </summary>
		private TabelleSimple SelectedFBVorlangeBM
		{
			get
			{
				if (bmTabellenGrid.Rows[bmTabellenGrid.Row].DataSource != null)
				{
					return bmTabellenGrid.Rows[bmTabellenGrid.Row].DataSource as TabelleSimple;
				}
				return null;
			}
		}

		public Vallalia.ComponentModel.BindingListView<FBVorlagenGruppeBM> BackupGroups => backupGroups;

		public EditVorlagenBMControl()
		{
			InitializeComponent();
			int insertIndex = -1;
			// Adding an item to another ToolStrip takes it out of its old strip, so index 0 always
			// holds the next item, and insertIndex keeps the items in order at the front.
			while (editVorlagenGruppenControl.ToolStrip.Items.Count > 0)
			{
				bmVorlagenControlTS.Items.Insert(++insertIndex, editVorlagenGruppenControl.ToolStrip.Items[0]);
			}
			editVorlagenGruppenControl.ToolStrip.Visible = false;
			// Can only be read after InitializeComponent has loaded the column layout.
			colHerkunft = bmTabellenGrid.Cols["Herkunft"].Index;
			backupGroups = new Vallalia.ComponentModel.BindingListView<FBVorlagenGruppeBM>();
			SetStyleStamm();
		}

		/// <summary>
		/// LoadBMData has to run first so bmList is filled before the editor receives
		/// GetAlternativBezeichnung; while bmList is null that callback returns null.
		/// </summary>
		public void Init(Fachbereich fb, string laufwerk)
		{
			this.laufwerk = laufwerk;
			this.fb = fb;
			LoadBMData();
			LoadData();
		}

		public void EditFinish()
		{
			editVorlagenGruppenControl.EditFinish();
		}

		private void LoadData()
		{
			if (!fb.VorlagenBeratungsManagerLoaded)
			{
				using (FachbereichManager fachbereichManager = new FachbereichManager(laufwerk))
				{
					fachbereichManager.LoadVorlagenBM(fb);
				}
			}
			DrawDataIntoGrid();
			// Takes a snapshot of the groups as loaded, using shallow clones (deep: false).
			backupGroups.Clear();
			foreach (FBVorlagenGruppeBM allVorlagen in fb.VorlagenBeratungsManager)
			{
				backupGroups.Add((FBVorlagenGruppeBM)allVorlagen.Clone(deep: false));
			}
		}

		private void LoadBMData()
		{
			// Each pool is disposed as soon as its list has been read.
			List<TabelleSimple> kanzleiTabellen = new List<TabelleSimple>();
			using (VallaliaConnectionPool vallaliaConnectionPool = new VallaliaConnectionPool(laufwerk))
			{
				kanzleiTabellen = TabellenManager.GetSimpleTabellen(vallaliaConnectionPool.GetRwArc());
			}
			kanzleiTabellen.RemoveAll((TabelleSimple _ts) => !_ts.IsHaupttabelle);
			SetTableHerkunft(kanzleiTabellen, BMTabellenHerkunft.Kanzlei);
			List<TabelleSimple> mandantTabellen = new List<TabelleSimple>();
			using (VallaliaConnectionPool vallaliaConnectionPool2 = new VallaliaConnectionPool(laufwerk))
			{
				mandantTabellen = TabellenManager.GetSimpleTabellen(vallaliaConnectionPool2.GetRew());
			}
			mandantTabellen.RemoveAll((TabelleSimple _ts) => !_ts.IsHaupttabelle);
			SetTableHerkunft(mandantTabellen, BMTabellenHerkunft.Mandant);
			// Kanzlei tables come first, then Mandant; the same number can appear in both lists.
			List<TabelleSimple> alleTabellen = new List<TabelleSimple>();
			alleTabellen.AddRange(kanzleiTabellen);
			alleTabellen.AddRange(mandantTabellen);
			bmList = alleTabellen;
			bmTabellenGrid.DataSource = alleTabellen;
		}

		private void SetTableHerkunft(List<TabelleSimple> lTS, BMTabellenHerkunft tabellenHerkunft)
		{
			foreach (TabelleSimple item in lTS)
			{
				item.Herkunft = tabellenHerkunft;
			}
		}

		private void DrawDataIntoGrid()
		{
			editVorlagenGruppenControl.Init(laufwerk, fb, fb.VorlagenBeratungsManager, FBVorlagenArt.BeratungsManager, GetAlternativBezeichnung);
		}

		/// <summary>
		/// Builds the display text for an editor entry, e.g. table 12 called "Konten" gives "12 -
		/// Konten". With no match for number 12 it gives "Tabellennummer 12 UNBEKANNT!".
		/// </summary>
		private string GetAlternativBezeichnung(object vorlage)
		{
			if (bmList == null)
			{
				return null;
			}
			if (!(vorlage is FBVorlageBMTabelle fBVorlageBMTabelle))
			{
				return null;
			}
			// Matches on both number and Herkunft; the long cast lets the uint be compared with
			// the entry's int number.
			TabelleSimple tabelleSimple = bmList.Find((TabelleSimple _ts) => (long)_ts.Nummer == fBVorlageBMTabelle.TabellenNummer && _ts.Herkunft == fBVorlageBMTabelle.TabellenHerkunft);
			if (tabelleSimple != null)
			{
				return tabelleSimple.Nummer + " - " + tabelleSimple.Bezeichnung;
			}
			return "Tabellennummer " + fBVorlageBMTabelle.TabellenNummer + " UNBEKANNT!";
		}

		/// <summary>
		/// After each full rebind the group rows are rebuilt: old subtotals cleared, one node row
		/// added per Herkunft value, the Herkunft column hidden and node rows made read-only.
		/// </summary>
		private void bmTabellenGrid_AfterDataRefresh(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
			{
				bmTabellenGrid.Subtotal(AggregateEnum.Clear);
				bmTabellenGrid.Subtotal(AggregateEnum.None, 0, colHerkunft, bmTabellenGrid.Cols.Count - 1);
				bmTabellenGrid.Cols[colHerkunft].Width = 0;
				foreach (Row row in bmTabellenGrid.Rows)
				{
					if (row.IsNode)
					{
						row.AllowEditing = false;
					}
				}
			}
		}

		private void bmDragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
		{
			// Cancelled unless one of the two valid sources below supplies an item and the editor
			// can finish any open edit.
			e.Cancel = true;
			if (e.DragControl == bmTabellenGrid)
			{
				if (SelectedFBVorlangeBM != null && editVorlagenGruppenControl.CheckFinishEditing())
				{
					e.DisplayText = SelectedFBVorlangeBM.Nummer + " - " + SelectedFBVorlangeBM.Bezeichnung;
					e.DragDropObject = SelectedFBVorlangeBM;
					// Link from the grid means a new entry is created; Move from the editor
					// relocates an existing one.
					e.Effect = DragDropEffects.Link;
					e.Cancel = false;
				}
				return;
			}
			if (e.DragControl != editVorlagenGruppenControl)
			{
				return;
			}
			FBVorlageBMTabelle fBVorlageBMTabelle = editVorlagenGruppenControl.SelectedVorlage as FBVorlageBMTabelle;
			if (fBVorlageBMTabelle != null && editVorlagenGruppenControl.CheckFinishEditing())
			{
				e.DisplayText = GetAlternativBezeichnung(fBVorlageBMTabelle);
				e.DragDropObject = fBVorlageBMTabelle;
				e.Effect = DragDropEffects.Move;
				e.Cancel = false;
			}
		}

		/// <summary>
		/// Allows a drop only for the two payload types, and only while the mouse is over a group
		/// of type FBVorlagenGruppeBM.
		/// </summary>
		private void bmDragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
			if ((e.Data.GetDataPresent(typeof(TabelleSimple)) || e.Data.GetDataPresent(typeof(FBVorlageBMTabelle))) && editVorlagenGruppenControl.MouseInVorlagenGruppe is FBVorlagenGruppeBM)
			{
				e.Effect = e.AllowedEffect;
			}
		}

		private void bmDragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(TabelleSimple)) && !e.Data.GetDataPresent(typeof(FBVorlageBMTabelle)))
			{
				return;
			}
			TabelleSimple tabelleSimple = null;
			if (e.Data.GetDataPresent(typeof(TabelleSimple)))
			{
				tabelleSimple = (TabelleSimple)e.Data.GetData(typeof(TabelleSimple));
			}
			FBVorlageBMTabelle fBVorlageBMTabelle = null;
			if (e.Data.GetDataPresent(typeof(FBVorlageBMTabelle)))
			{
				fBVorlageBMTabelle = (FBVorlageBMTabelle)e.Data.GetData(typeof(FBVorlageBMTabelle));
			}
			// Ignores the drop when the target group already holds that table number, whatever its
			// Herkunft. E.g. if the group has 5, dropping table 5 from either origin does nothing.
			// Dropping an entry on its own group is ignored the same way.
			if (!(editVorlagenGruppenControl.MouseInVorlagenGruppe is FBVorlagenGruppeBM fBVorlagenGruppeBM) || fBVorlagenGruppeBM.BeratungsManagerVorlagen.Exists((FBVorlageBMTabelle bmt) => (tabelleSimple != null && bmt.TabellenNummer == (int)tabelleSimple.Nummer) || (fBVorlageBMTabelle != null && bmt.TabellenNummer == fBVorlageBMTabelle.TabellenNummer)))
			{
				return;
			}
			if (tabelleSimple != null)
			{
				// The grid's uint number is stored as int, together with its origin and a
				// back-reference to the target group.
				FBVorlageBMTabelle item = new FBVorlageBMTabelle
				{
					TabellenNummer = (int)tabelleSimple.Nummer,
					TabellenHerkunft = tabelleSimple.Herkunft,
					Gruppe = fBVorlagenGruppeBM
				};
				fBVorlagenGruppeBM.BeratungsManagerVorlagen.Add(item);
			}
			else if (fBVorlageBMTabelle != null)
			{
				((FBVorlagenGruppeBM)fBVorlageBMTabelle.Gruppe).BeratungsManagerVorlagen.Remove(fBVorlageBMTabelle);
				fBVorlageBMTabelle.Gruppe = fBVorlagenGruppeBM;
				fBVorlagenGruppeBM.BeratungsManagerVorlagen.Add(fBVorlageBMTabelle);
			}
			// Re-initializes the editor so the changed group contents are shown.
			DrawDataIntoGrid();
		}

		/// <summary>
		/// Colors the level-0 subtotal rows, which are the Herkunft group headers.
		/// </summary>
		public void SetStyleStamm()
		{
			bmTabellenGrid.Styles["SubTotal0"].BackColor = VallaliaColorTable.StammHeadlineBackColor;
			bmTabellenGrid.Styles["SubTotal0"].ForeColor = VallaliaColorTable.StammHeadlineForeColor;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: the grid and the group editor are both drag sources, only the editor
		/// takes drops, and tree column 0 holds the group nodes.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditVorlagenBMControl));
			DragDropManager.DragCtrl dragCtrl1 = new DragDropManager.DragCtrl();
			DragDropManager.DragCtrl dragCtrl2 = new DragDropManager.DragCtrl();
			DragDropManager.DropCtrl dropCtrl1 = new DragDropManager.DropCtrl();
			bmTabellenGrid = new C1FlexGrid();
			editVorlagenGruppenControl = new EditVorlagenGruppenControl();
			splitContainer1 = new SplitContainer();
			bmVorlagenControlTS = new ToolStripEx();
			bmDragDropManager = new DragDropManager(components);
			((System.ComponentModel.ISupportInitialize)bmTabellenGrid).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			SuspendLayout();
			bmTabellenGrid.AllowDragging = AllowDraggingEnum.None;
			bmTabellenGrid.AllowEditing = false;
			bmTabellenGrid.AllowMerging = AllowMergingEnum.Nodes;
			bmTabellenGrid.AutoGenerateColumns = false;
			bmTabellenGrid.AutoSearch = AutoSearchEnum.FromCursor;
			bmTabellenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			bmTabellenGrid.ColumnInfo = resources.GetString("bmTabellenGrid.ColumnInfo");
			bmTabellenGrid.Dock = DockStyle.Fill;
			bmTabellenGrid.ExtendLastCol = true;
			bmTabellenGrid.Location = new Point(0, 0);
			bmTabellenGrid.Name = "bmTabellenGrid";
			bmTabellenGrid.Rows.Count = 1;
			bmTabellenGrid.Rows.DefaultSize = 17;
			bmTabellenGrid.SelectionMode = SelectionModeEnum.ListBox;
			bmTabellenGrid.Size = new Size(490, 437);
			bmTabellenGrid.StyleInfo = resources.GetString("bmTabellenGrid.StyleInfo");
			bmTabellenGrid.TabIndex = 3;
			bmTabellenGrid.Tree.Column = 0;
			bmTabellenGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
			bmTabellenGrid.AfterDataRefresh += bmTabellenGrid_AfterDataRefresh;
			editVorlagenGruppenControl.Dock = DockStyle.Fill;
			editVorlagenGruppenControl.Location = new Point(0, 0);
			editVorlagenGruppenControl.Name = "editVorlagenGruppenControl";
			editVorlagenGruppenControl.Size = new Size(409, 437);
			editVorlagenGruppenControl.TabIndex = 0;
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.Location = new Point(0, 25);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Panel1.Controls.Add(editVorlagenGruppenControl);
			splitContainer1.Panel2.Controls.Add(bmTabellenGrid);
			splitContainer1.Size = new Size(903, 437);
			splitContainer1.SplitterDistance = 409;
			splitContainer1.TabIndex = 5;
			bmVorlagenControlTS.GripStyle = ToolStripGripStyle.Hidden;
			bmVorlagenControlTS.Location = new Point(0, 0);
			bmVorlagenControlTS.Name = "bmVorlagenControlTS";
			bmVorlagenControlTS.Size = new Size(903, 25);
			bmVorlagenControlTS.TabIndex = 4;
			bmVorlagenControlTS.Text = "toolStrip1";
			dragCtrl1.Control = bmTabellenGrid;
			dragCtrl2.Control = editVorlagenGruppenControl;
			bmDragDropManager.DragControls.Add(dragCtrl1);
			bmDragDropManager.DragControls.Add(dragCtrl2);
			dropCtrl1.Control = editVorlagenGruppenControl;
			bmDragDropManager.DropControls.Add(dropCtrl1);
			bmDragDropManager.ParentControl = this;
			bmDragDropManager.StartDragDrop += bmDragDropManager_StartDragDrop;
			bmDragDropManager.DropControlDragOver += bmDragDropManager_DropControlDragOver;
			bmDragDropManager.DropControlDragDrop += bmDragDropManager_DropControlDragDrop;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(splitContainer1);
			Controls.Add(bmVorlagenControlTS);
			Name = "EditVorlagenBMControl";
			Size = new Size(903, 462);
			((System.ComponentModel.ISupportInitialize)bmTabellenGrid).EndInit();
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
