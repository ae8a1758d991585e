namespace DrariRia.Update.Abgleich
{
    partial class AbgleichGliederungControl
    {
        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.ProfessionalFlexGrid gliedPropGrid;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage allgemeinPage;
        private System.Windows.Forms.TabPage positionenPage;
        private AbgleichGliederungPositionenControl abgleichGliederungPositionenControl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button onlyChangedPropsBn;
        private System.Windows.Forms.Button propertyDiffBn;
        private System.Windows.Forms.TabPage emptyPage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button expertModusBn;
        private System.Windows.Forms.TabPage protokollPage;
        private Vallalia.Common.Controls.PreviewBox protokollPreview;

        #region Vom Komponenten-Designer generierter Code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbgleichGliederungControl));
            this.gliedPropGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.emptyPage = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.positionenPage = new System.Windows.Forms.TabPage();
            this.abgleichGliederungPositionenControl = new AbgleichGliederungPositionenControl();
            this.allgemeinPage = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.expertModusBn = new System.Windows.Forms.Button();
            this.onlyChangedPropsBn = new System.Windows.Forms.Button();
            this.propertyDiffBn = new System.Windows.Forms.Button();
            this.protokollPage = new System.Windows.Forms.TabPage();
            this.protokollPreview = new Vallalia.Common.Controls.PreviewBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gliedPropGrid)).BeginInit();
            this.tabControl.SuspendLayout();
            this.emptyPage.SuspendLayout();
            this.positionenPage.SuspendLayout();
            this.allgemeinPage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.protokollPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // gliedPropGrid
            // 
            this.gliedPropGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gliedPropGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gliedPropGrid.AutoGenerateColumns = false;
            this.gliedPropGrid.AutoResize = false;
            this.gliedPropGrid.ColumnInfo = resources.GetString("gliedPropGrid.ColumnInfo");
            this.gliedPropGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gliedPropGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gliedPropGrid.Location = new System.Drawing.Point(3, 3);
            this.gliedPropGrid.Name = "gliedPropGrid";
            this.gliedPropGrid.Rows.Count = 1;
            this.gliedPropGrid.Rows.DefaultSize = 17;
            this.gliedPropGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.gliedPropGrid.Size = new System.Drawing.Size(723, 403);
            this.gliedPropGrid.StyleInfo = resources.GetString("gliedPropGrid.StyleInfo");
            this.gliedPropGrid.TabIndex = 1;
            this.gliedPropGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gliedPropGrid_AfterSelChange);
            this.gliedPropGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.gliedPropGrid_AfterDataRefresh);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.emptyPage);
            this.tabControl.Controls.Add(this.positionenPage);
            this.tabControl.Controls.Add(this.allgemeinPage);
            this.tabControl.Controls.Add(this.protokollPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 30);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(737, 435);
            this.tabControl.TabIndex = 3;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // emptyPage
            // 
            this.emptyPage.Controls.Add(this.label1);
            this.emptyPage.Location = new System.Drawing.Point(4, 22);
            this.emptyPage.Name = "emptyPage";
            this.emptyPage.Padding = new System.Windows.Forms.Padding(3);
            this.emptyPage.Size = new System.Drawing.Size(729, 409);
            this.emptyPage.TabIndex = 2;
            this.emptyPage.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(273, 226);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(183, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bitte wählen Sie eine Gliederung aus.";
            // 
            // positionenPage
            // 
            this.positionenPage.Controls.Add(this.abgleichGliederungPositionenControl);
            this.positionenPage.Location = new System.Drawing.Point(4, 22);
            this.positionenPage.Name = "positionenPage";
            this.positionenPage.Padding = new System.Windows.Forms.Padding(3);
            this.positionenPage.Size = new System.Drawing.Size(729, 409);
            this.positionenPage.TabIndex = 1;
            this.positionenPage.Text = "Gliederungspositionen";
            this.positionenPage.UseVisualStyleBackColor = true;
            // 
            // abgleichGliederungPositionenControl
            // 
            this.abgleichGliederungPositionenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.abgleichGliederungPositionenControl.Location = new System.Drawing.Point(3, 3);
            this.abgleichGliederungPositionenControl.Name = "abgleichGliederungPositionenControl";
            this.abgleichGliederungPositionenControl.Size = new System.Drawing.Size(723, 403);
            this.abgleichGliederungPositionenControl.TabIndex = 0;
            this.abgleichGliederungPositionenControl.SelectionChanged += new System.EventHandler(this.abgleichGliederungPositionenControl_SelectionChanged);
            this.abgleichGliederungPositionenControl.Adjust7Und8StelligeNummern += new System.EventHandler(this.abgleichGliederungPositionenControl_Adjust7Und8StelligeNummern);
            this.abgleichGliederungPositionenControl.ShowOnlyChangedChanged += new System.EventHandler(this.abgleichGliederungPositionenControl_ShowOnlyChangedChanged);
            this.abgleichGliederungPositionenControl.ShowPropertiesAllChanged += new System.EventHandler(this.abgleichGliederungPositionenControl_ShowPropertiesAllChanged);
            this.abgleichGliederungPositionenControl.ReadOnlyChanged += new System.EventHandler(this.abgleichGliederungPositionenControl_ReadOnlyChanged);
            // 
            // allgemeinPage
            // 
            this.allgemeinPage.Controls.Add(this.gliedPropGrid);
            this.allgemeinPage.Location = new System.Drawing.Point(4, 22);
            this.allgemeinPage.Name = "allgemeinPage";
            this.allgemeinPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgemeinPage.Size = new System.Drawing.Size(729, 409);
            this.allgemeinPage.TabIndex = 0;
            this.allgemeinPage.Text = "Gliederungseinstellungen";
            this.allgemeinPage.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.expertModusBn);
            this.panel1.Controls.Add(this.onlyChangedPropsBn);
            this.panel1.Controls.Add(this.propertyDiffBn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(737, 30);
            this.panel1.TabIndex = 5;
            // 
            // expertModusBn
            // 
            this.expertModusBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.expertModusBn.Location = new System.Drawing.Point(604, 3);
            this.expertModusBn.Name = "expertModusBn";
            this.expertModusBn.Size = new System.Drawing.Size(129, 23);
            this.expertModusBn.TabIndex = 2;
            this.expertModusBn.Text = "Expertenmodus";
            this.expertModusBn.UseVisualStyleBackColor = true;
            this.expertModusBn.Click += new System.EventHandler(this.expertModusBn_Click);
            // 
            // onlyChangedPropsBn
            // 
            this.onlyChangedPropsBn.Location = new System.Drawing.Point(125, 3);
            this.onlyChangedPropsBn.Name = "onlyChangedPropsBn";
            this.onlyChangedPropsBn.Size = new System.Drawing.Size(179, 23);
            this.onlyChangedPropsBn.TabIndex = 1;
            this.onlyChangedPropsBn.Text = "Nur Änderungen anzeigen";
            this.onlyChangedPropsBn.UseVisualStyleBackColor = true;
            this.onlyChangedPropsBn.Click += new System.EventHandler(this.onlyChangedPropsBn_Click);
            // 
            // propertyDiffBn
            // 
            this.propertyDiffBn.Location = new System.Drawing.Point(7, 3);
            this.propertyDiffBn.Name = "propertyDiffBn";
            this.propertyDiffBn.Size = new System.Drawing.Size(112, 23);
            this.propertyDiffBn.TabIndex = 0;
            this.propertyDiffBn.Text = "Detailanzeige";
            this.propertyDiffBn.UseVisualStyleBackColor = true;
            this.propertyDiffBn.Click += new System.EventHandler(this.propertyDiffBn_Click);
            // 
            // protokollPage
            // 
            this.protokollPage.Controls.Add(this.protokollPreview);
            this.protokollPage.Location = new System.Drawing.Point(4, 22);
            this.protokollPage.Name = "protokollPage";
            this.protokollPage.Padding = new System.Windows.Forms.Padding(3);
            this.protokollPage.Size = new System.Drawing.Size(729, 409);
            this.protokollPage.TabIndex = 3;
            this.protokollPage.Text = "Protokoll";
            this.protokollPage.UseVisualStyleBackColor = true;
            // 
            // protokollPreview
            // 
            this.protokollPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.protokollPreview.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.protokollPreview.Location = new System.Drawing.Point(3, 3);
            this.protokollPreview.Name = "protokollPreview";
            this.protokollPreview.Size = new System.Drawing.Size(723, 403);
            this.protokollPreview.TabIndex = 0;
            this.protokollPreview.Text = "Kein Protokoll!";
            // 
            // AbgleichGliederungControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panel1);
            this.Name = "AbgleichGliederungControl";
            this.Size = new System.Drawing.Size(737, 465);
            ((System.ComponentModel.ISupportInitialize)(this.gliedPropGrid)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.emptyPage.ResumeLayout(false);
            this.emptyPage.PerformLayout();
            this.positionenPage.ResumeLayout(false);
            this.allgemeinPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.protokollPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
