/*
 * Modal dialog that lets the user pick a folder to import from and choose whether items are
 * copied, optionally remembering both in the application settings. The constructor prefills the
 * controls from the stored settings and the browse button replaces the path. The import button
 * closes the form with OK only when the folder exists, and the caller then reads Path and Copy.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.DTS
{
    public class ImportItems : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox _txtPath;
        private Button btnSearch;
        private Button _btnImport;
        private Button _btnCancel;
        private Label label2;
        private FolderBrowserDialog _folderBrowser;
        private CheckBox _chbxSaveDir;
        private CheckBox _chbxCopy;
        private PictureBox pictureBox1;

        public ImportItems()
        {
            InitializeComponent();

            // The stored copy flag is applied only when a folder was stored too. With an empty
            // stored folder both checkboxes keep their designer defaults.
            if (Properties.Settings.Default.DefaultImportDirectory != "")
            {
                _txtPath.Text = Properties.Settings.Default.DefaultImportDirectory;
                _chbxCopy.Checked = Properties.Settings.Default.CopyItems;
                _chbxSaveDir.Checked = true;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Browsing starts at the typed path when there is one, otherwise at the desktop.
            if (_txtPath.Text.Length > 0)
                _folderBrowser.SelectedPath = _txtPath.Text;
            else
                _folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;

            if (_folderBrowser.ShowDialog() == DialogResult.OK)
            {
                _txtPath.Text = _folderBrowser.SelectedPath;
                // A newly browsed folder is not remembered unless the user checks the save box
                // again.
                _chbxSaveDir.Checked = false;
            }
        }

        private void _btnImport_Click(object sender, EventArgs e)
        {
            // An empty or missing path keeps the dialog open with a warning, so a caller that gets
            // OK knows the folder existed at that moment.
            if (Directory.Exists(_txtPath.Text))
            {
                if (_chbxSaveDir.Checked)
                {
                    Properties.Settings.Default.DefaultImportDirectory = _txtPath.Text;
                    Properties.Settings.Default.CopyItems = _chbxCopy.Checked;
                    Properties.Settings.Default.Save();
                }

                // Setting DialogResult on a modal form closes it and becomes the return value of
                // ShowDialog.
                DialogResult = DialogResult.OK;
            }
            else
                MessageBox.Show(Properties.Resources.InvalidDirectory, Properties.Resources.SelectImportDirectory, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public String Path
        {
            get
            {
                return _txtPath.Text;
            }
        }

        public bool Copy
        {
            get { return _chbxCopy.Checked; }
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportItems));
            this.label1 = new System.Windows.Forms.Label();
            this._txtPath = new System.Windows.Forms.TextBox();
            this._btnImport = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this._folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this._chbxSaveDir = new System.Windows.Forms.CheckBox();
            this._chbxCopy = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSearch = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _txtPath
            // 
            resources.ApplyResources(this._txtPath, "_txtPath");
            this._txtPath.Name = "_txtPath";
            // 
            // _btnImport
            // 
            resources.ApplyResources(this._btnImport, "_btnImport");
            this._btnImport.Name = "_btnImport";
            this._btnImport.UseVisualStyleBackColor = true;
            this._btnImport.Click += new System.EventHandler(this._btnImport_Click);
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _folderBrowser
            // 
            resources.ApplyResources(this._folderBrowser, "_folderBrowser");
            // 
            // _chbxSaveDir
            // 
            resources.ApplyResources(this._chbxSaveDir, "_chbxSaveDir");
            this._chbxSaveDir.Name = "_chbxSaveDir";
            this._chbxSaveDir.UseVisualStyleBackColor = true;
            // 
            // _chbxCopy
            // 
            resources.ApplyResources(this._chbxCopy, "_chbxCopy");
            this._chbxCopy.Name = "_chbxCopy";
            this._chbxCopy.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::Vallalia.Kanzlei.DTS.Properties.Resources.info1;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Image = global::Vallalia.Kanzlei.DTS.Properties.Resources.dir_24;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // ImportItems
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._chbxCopy);
            this.Controls.Add(this._chbxSaveDir);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnImport);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this._txtPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ImportItems";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
