namespace Vallalia.Kanzlei.Text20
{
    partial class ReweVorlagenTxtEditorControl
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
            if (disposing)
            {
                this.RemoveBindings();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.basePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.bezeichnungTxt = new System.Windows.Forms.TextBox();
            this.bezeichnungLb = new System.Windows.Forms.Label();
            this.txt = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
            this.buttonBar = new Vallalia.Kanzlei.Text20.ButtonBar20();
            this.txtContextMenuStrip = new Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20();
            this.horzRulerBar = new Vallalia.Kanzlei.Text20.RulerBar20();
            this.statusbar = new Vallalia.Kanzlei.Text20.StatusBar20();
            this.vertRulerBar = new Vallalia.Kanzlei.Text20.RulerBar20();
            this.bausteinePanel = new System.Windows.Forms.Panel();
            this.bausteineControl = new Vallalia.Kanzlei.Text20.BausteineControl20();
            this.txtMenuStrip = new Vallalia.Kanzlei.Text20.MainMenu20();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.basePanel.SuspendLayout();
            this.bausteinePanel.SuspendLayout();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editorBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // basePanel
            // 
            this.basePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.basePanel.Controls.Add(this.bezeichnungTxt);
            this.basePanel.Controls.Add(this.bezeichnungLb);
            this.basePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.basePanel.Location = new System.Drawing.Point(0, 24);
            this.basePanel.Name = "basePanel";
            this.basePanel.Size = new System.Drawing.Size(865, 56);
            this.basePanel.TabIndex = 1;
            // 
            // bezeichnungTxt
            // 
            this.bezeichnungTxt.Location = new System.Drawing.Point(81, 4);
            this.bezeichnungTxt.MaxLength = 50;
            this.bezeichnungTxt.Name = "bezeichnungTxt";
            this.bezeichnungTxt.Size = new System.Drawing.Size(420, 20);
            this.bezeichnungTxt.TabIndex = 1;
            // 
            // bezeichnungLb
            // 
            this.bezeichnungLb.AutoSize = true;
            this.bezeichnungLb.Location = new System.Drawing.Point(4, 7);
            this.bezeichnungLb.Name = "bezeichnungLb";
            this.bezeichnungLb.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLb.TabIndex = 0;
            this.bezeichnungLb.Text = "Bezeichnung";
            // 
            // txt
            // 
            this.txt.ButtonBar = this.buttonBar;
            this.txt.ContextMenuStrip = this.txtContextMenuStrip;
            this.txt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt.Location = new System.Drawing.Point(244, 139);
            this.txt.Name = "txt";
            this.txt.RulerBar = this.horzRulerBar;
            this.txt.Size = new System.Drawing.Size(621, 320);
            this.txt.StatusBar = this.statusbar;
            this.txt.TabIndex = 2;
            this.txt.Text = "label1";
            this.txt.TextFieldsDeleteable = true;
            this.txt.VerticalRulerBar = this.vertRulerBar;
            // 
            // buttonBar
            // 
            this.buttonBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonBar.Location = new System.Drawing.Point(219, 80);
            this.buttonBar.Name = "buttonBar";
            this.buttonBar.Size = new System.Drawing.Size(646, 34);
            this.buttonBar.TabIndex = 5;
            this.buttonBar.Text = "label4";
            // 
            // txtContextMenuStrip
            // 
            this.txtContextMenuStrip.Name = "contextMenuStrip1";
            this.txtContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            this.txtContextMenuStrip.TextControl = this.txt;
            // 
            // horzRulerBar
            // 
            this.horzRulerBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.horzRulerBar.Location = new System.Drawing.Point(219, 114);
            this.horzRulerBar.Name = "horzRulerBar";
            this.horzRulerBar.Size = new System.Drawing.Size(646, 25);
            this.horzRulerBar.TabIndex = 4;
            this.horzRulerBar.Text = "label3";
            // 
            // statusbar
            // 
            this.statusbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusbar.Location = new System.Drawing.Point(219, 459);
            this.statusbar.Name = "statusbar";
            this.statusbar.Size = new System.Drawing.Size(646, 24);
            this.statusbar.TabIndex = 6;
            this.statusbar.Text = "label5";
            // 
            // vertRulerBar
            // 
            this.vertRulerBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.vertRulerBar.Location = new System.Drawing.Point(219, 139);
            this.vertRulerBar.Name = "vertRulerBar";
            this.vertRulerBar.Size = new System.Drawing.Size(25, 320);
            this.vertRulerBar.TabIndex = 3;
            this.vertRulerBar.Text = "label2";
            // 
            // bausteinePanel
            // 
            this.bausteinePanel.Controls.Add(this.bausteineControl);
            this.bausteinePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.bausteinePanel.Location = new System.Drawing.Point(0, 80);
            this.bausteinePanel.Name = "bausteinePanel";
            this.bausteinePanel.Size = new System.Drawing.Size(216, 403);
            this.bausteinePanel.TabIndex = 7;
            // 
            // bausteineControl
            // 
            this.bausteineControl.AutoSize = true;
            this.bausteineControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bausteineControl.VallaliaTextControl20 = this.txt;
            this.bausteineControl.Location = new System.Drawing.Point(0, 0);
            this.bausteineControl.MinimumSize = new System.Drawing.Size(100, 200);
            this.bausteineControl.Name = "bausteineControl";
            this.bausteineControl.Size = new System.Drawing.Size(216, 403);
            this.bausteineControl.TabIndex = 10;
            this.bausteineControl.BeforBausteinEditableShowed += new System.EventHandler<Vallalia.Kanzlei.Text.BeforeBausteinEditableBaseShowedEventArgs>(this.bausteineControl_BeforBausteinEditableShowed);
            // 
            // txtMenuStrip
            // 
            this.txtMenuStrip.Location = new System.Drawing.Point(144, 0);
            this.txtMenuStrip.Name = "txtMenuStrip";
            this.txtMenuStrip.Size = new System.Drawing.Size(216, 24);
            this.txtMenuStrip.TabIndex = 0;
            this.txtMenuStrip.Text = "menuStrip1";
            this.txtMenuStrip.TextControl = this.txt;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(216, 80);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 403);
            this.splitter1.TabIndex = 8;
            this.splitter1.TabStop = false;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileStripMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(865, 24);
            this.menuStrip.TabIndex = 9;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileStripMenu
            // 
            this.fileStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pageSetupStripMenu});
            this.fileStripMenu.Name = "fileStripMenu";
            this.fileStripMenu.Size = new System.Drawing.Size(46, 20);
            this.fileStripMenu.Text = "Datei";
            // 
            // pageSetupStripMenu
            // 
            this.pageSetupStripMenu.Name = "pageSetupStripMenu";
            this.pageSetupStripMenu.Size = new System.Drawing.Size(155, 22);
            this.pageSetupStripMenu.Text = "Seite einrichten";
            this.pageSetupStripMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pageSetupStripMenu.Click += new System.EventHandler(this.pageSetupStripMenu_Click);
            // 
            // editorBindingSource
            // 
            this.editorBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReweVorlagen);
            // 
            // ReweVorlagenTxtEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtMenuStrip);
            this.Controls.Add(this.txt);
            this.Controls.Add(this.vertRulerBar);
            this.Controls.Add(this.horzRulerBar);
            this.Controls.Add(this.statusbar);
            this.Controls.Add(this.buttonBar);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.bausteinePanel);
            this.Controls.Add(this.basePanel);
            this.Controls.Add(this.menuStrip);
            this.Name = "ReweVorlagenTxtEditorControl";
            this.Size = new System.Drawing.Size(865, 483);
            this.basePanel.ResumeLayout(false);
            this.basePanel.PerformLayout();
            this.bausteinePanel.ResumeLayout(false);
            this.bausteinePanel.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editorBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Common.Controls.VisualStylePanel basePanel;
        private System.Windows.Forms.TextBox bezeichnungTxt;
        private System.Windows.Forms.Label bezeichnungLb;
        private VallaliaTextControl20 txt;
        private RulerBar20 vertRulerBar;
        private RulerBar20 horzRulerBar;
        private ButtonBar20 buttonBar;
        private StatusBar20 statusbar;
        private System.Windows.Forms.BindingSource editorBindingSource;
        private System.Windows.Forms.Panel bausteinePanel;
        private System.Windows.Forms.Splitter splitter1;
        private MainMenu20 txtMenuStrip;
        private VallaliaTextContextMenu20 txtContextMenuStrip;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileStripMenu;
        private BausteineControl20 bausteineControl;
        private System.Windows.Forms.ToolStripMenuItem pageSetupStripMenu;
    }
}
