using C1.Win.C1FlexGrid.Util;
using Vallalia.Common.Controls;


namespace DrariRia.Controls.Edit {

  partial class EditFirmenfreigabeControl {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFirmenfreigabeControl));
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.defFirmenPanel = new System.Windows.Forms.Panel();
      this.freigabeGrid = new ProfessionalFlexGrid();
      this.viewModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.firmenBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.defFirmsRadioButton = new System.Windows.Forms.RadioButton();
      this.allFirmsRadioButton = new System.Windows.Forms.RadioButton();
      this.groupBox.SuspendLayout();
      this.defFirmenPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.freigabeGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.viewModelBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.firmenBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox
      // 
      this.groupBox.Controls.Add(this.defFirmenPanel);
      this.groupBox.Controls.Add(this.defFirmsRadioButton);
      this.groupBox.Controls.Add(this.allFirmsRadioButton);
      this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox.Location = new System.Drawing.Point(0, 0);
      this.groupBox.Name = "groupBox";
      this.groupBox.Size = new System.Drawing.Size(488, 297);
      this.groupBox.TabIndex = 0;
      this.groupBox.TabStop = false;
      this.groupBox.Text = "Standard Firmenfreigabe";
      // 
      // defFirmenPanel
      // 
      this.defFirmenPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.defFirmenPanel.Controls.Add(this.freigabeGrid);
      this.defFirmenPanel.Location = new System.Drawing.Point(16, 66);
      this.defFirmenPanel.Name = "defFirmenPanel";
      this.defFirmenPanel.Size = new System.Drawing.Size(466, 225);
      this.defFirmenPanel.TabIndex = 1;
      // 
      // freigabeGrid
      // 
      this.freigabeGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.freigabeGrid.AutoGenerateColumns = false;
      this.freigabeGrid.ColumnInfo = resources.GetString("freigabeGrid.ColumnInfo");
      this.freigabeGrid.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.viewModelBindingSource, "HasDefinedFirms", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.freigabeGrid.DataSource = this.firmenBindingSource;
      this.freigabeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.freigabeGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.freigabeGrid.ExtendLastCol = true;
      this.freigabeGrid.Location = new System.Drawing.Point(0, 0);
      this.freigabeGrid.Name = "freigabeGrid";
      this.freigabeGrid.Rows.Count = 1;
      this.freigabeGrid.Rows.DefaultSize = 17;
      this.freigabeGrid.Size = new System.Drawing.Size(466, 225);
      this.freigabeGrid.StyleInfo = resources.GetString("freigabeGrid.StyleInfo");
      this.freigabeGrid.TabIndex = 2;
      this.freigabeGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.freigabeGrid_BeforeEdit);
      // 
      // viewModelBindingSource
      // 
      this.viewModelBindingSource.DataSource = typeof(EditFirmenfreigabeControl.ViewModel);
      // 
      // firmenBindingSource
      // 
      this.firmenBindingSource.DataSource = typeof(StandardFirmafreigaben);
      // 
      // defFirmsRadioButton
      // 
      this.defFirmsRadioButton.AutoSize = true;
      this.defFirmsRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "HasDefinedFirms", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.defFirmsRadioButton.Location = new System.Drawing.Point(16, 43);
      this.defFirmsRadioButton.Name = "defFirmsRadioButton";
      this.defFirmsRadioButton.Size = new System.Drawing.Size(104, 17);
      this.defFirmsRadioButton.TabIndex = 0;
      this.defFirmsRadioButton.TabStop = true;
      this.defFirmsRadioButton.Text = "Definierte Firmen";
      this.defFirmsRadioButton.UseVisualStyleBackColor = true;
      // 
      // allFirmsRadioButton
      // 
      this.allFirmsRadioButton.AutoSize = true;
      this.allFirmsRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "IsGlobal", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.allFirmsRadioButton.Location = new System.Drawing.Point(16, 20);
      this.allFirmsRadioButton.Name = "allFirmsRadioButton";
      this.allFirmsRadioButton.Size = new System.Drawing.Size(150, 17);
      this.allFirmsRadioButton.TabIndex = 0;
      this.allFirmsRadioButton.TabStop = true;
      this.allFirmsRadioButton.Text = "Alle Firmen (auch künftige)";
      this.allFirmsRadioButton.UseVisualStyleBackColor = true;
      // 
      // EditFirmenfreigabeControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox);
      this.Name = "EditFirmenfreigabeControl";
      this.Size = new System.Drawing.Size(488, 297);
      this.groupBox.ResumeLayout(false);
      this.groupBox.PerformLayout();
      this.defFirmenPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.freigabeGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.viewModelBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.firmenBindingSource)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox;
    private System.Windows.Forms.RadioButton allFirmsRadioButton;
    private System.Windows.Forms.Panel defFirmenPanel;
    private ProfessionalFlexGrid freigabeGrid;
    private System.Windows.Forms.BindingSource firmenBindingSource;
    private System.Windows.Forms.BindingSource viewModelBindingSource;
    private System.Windows.Forms.RadioButton defFirmsRadioButton;
  }

}
