namespace Vallalia.Rechnungswesen.Kassenbuch
{
	partial class KontenArtAuswahlDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.weiterButton = new System.Windows.Forms.Button();
			this.abbrechenButton = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// weiterButton
			// 
			this.weiterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.weiterButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.weiterButton.Location = new System.Drawing.Point(116, 77);
			this.weiterButton.Name = "weiterButton";
			this.weiterButton.Size = new System.Drawing.Size(75, 23);
			this.weiterButton.TabIndex = 1;
			this.weiterButton.Text = "&Ok";
			this.weiterButton.UseVisualStyleBackColor = true;
			// 
			// abbrechenButton
			// 
			this.abbrechenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrechenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.abbrechenButton.Location = new System.Drawing.Point(197, 77);
			this.abbrechenButton.Name = "abbrechenButton";
			this.abbrechenButton.Size = new System.Drawing.Size(75, 23);
			this.abbrechenButton.TabIndex = 2;
			this.abbrechenButton.Text = "Abbre&chen";
			this.abbrechenButton.UseVisualStyleBackColor = true;
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.FormattingEnabled = true;
			this.listBox1.IntegralHeight = false;
			this.listBox1.Location = new System.Drawing.Point(12, 12);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(260, 59);
			this.listBox1.TabIndex = 0;
			this.listBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseDoubleClick);
			// 
			// KontenArtAuswahlDialog
			// 
			this.AcceptButton = this.weiterButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.abbrechenButton;
			this.ClientSize = new System.Drawing.Size(284, 112);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.abbrechenButton);
			this.Controls.Add(this.weiterButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "KontenArtAuswahlDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auswahl Kontenart";
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button weiterButton;
		private System.Windows.Forms.Button abbrechenButton;
		private System.Windows.Forms.ListBox listBox1;
	}
}
