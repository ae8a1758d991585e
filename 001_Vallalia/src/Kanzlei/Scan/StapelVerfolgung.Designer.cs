namespace Vallalia.Kanzlei.Scan
{
    partial class StapelVerfolgung
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Vallalia.Common.Controls.ProfessionalFlexGrid bmStatGrid;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.BindingSource bMStapelBindingSource;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.PictureBox pbBlau;
        private System.Windows.Forms.Label lblBlau;
        private System.Windows.Forms.PictureBox pbHellBlau;
        private System.Windows.Forms.Label lblHellBlau;
        private System.Windows.Forms.PictureBox pbGrün;
        private System.Windows.Forms.PictureBox pbRot;
        private System.Windows.Forms.Label lblGrün;
        private System.Windows.Forms.Label lblRot;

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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StapelVerfolgung));
            this.bmStatGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.bMStapelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.pbBlau = new System.Windows.Forms.PictureBox();
            this.lblBlau = new System.Windows.Forms.Label();
            this.pbHellBlau = new System.Windows.Forms.PictureBox();
            this.lblHellBlau = new System.Windows.Forms.Label();
            this.pbGrün = new System.Windows.Forms.PictureBox();
            this.pbRot = new System.Windows.Forms.PictureBox();
            this.lblGrün = new System.Windows.Forms.Label();
            this.lblRot = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bmStatGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMStapelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlau)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHellBlau)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGrün)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRot)).BeginInit();
            this.SuspendLayout();
            // 
            // bmStatGrid
            // 
            resources.ApplyResources(this.bmStatGrid, "bmStatGrid");
            this.bmStatGrid.AllowEditing = false;
            this.bmStatGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.bmStatGrid.AutoSearchDelay = 2D;
            this.bmStatGrid.DataSource = this.bMStapelBindingSource;
            this.bmStatGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.bmStatGrid.ExtendLastCol = true;
            this.bmStatGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.bmStatGrid.Name = "bmStatGrid";
            this.bmStatGrid.Rows.Count = 1;
            this.bmStatGrid.Rows.DefaultSize = 18;
            this.bmStatGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.bmStatGrid.ShowErrors = true;
            this.bmStatGrid.StyleInfo = resources.GetString("bmStatGrid.StyleInfo");
            this.bmStatGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.bmStatGrid_AfterDataRefresh);
            this.bmStatGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.bmStatGrid_MouseClick);
            this.bmStatGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bmStatGrid_MouseDoubleClick);
            // 
            // bMStapelBindingSource
            // 
            this.bMStapelBindingSource.DataSource = typeof(Vallalia.Portal.Connection.BMStapel);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.ImageKey = global::Vallalia.Kanzlei.Scan.Properties.Resources.TerminalSrv;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // pbBlau
            // 
            resources.ApplyResources(this.pbBlau, "pbBlau");
            this.pbBlau.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusDunkelblau;
            this.pbBlau.Name = "pbBlau";
            this.pbBlau.TabStop = false;
            // 
            // lblBlau
            // 
            resources.ApplyResources(this.lblBlau, "lblBlau");
            this.lblBlau.Name = "lblBlau";
            // 
            // pbHellBlau
            // 
            resources.ApplyResources(this.pbHellBlau, "pbHellBlau");
            this.pbHellBlau.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusHellblau;
            this.pbHellBlau.Name = "pbHellBlau";
            this.pbHellBlau.TabStop = false;
            // 
            // lblHellBlau
            // 
            resources.ApplyResources(this.lblHellBlau, "lblHellBlau");
            this.lblHellBlau.Name = "lblHellBlau";
            // 
            // pbGrün
            // 
            resources.ApplyResources(this.pbGrün, "pbGrün");
            this.pbGrün.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusGruen;
            this.pbGrün.Name = "pbGrün";
            this.pbGrün.TabStop = false;
            // 
            // pbRot
            // 
            resources.ApplyResources(this.pbRot, "pbRot");
            this.pbRot.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusRot;
            this.pbRot.Name = "pbRot";
            this.pbRot.TabStop = false;
            // 
            // lblGrün
            // 
            resources.ApplyResources(this.lblGrün, "lblGrün");
            this.lblGrün.Name = "lblGrün";
            // 
            // lblRot
            // 
            resources.ApplyResources(this.lblRot, "lblRot");
            this.lblRot.Name = "lblRot";
            // 
            // StapelVerfolgung
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblBlau);
            this.Controls.Add(this.lblGrün);
            this.Controls.Add(this.lblRot);
            this.Controls.Add(this.pbBlau);
            this.Controls.Add(this.lblHellBlau);
            this.Controls.Add(this.pbRot);
            this.Controls.Add(this.pbHellBlau);
            this.Controls.Add(this.pbGrün);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.bmStatGrid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StapelVerfolgung";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.StapelVerfolgung_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.bmStatGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMStapelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlau)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHellBlau)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGrün)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRot)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
