namespace DrariRia.Controls
{
    partial class MandantPersonPanel
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantPersonPanel));
            this.personPanel = new System.Windows.Forms.Panel();
            this.personPlzOrtLbl = new System.Windows.Forms.Label();
            this.mandPersonLbl = new System.Windows.Forms.Label();
            this.personStrasseLbl = new System.Windows.Forms.Label();
            this.personBerufLbl = new System.Windows.Forms.Label();
            this.personNameLbl = new System.Windows.Forms.Label();
            this.kontakteGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.personPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontakteGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // personPanel
            // 
            this.personPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.personPanel.Controls.Add(this.personPlzOrtLbl);
            this.personPanel.Controls.Add(this.mandPersonLbl);
            this.personPanel.Controls.Add(this.personStrasseLbl);
            this.personPanel.Controls.Add(this.personBerufLbl);
            this.personPanel.Controls.Add(this.personNameLbl);
            this.personPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.personPanel.Location = new System.Drawing.Point(0, 0);
            this.personPanel.Name = "personPanel";
            this.personPanel.Padding = new System.Windows.Forms.Padding(4, 0, 10, 0);
            this.personPanel.Size = new System.Drawing.Size(152, 93);
            this.personPanel.TabIndex = 0;
            // 
            // personPlzOrtLbl
            // 
            this.personPlzOrtLbl.AutoSize = true;
            this.personPlzOrtLbl.Location = new System.Drawing.Point(6, 78);
            this.personPlzOrtLbl.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.personPlzOrtLbl.Name = "personPlzOrtLbl";
            this.personPlzOrtLbl.Size = new System.Drawing.Size(43, 13);
            this.personPlzOrtLbl.TabIndex = 1;
            this.personPlzOrtLbl.Text = "PLZ Ort";
            this.personPlzOrtLbl.UseMnemonic = false;
            this.personPlzOrtLbl.Click += new System.EventHandler(this.Person_Click);
            // 
            // mandPersonLbl
            // 
            this.mandPersonLbl.AutoSize = true;
            this.mandPersonLbl.Location = new System.Drawing.Point(6, 2);
            this.mandPersonLbl.Margin = new System.Windows.Forms.Padding(2, 2, 0, 4);
            this.mandPersonLbl.Name = "mandPersonLbl";
            this.mandPersonLbl.Size = new System.Drawing.Size(125, 13);
            this.mandPersonLbl.TabIndex = 1;
            this.mandPersonLbl.Text = "MdNr, MdBez/PersonTyp";
            this.mandPersonLbl.UseMnemonic = false;
            this.mandPersonLbl.Click += new System.EventHandler(this.Person_Click);
            // 
            // personStrasseLbl
            // 
            this.personStrasseLbl.AutoSize = true;
            this.personStrasseLbl.Location = new System.Drawing.Point(6, 61);
            this.personStrasseLbl.Margin = new System.Windows.Forms.Padding(2, 4, 0, 2);
            this.personStrasseLbl.Name = "personStrasseLbl";
            this.personStrasseLbl.Size = new System.Drawing.Size(61, 13);
            this.personStrasseLbl.TabIndex = 1;
            this.personStrasseLbl.Text = "Strasse Nr.";
            this.personStrasseLbl.UseMnemonic = false;
            this.personStrasseLbl.Click += new System.EventHandler(this.Person_Click);
            // 
            // personBerufLbl
            // 
            this.personBerufLbl.AutoSize = true;
            this.personBerufLbl.Location = new System.Drawing.Point(6, 40);
            this.personBerufLbl.Margin = new System.Windows.Forms.Padding(2, 2, 0, 4);
            this.personBerufLbl.Name = "personBerufLbl";
            this.personBerufLbl.Size = new System.Drawing.Size(76, 13);
            this.personBerufLbl.TabIndex = 1;
            this.personBerufLbl.Text = "Beruf/Branche";
            this.personBerufLbl.UseMnemonic = false;
            this.personBerufLbl.Click += new System.EventHandler(this.Person_Click);
            // 
            // personNameLbl
            // 
            this.personNameLbl.AutoSize = true;
            this.personNameLbl.Location = new System.Drawing.Point(6, 23);
            this.personNameLbl.Margin = new System.Windows.Forms.Padding(2, 4, 0, 2);
            this.personNameLbl.Name = "personNameLbl";
            this.personNameLbl.Size = new System.Drawing.Size(102, 13);
            this.personNameLbl.TabIndex = 1;
            this.personNameLbl.Text = "Titel Name Vorname";
            this.personNameLbl.UseMnemonic = false;
            this.personNameLbl.Click += new System.EventHandler(this.Person_Click);
            // 
            // kontakteGrid
            // 
            this.kontakteGrid.AutoGenerateColumns = false;
            this.kontakteGrid.BackColor = System.Drawing.Color.Transparent;
            this.kontakteGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.kontakteGrid.ColumnInfo = resources.GetString("kontakteGrid.ColumnInfo");
            this.kontakteGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontakteGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontakteGrid.ExtendLastCol = true;
            this.kontakteGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.kontakteGrid.Location = new System.Drawing.Point(152, 0);
            this.kontakteGrid.Name = "kontakteGrid";
            this.kontakteGrid.ReselectWithRightMouse = true;
            this.kontakteGrid.Rows.Count = 0;
            this.kontakteGrid.Rows.DefaultSize = 18;
            this.kontakteGrid.Rows.Fixed = 0;
            this.kontakteGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.kontakteGrid.Size = new System.Drawing.Size(298, 93);
            this.kontakteGrid.StyleInfo = resources.GetString("kontakteGrid.StyleInfo");
            this.kontakteGrid.TabIndex = 8;
            this.kontakteGrid.MouseHoverCell += new System.EventHandler(this.KontakteGrid_MouseHoverCell);
            this.kontakteGrid.Click += new System.EventHandler(this.KontakteGrid_Click);
            // 
            // MandantPersonPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.kontakteGrid);
            this.Controls.Add(this.personPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MandantPersonPanel";
            this.Size = new System.Drawing.Size(450, 93);
            this.personPanel.ResumeLayout(false);
            this.personPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontakteGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel personPanel;
        private System.Windows.Forms.Label personStrasseLbl;
        private System.Windows.Forms.Label personBerufLbl;
        private System.Windows.Forms.Label personNameLbl;
        private System.Windows.Forms.Label mandPersonLbl;
        private System.Windows.Forms.Label personPlzOrtLbl;
        private Vallalia.Common.Controls.ProfessionalFlexGrid kontakteGrid;
    }
}
