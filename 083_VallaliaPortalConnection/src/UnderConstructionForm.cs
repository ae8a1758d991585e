/*
 * Shows a fixed-size maintenance dialog: a picture, a panel hosting a browser control that loads
 * the address given to the constructor once the form is shown, and one OK button that works as
 * both accept and cancel button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Portal.Connection.Properties;

namespace Vallalia.Portal.Connection
{
    internal class UnderConstructionForm : Form
    {
        private readonly string www;

        public UnderConstructionForm(string www)
        {
            InitializeComponent();
            // Set after InitializeComponent so the system message-box font replaces the designer
            // font.
            Font = SystemFonts.MessageBoxFont;

            BackColor = VallaliaColorTable.StammBackColor;

            this.www = www;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            infoWebBrowser.Navigate(www);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            okButton = new Button();
            pictureBox1 = new PictureBox();
            infoTextPanel = new Panel();
            infoWebBrowser = new WebBrowser();
            ((ISupportInitialize) pictureBox1).BeginInit();
            infoTextPanel.SuspendLayout();
            SuspendLayout();
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(497, 257);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 0;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Resources.underConstruction;
            pictureBox1.Location = new System.Drawing.Point(12, 13);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(54, 50);
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // infoTextPanel
            // 
            infoTextPanel.Anchor =
                AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            infoTextPanel.BackColor = System.Drawing.Color.White;
            infoTextPanel.BorderStyle = BorderStyle.FixedSingle;
            infoTextPanel.Controls.Add(infoWebBrowser);
            infoTextPanel.Location = new System.Drawing.Point(72, 12);
            infoTextPanel.Name = "infoTextPanel";
            infoTextPanel.Size = new System.Drawing.Size(500, 239);
            infoTextPanel.TabIndex = 2;
            // 
            // infoWebBrowser
            // 
            infoWebBrowser.AllowNavigation = false;
            infoWebBrowser.AllowWebBrowserDrop = false;
            infoWebBrowser.Dock = DockStyle.Fill;
            infoWebBrowser.IsWebBrowserContextMenuEnabled = false;
            infoWebBrowser.Location = new System.Drawing.Point(0, 0);
            infoWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            infoWebBrowser.Name = "infoWebBrowser";
            infoWebBrowser.Size = new System.Drawing.Size(498, 237);
            infoWebBrowser.TabIndex = 4;
            infoWebBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // UnderConstructionForm
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(584, 292);
            Controls.Add(infoTextPanel);
            Controls.Add(pictureBox1);
            Controls.Add(okButton);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(600, 330);
            Name = "UnderConstructionForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Wartungsarbeiten";
            ((ISupportInitialize) pictureBox1).EndInit();
            infoTextPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        private IContainer components;
        private Button okButton;
        private PictureBox pictureBox1;
        private Panel infoTextPanel;
        private WebBrowser infoWebBrowser;
    }
}
