/*
 * Lets the user view and change the EODB database name stored in the TORDEREL configuration of one
 * drive. The public constructor loads that configuration and puts its current name into the text
 * box. Saving writes the text back through the config's EODBName setter and closes the dialog with
 * OK, which ShowConfigDialog reports as true. Testing opens and at once closes a connection to the
 * entered name with the standard EODB user, and shows any failure through ExceptionHandler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Data;

namespace Vallalia.Config
{
	/// <summary>
	/// Dialog zum Ändern der TORDEREL-Konfiguration
	/// </summary>
	internal class ConfigDialog : PositionedForm
	{
	    private readonly TorderelConfig config;
		
		private ConfigDialog()
		{
			// The designer controls must exist before the public constructor fills eodbTextBox,
			// which is why it chains to this constructor.
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;
		}

		///<summary>
		/// Erstellt einen neuen Dialog
		/// </summary>
		/// <param name="laufwerk">Laufwerk, auf dem sich die Datei torderel.cfg befindet.</param>
		/// <exception cref="ArgumentException">Falsches Argument angegeben.</exception>
		internal ConfigDialog(string laufwerk) : this()
		{
		    config = TorderelConfig.GetConfig(laufwerk);
		    eodbTextBox.Text = config.EODBName;
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			try
			{
				using(GetWorkerStatus())
				{
				    // If writing the setting throws, DialogResult is never set to OK, so the
				    // dialog stays open and shows the error.
				    config.EODBName = eodbTextBox.Text;
					DialogResult = DialogResult.OK;
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}
		
		private void TestEODBButton_Click(object sender, EventArgs e)
		{
			// Blocks an empty name before any TORDEREL interop is started.
			if(String.IsNullOrEmpty(eodbTextBox.Text))
			{
				MessageBox.Show(this, "Geben Sie bitte den vollständigen Namen der EODB Datenbank ein.", "Testen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				// GetConnection opens the connection; disposing it right away is the whole test. A
				// name and user already resolved once reuse the cached connection string without a
				// new COM call.
				using(GetWorkerStatus())
				    using(TorderelConnectionManager manager = new TorderelConnectionManager())
					    using(manager.GetConnection(eodbTextBox.Text, TorderelConnectionManager.StandardEODBUserName))
					    {}
				MessageBox.Show(this, "Verbindung konnte erfolgreich aufgebaut werden.", "Test bestanden", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#region Form designer generated code
		///<summary>Freigabe aller verwendeten Ressourcen.</summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox eodbTextBox;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button testEODBButton;

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der
		/// Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.eodbTextBox = new System.Windows.Forms.TextBox();
			this.saveButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.testEODBButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "EODB Datenbank:";
			// 
			// eodbTextBox
			// 
			this.eodbTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right));
			this.eodbTextBox.Location = new System.Drawing.Point(114, 14);
			this.eodbTextBox.Name = "eodbTextBox";
			this.eodbTextBox.Size = new System.Drawing.Size(324, 20);
			this.eodbTextBox.TabIndex = 1;
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.saveButton.Location = new System.Drawing.Point(334, 75);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 3;
			this.saveButton.Text = "&Speichern";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(415, 75);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// testEODBButton
			// 
			this.testEODBButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.testEODBButton.AutoSize = true;
			this.testEODBButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.testEODBButton.Location = new System.Drawing.Point(444, 12);
			this.testEODBButton.Name = "testEODBButton";
			this.testEODBButton.Size = new System.Drawing.Size(46, 23);
			this.testEODBButton.TabIndex = 2;
			this.testEODBButton.Text = "testen";
			this.testEODBButton.UseVisualStyleBackColor = true;
			this.testEODBButton.Click += new System.EventHandler(this.TestEODBButton_Click);
			// 
			// ConfigDialog
			// 
			this.AcceptButton = this.saveButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(502, 110);
			this.Controls.Add(this.testEODBButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.eodbTextBox);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TORDEREL Konfiguration";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
