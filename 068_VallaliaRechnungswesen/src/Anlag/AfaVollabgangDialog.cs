/*
 * A small modal dialog that asks whether the month of disposal counts in a full disposal. OK
 * writes the checkbox state, which starts checked, into the container's AfaBuchungBilanz, and
 * Cancel leaves it untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Anlag {
	internal class AfaVollabgangDialog : Form {
		#region Fields

		#region Private

		private AfaBuchungBilanzContainer container;

		#endregion Private

		#region Designer

		private System.ComponentModel.IContainer components;
		private CheckBox abgangsMonatCheckBox;
		private Button okButton;
		private Button abbrechenButton;

		#endregion

		#endregion Fields

		#region Constructors

		internal AfaVollabgangDialog(AfaBuchungBilanzContainer container) {
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;
			this.container = container;
		}

		#endregion Constructors

		#region Event Handling

		/// <summary>
		/// okButton has DialogResult OK, so the form closes after this handler;
		/// InclusiveAbgangsMonat is written only here.
		/// </summary>
		private void okButton_Click(Object sender, EventArgs e) {
			container.AfaBuchungBilanz.InclusiveAbgangsMonat = abgangsMonatCheckBox.Checked;
		}

		#endregion Event Handling

		#region Designer

		protected override void Dispose(Boolean disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.abgangsMonatCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.abbrechenButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// abgangsMonatCheckBox
			// 
			this.abgangsMonatCheckBox.AutoSize = true;
			this.abgangsMonatCheckBox.Checked = true;
			this.abgangsMonatCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.abgangsMonatCheckBox.Location = new Point(12, 10);
			this.abgangsMonatCheckBox.Name = "abgangsMonatCheckBox";
			this.abgangsMonatCheckBox.Size = new System.Drawing.Size(199, 17);
			this.abgangsMonatCheckBox.TabIndex = 8;
			this.abgangsMonatCheckBox.Text = "Monat des Abgangs berücksichtigen";
			this.abgangsMonatCheckBox.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new Point(95, 40);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// abbrechenButton
			// 
			this.abbrechenButton.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrechenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.abbrechenButton.Location = new Point(176, 40);
			this.abbrechenButton.Name = "abbrechenButton";
			this.abbrechenButton.Size = new Size(75, 23);
			this.abbrechenButton.TabIndex = 7;
			this.abbrechenButton.TabStop = false;
			this.abbrechenButton.Text = "Abbrechen";
			this.abbrechenButton.UseVisualStyleBackColor = true;
			// 
			// AfaVollabgangDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.abbrechenButton;
			this.ClientSize = new Size(263, 73);
			this.Controls.Add(this.abgangsMonatCheckBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.abbrechenButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AfaVollabgangDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Vollabgang";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer
	}
}
