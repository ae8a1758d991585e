using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;

namespace DrariRia.Controls.Edit
{
    partial class EditPersonendatenControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPersonendatenControl));
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.vdbRelevantToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.controlPanel = new System.Windows.Forms.Panel();
            this.natStaatsangehoerigPanel = new System.Windows.Forms.Panel();
            this.natStaatsangehoerigLb = new System.Windows.Forms.Label();
            this.natStaatsangehoerigCb = new System.Windows.Forms.ComboBox();
            this.jurBranchePanel = new System.Windows.Forms.Panel();
            this.jurBrancheTxt = new System.Windows.Forms.TextBox();
            this.jurBrancheLb = new System.Windows.Forms.Label();
            this.natTitel234Panel = new System.Windows.Forms.Panel();
            this.vdbTitle4PictureBox = new System.Windows.Forms.PictureBox();
            this.vdbTitle3PictureBox = new System.Windows.Forms.PictureBox();
            this.vdbTitle2PictureBox = new System.Windows.Forms.PictureBox();
            this.natTitel2Lb = new System.Windows.Forms.Label();
            this.natTitel2Txt = new System.Windows.Forms.TextBox();
            this.natTitel3Lb = new System.Windows.Forms.Label();
            this.natTitel3Txt = new System.Windows.Forms.TextBox();
            this.natTitel4Lb = new System.Windows.Forms.Label();
            this.natTitel4Txt = new System.Windows.Forms.TextBox();
            this.natFamilienstandPanel = new System.Windows.Forms.Panel();
            this.natFamilienstandSeitTxt = new System.Windows.Forms.TextBox();
            this.natFamilienstandSeitLb = new System.Windows.Forms.Label();
            this.natFamilienstandLb = new System.Windows.Forms.Label();
            this.natFamilienstandCb = new System.Windows.Forms.ComboBox();
            this.natKonfessionPanel = new System.Windows.Forms.Panel();
            this.natKonfessionLb = new System.Windows.Forms.Label();
            this.natKonfessionCb = new System.Windows.Forms.ComboBox();
            this.natBerufAusgeuebtPanel = new System.Windows.Forms.Panel();
            this.natBerufTaetigTxt = new System.Windows.Forms.TextBox();
            this.natBerufTaetigLb = new System.Windows.Forms.Label();
            this.natName2Panel = new System.Windows.Forms.Panel();
            this.vdbName2PictureBox = new System.Windows.Forms.PictureBox();
            this.baseName2Txt = new System.Windows.Forms.TextBox();
            this.baseName2Lb = new System.Windows.Forms.Label();
            this.natName1Panel = new System.Windows.Forms.Panel();
            this.vdbName1PictureBox = new System.Windows.Forms.PictureBox();
            this.baseName1Txt = new System.Windows.Forms.TextBox();
            this.baseName1Lb = new System.Windows.Forms.Label();
            this.natVorname2Panel = new System.Windows.Forms.Panel();
            this.vdbVorname2PictureBox = new System.Windows.Forms.PictureBox();
            this.natVorname2Txt = new System.Windows.Forms.TextBox();
            this.natVorname2Lb = new System.Windows.Forms.Label();
            this.natVorname1Panel = new System.Windows.Forms.Panel();
            this.vdbVorname1PictureBox = new System.Windows.Forms.PictureBox();
            this.natVorname1Txt = new System.Windows.Forms.TextBox();
            this.natVorname1Lb = new System.Windows.Forms.Label();
            this.natTitel1Panel = new System.Windows.Forms.Panel();
            this.vdbTitlePictureBox = new System.Windows.Forms.PictureBox();
            this.natTitel1Txt = new System.Windows.Forms.TextBox();
            this.natTitel1Lb = new System.Windows.Forms.Label();
            this.natAnredePanel = new System.Windows.Forms.Panel();
            this.natGeschlechtLb = new System.Windows.Forms.Label();
            this.natGeschlechtCb = new System.Windows.Forms.ComboBox();
            this.jurVorname1Panel = new System.Windows.Forms.Panel();
            this.jurVorname1Txt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.jurTitel1Panel = new System.Windows.Forms.Panel();
            this.jurTitel1Txt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.jurAnredePanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.jurGeschlechtCb = new System.Windows.Forms.ComboBox();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.stichPanel = new System.Windows.Forms.Panel();
            this.stichDatePanel = new System.Windows.Forms.Panel();
            this.gueltigAbTxt = new System.Windows.Forms.TextBox();
            this.gueltigAbLb = new System.Windows.Forms.Label();
            this.stichGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.stichToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.stichVisibleStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.stichAddStripBn = new System.Windows.Forms.ToolStripButton();
            this.stichRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.controlPanel.SuspendLayout();
            this.natStaatsangehoerigPanel.SuspendLayout();
            this.jurBranchePanel.SuspendLayout();
            this.natTitel234Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitle4PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitle3PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitle2PictureBox)).BeginInit();
            this.natFamilienstandPanel.SuspendLayout();
            this.natKonfessionPanel.SuspendLayout();
            this.natBerufAusgeuebtPanel.SuspendLayout();
            this.natName2Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbName2PictureBox)).BeginInit();
            this.natName1Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbName1PictureBox)).BeginInit();
            this.natVorname2Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbVorname2PictureBox)).BeginInit();
            this.natVorname1Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbVorname1PictureBox)).BeginInit();
            this.natTitel1Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitlePictureBox)).BeginInit();
            this.natAnredePanel.SuspendLayout();
            this.jurVorname1Panel.SuspendLayout();
            this.jurTitel1Panel.SuspendLayout();
            this.jurAnredePanel.SuspendLayout();
            this.stichPanel.SuspendLayout();
            this.stichDatePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stichGrid)).BeginInit();
            this.stichToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(DrariRia.Controls.Edit.EditablePerson.EditableDaten);
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
            this.bindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.bindingSource_ListChanged);
            // 
            // controlPanel
            // 
            this.controlPanel.AutoSize = true;
            this.controlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlPanel.Controls.Add(this.natStaatsangehoerigPanel);
            this.controlPanel.Controls.Add(this.jurBranchePanel);
            this.controlPanel.Controls.Add(this.natTitel234Panel);
            this.controlPanel.Controls.Add(this.natFamilienstandPanel);
            this.controlPanel.Controls.Add(this.natKonfessionPanel);
            this.controlPanel.Controls.Add(this.natBerufAusgeuebtPanel);
            this.controlPanel.Controls.Add(this.natName2Panel);
            this.controlPanel.Controls.Add(this.natName1Panel);
            this.controlPanel.Controls.Add(this.natVorname2Panel);
            this.controlPanel.Controls.Add(this.natVorname1Panel);
            this.controlPanel.Controls.Add(this.natTitel1Panel);
            this.controlPanel.Controls.Add(this.natAnredePanel);
            this.controlPanel.Controls.Add(this.jurVorname1Panel);
            this.controlPanel.Controls.Add(this.jurTitel1Panel);
            this.controlPanel.Controls.Add(this.jurAnredePanel);
            this.controlPanel.Controls.Add(this.bottomPanel);
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlPanel.Location = new System.Drawing.Point(0, 155);
            this.controlPanel.MinimumSize = new System.Drawing.Size(100, 0);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(300, 508);
            this.controlPanel.TabIndex = 1;
            // 
            // natStaatsangehoerigPanel
            // 
            this.natStaatsangehoerigPanel.Controls.Add(this.natStaatsangehoerigLb);
            this.natStaatsangehoerigPanel.Controls.Add(this.natStaatsangehoerigCb);
            this.natStaatsangehoerigPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natStaatsangehoerigPanel.Location = new System.Drawing.Point(0, 451);
            this.natStaatsangehoerigPanel.Name = "natStaatsangehoerigPanel";
            this.natStaatsangehoerigPanel.Size = new System.Drawing.Size(300, 27);
            this.natStaatsangehoerigPanel.TabIndex = 14;
            // 
            // natStaatsangehoerigLb
            // 
            this.natStaatsangehoerigLb.AutoSize = true;
            this.natStaatsangehoerigLb.Location = new System.Drawing.Point(3, 6);
            this.natStaatsangehoerigLb.Name = "natStaatsangehoerigLb";
            this.natStaatsangehoerigLb.Size = new System.Drawing.Size(101, 13);
            this.natStaatsangehoerigLb.TabIndex = 0;
            this.natStaatsangehoerigLb.Text = "Staatsangehörigkeit";
            // 
            // natStaatsangehoerigCb
            // 
            this.natStaatsangehoerigCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natStaatsangehoerigCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.natStaatsangehoerigCb.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.natStaatsangehoerigCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natStaatsangehoerigCb.Location = new System.Drawing.Point(200, 3);
            this.natStaatsangehoerigCb.Name = "natStaatsangehoerigCb";
            this.natStaatsangehoerigCb.Size = new System.Drawing.Size(97, 21);
            this.natStaatsangehoerigCb.TabIndex = 3;
            this.natStaatsangehoerigCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // jurBranchePanel
            // 
            this.jurBranchePanel.Controls.Add(this.jurBrancheTxt);
            this.jurBranchePanel.Controls.Add(this.jurBrancheLb);
            this.jurBranchePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.jurBranchePanel.Location = new System.Drawing.Point(0, 425);
            this.jurBranchePanel.Name = "jurBranchePanel";
            this.jurBranchePanel.Size = new System.Drawing.Size(300, 26);
            this.jurBranchePanel.TabIndex = 13;
            // 
            // jurBrancheTxt
            // 
            this.jurBrancheTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.jurBrancheTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jurBrancheTxt.Location = new System.Drawing.Point(200, 3);
            this.jurBrancheTxt.MaxLength = 50;
            this.jurBrancheTxt.Name = "jurBrancheTxt";
            this.jurBrancheTxt.Size = new System.Drawing.Size(97, 20);
            this.jurBrancheTxt.TabIndex = 1;
            // 
            // jurBrancheLb
            // 
            this.jurBrancheLb.AutoSize = true;
            this.jurBrancheLb.Location = new System.Drawing.Point(3, 6);
            this.jurBrancheLb.Name = "jurBrancheLb";
            this.jurBrancheLb.Size = new System.Drawing.Size(47, 13);
            this.jurBrancheLb.TabIndex = 0;
            this.jurBrancheLb.Text = "Branche";
            // 
            // natTitel234Panel
            // 
            this.natTitel234Panel.Controls.Add(this.vdbTitle4PictureBox);
            this.natTitel234Panel.Controls.Add(this.vdbTitle3PictureBox);
            this.natTitel234Panel.Controls.Add(this.vdbTitle2PictureBox);
            this.natTitel234Panel.Controls.Add(this.natTitel2Lb);
            this.natTitel234Panel.Controls.Add(this.natTitel2Txt);
            this.natTitel234Panel.Controls.Add(this.natTitel3Lb);
            this.natTitel234Panel.Controls.Add(this.natTitel3Txt);
            this.natTitel234Panel.Controls.Add(this.natTitel4Lb);
            this.natTitel234Panel.Controls.Add(this.natTitel4Txt);
            this.natTitel234Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natTitel234Panel.Location = new System.Drawing.Point(0, 346);
            this.natTitel234Panel.Name = "natTitel234Panel";
            this.natTitel234Panel.Size = new System.Drawing.Size(300, 79);
            this.natTitel234Panel.TabIndex = 12;
            // 
            // vdbTitle4PictureBox
            // 
            this.vdbTitle4PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbTitle4PictureBox.Location = new System.Drawing.Point(39, 58);
            this.vdbTitle4PictureBox.Name = "vdbTitle4PictureBox";
            this.vdbTitle4PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbTitle4PictureBox.TabIndex = 11;
            this.vdbTitle4PictureBox.TabStop = false;
            // 
            // vdbTitle3PictureBox
            // 
            this.vdbTitle3PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbTitle3PictureBox.Location = new System.Drawing.Point(39, 32);
            this.vdbTitle3PictureBox.Name = "vdbTitle3PictureBox";
            this.vdbTitle3PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbTitle3PictureBox.TabIndex = 10;
            this.vdbTitle3PictureBox.TabStop = false;
            // 
            // vdbTitle2PictureBox
            // 
            this.vdbTitle2PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbTitle2PictureBox.Location = new System.Drawing.Point(39, 6);
            this.vdbTitle2PictureBox.Name = "vdbTitle2PictureBox";
            this.vdbTitle2PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbTitle2PictureBox.TabIndex = 9;
            this.vdbTitle2PictureBox.TabStop = false;
            // 
            // natTitel2Lb
            // 
            this.natTitel2Lb.AutoSize = true;
            this.natTitel2Lb.Location = new System.Drawing.Point(3, 6);
            this.natTitel2Lb.Name = "natTitel2Lb";
            this.natTitel2Lb.Size = new System.Drawing.Size(36, 13);
            this.natTitel2Lb.TabIndex = 0;
            this.natTitel2Lb.Text = "Titel 2";
            // 
            // natTitel2Txt
            // 
            this.natTitel2Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natTitel2Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natTitel2Txt.Location = new System.Drawing.Point(200, 3);
            this.natTitel2Txt.MaxLength = 50;
            this.natTitel2Txt.Name = "natTitel2Txt";
            this.natTitel2Txt.Size = new System.Drawing.Size(97, 20);
            this.natTitel2Txt.TabIndex = 1;
            // 
            // natTitel3Lb
            // 
            this.natTitel3Lb.AutoSize = true;
            this.natTitel3Lb.Location = new System.Drawing.Point(3, 32);
            this.natTitel3Lb.Name = "natTitel3Lb";
            this.natTitel3Lb.Size = new System.Drawing.Size(36, 13);
            this.natTitel3Lb.TabIndex = 2;
            this.natTitel3Lb.Text = "Titel 3";
            // 
            // natTitel3Txt
            // 
            this.natTitel3Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natTitel3Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natTitel3Txt.Location = new System.Drawing.Point(200, 29);
            this.natTitel3Txt.MaxLength = 50;
            this.natTitel3Txt.Name = "natTitel3Txt";
            this.natTitel3Txt.Size = new System.Drawing.Size(97, 20);
            this.natTitel3Txt.TabIndex = 3;
            // 
            // natTitel4Lb
            // 
            this.natTitel4Lb.AutoSize = true;
            this.natTitel4Lb.Location = new System.Drawing.Point(3, 58);
            this.natTitel4Lb.Name = "natTitel4Lb";
            this.natTitel4Lb.Size = new System.Drawing.Size(36, 13);
            this.natTitel4Lb.TabIndex = 4;
            this.natTitel4Lb.Text = "Titel 4";
            // 
            // natTitel4Txt
            // 
            this.natTitel4Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natTitel4Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natTitel4Txt.Location = new System.Drawing.Point(200, 55);
            this.natTitel4Txt.MaxLength = 50;
            this.natTitel4Txt.Name = "natTitel4Txt";
            this.natTitel4Txt.Size = new System.Drawing.Size(97, 20);
            this.natTitel4Txt.TabIndex = 5;
            // 
            // natFamilienstandPanel
            // 
            this.natFamilienstandPanel.Controls.Add(this.natFamilienstandSeitTxt);
            this.natFamilienstandPanel.Controls.Add(this.natFamilienstandSeitLb);
            this.natFamilienstandPanel.Controls.Add(this.natFamilienstandLb);
            this.natFamilienstandPanel.Controls.Add(this.natFamilienstandCb);
            this.natFamilienstandPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natFamilienstandPanel.Location = new System.Drawing.Point(0, 290);
            this.natFamilienstandPanel.Name = "natFamilienstandPanel";
            this.natFamilienstandPanel.Size = new System.Drawing.Size(300, 56);
            this.natFamilienstandPanel.TabIndex = 11;
            // 
            // natFamilienstandSeitTxt
            // 
            this.natFamilienstandSeitTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natFamilienstandSeitTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natFamilienstandSeitTxt.Location = new System.Drawing.Point(200, 33);
            this.natFamilienstandSeitTxt.MaxLength = 50;
            this.natFamilienstandSeitTxt.Name = "natFamilienstandSeitTxt";
            this.natFamilienstandSeitTxt.Size = new System.Drawing.Size(97, 20);
            this.natFamilienstandSeitTxt.TabIndex = 3;
            // 
            // natFamilienstandSeitLb
            // 
            this.natFamilienstandSeitLb.AutoSize = true;
            this.natFamilienstandSeitLb.Location = new System.Drawing.Point(3, 36);
            this.natFamilienstandSeitLb.Name = "natFamilienstandSeitLb";
            this.natFamilienstandSeitLb.Size = new System.Drawing.Size(90, 13);
            this.natFamilienstandSeitLb.TabIndex = 2;
            this.natFamilienstandSeitLb.Text = "Familienstand seit";
            // 
            // natFamilienstandLb
            // 
            this.natFamilienstandLb.AutoSize = true;
            this.natFamilienstandLb.Location = new System.Drawing.Point(3, 9);
            this.natFamilienstandLb.Name = "natFamilienstandLb";
            this.natFamilienstandLb.Size = new System.Drawing.Size(71, 13);
            this.natFamilienstandLb.TabIndex = 0;
            this.natFamilienstandLb.Text = "Familienstand";
            // 
            // natFamilienstandCb
            // 
            this.natFamilienstandCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natFamilienstandCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.natFamilienstandCb.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.natFamilienstandCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natFamilienstandCb.Location = new System.Drawing.Point(200, 6);
            this.natFamilienstandCb.Name = "natFamilienstandCb";
            this.natFamilienstandCb.Size = new System.Drawing.Size(97, 21);
            this.natFamilienstandCb.TabIndex = 1;
            this.natFamilienstandCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // natKonfessionPanel
            // 
            this.natKonfessionPanel.Controls.Add(this.natKonfessionLb);
            this.natKonfessionPanel.Controls.Add(this.natKonfessionCb);
            this.natKonfessionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natKonfessionPanel.Location = new System.Drawing.Point(0, 263);
            this.natKonfessionPanel.Name = "natKonfessionPanel";
            this.natKonfessionPanel.Size = new System.Drawing.Size(300, 27);
            this.natKonfessionPanel.TabIndex = 10;
            // 
            // natKonfessionLb
            // 
            this.natKonfessionLb.AutoSize = true;
            this.natKonfessionLb.Location = new System.Drawing.Point(3, 6);
            this.natKonfessionLb.Name = "natKonfessionLb";
            this.natKonfessionLb.Size = new System.Drawing.Size(59, 13);
            this.natKonfessionLb.TabIndex = 0;
            this.natKonfessionLb.Text = "Konfession";
            // 
            // natKonfessionCb
            // 
            this.natKonfessionCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natKonfessionCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.natKonfessionCb.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.natKonfessionCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natKonfessionCb.Location = new System.Drawing.Point(200, 3);
            this.natKonfessionCb.Name = "natKonfessionCb";
            this.natKonfessionCb.Size = new System.Drawing.Size(97, 21);
            this.natKonfessionCb.TabIndex = 1;
            this.natKonfessionCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // natBerufAusgeuebtPanel
            // 
            this.natBerufAusgeuebtPanel.Controls.Add(this.natBerufTaetigTxt);
            this.natBerufAusgeuebtPanel.Controls.Add(this.natBerufTaetigLb);
            this.natBerufAusgeuebtPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natBerufAusgeuebtPanel.Location = new System.Drawing.Point(0, 238);
            this.natBerufAusgeuebtPanel.Name = "natBerufAusgeuebtPanel";
            this.natBerufAusgeuebtPanel.Size = new System.Drawing.Size(300, 25);
            this.natBerufAusgeuebtPanel.TabIndex = 9;
            // 
            // natBerufTaetigTxt
            // 
            this.natBerufTaetigTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natBerufTaetigTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natBerufTaetigTxt.Location = new System.Drawing.Point(200, 3);
            this.natBerufTaetigTxt.MaxLength = 50;
            this.natBerufTaetigTxt.Name = "natBerufTaetigTxt";
            this.natBerufTaetigTxt.Size = new System.Drawing.Size(97, 20);
            this.natBerufTaetigTxt.TabIndex = 1;
            // 
            // natBerufTaetigLb
            // 
            this.natBerufTaetigLb.AutoSize = true;
            this.natBerufTaetigLb.Location = new System.Drawing.Point(3, 6);
            this.natBerufTaetigLb.Name = "natBerufTaetigLb";
            this.natBerufTaetigLb.Size = new System.Drawing.Size(89, 13);
            this.natBerufTaetigLb.TabIndex = 0;
            this.natBerufTaetigLb.Text = "Ausgeübter Beruf";
            // 
            // natName2Panel
            // 
            this.natName2Panel.Controls.Add(this.vdbName2PictureBox);
            this.natName2Panel.Controls.Add(this.baseName2Txt);
            this.natName2Panel.Controls.Add(this.baseName2Lb);
            this.natName2Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natName2Panel.Location = new System.Drawing.Point(0, 212);
            this.natName2Panel.Name = "natName2Panel";
            this.natName2Panel.Size = new System.Drawing.Size(300, 26);
            this.natName2Panel.TabIndex = 8;
            // 
            // vdbName2PictureBox
            // 
            this.vdbName2PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbName2PictureBox.Location = new System.Drawing.Point(47, 6);
            this.vdbName2PictureBox.Name = "vdbName2PictureBox";
            this.vdbName2PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbName2PictureBox.TabIndex = 5;
            this.vdbName2PictureBox.TabStop = false;
            // 
            // baseName2Txt
            // 
            this.baseName2Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.baseName2Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.baseName2Txt.Location = new System.Drawing.Point(200, 3);
            this.baseName2Txt.MaxLength = 255;
            this.baseName2Txt.Name = "baseName2Txt";
            this.baseName2Txt.Size = new System.Drawing.Size(97, 20);
            this.baseName2Txt.TabIndex = 1;
            // 
            // baseName2Lb
            // 
            this.baseName2Lb.AutoSize = true;
            this.baseName2Lb.Location = new System.Drawing.Point(3, 6);
            this.baseName2Lb.Name = "baseName2Lb";
            this.baseName2Lb.Size = new System.Drawing.Size(44, 13);
            this.baseName2Lb.TabIndex = 0;
            this.baseName2Lb.Text = "Name 2";
            // 
            // natName1Panel
            // 
            this.natName1Panel.Controls.Add(this.vdbName1PictureBox);
            this.natName1Panel.Controls.Add(this.baseName1Txt);
            this.natName1Panel.Controls.Add(this.baseName1Lb);
            this.natName1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natName1Panel.Location = new System.Drawing.Point(0, 186);
            this.natName1Panel.Name = "natName1Panel";
            this.natName1Panel.Size = new System.Drawing.Size(300, 26);
            this.natName1Panel.TabIndex = 7;
            // 
            // vdbName1PictureBox
            // 
            this.vdbName1PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbName1PictureBox.Location = new System.Drawing.Point(47, 6);
            this.vdbName1PictureBox.Name = "vdbName1PictureBox";
            this.vdbName1PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbName1PictureBox.TabIndex = 5;
            this.vdbName1PictureBox.TabStop = false;
            // 
            // baseName1Txt
            // 
            this.baseName1Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.baseName1Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.baseName1Txt.Location = new System.Drawing.Point(200, 3);
            this.baseName1Txt.MaxLength = 255;
            this.baseName1Txt.Name = "baseName1Txt";
            this.baseName1Txt.Size = new System.Drawing.Size(97, 20);
            this.baseName1Txt.TabIndex = 1;
            this.baseName1Txt.Leave += new System.EventHandler(this.baseName1Txt_Leave);
            // 
            // baseName1Lb
            // 
            this.baseName1Lb.AutoSize = true;
            this.baseName1Lb.Location = new System.Drawing.Point(3, 6);
            this.baseName1Lb.Name = "baseName1Lb";
            this.baseName1Lb.Size = new System.Drawing.Size(44, 13);
            this.baseName1Lb.TabIndex = 0;
            this.baseName1Lb.Text = "Name 1";
            // 
            // natVorname2Panel
            // 
            this.natVorname2Panel.Controls.Add(this.vdbVorname2PictureBox);
            this.natVorname2Panel.Controls.Add(this.natVorname2Txt);
            this.natVorname2Panel.Controls.Add(this.natVorname2Lb);
            this.natVorname2Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natVorname2Panel.Location = new System.Drawing.Point(0, 160);
            this.natVorname2Panel.Name = "natVorname2Panel";
            this.natVorname2Panel.Size = new System.Drawing.Size(300, 26);
            this.natVorname2Panel.TabIndex = 6;
            // 
            // vdbVorname2PictureBox
            // 
            this.vdbVorname2PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbVorname2PictureBox.Location = new System.Drawing.Point(61, 6);
            this.vdbVorname2PictureBox.Name = "vdbVorname2PictureBox";
            this.vdbVorname2PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbVorname2PictureBox.TabIndex = 4;
            this.vdbVorname2PictureBox.TabStop = false;
            // 
            // natVorname2Txt
            // 
            this.natVorname2Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natVorname2Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natVorname2Txt.Location = new System.Drawing.Point(200, 3);
            this.natVorname2Txt.MaxLength = 50;
            this.natVorname2Txt.Name = "natVorname2Txt";
            this.natVorname2Txt.Size = new System.Drawing.Size(97, 20);
            this.natVorname2Txt.TabIndex = 1;
            // 
            // natVorname2Lb
            // 
            this.natVorname2Lb.AutoSize = true;
            this.natVorname2Lb.Location = new System.Drawing.Point(3, 6);
            this.natVorname2Lb.Name = "natVorname2Lb";
            this.natVorname2Lb.Size = new System.Drawing.Size(58, 13);
            this.natVorname2Lb.TabIndex = 0;
            this.natVorname2Lb.Text = "Vorname 2";
            // 
            // natVorname1Panel
            // 
            this.natVorname1Panel.Controls.Add(this.vdbVorname1PictureBox);
            this.natVorname1Panel.Controls.Add(this.natVorname1Txt);
            this.natVorname1Panel.Controls.Add(this.natVorname1Lb);
            this.natVorname1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natVorname1Panel.Location = new System.Drawing.Point(0, 134);
            this.natVorname1Panel.Name = "natVorname1Panel";
            this.natVorname1Panel.Size = new System.Drawing.Size(300, 26);
            this.natVorname1Panel.TabIndex = 5;
            // 
            // vdbVorname1PictureBox
            // 
            this.vdbVorname1PictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbVorname1PictureBox.Location = new System.Drawing.Point(61, 6);
            this.vdbVorname1PictureBox.Name = "vdbVorname1PictureBox";
            this.vdbVorname1PictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbVorname1PictureBox.TabIndex = 3;
            this.vdbVorname1PictureBox.TabStop = false;
            // 
            // natVorname1Txt
            // 
            this.natVorname1Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natVorname1Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natVorname1Txt.Location = new System.Drawing.Point(200, 3);
            this.natVorname1Txt.MaxLength = 50;
            this.natVorname1Txt.Name = "natVorname1Txt";
            this.natVorname1Txt.Size = new System.Drawing.Size(97, 20);
            this.natVorname1Txt.TabIndex = 1;
            // 
            // natVorname1Lb
            // 
            this.natVorname1Lb.AutoSize = true;
            this.natVorname1Lb.Location = new System.Drawing.Point(3, 6);
            this.natVorname1Lb.Name = "natVorname1Lb";
            this.natVorname1Lb.Size = new System.Drawing.Size(58, 13);
            this.natVorname1Lb.TabIndex = 0;
            this.natVorname1Lb.Text = "Vorname 1";
            // 
            // natTitel1Panel
            // 
            this.natTitel1Panel.Controls.Add(this.vdbTitlePictureBox);
            this.natTitel1Panel.Controls.Add(this.natTitel1Txt);
            this.natTitel1Panel.Controls.Add(this.natTitel1Lb);
            this.natTitel1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natTitel1Panel.Location = new System.Drawing.Point(0, 107);
            this.natTitel1Panel.Name = "natTitel1Panel";
            this.natTitel1Panel.Size = new System.Drawing.Size(300, 27);
            this.natTitel1Panel.TabIndex = 4;
            // 
            // vdbTitlePictureBox
            // 
            this.vdbTitlePictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbTitlePictureBox.Location = new System.Drawing.Point(30, 6);
            this.vdbTitlePictureBox.Name = "vdbTitlePictureBox";
            this.vdbTitlePictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbTitlePictureBox.TabIndex = 2;
            this.vdbTitlePictureBox.TabStop = false;
            // 
            // natTitel1Txt
            // 
            this.natTitel1Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natTitel1Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natTitel1Txt.Location = new System.Drawing.Point(200, 3);
            this.natTitel1Txt.MaxLength = 50;
            this.natTitel1Txt.Name = "natTitel1Txt";
            this.natTitel1Txt.Size = new System.Drawing.Size(97, 20);
            this.natTitel1Txt.TabIndex = 1;
            // 
            // natTitel1Lb
            // 
            this.natTitel1Lb.AutoSize = true;
            this.natTitel1Lb.Location = new System.Drawing.Point(3, 6);
            this.natTitel1Lb.Name = "natTitel1Lb";
            this.natTitel1Lb.Size = new System.Drawing.Size(27, 13);
            this.natTitel1Lb.TabIndex = 0;
            this.natTitel1Lb.Text = "Titel";
            // 
            // natAnredePanel
            // 
            this.natAnredePanel.Controls.Add(this.natGeschlechtLb);
            this.natAnredePanel.Controls.Add(this.natGeschlechtCb);
            this.natAnredePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natAnredePanel.Location = new System.Drawing.Point(0, 80);
            this.natAnredePanel.Name = "natAnredePanel";
            this.natAnredePanel.Size = new System.Drawing.Size(300, 27);
            this.natAnredePanel.TabIndex = 3;
            // 
            // natGeschlechtLb
            // 
            this.natGeschlechtLb.AutoSize = true;
            this.natGeschlechtLb.Location = new System.Drawing.Point(3, 6);
            this.natGeschlechtLb.Name = "natGeschlechtLb";
            this.natGeschlechtLb.Size = new System.Drawing.Size(41, 13);
            this.natGeschlechtLb.TabIndex = 0;
            this.natGeschlechtLb.Text = "Anrede";
            // 
            // natGeschlechtCb
            // 
            this.natGeschlechtCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natGeschlechtCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.natGeschlechtCb.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.natGeschlechtCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natGeschlechtCb.Location = new System.Drawing.Point(200, 3);
            this.natGeschlechtCb.Name = "natGeschlechtCb";
            this.natGeschlechtCb.Size = new System.Drawing.Size(97, 21);
            this.natGeschlechtCb.TabIndex = 1;
            this.natGeschlechtCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // jurVorname1Panel
            // 
            this.jurVorname1Panel.Controls.Add(this.jurVorname1Txt);
            this.jurVorname1Panel.Controls.Add(this.label1);
            this.jurVorname1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.jurVorname1Panel.Location = new System.Drawing.Point(0, 54);
            this.jurVorname1Panel.Name = "jurVorname1Panel";
            this.jurVorname1Panel.Size = new System.Drawing.Size(300, 26);
            this.jurVorname1Panel.TabIndex = 2;
            this.jurVorname1Panel.VisibleChanged += new System.EventHandler(this.jurVorname1Panel_VisibleChanged);
            // 
            // jurVorname1Txt
            // 
            this.jurVorname1Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.jurVorname1Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jurVorname1Txt.Location = new System.Drawing.Point(200, 3);
            this.jurVorname1Txt.MaxLength = 50;
            this.jurVorname1Txt.Name = "jurVorname1Txt";
            this.jurVorname1Txt.Size = new System.Drawing.Size(97, 20);
            this.jurVorname1Txt.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Vorname";
            // 
            // jurTitel1Panel
            // 
            this.jurTitel1Panel.Controls.Add(this.jurTitel1Txt);
            this.jurTitel1Panel.Controls.Add(this.label3);
            this.jurTitel1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.jurTitel1Panel.Location = new System.Drawing.Point(0, 27);
            this.jurTitel1Panel.Name = "jurTitel1Panel";
            this.jurTitel1Panel.Size = new System.Drawing.Size(300, 27);
            this.jurTitel1Panel.TabIndex = 1;
            // 
            // jurTitel1Txt
            // 
            this.jurTitel1Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.jurTitel1Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jurTitel1Txt.Location = new System.Drawing.Point(200, 3);
            this.jurTitel1Txt.MaxLength = 50;
            this.jurTitel1Txt.Name = "jurTitel1Txt";
            this.jurTitel1Txt.Size = new System.Drawing.Size(97, 20);
            this.jurTitel1Txt.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Titel";
            // 
            // jurAnredePanel
            // 
            this.jurAnredePanel.Controls.Add(this.label2);
            this.jurAnredePanel.Controls.Add(this.jurGeschlechtCb);
            this.jurAnredePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.jurAnredePanel.Location = new System.Drawing.Point(0, 0);
            this.jurAnredePanel.Name = "jurAnredePanel";
            this.jurAnredePanel.Size = new System.Drawing.Size(300, 27);
            this.jurAnredePanel.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Anrede";
            // 
            // jurGeschlechtCb
            // 
            this.jurGeschlechtCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.jurGeschlechtCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.jurGeschlechtCb.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.jurGeschlechtCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jurGeschlechtCb.Location = new System.Drawing.Point(200, 3);
            this.jurGeschlechtCb.Name = "jurGeschlechtCb";
            this.jurGeschlechtCb.Size = new System.Drawing.Size(97, 21);
            this.jurGeschlechtCb.TabIndex = 1;
            // 
            // bottomPanel
            // 
            this.bottomPanel.AutoSize = true;
            this.bottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 478);
            this.bottomPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(300, 30);
            this.bottomPanel.TabIndex = 15;
            // 
            // stichPanel
            // 
            this.stichPanel.AutoSize = true;
            this.stichPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.stichPanel.Controls.Add(this.stichDatePanel);
            this.stichPanel.Controls.Add(this.stichGrid);
            this.stichPanel.Controls.Add(this.stichToolStrip);
            this.stichPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.stichPanel.Location = new System.Drawing.Point(0, 19);
            this.stichPanel.Name = "stichPanel";
            this.stichPanel.Size = new System.Drawing.Size(300, 136);
            this.stichPanel.TabIndex = 0;
            // 
            // stichDatePanel
            // 
            this.stichDatePanel.Controls.Add(this.gueltigAbTxt);
            this.stichDatePanel.Controls.Add(this.gueltigAbLb);
            this.stichDatePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.stichDatePanel.Location = new System.Drawing.Point(0, 110);
            this.stichDatePanel.Name = "stichDatePanel";
            this.stichDatePanel.Size = new System.Drawing.Size(300, 26);
            this.stichDatePanel.TabIndex = 0;
            // 
            // gueltigAbTxt
            // 
            this.gueltigAbTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.gueltigAbTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gueltigAbTxt.Location = new System.Drawing.Point(200, 3);
            this.gueltigAbTxt.Name = "gueltigAbTxt";
            this.gueltigAbTxt.Size = new System.Drawing.Size(97, 20);
            this.gueltigAbTxt.TabIndex = 1;
            // 
            // gueltigAbLb
            // 
            this.gueltigAbLb.AutoSize = true;
            this.gueltigAbLb.Location = new System.Drawing.Point(3, 6);
            this.gueltigAbLb.Name = "gueltigAbLb";
            this.gueltigAbLb.Size = new System.Drawing.Size(49, 13);
            this.gueltigAbLb.TabIndex = 0;
            this.gueltigAbLb.Text = "Gültig ab";
            // 
            // stichGrid
            // 
            this.stichGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.stichGrid.AutoGenerateColumns = false;
            this.stichGrid.AutoResize = false;
            this.stichGrid.ColumnInfo = resources.GetString("stichGrid.ColumnInfo");
            this.stichGrid.DataSource = this.bindingSource;
            this.stichGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.stichGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.stichGrid.ExtendLastCol = true;
            this.stichGrid.Location = new System.Drawing.Point(0, 25);
            this.stichGrid.Name = "stichGrid";
            this.stichGrid.Rows.Count = 1;
            this.stichGrid.Rows.DefaultSize = 17;
            this.stichGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.stichGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.stichGrid.Size = new System.Drawing.Size(300, 85);
            this.stichGrid.StyleInfo = resources.GetString("stichGrid.StyleInfo");
            this.stichGrid.TabIndex = 1;
            this.stichGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.stichGrid_BeforeEdit);
            this.stichGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.stichGrid_SetupEditor);
            this.stichGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.stichGrid_ValidateEdit);
            this.stichGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.stichGrid_OwnerDrawCell);
            // 
            // stichToolStrip
            // 
            this.stichToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.stichToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stichVisibleStripBn,
            this.toolStripSeparator1,
            this.stichAddStripBn,
            this.stichRemoveStripBn});
            this.stichToolStrip.Location = new System.Drawing.Point(0, 0);
            this.stichToolStrip.Name = "stichToolStrip";
            this.stichToolStrip.Size = new System.Drawing.Size(300, 25);
            this.stichToolStrip.TabIndex = 0;
            this.stichToolStrip.Text = "toolStrip1";
            // 
            // stichVisibleStripBn
            // 
            this.stichVisibleStripBn.CheckOnClick = true;
            this.stichVisibleStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stichVisibleStripBn.Image = global::Vallalia.Properties.Resources.Calendar_scheduleHS;
            this.stichVisibleStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stichVisibleStripBn.Name = "stichVisibleStripBn";
            this.stichVisibleStripBn.Size = new System.Drawing.Size(23, 22);
            this.stichVisibleStripBn.Text = "Stichtagsbezogene Daten anzeigen";
            this.stichVisibleStripBn.CheckedChanged += new System.EventHandler(this.stichVisibleStripBn_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // stichAddStripBn
            // 
            this.stichAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stichAddStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.stichAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stichAddStripBn.Name = "stichAddStripBn";
            this.stichAddStripBn.Size = new System.Drawing.Size(23, 22);
            this.stichAddStripBn.Text = "Gültigkeit neusetzen";
            this.stichAddStripBn.Click += new System.EventHandler(this.stichAddStripBn_Click);
            // 
            // stichRemoveStripBn
            // 
            this.stichRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stichRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.stichRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stichRemoveStripBn.Name = "stichRemoveStripBn";
            this.stichRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.stichRemoveStripBn.Text = "Gültigkeit entfernen";
            this.stichRemoveStripBn.Click += new System.EventHandler(this.stichRemoveStripBn_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EditPersonendatenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.stichPanel);
            this.MinimumSize = new System.Drawing.Size(300, 0);
            this.Name = "EditPersonendatenControl";
            this.Size = new System.Drawing.Size(300, 663);
            this.Text = "Personendaten";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.controlPanel.ResumeLayout(false);
            this.controlPanel.PerformLayout();
            this.natStaatsangehoerigPanel.ResumeLayout(false);
            this.natStaatsangehoerigPanel.PerformLayout();
            this.jurBranchePanel.ResumeLayout(false);
            this.jurBranchePanel.PerformLayout();
            this.natTitel234Panel.ResumeLayout(false);
            this.natTitel234Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitle4PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitle3PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitle2PictureBox)).EndInit();
            this.natFamilienstandPanel.ResumeLayout(false);
            this.natFamilienstandPanel.PerformLayout();
            this.natKonfessionPanel.ResumeLayout(false);
            this.natKonfessionPanel.PerformLayout();
            this.natBerufAusgeuebtPanel.ResumeLayout(false);
            this.natBerufAusgeuebtPanel.PerformLayout();
            this.natName2Panel.ResumeLayout(false);
            this.natName2Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbName2PictureBox)).EndInit();
            this.natName1Panel.ResumeLayout(false);
            this.natName1Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbName1PictureBox)).EndInit();
            this.natVorname2Panel.ResumeLayout(false);
            this.natVorname2Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbVorname2PictureBox)).EndInit();
            this.natVorname1Panel.ResumeLayout(false);
            this.natVorname1Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbVorname1PictureBox)).EndInit();
            this.natTitel1Panel.ResumeLayout(false);
            this.natTitel1Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbTitlePictureBox)).EndInit();
            this.natAnredePanel.ResumeLayout(false);
            this.natAnredePanel.PerformLayout();
            this.jurVorname1Panel.ResumeLayout(false);
            this.jurVorname1Panel.PerformLayout();
            this.jurTitel1Panel.ResumeLayout(false);
            this.jurTitel1Panel.PerformLayout();
            this.jurAnredePanel.ResumeLayout(false);
            this.jurAnredePanel.PerformLayout();
            this.stichPanel.ResumeLayout(false);
            this.stichPanel.PerformLayout();
            this.stichDatePanel.ResumeLayout(false);
            this.stichDatePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stichGrid)).EndInit();
            this.stichToolStrip.ResumeLayout(false);
            this.stichToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Panel natName1Panel;
        #region elemente
        private System.Windows.Forms.TextBox baseName2Txt;
        private System.Windows.Forms.Label baseName2Lb;
        private System.Windows.Forms.TextBox baseName1Txt;
        private System.Windows.Forms.Label baseName1Lb;
        private System.Windows.Forms.Panel natFamilienstandPanel;
        private System.Windows.Forms.TextBox natVorname2Txt;
        private System.Windows.Forms.Label natVorname2Lb;
        private System.Windows.Forms.TextBox natVorname1Txt;
        private System.Windows.Forms.Label natVorname1Lb;
        private System.Windows.Forms.Label natGeschlechtLb;
        private System.Windows.Forms.ComboBox natGeschlechtCb;
        private System.Windows.Forms.TextBox natTitel4Txt;
        private System.Windows.Forms.Label natTitel4Lb;
        private System.Windows.Forms.TextBox natTitel3Txt;
        private System.Windows.Forms.Label natTitel3Lb;
        private System.Windows.Forms.TextBox natTitel2Txt;
        private System.Windows.Forms.Label natTitel2Lb;
        private System.Windows.Forms.TextBox natTitel1Txt;
        private System.Windows.Forms.Label natTitel1Lb;
        private System.Windows.Forms.TextBox natBerufTaetigTxt;
        private System.Windows.Forms.Label natBerufTaetigLb;
        private System.Windows.Forms.Label natFamilienstandLb;
        private System.Windows.Forms.ComboBox natFamilienstandCb;
        private System.Windows.Forms.TextBox natFamilienstandSeitTxt;
        private System.Windows.Forms.Label natFamilienstandSeitLb;
        private System.Windows.Forms.Label natKonfessionLb;
        private System.Windows.Forms.ComboBox natKonfessionCb;
        private System.Windows.Forms.TextBox jurBrancheTxt;
        private System.Windows.Forms.Label jurBrancheLb;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel natAnredePanel;
        private System.Windows.Forms.Panel natName2Panel;
        private System.Windows.Forms.Panel natVorname1Panel;
        private System.Windows.Forms.Panel natKonfessionPanel;
        private System.Windows.Forms.Panel natTitel234Panel;
        private System.Windows.Forms.Panel natVorname2Panel;
        private System.Windows.Forms.Panel natTitel1Panel;
        private System.Windows.Forms.Panel natBerufAusgeuebtPanel;
        private System.Windows.Forms.Panel jurBranchePanel;
        private System.Windows.Forms.Panel stichPanel;
        private ProfessionalFlexGrid stichGrid;
        private ToolStripEx stichToolStrip;
        private System.Windows.Forms.Panel stichDatePanel;
        private System.Windows.Forms.TextBox gueltigAbTxt;
        private System.Windows.Forms.Label gueltigAbLb;
        private System.Windows.Forms.ToolStripButton stichAddStripBn;
        private System.Windows.Forms.ToolStripButton stichRemoveStripBn;

        private Panel bottomPanel;
        private Panel controlPanel;
        private ToolStripButton stichVisibleStripBn;
        private ToolStripSeparator toolStripSeparator1;
        private Panel natStaatsangehoerigPanel;
        private Label natStaatsangehoerigLb;
        private ComboBox natStaatsangehoerigCb;
        private ToolTip vdbRelevantToolTip;
        private PictureBox vdbTitlePictureBox;
        private PictureBox vdbTitle4PictureBox;
        private PictureBox vdbTitle3PictureBox;
        private PictureBox vdbTitle2PictureBox;
        private PictureBox vdbName2PictureBox;
        private PictureBox vdbName1PictureBox;
        private PictureBox vdbVorname2PictureBox;
        private PictureBox vdbVorname1PictureBox;
        private Panel jurVorname1Panel;
        private TextBox jurVorname1Txt;
        private Label label1;
        private Panel jurTitel1Panel;
        private TextBox jurTitel1Txt;
        private Label label3;
        private Panel jurAnredePanel;
        private Label label2;
        private ComboBox jurGeschlechtCb;
        #endregion
    }
}
