namespace Vallalia.AspClient.News
{
    partial class WebView2NewsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Vallalia.Common.Controls.VisualStylePanel headerVisualStylePanel;
        private System.Windows.Forms.Button startPauseButton;
        private System.Windows.Forms.Label vallaliaNewsLabel;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2;
        private System.Windows.Forms.Panel controlPanel;

        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button prevButton;
        private TabHeaderControl tabHeaderControl;
        private System.Windows.Forms.Button openBrowserButton;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.headerVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.openBrowserButton = new System.Windows.Forms.Button();
            this.startPauseButton = new System.Windows.Forms.Button();
            this.vallaliaNewsLabel = new System.Windows.Forms.Label();
            this.webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.controlPanel = new System.Windows.Forms.Panel();
            this.tabHeaderControl = new Vallalia.AspClient.News.TabHeaderControl();
            this.nextButton = new System.Windows.Forms.Button();
            this.prevButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.headerVisualStylePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView2)).BeginInit();
            this.controlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerVisualStylePanel
            // 
            this.headerVisualStylePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(0)))), ((int)(((byte)(38)))));
            this.headerVisualStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.headerVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.headerVisualStylePanel.Controls.Add(this.openBrowserButton);
            this.headerVisualStylePanel.Controls.Add(this.startPauseButton);
            this.headerVisualStylePanel.Controls.Add(this.vallaliaNewsLabel);
            this.headerVisualStylePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerVisualStylePanel.Location = new System.Drawing.Point(0, 0);
            this.headerVisualStylePanel.Name = "headerVisualStylePanel";
            this.headerVisualStylePanel.Size = new System.Drawing.Size(435, 25);
            this.headerVisualStylePanel.TabIndex = 3;
            // 
            // openBrowserButton
            // 
            this.openBrowserButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.openBrowserButton.BackColor = System.Drawing.SystemColors.Control;
            this.openBrowserButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.openBrowserButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.openBrowserButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.openBrowserButton.Image = global::Vallalia.AspClient.Properties.Resources.OpenWeb_16x;
            this.openBrowserButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.openBrowserButton.Location = new System.Drawing.Point(385, 0);
            this.openBrowserButton.Margin = new System.Windows.Forms.Padding(0);
            this.openBrowserButton.Name = "openBrowserButton";
            this.openBrowserButton.Size = new System.Drawing.Size(25, 24);
            this.openBrowserButton.TabIndex = 3;
            this.toolTip.SetToolTip(this.openBrowserButton, "News im Standardbrowser öffnen");
            this.openBrowserButton.UseVisualStyleBackColor = false;
            this.openBrowserButton.Click += new System.EventHandler(this.openBrowserButton_Click);
            // 
            // startPauseButton
            // 
            this.startPauseButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.startPauseButton.BackColor = System.Drawing.SystemColors.Control;
            this.startPauseButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.startPauseButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.startPauseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.startPauseButton.Image = global::Vallalia.AspClient.Properties.Resources.Pause_16x;
            this.startPauseButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.startPauseButton.Location = new System.Drawing.Point(410, 0);
            this.startPauseButton.Margin = new System.Windows.Forms.Padding(0);
            this.startPauseButton.Name = "startPauseButton";
            this.startPauseButton.Size = new System.Drawing.Size(25, 24);
            this.startPauseButton.TabIndex = 2;
            this.toolTip.SetToolTip(this.startPauseButton, "Newswechsel pausieren/starten");
            this.startPauseButton.UseVisualStyleBackColor = false;
            this.startPauseButton.Click += new System.EventHandler(this.startPauseButton_Click);
            // 
            // vallaliaNewsLabel
            // 
            this.vallaliaNewsLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.vallaliaNewsLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.vallaliaNewsLabel.ForeColor = System.Drawing.Color.White;
            this.vallaliaNewsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vallaliaNewsLabel.Location = new System.Drawing.Point(0, 0);
            this.vallaliaNewsLabel.Name = "vallaliaNewsLabel";
            this.vallaliaNewsLabel.Size = new System.Drawing.Size(177, 24);
            this.vallaliaNewsLabel.TabIndex = 0;
            this.vallaliaNewsLabel.Text = "vallalia.NEWS";
            this.vallaliaNewsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // webView2
            // 
            this.webView2.AllowExternalDrop = true;
            this.webView2.CreationProperties = null;
            this.webView2.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView2.Location = new System.Drawing.Point(0, 50);
            this.webView2.Name = "webView2";
            this.webView2.Size = new System.Drawing.Size(435, 150);
            this.webView2.TabIndex = 4;
            this.webView2.ZoomFactor = 1D;
            // 
            // controlPanel
            // 
            this.controlPanel.Controls.Add(this.tabHeaderControl);
            this.controlPanel.Controls.Add(this.nextButton);
            this.controlPanel.Controls.Add(this.prevButton);
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlPanel.Location = new System.Drawing.Point(0, 25);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(435, 25);
            this.controlPanel.TabIndex = 5;
            // 
            // tabHeaderControl
            // 
            this.tabHeaderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabHeaderControl.Location = new System.Drawing.Point(25, 0);
            this.tabHeaderControl.Name = "tabHeaderControl";
            this.tabHeaderControl.SelectedIndex = 0;
            this.tabHeaderControl.Size = new System.Drawing.Size(385, 25);
            this.tabHeaderControl.TabIndex = 2;
            this.tabHeaderControl.SelectedIndexChanged += new System.EventHandler(this.tabHeaderControl_SelectedIndexChanged);
            // 
            // nextButton
            // 
            this.nextButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.nextButton.Image = global::Vallalia.AspClient.Properties.Resources.Next_16x;
            this.nextButton.Location = new System.Drawing.Point(410, 0);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(25, 25);
            this.nextButton.TabIndex = 1;
            this.toolTip.SetToolTip(this.nextButton, "nächste News anzeigen");
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // prevButton
            // 
            this.prevButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.prevButton.Image = global::Vallalia.AspClient.Properties.Resources.Previous_16x;
            this.prevButton.Location = new System.Drawing.Point(0, 0);
            this.prevButton.Name = "prevButton";
            this.prevButton.Size = new System.Drawing.Size(25, 25);
            this.prevButton.TabIndex = 0;
            this.toolTip.SetToolTip(this.prevButton, "vorige News anzeigen");
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // WebView2NewsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webView2);
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.headerVisualStylePanel);
            this.Name = "WebView2NewsControl";
            this.Size = new System.Drawing.Size(435, 200);
            this.headerVisualStylePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webView2)).EndInit();
            this.controlPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
} // namespace Vallalia.AspClient.News
