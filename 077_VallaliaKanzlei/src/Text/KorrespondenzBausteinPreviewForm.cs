/*
 * Shows one text block read-only in a docked text control, with its Bezeichnung in the window
 * title. Its Inhalt is loaded as RTF only once the window is shown.
 */
using System;
using System.Windows.Forms;
using Vallalia.Kanzlei;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	internal class KorrespondenzBausteinPreviewForm : Form
    {
		private readonly KorrBaustein baustein;

		private System.ComponentModel.IContainer components;
		private TXTextControl.TextControl textControl;

		public KorrespondenzBausteinPreviewForm(KorrBaustein baustein)
		{
            InitializeComponent();

			this.baustein = baustein;
			this.Text = "Bausteinvorschau - " + baustein.Bezeichnung;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Clears the designer placeholder text, so a block with empty or null Inhalt shows a
			// blank page instead.
			textControl.Text = String.Empty;

			if (!String.IsNullOrEmpty(baustein.Inhalt))
			{
				this.textControl.Load(baustein.Inhalt, StringStreamType.RichTextFormat);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.textControl = new TXTextControl.TextControl();
			this.SuspendLayout();
			// 
			// textControl
			// 
			this.textControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textControl.EditMode = TXTextControl.EditMode.ReadOnly;
			this.textControl.Font = new System.Drawing.Font("Arial", 10F);
			this.textControl.Location = new System.Drawing.Point(0, 0);
			this.textControl.Name = "textControl";
			this.textControl.PageMargins.Bottom = 79;
			this.textControl.PageMargins.Left = 79;
			this.textControl.PageMargins.Right = 79;
			this.textControl.PageMargins.Top = 79;
			this.textControl.Size = new System.Drawing.Size(671, 491);
			this.textControl.TabIndex = 0;
			this.textControl.Text = "textControl1";
			this.textControl.ViewMode = TXTextControl.ViewMode.Normal;
			// 
			// KorrespondenzBausteinPreviewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(671, 491);
			this.Controls.Add(this.textControl);
			this.Name = "KorrespondenzBausteinPreviewForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Bausteinvorschau";
			this.ResumeLayout(false);
		}
	}
}
