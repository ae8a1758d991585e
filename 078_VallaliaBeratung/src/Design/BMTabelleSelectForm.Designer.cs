using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Beratung.Wrapper;
using Vallalia.Common;
using Vallalia.Common.Controls;

namespace Vallalia.Beratung.Design
{
	internal class BMTabelleSelectForm : PositionedForm
	{
		readonly string laufwerk;
		uint onStartSelectedTabelleNr;
		BMTabelleSource onStartSelectedTabelleHerkunft;
		bool onlyHaupttabellen;
		TabelleSimple selectedTabelle = null;
		bool displayingList;

		public BMTabelleSelectForm(string laufwerk, uint onStartSelectedTabelleNr, BMTabelleSource onStartSelectedTabelleHerkunft, bool onlyHaupttabellen)
		{
			InitializeComponent();
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			CancelButton = abbrBn;
			this.laufwerk = laufwerk;
			this.onStartSelectedTabelleNr = onStartSelectedTabelleNr;
			this.onStartSelectedTabelleHerkunft = onStartSelectedTabelleHerkunft;
			this.onlyHaupttabellen = onlyHaupttabellen;

			tabellenGrid.Cols["Herkunft"].DataMap = new Dictionary<BMTabelleSource, string>();
			tabellenGrid.Cols["Herkunft"].DataMap.Add(BMTabelleSource.Hmdarchiv, "vallalia-Archiv");
			tabellenGrid.Cols["Herkunft"].DataMap.Add(BMTabelleSource.Archiv, "Kanzleiarchiv");
			tabellenGrid.Cols["Herkunft"].DataMap.Add(BMTabelleSource.Mandant, "Mandant");

			splitContainer.Panel2Collapsed = true;
		}

		public TabelleSimple SelectedTabelle
		{
			get { return selectedTabelle; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			Refresh();
			try
			{
				Cursor = Cursors.WaitCursor;

				Vallalia.ComponentModel.BindingListView<TabelleSimple> tabellen = new Vallalia.ComponentModel.BindingListView<TabelleSimple>();
				displayingList = true;

				using (Vallalia.Data.VallaliaDbConnection conn = new Vallalia.Data.VallaliaDbConnection(laufwerk, Vallalia.Data.VallaliaDbTypEnum.Stammdaten, true))
				using (Vallalia.Data.VallaliaDbConnection conn2 = new Vallalia.Data.VallaliaDbConnection(laufwerk, Vallalia.Data.VallaliaDbTypEnum.Rew, true)) // other version: KanzleiAuth; the office's tables, read from Rew as TabellenManager.LoadTabelleFromDB does for BMTabelleSource.Archiv
				{
					tabellen.AddRange(TabellenManager.GetSimpleTabellen(conn));
					tabellen.AddRange(TabellenManager.GetSimpleTabellen(conn2));
				}
				if (onlyHaupttabellen)
				{
					List<TabelleSimple> nichtHaupttabellen = new List<TabelleSimple>();
					foreach (TabelleSimple t in tabellen)
						if (!t.IsHaupttabelle)
							nichtHaupttabellen.Add(t);
					if (nichtHaupttabellen.Count > 0) tabellen.RemoveAll(nichtHaupttabellen);
				}

				tabellenGrid.DataSource = tabellen;
				tabellenGrid.Select(-1, tabellenGrid.Col);
				displayingList = false;
				if (onStartSelectedTabelleNr != 0)
					foreach (Row row in tabellenGrid.Rows)
					{
						TabelleSimple t = row.DataSource as TabelleSimple;
						if (t != null && t.Herkunft == onStartSelectedTabelleHerkunft && t.Nummer == onStartSelectedTabelleNr)
						{
							tabellenGrid.Select(row.Index, tabellenGrid.Col, true);
							break;
						}
					}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				Close();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			selectedTabelle = null;
			this.Close();
		}

		private void keineBn_Click(object sender, EventArgs e)
		{
			selectedTabelle = null;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void okBn_Click(object sender, EventArgs e)
		{
			selectedTabelle = tabellenGrid.Row < 0 ? null : tabellenGrid.Rows[tabellenGrid.Row].DataSource as TabelleSimple;
			if (selectedTabelle == null)
				MessageBox.Show(this, "Bitte eine Tabelle auswählen.", "Tabellenauswahl", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			else
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}

		private void tabellenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.Reset)
			{
				tabellenGrid.Subtotal(AggregateEnum.Clear);
				tabellenGrid.Subtotal(AggregateEnum.None, 0, 1, 1);
				tabellenGrid.Cols[1].Width = 0;
			}
		}

		private void searchTxt_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				string search = searchTxt.Text.Trim();
				if (string.IsNullOrEmpty(search)) return;

				// vorwärts suchen
				int start = tabellenGrid.Row + 1;
				for (int i = 1; i <= 2; i++)
				{
					for (int r = start; r < tabellenGrid.Rows.Count; r++)
					{
						if (r < 0) continue;
						TabelleSimple t = tabellenGrid.Rows[r].DataSource as TabelleSimple;
						if (t == null) continue;

						bool found = false;
						if (t.Bezeichnung.IndexOf(search, StringComparison.OrdinalIgnoreCase) > -1) found = true;
						else if (t.Nummer + "" == search) found = true;

						if (found)
						{
							if (tabellenGrid.Rows[r].IsNode) tabellenGrid.Rows[r].Node.EnsureVisible();
							tabellenGrid.Select(r, tabellenGrid.Col, true);
							return;
						}
					}
					start = 0;
				}
			}
		}

