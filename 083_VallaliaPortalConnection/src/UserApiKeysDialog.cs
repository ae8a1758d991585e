/*
 * Lets the user view or create the GetMyInvoices API key for the given AuthInfo. On first show it
 * loads the key through UserApiKeyManager, then enables create only while no key exists and copy
 * only while one does. Both async handlers report a status text through an IProgress, which shows
 * the marquee bar and label. Each handler reports null in finally to hide them again and passes
 * errors to ExceptionHandler.
 */
using Vallalia.Common;
using Vallalia.Portal.Connection.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Portal.Connection
{
    public class UserApiKeysDialog : Form
    {
        private readonly AuthInfo _auth;
        private readonly IProgress<string> _progress;

        public UserApiKeysDialog(AuthInfo auth)
        {
            InitializeComponent();

            _auth = auth ?? throw new ArgumentNullException(nameof(auth));
            // Progress<string> created on the UI thread posts its callback back to that thread, so
            // Progress may update controls safely from any report.
            _progress = new Progress<string>(Progress);
        }

        private void Progress(string status)
        {
            statusLabel.Text = status;
            // A null or whitespace status hides both the bar and the label; this is how the
            // finally blocks clear the status.
            progressBar.Visible = !string.IsNullOrWhiteSpace(status);
            statusLabel.Visible = !string.IsNullOrWhiteSpace(status);
        }

        /// <summary>
        /// async void: nothing awaits this method, so every exception has to be caught here.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                _progress.Report("Benutzer API Keys werden geladen...");
                
                SetText(await UserApiKeyManager.LoadGmiKey(_auth));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                _progress.Report(null);
            }
        }

        private void SetText(UserApiKey gmiKey)
        {
            // A null key or null Key leaves the box empty, enables create and disables copy; a
            // non-empty key does the reverse.
            gmiApiKeyTextBox.Text = gmiKey?.Key;
            copyGetMyInvoicesKeyButton.Enabled = !string.IsNullOrWhiteSpace(gmiKey?.Key);
            createGMIApiKeyButton.Enabled = string.IsNullOrWhiteSpace(gmiKey?.Key);
        }

        private async void createGMIApiKeyButton_Click(object sender, EventArgs e)
        {
            try
            {
                _progress.Report("GetMyInvoices API Key wird erstellt...");

                SetText(await UserApiKeyManager.CreateGmiKey(_auth));
            }
            catch (Exception exception)
            {
                ExceptionHandler.Show(this, exception);
            }
            finally
            {
                _progress.Report(null);
            }
        }

        private void copyGetMyInvoicesKeyButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(gmiApiKeyTextBox.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            gmiApiKeyTextBox = new TextBox();
            label1 = new Label();
            createGMIApiKeyButton = new Button();
            infoLabel = new Label();
            infoPanel = new Panel();
            pictureBox1 = new PictureBox();
            button1 = new Button();
            toolTip = new ToolTip(components);
            copyGetMyInvoicesKeyButton = new Button();
            statusPanel = new Panel();
            statusLabel = new Label();
            progressBar = new ProgressBar();
            infoPanel.SuspendLayout();
            ((ISupportInitialize) pictureBox1).BeginInit();
            statusPanel.SuspendLayout();
            SuspendLayout();
            // 
            // gmiApiKeyTextBox
            // 
            gmiApiKeyTextBox.Location = new System.Drawing.Point(137, 78);
            gmiApiKeyTextBox.Name = "gmiApiKeyTextBox";
            gmiApiKeyTextBox.ReadOnly = true;
            gmiApiKeyTextBox.Size = new System.Drawing.Size(308, 20);
            gmiApiKeyTextBox.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 81);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(119, 13);
            label1.TabIndex = 1;
            label1.Text = "GetMyInvoices API-Key";
            // 
            // createGMIApiKeyButton
            // 
            createGMIApiKeyButton.Enabled = false;
            createGMIApiKeyButton.Image = Resources.NewDocumentHS;
            createGMIApiKeyButton.Location = new System.Drawing.Point(490, 75);
            createGMIApiKeyButton.Name = "createGMIApiKeyButton";
            createGMIApiKeyButton.Size = new System.Drawing.Size(33, 25);
            createGMIApiKeyButton.TabIndex = 2;
            createGMIApiKeyButton.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip.SetToolTip(createGMIApiKeyButton, "Erstellt einen API-Key für GetMyInvoices");
            createGMIApiKeyButton.UseVisualStyleBackColor = true;
            createGMIApiKeyButton.Click += new EventHandler(createGMIApiKeyButton_Click);
            // 
            // infoLabel
            // 
            infoLabel.Dock = DockStyle.Fill;
            infoLabel.Location = new System.Drawing.Point(39, 0);
            infoLabel.Name = "infoLabel";
            infoLabel.Size = new System.Drawing.Size(498, 67);
            infoLabel.TabIndex = 3;
            infoLabel.Text = "Hier können Sie API Keys erstellen. Mit einem API Key ist es möglich, dass ein Dritthersteller dem vallalia.portal Daten/Dokumente zur Verfügung stellen kann.";
            infoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // infoPanel
            // 
            infoPanel.BackColor = System.Drawing.Color.White;
            infoPanel.Controls.Add(infoLabel);
            infoPanel.Controls.Add(pictureBox1);
            infoPanel.Dock = DockStyle.Top;
            infoPanel.Location = new System.Drawing.Point(0, 0);
            infoPanel.Name = "infoPanel";
            infoPanel.Size = new System.Drawing.Size(537, 67);
            infoPanel.TabIndex = 4;
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Left;
            pictureBox1.Image = Resources.info;
            pictureBox1.Location = new System.Drawing.Point(0, 0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(39, 67);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.DialogResult = DialogResult.Cancel;
            button1.Location = new System.Drawing.Point(450, 120);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 5;
            button1.Text = "Abbrechen";
            button1.UseVisualStyleBackColor = true;
            // 
            // copyGetMyInvoicesKeyButton
            // 
            copyGetMyInvoicesKeyButton.Enabled = false;
            copyGetMyInvoicesKeyButton.Image = Resources.CopyLongTextToClipboard_16x;
            copyGetMyInvoicesKeyButton.Location = new System.Drawing.Point(451, 75);
            copyGetMyInvoicesKeyButton.Name = "copyGetMyInvoicesKeyButton";
            copyGetMyInvoicesKeyButton.Size = new System.Drawing.Size(33, 25);
            copyGetMyInvoicesKeyButton.TabIndex = 2;
            copyGetMyInvoicesKeyButton.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip.SetToolTip(copyGetMyInvoicesKeyButton, "Kopiert den GetMyInvoices API-Key in die Zwischenablage");
            copyGetMyInvoicesKeyButton.UseVisualStyleBackColor = true;
            copyGetMyInvoicesKeyButton.Click += new EventHandler(copyGetMyInvoicesKeyButton_Click);
            // 
            // statusPanel
            // 
            statusPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            statusPanel.Controls.Add(statusLabel);
            statusPanel.Controls.Add(progressBar);
            statusPanel.Location = new System.Drawing.Point(13, 120);
            statusPanel.Name = "statusPanel";
            statusPanel.Size = new System.Drawing.Size(431, 23);
            statusPanel.TabIndex = 6;
            // 
            // statusLabel
            // 
            statusLabel.Dock = DockStyle.Fill;
            statusLabel.Location = new System.Drawing.Point(100, 0);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(331, 23);
            statusLabel.TabIndex = 1;
            statusLabel.Text = "...";
            statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            statusLabel.Visible = false;
            // 
            // progressBar
            // 
            progressBar.Dock = DockStyle.Left;
            progressBar.Location = new System.Drawing.Point(0, 0);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(100, 23);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 0;
            progressBar.Visible = false;
            // 
            // UserApiKeysDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(537, 155);
            Controls.Add(statusPanel);
            Controls.Add(button1);
            Controls.Add(infoPanel);
            Controls.Add(copyGetMyInvoicesKeyButton);
            Controls.Add(createGMIApiKeyButton);
            Controls.Add(label1);
            Controls.Add(gmiApiKeyTextBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserApiKeysDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Benutzer API Key";
            infoPanel.ResumeLayout(false);
            ((ISupportInitialize) pictureBox1).EndInit();
            statusPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private TextBox gmiApiKeyTextBox;
        private Label label1;
        private Button createGMIApiKeyButton;
        private Label infoLabel;
        private Panel infoPanel;
        private PictureBox pictureBox1;
        private Button button1;
        private ToolTip toolTip;
        private Panel statusPanel;
        private Label statusLabel;
        private ProgressBar progressBar;
        private Button copyGetMyInvoicesKeyButton;
    }
}
