namespace Vallalia.AspClient
{
    partial class AppsControl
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
            this.lvAnwendungen = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.statusPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.errorVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.errorLabel = new System.Windows.Forms.Label();
            this.reloadAppsButton = new System.Windows.Forms.Button();
            this.showLicenceExceptionButton = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.distancePanel = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.errorVisualStylePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // lvAnwendungen
            // 
            this.lvAnwendungen.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvAnwendungen.BackColor = System.Drawing.Color.White;
            this.lvAnwendungen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvAnwendungen.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvAnwendungen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAnwendungen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.lvAnwendungen.FullRowSelect = true;
            this.lvAnwendungen.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAnwendungen.HideSelection = false;
            this.lvAnwendungen.Location = new System.Drawing.Point(0, 0);
            this.lvAnwendungen.MultiSelect = false;
            this.lvAnwendungen.Name = "lvAnwendungen";
            this.lvAnwendungen.Size = new System.Drawing.Size(338, 130);
            this.lvAnwendungen.TabIndex = 15;
            this.lvAnwendungen.TileSize = new System.Drawing.Size(250, 25);
            this.lvAnwendungen.UseCompatibleStateImageBehavior = false;
            this.lvAnwendungen.View = System.Windows.Forms.View.Tile;
            this.lvAnwendungen.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvAnwendungen_MouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = global::Vallalia.AspClient.Properties.Resources.AppRestart;
            this.columnHeader1.Width = 20;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = -2;
            // 
            // statusPanel
            // 
            this.statusPanel.BackColor = System.Drawing.Color.White;
            this.statusPanel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.statusPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.statusPanel.Controls.Add(this.statusLabel);
            this.statusPanel.Controls.Add(this.pictureBox1);
            this.statusPanel.Controls.Add(this.progressBar1);
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusPanel.Location = new System.Drawing.Point(0, 130);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Padding = new System.Windows.Forms.Padding(3);
            this.statusPanel.Size = new System.Drawing.Size(338, 52);
            this.statusPanel.TabIndex = 16;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusLabel.Location = new System.Drawing.Point(29, 3);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(305, 22);
            this.statusLabel.TabIndex = 2;
            this.statusLabel.Text = "vallalia.webservice Lizenzen werden geprüft...";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::Vallalia.AspClient.Properties.Resources.clock16x16;
            this.pictureBox1.Location = new System.Drawing.Point(4, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(25, 22);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(4, 25);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(330, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // errorVisualStylePanel
            // 
            this.errorVisualStylePanel.BackColor = System.Drawing.Color.SeaShell;
            this.errorVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.errorVisualStylePanel.Controls.Add(this.errorLabel);
            this.errorVisualStylePanel.Controls.Add(this.reloadAppsButton);
            this.errorVisualStylePanel.Controls.Add(this.showLicenceExceptionButton);
            this.errorVisualStylePanel.Controls.Add(this.pictureBox2);
            this.errorVisualStylePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.errorVisualStylePanel.Location = new System.Drawing.Point(0, 185);
            this.errorVisualStylePanel.Name = "errorVisualStylePanel";
            this.errorVisualStylePanel.Padding = new System.Windows.Forms.Padding(2);
            this.errorVisualStylePanel.Size = new System.Drawing.Size(338, 30);
            this.errorVisualStylePanel.TabIndex = 17;
            this.errorVisualStylePanel.Visible = false;
            // 
            // errorLabel
            // 
            this.errorLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorLabel.Location = new System.Drawing.Point(31, 3);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(250, 24);
            this.errorLabel.TabIndex = 1;
            this.errorLabel.Text = "Fehler beim Abrufen von Online-Lizenzen";
            this.errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reloadAppsButton
            // 
            this.reloadAppsButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.reloadAppsButton.Image = global::Vallalia.AspClient.Properties.Resources._112_RefreshArrow_Blue_16x16_72;
            this.reloadAppsButton.Location = new System.Drawing.Point(281, 3);
            this.reloadAppsButton.Name = "reloadAppsButton";
            this.reloadAppsButton.Size = new System.Drawing.Size(27, 24);
            this.reloadAppsButton.TabIndex = 0;
            this.reloadAppsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.reloadAppsButton, "Online-Lizenzen erneut prüfen");
            this.reloadAppsButton.UseVisualStyleBackColor = true;
            this.reloadAppsButton.Click += new System.EventHandler(this.reloadAppsButton_Click);
            // 
            // showLicenceExceptionButton
            // 
            this.showLicenceExceptionButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.showLicenceExceptionButton.Image = global::Vallalia.AspClient.Properties.Resources._109_AllAnnotations_Error_16x16_72;
            this.showLicenceExceptionButton.Location = new System.Drawing.Point(308, 3);
            this.showLicenceExceptionButton.Name = "showLicenceExceptionButton";
            this.showLicenceExceptionButton.Size = new System.Drawing.Size(27, 24);
            this.showLicenceExceptionButton.TabIndex = 0;
            this.showLicenceExceptionButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.showLicenceExceptionButton, "Fehlertext anzeigen");
            this.showLicenceExceptionButton.UseVisualStyleBackColor = true;
            this.showLicenceExceptionButton.Click += new System.EventHandler(this.showLicenceExceptionButton_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox2.Image = global::Vallalia.AspClient.Properties.Resources.landiscon16x16;
            this.pictureBox2.Location = new System.Drawing.Point(3, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(28, 24);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // distancePanel
            // 
            this.distancePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.distancePanel.Location = new System.Drawing.Point(0, 182);
            this.distancePanel.Name = "distancePanel";
            this.distancePanel.Size = new System.Drawing.Size(338, 3);
            this.distancePanel.TabIndex = 18;
            this.distancePanel.Visible = false;
            // 
            // AppsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvAnwendungen);
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.distancePanel);
            this.Controls.Add(this.errorVisualStylePanel);
            this.Name = "AppsControl";
            this.Size = new System.Drawing.Size(338, 215);
            this.statusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.errorVisualStylePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvAnwendungen;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private Vallalia.Common.Controls.VisualStylePanel statusPanel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private Vallalia.Common.Controls.VisualStylePanel errorVisualStylePanel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label errorLabel;
        private System.Windows.Forms.Button reloadAppsButton;
        private System.Windows.Forms.Button showLicenceExceptionButton;
        private System.Windows.Forms.Panel distancePanel;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
