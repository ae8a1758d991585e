namespace Vallalia.FakturaLib.Dialogs
{
    partial class ArtikelstammDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
            artikelHiddenTabsTabControl = new Component.HiddenTabsTabControl();
            artikelsearchTabPage = new System.Windows.Forms.TabPage();
            artikelListControl = new Controls.ArtikelListControl();
            editArtikelTabPage = new System.Windows.Forms.TabPage();
            editArtikelControl = new Controls.EditArtikelControl();
            editKundeToolStrip = new System.Windows.Forms.ToolStrip();
            backArtikelToolStripButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            saveArtikelToolStripButton = new System.Windows.Forms.ToolStripButton();
            editArtikelgruppeTabPage = new System.Windows.Forms.TabPage();
            editArtikelgruppeControl = new Controls.EditArtikelgruppeControl();
            editArtikelgruppeToolStrip = new System.Windows.Forms.ToolStrip();
            backArtikelgruppeToolStripButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            saveArtikelgruppeToolStripButton = new System.Windows.Forms.ToolStripButton();
            artikelHiddenTabsTabControl.SuspendLayout();
            artikelsearchTabPage.SuspendLayout();
            editArtikelTabPage.SuspendLayout();
            editKundeToolStrip.SuspendLayout();
            editArtikelgruppeTabPage.SuspendLayout();
            editArtikelgruppeToolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // artikelHiddenTabsTabControl
            // 
            artikelHiddenTabsTabControl.Controls.Add(artikelsearchTabPage);
            artikelHiddenTabsTabControl.Controls.Add(editArtikelTabPage);
            artikelHiddenTabsTabControl.Controls.Add(editArtikelgruppeTabPage);
            artikelHiddenTabsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            artikelHiddenTabsTabControl.Location = new System.Drawing.Point(0, 0);
            artikelHiddenTabsTabControl.Name = "artikelHiddenTabsTabControl";
            artikelHiddenTabsTabControl.SelectedIndex = 0;
            artikelHiddenTabsTabControl.Size = new System.Drawing.Size(613, 407);
            artikelHiddenTabsTabControl.TabIndex = 3;
            // 
            // artikelsearchTabPage
            // 
            artikelsearchTabPage.Controls.Add(artikelListControl);
            artikelsearchTabPage.Location = new System.Drawing.Point(4, 22);
            artikelsearchTabPage.Name = "artikelsearchTabPage";
            artikelsearchTabPage.Padding = new System.Windows.Forms.Padding(3);
            artikelsearchTabPage.Size = new System.Drawing.Size(605, 381);
            artikelsearchTabPage.TabIndex = 0;
            artikelsearchTabPage.Text = "[Artikelsuche]";
            artikelsearchTabPage.UseVisualStyleBackColor = true;
            // 
            // artikelListControl
            // 
            artikelListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            artikelListControl.Location = new System.Drawing.Point(3, 3);
            artikelListControl.Name = "artikelListControl";
            artikelListControl.Size = new System.Drawing.Size(599, 375);
            artikelListControl.TabIndex = 0;
            artikelListControl.ConfirmSelection += artikelListControl_ConfirmSelection;
            artikelListControl.EditArtikel += artikelListControl_EditArtikel;
            artikelListControl.AddNewArtikel += artikelListControl_AddNewArtikel;
            artikelListControl.CopyArtikel += artikelListControl_CopyArtikel;
            artikelListControl.EditArtikelgruppe += artikelListControl_EditArtikelgruppe;
            artikelListControl.AddNewArtikelgruppe += artikelListControl_AddNewArtikelgruppe;
            // 
            // editArtikelTabPage
            // 
            editArtikelTabPage.Controls.Add(editArtikelControl);
            editArtikelTabPage.Controls.Add(editKundeToolStrip);
            editArtikelTabPage.Location = new System.Drawing.Point(4, 22);
            editArtikelTabPage.Name = "editArtikelTabPage";
            editArtikelTabPage.Padding = new System.Windows.Forms.Padding(3);
            editArtikelTabPage.Size = new System.Drawing.Size(605, 381);
            editArtikelTabPage.TabIndex = 1;
            editArtikelTabPage.Text = "[EditArtikel]";
            editArtikelTabPage.UseVisualStyleBackColor = true;
            // 
            // editArtikelControl
            // 
            editArtikelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            editArtikelControl.Location = new System.Drawing.Point(3, 28);
            editArtikelControl.Name = "editArtikelControl";
            editArtikelControl.Size = new System.Drawing.Size(599, 350);
            editArtikelControl.TabIndex = 3;
            // 
            // editKundeToolStrip
            // 
            editKundeToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            editKundeToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { backArtikelToolStripButton, toolStripSeparator1, saveArtikelToolStripButton });
            editKundeToolStrip.Location = new System.Drawing.Point(3, 3);
            editKundeToolStrip.Name = "editKundeToolStrip";
            editKundeToolStrip.Size = new System.Drawing.Size(599, 25);
            editKundeToolStrip.TabIndex = 2;
            editKundeToolStrip.Text = "toolStrip1";
            // 
            // backArtikelToolStripButton
            // 
            backArtikelToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.NavBack;
            backArtikelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            backArtikelToolStripButton.Name = "backArtikelToolStripButton";
            backArtikelToolStripButton.Size = new System.Drawing.Size(151, 22);
            backArtikelToolStripButton.Text = "Zurück zur Artikelsuche";
            backArtikelToolStripButton.Click += backArtikelToolStripButton_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // saveArtikelToolStripButton
            // 
            saveArtikelToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            saveArtikelToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.saveHS;
            saveArtikelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            saveArtikelToolStripButton.Name = "saveArtikelToolStripButton";
            saveArtikelToolStripButton.Size = new System.Drawing.Size(23, 22);
            saveArtikelToolStripButton.Text = "Artikel speichern";
            saveArtikelToolStripButton.Click += saveArtikelToolStripButton_Click;
            // 
            // editArtikelgruppeTabPage
            // 
            editArtikelgruppeTabPage.Controls.Add(editArtikelgruppeControl);
            editArtikelgruppeTabPage.Controls.Add(editArtikelgruppeToolStrip);
            editArtikelgruppeTabPage.Location = new System.Drawing.Point(4, 22);
            editArtikelgruppeTabPage.Name = "editArtikelgruppeTabPage";
            editArtikelgruppeTabPage.Padding = new System.Windows.Forms.Padding(3);
            editArtikelgruppeTabPage.Size = new System.Drawing.Size(605, 381);
            editArtikelgruppeTabPage.TabIndex = 2;
            editArtikelgruppeTabPage.Text = "[EditGruppe]";
            editArtikelgruppeTabPage.UseVisualStyleBackColor = true;
            // 
            // editArtikelgruppeControl
            // 
            editArtikelgruppeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            editArtikelgruppeControl.Location = new System.Drawing.Point(3, 28);
            editArtikelgruppeControl.Name = "editArtikelgruppeControl";
            editArtikelgruppeControl.Size = new System.Drawing.Size(599, 350);
            editArtikelgruppeControl.TabIndex = 4;
            // 
            // editArtikelgruppeToolStrip
            // 
            editArtikelgruppeToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            editArtikelgruppeToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { backArtikelgruppeToolStripButton, toolStripSeparator2, saveArtikelgruppeToolStripButton });
            editArtikelgruppeToolStrip.Location = new System.Drawing.Point(3, 3);
            editArtikelgruppeToolStrip.Name = "editArtikelgruppeToolStrip";
            editArtikelgruppeToolStrip.Size = new System.Drawing.Size(599, 25);
            editArtikelgruppeToolStrip.TabIndex = 3;
            editArtikelgruppeToolStrip.Text = "toolStrip1";
            // 
            // backArtikelgruppeToolStripButton
            // 
            backArtikelgruppeToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.NavBack;
            backArtikelgruppeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            backArtikelgruppeToolStripButton.Name = "backArtikelgruppeToolStripButton";
            backArtikelgruppeToolStripButton.Size = new System.Drawing.Size(151, 22);
            backArtikelgruppeToolStripButton.Text = "Zurück zur Artikelsuche";
            backArtikelgruppeToolStripButton.Click += backArtikelgruppeToolStripButton_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // saveArtikelgruppeToolStripButton
            // 
            saveArtikelgruppeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            saveArtikelgruppeToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.saveHS;
            saveArtikelgruppeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            saveArtikelgruppeToolStripButton.Name = "saveArtikelgruppeToolStripButton";
            saveArtikelgruppeToolStripButton.Size = new System.Drawing.Size(23, 22);
            saveArtikelgruppeToolStripButton.Text = "Artikelgruppe speichern";
            saveArtikelgruppeToolStripButton.Click += saveArtikelgruppeToolStripButton_Click;
            // 
            // ArtikelstammDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(613, 407);
            Controls.Add(artikelHiddenTabsTabControl);
            MinimumSize = new System.Drawing.Size(550, 350);
            Name = "ArtikelstammDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Artikelstammdaten";
            HelpRequested += ArtikelstammDialog_HelpRequested;
            artikelHiddenTabsTabControl.ResumeLayout(false);
            artikelsearchTabPage.ResumeLayout(false);
            editArtikelTabPage.ResumeLayout(false);
            editArtikelTabPage.PerformLayout();
            editKundeToolStrip.ResumeLayout(false);
            editKundeToolStrip.PerformLayout();
            editArtikelgruppeTabPage.ResumeLayout(false);
            editArtikelgruppeTabPage.PerformLayout();
            editArtikelgruppeToolStrip.ResumeLayout(false);
            editArtikelgruppeToolStrip.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private Component.HiddenTabsTabControl artikelHiddenTabsTabControl;
        private System.Windows.Forms.TabPage artikelsearchTabPage;
        private System.Windows.Forms.TabPage editArtikelTabPage;
        private System.Windows.Forms.ToolStrip editKundeToolStrip;
        private System.Windows.Forms.ToolStripButton backArtikelToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton saveArtikelToolStripButton;
        private Controls.ArtikelListControl artikelListControl;
        private Controls.EditArtikelControl editArtikelControl;
        private System.Windows.Forms.TabPage editArtikelgruppeTabPage;
        private System.Windows.Forms.ToolStrip editArtikelgruppeToolStrip;
        private System.Windows.Forms.ToolStripButton backArtikelgruppeToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton saveArtikelgruppeToolStripButton;
        private Controls.EditArtikelgruppeControl editArtikelgruppeControl;
    }
}
