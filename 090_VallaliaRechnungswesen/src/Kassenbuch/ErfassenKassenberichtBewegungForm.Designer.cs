using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	partial class ErfassenKassenberichtBewegungForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErfassenKassenberichtBewegungForm));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.korrekturLabel = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.summeTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.speichernToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.verwerfenToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.panelOben = new System.Windows.Forms.Panel();
			this.divider1 = new Vallalia.Common.Controls.Divider();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label12 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.textbausteinLabel = new System.Windows.Forms.Label();
			this.ktrTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.splittCheckBox = new System.Windows.Forms.CheckBox();
			this.belegLabel = new System.Windows.Forms.Label();
			this.zaehlerTextBox = new System.Windows.Forms.TextBox();
			this.divider2 = new Vallalia.Common.Controls.Divider();
			this.solmerexTextBox = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.textTextBox = new System.Windows.Forms.TextBox();
			this.kontoTextBox = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.stschlTextBox = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.eaTextBox = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.betragTextBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tagTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.korrekturPanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolStrip1.SuspendLayout();
			this.panelOben.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.korrekturPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Location = new System.Drawing.Point(0, 339);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(634, 22);
			this.statusStrip1.TabIndex = 5;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// korrekturLabel
			// 
			this.korrekturLabel.AutoSize = true;
			this.korrekturLabel.ForeColor = System.Drawing.Color.Red;
			this.korrekturLabel.Location = new System.Drawing.Point(12, 3);
			this.korrekturLabel.Name = "korrekturLabel";
			this.korrekturLabel.Size = new System.Drawing.Size(50, 13);
			this.korrekturLabel.TabIndex = 0;
			this.korrekturLabel.Text = "Korrektur";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(202, 6);
			this.label15.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(13, 13);
			this.label15.TabIndex = 2;
			this.label15.Text = "€";
			// 
			// summeTextBox
			// 
			this.summeTextBox.Location = new System.Drawing.Point(148, 3);
			this.summeTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.summeTextBox.Name = "summeTextBox";
			this.summeTextBox.ReadOnly = true;
			this.summeTextBox.Size = new System.Drawing.Size(54, 20);
			this.summeTextBox.TabIndex = 1;
			this.summeTextBox.TabStop = false;
			this.summeTextBox.Text = "0,00";
			this.summeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(130, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Summe Betriebsausgaben";
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.speichernToolStripButton,
            this.verwerfenToolStripButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(634, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// speichernToolStripButton
			// 
			this.speichernToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.speichernToolStripButton.Image = global::Vallalia.Rechnungswesen.Images.doc_save;
			this.speichernToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.speichernToolStripButton.Name = "speichernToolStripButton";
			this.speichernToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.speichernToolStripButton.Text = "Bewegungen speichern";
			this.speichernToolStripButton.Click += new System.EventHandler(this.speichernToolStripButton_Click);
			// 
			// verwerfenToolStripButton
			// 
			this.verwerfenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.verwerfenToolStripButton.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
			this.verwerfenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.verwerfenToolStripButton.Name = "verwerfenToolStripButton";
			this.verwerfenToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.verwerfenToolStripButton.Text = "Änderungen verwerfen";
			this.verwerfenToolStripButton.Click += new System.EventHandler(this.verwerfenToolStripButton_Click);
			// 
			// panelOben
			// 
			this.panelOben.Controls.Add(this.divider1);
			this.panelOben.Controls.Add(this.label1);
			this.panelOben.Controls.Add(this.label15);
			this.panelOben.Controls.Add(this.summeTextBox);
			this.panelOben.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelOben.Location = new System.Drawing.Point(0, 25);
			this.panelOben.Name = "panelOben";
			this.panelOben.Size = new System.Drawing.Size(634, 33);
			this.panelOben.TabIndex = 1;
			this.divider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.divider1.Location = new System.Drawing.Point(15, 29);
			this.divider1.Name = "divider1";
			this.divider1.Size = new System.Drawing.Size(607, 1);
			this.divider1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label12);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.ktrTextBox);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.label17);
			this.panel2.Controls.Add(this.splittCheckBox);
			this.panel2.Controls.Add(this.belegLabel);
			this.panel2.Controls.Add(this.zaehlerTextBox);
			this.panel2.Controls.Add(this.divider2);
			this.panel2.Controls.Add(this.solmerexTextBox);
			this.panel2.Controls.Add(this.label16);
			this.panel2.Controls.Add(this.textTextBox);
			this.panel2.Controls.Add(this.kontoTextBox);
			this.panel2.Controls.Add(this.label11);
			this.panel2.Controls.Add(this.stschlTextBox);
			this.panel2.Controls.Add(this.label10);
			this.panel2.Controls.Add(this.eaTextBox);
			this.panel2.Controls.Add(this.label9);
			this.panel2.Controls.Add(this.betragTextBox);
			this.panel2.Controls.Add(this.label8);
			this.panel2.Controls.Add(this.tagTextBox);
			this.panel2.Controls.Add(this.label6);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 74);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(634, 49);
			this.panel2.TabIndex = 3;
			this.panel2.Enter += new System.EventHandler(this.panel2_Enter);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(470, 3);
			this.label12.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(28, 13);
			this.label12.TabIndex = 18;
			this.label12.Text = "Text";
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.Controls.Add(this.textbausteinLabel);
			this.panel3.Location = new System.Drawing.Point(501, 3);
			this.panel3.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(121, 15);
			this.panel3.TabIndex = 20;
			// 
			// textbausteinLabel
			// 
			this.textbausteinLabel.AutoSize = true;
			this.textbausteinLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textbausteinLabel.Dock = System.Windows.Forms.DockStyle.Right;
			this.textbausteinLabel.ForeColor = System.Drawing.Color.Red;
			this.textbausteinLabel.Location = new System.Drawing.Point(3, 0);
			this.textbausteinLabel.Name = "textbausteinLabel";
			this.textbausteinLabel.Size = new System.Drawing.Size(118, 15);
			this.textbausteinLabel.TabIndex = 0;
			this.textbausteinLabel.Text = "Textbaustein entfernen";
			this.textbausteinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.textbausteinLabel.Visible = false;
			this.textbausteinLabel.Click += new System.EventHandler(this.textbausteinLabel_Click);
			// 
			// ktrTextBox
			// 
			this.ktrTextBox.Location = new System.Drawing.Point(411, 19);
			this.ktrTextBox.Name = "ktrTextBox";
			this.ktrTextBox.Size = new System.Drawing.Size(56, 20);
			this.ktrTextBox.TabIndex = 17;
			this.ktrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ktrTextBox.Click += new System.EventHandler(this.Textbox_Enter);
			this.ktrTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
			this.ktrTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(408, 3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(49, 13);
			this.label2.TabIndex = 16;
			this.label2.Text = "Kostentr.";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(94, 3);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(38, 13);
			this.label17.TabIndex = 4;
			this.label17.Text = "SplBu.";
			this.toolTip1.SetToolTip(this.label17, "Splittbuchung");
			// 
			// splittCheckBox
			// 
			this.splittCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.splittCheckBox.AutoCheck = false;
			this.splittCheckBox.Location = new System.Drawing.Point(97, 18);
			this.splittCheckBox.Name = "splittCheckBox";
			this.splittCheckBox.Size = new System.Drawing.Size(32, 21);
			this.splittCheckBox.TabIndex = 5;
			this.splittCheckBox.Text = "S";
			this.splittCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.splittCheckBox.UseVisualStyleBackColor = true;
			this.splittCheckBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.splittCheckBox_MouseClick);
			// 
			// belegLabel
			// 
			this.belegLabel.AutoSize = true;
			this.belegLabel.Location = new System.Drawing.Point(12, 3);
			this.belegLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.belegLabel.Name = "belegLabel";
			this.belegLabel.Size = new System.Drawing.Size(37, 13);
			this.belegLabel.TabIndex = 0;
			this.belegLabel.Text = "Zähler";
			// 
			// zaehlerTextBox
			// 
			this.zaehlerTextBox.Location = new System.Drawing.Point(15, 19);
			this.zaehlerTextBox.Name = "zaehlerTextBox";
			this.zaehlerTextBox.ReadOnly = true;
			this.zaehlerTextBox.Size = new System.Drawing.Size(35, 20);
			this.zaehlerTextBox.TabIndex = 1;
			this.zaehlerTextBox.TabStop = false;
			this.zaehlerTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// divider2
			// 
			this.divider2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.divider2.Location = new System.Drawing.Point(15, 45);
			this.divider2.Name = "divider2";
			this.divider2.Size = new System.Drawing.Size(607, 1);
			this.divider2.TabIndex = 0;
			// 
			// solmerexTextBox
			// 
			this.solmerexTextBox.Location = new System.Drawing.Point(349, 19);
			this.solmerexTextBox.Name = "solmerexTextBox";
			this.solmerexTextBox.Size = new System.Drawing.Size(56, 20);
			this.solmerexTextBox.TabIndex = 15;
			this.solmerexTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.solmerexTextBox.Click += new System.EventHandler(this.Textbox_Enter);
			this.solmerexTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
			this.solmerexTextBox.MouseHover += new System.EventHandler(this.solmerexTextBox_MouseHover);
			this.solmerexTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(346, 3);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(51, 13);
			this.label16.TabIndex = 14;
			this.label16.Text = "Kostenst.";
			// 
			// textTextBox
			// 
			this.textTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textTextBox.Location = new System.Drawing.Point(473, 19);
			this.textTextBox.Name = "textTextBox";
			this.textTextBox.Size = new System.Drawing.Size(149, 20);
			this.textTextBox.TabIndex = 19;
			this.textTextBox.Click += new System.EventHandler(this.Textbox_Enter);
			this.textTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
			this.textTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
			// 
			// kontoTextBox
			// 
			this.kontoTextBox.Location = new System.Drawing.Point(287, 19);
			this.kontoTextBox.Name = "kontoTextBox";
			this.kontoTextBox.Size = new System.Drawing.Size(56, 20);
			this.kontoTextBox.TabIndex = 13;
			this.kontoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.kontoTextBox.Click += new System.EventHandler(this.Textbox_Enter);
			this.kontoTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
			this.kontoTextBox.MouseHover += new System.EventHandler(this.kontoTextBox_MouseHover);
			this.kontoTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(284, 3);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(35, 13);
			this.label11.TabIndex = 12;
			this.label11.Text = "Konto";
			// 
			// stschlTextBox
			// 
			this.stschlTextBox.Location = new System.Drawing.Point(246, 19);
			this.stschlTextBox.MaxLength = 2;
			this.stschlTextBox.Name = "stschlTextBox";
			this.stschlTextBox.Size = new System.Drawing.Size(35, 20);
			this.stschlTextBox.TabIndex = 11;
			this.stschlTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.stschlTextBox.Click += new System.EventHandler(this.Textbox_Enter);
			this.stschlTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
			this.stschlTextBox.MouseHover += new System.EventHandler(this.stschlTextBox_MouseHover);
			this.stschlTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(243, 3);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(41, 13);
			this.label10.TabIndex = 10;
			this.label10.Text = "StSchl.";
			// 
			// eaTextBox
			// 
			this.eaTextBox.Location = new System.Drawing.Point(217, 19);
			this.eaTextBox.Name = "eaTextBox";
			this.eaTextBox.ReadOnly = true;
			this.eaTextBox.Size = new System.Drawing.Size(23, 20);
			this.eaTextBox.TabIndex = 9;
			this.eaTextBox.TabStop = false;
			this.eaTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(214, 3);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(26, 13);
			this.label9.TabIndex = 8;
			this.label9.Text = "E/A";
			// 
			// betragTextBox
			// 
			this.betragTextBox.Location = new System.Drawing.Point(135, 19);
			this.betragTextBox.Name = "betragTextBox";
			this.betragTextBox.Size = new System.Drawing.Size(76, 20);
			this.betragTextBox.TabIndex = 7;
			this.betragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.betragTextBox.Click += new System.EventHandler(this.Textbox_Enter);
			this.betragTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
			this.betragTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(132, 3);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(38, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Betrag";
			// 
			// tagTextBox
			// 
			this.tagTextBox.Location = new System.Drawing.Point(56, 19);
			this.tagTextBox.MaxLength = 6;
			this.tagTextBox.Name = "tagTextBox";
			this.tagTextBox.ReadOnly = true;
			this.tagTextBox.Size = new System.Drawing.Size(35, 20);
			this.tagTextBox.TabIndex = 3;
			this.tagTextBox.TabStop = false;
			this.tagTextBox.MouseHover += new System.EventHandler(this.tagTextBox_MouseHover);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(53, 3);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(26, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Tag";
			// 
			// grid
			// 
			this.grid.AllowEditing = false;
			this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grid.AutoGenerateColumns = false;
			this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.ExtendLastCol = true;
			this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.grid.Location = new System.Drawing.Point(15, 3);
			this.grid.Name = "grid";
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.grid.ShowSort = false;
			this.grid.Size = new System.Drawing.Size(607, 210);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 0;
			this.grid.Tree.Column = 0;
			this.grid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.SimpleLeaf;
			this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
			this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
			this.grid.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
			// 
			// korrekturPanel
			// 
			this.korrekturPanel.Controls.Add(this.korrekturLabel);
			this.korrekturPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.korrekturPanel.Location = new System.Drawing.Point(0, 58);
			this.korrekturPanel.Name = "korrekturPanel";
			this.korrekturPanel.Size = new System.Drawing.Size(634, 16);
			this.korrekturPanel.TabIndex = 2;
			this.korrekturPanel.Visible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.grid);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 123);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(634, 216);
			this.panel1.TabIndex = 4;
			// 
			// ErfassenKassenberichtBewegungForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 361);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.korrekturPanel);
			this.Controls.Add(this.panelOben);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(630, 400);
			this.Name = "ErfassenKassenberichtBewegungForm";
			this.SaveLocation = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Erfassen Kassenberichtbewegungen";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panelOben.ResumeLayout(false);
			this.panelOben.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.korrekturPanel.ResumeLayout(false);
			this.korrekturPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox summeTextBox;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton speichernToolStripButton;
		private System.Windows.Forms.ToolStripButton verwerfenToolStripButton;
		private System.Windows.Forms.Panel panelOben;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox solmerexTextBox;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox textTextBox;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox kontoTextBox;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox stschlTextBox;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox eaTextBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox betragTextBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tagTextBox;
		private System.Windows.Forms.Label label6;
		private ProfessionalFlexGrid grid;
		private System.Windows.Forms.Label korrekturLabel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel korrekturPanel;
		private System.Windows.Forms.Panel panel1;
		private Divider divider1;
		private Divider divider2;
		private System.Windows.Forms.Label belegLabel;
		private System.Windows.Forms.TextBox zaehlerTextBox;
		private System.Windows.Forms.Label label17;
		private CheckBox splittCheckBox;
		private TextBox ktrTextBox;
		private Label label2;
		private Label textbausteinLabel;
		private Panel panel3;
	}
}
