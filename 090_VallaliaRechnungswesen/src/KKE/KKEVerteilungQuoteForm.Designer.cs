using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen.KKE
{
  partial class KKEVerteilungQuoteForm
  {
    private IContainer components;
    private ProfessionalFlexGrid gesellGrid;
    private Panel unverteieltPanel;
    private Panel buttonPanel;
    private TextBox kontenartTxt;
    private Label kontenartLb;
    private SelectionContextMenuStrip selectionContextMenuStrip1;
    private Button anwendenBn;
    private ProfessionalFlexGrid entwArtGrid;
    private Splitter splitter1;
    private Panel gesellPanel;
    private Label label1;
    private Button resetBn;
    private Label label2;
    private VisualStylePanel visualStylePanel1;
    private PictureBox pictureBox1;

    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(KKEVerteilungQuoteForm));
      this.gesellGrid = new ProfessionalFlexGrid();
      this.selectionContextMenuStrip1 = new SelectionContextMenuStrip(this.components);
      this.unverteieltPanel = new Panel();
      this.visualStylePanel1 = new VisualStylePanel();
      this.label2 = new Label();
      this.pictureBox1 = new PictureBox();
      this.label1 = new Label();
      this.entwArtGrid = new ProfessionalFlexGrid();
      this.kontenartTxt = new TextBox();
      this.kontenartLb = new Label();
      this.buttonPanel = new Panel();
      this.resetBn = new Button();
      this.anwendenBn = new Button();
      this.splitter1 = new Splitter();
      this.gesellPanel = new Panel();
      ((ISupportInitialize)(this.gesellGrid)).BeginInit();
      this.unverteieltPanel.SuspendLayout();
      this.visualStylePanel1.SuspendLayout();
      ((ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((ISupportInitialize)(this.entwArtGrid)).BeginInit();
      this.buttonPanel.SuspendLayout();
      this.gesellPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // gesellGrid
      // 
      this.gesellGrid.AllowDragging = AllowDraggingEnum.None;
      this.gesellGrid.AllowMerging = AllowMergingEnum.FixedOnly;
      this.gesellGrid.AllowSorting = AllowSortingEnum.None;
      this.gesellGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.gesellGrid.AutoGenerateColumns = false;
      this.gesellGrid.AutoResize = false;
      this.gesellGrid.ColumnInfo = resources.GetString("gesellGrid.ColumnInfo");
      this.gesellGrid.ContextMenuStrip = this.selectionContextMenuStrip1;
      this.gesellGrid.DrawMode = DrawModeEnum.OwnerDraw;
      this.gesellGrid.Location = new Point(12, 2);
      this.gesellGrid.Name = "gesellGrid";
      this.gesellGrid.Rows.Count = 2;
      this.gesellGrid.Rows.DefaultSize = 17;
      this.gesellGrid.Rows.Fixed = 2;
      this.gesellGrid.SelectionMode = SelectionModeEnum.ListBox;
      this.gesellGrid.Size = new Size(690, 142);
      this.gesellGrid.StyleInfo = resources.GetString("gesellGrid.StyleInfo");
      this.gesellGrid.TabIndex = 1;
      this.gesellGrid.GetUnboundValue += new UnboundValueEventHandler(this.gesellGrid_GetUnboundValue);
      this.gesellGrid.SetUnboundValue += new UnboundValueEventHandler(this.gesellGrid_SetUnboundValue);
      this.gesellGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.gesellGrid_OwnerDrawCell);
      // 
      // selectionContextMenuStrip1
      // 
      this.selectionContextMenuStrip1.Name = "selectionContextMenuStrip1";
      this.selectionContextMenuStrip1.Size = new Size(258, 98);
      // 
      // unverteieltPanel
      // 
      this.unverteieltPanel.Controls.Add(this.visualStylePanel1);
      this.unverteieltPanel.Controls.Add(this.label1);
      this.unverteieltPanel.Controls.Add(this.entwArtGrid);
      this.unverteieltPanel.Controls.Add(this.kontenartTxt);
      this.unverteieltPanel.Controls.Add(this.kontenartLb);
      this.unverteieltPanel.Dock = DockStyle.Top;
      this.unverteieltPanel.Location = new Point(0, 0);
      this.unverteieltPanel.MinimumSize = new Size(0, 120);
      this.unverteieltPanel.Name = "unverteieltPanel";
      this.unverteieltPanel.Size = new Size(714, 184);
      this.unverteieltPanel.TabIndex = 0;
      // 
      // visualStylePanel1
      // 
      this.visualStylePanel1.BorderStyle = BorderStyle.FixedSingle;
      this.visualStylePanel1.Controls.Add(this.label2);
      this.visualStylePanel1.Controls.Add(this.pictureBox1);
      this.visualStylePanel1.Location = new Point(3, 62);
      this.visualStylePanel1.Name = "visualStylePanel1";
      this.visualStylePanel1.Padding = new Padding(3);
      this.visualStylePanel1.Size = new Size(205, 86);
      this.visualStylePanel1.TabIndex = 5;
      // 
      // label2
      // 
      this.label2.Dock = DockStyle.Fill;
      this.label2.Location = new Point(23, 4);
      this.label2.Name = "label2";
      this.label2.Size = new Size(178, 78);
      this.label2.TabIndex = 4;
      this.label2.Text = "Sollen Spalten von der Verteilung nach Quote ausgeschlossen werden, entfernen Sie den entsprechenden Haken in der Wertentwicklung.";
      this.label2.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = DockStyle.Left;
      this.pictureBox1.Image = Images.information16x16;
      this.pictureBox1.Location = new Point(4, 4);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new Size(19, 78);
      this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 6;
      this.pictureBox1.TabStop = false;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point(12, 38);
      this.label1.Name = "label1";
      this.label1.Size = new Size(144, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "Spalten der Wertentwicklung";
      // 
      // entwArtGrid
      // 
      this.entwArtGrid.AllowDragging = AllowDraggingEnum.None;
      this.entwArtGrid.AllowSorting = AllowSortingEnum.None;
      this.entwArtGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.entwArtGrid.AutoGenerateColumns = false;
      this.entwArtGrid.AutoResize = false;
      this.entwArtGrid.ColumnInfo = resources.GetString("entwArtGrid.ColumnInfo");
      this.entwArtGrid.ContextMenuStrip = this.selectionContextMenuStrip1;
      this.entwArtGrid.DrawMode = DrawModeEnum.OwnerDraw;
      this.entwArtGrid.Location = new Point(214, 38);
      this.entwArtGrid.Name = "entwArtGrid";
      this.entwArtGrid.Rows.Count = 1;
      this.entwArtGrid.Rows.DefaultSize = 17;
      this.entwArtGrid.SelectionMode = SelectionModeEnum.ListBox;
      this.entwArtGrid.Size = new Size(488, 144);
      this.entwArtGrid.StyleInfo = resources.GetString("entwArtGrid.StyleInfo");
      this.entwArtGrid.TabIndex = 2;
      // 
      // kontenartTxt
      // 
      this.kontenartTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.kontenartTxt.Location = new Point(214, 12);
      this.kontenartTxt.Name = "kontenartTxt";
      this.kontenartTxt.ReadOnly = true;
      this.kontenartTxt.Size = new Size(488, 20);
      this.kontenartTxt.TabIndex = 1;
      this.kontenartTxt.TabStop = false;
      // 
      // kontenartLb
      // 
      this.kontenartLb.AutoSize = true;
      this.kontenartLb.Location = new Point(12, 15);
      this.kontenartLb.Name = "kontenartLb";
      this.kontenartLb.Size = new Size(196, 13);
      this.kontenartLb.TabIndex = 0;
      this.kontenartLb.Text = "Kontenart der Kapitalkontenentwicklung";
      // 
      // buttonPanel
      // 
      this.buttonPanel.Controls.Add(this.resetBn);
      this.buttonPanel.Controls.Add(this.anwendenBn);
      this.buttonPanel.Dock = DockStyle.Bottom;
      this.buttonPanel.Location = new Point(0, 338);
      this.buttonPanel.Name = "buttonPanel";
      this.buttonPanel.Size = new Size(714, 44);
      this.buttonPanel.TabIndex = 2;
      // 
      // resetBn
      // 
      this.resetBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.resetBn.Location = new Point(373, 3);
      this.resetBn.Name = "resetBn";
      this.resetBn.Size = new Size(168, 23);
      this.resetBn.TabIndex = 1;
      this.resetBn.Text = "Aufteilung zurücksetzen";
      this.resetBn.UseVisualStyleBackColor = true;
      this.resetBn.Click += new System.EventHandler(this.resetBn_Click);
      // 
      // anwendenBn
      // 
      this.anwendenBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.anwendenBn.Location = new Point(547, 3);
      this.anwendenBn.Name = "anwendenBn";
      this.anwendenBn.Size = new Size(155, 23);
      this.anwendenBn.TabIndex = 0;
      this.anwendenBn.Text = "Aufteilung übernehmen";
      this.anwendenBn.UseVisualStyleBackColor = true;
      this.anwendenBn.Click += new System.EventHandler(this.anwendenBn_Click);
      // 
      // splitter1
      // 
      this.splitter1.Dock = DockStyle.Top;
      this.splitter1.Location = new Point(0, 184);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new Size(714, 4);
      this.splitter1.TabIndex = 3;
      this.splitter1.TabStop = false;
      // 
      // gesellPanel
      // 
      this.gesellPanel.Controls.Add(this.gesellGrid);
      this.gesellPanel.Dock = DockStyle.Fill;
      this.gesellPanel.Location = new Point(0, 188);
      this.gesellPanel.Name = "gesellPanel";
      this.gesellPanel.Size = new Size(714, 150);
      this.gesellPanel.TabIndex = 4;
      // 
      // KKEVerteilungQuoteForm
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(714, 382);
      this.Controls.Add(this.gesellPanel);
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.buttonPanel);
      this.Controls.Add(this.unverteieltPanel);
      this.MinimumSize = new Size(730, 420);
      this.Name = "KKEVerteilungQuoteForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Verteilung laut Quote";
      ((ISupportInitialize)(this.gesellGrid)).EndInit();
      this.unverteieltPanel.ResumeLayout(false);
      this.unverteieltPanel.PerformLayout();
      this.visualStylePanel1.ResumeLayout(false);
      ((ISupportInitialize)(this.pictureBox1)).EndInit();
      ((ISupportInitialize)(this.entwArtGrid)).EndInit();
      this.buttonPanel.ResumeLayout(false);
      this.gesellPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
