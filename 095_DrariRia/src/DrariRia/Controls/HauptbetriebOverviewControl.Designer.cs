namespace DrariRia.Controls
{
  partial class HauptbetriebOverviewControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HauptbetriebOverviewControl));
      this.betriebeGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.betriebAddTsmi = new System.Windows.Forms.ToolStripMenuItem();
      this.betriebRemobeTsmi = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.verrechnungskontenEditTsmi = new System.Windows.Forms.ToolStripMenuItem();
      this.verrechnungskontoRemoveTsmi = new System.Windows.Forms.ToolStripMenuItem();
      this.konsolidierungToolStrip = new System.Windows.Forms.ToolStrip();
      this.addBetriebTsb = new System.Windows.Forms.ToolStripButton();
      this.removeBetriebTsb = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.checkVerrechnungskontenTsb = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.hauptbetriebTsb = new System.Windows.Forms.ToolStripButton();
      this.missingFirmenzuordnungVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
      this.missingFirmenzugriffLabel = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.betriebeGrid)).BeginInit();
      this.contextMenuStrip.SuspendLayout();
      this.konsolidierungToolStrip.SuspendLayout();
      this.missingFirmenzuordnungVisualStylePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // betriebeGrid
      // 
      this.betriebeGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.betriebeGrid.AllowEditing = false;
      this.betriebeGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
      this.betriebeGrid.AutoGenerateColumns = false;
      this.betriebeGrid.AutoResize = false;
      this.betriebeGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:50;AllowSorting:False;Name:\"Tree\";AllowDragging:False;AllowEditing:False;Style:\"Font:Verdana, 8.25pt;\";}\t1{Name:\"Text\";}\t";
      this.betriebeGrid.ContextMenuStrip = this.contextMenuStrip;
      this.betriebeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.betriebeGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.betriebeGrid.ExtendLastCol = true;
      this.betriebeGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.betriebeGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.betriebeGrid.Location = new System.Drawing.Point(0, 90);
      this.betriebeGrid.Name = "betriebeGrid";
      this.betriebeGrid.ReselectWithRightMouse = true;
      this.betriebeGrid.Rows.Count = 1;
      this.betriebeGrid.Rows.DefaultSize = 17;
      this.betriebeGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
      this.betriebeGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
      this.betriebeGrid.Size = new System.Drawing.Size(598, 260);
      this.betriebeGrid.StyleInfo = resources.GetString("betriebeGrid.StyleInfo");
      this.betriebeGrid.TabIndex = 3;
      this.betriebeGrid.Tree.Column = 0;
      this.betriebeGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.betriebAddTsmi,
            this.betriebRemobeTsmi,
            this.toolStripSeparator1,
            this.verrechnungskontenEditTsmi,
            this.verrechnungskontoRemoveTsmi});
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Size = new System.Drawing.Size(243, 98);
      this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
      // 
      // betriebAddTsmi
      // 
      this.betriebAddTsmi.Name = "betriebAddTsmi";
      this.betriebAddTsmi.Size = new System.Drawing.Size(242, 22);
      this.betriebAddTsmi.Text = "Betrieb hinzufügen";
      this.betriebAddTsmi.Click += new System.EventHandler(this.betriebAddTsmi_Click);
      // 
      // betriebRemobeTsmi
      // 
      this.betriebRemobeTsmi.Name = "betriebRemobeTsmi";
      this.betriebRemobeTsmi.Size = new System.Drawing.Size(242, 22);
      this.betriebRemobeTsmi.Text = "Betrieb entfernen";
      this.betriebRemobeTsmi.Click += new System.EventHandler(this.betriebRemobeTsmi_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(239, 6);
      // 
      // verrechnungskontenEditTsmi
      // 
      this.verrechnungskontenEditTsmi.Name = "verrechnungskontenEditTsmi";
      this.verrechnungskontenEditTsmi.Size = new System.Drawing.Size(242, 22);
      this.verrechnungskontenEditTsmi.Text = "Verrechnungskonten bearbeiten";
      this.verrechnungskontenEditTsmi.Click += new System.EventHandler(this.verrechnungskontenEditTsmi_Click);
      // 
      // verrechnungskontoRemoveTsmi
      // 
      this.verrechnungskontoRemoveTsmi.Name = "verrechnungskontoRemoveTsmi";
      this.verrechnungskontoRemoveTsmi.Size = new System.Drawing.Size(242, 22);
      this.verrechnungskontoRemoveTsmi.Text = "Verrechnungskonto löschen";
      this.verrechnungskontoRemoveTsmi.Click += new System.EventHandler(this.verrechnungskontoRemoveTsmi_Click);
      // 
      // konsolidierungToolStrip
      // 
      this.konsolidierungToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.konsolidierungToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addBetriebTsb,
            this.removeBetriebTsb,
            this.toolStripSeparator2,
            this.checkVerrechnungskontenTsb,
            this.toolStripSeparator3,
            this.hauptbetriebTsb});
      this.konsolidierungToolStrip.Location = new System.Drawing.Point(0, 65);
      this.konsolidierungToolStrip.Name = "konsolidierungToolStrip";
      this.konsolidierungToolStrip.Size = new System.Drawing.Size(598, 25);
      this.konsolidierungToolStrip.TabIndex = 21;
      this.konsolidierungToolStrip.Text = "toolStrip1";
      // 
      // addBetriebTsb
      // 
      this.addBetriebTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.addBetriebTsb.Image = global::Vallalia.Properties.Resources.NewDocument;
      this.addBetriebTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.addBetriebTsb.Name = "addBetriebTsb";
      this.addBetriebTsb.Size = new System.Drawing.Size(23, 22);
      this.addBetriebTsb.Text = "Fügt einen Betrieb hinzu";
      this.addBetriebTsb.Click += new System.EventHandler(this.addBetriebTsb_Click);
      // 
      // removeBetriebTsb
      // 
      this.removeBetriebTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.removeBetriebTsb.Image = global::Vallalia.Properties.Resources.Delete;
      this.removeBetriebTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.removeBetriebTsb.Name = "removeBetriebTsb";
      this.removeBetriebTsb.Size = new System.Drawing.Size(23, 22);
      this.removeBetriebTsb.Text = "Entfernt einen Betrieb";
      this.removeBetriebTsb.Click += new System.EventHandler(this.removeBetriebTsb_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // checkVerrechnungskontenTsb
      // 
      this.checkVerrechnungskontenTsb.Image = global::Vallalia.Properties.Resources.checkit;
      this.checkVerrechnungskontenTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.checkVerrechnungskontenTsb.Name = "checkVerrechnungskontenTsb";
      this.checkVerrechnungskontenTsb.Size = new System.Drawing.Size(174, 22);
      this.checkVerrechnungskontenTsb.Text = "Verrechnungskonten-Check";
      this.checkVerrechnungskontenTsb.ToolTipText = "Verrechnungskonten-Check überprüft die Betriebe auf vollständig erfasste Verrechnungskonten";
      this.checkVerrechnungskontenTsb.Click += new System.EventHandler(this.checkVerrechnungskontenTsb_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // hauptbetriebTsb
      // 
      this.hauptbetriebTsb.CheckOnClick = true;
      this.hauptbetriebTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.hauptbetriebTsb.Image = ((System.Drawing.Image)(resources.GetObject("hauptbetriebTsb.Image")));
      this.hauptbetriebTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.hauptbetriebTsb.Name = "hauptbetriebTsb";
      this.hauptbetriebTsb.Size = new System.Drawing.Size(81, 22);
      this.hauptbetriebTsb.Text = "Hauptbetrieb";
      this.hauptbetriebTsb.ToolTipText = "Setzt den Hauptbetrieb";
      this.hauptbetriebTsb.CheckedChanged += new System.EventHandler(this.hauptbetriebTsb_CheckedChanged);
      this.hauptbetriebTsb.CheckStateChanged += new System.EventHandler(this.hauptbetriebTsb_CheckStateChanged);
      // 
      // missingFirmenzuordnungVisualStylePanel
      // 
      this.missingFirmenzuordnungVisualStylePanel.BackColor = System.Drawing.Color.MistyRose;
      this.missingFirmenzuordnungVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.missingFirmenzuordnungVisualStylePanel.Controls.Add(this.missingFirmenzugriffLabel);
      this.missingFirmenzuordnungVisualStylePanel.Controls.Add(this.pictureBox1);
      this.missingFirmenzuordnungVisualStylePanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.missingFirmenzuordnungVisualStylePanel.Location = new System.Drawing.Point(0, 0);
      this.missingFirmenzuordnungVisualStylePanel.Name = "missingFirmenzuordnungVisualStylePanel";
      this.missingFirmenzuordnungVisualStylePanel.Size = new System.Drawing.Size(598, 65);
      this.missingFirmenzuordnungVisualStylePanel.TabIndex = 22;
      this.missingFirmenzuordnungVisualStylePanel.Visible = false;
      // 
      // missingFirmenzugriffLabel
      // 
      this.missingFirmenzugriffLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.missingFirmenzugriffLabel.Location = new System.Drawing.Point(65, 1);
      this.missingFirmenzugriffLabel.Name = "missingFirmenzugriffLabel";
      this.missingFirmenzugriffLabel.Size = new System.Drawing.Size(532, 63);
      this.missingFirmenzugriffLabel.TabIndex = 1;
      this.missingFirmenzugriffLabel.Text = "Sie verfügen nicht über die benötigten Firmenzugriffe welche die Konsolidierungs-Mandanten voraussetzen.\r\nDie Bearbeitung ist zu folge ausgeschlossen.";
      this.missingFirmenzugriffLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
      this.pictureBox1.Image = global::Vallalia.Properties.Resources.Warning48x48;
      this.pictureBox1.Location = new System.Drawing.Point(1, 1);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(64, 63);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 2;
      this.pictureBox1.TabStop = false;
      // 
      // HauptbetriebOverviewControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.betriebeGrid);
      this.Controls.Add(this.konsolidierungToolStrip);
      this.Controls.Add(this.missingFirmenzuordnungVisualStylePanel);
      this.Name = "HauptbetriebOverviewControl";
      this.Size = new System.Drawing.Size(598, 350);
      ((System.ComponentModel.ISupportInitialize)(this.betriebeGrid)).EndInit();
      this.contextMenuStrip.ResumeLayout(false);
      this.konsolidierungToolStrip.ResumeLayout(false);
      this.konsolidierungToolStrip.PerformLayout();
      this.missingFirmenzuordnungVisualStylePanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private Vallalia.Common.Controls.ProfessionalFlexGrid betriebeGrid;
    private System.Windows.Forms.ToolStrip konsolidierungToolStrip;
    private System.Windows.Forms.ToolStripButton addBetriebTsb;
    private System.Windows.Forms.ToolStripButton removeBetriebTsb;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem verrechnungskontenEditTsmi;
    private System.Windows.Forms.ToolStripMenuItem verrechnungskontoRemoveTsmi;
    private System.Windows.Forms.ToolStripMenuItem betriebAddTsmi;
    private System.Windows.Forms.ToolStripMenuItem betriebRemobeTsmi;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton checkVerrechnungskontenTsb;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton hauptbetriebTsb;
    private Vallalia.Common.Controls.VisualStylePanel missingFirmenzuordnungVisualStylePanel;
    private System.Windows.Forms.Label missingFirmenzugriffLabel;
    private System.Windows.Forms.PictureBox pictureBox1;
  }
}
