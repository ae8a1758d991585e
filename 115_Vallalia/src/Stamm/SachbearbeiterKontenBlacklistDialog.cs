// Aus dem Aufrufer (SachbearbeiterKontoBlacklistCreator) geschrieben: die
// schlichteste Form, die die Kontenausschlussliste eines Sachbearbeiters lädt, bearbeiten lässt und
// bei OK über SachbearbeiterKontenManager speichert.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Data;
using SbKontenManager = global::Vallalia.Stamm.Sachbearbeiter.SachbearbeiterKontenManager;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Bearbeitet die Konten, die einem Sachbearbeiter im Mandanten gesperrt sind (ein Konto je Zeile).
	/// </summary>
	[DesignerCategory("code")]
	internal class SachbearbeiterKontenBlacklistDialog : Form
	{
		private readonly string laufwerk;
		private readonly int mandant;
		private readonly Dictionary<int, List<long>> blacklist = new Dictionary<int, List<long>>();
		private readonly NumericUpDown sbNummerUpDown;
		private readonly TextBox kontenTextBox;
		private int currentSb;

		internal SachbearbeiterKontenBlacklistDialog(string laufwerk, int mandant)
		{
			this.laufwerk = laufwerk;
			this.mandant = mandant;

			var sbLabel = new Label { Text = "Sachbearbeiter:", AutoSize = true, Dock = DockStyle.Left };
			sbNummerUpDown = new NumericUpDown { Minimum = 0, Maximum = int.MaxValue, Dock = DockStyle.Left };
			sbNummerUpDown.ValueChanged += sbNummerUpDown_ValueChanged;
			var sbPanel = new Panel { Dock = DockStyle.Top, Height = sbNummerUpDown.PreferredHeight + 6 };
			sbPanel.Controls.Add(sbNummerUpDown);
			sbPanel.Controls.Add(sbLabel);

			kontenTextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };

			var okButton = new Button { Text = "OK" };
			okButton.Click += okButton_Click;
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
			var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);

			Controls.Add(kontenTextBox);
			Controls.Add(sbPanel);
			Controls.Add(buttonPanel);
			CancelButton = cancelButton;
			Text = "Kontenausschlussliste Mandant " + mandant;
			Width = 360;
			Height = 420;
			StartPosition = FormStartPosition.CenterParent;
		}

		private VallaliaDbConnection OpenMandant()
		{
			return new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, (uint)mandant);
		}

		private void sbNummerUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (!TakeText())
				return;

			currentSb = (int)sbNummerUpDown.Value;
			if (!blacklist.TryGetValue(currentSb, out List<long> konten))
			{
				try
				{
					using (VallaliaDbConnection con = OpenMandant())
					{
						SbKontenManager.LoadSachbearbeiterBlacklist(con, currentSb).TryGetValue(currentSb, out konten);
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
				blacklist[currentSb] = konten = konten ?? new List<long>();
			}
			kontenTextBox.Text = string.Join(Environment.NewLine, konten);
		}

		/// <summary>
		/// Übernimmt die eingegebenen Konten des aktuellen Sachbearbeiters; false bei einer ungültigen Zeile.
		/// </summary>
		private bool TakeText()
		{
			if (currentSb == 0)
				return true;

			var konten = new List<long>();
			foreach (string line in kontenTextBox.Lines)
			{
				string text = line.Trim();
				if (text.Length == 0)
					continue;
				if (!long.TryParse(text, out long konto))
				{
					MessageBox.Show(this, string.Format("'{0}' ist keine Kontonummer.", text), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				if (!konten.Contains(konto))
					konten.Add(konto);
			}
			blacklist[currentSb] = konten;
			return true;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (!TakeText())
				return;

			try
			{
				using (VallaliaDbConnection con = OpenMandant())
				{
					SbKontenManager.SaveSachbearbeiterBlacklist(con, blacklist);
				}
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}
	}
}
