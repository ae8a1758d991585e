/*
 * A fixed-size dialog for choosing a date range. The user can pick one of the company's fiscal
 * years from the combo box or edit the two date pickers directly. On show, the start date defaults
 * to 1 January of the current year and the combo box is filled. Picking a fiscal year copies its
 * bounds into both pickers, and editing a date by hand clears the combo selection. The caller
 * reads ZeitraumVon and ZeitraumBis once the dialog returns OK, Cancel or No.
 */
namespace DrariRia.Design
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	internal class GesellschaftZeitraumAuswahlForm : Form
	{
		private readonly Mandant mandant;
		private readonly List<WirtschaftsjahreDisplay> wjDisplayList;
		/// <summary>
		/// True only while wjComboBox_SelectedIndexChanged writes the pickers, so that their
		/// ValueChanged handlers do not clear the selection that caused the change.
		/// </summary>
		private bool lockInput;
		private Button cancelButton;
		private Button okButton;
		private Label label2;
		private ComboBox wjComboBox;
		private Label label1;
		private Label vonLb;
		private DateTimePicker vonDateTimePicker;
		private DateTimePicker bisDateTimePicker;
		private Button noButton;

		public GesellschaftZeitraumAuswahlForm(Mandant mandant)
		{
			this.InitializeComponent();
			this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			this.mandant = mandant;
			this.wjDisplayList = new List<WirtschaftsjahreDisplay>();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// This default is set before the combo box is bound, so it stays when no fiscal years
			// are loaded.
			this.vonDateTimePicker.Value = new DateTime(DateTime.Now.Date.Year, 1, 1);
			this.SetWirtschaftsjahre();
		}

		internal DateTime ZeitraumVon
		{
			get
			{
				return this.vonDateTimePicker.Value.Date;
			}
		}

		internal DateTime ZeitraumBis
		{
			get
			{
				return this.bisDateTimePicker.Value.Date;
			}
		}

		private void SetWirtschaftsjahre()
		{
			// With no Mandant, or with its fiscal years not loaded, the combo box stays empty and
			// only manual dates are possible.
			if (this.mandant != null && this.mandant.WirtschaftsjahreLoaded)
			{
				// The leading entry wraps null: it shows as blank text and stands for 1 January of
				// the current year up to today.
				this.wjDisplayList.Add(new WirtschaftsjahreDisplay(null));
				foreach (Wirtschaftsjahr wj in this.mandant.Wirtschaftsjahre)
				{
					this.wjDisplayList.Add(new WirtschaftsjahreDisplay(wj));
				}
				this.wjComboBox.DataSource = this.wjDisplayList;
			}
		}

		/// <summary>
		/// Wraps a fiscal year for display in the combo box; a null year yields the year-to-date
		/// span instead of real bounds.
		/// </summary>
		internal class WirtschaftsjahreDisplay
		{
			private readonly Wirtschaftsjahr wj;
			internal WirtschaftsjahreDisplay(Wirtschaftsjahr wj)
			{
				this.wj = wj;
			}

			public DateTime Beginndatum
			{
				get
				{
					return this.wj != null ? this.wj.Beginndatum : new DateTime(DateTime.Now.Date.Year, 1, 1);
				}
			}

			public DateTime Endedatum
			{
				get
				{
					return this.wj != null ? this.wj.Endedatum : DateTime.Now.Date;
				}
			}

			public override string ToString()
			{
				// Formats both bounds as dd.MM.yyyy joined by " - ", and returns an empty string
				// for the null entry.
				return this.wj != null ? string.Format("{0} - {1}", this.Beginndatum.ToString("dd.MM.yyyy"), this.Endedatum.ToString("dd.MM.yyyy")) : string.Empty;
			}
		}

		/// <summary>
		/// Each button only sets DialogResult, which closes the form when it is shown modally; the
		/// three results are Cancel, OK and No.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void noButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.No;
		}

		private void wjComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// After SelectedIndex is set to -1, SelectedItem is null, so this check skips the
			// clearing that the picker handlers cause.
			if (this.wjComboBox.SelectedItem is WirtschaftsjahreDisplay wj)
			{
				this.lockInput = true;
				this.vonDateTimePicker.Value = wj.Beginndatum;
				this.bisDateTimePicker.Value = wj.Endedatum;
				this.lockInput = false;
			}
		}

		private void vonDateTimePicker_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.lockInput)
			{
				// A manual date no longer matches any listed year, so the combo box goes blank.
				this.wjComboBox.SelectedIndex = -1;
			}
		}

		private void bisDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			if (!this.lockInput)
			{
				this.wjComboBox.SelectedIndex = -1;
			}
		}

		private void InitializeComponent()
		{
			this.cancelButton = new Button();
			this.okButton = new Button();
			this.label2 = new Label();
			this.wjComboBox = new ComboBox();
			this.label1 = new Label();
			this.vonLb = new Label();
			this.vonDateTimePicker = new DateTimePicker();
			this.bisDateTimePicker = new DateTimePicker();
			this.noButton = new Button();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Location = new System.Drawing.Point(297, 97);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new System.Drawing.Point(212, 97);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(79, 23);
			this.okButton.TabIndex = 10;
			this.okButton.Text = "Übernehmen";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 13);
			this.label2.TabIndex = 16;
			this.label2.Text = "Wirtschaftsjahr";
			// 
			// wjComboBox
			// 
			this.wjComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.wjComboBox.FormattingEnabled = true;
			this.wjComboBox.Location = new System.Drawing.Point(160, 12);
			this.wjComboBox.Name = "wjComboBox";
			this.wjComboBox.Size = new System.Drawing.Size(220, 21);
			this.wjComboBox.TabIndex = 15;
			this.wjComboBox.SelectedIndexChanged += new EventHandler(this.wjComboBox_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 67);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(21, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = "Bis";
			// 
			// vonLb
			// 
			this.vonLb.AutoSize = true;
			this.vonLb.Location = new System.Drawing.Point(12, 41);
			this.vonLb.Name = "vonLb";
			this.vonLb.Size = new System.Drawing.Size(26, 13);
			this.vonLb.TabIndex = 13;
			this.vonLb.Text = "Von";
			// 
			// vonDateTimePicker
			// 
			this.vonDateTimePicker.Location = new System.Drawing.Point(160, 39);
			this.vonDateTimePicker.Name = "vonDateTimePicker";
			this.vonDateTimePicker.Size = new System.Drawing.Size(220, 20);
			this.vonDateTimePicker.TabIndex = 11;
			this.vonDateTimePicker.ValueChanged += new EventHandler(this.vonDateTimePicker_ValueChanged);
			// 
			// bisDateTimePicker
			// 
			this.bisDateTimePicker.Location = new System.Drawing.Point(160, 65);
			this.bisDateTimePicker.Name = "bisDateTimePicker";
			this.bisDateTimePicker.Size = new System.Drawing.Size(220, 20);
			this.bisDateTimePicker.TabIndex = 12;
			this.bisDateTimePicker.ValueChanged += new EventHandler(this.bisDateTimePicker_ValueChanged);
			// 
			// noButton
			// 
			this.noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.noButton.Location = new System.Drawing.Point(12, 97);
			this.noButton.Name = "noButton";
			this.noButton.Size = new System.Drawing.Size(75, 23);
			this.noButton.TabIndex = 17;
			this.noButton.Text = "Keinen";
			this.noButton.UseVisualStyleBackColor = true;
			this.noButton.Click += new EventHandler(this.noButton_Click);
			// 
			// GesellschaftZeitraumAuswahlForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(384, 132);
			this.Controls.Add(this.noButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.wjComboBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.vonLb);
			this.Controls.Add(this.vonDateTimePicker);
			this.Controls.Add(this.bisDateTimePicker);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.MaximumSize = new System.Drawing.Size(400, 170);
			this.MinimumSize = new System.Drawing.Size(400, 170);
			this.Name = "GesellschaftZeitraumAuswahlForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Zeitraum auswählen";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
