using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Vallalia.Common.Controls;
using Vallalia.Properties;

namespace DrariRia.Controls.Edit
{
  partial class EditMdBestandControl
  {
    /// <summary> 
    /// Erforderliche Designervariable.
    /// </summary>
    private IContainer components = null;

    /// <summary> 
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponentendesigner generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(EditMdBestandControl));
      this.splitContainer1 = new SplitContainer();
      this.bestandGrid = new ProfessionalFlexGrid();
      this.bestandToolStrip = new ToolStrip();
      this.addBestandToolStripDropDownButton = new ToolStripDropDownButton();
      this.removeBestandToolStripButton = new ToolStripButton();
      this.editMdBestandGrundstueckControl = new DrariRia.Controls.Edit.EditMdBestandGrundstueckControl();
      this.editMdBestandDarlehenControl = new DrariRia.Controls.Edit.EditMdBestandDarlehenControl();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((ISupportInitialize)(this.bestandGrid)).BeginInit();
      this.bestandToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = DockStyle.Fill;
      this.splitContainer1.Location = new Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.bestandGrid);
      this.splitContainer1.Panel1.Controls.Add(this.bestandToolStrip);

      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.editMdBestandGrundstueckControl);
      this.splitContainer1.Panel2.Controls.Add(this.editMdBestandDarlehenControl);
      this.splitContainer1.Size = new Size(814, 530);
      this.splitContainer1.SplitterDistance = 110;
      this.splitContainer1.TabIndex = 0;
      // 
      // bestandGrid
      // 
      this.bestandGrid.AllowDragging = AllowDraggingEnum.None;
      this.bestandGrid.AllowEditing = false;
      this.bestandGrid.AutoGenerateColumns = false;
      this.bestandGrid.AutoResize = false;
      this.bestandGrid.ColumnInfo = resources.GetString("bestandGrid.ColumnInfo");
      this.bestandGrid.DrawMode = DrawModeEnum.OwnerDraw;
      this.bestandGrid.Dock = DockStyle.Fill;
      this.bestandGrid.ExtendLastCol = true;
      this.bestandGrid.FocusRect = FocusRectEnum.None;
      this.bestandGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.bestandGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.bestandGrid.Location = new Point(0, 25);
      this.bestandGrid.Name = "bestandGrid";
      this.bestandGrid.Rows.Count = 1;
      this.bestandGrid.Rows.DefaultSize = 17;
      this.bestandGrid.SelectionMode = SelectionModeEnum.Row;
      this.bestandGrid.ShowButtons = ShowButtonsEnum.Always;
      this.bestandGrid.ShowErrors = true;
      this.bestandGrid.Size = new Size(814, 85);
      this.bestandGrid.StyleInfo = resources.GetString("bestandGrid.StyleInfo");
      this.bestandGrid.TabIndex = 2;
      this.bestandGrid.BeforeSelChange += new RangeEventHandler(this.bestandGrid_BeforeSelChange);
      this.bestandGrid.AfterSelChange += new RangeEventHandler(this.bestandGrid_AfterSelChange);
      // 
      // bestandToolStrip
      // 
      this.bestandToolStrip.GripStyle = ToolStripGripStyle.Hidden;
      this.bestandToolStrip.Items.AddRange(new ToolStripItem[] {
            this.addBestandToolStripDropDownButton,
            this.removeBestandToolStripButton});
      this.bestandToolStrip.Location = new Point(0, 0);
      this.bestandToolStrip.Name = "bestandToolStrip";
      this.bestandToolStrip.Size = new Size(814, 25);
      this.bestandToolStrip.TabIndex = 0;
      this.bestandToolStrip.Text = "toolStrip1";
      this.addBestandToolStripDropDownButton.Image = ((Image)(Resources.cp_add));
      this.addBestandToolStripDropDownButton.ImageTransparentColor = Color.Magenta;
      this.addBestandToolStripDropDownButton.Name = "addBestandToolStripDropDownButton";
      this.addBestandToolStripDropDownButton.Size = new Size(141, 22);
      this.addBestandToolStripDropDownButton.Text = "Bestand hinzufügen";
      this.addBestandToolStripDropDownButton.Click += new EventHandler(this.addBestandToolStripDropDownButton_Click);
      this.removeBestandToolStripButton.Image = ((Image)(Resources.cp_delete));
      this.removeBestandToolStripButton.ImageTransparentColor = Color.Magenta;
      this.removeBestandToolStripButton.Name = "removeBestandToolStripButton";
      this.removeBestandToolStripButton.Size = new Size(123, 22);
      this.removeBestandToolStripButton.Text = "Bestand entfernen";
      this.removeBestandToolStripButton.Click += new EventHandler(this.removeBestandToolStripButton_Click);
      // 
      // editMdBestandGrundstueckControl
      // 
      this.editMdBestandGrundstueckControl.AutoScroll = true;
      this.editMdBestandGrundstueckControl.BackColor = Color.FromArgb(235, 239, 248);
      this.editMdBestandGrundstueckControl.BorderStyle = BorderStyle.FixedSingle;
      this.editMdBestandGrundstueckControl.Dock = DockStyle.Fill;
      this.editMdBestandGrundstueckControl.Location = new Point(0, 0);
      this.editMdBestandGrundstueckControl.Name = "editMdBestandGrundstueckControl";
      this.editMdBestandGrundstueckControl.Padding = new Padding(3);
      this.editMdBestandGrundstueckControl.Size = new Size(814, 416);
      this.editMdBestandGrundstueckControl.TabIndex = 1;
      this.editMdBestandGrundstueckControl.Visible = false;
      this.editMdBestandGrundstueckControl.BezeichnungChanged += new EventHandler(this.repaintBezeichnung_BezeichnungChanged);
      // 
      // editMdBestandDarlehenControl
      // 
      this.editMdBestandDarlehenControl.AutoScroll = true;
      this.editMdBestandDarlehenControl.BackColor = Color.FromArgb(235, 239, 248);
      this.editMdBestandDarlehenControl.BorderStyle = BorderStyle.FixedSingle;
      this.editMdBestandDarlehenControl.Dock = DockStyle.Fill;
      this.editMdBestandDarlehenControl.Location = new Point(0, 0);
      this.editMdBestandDarlehenControl.Name = "editMdBestandDarlehenControl";
      this.editMdBestandDarlehenControl.Padding = new Padding(3);
      this.editMdBestandDarlehenControl.Size = new Size(814, 416);
      this.editMdBestandDarlehenControl.TabIndex = 0;
      this.editMdBestandDarlehenControl.Visible = false;
      this.editMdBestandDarlehenControl.BezeichnungChanged += new EventHandler(this.repaintBezeichnung_BezeichnungChanged);
      // 
      // EditMdBestandControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "EditMdBestandControl";
      this.Size = new Size(814, 530);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      ((ISupportInitialize)(this.bestandGrid)).EndInit();
      this.bestandToolStrip.ResumeLayout(false);
      this.bestandToolStrip.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private SplitContainer splitContainer1;
    private EditMdBestandDarlehenControl editMdBestandDarlehenControl;
    private ToolStrip bestandToolStrip;
    private ToolStripButton removeBestandToolStripButton;
    private ToolStripDropDownButton addBestandToolStripDropDownButton;
    private ProfessionalFlexGrid bestandGrid;
    private EditMdBestandGrundstueckControl editMdBestandGrundstueckControl;
  }
}
