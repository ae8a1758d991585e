namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Vallalia.Common.Controls;

    partial class TextbausteineForm
    {
        private IContainer components;

        private TabReiterControl tabReiterControl;

        private TabPage mandantPage;

        private TabPage archivPage;

        private Panel buttonPanel;

        private ProfessionalFlexGrid grid;

        private Panel detailPanel;

        private Button abbrBn;

        private Button ueberBn;

        private TextBox previewTxt;

        private Label previewLb;

        private TextBox suchnameTxt;

        private Label suchnameLb;

        private BindingSource bindingSource;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextbausteineForm));
            this.tabReiterControl = new TextbausteineForm.TabReiterControl();
            this.mandantPage = new System.Windows.Forms.TabPage();
            this.archivPage = new System.Windows.Forms.TabPage();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.detailPanel = new System.Windows.Forms.Panel();
            this.previewTxt = new System.Windows.Forms.TextBox();
            this.previewLb = new System.Windows.Forms.Label();
            this.suchnameTxt = new System.Windows.Forms.TextBox();
            this.suchnameLb = new System.Windows.Forms.Label();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabReiterControl.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.detailPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tabReiterControl
            // 
            this.tabReiterControl.Controls.Add(this.mandantPage);
            this.tabReiterControl.Controls.Add(this.archivPage);
            this.tabReiterControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabReiterControl.Location = new System.Drawing.Point(0, 0);
            this.tabReiterControl.Name = "tabReiterControl";
            this.tabReiterControl.SelectedIndex = 0;
            this.tabReiterControl.Size = new System.Drawing.Size(494, 19);
            this.tabReiterControl.TabIndex = 0;
            this.tabReiterControl.SelectedIndexChanged += new System.EventHandler(this.tabReiterControl_SelectedIndexChanged);
            // 
            // mandantPage
            // 
            this.mandantPage.Location = new System.Drawing.Point(4, 24);
            this.mandantPage.Name = "mandantPage";
            this.mandantPage.Padding = new System.Windows.Forms.Padding(3);
            this.mandantPage.Size = new System.Drawing.Size(486, 0);
            this.mandantPage.TabIndex = 0;
            this.mandantPage.Text = "Mandant";
            this.mandantPage.UseVisualStyleBackColor = true;
            // 
            // archivPage
            // 
            this.archivPage.Location = new System.Drawing.Point(4, 24);
            this.archivPage.Name = "archivPage";
            this.archivPage.Padding = new System.Windows.Forms.Padding(3);
            this.archivPage.Size = new System.Drawing.Size(486, 0);
            this.archivPage.TabIndex = 1;
            this.archivPage.Text = "Archiv";
            this.archivPage.UseVisualStyleBackColor = true;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.ueberBn);
            this.buttonPanel.Controls.Add(this.abbrBn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 338);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(494, 44);
            this.buttonPanel.TabIndex = 3;
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(314, 6);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(87, 23);
            this.ueberBn.TabIndex = 0;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(407, 6);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(0, 19);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.grid.Size = new System.Drawing.Size(494, 213);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 1;
            this.grid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.grid_AfterSelChange);
            this.grid.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_AfterCollapse);
            this.grid.SizeChanged += new System.EventHandler(this.grid_SizeChanged);
            this.grid.DoubleClick += new System.EventHandler(this.ueberBn_Click);
            // 
            // detailPanel
            // 
            this.detailPanel.Controls.Add(this.previewTxt);
            this.detailPanel.Controls.Add(this.previewLb);
            this.detailPanel.Controls.Add(this.suchnameTxt);
            this.detailPanel.Controls.Add(this.suchnameLb);
            this.detailPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.detailPanel.Location = new System.Drawing.Point(0, 232);
            this.detailPanel.Name = "detailPanel";
            this.detailPanel.Size = new System.Drawing.Size(494, 106);
            this.detailPanel.TabIndex = 2;
            // 
            // previewTxt
            // 
            this.previewTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.previewTxt.Location = new System.Drawing.Point(76, 32);
            this.previewTxt.Multiline = true;
            this.previewTxt.Name = "previewTxt";
            this.previewTxt.ReadOnly = true;
            this.previewTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.previewTxt.Size = new System.Drawing.Size(406, 67);
            this.previewTxt.TabIndex = 3;
            this.previewTxt.TabStop = false;
            this.previewTxt.WordWrap = false;
            // 
            // previewLb
            // 
            this.previewLb.AutoSize = true;
            this.previewLb.Location = new System.Drawing.Point(12, 35);
            this.previewLb.Name = "previewLb";
            this.previewLb.Size = new System.Drawing.Size(52, 13);
            this.previewLb.TabIndex = 2;
            this.previewLb.Text = "Vorschau";
            // 
            // suchnameTxt
            // 
            this.suchnameTxt.Location = new System.Drawing.Point(76, 6);
            this.suchnameTxt.Name = "suchnameTxt";
            this.suchnameTxt.ReadOnly = true;
            this.suchnameTxt.Size = new System.Drawing.Size(182, 20);
            this.suchnameTxt.TabIndex = 1;
            this.suchnameTxt.TabStop = false;
            // 
            // suchnameLb
            // 
            this.suchnameLb.AutoSize = true;
            this.suchnameLb.Location = new System.Drawing.Point(12, 9);
            this.suchnameLb.Name = "suchnameLb";
            this.suchnameLb.Size = new System.Drawing.Size(58, 13);
            this.suchnameLb.TabIndex = 0;
            this.suchnameLb.Text = "Suchname";
            // 
            // TextbausteineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 382);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.detailPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.tabReiterControl);
            this.MinimumSize = new System.Drawing.Size(510, 420);
            this.Name = "TextbausteineForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Textbausteine";
            this.tabReiterControl.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.detailPanel.ResumeLayout(false);
            this.detailPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
