namespace Vallalia.Kanzlei.Scan.Extern
{
    internal partial class DocumentForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
            Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl2 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentForm));
            this.stapelScanControl = new StapelScanControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeDokMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.createMultiTiffMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.dateiMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ordnerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.beendenMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.bearbeitenMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
            this.contextMenuStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // stapelScanControl
            // 
            this.stapelScanControl.ContextMenuStrip = this.contextMenuStrip;
            this.stapelScanControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stapelScanControl.HeaderInformation = "Dokumente";
            this.stapelScanControl.IsAutoSelect = false;
            this.stapelScanControl.Location = new System.Drawing.Point(0, 24);
            this.stapelScanControl.Name = "stapelScanControl";
            this.stapelScanControl.Properties = null;
            this.stapelScanControl.Size = new System.Drawing.Size(987, 481);
            this.stapelScanControl.TabIndex = 1;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeDokMenu,
            this.toolStripSeparator2,
            this.createMultiTiffMenu});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.OwnerItem = this.bearbeitenMenu;
            this.contextMenuStrip.Size = new System.Drawing.Size(257, 54);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // removeDokMenu
            // 
            this.removeDokMenu.Name = "removeDokMenu";
            this.removeDokMenu.Size = new System.Drawing.Size(256, 22);
            this.removeDokMenu.Text = "Dokument entfernen";
            this.removeDokMenu.Click += new System.EventHandler(this.removeDokMenu_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(253, 6);
            // 
            // createMultiTiffMenu
            // 
            this.createMultiTiffMenu.Name = "createMultiTiffMenu";
            this.createMultiTiffMenu.Size = new System.Drawing.Size(256, 22);
            this.createMultiTiffMenu.Text = "Als ein Multi-Tiff Dokument erstellen";
            this.createMultiTiffMenu.Click += new System.EventHandler(this.createMultiTiffMenu_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiMenu,
            this.bearbeitenMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(987, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // dateiMenu
            // 
            this.dateiMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ordnerMenu,
            this.toolStripSeparator1,
            this.beendenMenu});
            this.dateiMenu.Name = "dateiMenu";
            this.dateiMenu.Size = new System.Drawing.Size(44, 20);
            this.dateiMenu.Text = "Datei";
            // 
            // ordnerMenu
            // 
            this.ordnerMenu.Name = "ordnerMenu";
            this.ordnerMenu.Size = new System.Drawing.Size(185, 22);
            this.ordnerMenu.Text = "Ordner auswählen...";
            this.ordnerMenu.Click += new System.EventHandler(this.ordnerMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
            // 
            // beendenMenu
            // 
            this.beendenMenu.Name = "beendenMenu";
            this.beendenMenu.Size = new System.Drawing.Size(185, 22);
            this.beendenMenu.Text = "Beenden";
            this.beendenMenu.Click += new System.EventHandler(this.beendenMenu_Click);
            // 
            // bearbeitenMenu
            // 
            this.bearbeitenMenu.DropDown = this.contextMenuStrip;
            this.bearbeitenMenu.Name = "bearbeitenMenu";
            this.bearbeitenMenu.Size = new System.Drawing.Size(71, 20);
            this.bearbeitenMenu.Text = "Bearbeiten";
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Wählen Sie den Ordner aus dessen Dokumente Sie reinladen möchten.";
            // 
            // dragDropManager
            // 
            dragCtrl1.Control = this.stapelScanControl;
            dragCtrl2.Control = null;
            this.dragDropManager.DragControls.Add(dragCtrl1);
            this.dragDropManager.DragControls.Add(dragCtrl2);
            this.dragDropManager.ParentControl = this;
            this.dragDropManager.DragDropCompleted += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DragDropCompletedEventArgs>(this.dragDropManager_DragDropCompleted);
            this.dragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.dragDropManager_StartDragDrop);
            // 
            // DocumentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(987, 505);
            this.Controls.Add(this.stapelScanControl);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "DocumentForm";
            this.Text = "Dokumentenstapel";
            this.contextMenuStrip.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private StapelScanControl stapelScanControl;
        private System.Windows.Forms.ToolStripMenuItem dateiMenu;
        private System.Windows.Forms.ToolStripMenuItem beendenMenu;
        private System.Windows.Forms.ToolStripMenuItem ordnerMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private Vallalia.ComponentModel.DragDropManager dragDropManager;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem createMultiTiffMenu;
        private System.Windows.Forms.ToolStripMenuItem removeDokMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem bearbeitenMenu;
    }
}
