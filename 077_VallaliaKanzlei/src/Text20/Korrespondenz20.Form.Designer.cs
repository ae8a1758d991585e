namespace Vallalia.Kanzlei.Text20
{
	partial class Korrespondenz20Form
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private MainMenu20 txtMainMenu;
        private VallaliaTextControl20 vallaliaTextControl;
        private Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20 vallaliaTextContextMenu;
        private Vallalia.Common.Controls.MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private Vallalia.Kanzlei.Text20.RulerBar20 rulerBar;
        private System.Windows.Forms.ToolStripMenuItem beendenMenu;
        private System.Windows.Forms.ToolStripMenuItem speichernMenu;
        private Vallalia.Kanzlei.Text20.ButtonBar20 buttonBar;
        private System.Windows.Forms.ToolStripMenuItem pageSettingsMenu;
        private System.Windows.Forms.ToolStripMenuItem printMenu;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator speichernStripSeparator;
		private Vallalia.Common.Controls.ToolStripEx saveToolStripEx;
		private System.Windows.Forms.ToolStripSplitButton saveAsSplitButton;
		private System.Windows.Forms.ToolStripMenuItem saveAsPdfMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsRtfMenuItem;
		private System.Windows.Forms.ToolStripSplitButton saveMandSplitButton;
		private System.Windows.Forms.ToolStripMenuItem saveMandPdfMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveMandRtfMenuItem;
		private System.Windows.Forms.ToolStripSplitButton mailSplitButton;
		private System.Windows.Forms.ToolStripMenuItem mailPdfMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mailRtfMenuItem;

		#region Von Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuStrip = new Vallalia.Common.Controls.MenuStripEx();
			this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.speichernMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.speichernStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.pageSettingsMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.printMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.beendenMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.rulerBar = new Vallalia.Kanzlei.Text20.RulerBar20();
			this.buttonBar = new Vallalia.Kanzlei.Text20.ButtonBar20();
			this.vallaliaTextControl = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
			this.vallaliaTextContextMenu = new Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20();
			this.txtMainMenu = new Vallalia.Kanzlei.Text20.MainMenu20();
			this.saveToolStripEx = new Vallalia.Common.Controls.ToolStripEx();
			this.saveAsSplitButton = new System.Windows.Forms.ToolStripSplitButton();
			this.saveAsPdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsRtfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveMandSplitButton = new System.Windows.Forms.ToolStripSplitButton();
			this.saveMandPdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveMandRtfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mailSplitButton = new System.Windows.Forms.ToolStripSplitButton();
			this.mailPdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mailRtfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip.SuspendLayout();
			this.saveToolStripEx.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(706, 24);
			this.menuStrip.TabIndex = 3;
			this.menuStrip.Text = "menuStrip1";
			// 
			// dateiToolStripMenuItem
			// 
			this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.speichernMenu,
            this.speichernStripSeparator,
            this.pageSettingsMenu,
            this.printMenu,
            this.toolStripSeparator2,
            this.beendenMenu});
			this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
			this.dateiToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
			this.dateiToolStripMenuItem.Text = "Datei";
			// 
			// speichernMenu
			// 
			this.speichernMenu.Image = global::Vallalia.Kanzlei.Properties.Resources.saveHS;
			this.speichernMenu.Name = "speichernMenu";
			this.speichernMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.speichernMenu.Size = new System.Drawing.Size(166, 22);
			this.speichernMenu.Text = "Speichern";
			this.speichernMenu.Click += new System.EventHandler(this.speichernMenu_Click);
			// 
			// speichernStripSeparator
			// 
			this.speichernStripSeparator.Name = "speichernStripSeparator";
			this.speichernStripSeparator.Size = new System.Drawing.Size(163, 6);
			// 
			// pageSettingsMenu
			// 
			this.pageSettingsMenu.Name = "pageSettingsMenu";
			this.pageSettingsMenu.Size = new System.Drawing.Size(166, 22);
			this.pageSettingsMenu.Text = "Seite einrichten...";
			this.pageSettingsMenu.Click += new System.EventHandler(this.pageSettingsMenu_Click);
			// 
			// printMenu
			// 
			this.printMenu.Name = "printMenu";
			this.printMenu.Size = new System.Drawing.Size(166, 22);
			this.printMenu.Text = "Drucken...";
			this.printMenu.Click += new System.EventHandler(this.printMenu_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(163, 6);
			// 
			// beendenMenu
			// 
			this.beendenMenu.Name = "beendenMenu";
			this.beendenMenu.Size = new System.Drawing.Size(166, 22);
			this.beendenMenu.Text = "Beenden";
			this.beendenMenu.Click += new System.EventHandler(this.beendenMenu_Click);
			// 
			// rulerBar
			// 
			this.rulerBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.rulerBar.Location = new System.Drawing.Point(0, 77);
			this.rulerBar.Name = "rulerBar";
			this.rulerBar.Size = new System.Drawing.Size(706, 25);
			this.rulerBar.TabIndex = 4;
			this.rulerBar.Text = "rulerBar1";
			// 
			// buttonBar
			// 
			this.buttonBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonBar.Location = new System.Drawing.Point(0, 49);
			this.buttonBar.Name = "buttonBar";
			this.buttonBar.Size = new System.Drawing.Size(706, 28);
			this.buttonBar.TabIndex = 5;
			this.buttonBar.Text = "buttonBar1";
			// 
			// vallaliaTextControl
			// 
			this.vallaliaTextControl.ContextMenuStrip = this.vallaliaTextContextMenu;
			this.vallaliaTextControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vallaliaTextControl.Location = new System.Drawing.Point(0, 102);
			this.vallaliaTextControl.Name = "vallaliaTextControl";
			this.vallaliaTextControl.Size = new System.Drawing.Size(706, 277);
			this.vallaliaTextControl.SpellCheckerEnabled = true;
			this.vallaliaTextControl.TabIndex = 1;
			this.vallaliaTextControl.Text = "vallaliaTextControl1";
			this.vallaliaTextControl.TextFieldsDeleteable = true;
			this.vallaliaTextControl.Changed += new System.EventHandler(this.vallaliaTextControl_Changed);
			this.vallaliaTextControl.BeforeRebuildTargetArea += new System.EventHandler<Vallalia.Kanzlei.Text20.BeforeRebuildTargetAreaEventArgs>(this.vallaliaTextControl_BeforeRebuildTargetArea);
			// 
			// vallaliaTextContextMenu
			// 
			this.vallaliaTextContextMenu.Name = "vallaliaTextContextMenu";
			this.vallaliaTextContextMenu.Size = new System.Drawing.Size(61, 4);
			this.vallaliaTextContextMenu.TextControl = this.vallaliaTextControl;
			// 
			// txtMainMenu
			// 
			this.txtMainMenu.Location = new System.Drawing.Point(245, 0);
			this.txtMainMenu.MinimumSize = new System.Drawing.Size(500, 0);
			this.txtMainMenu.Name = "txtMainMenu";
			this.txtMainMenu.Size = new System.Drawing.Size(500, 24);
			this.txtMainMenu.TabIndex = 0;
			this.txtMainMenu.TextControl = this.vallaliaTextControl;
			// 
			// saveToolStripEx
			// 
			this.saveToolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.saveToolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsSplitButton,
            this.saveMandSplitButton,
            this.mailSplitButton});
			this.saveToolStripEx.Location = new System.Drawing.Point(0, 24);
			this.saveToolStripEx.Name = "saveToolStripEx";
			this.saveToolStripEx.Padding = new System.Windows.Forms.Padding(3, 0, 1, 0);
			this.saveToolStripEx.Size = new System.Drawing.Size(706, 25);
			this.saveToolStripEx.TabIndex = 6;
			this.saveToolStripEx.Text = "toolStripEx1";
			// 
			// saveAsSplitButton
			// 
			this.saveAsSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsPdfMenuItem,
            this.saveAsRtfMenuItem});
			this.saveAsSplitButton.Image = global::Vallalia.Kanzlei.Properties.Resources.saveHS;
			this.saveAsSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveAsSplitButton.Name = "saveAsSplitButton";
			this.saveAsSplitButton.Size = new System.Drawing.Size(122, 22);
			this.saveAsSplitButton.Text = "Speichern unter";
			this.saveAsSplitButton.ButtonClick += new System.EventHandler(this.speichernPdfMenuItem_Click);
			// 
			// saveAsPdfMenuItem
			// 
			this.saveAsPdfMenuItem.Name = "saveAsPdfMenuItem";
			this.saveAsPdfMenuItem.Size = new System.Drawing.Size(152, 22);
			this.saveAsPdfMenuItem.Text = "als PDF...";
			this.saveAsPdfMenuItem.Click += new System.EventHandler(this.speichernPdfMenuItem_Click);
			// 
			// saveAsRtfMenuItem
			// 
			this.saveAsRtfMenuItem.Name = "saveAsRtfMenuItem";
			this.saveAsRtfMenuItem.Size = new System.Drawing.Size(152, 22);
			this.saveAsRtfMenuItem.Text = "als RTF...";
			this.saveAsRtfMenuItem.Click += new System.EventHandler(this.speichernRtfMenu_Click);
			// 
			// saveMandSplitButton
			// 
			this.saveMandSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveMandPdfMenuItem,
            this.saveMandRtfMenuItem});
			this.saveMandSplitButton.Image = global::Vallalia.Kanzlei.Properties.Resources.vallaliaMandant;
			this.saveMandSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveMandSplitButton.Name = "saveMandSplitButton";
			this.saveMandSplitButton.Size = new System.Drawing.Size(183, 22);
			this.saveMandSplitButton.Text = "Speichern in vallalia.mandant";
			this.saveMandSplitButton.ButtonClick += new System.EventHandler(this.speichernPdfMandMenuItem_Click);
			// 
			// saveMandPdfMenuItem
			// 
			this.saveMandPdfMenuItem.Name = "saveMandPdfMenuItem";
			this.saveMandPdfMenuItem.Size = new System.Drawing.Size(112, 22);
			this.saveMandPdfMenuItem.Text = "als PDF";
			this.saveMandPdfMenuItem.Click += new System.EventHandler(this.speichernPdfMandMenuItem_Click);
			// 
			// saveMandRtfMenuItem
			// 
			this.saveMandRtfMenuItem.Name = "saveMandRtfMenuItem";
			this.saveMandRtfMenuItem.Size = new System.Drawing.Size(112, 22);
			this.saveMandRtfMenuItem.Text = "als RTF";
			this.saveMandRtfMenuItem.Click += new System.EventHandler(this.speichernRtfMandMenuItem_Click);
			// 
			// mailSplitButton
			// 
			this.mailSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mailPdfMenuItem,
            this.mailRtfMenuItem});
			this.mailSplitButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Send;
			this.mailSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mailSplitButton.Name = "mailSplitButton";
			this.mailSplitButton.Size = new System.Drawing.Size(130, 22);
			this.mailSplitButton.Text = "E-Mail versenden";
			this.mailSplitButton.ButtonClick += new System.EventHandler(this.pdfMailMenuItem_Click);
			// 
			// mailPdfMenuItem
			// 
			this.mailPdfMenuItem.Name = "mailPdfMenuItem";
			this.mailPdfMenuItem.Size = new System.Drawing.Size(121, 22);
			this.mailPdfMenuItem.Text = "als PDF...";
			this.mailPdfMenuItem.Click += new System.EventHandler(this.pdfMailMenuItem_Click);
			// 
			// mailRtfMenuItem
			// 
			this.mailRtfMenuItem.Name = "mailRtfMenuItem";
			this.mailRtfMenuItem.Size = new System.Drawing.Size(121, 22);
			this.mailRtfMenuItem.Text = "als RTF...";
			this.mailRtfMenuItem.Click += new System.EventHandler(this.rtfMailMenuItem_Click);
			// 
			// Korrespondenz20Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(706, 379);
			this.Controls.Add(this.vallaliaTextControl);
			this.Controls.Add(this.rulerBar);
			this.Controls.Add(this.buttonBar);
			this.Controls.Add(this.saveToolStripEx);
			this.Controls.Add(this.txtMainMenu);
			this.Controls.Add(this.menuStrip);
			this.InitializeSize = true;
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "Korrespondenz20Form";
			this.Text = "vallalia.Textverarbeitung";
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.saveToolStripEx.ResumeLayout(false);
			this.saveToolStripEx.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
