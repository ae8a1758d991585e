namespace Vallalia.Kanzlei.Scan
{
    partial class StapelDetails
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        private Vallalia.Common.Controls.ProfessionalFlexGrid statusGrid;
        private System.Windows.Forms.BindingSource bMStatusBindingSource;
        private System.Windows.Forms.Label lblRot;
        private System.Windows.Forms.Label lblHellBlau;
        private System.Windows.Forms.Label lblGrün;
        private System.Windows.Forms.Label lblBlau;
        private System.Windows.Forms.PictureBox pbRot;
        private System.Windows.Forms.PictureBox pbHellBlau;
        private System.Windows.Forms.PictureBox pbGrün;
        private System.Windows.Forms.PictureBox pbBlau;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StapelDetails));
            this.btnOk = new System.Windows.Forms.Button();
            this.statusGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.bMStatusBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblRot = new System.Windows.Forms.Label();
            this.lblHellBlau = new System.Windows.Forms.Label();
            this.lblGrün = new System.Windows.Forms.Label();
            this.lblBlau = new System.Windows.Forms.Label();
            this.pbRot = new System.Windows.Forms.PictureBox();
            this.pbHellBlau = new System.Windows.Forms.PictureBox();
            this.pbGrün = new System.Windows.Forms.PictureBox();
            this.pbBlau = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.statusGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMStatusBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHellBlau)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGrün)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlau)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(636, 263);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // statusGrid
            // 
            this.statusGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.statusGrid.ColumnInfo = resources.GetString("statusGrid.ColumnInfo");
            this.statusGrid.DataSource = this.bMStatusBindingSource;
            this.statusGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.statusGrid.ExtendLastCol = true;
            this.statusGrid.Location = new System.Drawing.Point(12, 29);
            this.statusGrid.Name = "statusGrid";
            this.statusGrid.Rows.Count = 1;
            this.statusGrid.Rows.DefaultSize = 18;
            this.statusGrid.Size = new System.Drawing.Size(699, 228);
            this.statusGrid.StyleInfo = resources.GetString("statusGrid.StyleInfo");
            this.statusGrid.TabIndex = 2;
            this.statusGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.statusGrid_AfterDataRefresh);
            // 
            // bMStatusBindingSource
            // 
            this.bMStatusBindingSource.DataSource = typeof(Vallalia.Portal.Connection.BMStatus);
            this.bMStatusBindingSource.Sort = "DateTime DESC";
            // 
            // lblRot
            // 
            this.lblRot.Location = new System.Drawing.Point(466, 11);
            this.lblRot.Name = "lblRot";
            this.lblRot.Size = new System.Drawing.Size(163, 15);
            this.lblRot.TabIndex = 9;
            this.lblRot.Text = "Problembehandlung";
            // 
            // lblHellBlau
            // 
            this.lblHellBlau.Location = new System.Drawing.Point(182, 11);
            this.lblHellBlau.Name = "lblHellBlau";
            this.lblHellBlau.Size = new System.Drawing.Size(163, 15);
            this.lblHellBlau.TabIndex = 10;
            this.lblHellBlau.Text = "Warte auf Benutzereingaben";
            // 
            // lblGrün
            // 
            this.lblGrün.Location = new System.Drawing.Point(368, 11);
            this.lblGrün.Name = "lblGrün";
            this.lblGrün.Size = new System.Drawing.Size(75, 15);
            this.lblGrün.TabIndex = 11;
            this.lblGrün.Text = "Stapel Fertig";
            // 
            // lblBlau
            // 
            this.lblBlau.Location = new System.Drawing.Point(29, 11);
            this.lblBlau.Name = "lblBlau";
            this.lblBlau.Size = new System.Drawing.Size(130, 15);
            this.lblBlau.TabIndex = 12;
            this.lblBlau.Text = "Warte auf Verarbeitung";
            // 
            // pbRot
            // 
            this.pbRot.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusRot;
            this.pbRot.Location = new System.Drawing.Point(449, 12);
            this.pbRot.Name = "pbRot";
            this.pbRot.Size = new System.Drawing.Size(11, 11);
            this.pbRot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbRot.TabIndex = 6;
            this.pbRot.TabStop = false;
            // 
            // pbHellBlau
            // 
            this.pbHellBlau.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusHellblau;
            this.pbHellBlau.Location = new System.Drawing.Point(165, 12);
            this.pbHellBlau.Name = "pbHellBlau";
            this.pbHellBlau.Size = new System.Drawing.Size(11, 11);
            this.pbHellBlau.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbHellBlau.TabIndex = 5;
            this.pbHellBlau.TabStop = false;
            // 
            // pbGrün
            // 
            this.pbGrün.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusGruen;
            this.pbGrün.Location = new System.Drawing.Point(351, 12);
            this.pbGrün.Name = "pbGrün";
            this.pbGrün.Size = new System.Drawing.Size(11, 11);
            this.pbGrün.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbGrün.TabIndex = 7;
            this.pbGrün.TabStop = false;
            // 
            // pbBlau
            // 
            this.pbBlau.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.StatusDunkelblau;
            this.pbBlau.Location = new System.Drawing.Point(12, 12);
            this.pbBlau.Name = "pbBlau";
            this.pbBlau.Size = new System.Drawing.Size(11, 11);
            this.pbBlau.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbBlau.TabIndex = 8;
            this.pbBlau.TabStop = false;
            // 
            // StapelDetails
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(723, 298);
            this.Controls.Add(this.lblRot);
            this.Controls.Add(this.lblHellBlau);
            this.Controls.Add(this.lblGrün);
            this.Controls.Add(this.lblBlau);
            this.Controls.Add(this.pbRot);
            this.Controls.Add(this.pbHellBlau);
            this.Controls.Add(this.pbGrün);
            this.Controls.Add(this.pbBlau);
            this.Controls.Add(this.statusGrid);
            this.Controls.Add(this.btnOk);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(520, 250);
            this.Name = "StapelDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stapeldetails";
            ((System.ComponentModel.ISupportInitialize)(this.statusGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMStatusBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHellBlau)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGrün)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlau)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