		private void previewStripBn_Click(object sender, EventArgs e)
		{
			splitContainer.Panel2Collapsed = !previewStripBn.Checked;
			DisplayPreview();
		}

		private void tabellenGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			DisplayPreview();
		}

		private void DisplayPreview()
		{
			if (displayingList || !previewStripBn.Checked) return;

			Cursor = Cursors.WaitCursor;
			try
			{
				TabelleSimple t = tabellenGrid.Row < 0 ? null : tabellenGrid.Rows[tabellenGrid.Row].DataSource as TabelleSimple;
				if (t == null)
				{
					tabellenControl.SetTabelle(null);
					return;
				}
				Tabelle tab;
				using (Vallalia.Data.VallaliaConnectionPool pool = new Vallalia.Data.VallaliaConnectionPool(laufwerk))
				{
					tab = TabellenManager.LoadTabelleFromDB(laufwerk, pool, t.Nummer, t.Herkunft, 0);
				}
				tabellenControl.SetTabelle(tab);
				tabellenGrid.Focus();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private ProfessionalFlexGrid tabellenGrid;
		private Button abbrBn;
		private Button okBn;
		private TextBox searchTxt;
		private Label searchLb;
		private Button keineBn;
		private TabellenControl tabellenControl;
		private SplitContainer splitContainer;
		private ToolStripEx toolStrip;
		private ToolStripButton previewStripBn;
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BMTabelleSelectForm));
			this.tabellenGrid = new ProfessionalFlexGrid();
			this.abbrBn = new Button();
			this.okBn = new Button();
			this.searchTxt = new TextBox();
			this.searchLb = new Label();
			this.keineBn = new Button();
			this.tabellenControl = new TabellenControl();
			this.splitContainer = new SplitContainer();
			this.toolStrip = new ToolStripEx();
			this.previewStripBn = new ToolStripButton();
			((ISupportInitialize)(this.tabellenGrid)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabellenGrid
			// 
			this.tabellenGrid.AllowDragging = AllowDraggingEnum.None;
			this.tabellenGrid.AllowEditing = false;
			this.tabellenGrid.AllowMerging = AllowMergingEnum.Nodes;
			this.tabellenGrid.AutoGenerateColumns = false;
			this.tabellenGrid.AutoResize = false;
			this.tabellenGrid.AutoSearch = AutoSearchEnum.FromCursor;
			this.tabellenGrid.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:26;}\t1{Width:11;Name:\"Herkunft\";Style:\"TextAlign:GeneralCenter;\";}\t2{Name:\"Nummer\";Caption:\"Nummer\";}\t3{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";}\t";
			this.tabellenGrid.Dock = DockStyle.Fill;
			this.tabellenGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.tabellenGrid.ExtendLastCol = true;
			this.tabellenGrid.KeyActionEnter = KeyActionEnum.None;
			this.tabellenGrid.Location = new System.Drawing.Point(0, 0);
			this.tabellenGrid.Name = "tabellenGrid";
			this.tabellenGrid.Rows.Count = 1;
			this.tabellenGrid.Rows.DefaultSize = 17;
			this.tabellenGrid.SelectionMode = SelectionModeEnum.Row;
			this.tabellenGrid.Size = new System.Drawing.Size(297, 293);
			this.tabellenGrid.StyleInfo = resources.GetString("tabellenGrid.StyleInfo");
			this.tabellenGrid.TabIndex = 0;
			this.tabellenGrid.Tree.Column = 0;
			this.tabellenGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
			this.tabellenGrid.AfterSelChange += new RangeEventHandler(this.tabellenGrid_AfterSelChange);
			this.tabellenGrid.AfterDataRefresh += new ListChangedEventHandler(this.tabellenGrid_AfterDataRefresh);
			this.tabellenGrid.DoubleClick += new EventHandler(this.okBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.abbrBn.Location = new System.Drawing.Point(447, 327);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 2;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
			// 
			// okBn
			// 
			this.okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okBn.Location = new System.Drawing.Point(366, 327);
			this.okBn.Name = "okBn";
			this.okBn.Size = new System.Drawing.Size(75, 23);
			this.okBn.TabIndex = 1;
			this.okBn.Text = "OK";
			this.okBn.UseVisualStyleBackColor = true;
			this.okBn.Click += new EventHandler(this.okBn_Click);
			// 
			// searchTxt
			// 
			this.searchTxt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.searchTxt.Location = new System.Drawing.Point(59, 329);
			this.searchTxt.Name = "searchTxt";
			this.searchTxt.Size = new System.Drawing.Size(190, 20);
			this.searchTxt.TabIndex = 3;
			this.searchTxt.KeyDown += new KeyEventHandler(this.searchTxt_KeyDown);
			// 
			// searchLb
			// 
			this.searchLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.searchLb.AutoSize = true;
			this.searchLb.Location = new System.Drawing.Point(12, 332);
			this.searchLb.Name = "searchLb";
			this.searchLb.Size = new System.Drawing.Size(41, 13);
			this.searchLb.TabIndex = 4;
			this.searchLb.Text = "Suche:";
			// 
			// keineBn
			// 
			this.keineBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.keineBn.Location = new System.Drawing.Point(255, 327);
			this.keineBn.Name = "keineBn";
			this.keineBn.Size = new System.Drawing.Size(75, 23);
			this.keineBn.TabIndex = 5;
			this.keineBn.Text = "Keine";
			this.keineBn.UseVisualStyleBackColor = true;
			this.keineBn.Click += new EventHandler(this.keineBn_Click);
			// 
			// tabellenControl
			// 
			this.tabellenControl.Dock = DockStyle.Fill;
			this.tabellenControl.Location = new System.Drawing.Point(0, 0);
			this.tabellenControl.Name = "tabellenControl";
			this.tabellenControl.Size = new System.Drawing.Size(209, 293);
			this.tabellenControl.TabIndex = 6;
			this.tabellenControl.Text = "tabellenControl1";
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.splitContainer.FixedPanel = FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(12, 28);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.tabellenGrid);
			this.splitContainer.Panel2.Controls.Add(this.tabellenControl);
			this.splitContainer.Size = new System.Drawing.Size(510, 293);
			this.splitContainer.SplitterDistance = 297;
			this.splitContainer.TabIndex = 7;
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.previewStripBn});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(534, 25);
			this.toolStrip.TabIndex = 8;
			this.toolStrip.Text = "toolStrip1";
			// 
			// previewStripBn
			// 
			this.previewStripBn.CheckOnClick = true;
			this.previewStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.previewStripBn.Image = ((System.Drawing.Image)(resources.GetObject("previewStripBn.Image")));
			this.previewStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.previewStripBn.Name = "previewStripBn";
			this.previewStripBn.Size = new System.Drawing.Size(110, 22);
			this.previewStripBn.Text = "Vorschau anzeigen";
			this.previewStripBn.Click += new EventHandler(this.previewStripBn_Click);
			// 
			// BMTabelleSelectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 362);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.keineBn);
			this.Controls.Add(this.searchLb);
			this.Controls.Add(this.searchTxt);
			this.Controls.Add(this.okBn);
			this.Controls.Add(this.abbrBn);
			this.MinimumSize = new System.Drawing.Size(550, 400);
			this.Name = "BMTabelleSelectForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Tabellenauswahl";
			((ISupportInitialize)(this.tabellenGrid)).EndInit();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
