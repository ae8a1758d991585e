#pragma warning disable 1591

namespace DrariRia.Design
{
	partial class LeistungstypenForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Vallalia.Stamm.Kanzlei.LeaControl leaControl;
		private System.Windows.Forms.Button auftragsCodeBn;
		private System.Windows.Forms.TextBox auftragsCodeTxt;
		private System.Windows.Forms.Label auftragsCodeLb;
		private System.Windows.Forms.BindingSource bindingSource;
		private System.Windows.Forms.Button abbrechenBn;
		private System.Windows.Forms.Button uebernehmenBn;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.auftragsCodeBn = new System.Windows.Forms.Button();
			this.auftragsCodeTxt = new System.Windows.Forms.TextBox();
			this.auftragsCodeLb = new System.Windows.Forms.Label();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.abbrechenBn = new System.Windows.Forms.Button();
			this.uebernehmenBn = new System.Windows.Forms.Button();
			this.leaControl = new Vallalia.Stamm.Kanzlei.LeaControl();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// auftragsCodeBn
			// 
			this.auftragsCodeBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.auftragsCodeBn.AutoSize = true;
			this.auftragsCodeBn.Location = new System.Drawing.Point(432, 4);
			this.auftragsCodeBn.Name = "auftragsCodeBn";
			this.auftragsCodeBn.Size = new System.Drawing.Size(30, 23);
			this.auftragsCodeBn.TabIndex = 19;
			this.auftragsCodeBn.Text = " ...";
			this.auftragsCodeBn.UseVisualStyleBackColor = true;
			this.auftragsCodeBn.Click += new System.EventHandler(this.auftragsCodeBn_Click);
			// 
			// auftragsCodeTxt
			// 
			this.auftragsCodeTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.auftragsCodeTxt.BackColor = System.Drawing.SystemColors.Window;
			this.auftragsCodeTxt.Location = new System.Drawing.Point(209, 6);
			this.auftragsCodeTxt.MaxLength = 255;
			this.auftragsCodeTxt.Name = "auftragsCodeTxt";
			this.auftragsCodeTxt.ReadOnly = true;
			this.auftragsCodeTxt.Size = new System.Drawing.Size(217, 20);
			this.auftragsCodeTxt.TabIndex = 18;
			// 
			// auftragsCodeLb
			// 
			this.auftragsCodeLb.AutoSize = true;
			this.auftragsCodeLb.Location = new System.Drawing.Point(12, 9);
			this.auftragsCodeLb.Name = "auftragsCodeLb";
			this.auftragsCodeLb.Size = new System.Drawing.Size(83, 13);
			this.auftragsCodeLb.TabIndex = 17;
			this.auftragsCodeLb.Text = "Standardauftrag";
			// 
			// abbrechenBn
			// 
			this.abbrechenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrechenBn.Location = new System.Drawing.Point(387, 311);
			this.abbrechenBn.Name = "abbrechenBn";
			this.abbrechenBn.Size = new System.Drawing.Size(75, 23);
			this.abbrechenBn.TabIndex = 20;
			this.abbrechenBn.Text = "Abbrechen";
			this.abbrechenBn.UseVisualStyleBackColor = true;
			this.abbrechenBn.Click += new System.EventHandler(this.abbrechenBn_Click);
			// 
			// uebernehmenBn
			// 
			this.uebernehmenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.uebernehmenBn.Location = new System.Drawing.Point(304, 311);
			this.uebernehmenBn.Name = "uebernehmenBn";
			this.uebernehmenBn.Size = new System.Drawing.Size(77, 23);
			this.uebernehmenBn.TabIndex = 21;
			this.uebernehmenBn.Text = "Übernehmen";
			this.uebernehmenBn.UseVisualStyleBackColor = true;
			this.uebernehmenBn.Click += new System.EventHandler(this.uebernehmenBn_Click);
			// 
			// leaControl
			// 
			this.leaControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.leaControl.Location = new System.Drawing.Point(15, 32);
			this.leaControl.MultiSelect = true;
			this.leaControl.Name = "leaControl";
			this.leaControl.ShowRootLines = false;
			this.leaControl.Size = new System.Drawing.Size(447, 273);
			this.leaControl.TabIndex = 16;
			// 
			// LeistungstypenForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(474, 346);
			this.Controls.Add(this.uebernehmenBn);
			this.Controls.Add(this.abbrechenBn);
			this.Controls.Add(this.auftragsCodeBn);
			this.Controls.Add(this.auftragsCodeTxt);
			this.Controls.Add(this.auftragsCodeLb);
			this.Controls.Add(this.leaControl);
			this.MinimumSize = new System.Drawing.Size(450, 350);
			this.Name = "LeistungstypenForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Leistungstypen";
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}

#pragma warning restore 1591
