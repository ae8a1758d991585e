namespace DrariRia.Design
{
    internal partial class PrueffelderForm
    {
        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.ToolStripEx felderToolStrip;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.ProfessionalFlexGrid pruefGrid;
        private DrariRia.Controls.Edit.EditBaseControl allgemeinEditControl;
        private System.Windows.Forms.CheckBox externesRisikoChk;
        private System.Windows.Forms.Label externesRisikoLb;
        private System.Windows.Forms.CheckBox internesRisikoChk;
        private System.Windows.Forms.Label internesRisikoLb;
        private System.Windows.Forms.Label bezeichnungLb;
        private System.Windows.Forms.TextBox bezeichnungTxt;
        private System.Windows.Forms.Label nummerLb;
        private System.Windows.Forms.TextBox nummerTxt;
        private DrariRia.Controls.Edit.EditBaseControl sachbearbeiterEditControl;
        private Vallalia.Common.Controls.ProfessionalFlexGrid sbGrid;
        private Vallalia.Common.Controls.ToolStripEx sbToolStrip;
        private DrariRia.Controls.Edit.EditBaseControl editControl;
        private System.Windows.Forms.ToolStripButton sbAddStripBn;
        private System.Windows.Forms.ToolStripButton sbRemoveStripBn;
        private System.Windows.Forms.BindingSource prueffeldBindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolStripButton pruefNewStripBn;
        private System.Windows.Forms.ToolStripButton pruefEditStripBn;
        private System.Windows.Forms.ToolStripButton pruefEditCancelStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton pruefSaveStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton pruefRemoveStripBn;
        private System.Windows.Forms.Panel noneEditPanel;
        private System.Windows.Forms.Button keineBn;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Panel editsavePanel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrueffelderForm));
            this.felderToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.pruefNewStripBn = new System.Windows.Forms.ToolStripButton();
            this.pruefEditStripBn = new System.Windows.Forms.ToolStripButton();
            this.pruefEditCancelStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.pruefSaveStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.pruefRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.pruefGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.editControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.sachbearbeiterEditControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.sbGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.sbToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.sbAddStripBn = new System.Windows.Forms.ToolStripButton();
            this.sbRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.allgemeinEditControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.externesRisikoChk = new System.Windows.Forms.CheckBox();
            this.externesRisikoLb = new System.Windows.Forms.Label();
            this.internesRisikoChk = new System.Windows.Forms.CheckBox();
            this.internesRisikoLb = new System.Windows.Forms.Label();
            this.bezeichnungLb = new System.Windows.Forms.Label();
            this.bezeichnungTxt = new System.Windows.Forms.TextBox();
            this.nummerLb = new System.Windows.Forms.Label();
            this.nummerTxt = new System.Windows.Forms.TextBox();
            this.prueffeldBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.noneEditPanel = new System.Windows.Forms.Panel();
            this.keineBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.editsavePanel = new System.Windows.Forms.Panel();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.felderToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pruefGrid)).BeginInit();
            this.editControl.SuspendLayout();
            this.sachbearbeiterEditControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbGrid)).BeginInit();
            this.sbToolStrip.SuspendLayout();
            this.allgemeinEditControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prueffeldBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.noneEditPanel.SuspendLayout();
            this.editsavePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // felderToolStrip
            // 
            this.felderToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.felderToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pruefNewStripBn,
            this.pruefEditStripBn,
            this.pruefEditCancelStripBn,
            this.toolStripSeparator1,
            this.pruefSaveStripBn,
            this.toolStripSeparator2,
            this.pruefRemoveStripBn});
            this.felderToolStrip.Location = new System.Drawing.Point(0, 0);
            this.felderToolStrip.Name = "felderToolStrip";
            this.felderToolStrip.Size = new System.Drawing.Size(692, 25);
            this.felderToolStrip.TabIndex = 0;
            this.felderToolStrip.Text = "toolStripEx1";
            // 
            // pruefNewStripBn
            // 
            this.pruefNewStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pruefNewStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.pruefNewStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pruefNewStripBn.Name = "pruefNewStripBn";
            this.pruefNewStripBn.Size = new System.Drawing.Size(23, 22);
            this.pruefNewStripBn.Text = "Neues Prüffeld erstellen";
            this.pruefNewStripBn.Click += new System.EventHandler(this.pruefNewStripBn_Click);
            // 
            // pruefEditStripBn
            // 
            this.pruefEditStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pruefEditStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
            this.pruefEditStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pruefEditStripBn.Name = "pruefEditStripBn";
            this.pruefEditStripBn.Size = new System.Drawing.Size(23, 22);
            this.pruefEditStripBn.Text = "Prüffeld bearbeiten";
            this.pruefEditStripBn.Click += new System.EventHandler(this.pruefEditStripBn_Click);
            // 
            // pruefEditCancelStripBn
            // 
            this.pruefEditCancelStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pruefEditCancelStripBn.Image = global::Vallalia.Properties.Resources.doc_editCancel;
            this.pruefEditCancelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pruefEditCancelStripBn.Name = "pruefEditCancelStripBn";
            this.pruefEditCancelStripBn.Size = new System.Drawing.Size(23, 22);
            this.pruefEditCancelStripBn.Text = "Aktuelle bearbeiten abbrechen";
            this.pruefEditCancelStripBn.Click += new System.EventHandler(this.pruefEditCancelStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // pruefSaveStripBn
            // 
            this.pruefSaveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pruefSaveStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
            this.pruefSaveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pruefSaveStripBn.Name = "pruefSaveStripBn";
            this.pruefSaveStripBn.Size = new System.Drawing.Size(23, 22);
            this.pruefSaveStripBn.Text = "Prüffeld speichern";
            this.pruefSaveStripBn.Click += new System.EventHandler(this.pruefSaveStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // pruefRemoveStripBn
            // 
            this.pruefRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pruefRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.pruefRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pruefRemoveStripBn.Name = "pruefRemoveStripBn";
            this.pruefRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.pruefRemoveStripBn.Text = "Prüffeld entfernen";
            this.pruefRemoveStripBn.Click += new System.EventHandler(this.pruefRemoveStripBn_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.pruefGrid);
            this.splitContainer.Panel2.Controls.Add(this.editControl);
            this.splitContainer.Size = new System.Drawing.Size(692, 360);
            this.splitContainer.SplitterDistance = 294;
            this.splitContainer.TabIndex = 1;
            // 
            // pruefGrid
            // 
            this.pruefGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.pruefGrid.AllowEditing = false;
            this.pruefGrid.AutoGenerateColumns = false;
            this.pruefGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"Nummer\";Caption:\"Nummer\";}\t1{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";}\t";
            this.pruefGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pruefGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.pruefGrid.ExtendLastCol = true;
            this.pruefGrid.Location = new System.Drawing.Point(0, 0);
            this.pruefGrid.Name = "pruefGrid";
            this.pruefGrid.Rows.Count = 1;
            this.pruefGrid.Rows.DefaultSize = 17;
            this.pruefGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.pruefGrid.Size = new System.Drawing.Size(294, 360);
            this.pruefGrid.StyleInfo = resources.GetString("pruefGrid.StyleInfo");
            this.pruefGrid.TabIndex = 0;
            this.pruefGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.pruefGrid_AfterSelChange);
            this.pruefGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pruefGrid_MouseDoubleClick);
            // 
            // editControl
            // 
            this.editControl.Controls.Add(this.sachbearbeiterEditControl);
            this.editControl.Controls.Add(this.allgemeinEditControl);
            this.editControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editControl.Headline = false;
            this.editControl.Location = new System.Drawing.Point(0, 0);
            this.editControl.Name = "editControl";
            this.editControl.Size = new System.Drawing.Size(394, 360);
            this.editControl.TabIndex = 2;
            this.editControl.Text = "editBaseControl1";
            this.editControl.ReadOnlyChanged += new System.EventHandler(this.editControl_ReadOnlyChanged);
            // 
            // sachbearbeiterEditControl
            // 
            this.sachbearbeiterEditControl.Controls.Add(this.sbGrid);
            this.sachbearbeiterEditControl.Controls.Add(this.sbToolStrip);
            this.sachbearbeiterEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sachbearbeiterEditControl.Location = new System.Drawing.Point(0, 105);
            this.sachbearbeiterEditControl.Name = "sachbearbeiterEditControl";
            this.sachbearbeiterEditControl.Size = new System.Drawing.Size(394, 255);
            this.sachbearbeiterEditControl.TabIndex = 1;
            this.sachbearbeiterEditControl.Text = "Sachbearbeiter";
            // 
            // sbGrid
            // 
            this.sbGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.sbGrid.AllowEditing = false;
            this.sbGrid.AutoGenerateColumns = false;
            this.sbGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"NummerForCurrentFirma\";Caption:\"Nummer\";}\t1{Name:\"NameVorname\";Caption:\"Name\";}\t";
            this.sbGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sbGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.sbGrid.ExtendLastCol = true;
            this.sbGrid.Location = new System.Drawing.Point(0, 44);
            this.sbGrid.Name = "sbGrid";
            this.sbGrid.Rows.Count = 1;
            this.sbGrid.Rows.DefaultSize = 17;
            this.sbGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.sbGrid.Size = new System.Drawing.Size(394, 211);
            this.sbGrid.StyleInfo = resources.GetString("sbGrid.StyleInfo");
            this.sbGrid.TabIndex = 2;
            // 
            // sbToolStrip
            // 
            this.sbToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.sbToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbAddStripBn,
            this.sbRemoveStripBn});
            this.sbToolStrip.Location = new System.Drawing.Point(0, 19);
            this.sbToolStrip.Name = "sbToolStrip";
            this.sbToolStrip.Size = new System.Drawing.Size(394, 25);
            this.sbToolStrip.TabIndex = 1;
            this.sbToolStrip.Text = "toolStripEx2";
            // 
            // sbAddStripBn
            // 
            this.sbAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sbAddStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.sbAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbAddStripBn.Name = "sbAddStripBn";
            this.sbAddStripBn.Size = new System.Drawing.Size(23, 22);
            this.sbAddStripBn.Text = "Sachbearbeiter hinzufügen";
            this.sbAddStripBn.Click += new System.EventHandler(this.sbAddStripBn_Click);
            // 
            // sbRemoveStripBn
            // 
            this.sbRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sbRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.sbRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbRemoveStripBn.Name = "sbRemoveStripBn";
            this.sbRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.sbRemoveStripBn.Text = "Sachbearbeiter entfernen";
            this.sbRemoveStripBn.Click += new System.EventHandler(this.sbRemoveStripBn_Click);
            // 
            // allgemeinEditControl
            // 
            this.allgemeinEditControl.Controls.Add(this.externesRisikoChk);
            this.allgemeinEditControl.Controls.Add(this.externesRisikoLb);
            this.allgemeinEditControl.Controls.Add(this.internesRisikoChk);
            this.allgemeinEditControl.Controls.Add(this.internesRisikoLb);
            this.allgemeinEditControl.Controls.Add(this.bezeichnungLb);
            this.allgemeinEditControl.Controls.Add(this.bezeichnungTxt);
            this.allgemeinEditControl.Controls.Add(this.nummerLb);
            this.allgemeinEditControl.Controls.Add(this.nummerTxt);
            this.allgemeinEditControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.allgemeinEditControl.Headline = false;
            this.allgemeinEditControl.Location = new System.Drawing.Point(0, 0);
            this.allgemeinEditControl.Name = "allgemeinEditControl";
            this.allgemeinEditControl.Size = new System.Drawing.Size(394, 105);
            this.allgemeinEditControl.TabIndex = 0;
            this.allgemeinEditControl.Text = "editBaseControl1";
            // 
            // externesRisikoChk
            // 
            this.externesRisikoChk.AutoSize = true;
            this.errorProvider.SetIconAlignment(this.externesRisikoChk, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.externesRisikoChk.Location = new System.Drawing.Point(129, 84);
            this.externesRisikoChk.Name = "externesRisikoChk";
            this.externesRisikoChk.Size = new System.Drawing.Size(15, 14);
            this.externesRisikoChk.TabIndex = 9;
            this.externesRisikoChk.UseVisualStyleBackColor = true;
            // 
            // externesRisikoLb
            // 
            this.externesRisikoLb.AutoSize = true;
            this.externesRisikoLb.Location = new System.Drawing.Point(3, 85);
            this.externesRisikoLb.Name = "externesRisikoLb";
            this.externesRisikoLb.Size = new System.Drawing.Size(80, 13);
            this.externesRisikoLb.TabIndex = 8;
            this.externesRisikoLb.Text = "Externes Risiko";
            // 
            // internesRisikoChk
            // 
            this.internesRisikoChk.AutoSize = true;
            this.errorProvider.SetIconAlignment(this.internesRisikoChk, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.internesRisikoChk.Location = new System.Drawing.Point(129, 57);
            this.internesRisikoChk.Name = "internesRisikoChk";
            this.internesRisikoChk.Size = new System.Drawing.Size(15, 14);
            this.internesRisikoChk.TabIndex = 6;
            this.internesRisikoChk.UseVisualStyleBackColor = true;
            // 
            // internesRisikoLb
            // 
            this.internesRisikoLb.AutoSize = true;
            this.internesRisikoLb.Location = new System.Drawing.Point(3, 58);
            this.internesRisikoLb.Name = "internesRisikoLb";
            this.internesRisikoLb.Size = new System.Drawing.Size(77, 13);
            this.internesRisikoLb.TabIndex = 5;
            this.internesRisikoLb.Text = "Internes Risiko";
            // 
            // bezeichnungLb
            // 
            this.bezeichnungLb.AutoSize = true;
            this.bezeichnungLb.Location = new System.Drawing.Point(3, 32);
            this.bezeichnungLb.Name = "bezeichnungLb";
            this.bezeichnungLb.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLb.TabIndex = 3;
            this.bezeichnungLb.Text = "Bezeichnung";
            // 
            // bezeichnungTxt
            // 
            this.errorProvider.SetIconAlignment(this.bezeichnungTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.bezeichnungTxt.Location = new System.Drawing.Point(129, 29);
            this.bezeichnungTxt.MaxLength = 100;
            this.bezeichnungTxt.Name = "bezeichnungTxt";
            this.bezeichnungTxt.Size = new System.Drawing.Size(153, 20);
            this.bezeichnungTxt.TabIndex = 2;
            // 
            // nummerLb
            // 
            this.nummerLb.AutoSize = true;
            this.nummerLb.Location = new System.Drawing.Point(3, 6);
            this.nummerLb.Name = "nummerLb";
            this.nummerLb.Size = new System.Drawing.Size(46, 13);
            this.nummerLb.TabIndex = 1;
            this.nummerLb.Text = "Nummer";
            // 
            // nummerTxt
            // 
            this.errorProvider.SetIconAlignment(this.nummerTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.nummerTxt.Location = new System.Drawing.Point(129, 3);
            this.nummerTxt.MaxLength = 9;
            this.nummerTxt.Name = "nummerTxt";
            this.nummerTxt.Size = new System.Drawing.Size(153, 20);
            this.nummerTxt.TabIndex = 0;
            // 
            // prueffeldBindingSource
            // 
            this.prueffeldBindingSource.DataSource = typeof(Vallalia.Kanzlei.Prueffeld);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // noneEditPanel
            // 
            this.noneEditPanel.Controls.Add(this.keineBn);
            this.noneEditPanel.Controls.Add(this.ueberBn);
            this.noneEditPanel.Controls.Add(this.abbrBn);
            this.noneEditPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.noneEditPanel.Location = new System.Drawing.Point(0, 385);
            this.noneEditPanel.Name = "noneEditPanel";
            this.noneEditPanel.Size = new System.Drawing.Size(692, 41);
            this.noneEditPanel.TabIndex = 2;
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(401, 6);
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
            this.ueberBn.Location = new System.Drawing.Point(513, 6);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(86, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(605, 6);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // editsavePanel
            // 
            this.editsavePanel.Controls.Add(this.saveButton);
            this.editsavePanel.Controls.Add(this.cancelButton);
            this.editsavePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.editsavePanel.Location = new System.Drawing.Point(0, 344);
            this.editsavePanel.Name = "editsavePanel";
            this.editsavePanel.Size = new System.Drawing.Size(692, 41);
            this.editsavePanel.TabIndex = 3;
            this.editsavePanel.Visible = false;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(513, 6);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(86, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "Speichern";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(605, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // PrueffelderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 426);
            this.Controls.Add(this.editsavePanel);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.felderToolStrip);
            this.Controls.Add(this.noneEditPanel);
            this.MinimumSize = new System.Drawing.Size(700, 460);
            this.Name = "PrueffelderForm";
            this.ShowIcon = false;
            this.Text = "Prüffelder";
            this.felderToolStrip.ResumeLayout(false);
            this.felderToolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pruefGrid)).EndInit();
            this.editControl.ResumeLayout(false);
            this.sachbearbeiterEditControl.ResumeLayout(false);
            this.sachbearbeiterEditControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbGrid)).EndInit();
            this.sbToolStrip.ResumeLayout(false);
            this.sbToolStrip.PerformLayout();
            this.allgemeinEditControl.ResumeLayout(false);
            this.allgemeinEditControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prueffeldBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.noneEditPanel.ResumeLayout(false);
            this.editsavePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
