namespace DrariRia.Design {
	partial class MandantAfAKontenForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.laufendeAfaLabel = new System.Windows.Forms.Label();
			this.laufendeAfATxt = new System.Windows.Forms.TextBox();
			this.laufendeAfAButton = new System.Windows.Forms.Button();
			this.afAGwGButton = new System.Windows.Forms.Button();
			this.afAGwGTxt = new System.Windows.Forms.TextBox();
			this.afAGwGLabel = new System.Windows.Forms.Label();
			this.sonderafaButton = new System.Windows.Forms.Button();
			this.sonderafaTxt = new System.Windows.Forms.TextBox();
			this.sonderafaLabel = new System.Windows.Forms.Label();
			this.foerdermittelButton = new System.Windows.Forms.Button();
			this.foerdermittelTxt = new System.Windows.Forms.TextBox();
			this.foerdermittelLabel = new System.Windows.Forms.Label();
			this.kalkulatorischeAfaButton = new System.Windows.Forms.Button();
			this.kalkulatorischeAfaTxt = new System.Windows.Forms.TextBox();
			this.kalkulatorischeAfaLabel = new System.Windows.Forms.Label();
			this.gegenkontoAnlagevermoegenButton = new System.Windows.Forms.Button();
			this.gegenkontoAnlagevermoegenTxt = new System.Windows.Forms.TextBox();
			this.gegenkontoAnlagevermoegenLabel = new System.Windows.Forms.Label();
			this.sonstigeErtraegeButton = new System.Windows.Forms.Button();
			this.sonstigeErtraegeTxt = new System.Windows.Forms.TextBox();
			this.sonstigeErtraegeLabel = new System.Windows.Forms.Label();
			this.ahkMinderungOhneKfzButton = new System.Windows.Forms.Button();
			this.ahkMinderungOhneKfzTxt = new System.Windows.Forms.TextBox();
			this.ahkMinderungOhneKfzLabel = new System.Windows.Forms.Label();
			this.ahkMinderungFuerKfzButton = new System.Windows.Forms.Button();
			this.ahkMinderungFuerKfzTxt = new System.Windows.Forms.TextBox();
			this.ahkMinderungFuerKfzLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.afaZugriffCheckBox = new System.Windows.Forms.CheckBox();
			this.afaZugriffLabel = new System.Windows.Forms.Label();
			this.afaKontenGroupBox = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.afaKontenGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// laufendeAfaLabel
			// 
			this.laufendeAfaLabel.AutoSize = true;
			this.laufendeAfaLabel.Location = new System.Drawing.Point(20, 22);
			this.laufendeAfaLabel.Name = "laufendeAfaLabel";
			this.laufendeAfaLabel.Size = new System.Drawing.Size(68, 13);
			this.laufendeAfaLabel.TabIndex = 0;
			this.laufendeAfaLabel.Text = "laufende AfA";
			// 
			// laufendeAfATxt
			// 
			this.laufendeAfATxt.Location = new System.Drawing.Point(235, 19);
			this.laufendeAfATxt.Name = "laufendeAfATxt";
			this.laufendeAfATxt.ReadOnly = true;
			this.laufendeAfATxt.Size = new System.Drawing.Size(100, 20);
			this.laufendeAfATxt.TabIndex = 1;
			// 
			// laufendeAfAButton
			// 
			this.laufendeAfAButton.Location = new System.Drawing.Point(341, 17);
			this.laufendeAfAButton.Name = "laufendeAfAButton";
			this.laufendeAfAButton.Size = new System.Drawing.Size(26, 23);
			this.laufendeAfAButton.TabIndex = 2;
			this.laufendeAfAButton.Text = "...";
			this.laufendeAfAButton.UseVisualStyleBackColor = true;
			this.laufendeAfAButton.Click += new System.EventHandler(this.laufendeAfAButton_Click);
			// 
			// afAGwGButton
			// 
			this.afAGwGButton.Location = new System.Drawing.Point(341, 43);
			this.afAGwGButton.Name = "afAGwGButton";
			this.afAGwGButton.Size = new System.Drawing.Size(26, 23);
			this.afAGwGButton.TabIndex = 5;
			this.afAGwGButton.Text = "...";
			this.afAGwGButton.UseVisualStyleBackColor = true;
			this.afAGwGButton.Click += new System.EventHandler(this.afAGwGButton_Click);
			// 
			// afAGwGTxt
			// 
			this.afAGwGTxt.Location = new System.Drawing.Point(235, 45);
			this.afAGwGTxt.Name = "afAGwGTxt";
			this.afAGwGTxt.ReadOnly = true;
			this.afAGwGTxt.Size = new System.Drawing.Size(100, 20);
			this.afAGwGTxt.TabIndex = 4;
			// 
			// afAGwGLabel
			// 
			this.afAGwGLabel.AutoSize = true;
			this.afAGwGLabel.Location = new System.Drawing.Point(20, 48);
			this.afAGwGLabel.Name = "afAGwGLabel";
			this.afAGwGLabel.Size = new System.Drawing.Size(51, 13);
			this.afAGwGLabel.TabIndex = 3;
			this.afAGwGLabel.Text = "AfA GwG";
			// 
			// sonderafaButton
			// 
			this.sonderafaButton.Location = new System.Drawing.Point(341, 69);
			this.sonderafaButton.Name = "sonderafaButton";
			this.sonderafaButton.Size = new System.Drawing.Size(26, 23);
			this.sonderafaButton.TabIndex = 8;
			this.sonderafaButton.Text = "...";
			this.sonderafaButton.UseVisualStyleBackColor = true;
			this.sonderafaButton.Click += new System.EventHandler(this.sonderafaButton_Click);
			// 
			// sonderafaTxt
			// 
			this.sonderafaTxt.Location = new System.Drawing.Point(235, 71);
			this.sonderafaTxt.Name = "sonderafaTxt";
			this.sonderafaTxt.ReadOnly = true;
			this.sonderafaTxt.Size = new System.Drawing.Size(100, 20);
			this.sonderafaTxt.TabIndex = 7;
			// 
			// sonderafaLabel
			// 
			this.sonderafaLabel.AutoSize = true;
			this.sonderafaLabel.Location = new System.Drawing.Point(20, 74);
			this.sonderafaLabel.Name = "sonderafaLabel";
			this.sonderafaLabel.Size = new System.Drawing.Size(56, 13);
			this.sonderafaLabel.TabIndex = 6;
			this.sonderafaLabel.Text = "Sonderafa";
			// 
			// foerdermittelButton
			// 
			this.foerdermittelButton.Location = new System.Drawing.Point(341, 95);
			this.foerdermittelButton.Name = "foerdermittelButton";
			this.foerdermittelButton.Size = new System.Drawing.Size(26, 23);
			this.foerdermittelButton.TabIndex = 11;
			this.foerdermittelButton.Text = "...";
			this.foerdermittelButton.UseVisualStyleBackColor = true;
			this.foerdermittelButton.Click += new System.EventHandler(this.foerdermittelButton_Click);
			// 
			// foerdermittelTxt
			// 
			this.foerdermittelTxt.Location = new System.Drawing.Point(235, 97);
			this.foerdermittelTxt.Name = "foerdermittelTxt";
			this.foerdermittelTxt.ReadOnly = true;
			this.foerdermittelTxt.Size = new System.Drawing.Size(100, 20);
			this.foerdermittelTxt.TabIndex = 10;
			// 
			// foerdermittelLabel
			// 
			this.foerdermittelLabel.AutoSize = true;
			this.foerdermittelLabel.Location = new System.Drawing.Point(20, 100);
			this.foerdermittelLabel.Name = "foerdermittelLabel";
			this.foerdermittelLabel.Size = new System.Drawing.Size(61, 13);
			this.foerdermittelLabel.TabIndex = 9;
			this.foerdermittelLabel.Text = "Fördermittel";
			// 
			// kalkulatorischeAfaButton
			// 
			this.kalkulatorischeAfaButton.Location = new System.Drawing.Point(341, 121);
			this.kalkulatorischeAfaButton.Name = "kalkulatorischeAfaButton";
			this.kalkulatorischeAfaButton.Size = new System.Drawing.Size(26, 23);
			this.kalkulatorischeAfaButton.TabIndex = 14;
			this.kalkulatorischeAfaButton.Text = "...";
			this.kalkulatorischeAfaButton.UseVisualStyleBackColor = true;
			this.kalkulatorischeAfaButton.Click += new System.EventHandler(this.kalkulatorischeAfaButton_Click);
			// 
			// kalkulatorischeAfaTxt
			// 
			this.kalkulatorischeAfaTxt.Location = new System.Drawing.Point(235, 123);
			this.kalkulatorischeAfaTxt.Name = "kalkulatorischeAfaTxt";
			this.kalkulatorischeAfaTxt.ReadOnly = true;
			this.kalkulatorischeAfaTxt.Size = new System.Drawing.Size(100, 20);
			this.kalkulatorischeAfaTxt.TabIndex = 13;
			// 
			// kalkulatorischeAfaLabel
			// 
			this.kalkulatorischeAfaLabel.AutoSize = true;
			this.kalkulatorischeAfaLabel.Location = new System.Drawing.Point(20, 126);
			this.kalkulatorischeAfaLabel.Name = "kalkulatorischeAfaLabel";
			this.kalkulatorischeAfaLabel.Size = new System.Drawing.Size(99, 13);
			this.kalkulatorischeAfaLabel.TabIndex = 12;
			this.kalkulatorischeAfaLabel.Text = "Kalkulatorische AfA";
			// 
			// gegenkontoAnlagevermoegenButton
			// 
			this.gegenkontoAnlagevermoegenButton.Location = new System.Drawing.Point(341, 147);
			this.gegenkontoAnlagevermoegenButton.Name = "gegenkontoAnlagevermoegenButton";
			this.gegenkontoAnlagevermoegenButton.Size = new System.Drawing.Size(26, 23);
			this.gegenkontoAnlagevermoegenButton.TabIndex = 17;
			this.gegenkontoAnlagevermoegenButton.Text = "...";
			this.gegenkontoAnlagevermoegenButton.UseVisualStyleBackColor = true;
			this.gegenkontoAnlagevermoegenButton.Click += new System.EventHandler(this.gegenkontoAnlagevermoegenButton_Click);
			// 
			// gegenkontoAnlagevermoegenTxt
			// 
			this.gegenkontoAnlagevermoegenTxt.Location = new System.Drawing.Point(235, 149);
			this.gegenkontoAnlagevermoegenTxt.Name = "gegenkontoAnlagevermoegenTxt";
			this.gegenkontoAnlagevermoegenTxt.ReadOnly = true;
			this.gegenkontoAnlagevermoegenTxt.Size = new System.Drawing.Size(100, 20);
			this.gegenkontoAnlagevermoegenTxt.TabIndex = 16;
			// 
			// gegenkontoAnlagevermoegenLabel
			// 
			this.gegenkontoAnlagevermoegenLabel.AutoSize = true;
			this.gegenkontoAnlagevermoegenLabel.Location = new System.Drawing.Point(20, 152);
			this.gegenkontoAnlagevermoegenLabel.Name = "gegenkontoAnlagevermoegenLabel";
			this.gegenkontoAnlagevermoegenLabel.Size = new System.Drawing.Size(149, 13);
			this.gegenkontoAnlagevermoegenLabel.TabIndex = 15;
			this.gegenkontoAnlagevermoegenLabel.Text = "Gegenkonto Anlagevermögen";
			// 
			// sonstigeErtraegeButton
			// 
			this.sonstigeErtraegeButton.Location = new System.Drawing.Point(341, 173);
			this.sonstigeErtraegeButton.Name = "sonstigeErtraegeButton";
			this.sonstigeErtraegeButton.Size = new System.Drawing.Size(26, 23);
			this.sonstigeErtraegeButton.TabIndex = 20;
			this.sonstigeErtraegeButton.Text = "...";
			this.sonstigeErtraegeButton.UseVisualStyleBackColor = true;
			this.sonstigeErtraegeButton.Click += new System.EventHandler(this.sonstigeErtraegeButton_Click);
			// 
			// sonstigeErtraegeTxt
			// 
			this.sonstigeErtraegeTxt.Location = new System.Drawing.Point(235, 175);
			this.sonstigeErtraegeTxt.Name = "sonstigeErtraegeTxt";
			this.sonstigeErtraegeTxt.ReadOnly = true;
			this.sonstigeErtraegeTxt.Size = new System.Drawing.Size(100, 20);
			this.sonstigeErtraegeTxt.TabIndex = 19;
			// 
			// sonstigeErtraegeLabel
			// 
			this.sonstigeErtraegeLabel.AutoSize = true;
			this.sonstigeErtraegeLabel.Location = new System.Drawing.Point(20, 178);
			this.sonstigeErtraegeLabel.Name = "sonstigeErtraegeLabel";
			this.sonstigeErtraegeLabel.Size = new System.Drawing.Size(142, 13);
			this.sonstigeErtraegeLabel.TabIndex = 18;
			this.sonstigeErtraegeLabel.Text = "Sonstige betriebliche Erträge";
			// 
			// ahkMinderungOhneKfzButton
			// 
			this.ahkMinderungOhneKfzButton.Location = new System.Drawing.Point(341, 199);
			this.ahkMinderungOhneKfzButton.Name = "ahkMinderungOhneKfzButton";
			this.ahkMinderungOhneKfzButton.Size = new System.Drawing.Size(26, 23);
			this.ahkMinderungOhneKfzButton.TabIndex = 23;
			this.ahkMinderungOhneKfzButton.Text = "...";
			this.ahkMinderungOhneKfzButton.UseVisualStyleBackColor = true;
			this.ahkMinderungOhneKfzButton.Click += new System.EventHandler(this.ahkMinderungOhneKfzButton_Click);
			// 
			// ahkMinderungOhneKfzTxt
			// 
			this.ahkMinderungOhneKfzTxt.Location = new System.Drawing.Point(235, 201);
			this.ahkMinderungOhneKfzTxt.Name = "ahkMinderungOhneKfzTxt";
			this.ahkMinderungOhneKfzTxt.ReadOnly = true;
			this.ahkMinderungOhneKfzTxt.Size = new System.Drawing.Size(100, 20);
			this.ahkMinderungOhneKfzTxt.TabIndex = 22;
			// 
			// ahkMinderungOhneKfzLabel
			// 
			this.ahkMinderungOhneKfzLabel.AutoSize = true;
			this.ahkMinderungOhneKfzLabel.Location = new System.Drawing.Point(20, 204);
			this.ahkMinderungOhneKfzLabel.Name = "ahkMinderungOhneKfzLabel";
			this.ahkMinderungOhneKfzLabel.Size = new System.Drawing.Size(209, 13);
			this.ahkMinderungOhneKfzLabel.TabIndex = 21;
			this.ahkMinderungOhneKfzLabel.Text = "AHK-Minderung §7g Abs. 2 EStG ohne Kfz";
			// 
			// ahkMinderungFuerKfzButton
			// 
			this.ahkMinderungFuerKfzButton.Location = new System.Drawing.Point(341, 225);
			this.ahkMinderungFuerKfzButton.Name = "ahkMinderungFuerKfzButton";
			this.ahkMinderungFuerKfzButton.Size = new System.Drawing.Size(26, 23);
			this.ahkMinderungFuerKfzButton.TabIndex = 26;
			this.ahkMinderungFuerKfzButton.Text = "...";
			this.ahkMinderungFuerKfzButton.UseVisualStyleBackColor = true;
			this.ahkMinderungFuerKfzButton.Click += new System.EventHandler(this.ahkMinderungFuerKfzButton_Click);
			// 
			// ahkMinderungFuerKfzTxt
			// 
			this.ahkMinderungFuerKfzTxt.Location = new System.Drawing.Point(235, 227);
			this.ahkMinderungFuerKfzTxt.Name = "ahkMinderungFuerKfzTxt";
			this.ahkMinderungFuerKfzTxt.ReadOnly = true;
			this.ahkMinderungFuerKfzTxt.Size = new System.Drawing.Size(100, 20);
			this.ahkMinderungFuerKfzTxt.TabIndex = 25;
			// 
			// ahkMinderungFuerKfzLabel
			// 
			this.ahkMinderungFuerKfzLabel.AutoSize = true;
			this.ahkMinderungFuerKfzLabel.Location = new System.Drawing.Point(20, 230);
			this.ahkMinderungFuerKfzLabel.Name = "ahkMinderungFuerKfzLabel";
			this.ahkMinderungFuerKfzLabel.Size = new System.Drawing.Size(197, 13);
			this.ahkMinderungFuerKfzLabel.TabIndex = 24;
			this.ahkMinderungFuerKfzLabel.Text = "AHK-Minderung §7g Abs. 2 EStG für Kfz";
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(229, 317);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(82, 23);
			this.okButton.TabIndex = 27;
			this.okButton.Text = "Übernehmen";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(317, 317);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 28;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// afaZugriffCheckBox
			// 
			this.afaZugriffCheckBox.AutoSize = true;
			this.afaZugriffCheckBox.Location = new System.Drawing.Point(247, 8);
			this.afaZugriffCheckBox.Name = "afaZugriffCheckBox";
			this.afaZugriffCheckBox.Size = new System.Drawing.Size(15, 14);
			this.afaZugriffCheckBox.TabIndex = 1;
			this.afaZugriffCheckBox.UseVisualStyleBackColor = true;
			// 
			// afaZugriffLabel
			// 
			this.afaZugriffLabel.AutoSize = true;
			this.afaZugriffLabel.Location = new System.Drawing.Point(12, 9);
			this.afaZugriffLabel.Name = "afaZugriffLabel";
			this.afaZugriffLabel.Size = new System.Drawing.Size(57, 13);
			this.afaZugriffLabel.TabIndex = 37;
			this.afaZugriffLabel.Text = "AfA-Zugriff";
			// 
			// afaKontenGroupBox
			// 
			this.afaKontenGroupBox.Controls.Add(this.laufendeAfaLabel);
			this.afaKontenGroupBox.Controls.Add(this.laufendeAfATxt);
			this.afaKontenGroupBox.Controls.Add(this.laufendeAfAButton);
			this.afaKontenGroupBox.Controls.Add(this.afAGwGLabel);
			this.afaKontenGroupBox.Controls.Add(this.afAGwGTxt);
			this.afaKontenGroupBox.Controls.Add(this.ahkMinderungFuerKfzButton);
			this.afaKontenGroupBox.Controls.Add(this.afAGwGButton);
			this.afaKontenGroupBox.Controls.Add(this.ahkMinderungFuerKfzTxt);
			this.afaKontenGroupBox.Controls.Add(this.sonderafaLabel);
			this.afaKontenGroupBox.Controls.Add(this.ahkMinderungFuerKfzLabel);
			this.afaKontenGroupBox.Controls.Add(this.sonderafaTxt);
			this.afaKontenGroupBox.Controls.Add(this.ahkMinderungOhneKfzButton);
			this.afaKontenGroupBox.Controls.Add(this.sonderafaButton);
			this.afaKontenGroupBox.Controls.Add(this.ahkMinderungOhneKfzTxt);
			this.afaKontenGroupBox.Controls.Add(this.foerdermittelLabel);
			this.afaKontenGroupBox.Controls.Add(this.ahkMinderungOhneKfzLabel);
			this.afaKontenGroupBox.Controls.Add(this.foerdermittelTxt);
			this.afaKontenGroupBox.Controls.Add(this.sonstigeErtraegeButton);
			this.afaKontenGroupBox.Controls.Add(this.foerdermittelButton);
			this.afaKontenGroupBox.Controls.Add(this.sonstigeErtraegeTxt);
			this.afaKontenGroupBox.Controls.Add(this.kalkulatorischeAfaLabel);
			this.afaKontenGroupBox.Controls.Add(this.sonstigeErtraegeLabel);
			this.afaKontenGroupBox.Controls.Add(this.kalkulatorischeAfaTxt);
			this.afaKontenGroupBox.Controls.Add(this.gegenkontoAnlagevermoegenButton);
			this.afaKontenGroupBox.Controls.Add(this.kalkulatorischeAfaButton);
			this.afaKontenGroupBox.Controls.Add(this.gegenkontoAnlagevermoegenTxt);
			this.afaKontenGroupBox.Controls.Add(this.gegenkontoAnlagevermoegenLabel);
			this.afaKontenGroupBox.Location = new System.Drawing.Point(12, 32);
			this.afaKontenGroupBox.Name = "afaKontenGroupBox";
			this.afaKontenGroupBox.Size = new System.Drawing.Size(380, 261);
			this.afaKontenGroupBox.TabIndex = 3;
			this.afaKontenGroupBox.TabStop = false;
			this.afaKontenGroupBox.Text = "AfA-Kontenzuordnung ";
			// 
			// MandantAfAKontenForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(404, 352);
			this.Controls.Add(this.afaKontenGroupBox);
			this.Controls.Add(this.afaZugriffCheckBox);
			this.Controls.Add(this.afaZugriffLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(420, 390);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(420, 390);
			this.Name = "MandantAfAKontenForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Anlag Einstellungen";
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.afaKontenGroupBox.ResumeLayout(false);
			this.afaKontenGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label laufendeAfaLabel;
		private System.Windows.Forms.TextBox laufendeAfATxt;
		private System.Windows.Forms.Button laufendeAfAButton;
		private System.Windows.Forms.Button afAGwGButton;
		private System.Windows.Forms.TextBox afAGwGTxt;
		private System.Windows.Forms.Label afAGwGLabel;
		private System.Windows.Forms.Button sonderafaButton;
		private System.Windows.Forms.TextBox sonderafaTxt;
		private System.Windows.Forms.Label sonderafaLabel;
		private System.Windows.Forms.Button foerdermittelButton;
		private System.Windows.Forms.TextBox foerdermittelTxt;
		private System.Windows.Forms.Label foerdermittelLabel;
		private System.Windows.Forms.Button kalkulatorischeAfaButton;
		private System.Windows.Forms.TextBox kalkulatorischeAfaTxt;
		private System.Windows.Forms.Label kalkulatorischeAfaLabel;
		private System.Windows.Forms.Button gegenkontoAnlagevermoegenButton;
		private System.Windows.Forms.TextBox gegenkontoAnlagevermoegenTxt;
		private System.Windows.Forms.Label gegenkontoAnlagevermoegenLabel;
		private System.Windows.Forms.Button sonstigeErtraegeButton;
		private System.Windows.Forms.TextBox sonstigeErtraegeTxt;
		private System.Windows.Forms.Label sonstigeErtraegeLabel;
		private System.Windows.Forms.Button ahkMinderungOhneKfzButton;
		private System.Windows.Forms.TextBox ahkMinderungOhneKfzTxt;
		private System.Windows.Forms.Label ahkMinderungOhneKfzLabel;
		private System.Windows.Forms.Button ahkMinderungFuerKfzButton;
		private System.Windows.Forms.TextBox ahkMinderungFuerKfzTxt;
		private System.Windows.Forms.Label ahkMinderungFuerKfzLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.BindingSource bindingSource;
		private System.Windows.Forms.CheckBox afaZugriffCheckBox;
		private System.Windows.Forms.Label afaZugriffLabel;
		private System.Windows.Forms.GroupBox afaKontenGroupBox;
	}
}
