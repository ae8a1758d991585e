namespace Vallalia.Stamm {
    partial class SearchAdrControl {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button searchByTicketNrButton;
        private System.Windows.Forms.Button searchByNameButton;
        private System.Windows.Forms.Button searchByKdNrButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox searchTextBox;
        private System.Windows.Forms.Button searchByPhoneButton;

        protected override void Dispose (bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent () {
            this.searchByTicketNrButton = new System.Windows.Forms.Button();
            this.searchByNameButton = new System.Windows.Forms.Button();
            this.searchByKdNrButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.searchByPhoneButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // searchByTicketNrButton
            // 
            this.searchByTicketNrButton.AutoSize = true;
            this.searchByTicketNrButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchByTicketNrButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.searchByTicketNrButton.Image = global::Vallalia.StammdatenUI.Resources.ZoomHS;
            this.searchByTicketNrButton.Location = new System.Drawing.Point(595, 0);
            this.searchByTicketNrButton.Name = "searchByTicketNrButton";
            this.searchByTicketNrButton.Size = new System.Drawing.Size(121, 23);
            this.searchByTicketNrButton.TabIndex = 5;
            this.searchByTicketNrButton.Text = "Ticketnummer (F5)";
            this.searchByTicketNrButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.searchByTicketNrButton.UseVisualStyleBackColor = true;
            // 
            // searchByNameButton
            // 
            this.searchByNameButton.AutoSize = true;
            this.searchByNameButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchByNameButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.searchByNameButton.Image = global::Vallalia.StammdatenUI.Resources.ZoomHS;
            this.searchByNameButton.Location = new System.Drawing.Point(452, 0);
            this.searchByNameButton.Name = "searchByNameButton";
            this.searchByNameButton.Size = new System.Drawing.Size(143, 23);
            this.searchByNameButton.TabIndex = 4;
            this.searchByNameButton.Text = "Name/Adresscode (F4)";
            this.searchByNameButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.searchByNameButton.UseVisualStyleBackColor = true;
            // 
            // searchByKdNrButton
            // 
            this.searchByKdNrButton.AutoSize = true;
            this.searchByKdNrButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchByKdNrButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.searchByKdNrButton.Image = global::Vallalia.StammdatenUI.Resources.ZoomHS;
            this.searchByKdNrButton.Location = new System.Drawing.Point(324, 0);
            this.searchByKdNrButton.Name = "searchByKdNrButton";
            this.searchByKdNrButton.Size = new System.Drawing.Size(128, 23);
            this.searchByKdNrButton.TabIndex = 3;
            this.searchByKdNrButton.Text = "Kundennummer (F3)";
            this.searchByKdNrButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.searchByKdNrButton.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-3, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "&Suchen nach:";
            // 
            // searchTextBox
            // 
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.Location = new System.Drawing.Point(77, 2);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(114, 20);
            this.searchTextBox.TabIndex = 1;
            this.searchTextBox.Text = "+49(1234)555-0";
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            this.searchTextBox.Enter += new System.EventHandler(this.searchTextBox_Enter);
            this.searchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchTextBox_KeyPress);
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
            this.searchTextBox.Leave += new System.EventHandler(this.searchTextBox_Leave);
            // 
            // searchByPhoneButton
            // 
            this.searchByPhoneButton.AutoSize = true;
            this.searchByPhoneButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchByPhoneButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.searchByPhoneButton.Image = global::Vallalia.StammdatenUI.Resources.ZoomHS;
            this.searchByPhoneButton.Location = new System.Drawing.Point(197, 0);
            this.searchByPhoneButton.Name = "searchByPhoneButton";
            this.searchByPhoneButton.Size = new System.Drawing.Size(127, 23);
            this.searchByPhoneButton.TabIndex = 2;
            this.searchByPhoneButton.Text = "Telefonnummer (F2)";
            this.searchByPhoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.searchByPhoneButton.UseVisualStyleBackColor = true;
            // 
            // SearchAdrControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.searchByPhoneButton);
            this.Controls.Add(this.searchByKdNrButton);
            this.Controls.Add(this.searchByNameButton);
            this.Controls.Add(this.searchByTicketNrButton);
            this.Name = "SearchAdrControl";
            this.Size = new System.Drawing.Size(716, 23);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
