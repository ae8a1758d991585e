/*
 * Shows a ColorEditorUI in a small fixed tool window, preset to the colour passed in. Picking a
 * colour in the editor sets DialogResult to OK and Escape sets it to Cancel; the caller then reads
 * Color.
 */
namespace Vallalia.Drawing.Design
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	internal class ColorDialogForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		private ColorEditorUI colorEditorUI1;

		public ColorDialogForm(Color preselect)
		{
			InitializeComponent();
			colorEditorUI1.Value = preselect;
		}

		public Color Color
		{
			get { return colorEditorUI1.Value; }
		}

		private void colorEditorUI1_ColorSelected(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void ColorDialogForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview lets the form see Escape before the focused child control does.
			if (e.KeyChar == (char)(int)Keys.Escape)
			{
				e.Handled = true;
				DialogResult = DialogResult.Cancel;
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
			this.colorEditorUI1 = new Vallalia.Drawing.Design.ColorEditorUI();
			this.SuspendLayout();
			this.colorEditorUI1.Location = new System.Drawing.Point(12, 12);
			this.colorEditorUI1.MaximumSize = new System.Drawing.Size(259, 253);
			this.colorEditorUI1.MinimumSize = new System.Drawing.Size(259, 253);
			this.colorEditorUI1.Name = "colorEditorUI1";
			this.colorEditorUI1.Size = new System.Drawing.Size(259, 253);
			this.colorEditorUI1.TabIndex = 0;
			this.colorEditorUI1.Value = System.Drawing.Color.Empty;
			this.colorEditorUI1.ColorSelected += new System.EventHandler(this.colorEditorUI1_ColorSelected);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(283, 277);
			this.Controls.Add(this.colorEditorUI1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorDialogForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Farbe auswählen";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ColorDialogForm_KeyPress);
			this.ResumeLayout(false);
		}
	}
}
