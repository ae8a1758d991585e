/*
 * Lets the user pick a template text block from a tree of Fachbereiche, groups and blocks, with a
 * read-only preview of the selected block. OnShown loads the Fachbereiche and their groups for the
 * given block type and fills the fachbereiche map. It then builds the tree through both
 * DisplayList overloads, which end by refreshing the preview. Selection changes also refresh the
 * preview. The dialog closes with OK only when a block row is selected, so callers should read
 * SelectedBaustein and DocumentFont after an OK result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Korrespondenz;
using Vallalia.Kanzlei.Text20;
using DrariRia;
using BausteinTypes = Vallalia.Kanzlei.Text.Korrespondenz.BausteinTypes;

namespace Vallalia.Kanzlei.Text
{
	internal class KorrespondenzBausteinSelectorTx20Form : PositionedForm
    {
		private readonly string laufwerk;
		private readonly BausteinTypes bausteinTyp;
		private readonly DateTime stichtag;
		private readonly long firstSelectedFachbereichId;
		/// <summary>
		/// Maps each Fachbereich that has at least one group of the requested block type to its
		/// groups. Fachbereiche missing from this map get no row in the tree.
		/// </summary>
		private readonly Dictionary<Fachbereich, IEnumerable> fachbereiche = new Dictionary<Fachbereich, IEnumerable>();
		private readonly int colBezeichnung;
		private readonly CellStyle styleFbUnassigned;
		private readonly CellStyle styleGruppe;
		private readonly CellStyle styleUngültig;

		private System.ComponentModel.IContainer components;
		private Panel panel1;
		private Button ueberBn;
		private Button abbrBn;
		private SplitContainer splitContainer1;
		private VallaliaTextControl20 vallaliaTextControl;
		private Panel dokFontPanel;
		private CheckBox dokFontChk;
		private ProfessionalFlexGrid bausteineGrid;

		public KorrespondenzBausteinSelectorTx20Form(string laufwerk, BausteinTypes bausteinTyp, DateTime stichtag, long selectedFachbereichId, bool visibleCheckBoxDocumentFont)
		{
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;

            dokFontPanel.Visible = visibleCheckBoxDocumentFont;

			AcceptButton = ueberBn;
			CancelButton = abbrBn;

			// Each style is a named copy of the grid's Normal style with only the font changed:
			// bold-underlined, bold or italic.
			styleFbUnassigned = bausteineGrid.Styles.Add("StyleFbUnassigned", bausteineGrid.Styles.Normal);
			styleFbUnassigned.Font = new Font(styleFbUnassigned.Font, FontStyle.Bold | FontStyle.Underline);

			styleGruppe = bausteineGrid.Styles.Add("StyleGruppe", bausteineGrid.Styles.Normal);
			styleGruppe.Font = new Font(styleGruppe.Font, FontStyle.Bold);

			styleUngültig = bausteineGrid.Styles.Add("StyleUngültig", bausteineGrid.Styles.Normal);
			styleUngültig.Font = new Font(styleUngültig.Font, FontStyle.Italic);

			// Needs InitializeComponent to have run first, because the column named Bezeichnung is
			// defined by the grid's ColumnInfo there.
			colBezeichnung = bausteineGrid.Cols["Bezeichnung"].Index;

			this.laufwerk = laufwerk;
			this.bausteinTyp = bausteinTyp;
			this.stichtag = stichtag;
			this.firstSelectedFachbereichId = selectedFachbereichId;

			switch (bausteinTyp)
			{
				case BausteinTypes.Korrespondenzbaustein:
					this.Text = "Korrespondenz Bausteine";
					break;

				case BausteinTypes.Berichtsbaustein:
					Text = "Berichtsbausteine";
					break;
			}
		}

		internal FBKorrBaustein SelectedBaustein
		{
			get
			{
				// Header, Fachbereich and group rows hold other UserData, so the as-cast yields
				// null for them, as it does when no row is selected.
				if (bausteineGrid.Row < 0)
					return null;

				return bausteineGrid.Rows[bausteineGrid.Row].UserData as FBKorrBaustein;
			}
		}

		internal bool DocumentFont => dokFontChk.Checked;

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			try
			{
				FachbereichCollection fachbereichColl;

				using (var mng = new FachbereichManager(laufwerk))
				{
					fachbereichColl = mng.LoadFachbereiche(false, false);

					fachbereichColl.RemoveDeleted();

					if (fachbereichColl.Count > 0)
					{
						switch (bausteinTyp)
						{
							case BausteinTypes.Korrespondenzbaustein:
                                mng.LoadVorlagenKorrBausteine(fachbereichColl);
                                foreach (var fb in fachbereichColl)
                                {
									if (fb.VorlagenKorrBausteine.Count > 0)
										fachbereiche.Add(fb, fb.VorlagenKorrBausteine);
                                }
								break;

							case BausteinTypes.Berichtsbaustein:
								mng.LoadVorlagenBerBausteine(fachbereichColl);
								foreach (var fb in fachbereichColl)
								{
									if (fb.VorlagenBerBausteine.Count > 0)
										fachbereiche.Add(fb, fb.VorlagenBerBausteine);
								}
								break;
						}
					}
				}

				// Sorting by Nummer sets the order of the Fachbereich rows, because DisplayList
				// walks this collection in order.
				fachbereichColl.Sort(delegate(Fachbereich x, Fachbereich y) { return x.Nummer.CompareTo(y.Nummer); });

				DisplayList(fachbereichColl);

				// A positive id expands and selects the matching Fachbereich row. An id of zero or
				// below, or one with no row, selects nothing here.
				if (firstSelectedFachbereichId > 0)
				{
					foreach (Row row in bausteineGrid.Rows)
					{
						if (row.UserData is Fachbereich fachbereich && fachbereich.Id == firstSelectedFachbereichId)
						{
							if (row.IsNode)
								row.Node.Expanded = true;

							bausteineGrid.Select(row.Index, bausteineGrid.Col, true);
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while loading reports the error and closes the dialog without an OK
				// result.
				ExceptionHandler.Show(this, ex);

				Close();
				return;
			}
		}

		private void DisplayList(FachbereichCollection fbc)
		{
			// Remembers which node rows are open before the rows are cleared, so a rebuild can
			// reopen them by matching the same UserData objects.
			var expandedFachbereiche = new List<object>();
			foreach (Row row in bausteineGrid.Rows)
			{
				if (row.IsNode && row.Node.Expanded && row.UserData != null)
					expandedFachbereiche.Add(row.UserData);
			}

			bausteineGrid.Redraw = false;
			// Cutting the row count back to the fixed rows removes every data row but keeps the
			// header.
			bausteineGrid.Rows.Count = bausteineGrid.Rows.Fixed;

			foreach (Fachbereich fb in fbc)
			{
				if (fachbereiche.TryGetValue(fb, out IEnumerable gruppen))
				{
					var fbRow = bausteineGrid.Rows.Add();
					fbRow.UserData = fb;
					fbRow.IsNode = true;
					fbRow.Style = styleFbUnassigned;
					fbRow.Height = 25;
					fbRow[colBezeichnung] = fb.Nummer + " - " + fb.Bezeichnung;

					DisplayList(gruppen, 1);
				}
			}

			// den Status der bisher aufgeklappten Fachbereiche wiederherstellen
			for (var i = bausteineGrid.Rows.Count - 1; i >= 0; i--)
			{
				var row = bausteineGrid.Rows[i];

				// Node rows remembered as open are expanded again, and all other Fachbereich rows
				// are collapsed. Group and block rows not in the list keep their state.
				if (row.IsNode && row.UserData != null)
				{
					if (expandedFachbereiche.Contains(row.UserData))
						row.Node.Expanded = true;
					else if (row.UserData is Fachbereich)
						row.Node.Expanded = false;
				}
			}

			bausteineGrid.Redraw = true;

			Display();
		}

		/// <summary>
		/// Adds one row per group at level lvl and one row per block at lvl + 1, then recurses into
		/// the subgroups at lvl + 1. For example, a top group sits at level 1, its blocks and
		/// subgroups at level 2, and a subgroup's blocks at level 3.
		/// </summary>
		private void DisplayList(IEnumerable bausteinGruppen, int lvl)
        {
            foreach (IFBVorlagenGruppeBausteine bausteinGruppe in bausteinGruppen)
            {
				var grpRow = bausteineGrid.Rows.Add();
                grpRow.UserData = bausteinGruppe;
				grpRow.IsNode = true;
				grpRow.Node.Level = lvl;
				grpRow.Style = styleGruppe;
                grpRow[0] = bausteinGruppe.Bezeichnung;

                foreach (FBKorrBaustein link in bausteinGruppe.VorlagenBausteine)
                {
					var bstRow = bausteineGrid.Rows.Add();
					bstRow.UserData = link;
					bstRow.IsNode = true;
					bstRow.Node.Level = lvl + 1;

					// Blocks that IsOutOfDate reports as expired on the stichtag are shown in
					// italics but can still be selected.
					if (link.Baustein.IsOutOfDate(stichtag))
                        bstRow.Style = styleUngültig;

					bstRow[0] = link.Baustein.Bezeichnung;
                }

				DisplayList(bausteinGruppe.Untergruppen, lvl + 1);
			}
        }

		private void Display()
		{
			// Emptied first, so a Fachbereich row, a group row or a block without Inhalt shows
			// nothing instead of the previous block.
			vallaliaTextControl.Text = String.Empty;

			var baustein = SelectedBaustein;
			if (baustein != null && !String.IsNullOrEmpty(baustein.Baustein.Inhalt))
			{
				vallaliaTextControl.LoadFromString(baustein.Baustein.Inhalt, true);
			}
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ueberBn_Click(object sender, EventArgs e)
		{
			// Without a selected block row the dialog stays open with a hint, so an OK result
			// always comes with a non-null SelectedBaustein.
			if (SelectedBaustein == null)
			{
				MessageBox.Show(this, "Bitte wählen Sie einen Baustein aus.", "Keinen Baustein ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void bausteineGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			Display();
		}

		private void bausteineGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
                return;

			var row = bausteineGrid.Row;
			if (row < bausteineGrid.Rows.Fixed)
				return;

			var sel = bausteineGrid.Rows[row];
			if (!sel.IsNode)
				return;

			// Nodes with children only toggle open or closed. A childless node triggers
			// Übernehmen, which shows the selection hint for an empty group.
			if (sel.Node.Children > 0)
			{
				sel.Node.Expanded = !sel.Node.Expanded;
				return;
			}

			ueberBn.PerformClick();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KorrespondenzBausteinSelectorTx20Form));
			this.panel1 = new System.Windows.Forms.Panel();
			this.ueberBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.bausteineGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.vallaliaTextControl = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
			this.dokFontPanel = new System.Windows.Forms.Panel();
			this.dokFontChk = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bausteineGrid)).BeginInit();
			this.dokFontPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ueberBn);
			this.panel1.Controls.Add(this.abbrBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 425);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(790, 37);
			this.panel1.TabIndex = 1;
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(614, 3);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(83, 23);
			this.ueberBn.TabIndex = 0;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(703, 3);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 1;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.bausteineGrid);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.vallaliaTextControl);
			this.splitContainer1.Panel2.Controls.Add(this.dokFontPanel);
			this.splitContainer1.Size = new System.Drawing.Size(790, 425);
			this.splitContainer1.SplitterDistance = 325;
			this.splitContainer1.TabIndex = 0;
			// 
			// bausteineGrid
			// 
			this.bausteineGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.bausteineGrid.AllowEditing = false;
			this.bausteineGrid.AutoGenerateColumns = false;
			this.bausteineGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.bausteineGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:26;Name:\"Bezeichnung\";}\t";
			this.bausteineGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bausteineGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.bausteineGrid.ExtendLastCol = true;
			this.bausteineGrid.Location = new System.Drawing.Point(0, 0);
			this.bausteineGrid.Name = "bausteineGrid";
			this.bausteineGrid.Rows.Count = 1;
			this.bausteineGrid.Rows.DefaultSize = 17;
			this.bausteineGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.bausteineGrid.Size = new System.Drawing.Size(325, 425);
			this.bausteineGrid.StyleInfo = resources.GetString("bausteineGrid.StyleInfo");
			this.bausteineGrid.TabIndex = 3;
			this.bausteineGrid.Tree.Column = 0;
			this.bausteineGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
			this.bausteineGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.bausteineGrid_AfterSelChange);
			this.bausteineGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bausteineGrid_MouseDoubleClick);
			// 
			// vallaliaTextControl
			// 
			this.vallaliaTextControl.AllowDrop = true;
			this.vallaliaTextControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vallaliaTextControl.ReadOnly = true;
			this.vallaliaTextControl.Font = new System.Drawing.Font("Arial", 10F);
			this.vallaliaTextControl.Location = new System.Drawing.Point(0, 0);
			this.vallaliaTextControl.Name = "vallaliaTextControl";
            this.vallaliaTextControl.PageMargins.Bottom = 79;
            this.vallaliaTextControl.PageMargins.Left = 79;
            this.vallaliaTextControl.PageMargins.Right = 79;
            this.vallaliaTextControl.PageMargins.Top = 79;
            this.vallaliaTextControl.PageSize = new System.Drawing.Size(827, 1169);
            this.vallaliaTextControl.Size = new System.Drawing.Size(461, 398);
			this.vallaliaTextControl.SpellCheckerEnabled = true;
			this.vallaliaTextControl.TabIndex = 0;
			this.vallaliaTextControl.TabStop = false;
			this.vallaliaTextControl.TextFieldsDeleteable = true;
			// 
			// dokFontPanel
			// 
			this.dokFontPanel.Controls.Add(this.dokFontChk);
			this.dokFontPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dokFontPanel.Location = new System.Drawing.Point(0, 398);
			this.dokFontPanel.Name = "dokFontPanel";
			this.dokFontPanel.Size = new System.Drawing.Size(461, 27);
			this.dokFontPanel.TabIndex = 1;
			// 
			// dokFontChk
			// 
			this.dokFontChk.AutoSize = true;
			this.dokFontChk.Location = new System.Drawing.Point(3, 6);
			this.dokFontChk.Name = "dokFontChk";
			this.dokFontChk.Size = new System.Drawing.Size(280, 17);
			this.dokFontChk.TabIndex = 0;
			this.dokFontChk.Text = "Schriftformatierung des Hauptdokumentes verwenden";
			this.dokFontChk.UseVisualStyleBackColor = true;
			// 
			// KorrespondenzBausteinSelectorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(790, 462);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panel1);
			this.Name = "KorrespondenzBausteinSelectorForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Korrespondenz Bausteine";
			this.panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bausteineGrid)).EndInit();
			this.dokFontPanel.ResumeLayout(false);
			this.dokFontPanel.PerformLayout();
			this.ResumeLayout(false);
        }
    }
}
