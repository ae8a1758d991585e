namespace DrariRia.Design
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Vallalia.Common.Controls;

  internal partial class SteuerschluesselListForm
  {
    ///<summary>
    /// Required designer variable.
    ///</summary>
    private IContainer components = null;
    private Panel noneEditablePanel;
    private Button keineBn;
    private Button ueberBn;
    private Button abbrBn;
    private ProfessionalFlexGrid stsGrid;
    private Panel searchPanel;
    private TextBox searchTxt;
    private Label searchLb;
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SteuerschluesselListForm));
      this.noneEditablePanel = new System.Windows.Forms.Panel();
      this.keineBn = new System.Windows.Forms.Button();
      this.ueberBn = new System.Windows.Forms.Button();
      this.abbrBn = new System.Windows.Forms.Button();
      this.stsGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      this.searchPanel = new System.Windows.Forms.Panel();
      this.searchTxt = new System.Windows.Forms.TextBox();
      this.searchLb = new System.Windows.Forms.Label();
      this.noneEditablePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.stsGrid)).BeginInit();
      this.searchPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // noneEditablePanel
      // 
      this.noneEditablePanel.Controls.Add(this.keineBn);
      this.noneEditablePanel.Controls.Add(this.ueberBn);
      this.noneEditablePanel.Controls.Add(this.abbrBn);
      this.noneEditablePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.noneEditablePanel.Location = new System.Drawing.Point(0, 348);
      this.noneEditablePanel.Name = "noneEditablePanel";
      this.noneEditablePanel.Size = new System.Drawing.Size(639, 43);
      this.noneEditablePanel.TabIndex = 2;
      // 
      // keineBn
      // 
      this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.keineBn.Location = new System.Drawing.Point(345, 6);
      this.keineBn.Name = "keineBn";
      this.keineBn.Size = new System.Drawing.Size(75, 23);
      this.keineBn.TabIndex = 1;
      this.keineBn.Text = "Keine";
      this.keineBn.UseVisualStyleBackColor = true;
      this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
      // 
      // ueberBn
      // 
      this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ueberBn.Location = new System.Drawing.Point(453, 6);
      this.ueberBn.Name = "ueberBn";
      this.ueberBn.Size = new System.Drawing.Size(93, 23);
      this.ueberBn.TabIndex = 0;
      this.ueberBn.Text = "Übernehmen";
      this.ueberBn.UseVisualStyleBackColor = true;
      this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
      // 
      // abbrBn
      // 
      this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.abbrBn.Location = new System.Drawing.Point(552, 6);
      this.abbrBn.Name = "abbrBn";
      this.abbrBn.Size = new System.Drawing.Size(75, 23);
      this.abbrBn.TabIndex = 2;
      this.abbrBn.Text = "Abbrechen";
      this.abbrBn.UseVisualStyleBackColor = true;
      this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
      // 
      // stsGrid
      // 
      this.stsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.stsGrid.AllowEditing = false;
      this.stsGrid.AutoGenerateColumns = false;
      this.stsGrid.AutoResize = false;
      this.stsGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:60;Name:\"Nummer\";Caption:\"Nummer\";}\t1{Name:\"Bezei" +
          "chnungUnbound\";Caption:\"Bezeichnung\";}\t";
      this.stsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.stsGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.stsGrid.ExtendLastCol = true;
      this.stsGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
      this.stsGrid.Location = new System.Drawing.Point(0, 0);
      this.stsGrid.Name = "stsGrid";
      this.stsGrid.Rows.Count = 1;
      this.stsGrid.Rows.DefaultSize = 17;
      this.stsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.stsGrid.Size = new System.Drawing.Size(639, 316);
      this.stsGrid.StyleInfo = resources.GetString("stsGrid.StyleInfo");
      this.stsGrid.TabIndex = 1;
      this.stsGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.stsGrid_GetUnboundValue);
      this.stsGrid.DoubleClick += new System.EventHandler(this.ueberBn_Click);
      // 
      // searchPanel
      // 
      this.searchPanel.Controls.Add(this.searchTxt);
      this.searchPanel.Controls.Add(this.searchLb);
      this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.searchPanel.Location = new System.Drawing.Point(0, 316);
      this.searchPanel.Name = "searchPanel";
      this.searchPanel.Size = new System.Drawing.Size(639, 32);
      this.searchPanel.TabIndex = 0;
      // 
      // searchTxt
      // 
      this.searchTxt.Location = new System.Drawing.Point(56, 6);
      this.searchTxt.Name = "searchTxt";
      this.searchTxt.Size = new System.Drawing.Size(178, 20);
      this.searchTxt.TabIndex = 1;
      this.searchTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyDown);
      this.searchTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchTxt_KeyPress);
      this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyUp);
      // 
      // searchLb
      // 
      this.searchLb.AutoSize = true;
      this.searchLb.Location = new System.Drawing.Point(12, 9);
      this.searchLb.Name = "searchLb";
      this.searchLb.Size = new System.Drawing.Size(38, 13);
      this.searchLb.TabIndex = 0;
      this.searchLb.Text = "Suche";
      // 
      // SteuerschluesselListForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(639, 391);
      this.Controls.Add(this.stsGrid);
      this.Controls.Add(this.searchPanel);
      this.Controls.Add(this.noneEditablePanel);
      this.MinimumSize = new System.Drawing.Size(470, 280);
      this.Name = "SteuerschluesselListForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Steuerschlüssel";
      this.noneEditablePanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.stsGrid)).EndInit();
      this.searchPanel.ResumeLayout(false);
      this.searchPanel.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
