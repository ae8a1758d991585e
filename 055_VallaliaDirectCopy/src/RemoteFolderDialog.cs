/*
 * Modal dialog around RemoteDirectoryControl. The constructor stores the channel and start path
 * and sets the description and title, and the tree is filled only in OnShown. OK copies the
 * control's selected full path into SelectedPath. Cancel, or closing the window in any other way,
 * leaves SelectedPath at its start value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.DirectCopy
{
    /// <summary>
    /// Abbilden eines Dialogs zur Auswahl eines Verzeichnisses von einem Remoterechner
    /// </summary>
    class RemoteFolderDialog : Form
    {
        private IntPtr channel;
        private string selectedPath;

        private System.ComponentModel.IContainer components = null;
        private Label descriptionLb;
        private RemoteDirectoryControl remoteDirectoryControl;
        private Button abbrBn;
        private Button okBn;
        private Panel panel1;

        /// <summary>
        /// initalisiert eine neue RemoteFolderDialog-Klasseninstanz
        /// </summary>
        /// <param name="channel">mit dieser Client-ID wird die Verbindung zum Remoterechner gerufen</param>
        public RemoteFolderDialog(IntPtr channel, string title, string description, string selectedPath)
        {
            InitializeComponent();

            this.channel = channel;
            this.selectedPath = selectedPath;

            // An empty description hides the label, so the docked tree takes the whole panel.
            if (string.IsNullOrEmpty(description))
            {
                this.descriptionLb.Visible = false;
            }
            else
            {
                this.descriptionLb.Text = description;
            }

            // Without a title the designer caption stays.
            if (!string.IsNullOrEmpty(title))
            {
                this.Text = title;
            }
        }

        public string SelectedPath { get { return this.selectedPath; } }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Remote drives are queried only after the form is shown, starting from the path given
            // to the constructor.
            this.remoteDirectoryControl.Display(this.channel, this.selectedPath);
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // The OK result is set only when a node is selected; otherwise a notice is shown and
            // the dialog stays open.
            if (!string.IsNullOrEmpty(this.remoteDirectoryControl.SelectedPath))
            {
                this.selectedPath = this.remoteDirectoryControl.SelectedPath;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show
                (
                    this,
                    "Sie haben kein Verzeichnis ausgewählt.",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteFolderDialog));
            this.descriptionLb = new Label();
            this.remoteDirectoryControl = new RemoteDirectoryControl();
            this.abbrBn = new Button();
            this.okBn = new Button();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // descriptionLb
            // 
            this.descriptionLb.Dock = DockStyle.Top;
            this.descriptionLb.Location = new Point(0, 0);
            this.descriptionLb.Name = "descriptionLb";
            this.descriptionLb.Size = new Size(315, 39);
            this.descriptionLb.TabIndex = 0;
            this.descriptionLb.Text = "Ordner auswählen";
            // 
            // remoteDirectoryControl
            // 
            this.remoteDirectoryControl.Dock = DockStyle.Fill;
            this.remoteDirectoryControl.Location = new Point(0, 39);
            this.remoteDirectoryControl.Name = "remoteDirectoryControl";
            this.remoteDirectoryControl.Size = new Size(315, 310);
            this.remoteDirectoryControl.TabIndex = 1;
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.Location = new Point(252, 367);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.TabIndex = 2;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okBn.Location = new Point(171, 367);
            this.okBn.Name = "okBn";
            this.okBn.Size = new Size(75, 23);
            this.okBn.TabIndex = 3;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new EventHandler(this.okBn_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.remoteDirectoryControl);
            this.panel1.Controls.Add(this.descriptionLb);
            this.panel1.Location = new Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(315, 349);
            this.panel1.TabIndex = 4;
            // 
            // RemoteFolderDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(339, 402);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.abbrBn);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "RemoteFolderDialog";
            this.Text = "Ordner auswählen";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
