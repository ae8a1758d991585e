namespace Vallalia.Rechnungswesen.KKE
{
    partial class KKEControl
    {
        private System.ComponentModel.IContainer components;
        private KKEEigenkapitalControl kkeEigenkapitalControl;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage eigenkapitalPage;
        private System.Windows.Forms.TabPage fremdkapitalPage;
        private KKEFremdkapitalControl kkeFremdkapitalControl;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem kontenStripMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem verteilungQuoteStripMenu;
        private System.Windows.Forms.ToolStripMenuItem importStammdatenStripMenu;
        private System.Windows.Forms.ToolStripMenuItem ergebnisverwendungStripMenu;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kkeEigenkapitalControl = new KKEEigenkapitalControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.kontenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.importStammdatenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ergebnisverwendungStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.verteilungQuoteStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.eigenkapitalPage = new System.Windows.Forms.TabPage();
            this.fremdkapitalPage = new System.Windows.Forms.TabPage();
            this.kkeFremdkapitalControl = new KKEFremdkapitalControl();
            this.contextMenuStrip.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.eigenkapitalPage.SuspendLayout();
            this.fremdkapitalPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // kkeEigenkapitalControl
            // 
            this.kkeEigenkapitalControl.ContextMenuStrip = this.contextMenuStrip;
            this.kkeEigenkapitalControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kkeEigenkapitalControl.Location = new System.Drawing.Point(3, 3);
            this.kkeEigenkapitalControl.Name = "kkeEigenkapitalControl";
            this.kkeEigenkapitalControl.Size = new System.Drawing.Size(601, 343);
            this.kkeEigenkapitalControl.TabIndex = 0;
            this.kkeEigenkapitalControl.SelectionChanged += new System.EventHandler(this.kkeEigenkapitalControl_SelectionChanged);
            this.kkeEigenkapitalControl.UserEdit += new System.EventHandler(this.kkeEigenkapitalControl_UserEdit);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kontenStripMenu,
            this.importStammdatenStripMenu,
            this.ergebnisverwendungStripMenu,
            this.toolStripSeparator1,
            this.verteilungQuoteStripMenu});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(272, 120);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // kontenStripMenu
            // 
            this.kontenStripMenu.Name = "kontenStripMenu";
            this.kontenStripMenu.Size = new System.Drawing.Size(271, 22);
            this.kontenStripMenu.Text = "Kontenzuordnung";
            this.kontenStripMenu.Click += new System.EventHandler(this.kontenStripMenu_Click);
            // 
            // importStammdatenStripMenu
            // 
            this.importStammdatenStripMenu.Name = "importStammdatenStripMenu";
            this.importStammdatenStripMenu.Size = new System.Drawing.Size(271, 22);
            this.importStammdatenStripMenu.Text = "Übernahme aus Stammdaten";
            this.importStammdatenStripMenu.Click += new System.EventHandler(this.importStammdatenStripMenu_Click);
            // 
            // ergebnisverwendungStripMenu
            // 
            this.ergebnisverwendungStripMenu.Name = "ergebnisverwendungStripMenu";
            this.ergebnisverwendungStripMenu.Size = new System.Drawing.Size(271, 22);
            this.ergebnisverwendungStripMenu.Text = "Übernahme aus Ergebnisverwendung";
            this.ergebnisverwendungStripMenu.Click += new System.EventHandler(this.ergebnisverwendungStripMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(268, 6);
            // 
            // verteilungQuoteStripMenu
            // 
            this.verteilungQuoteStripMenu.Name = "verteilungQuoteStripMenu";
            this.verteilungQuoteStripMenu.Size = new System.Drawing.Size(271, 22);
            this.verteilungQuoteStripMenu.Text = "Verteilung laut Quote";
            this.verteilungQuoteStripMenu.Click += new System.EventHandler(this.verteilungQuoteStripMenu_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.eigenkapitalPage);
            this.tabControl.Controls.Add(this.fremdkapitalPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(615, 375);
            this.tabControl.TabIndex = 1;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // eigenkapitalPage
            // 
            this.eigenkapitalPage.BackColor = System.Drawing.Color.White;
            this.eigenkapitalPage.Controls.Add(this.kkeEigenkapitalControl);
            this.eigenkapitalPage.ForeColor = System.Drawing.Color.Black;
            this.eigenkapitalPage.Location = new System.Drawing.Point(4, 22);
            this.eigenkapitalPage.Name = "eigenkapitalPage";
            this.eigenkapitalPage.Padding = new System.Windows.Forms.Padding(3);
            this.eigenkapitalPage.Size = new System.Drawing.Size(607, 349);
            this.eigenkapitalPage.TabIndex = 0;
            this.eigenkapitalPage.Text = "Eigenkapital";
            // 
            // fremdkapitalPage
            // 
            this.fremdkapitalPage.BackColor = System.Drawing.Color.White;
            this.fremdkapitalPage.Controls.Add(this.kkeFremdkapitalControl);
            this.fremdkapitalPage.ForeColor = System.Drawing.Color.Black;
            this.fremdkapitalPage.Location = new System.Drawing.Point(4, 22);
            this.fremdkapitalPage.Name = "fremdkapitalPage";
            this.fremdkapitalPage.Padding = new System.Windows.Forms.Padding(3);
            this.fremdkapitalPage.Size = new System.Drawing.Size(607, 349);
            this.fremdkapitalPage.TabIndex = 1;
            this.fremdkapitalPage.Text = "Fremdkapital";
            // 
            // kkeFremdkapitalControl
            // 
            this.kkeFremdkapitalControl.ContextMenuStrip = this.contextMenuStrip;
            this.kkeFremdkapitalControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kkeFremdkapitalControl.Location = new System.Drawing.Point(3, 3);
            this.kkeFremdkapitalControl.Name = "kkeFremdkapitalControl";
            this.kkeFremdkapitalControl.Size = new System.Drawing.Size(601, 343);
            this.kkeFremdkapitalControl.TabIndex = 0;
            this.kkeFremdkapitalControl.SelectionChanged += new System.EventHandler(this.kkeFremdkapitalControl_SelectionChanged);
            this.kkeFremdkapitalControl.UserEdit += new System.EventHandler(this.kkeFremdkapitalControl_UserEdit);
            // 
            // KKEControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "KKEControl";
            this.Size = new System.Drawing.Size(615, 375);
            this.contextMenuStrip.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.eigenkapitalPage.ResumeLayout(false);
            this.fremdkapitalPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
