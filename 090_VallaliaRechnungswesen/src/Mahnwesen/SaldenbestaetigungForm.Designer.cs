using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen.Mahnwesen {
	partial class SaldenbestaetigungForm {

		private sealed class SaldenFilterSettings : INotifyPropertyChanged {
			private string selektion;
			private string vonKonto;
			private string bisKonto;
			private string vonBelegNr;
			private string bisBelegNr;

			internal SaldenFilterSettings() {
			}

			public string Selektion {
				get { return this.selektion; }
				set {
					if(this.selektion != value) {
						this.selektion = value;
						OnPropertyChanged("Selektion");
					}
				}
			}

			public string VonKonto {
				get { return this.vonKonto; }
				set {
					if(this.vonKonto != value) {
						this.vonKonto = value;
						OnPropertyChanged("VonKonto");
					}
				}
			}

			public string BisKonto {
				get { return this.bisKonto; }
				set {
					if(this.bisKonto != value) {
						this.bisKonto = value;
						OnPropertyChanged("BisKonto");
					}
				}
			}

			public string VonBelegNr {
				get { return this.vonBelegNr; }
				set {
					if(this.vonBelegNr != value) {
						this.vonBelegNr = value;
						OnPropertyChanged("VonBelegNr");
					}
				}
			}

			public string BisBelegNr {
				get { return this.bisBelegNr; }
				set {
					if(this.bisBelegNr != value) {
						this.bisBelegNr = value;
						OnPropertyChanged("BisBelegNr");
					}
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			private void OnPropertyChanged(string propertyName) {
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private ComboBox vorlageCb;

		private Label vorlageLb;

		private TextBox stichtagTxt;

		private Label stichtagLb;

		private ProfessionalFlexGrid listGrid;

		private GroupBox filterGroup;

		private Label filterBisBelegLb;

		private TextBox filterBisBelegTxt;

		private Label filterVonBelegLb;

		private TextBox filterVonBelegTxt;

		private Label filterBisKontoLb;

		private TextBox filterBisKontoTxt;

		private Label filterVonKontoLb;

		private TextBox filterVonKontoTxt;

		private Label filterSelektionLb;

		private TextBox filterSelektionTxt;

		private BindingSource filterBindingSource;

		private Timer filterTimer;

		private CheckBox inklKreditorenChk;

		private Panel panel1;

		private Button allDeselBn;

		private Button allSelBn;

		private ToolStripEx toolStrip;

		private ToolStripButton printBriefMultiStripBn;

		private CheckBox sortByBezeichnungChk;

		private CheckBox inklAusgeglichenChk;

		private CheckBox useRechAnschriftChk;

		private Button loadSelectionBn;

		private Button saveSelectionBn;
		private IContainer components = null;

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Vallalia.Rechnungswesen.Mahnwesen.SaldenbestaetigungForm));
			this.vorlageCb = new System.Windows.Forms.ComboBox();
			this.vorlageLb = new System.Windows.Forms.Label();
			this.stichtagTxt = new System.Windows.Forms.TextBox();
			this.stichtagLb = new System.Windows.Forms.Label();
			this.listGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.filterGroup = new System.Windows.Forms.GroupBox();
			this.sortByBezeichnungChk = new System.Windows.Forms.CheckBox();
			this.filterBisBelegLb = new System.Windows.Forms.Label();
			this.filterBisBelegTxt = new System.Windows.Forms.TextBox();
			this.filterVonBelegLb = new System.Windows.Forms.Label();
			this.filterVonBelegTxt = new System.Windows.Forms.TextBox();
			this.filterBisKontoLb = new System.Windows.Forms.Label();
			this.filterBisKontoTxt = new System.Windows.Forms.TextBox();
			this.filterVonKontoLb = new System.Windows.Forms.Label();
			this.filterVonKontoTxt = new System.Windows.Forms.TextBox();
			this.filterSelektionLb = new System.Windows.Forms.Label();
			this.filterSelektionTxt = new System.Windows.Forms.TextBox();
			this.filterBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.filterTimer = new System.Windows.Forms.Timer(this.components);
			this.inklKreditorenChk = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.allDeselBn = new System.Windows.Forms.Button();
			this.allSelBn = new System.Windows.Forms.Button();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.printBriefMultiStripBn = new System.Windows.Forms.ToolStripButton();
			this.inklAusgeglichenChk = new System.Windows.Forms.CheckBox();
			this.useRechAnschriftChk = new System.Windows.Forms.CheckBox();
			this.loadSelectionBn = new System.Windows.Forms.Button();
			this.saveSelectionBn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.listGrid)).BeginInit();
			this.filterGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterBindingSource)).BeginInit();
			this.panel1.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// vorlageCb
			// 
			this.vorlageCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vorlageCb.DropDownWidth = 250;
			this.vorlageCb.FormattingEnabled = true;
			this.vorlageCb.Location = new System.Drawing.Point(67, 28);
			this.vorlageCb.Name = "vorlageCb";
			this.vorlageCb.Size = new System.Drawing.Size(165, 21);
			this.vorlageCb.TabIndex = 0;
			this.vorlageCb.SelectedIndexChanged += new System.EventHandler(this.vorlageCb_SelectedIndexChanged);
			this.vorlageCb.SelectionChangeCommitted += new System.EventHandler(this.vorlageCb_SelectionChangeCommitted);
			// 
			// vorlageLb
			// 
			this.vorlageLb.AutoSize = true;
			this.vorlageLb.Location = new System.Drawing.Point(12, 31);
			this.vorlageLb.Name = "vorlageLb";
			this.vorlageLb.Size = new System.Drawing.Size(46, 13);
			this.vorlageLb.TabIndex = 1;
			this.vorlageLb.Text = "Vorlage:";
			// 
			// stichtagTxt
			// 
			this.stichtagTxt.Location = new System.Drawing.Point(67, 55);
			this.stichtagTxt.Name = "stichtagTxt";
			this.stichtagTxt.Size = new System.Drawing.Size(165, 20);
			this.stichtagTxt.TabIndex = 2;
			this.stichtagTxt.Enter += new System.EventHandler(this.stichtagTxt_Enter);
			this.stichtagTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.stichtagTxt_KeyDown);
			this.stichtagTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txts_KeyPress);
			this.stichtagTxt.Leave += new System.EventHandler(this.stichtagTxt_Leave);
			// 
			// stichtagLb
			// 
			this.stichtagLb.AutoSize = true;
			this.stichtagLb.Location = new System.Drawing.Point(12, 58);
			this.stichtagLb.Name = "stichtagLb";
			this.stichtagLb.Size = new System.Drawing.Size(49, 13);
			this.stichtagLb.TabIndex = 3;
			this.stichtagLb.Text = "Stichtag:";
			// 
			// listGrid
			// 
			this.listGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.listGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listGrid.AutoGenerateColumns = false;
			this.listGrid.AutoResize = false;
			this.listGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
			this.listGrid.ColumnInfo = resources.GetString("listGrid.ColumnInfo");
			this.listGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.listGrid.Location = new System.Drawing.Point(12, 161);
			this.listGrid.Name = "listGrid";
			this.listGrid.Rows.Count = 1;
			this.listGrid.Rows.DefaultSize = 17;
			this.listGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.listGrid.Size = new System.Drawing.Size(730, 246);
			this.listGrid.StyleInfo = resources.GetString("listGrid.StyleInfo");
			this.listGrid.TabIndex = 4;
			this.listGrid.Tree.Column = 0;
			this.listGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.listGrid.AfterEdit += new RowColEventHandler(this.listGrid_AfterEdit);
			// 
			// filterGroup
			// 
			this.filterGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.filterGroup.Controls.Add(this.sortByBezeichnungChk);
			this.filterGroup.Controls.Add(this.filterBisBelegLb);
			this.filterGroup.Controls.Add(this.filterBisBelegTxt);
			this.filterGroup.Controls.Add(this.filterVonBelegLb);
			this.filterGroup.Controls.Add(this.filterVonBelegTxt);
			this.filterGroup.Controls.Add(this.filterBisKontoLb);
			this.filterGroup.Controls.Add(this.filterBisKontoTxt);
			this.filterGroup.Controls.Add(this.filterVonKontoLb);
			this.filterGroup.Controls.Add(this.filterVonKontoTxt);
			this.filterGroup.Controls.Add(this.filterSelektionLb);
			this.filterGroup.Controls.Add(this.filterSelektionTxt);
			this.filterGroup.Location = new System.Drawing.Point(12, 81);
			this.filterGroup.Name = "filterGroup";
			this.filterGroup.Size = new System.Drawing.Size(730, 74);
			this.filterGroup.TabIndex = 5;
			this.filterGroup.TabStop = false;
			this.filterGroup.Text = "Anzeige";
			// 
			// sortByBezeichnungChk
			// 
			this.sortByBezeichnungChk.AutoSize = true;
			this.sortByBezeichnungChk.Location = new System.Drawing.Point(328, 47);
			this.sortByBezeichnungChk.Name = "sortByBezeichnungChk";
			this.sortByBezeichnungChk.Size = new System.Drawing.Size(166, 17);
			this.sortByBezeichnungChk.TabIndex = 19;
			this.sortByBezeichnungChk.Text = "Sortierung nach Bezeichnung";
			this.sortByBezeichnungChk.UseVisualStyleBackColor = true;
			this.sortByBezeichnungChk.CheckedChanged += new System.EventHandler(this.sortByBezeichnungChk_CheckedChanged);
			// 
			// filterBisBelegLb
			// 
			this.filterBisBelegLb.AutoSize = true;
			this.filterBisBelegLb.Location = new System.Drawing.Point(503, 22);
			this.filterBisBelegLb.Name = "filterBisBelegLb";
			this.filterBisBelegLb.Size = new System.Drawing.Size(65, 13);
			this.filterBisBelegLb.TabIndex = 9;
			this.filterBisBelegLb.Text = "bis Belegnr.:";
			// 
			// filterBisBelegTxt
			// 
			this.filterBisBelegTxt.Location = new System.Drawing.Point(574, 19);
			this.filterBisBelegTxt.Name = "filterBisBelegTxt";
			this.filterBisBelegTxt.Size = new System.Drawing.Size(85, 20);
			this.filterBisBelegTxt.TabIndex = 8;
			this.filterBisBelegTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txts_KeyPress);
			// 
			// filterVonBelegLb
			// 
			this.filterVonBelegLb.AutoSize = true;
			this.filterVonBelegLb.Location = new System.Drawing.Point(325, 22);
			this.filterVonBelegLb.Name = "filterVonBelegLb";
			this.filterVonBelegLb.Size = new System.Drawing.Size(70, 13);
			this.filterVonBelegLb.TabIndex = 7;
			this.filterVonBelegLb.Text = "von Belegnr.:";
			// 
			// filterVonBelegTxt
			// 
			this.filterVonBelegTxt.Location = new System.Drawing.Point(412, 19);
			this.filterVonBelegTxt.Name = "filterVonBelegTxt";
			this.filterVonBelegTxt.Size = new System.Drawing.Size(85, 20);
			this.filterVonBelegTxt.TabIndex = 6;
			this.filterVonBelegTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txts_KeyPress);
			// 
			// filterBisKontoLb
			// 
			this.filterBisKontoLb.AutoSize = true;
			this.filterBisKontoLb.Location = new System.Drawing.Point(169, 48);
			this.filterBisKontoLb.Name = "filterBisKontoLb";
			this.filterBisKontoLb.Size = new System.Drawing.Size(54, 13);
			this.filterBisKontoLb.TabIndex = 5;
			this.filterBisKontoLb.Text = "bis Konto:";
			// 
			// filterBisKontoTxt
			// 
			this.filterBisKontoTxt.Location = new System.Drawing.Point(234, 45);
			this.filterBisKontoTxt.Name = "filterBisKontoTxt";
			this.filterBisKontoTxt.Size = new System.Drawing.Size(85, 20);
			this.filterBisKontoTxt.TabIndex = 4;
			this.filterBisKontoTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txts_KeyPress);
			// 
			// filterVonKontoLb
			// 
			this.filterVonKontoLb.AutoSize = true;
			this.filterVonKontoLb.Location = new System.Drawing.Point(6, 48);
			this.filterVonKontoLb.Name = "filterVonKontoLb";
			this.filterVonKontoLb.Size = new System.Drawing.Size(59, 13);
			this.filterVonKontoLb.TabIndex = 3;
			this.filterVonKontoLb.Text = "von Konto:";
			// 
			// filterVonKontoTxt
			// 
			this.filterVonKontoTxt.Location = new System.Drawing.Point(78, 45);
			this.filterVonKontoTxt.Name = "filterVonKontoTxt";
			this.filterVonKontoTxt.Size = new System.Drawing.Size(85, 20);
			this.filterVonKontoTxt.TabIndex = 2;
			this.filterVonKontoTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txts_KeyPress);
			// 
			// filterSelektionLb
			// 
			this.filterSelektionLb.AutoSize = true;
			this.filterSelektionLb.Location = new System.Drawing.Point(6, 22);
			this.filterSelektionLb.Name = "filterSelektionLb";
			this.filterSelektionLb.Size = new System.Drawing.Size(54, 13);
			this.filterSelektionLb.TabIndex = 1;
			this.filterSelektionLb.Text = "Selektion:";
			// 
			// filterSelektionTxt
			// 
			this.filterSelektionTxt.Location = new System.Drawing.Point(78, 19);
			this.filterSelektionTxt.Name = "filterSelektionTxt";
			this.filterSelektionTxt.Size = new System.Drawing.Size(241, 20);
			this.filterSelektionTxt.TabIndex = 0;
			this.filterSelektionTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txts_KeyPress);
			// 
			// filterBindingSource
			// 
			this.filterBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Mahnwesen.SaldenbestaetigungForm.SaldenFilterSettings);
			// 
			// filterTimer
			// 
			this.filterTimer.Interval = 500;
			this.filterTimer.Tick += new System.EventHandler(this.filterTimer_Tick);
			// 
			// inklKreditorenChk
			// 
			this.inklKreditorenChk.AutoSize = true;
			this.inklKreditorenChk.Location = new System.Drawing.Point(238, 57);
			this.inklKreditorenChk.Name = "inklKreditorenChk";
			this.inklKreditorenChk.Size = new System.Drawing.Size(96, 17);
			this.inklKreditorenChk.TabIndex = 6;
			this.inklKreditorenChk.Text = "inkl. Kreditoren";
			this.inklKreditorenChk.UseVisualStyleBackColor = true;
			this.inklKreditorenChk.CheckedChanged += new System.EventHandler(this.inklKreditorenChk_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.loadSelectionBn);
			this.panel1.Controls.Add(this.saveSelectionBn);
			this.panel1.Controls.Add(this.allDeselBn);
			this.panel1.Controls.Add(this.allSelBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 410);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(754, 32);
			this.panel1.TabIndex = 7;
			// 
			// allDeselBn
			// 
			this.allDeselBn.Location = new System.Drawing.Point(132, 3);
			this.allDeselBn.Name = "allDeselBn";
			this.allDeselBn.Size = new System.Drawing.Size(120, 23);
			this.allDeselBn.TabIndex = 1;
			this.allDeselBn.Text = "alle demarkieren";
			this.allDeselBn.UseVisualStyleBackColor = true;
			this.allDeselBn.Click += new System.EventHandler(this.allDeselBn_Click);
			// 
			// allSelBn
			// 
			this.allSelBn.Location = new System.Drawing.Point(12, 3);
			this.allSelBn.Name = "allSelBn";
			this.allSelBn.Size = new System.Drawing.Size(114, 23);
			this.allSelBn.TabIndex = 0;
			this.allSelBn.Text = "alle markieren";
			this.allSelBn.UseVisualStyleBackColor = true;
			this.allSelBn.Click += new System.EventHandler(this.allSelBn_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printBriefMultiStripBn});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(754, 25);
			this.toolStrip.TabIndex = 8;
			this.toolStrip.Text = "toolStrip1";
			// 
			// printBriefMultiStripBn
			// 
			this.printBriefMultiStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.printBriefMultiStripBn.Image = global::Vallalia.Rechnungswesen.Images.PrintHS;
			this.printBriefMultiStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.printBriefMultiStripBn.Name = "printBriefMultiStripBn";
			this.printBriefMultiStripBn.Size = new System.Drawing.Size(23, 22);
			this.printBriefMultiStripBn.Text = "Drucken";
			this.printBriefMultiStripBn.Click += new System.EventHandler(this.printBriefMultiStripBn_Click);
			// 
			// inklAusgeglichenChk
			// 
			this.inklAusgeglichenChk.AutoSize = true;
			this.inklAusgeglichenChk.Location = new System.Drawing.Point(340, 57);
			this.inklAusgeglichenChk.Name = "inklAusgeglichenChk";
			this.inklAusgeglichenChk.Size = new System.Drawing.Size(192, 17);
			this.inklAusgeglichenChk.TabIndex = 9;
			this.inklAusgeglichenChk.Text = "inkl. ausgeglichener offener Posten";
			this.inklAusgeglichenChk.UseVisualStyleBackColor = true;
			this.inklAusgeglichenChk.CheckedChanged += new System.EventHandler(this.inklAusgeglichenChk_CheckedChanged);
			// 
			// useRechAnschriftChk
			// 
			this.useRechAnschriftChk.AutoSize = true;
			this.useRechAnschriftChk.Location = new System.Drawing.Point(238, 30);
			this.useRechAnschriftChk.Name = "useRechAnschriftChk";
			this.useRechAnschriftChk.Size = new System.Drawing.Size(177, 17);
			this.useRechAnschriftChk.TabIndex = 10;
			this.useRechAnschriftChk.Text = "Rechnungsanschrift verwenden";
			this.useRechAnschriftChk.UseVisualStyleBackColor = true;
			this.useRechAnschriftChk.CheckedChanged += new System.EventHandler(this.useRechAnschriftChk_CheckedChanged);
			// 
			// loadSelectionBn
			// 
			this.loadSelectionBn.Location = new System.Drawing.Point(379, 3);
			this.loadSelectionBn.Name = "loadSelectionBn";
			this.loadSelectionBn.Size = new System.Drawing.Size(115, 23);
			this.loadSelectionBn.TabIndex = 20;
			this.loadSelectionBn.Text = "Auswahl laden";
			this.loadSelectionBn.UseVisualStyleBackColor = true;
			this.loadSelectionBn.Click += new System.EventHandler(this.loadSelectionBn_Click);
			// 
			// saveSelectionBn
			// 
			this.saveSelectionBn.Location = new System.Drawing.Point(258, 3);
			this.saveSelectionBn.Name = "saveSelectionBn";
			this.saveSelectionBn.Size = new System.Drawing.Size(115, 23);
			this.saveSelectionBn.TabIndex = 19;
			this.saveSelectionBn.Text = "Auswahl speichern";
			this.saveSelectionBn.UseVisualStyleBackColor = true;
			this.saveSelectionBn.Click += new System.EventHandler(this.saveSelectionBn_Click);
			// 
			// SaldenbestaetigungForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(754, 442);
			this.Controls.Add(this.useRechAnschriftChk);
			this.Controls.Add(this.inklAusgeglichenChk);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.inklKreditorenChk);
			this.Controls.Add(this.filterGroup);
			this.Controls.Add(this.listGrid);
			this.Controls.Add(this.stichtagLb);
			this.Controls.Add(this.stichtagTxt);
			this.Controls.Add(this.vorlageLb);
			this.Controls.Add(this.vorlageCb);
			this.MinimumSize = new System.Drawing.Size(770, 480);
			this.Name = "SaldenbestaetigungForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Saldenbestätigung";
			((System.ComponentModel.ISupportInitialize)(this.listGrid)).EndInit();
			this.filterGroup.ResumeLayout(false);
			this.filterGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterBindingSource)).EndInit();
			this.panel1.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
