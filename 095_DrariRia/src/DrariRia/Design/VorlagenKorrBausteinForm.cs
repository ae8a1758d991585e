/*
 * Shows a dialog for assigning template text blocks, either correspondence or report blocks, to
 * the groups of the editor's own Fachbereich. The right-hand tree grid lists the blocks of every
 * other Fachbereich plus the editor's unassigned blocks. The left-hand edit control holds the
 * editor's own template groups. OnShown initialises the editor, loads the Fachbereiche through a
 * ManagerPool, builds the tree, starts the edit and then fills the edit control, in that order.
 * Drag and drop moves or copies blocks into groups and then rebuilds both views. Removed blocks
 * are collected in the editor's RemovedBausteine, and closing commits, discards or asks the user
 * depending on the editor's Changed flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Kanzlei = Vallalia.Kanzlei;

namespace DrariRia.Design
{
	internal class VorlagenKorrBausteinForm : Form {
		private SplitContainer splitContainer1;
		private readonly Kanzlei.Text.KorrespondenzBausteinEditor bausteinEditor;
		private readonly Vallalia.Kanzlei.Text.Korrespondenz.BausteinTypes bausteinType;
		private IContainer components;
		private DragDropManager dragDropManager;
		private ToolStripEx toolStrip;
		private Controls.Edit.EditVorlagenGruppenControl editVorlagenGruppenControl;
		private ProfessionalFlexGrid bausteineGrid;
		private List<Fachbereich> fachbereiche;
		private readonly DateTime stichtag;
		private Panel panel1;
		private Button cancelBn;
		private Button uebernehmenBn;
		private readonly int colBezeichnung;
		private CellStyle styleFbUnassigned;
		private CellStyle styleGruppe;
		private CellStyle styleUngueltig;
		private Button editBn;

		/// <summary>
		/// The constructor accepts only Korrespondenzbaustein and Berichtsbaustein. Any other type
		/// throws here, before the form can be shown.
		/// </summary>
		public VorlagenKorrBausteinForm(Kanzlei.Text.KorrespondenzBausteinEditor bausteinEditor, Kanzlei.Text.Korrespondenz.BausteinTypes bausteinType) {
			InitializeComponent();
			{
				// Moves the edit control's toolbar items into the form's own toolbar and hides the
				// now empty original. The loop always takes Items[0] because inserting a
				// ToolStripItem into another strip removes it from its previous owner. The
				// pre-incremented pos keeps the original order: 0, 1, 2 and so on.
				int pos = -1;
				while(this.editVorlagenGruppenControl.ToolStrip.Items.Count > 0) {
					this.toolStrip.Items.Insert(++pos, this.editVorlagenGruppenControl.ToolStrip.Items[0]);
				}
				this.editVorlagenGruppenControl.ToolStrip.Visible = false;
			}
			this.colBezeichnung = this.bausteineGrid.Cols["Bezeichnung"].Index;
			// Three styles derived from Normal are used: bold and underlined for Fachbereich
			// header rows, bold for group rows, and italic for blocks that are out of date at the
			// cut-off date.
			this.styleFbUnassigned = this.bausteineGrid.Styles.Add("StyleFbUnassigned", this.bausteineGrid.Styles.Normal);
			this.styleFbUnassigned.Font = new System.Drawing.Font(this.styleFbUnassigned.Font, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
			this.styleGruppe = this.bausteineGrid.Styles.Add("StyleGruppe", this.bausteineGrid.Styles.Normal);
			this.styleGruppe.Font = new System.Drawing.Font(this.styleGruppe.Font, System.Drawing.FontStyle.Bold);
			this.styleUngueltig = this.bausteineGrid.Styles.Add("StyleUngültig", this.bausteineGrid.Styles.Normal);
			this.styleUngueltig.Font = new System.Drawing.Font(this.styleUngueltig.Font, System.Drawing.FontStyle.Italic);
			this.fachbereiche = new List<Fachbereich>();
			this.bausteinEditor = bausteinEditor;
			this.bausteinType = bausteinType;
			// The cut-off date is fixed once at construction, so every IsOutOfDate check in this
			// dialog uses the day the dialog was opened.
			this.stichtag = DateTime.Today;

			if (bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein) {
				this.Text = "Korrespondenzbaustein Vorlagen";
			} else if (bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Berichtsbaustein) {
				this.Text = "Berichtsbaustein Vorlagen";
			} else {
				throw new InvalidOperationException("Bausteintyp " + bausteinType + " noch unbekannt.");
			}
		}

		/// <summary>
		/// Returns null when no row is current or when the current row holds a group or header
		/// rather than a block. The setter finds the row by reference equality on UserData; if
		/// nothing matches, Select(-1, …) clears the selection.
		/// </summary>
		private Kanzlei.KorrBaustein SelectedKorrBaustein {
			get {
				if(this.bausteineGrid.Row < 0) return null;
				return this.bausteineGrid.Rows[this.bausteineGrid.Row].UserData as Kanzlei.KorrBaustein;
			}
			set {
				int index = -1;
				foreach(Row row in this.bausteineGrid.Rows) {
					if(row.UserData == value) {
						index = row.Index;
						break;
					}
				}
				this.bausteineGrid.Select(index, this.bausteineGrid.Col, true);
			}
		}
		/// <summary>
		/// Works like SelectedKorrBaustein but for group rows, so at most one of the two properties
		/// is non-null for a given current row.
		/// </summary>
		private IFBVorlagenGruppeBausteine SelectedVorlagenGruppe {
			get {
				if(this.bausteineGrid.Row < 0) return null;
				return this.bausteineGrid.Rows[this.bausteineGrid.Row].UserData as IFBVorlagenGruppeBausteine;
			}
			set {
				int index = -1;
				foreach(Row row in this.bausteineGrid.Rows) {
					if(row.UserData == value) {
						index = row.Index;
						break;
					}
				}
				this.bausteineGrid.Select(index, this.bausteineGrid.Col, true);
			}
		}

		/// <summary>
		/// If any step fails, the error is shown and the dialog closes. Tree.Show(0) collapses the
		/// freshly built tree down to its top level before editing starts.
		/// </summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			try {
				if (!this.bausteinEditor.IsInitialized) {
					this.bausteinEditor.Init();
				}

				using(ManagerPool pool = new ManagerPool(this.bausteinEditor.Laufwerk)) {
					this.LoadAndDisplayBausteine(pool);
				}
				this.bausteineGrid.Tree.Show(0);

				if (!this.bausteinEditor.InEdit) {
					this.bausteinEditor.StartEdit();
				}
				this.DrawDataIntoGrid();
			}catch(Exception ex) {
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing(e);

			// Runs only when no earlier handler has cancelled the close and the editor is still in
			// edit mode. Yes finishes the edit control before ending the edit, No discards the
			// changes, and Cancel keeps the dialog open.
			if(!e.Cancel && this.bausteinEditor.InEdit) {
				if(!this.bausteinEditor.Changed) {
					this.bausteinEditor.EndEdit();
				}else{
					DialogResult result = MessageBox.Show(this, "Es wurden Änderungen an den Bausteinen vorgenommen.\r\nMöchten Sie diese Übernehmen?", "Bausteine übernehmen?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (result == DialogResult.Yes) {
						this.EditFinish();
						this.bausteinEditor.EndEdit();
					}else if (result == DialogResult.No) {
						this.bausteinEditor.CancelEdit();
					} else if (result == DialogResult.Cancel) {
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// The selected block is remembered by Id rather than by reference, because its row is
		/// rebuilt during redisplay. An Id of 0 means nothing is reselected.
		/// </summary>
		private void LoadAndDisplayBausteine(ManagerPool pool) {
			//Selektierten Baustein merken, damit das selektieren nach dem Neuladen wieder funktioniert
			long selectedBaustein = this.SelectedKorrBaustein != null ? this.SelectedKorrBaustein.Id : 0L;

			//Fachbereiche laden und gelöschte Fachbereiche entfernen
			FachbereichManager mgr = pool.GetManager<FachbereichManager>();
			// The loaded Fachbereiche are appended to the list, which is empty only on the first
			// call; this method runs once from OnShown.
			FachbereichCollection fbs = mgr.LoadFachbereiche(false, false);
			fbs.RemoveDeleted();
			this.fachbereiche.AddRange(fbs);

			//Bausteine und Gruppen laden
			if(this.fachbereiche.Count > 0) {
				if(this.bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein) {
					mgr.LoadVorlagenKorrBausteine(this.fachbereiche);
				} else if (this.bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Berichtsbaustein) {
					mgr.LoadVorlagenBerBausteine(this.fachbereiche);
				} else {
					throw new InvalidOperationException("Bausteintyp " + this.bausteinType + " noch unbekannt.");
				}
			}

			//Falls Stammbaustein: Stammbausteine nicht zur Vorlagenzuordnung anbieten, da sie automatisch übernommen werden sollen.
			if(this.bausteinEditor.Fachbereich.Id > 0L) {
				this.fachbereiche.RemoveAll(delegate(Fachbereich item) {
					return item.Id == this.bausteinEditor.Fachbereich.Id;
				});
			}

			//Liste anzeigen
			this.DisplayList();
			// Reselects by comparing Ids, scanning rows from the top and stopping at the first
			// match.
			if(selectedBaustein > 0L) {
				foreach(Row row in this.bausteineGrid.Rows) {
					Kanzlei.KorrBaustein baustein = row.UserData as Kanzlei.KorrBaustein;
					if(baustein != null && baustein.Id == selectedBaustein) {
						this.bausteineGrid.Select(row.Index, this.bausteineGrid.Col, true);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole grid while keeping the selected block or group, the current row index
		/// and the collapsed state of nodes. Redraw is suspended so the rebuild does not repaint
		/// row by row.
		/// </summary>
		private void DisplayList() {
			Kanzlei.KorrBaustein baustein = this.SelectedKorrBaustein;
			IFBVorlagenGruppeBausteine vorlGruppe = this.SelectedVorlagenGruppe;

			//Selektierte Row = position des ScrollBalkens merken
			int row = this.bausteineGrid.Row;
			bool redraw = this.bausteineGrid.Redraw;
			this.bausteineGrid.Redraw = false;

			// Eingeklappte Gruppen merken um diese beim neu anzeigen wieder einzuklappen
			List<object> collapsed = new List<object>();

			//Eingeklappte Knoten in collapsed speichern
			foreach(Row item in this.bausteineGrid.Rows) {
				// Collapsed nodes are remembered by their UserData. The "Nicht zugeordnete" header
				// is the only row without UserData, so its collapsed state is stored as a null
				// entry and matched again through that null.
				if(item.IsNode && item.Node.Collapsed) {
					collapsed.Add(item.UserData);
				}
			}

			//Grid leeren
			this.bausteineGrid.Rows.Count = this.bausteineGrid.Rows.Fixed;
			//Alle Gruppen durchgehen. Es werden nur Fachbereiche ausgegeben, die auch Bausteine haben
			foreach(Fachbereich fb in this.fachbereiche) {
				IList vorlBausteine = null;
				if(this.bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein) {
					vorlBausteine = fb.VorlagenKorrBausteine;
				} else if (this.bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Berichtsbaustein) {
					vorlBausteine = fb.VorlagenBerBausteine;
				} else {
					throw new InvalidOperationException("Bausteintyp " + this.bausteinType + " noch unbekannt.");
				}
				// A Fachbereich with no templates of the current type gets no header row at all.
				if(vorlBausteine.Count > 0) {
					//Fachbereichszeile hinzufügen - Fett und Unterstrichen
					Row fbRow = this.bausteineGrid.Rows.Add();
					fbRow.UserData = fb;
					fbRow.IsNode = true;
					fbRow.Style = this.styleFbUnassigned;
					fbRow.Height = 25;
					fbRow[this.colBezeichnung] = fb.Nummer + " - " + fb.Bezeichnung;

					//Alle Gruppen des Fachbereiches
					this.DisplayList(vorlBausteine, 1);
				}
			}

			//Nicht zugeordnete Bausteine anzeigen.
			if(this.bausteinEditor.UnassignedBausteine.Count > 0) {
				//Fachbereichszeile hinzufügen - Fett und Unterstrichen
				Row fbRow = this.bausteineGrid.Rows.Add();
				fbRow.IsNode = true;
				fbRow.Style = this.styleFbUnassigned;
				fbRow.Height = 25;
				fbRow[this.colBezeichnung] = "Nicht zugeordnete";

				//Alle Bausteine direkt in den Fachbereich
				this.DisplayListBausteine(this.bausteinEditor.UnassignedBausteine, 1);
			}

			//Alle Zeilen, die nicht anzeigt werden sollen einklappen. Wird absichtlich hinter dem anzeigen gemacht, damit alle Knoten da sind
			for(int i = this.bausteineGrid.Rows.Count - 1; i >= 0; i--) {
				Row item = this.bausteineGrid.Rows[i];
				if(item.IsNode && collapsed.Contains(item.UserData)) {
					item.Node.Collapsed = true;
				}
			}
			// Restores the previous Redraw value instead of forcing true, so a caller that had
			// already suspended drawing keeps it suspended.
			this.bausteineGrid.Redraw = redraw;

			// A previously selected block takes precedence over a group. If neither can be found
			// again, the old row index is reused while it is still in range. For example, a
			// selected header at row 7 is reselected as row 7 only if the new grid has at least 8
			// rows.
			if(baustein != null) {
				this.SelectedKorrBaustein = baustein;
			} else if (vorlGruppe != null) {
				this.SelectedVorlagenGruppe = vorlGruppe;
			}


			if(this.SelectedKorrBaustein == null && this.SelectedVorlagenGruppe == null && row < this.bausteineGrid.Rows.Count) {
				this.bausteineGrid.Row = row;
			}
		}
		/// <summary>
		/// Recursively adds each group as a node at the given level, then its blocks and its
		/// subgroups one level deeper. Starting from level 1 under a header, a group sits at 1, its
		/// blocks and subgroups at 2, and the blocks of those subgroups at 3.
		/// </summary>
		private void DisplayList(IEnumerable gruppen, int level) {
			foreach(IFBVorlagenGruppeBausteine grp in gruppen) {
				Row row = this.bausteineGrid.Rows.Add();
				row.UserData = grp;
				row.IsNode = true;
				row.Node.Level = level;
				row.Style = this.styleGruppe;
				row[this.colBezeichnung] = grp.Bezeichnung;

				List<Kanzlei.KorrBaustein> bausteine = new List<Vallalia.Kanzlei.KorrBaustein>();
				foreach(FBKorrBaustein bst in grp.VorlagenBausteine) {
					bausteine.Add(bst.Baustein);
				}

				//Bausteine
				this.DisplayListBausteine(bausteine, level + 1);

				//Untergruppen
				this.DisplayList((IEnumerable)grp.Untergruppen, level+1);
			}
		}

		/// <summary>
		/// Block rows are also marked as nodes so they take part in the tree at their level. Style
		/// is assigned per row: italic if out of date at the cut-off date, Normal otherwise.
		/// </summary>
		private void DisplayListBausteine(IEnumerable<Kanzlei.KorrBaustein> bausteine, int level) {
			foreach(Kanzlei.KorrBaustein baustein in bausteine) {
				Row bsRow = this.bausteineGrid.Rows.Add();
				bsRow.UserData = baustein;
				bsRow.IsNode = true;
				bsRow.Node.Level = level;
				bsRow[this.colBezeichnung] = baustein.Bezeichnung;

				if (baustein.IsOutOfDate(this.stichtag)) {
					bsRow.Style = this.styleUngueltig;
				} else {
					bsRow.Style = this.bausteineGrid.Styles.Normal;
				}

			}
		}

		/// <summary>
		/// Selects the editor's own Fachbereich list and the matching template kind for the current
		/// block type, then reinitialises the edit control. It is called again after every drop to
		/// refresh the left side.
		/// </summary>
		private void DrawDataIntoGrid() {
			IList items=null;
			Vallalia.FBVorlagenArt art = FBVorlagenArt.KorrBaustein;
			if (this.bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein) {
				items = this.bausteinEditor.Fachbereich.VorlagenKorrBausteine;
				art = FBVorlagenArt.KorrBaustein;
			} else if (this.bausteinType == Kanzlei.Text.Korrespondenz.BausteinTypes.Berichtsbaustein) {
				items = this.bausteinEditor.Fachbereich.VorlagenBerBausteine;
				art = FBVorlagenArt.KorrBausteinBericht;
			} else {
				throw new InvalidOperationException("Bausteintyp " + this.bausteinType + " noch unbekannt.");
			}

			this.editVorlagenGruppenControl.Init(this.bausteinEditor.Laufwerk, bausteinEditor.Fachbereich, items, art);
		}

		public void EditFinish() {
			this.editVorlagenGruppenControl.EditFinish();
		}

		private void cancelBn_Click(object sender, EventArgs e) {
			this.bausteinEditor.CancelEdit();
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Pending input in the edit control is finished before the editor's edit is ended. Setting
		/// DialogResult then closes the modal dialog.
		/// </summary>
		private void uebernehmenBn_Click(object sender, EventArgs e) {
			this.EditFinish();
			this.bausteinEditor.EndEdit();
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Hides the dialog and opens the block editor with the block behind the selected template,
		/// or with null if none is selected. The dialog closes afterwards, which still passes
		/// through OnClosing.
		/// </summary>
		private void editBn_Click(object sender, EventArgs e) {
			this.Hide();
			FBKorrBaustein fkb = editVorlagenGruppenControl.SelectedVorlage as FBKorrBaustein;
			Kanzlei.Text.Korrespondenz.EditDialogKorrespondenzbausteine(this, this.bausteinEditor, this.bausteinType, fkb == null ? null : fkb.Baustein);
			this.Close();
		}

		private void bausteineGrid_DoubleClick(object sender, EventArgs e) {
			Vallalia.Kanzlei.KorrBaustein kb = this.SelectedKorrBaustein;
			if(kb != null) {
				Vallalia.Kanzlei.Text.Korrespondenz.PreviewDialogKorrespondenzbaustein(this, kb);
			}
		}

		/// <summary>
		/// Walks the removed group and all of its subgroups, flattened by GetFlatVorlagenGruppen.
		/// Every block with a positive Id is added to RemovedBausteine; blocks with Id 0, such as
		/// fresh drag copies, are skipped.
		/// </summary>
		private void editVorlagenGruppenControl_VorlagengruppeRemoved(object sender, Controls.Edit.EditVorlagenGruppenControl.VorlagengruppeRemovedEventArgs e) {
			//Bausteine die sich in einer gelöschten Gruppe befinden, als entfernt merken
			IFBVorlagenGruppeBausteine gr = e.Gruppe as IFBVorlagenGruppeBausteine;
			if(gr != null) {
				foreach(FBVorlagenGruppe group in Fachbereich.GetFlatVorlagenGruppen(new IFBVorlagenGruppeBausteine[] { gr })) {
					foreach(FBKorrBaustein item in ((IFBVorlagenGruppeBausteine)group).VorlagenBausteine) {
						if(item.Baustein.Id > 0L) {
							this.bausteinEditor.RemovedBausteine.Add(item.Baustein);
						}
					}
				}
			}
		}

		private void editVorlagenGruppenControl_VorlageRemoved(object sender, Controls.Edit.EditVorlagenGruppenControl.VorlageRemovedEventArgs e) {
			FBKorrBaustein fbkb = e.Vorlage as FBKorrBaustein;
			//Gelöschten Baustein merken, da er sonst wenn er nirgends drin ist, verloren geht.
			if(fbkb != null && fbkb.Baustein.Id > 0L) {
				this.bausteinEditor.RemovedBausteine.Add(fbkb.Baustein);
			}
		}

		private void editVorlagenGruppenControl_DoubleClick(object sender, EventArgs e) {
			FBKorrBaustein fkb = editVorlagenGruppenControl.SelectedVorlage as FBKorrBaustein;
			if(fkb != null) {
				Vallalia.Kanzlei.Text.Korrespondenz.PreviewDialogKorrespondenzbaustein(this, fkb.Baustein);
			}
		}

		/// <summary>
		/// A drag is cancelled unless a block is selected and the edit control agrees to finish its
		/// current edit. From the grid, an unassigned block is dragged itself as a Move. An
		/// assigned block is cloned with Id 0, a new Guid, ArchivKz cleared and a suffix, so
		/// "Mahnung" becomes "Mahnung - Kopie", and dragged as a Copy. From the edit control, the
		/// template wrapper itself is moved.
		/// </summary>
		private void dragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e) {
			e.Cancel = true;

			if(e.DragControl == this.bausteineGrid) {
				Vallalia.Kanzlei.KorrBaustein baustein = this.SelectedKorrBaustein;
				if(baustein != null && editVorlagenGruppenControl.CheckFinishEditing()) {
					bool nichtZugeordneteBaustein = this.bausteinEditor.UnassignedBausteine.Contains(baustein);

					//Kopie des Bausteines anlegen wenn bereits zugeordnet
					if(!nichtZugeordneteBaustein) {
						baustein = (Vallalia.Kanzlei.KorrBaustein)baustein.Clone();
						baustein.Id = 0L;
						baustein.BausteinGuid = Guid.NewGuid();
						baustein.ArchivKz = false;
						baustein.Bezeichnung = baustein.Bezeichnung + " - Kopie";
					}

					e.DisplayText = baustein.Bezeichnung;
					e.DragDropObject = baustein;
					e.Effect = nichtZugeordneteBaustein ? DragDropEffects.Move : DragDropEffects.Copy;
					e.Cancel = false;
				}
			} else if(e.DragControl == this.editVorlagenGruppenControl) {
				FBKorrBaustein fkb = editVorlagenGruppenControl.SelectedVorlage as FBKorrBaustein;
				if(fkb != null && editVorlagenGruppenControl.CheckFinishEditing()) {
					e.DisplayText = fkb.Baustein.Bezeichnung;
					e.DragDropObject = fkb;
					e.Effect = DragDropEffects.Move;
					e.Cancel = false;
				}
			}
		}

		private void dragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e) {
			// The effect defaults to None and is allowed only when the data is a block or a
			// template and the mouse is over a group that can hold blocks.
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(typeof(Vallalia.Kanzlei.KorrBaustein)) || e.Data.GetDataPresent(typeof(FBKorrBaustein))) {
				if (this.editVorlagenGruppenControl.MouseInVorlagenGruppe is IFBVorlagenGruppeBausteine) {
					e.Effect = e.AllowedEffect;
				}
			}
		}

		/// <summary>
		/// The grid supplies a bare block (kb), while the edit control supplies a template wrapper
		/// (fkb).
		/// </summary>
		private void dragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(Vallalia.Kanzlei.KorrBaustein)) || e.Data.GetDataPresent(typeof(FBKorrBaustein))) {
				Vallalia.Kanzlei.KorrBaustein kb = null;
				if(e.Data.GetDataPresent(typeof(Vallalia.Kanzlei.KorrBaustein))) {
					kb = (Vallalia.Kanzlei.KorrBaustein)e.Data.GetData(typeof(Vallalia.Kanzlei.KorrBaustein));
				}

				FBKorrBaustein fkb = null;
				if(e.Data.GetDataPresent(typeof(FBKorrBaustein))) {
					fkb = (FBKorrBaustein)e.Data.GetData(typeof(FBKorrBaustein));
				}

				IFBVorlagenGruppeBausteine gruppe = editVorlagenGruppenControl.MouseInVorlagenGruppe as IFBVorlagenGruppeBausteine;
				// A drop is ignored if the target group already holds a block with the same
				// BausteinGuid. This makes dropping a template back into its own group a no-op,
				// whereas clones always pass because they carry a new Guid.
				if(gruppe != null && !gruppe.VorlagenBausteine.Exists(delegate(FBKorrBaustein item) { return (kb != null && item.Baustein.BausteinGuid == kb.BausteinGuid) || (fkb != null && item.Baustein.BausteinGuid == fkb.Baustein.BausteinGuid); })) {
					if(kb != null) {
						//Neuer FBKorrBaustein
						FBKorrBaustein newFkb = new FBKorrBaustein();
						newFkb.Baustein = kb;
						newFkb.Gruppe = (FBVorlagenGruppe)gruppe;
						gruppe.VorlagenBausteine.Add(newFkb);
						//Aus den nicht zugeordneten Bausteinen entfernen
						bausteinEditor.UnassignedBausteine.Remove(kb);
					} else if(fkb != null) {
						((IFBVorlagenGruppeBausteine)fkb.Gruppe).VorlagenBausteine.Remove(fkb);
						fkb.Gruppe = (FBVorlagenGruppe)gruppe;
						gruppe.VorlagenBausteine.Add(fkb);
					}
					// The edit control is refreshed first, then the grid is rebuilt, so both views
					// reflect the changed group contents.
					this.DrawDataIntoGrid();
					this.DisplayList();
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up a single-column tree grid with row selection. Both the grid and the edit control
		/// are registered as drag sources, and only the edit control as a drop target.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VorlagenKorrBausteinForm));
			DragDropManager.DragCtrl dragCtrl1 = new DragDropManager.DragCtrl();
			DragDropManager.DragCtrl dragCtrl2 = new DragDropManager.DragCtrl();
			DragDropManager.DropCtrl dropCtrl1 = new DragDropManager.DropCtrl();
			this.bausteineGrid = new ProfessionalFlexGrid();
			this.editVorlagenGruppenControl = new Controls.Edit.EditVorlagenGruppenControl();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.panel1 = new System.Windows.Forms.Panel();
			this.editBn = new System.Windows.Forms.Button();
			this.cancelBn = new System.Windows.Forms.Button();
			this.uebernehmenBn = new System.Windows.Forms.Button();
			this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bausteineGrid)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bausteineGrid
			// 
			this.bausteineGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.bausteineGrid.AllowEditing = false;
			this.bausteineGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.bausteineGrid.AutoGenerateColumns = false;
			this.bausteineGrid.AutoResize = false;
			this.bausteineGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.bausteineGrid.ColumnInfo= "1,0,0,0,0,85,Columns:0{Name:\"Bezeichnung\";}\t";
			this.bausteineGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bausteineGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.bausteineGrid.ExtendLastCol = true;
			this.bausteineGrid.Location = new System.Drawing.Point(0, 0);
			this.bausteineGrid.Name = "bausteineGrid";
			this.bausteineGrid.Rows.Count = 1;
			this.bausteineGrid.Rows.DefaultSize = 17;
			this.bausteineGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.bausteineGrid.Size = new System.Drawing.Size(337, 300);
			this.bausteineGrid.StyleInfo = resources.GetString("bausteineGrid.StyleInfo");
			this.bausteineGrid.TabIndex = 0;
			this.bausteineGrid.Tree.Column = 0;
			this.bausteineGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.bausteineGrid.DoubleClick += new System.EventHandler(this.bausteineGrid_DoubleClick);
			// 
			// editVorlagenGruppenControl
			// 
			this.editVorlagenGruppenControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editVorlagenGruppenControl.Location = new System.Drawing.Point(0, 0);
			this.editVorlagenGruppenControl.Name = "editVorlagenGruppenControl";
			this.editVorlagenGruppenControl.Size = new System.Drawing.Size(281, 300);
			this.editVorlagenGruppenControl.TabIndex = 0;
			this.editVorlagenGruppenControl.VorlagengruppeRemoved += new System.EventHandler<Controls.Edit.EditVorlagenGruppenControl.VorlagengruppeRemovedEventArgs>(this.editVorlagenGruppenControl_VorlagengruppeRemoved);
			this.editVorlagenGruppenControl.VorlageRemoved += new System.EventHandler<Controls.Edit.EditVorlagenGruppenControl.VorlageRemovedEventArgs>(this.editVorlagenGruppenControl_VorlageRemoved);
			this.editVorlagenGruppenControl.DoubleClick += new System.EventHandler(this.editVorlagenGruppenControl_DoubleClick);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 25);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.editVorlagenGruppenControl);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.bausteineGrid);
			this.splitContainer1.Size = new System.Drawing.Size(622, 300);
			this.splitContainer1.SplitterDistance = 281;
			this.splitContainer1.TabIndex = 5;
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(622, 25);
			this.toolStrip.TabIndex = 4;
			this.toolStrip.Text = "toolStrip1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.editBn);
			this.panel1.Controls.Add(this.cancelBn);
			this.panel1.Controls.Add(this.uebernehmenBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 325);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(622, 41);
			this.panel1.TabIndex = 6;
			// 
			// editBn
			// 
			this.editBn.Location = new System.Drawing.Point(12, 6);
			this.editBn.Name = "editBn";
			this.editBn.Size = new System.Drawing.Size(195, 23);
			this.editBn.TabIndex = 4;
			this.editBn.Text = "Bausteine anlegen / bearbeiten";
			this.editBn.UseVisualStyleBackColor = true;
			this.editBn.Click += new System.EventHandler(this.editBn_Click);
			// 
			// cancelBn
			// 
			this.cancelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelBn.Location = new System.Drawing.Point(535, 6);
			this.cancelBn.Name = "cancelBn";
			this.cancelBn.Size = new System.Drawing.Size(75, 23);
			this.cancelBn.TabIndex = 3;
			this.cancelBn.Text = "Abbrechen";
			this.cancelBn.UseVisualStyleBackColor = true;
			this.cancelBn.Click += new System.EventHandler(this.cancelBn_Click);
			// 
			// uebernehmenBn
			// 
			this.uebernehmenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.uebernehmenBn.Location = new System.Drawing.Point(452, 6);
			this.uebernehmenBn.Name = "uebernehmenBn";
			this.uebernehmenBn.Size = new System.Drawing.Size(77, 23);
			this.uebernehmenBn.TabIndex = 2;
			this.uebernehmenBn.Text = "Übernehmen";
			this.uebernehmenBn.UseVisualStyleBackColor = true;
			this.uebernehmenBn.Click += new System.EventHandler(this.uebernehmenBn_Click);
			// 
			// dragDropManager
			// 
			dragCtrl1.Control = this.bausteineGrid;
			dragCtrl2.Control = this.editVorlagenGruppenControl;
			this.dragDropManager.DragControls.Add(dragCtrl1);
			this.dragDropManager.DragControls.Add(dragCtrl2);
			dropCtrl1.Control = this.editVorlagenGruppenControl;
			this.dragDropManager.DropControls.Add(dropCtrl1);
			this.dragDropManager.ParentControl = this;
			this.dragDropManager.StartDragDrop += new EventHandler<DragDropManager.StartDragDropEventArgs>(this.dragDropManager_StartDragDrop);
			this.dragDropManager.DropControlDragOver += new EventHandler<DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragOver);
			this.dragDropManager.DropControlDragDrop += new EventHandler<DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragDrop);
			// 
			// VorlagenKorrBausteinForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(622, 366);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.panel1);
			this.MinimumSize = new System.Drawing.Size(630, 400);
			this.Name = "VorlagenKorrBausteinForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Korrespondenzbaustein Vorlagen";
			((System.ComponentModel.ISupportInitialize)(this.bausteineGrid)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
