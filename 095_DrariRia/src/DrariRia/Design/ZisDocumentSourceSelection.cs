/*
 * A small fixed-size dialog asks which source a document import should come from: a file dialog,
 * DirectCopy or a scanner. All three buttons share one click handler that records the matching
 * DocumentSource and closes the dialog, and the caller reads SelectedSource after ShowDialog
 * returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Net;
using Vallalia.Properties;

namespace DrariRia.Design
{
    /// <summary>
    /// Bietet die Möglichkeit, die Quelle für einen Dokumenten-Import
    /// auszuwählen.
    /// </summary>
    internal sealed class ZisDocumentSourceSelection : Form
    {
        /// <summary>
        /// Stays None until a source button is pressed, so closing the window any other way leaves
        /// None.
        /// </summary>
        private DocumentSource _selectedSource;

        private IContainer components;
        private Button searchButton;
        private Label label1;
        private Button searchDcButton;
        private Button scanButton;

        /// <summary>
        /// Erstellt eine neue <see cref="ZisDocumentSourceSelection"/>-Instanz.
        /// </summary>
        public ZisDocumentSourceSelection()
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;
            // The DirectCopy option can only be chosen if DirectCopy.IsAvailable is true when the
            // dialog is built; it is not checked again later.
            searchDcButton.Enabled = DirectCopy.IsAvailable;
        }

        /// <summary>
        /// Bestimmt die im Dialog ausgewählte Option.
        /// </summary>
        /// <value>Eine <see cref="DocumentSource"/>-Instanz, die angibt, welche
        /// Quelle gewählt wurde.</value>
        public DocumentSource SelectedSource
        {
            get
            {
                return _selectedSource;
            }
        }

        #region Eventhandling

        /// <summary>
        /// The sender tells the buttons apart; for example, scanButton sets Scan, and since that is
        /// not None the dialog closes with OK.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (sender == searchButton)
            {
                _selectedSource = DocumentSource.File;
            }
            else if (sender == searchDcButton)
            {
                _selectedSource = DocumentSource.DirectCopy;
            }
            else if (sender == scanButton)
            {
                _selectedSource = DocumentSource.Scan;
            }

            // A sender other than the three buttons leaves the previous value, which is still None
            // on a first call, and that gives Cancel.
            DialogResult = _selectedSource != DocumentSource.None ? DialogResult.OK : DialogResult.Cancel;  
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// No button has a DialogResult and no CancelButton is set, so only button_Click or the
        /// window's close box ends the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            searchButton = new Button();
            label1 = new Label();
            searchDcButton = new Button();
            scanButton = new Button();
            SuspendLayout();
            // 
            // searchButton
            // 
            searchButton.Image = Resources.Open;
            searchButton.ImageAlign = ContentAlignment.MiddleLeft;
            searchButton.Location = new Point(12, 25);
            searchButton.Name = "searchButton";
            searchButton.Size = new Size(161, 23);
            searchButton.TabIndex = 0;
            searchButton.Text = "Durchsuchen";
            searchButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            searchButton.UseVisualStyleBackColor = true;
            searchButton.Click += new EventHandler(button_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(142, 13);
            label1.TabIndex = 1;
            label1.Text = "Bitte wählen Sie eine Quelle:";
            // 
            // searchDcButton
            // 
            searchDcButton.Image = Resources.openRemoteFolder;
            searchDcButton.ImageAlign = ContentAlignment.MiddleLeft;
            searchDcButton.Location = new Point(12, 54);
            searchDcButton.Name = "searchDcButton";
            searchDcButton.Size = new Size(161, 23);
            searchDcButton.TabIndex = 0;
            searchDcButton.Text = "Durchsuchen (Direct.Copy)";
            searchDcButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            searchDcButton.UseVisualStyleBackColor = true;
            searchDcButton.Click += new EventHandler(button_Click);
            // 
            // scanButton
            // 
            scanButton.Image = Resources.Scanner_16;
            scanButton.ImageAlign = ContentAlignment.MiddleLeft;
            scanButton.Location = new Point(12, 83);
            scanButton.Name = "scanButton";
            scanButton.Size = new Size(161, 23);
            scanButton.TabIndex = 0;
            scanButton.Text = "Scan";
            scanButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            scanButton.UseVisualStyleBackColor = true;
            scanButton.Click += new EventHandler(button_Click);
            // 
            // ZisDocumentSourceSelection
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(185, 116);
            Controls.Add(label1);
            Controls.Add(scanButton);
            Controls.Add(searchDcButton);
            Controls.Add(searchButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ZisDocumentSourceSelection";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Dokument zuordnen";
            ResumeLayout(false);
            PerformLayout();
        }

        #region DocumentSource

        /// <summary>
        /// Bestimmt die Quellenarten, die zur Verfügung stehen.
        /// </summary>
        public enum DocumentSource
        {
            /// <summary>
            /// Es ist keine Quelle ausgewählt.
            /// </summary>
            None,

            /// <summary>
            /// Die Datei kommt aus einem "herkömmlichen" Dateidialog.
            /// </summary>
            File,

            /// <summary>
            /// Die Datei kommt von Direct Copy.
            /// </summary>
            DirectCopy,

            /// <summary>
            /// Die Datei stammt von einem Scanner.
            /// </summary>
            Scan
        }

        #endregion
    }
}
