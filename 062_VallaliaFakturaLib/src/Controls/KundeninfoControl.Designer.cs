namespace Vallalia.FakturaLib.Controls
{
    partial class KundeninfoControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KundeninfoControl));
            this.kundeninfoPanel = new System.Windows.Forms.Panel();
            this.strasseLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.plzOrtLabel = new System.Windows.Forms.Label();
            this.kdnrLabel = new System.Windows.Forms.Label();
            this.kontaktPanel = new System.Windows.Forms.Panel();
            this.kontakteGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.kontakteBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kundeninfoPanel.SuspendLayout();
            this.kontaktPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontakteGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontakteBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // kundeninfoPanel
            // 
            this.kundeninfoPanel.Controls.Add(this.strasseLabel);
            this.kundeninfoPanel.Controls.Add(this.nameLabel);
            this.kundeninfoPanel.Controls.Add(this.plzOrtLabel);
            this.kundeninfoPanel.Controls.Add(this.kdnrLabel);
            this.kundeninfoPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.kundeninfoPanel.Location = new System.Drawing.Point(0, 0);
            this.kundeninfoPanel.Name = "kundeninfoPanel";
            this.kundeninfoPanel.Size = new System.Drawing.Size(144, 83);
            this.kundeninfoPanel.TabIndex = 0;
            // 
            // strasseLabel
            // 
            this.strasseLabel.AutoSize = true;
            this.strasseLabel.Location = new System.Drawing.Point(3, 34);
            this.strasseLabel.Name = "strasseLabel";
            this.strasseLabel.Size = new System.Drawing.Size(38, 13);
            this.strasseLabel.TabIndex = 3;
            this.strasseLabel.Text = "Straße";
            this.strasseLabel.Click += new System.EventHandler(this.kunde_Click);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(3, 17);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(35, 13);
            this.nameLabel.TabIndex = 2;
            this.nameLabel.Text = "Name";
            this.nameLabel.Click += new System.EventHandler(this.kunde_Click);
            // 
            // plzOrtLabel
            // 
            this.plzOrtLabel.AutoSize = true;
            this.plzOrtLabel.Location = new System.Drawing.Point(3, 51);
            this.plzOrtLabel.Name = "plzOrtLabel";
            this.plzOrtLabel.Size = new System.Drawing.Size(38, 13);
            this.plzOrtLabel.TabIndex = 1;
            this.plzOrtLabel.Text = "Plz Ort";
            this.plzOrtLabel.Click += new System.EventHandler(this.kunde_Click);
            // 
            // kdnrLabel
            // 
            this.kdnrLabel.AutoSize = true;
            this.kdnrLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.kdnrLabel.Location = new System.Drawing.Point(3, 0);
            this.kdnrLabel.Name = "kdnrLabel";
            this.kdnrLabel.Size = new System.Drawing.Size(81, 13);
            this.kdnrLabel.TabIndex = 0;
            this.kdnrLabel.Text = "Kundennummer";
            this.kdnrLabel.Click += new System.EventHandler(this.kunde_Click);
            // 
            // kontaktPanel
            // 
            this.kontaktPanel.AutoSize = true;
            this.kontaktPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kontaktPanel.Controls.Add(this.kontakteGrid);
            this.kontaktPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontaktPanel.Location = new System.Drawing.Point(144, 0);
            this.kontaktPanel.Name = "kontaktPanel";
            this.kontaktPanel.Size = new System.Drawing.Size(187, 83);
            this.kontaktPanel.TabIndex = 10;
            // 
            // kontakteGrid
            // 
            this.kontakteGrid.AllowEditing = false;
            this.kontakteGrid.AutoGenerateColumns = false;
            this.kontakteGrid.BackColor = System.Drawing.Color.Transparent;
            this.kontakteGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.kontakteGrid.ColumnInfo = resources.GetString("kontakteGrid.ColumnInfo");
            this.kontakteGrid.DataSource = this.kontakteBindingSource;
            this.kontakteGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.kontakteGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontakteGrid.ExtendLastCol = true;
            this.kontakteGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.kontakteGrid.Location = new System.Drawing.Point(0, 0);
            this.kontakteGrid.Name = "kontakteGrid";
            this.kontakteGrid.Rows.Count = 0;
            this.kontakteGrid.Rows.DefaultSize = 18;
            this.kontakteGrid.Rows.Fixed = 0;
            this.kontakteGrid.Size = new System.Drawing.Size(187, 82);
            this.kontakteGrid.StyleInfo = resources.GetString("kontakteGrid.StyleInfo");
            this.kontakteGrid.TabIndex = 8;
            // 
            // KundeninfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kontaktPanel);
            this.Controls.Add(this.kundeninfoPanel);
            this.Name = "KundeninfoControl";
            this.Size = new System.Drawing.Size(331, 83);
            this.kundeninfoPanel.ResumeLayout(false);
            this.kundeninfoPanel.PerformLayout();
            this.kontaktPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kontakteGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontakteBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel kundeninfoPanel;
        private System.Windows.Forms.Label strasseLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label plzOrtLabel;
        private System.Windows.Forms.Label kdnrLabel;
        private System.Windows.Forms.Panel kontaktPanel;
        private Vallalia.Common.Controls.ProfessionalFlexGrid kontakteGrid;
        private System.Windows.Forms.BindingSource kontakteBindingSource;
    }
}
