namespace DrariRia.Controls.Edit
{
    partial class EditBmelvNaturalbestandControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditBmelvNaturalbestandControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.comboBoxHauptgruppe = new System.Windows.Forms.ComboBox();
            this.gridMenu = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.bindingSourceMenu = new System.Windows.Forms.BindingSource(this.components);
            this.editBmelvBestandsbuchungControl = new DrariRia.Controls.Edit.EditBmelvNaturalbestandMaskeControl();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxHauptgruppe);
            this.splitContainer1.Panel1.Controls.Add(this.gridMenu);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.editBmelvBestandsbuchungControl);
            this.splitContainer1.Size = new System.Drawing.Size(994, 507);
            this.splitContainer1.SplitterDistance = 290;
            this.splitContainer1.TabIndex = 1;
            // 
            // comboBoxHauptgruppe
            // 
            this.comboBoxHauptgruppe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxHauptgruppe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHauptgruppe.FormattingEnabled = true;
            this.comboBoxHauptgruppe.Location = new System.Drawing.Point(0, 0);
            this.comboBoxHauptgruppe.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.comboBoxHauptgruppe.Name = "comboBoxHauptgruppe";
            this.comboBoxHauptgruppe.Size = new System.Drawing.Size(290, 21);
            this.comboBoxHauptgruppe.TabIndex = 0;
            this.comboBoxHauptgruppe.SelectedIndexChanged += new System.EventHandler(this.comboBoxHauptgruppe_SelectedIndexChanged);
            // 
            // gridMenu
            // 
            this.gridMenu.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridMenu.AllowEditing = false;
            this.gridMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridMenu.AutoGenerateColumns = false;
            this.gridMenu.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"UgBezeichnung\";}\t1{Name:\"UgCode\";}\t";
            this.gridMenu.DataSource = this.bindingSourceMenu;
            this.gridMenu.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gridMenu.ExtendLastCol = true;
            this.gridMenu.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.gridMenu.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.gridMenu.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.gridMenu.Location = new System.Drawing.Point(0, 27);
            this.gridMenu.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.gridMenu.Name = "gridMenu";
            this.gridMenu.Rows.Count = 0;
            this.gridMenu.Rows.DefaultSize = 17;
            this.gridMenu.Rows.Fixed = 0;
            this.gridMenu.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridMenu.ShowErrors = true;
            this.gridMenu.Size = new System.Drawing.Size(290, 480);
            this.gridMenu.StyleInfo = resources.GetString("gridMenu.StyleInfo");
            this.gridMenu.TabIndex = 1;
            this.gridMenu.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gridMenu_AfterSelChange);
            // 
            // editBmelvBestandsbuchungControl
            // 
            this.editBmelvBestandsbuchungControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editBmelvBestandsbuchungControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editBmelvBestandsbuchungControl.Location = new System.Drawing.Point(0, 0);
            this.editBmelvBestandsbuchungControl.Name = "editBmelvBestandsbuchungControl";
            this.editBmelvBestandsbuchungControl.Size = new System.Drawing.Size(700, 507);
            this.editBmelvBestandsbuchungControl.TabIndex = 0;
            // 
            // EditBmelvNaturalbestandControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "EditBmelvNaturalbestandControl";
            this.Size = new System.Drawing.Size(994, 507);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ComboBox comboBoxHauptgruppe;
        private Vallalia.Common.Controls.ProfessionalFlexGrid gridMenu;
        private EditBmelvNaturalbestandMaskeControl editBmelvBestandsbuchungControl;
        private System.Windows.Forms.BindingSource bindingSourceMenu;
    }
}
