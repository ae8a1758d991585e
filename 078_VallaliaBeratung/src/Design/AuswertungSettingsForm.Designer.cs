namespace Vallalia.Beratung.Design
{
	partial class AuswertungSettingsForm
	{
		#region Components

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.abbrBn = new System.Windows.Forms.Button();
			this.okBn = new System.Windows.Forms.Button();
			this.allReportsControl = new Vallalia.Beratung.Wrapper.Auswertungen.AllReportsControl();
			this.SuspendLayout();
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(447, 327);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 2;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// okBn
			// 
			this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okBn.Location = new System.Drawing.Point(366, 327);
			this.okBn.Name = "okBn";
			this.okBn.Size = new System.Drawing.Size(75, 23);
			this.okBn.TabIndex = 1;
			this.okBn.Text = "OK";
			this.okBn.UseVisualStyleBackColor = true;
			this.okBn.Click += new System.EventHandler(this.okBn_Click);
			// 
			// allReportsControl
			// 
			this.allReportsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.allReportsControl.BackColor = System.Drawing.SystemColors.Window;
			this.allReportsControl.ForeColor = System.Drawing.SystemColors.WindowText;
			this.allReportsControl.Location = new System.Drawing.Point(12, 12);
			this.allReportsControl.Name = "allReportsControl";
			this.allReportsControl.Size = new System.Drawing.Size(510, 309);
			this.allReportsControl.TabIndex = 3;
			this.allReportsControl.Text = "allReportsControl1";
			// 
			// AuswertungSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 362);
			this.Controls.Add(this.allReportsControl);
			this.Controls.Add(this.okBn);
			this.Controls.Add(this.abbrBn);
			this.MinimumSize = new System.Drawing.Size(550, 400);
			this.Name = "AuswertungSettingsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auswertungskriterien";
			this.ResumeLayout(false);

		}
		#endregion

		#region Controls

		System.Windows.Forms.Button abbrBn;
		System.Windows.Forms.Button okBn;
		Vallalia.Beratung.Wrapper.Auswertungen.AllReportsControl allReportsControl;
		#endregion
	}
}
