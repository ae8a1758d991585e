#pragma warning disable 1591

namespace DrariRia.Design
{
    partial class BankverbindungListForm
    {
        private System.ComponentModel.IContainer components = null;
        private Vallalia.Common.Controls.ProfessionalFlexGrid bankverbindungGrid;
        private System.Windows.Forms.Panel noneEditablePanel;
        private System.Windows.Forms.Button keineBn;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Button abbrBn;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windowsformular-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BankverbindungListForm));
            this.noneEditablePanel = new System.Windows.Forms.Panel();
            this.keineBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.bankverbindungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.noneEditablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungGrid)).BeginInit();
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
            this.noneEditablePanel.TabIndex = 4;
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(345, 6);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new System.Drawing.Size(75, 23);
            this.keineBn.TabIndex = 2;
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
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.abbrBn.Location = new System.Drawing.Point(552, 6);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // bankverbindungGrid
            // 
            this.bankverbindungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.bankverbindungGrid.AllowEditing = false;
            this.bankverbindungGrid.AutoGenerateColumns = false;
            this.bankverbindungGrid.AutoResize = false;
            this.bankverbindungGrid.ColumnInfo = resources.GetString("bankverbindungGrid.ColumnInfo");
            this.bankverbindungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bankverbindungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.bankverbindungGrid.ExtendLastCol = true;
            this.bankverbindungGrid.Location = new System.Drawing.Point(0, 0);
            this.bankverbindungGrid.Name = "bankverbindungGrid";
            this.bankverbindungGrid.Rows.Count = 1;
            this.bankverbindungGrid.Rows.DefaultSize = 17;
            this.bankverbindungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.bankverbindungGrid.Size = new System.Drawing.Size(639, 348);
            this.bankverbindungGrid.StyleInfo = resources.GetString("bankverbindungGrid.StyleInfo");
            this.bankverbindungGrid.TabIndex = 5;
            this.bankverbindungGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bankverbindungGrid_MouseDoubleClick);
            // 
            // BankverbindungListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.abbrBn;
            this.ClientSize = new System.Drawing.Size(639, 391);
            this.Controls.Add(this.bankverbindungGrid);
            this.Controls.Add(this.noneEditablePanel);
            this.MinimumSize = new System.Drawing.Size(470, 280);
            this.Name = "BankverbindungListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Bankverbindungen";
            this.noneEditablePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

#pragma warning restore 1591
