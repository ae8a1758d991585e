using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.DirectCopy
{
    /// <summary>
    /// Chooses files on the remote-desktop client (open) or a file name there (save): the client's directories on
    /// the left, the files of the selected directory, filtered like a file dialog ("Bezeichnung|*.pdf;*.tif|...").
    /// </summary>
    class RemoteFileDialog : Form
    {
        private readonly IntPtr channel;
        private readonly bool open;
        private readonly string selectedPath;
        private readonly List<FileDialogFilter> filters = new List<FileDialogFilter>();
        private List<string> filenames = new List<string>();
        private string filter;

        private RemoteDirectoryControl remoteDirectoryControl;
        private ListBox filesLb;
        private TextBox filenameTb;
        private ComboBox filterCb;
        private Button okBn;
        private Button abbrBn;

        public RemoteFileDialog(IntPtr channel, bool open, string selectedPath)
        {
            InitializeComponent();
            this.channel = channel;
            this.open = open;
            this.selectedPath = selectedPath;
            this.Text = open ? "Datei öffnen" : "Datei speichern";
            this.okBn.Text = open ? "Öffnen" : "Speichern";
        }

        /// <summary>
        /// Pairs of description and patterns, separated by '|'; the patterns of one pair by ';'.
        /// </summary>
        public string Filter
        {
            get { return this.filter; }
            set
            {
                this.filter = value;
                this.filters.Clear();
                string[] parts = (value ?? string.Empty).Split('|');
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    this.filters.Add(new FileDialogFilter(parts[i + 1], parts[i]));
                }
                this.filterCb.Items.Clear();
                foreach (FileDialogFilter f in this.filters)
                {
                    this.filterCb.Items.Add(f.Bezeichnung);
                }
                if (this.filterCb.Items.Count > 0)
                {
                    this.filterCb.SelectedIndex = 0;
                }
            }
        }

        public bool Multiselect
        {
            get { return this.filesLb.SelectionMode == SelectionMode.MultiExtended; }
            set { this.filesLb.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        /// <summary>
        /// The chosen file with its path on the client; before showing, the name proposed for saving.
        /// </summary>
        public string Filename
        {
            get { return this.filenames.Count > 0 ? this.filenames[0] : this.filenameTb.Text; }
            set { this.filenameTb.Text = value; }
        }

        public List<string> Filenames
        {
            get { return this.filenames; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.remoteDirectoryControl.Display(this.channel, this.selectedPath);
        }

        private List<string> CurrentPatterns()
        {
            int index = this.filterCb.SelectedIndex;
            return index >= 0 && index < this.filters.Count ? this.filters[index].Filter : null;
        }

        private void ShowFiles()
        {
            this.filesLb.Items.Clear();
            string dir = this.remoteDirectoryControl.SelectedPath;
            if (string.IsNullOrEmpty(dir))
            {
                return;
            }
            foreach (string file in RemoteDirectory.GetFiles(this.channel, dir, CurrentPatterns()))
            {
                this.filesLb.Items.Add(file);
            }
        }

        private static string Combine(string dir, string name)
        {
            if (name.Contains(":") || name.StartsWith("\\"))
            {
                return name;
            }
            return dir.TrimEnd('\\') + "\\" + name;
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            string dir = this.remoteDirectoryControl.SelectedPath;
            List<string> chosen = new List<string>();
            if (this.open)
            {
                foreach (object item in this.filesLb.SelectedItems)
                {
                    chosen.Add(Combine(dir, (string)item));
                }
            }
            else if (!string.IsNullOrEmpty(dir) && this.filenameTb.Text.Trim().Length > 0)
            {
                chosen.Add(Combine(dir, this.filenameTb.Text.Trim()));
            }

            if (chosen.Count == 0)
            {
                MessageBox.Show(this, this.open ? "Sie haben keine Datei ausgewählt." : "Sie haben keinen Dateinamen angegeben.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            this.filenames = chosen;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void filesLb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.filesLb.SelectedItem != null)
            {
                this.filenameTb.Text = (string)this.filesLb.SelectedItem;
            }
        }

        private void InitializeComponent()
        {
            this.remoteDirectoryControl = new RemoteDirectoryControl();
            this.filesLb = new ListBox();
            this.filenameTb = new TextBox();
            this.filterCb = new ComboBox();
            this.okBn = new Button();
            this.abbrBn = new Button();
            this.SuspendLayout();
            this.remoteDirectoryControl.Location = new Point(8, 8);
            this.remoteDirectoryControl.Size = new Size(220, 320);
            this.remoteDirectoryControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.remoteDirectoryControl.SelectedPathChanged += (s, e) => this.ShowFiles();
            this.filesLb.Location = new Point(236, 8);
            this.filesLb.Size = new Size(300, 320);
            this.filesLb.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.filesLb.SelectedIndexChanged += this.filesLb_SelectedIndexChanged;
            this.filesLb.DoubleClick += this.okBn_Click;
            this.filenameTb.Location = new Point(8, 336);
            this.filenameTb.Size = new Size(360, 20);
            this.filenameTb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.filterCb.DropDownStyle = ComboBoxStyle.DropDownList;
            this.filterCb.Location = new Point(376, 336);
            this.filterCb.Size = new Size(160, 21);
            this.filterCb.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.filterCb.SelectedIndexChanged += (s, e) => this.ShowFiles();
            this.okBn.Location = new Point(380, 368);
            this.okBn.Size = new Size(75, 23);
            this.okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okBn.Click += this.okBn_Click;
            this.abbrBn.Location = new Point(461, 368);
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.Click += this.abbrBn_Click;
            this.AcceptButton = this.okBn;
            this.CancelButton = this.abbrBn;
            this.ClientSize = new Size(544, 399);
            this.Controls.AddRange(new Control[] { this.remoteDirectoryControl, this.filesLb, this.filenameTb, this.filterCb, this.okBn, this.abbrBn });
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
