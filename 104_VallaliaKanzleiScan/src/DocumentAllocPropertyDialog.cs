/*
 * A settings dialog for the document folder, the only setting it changes. The disabled text box is
 * bound to Settings.Default.DocumentPath, so a folder picked with the browse button lands in the
 * setting at once. The Save button marks the dialog OK only when a different folder was picked.
 * The closing handler then keeps or discards the setting according to that result, so pressing
 * Save without a change behaves like Abort.
 */
using Vallalia.Kanzlei.Scan.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    internal class DocumentAllocPropertyDialog : Form
    {
        /// <summary>
        /// Becomes true once the folder browser returns a path that differs from the text box. The
        /// text box is disabled, so the browse button is the only way the path can change.
        /// </summary>
        bool _changed;
        public DocumentAllocPropertyDialog()
        {
            _changed = false;
            this.InitializeComponent();
        }

        #region Event Handler
        private void _btDocFold_Click(object sender, EventArgs e)
        {
            _foldDialog = new FolderBrowserDialog();
            _foldDialog.Description = "Auswahl des Dokumentenverzeichnisses";
            _foldDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            // Opens the browser at the folder currently shown.
            _foldDialog.SelectedPath = _txDocumentFolder.Text;
            if (_foldDialog.ShowDialog(this) == DialogResult.OK) 
            {
                // Because of |= the flag stays true after a change. Picking folder B and then the
                // original A again still counts as a change, so Save returns OK.
                _changed |= _txDocumentFolder.Text != _foldDialog.SelectedPath;
                _txDocumentFolder.Text = _foldDialog.SelectedPath;
            }
        }

        private void DocumentAllocPropertyDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The text box is bound to DocumentPath with OnPropertyChanged, so the chosen path is
            // already in Settings.Default; only the OK result writes it to disk, any other close
            // reloads the stored one.
            if (this.DialogResult == DialogResult.OK)
            {
                Properties.Settings.Default.Save();
            }
            else
            {
                Properties.Settings.Default.Reload();
            }
        }

        private void _btSave_Click(object sender, EventArgs e)
        {
            // Without a change, DialogResult is left unset. The close therefore reaches the
            // closing handler as a non-OK result, and the unchanged settings are reloaded.
            if (_changed)
            {
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        private void _btAbort_Click(object sender, EventArgs e)
        {
            // Closing without OK makes the closing handler reload, which drops a folder the
            // binding had already pushed into Settings.Default.
            this.Close();
        }
        #endregion

		#region Component Designer generierter Code

		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing && components != null)
            {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
        private System.Windows.Forms.Label label1;
        private FolderBrowserDialog _foldDialog;
        private System.Windows.Forms.Button _btDocFold;
        private TextBox _txDocumentFolder;
        private Button _btSave;
        private Button _btAbort;

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._foldDialog = new System.Windows.Forms.FolderBrowserDialog();
            this._btDocFold = new System.Windows.Forms.Button();
            this._btSave = new System.Windows.Forms.Button();
            this._btAbort = new System.Windows.Forms.Button();
            this._txDocumentFolder = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Dokumentenverzeichnis";
            // 
            // _btDocFold
            // 
            this._btDocFold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btDocFold.Location = new System.Drawing.Point(326, 12);
            this._btDocFold.Name = "_btDocFold";
            this._btDocFold.Size = new System.Drawing.Size(25, 20);
            this._btDocFold.TabIndex = 2;
            this._btDocFold.Text = "...";
            this._btDocFold.UseVisualStyleBackColor = true;
            this._btDocFold.Click += new System.EventHandler(this._btDocFold_Click);
            // 
            // _btSave
            // 
            this._btSave.Location = new System.Drawing.Point(195, 96);
            this._btSave.Name = "_btSave";
            this._btSave.Size = new System.Drawing.Size(75, 23);
            this._btSave.TabIndex = 3;
            this._btSave.Text = "Speichern";
            this._btSave.UseVisualStyleBackColor = true;
            this._btSave.Click += new System.EventHandler(this._btSave_Click);
            // 
            // _btAbort
            // 
            this._btAbort.Location = new System.Drawing.Point(276, 96);
            this._btAbort.Name = "_btAbort";
            this._btAbort.Size = new System.Drawing.Size(75, 23);
            this._btAbort.TabIndex = 4;
            this._btAbort.Text = "Abbruch";
            this._btAbort.UseVisualStyleBackColor = true;
            this._btAbort.Click += new System.EventHandler(this._btAbort_Click);
            // 
            // _txDocumentFolder
            // 
            this._txDocumentFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txDocumentFolder.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Vallalia.Kanzlei.Scan.Properties.Settings.Default, "DocumentPath", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._txDocumentFolder.Enabled = false;
            this._txDocumentFolder.Location = new System.Drawing.Point(139, 12);
            this._txDocumentFolder.Name = "_txDocumentFolder";
            this._txDocumentFolder.Size = new System.Drawing.Size(181, 21);
            this._txDocumentFolder.TabIndex = 1;
            this._txDocumentFolder.Text = global::Vallalia.Kanzlei.Scan.Properties.Settings.Default.DocumentPath;
            // 
            // DocumentAllocPropertyDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 131);
            this.Controls.Add(this._btAbort);
            this.Controls.Add(this._btSave);
            this.Controls.Add(this._txDocumentFolder);
            this.Controls.Add(this._btDocFold);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DocumentAllocPropertyDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocumentAllocPropertyDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
		#endregion
    }
}
