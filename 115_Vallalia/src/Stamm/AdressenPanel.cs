// Aus den Aufrufern (095 MandantUebernahmeDialog, AdressenPanelDesigner) geschrieben:
// die schlichteste Anzeige einer Adresse.
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Zeigt eine Adresse an (Anrede und Titel, Name, Straße bzw. Postfach, Postleitzahl und Ort, Land).
	/// </summary>
	[Designer(typeof(Vallalia.Stamm.Design.AdressenPanelDesigner))]
	public class AdressenPanel : Panel
	{
		private readonly Label adressLabel;

		public AdressenPanel()
		{
			adressLabel = new Label { AutoSize = true, Left = 8, Top = 8 };
			Controls.Add(adressLabel);
		}

		/// <summary>
		/// Zeigt die Adresse an; null leert die Anzeige.
		/// </summary>
		public void DisplayAdresse(Adresse adresse)
		{
			if (adresse == null)
			{
				adressLabel.Text = string.Empty;
				return;
			}

			var text = new StringBuilder();
			AppendLine(text, Join(adresse.Anrede, adresse.Titel));
			AppendLine(text, adresse.NameVorname);
			AppendLine(text, adresse.StrassePostfach);
			AppendLine(text, Join(adresse.Postleitzahl, adresse.Ort));
			AppendLine(text, adresse.Land);
			adressLabel.Text = text.ToString();
		}

		private static string Join(string first, string second)
		{
			return ((first ?? string.Empty) + " " + (second ?? string.Empty)).Trim();
		}

		private static void AppendLine(StringBuilder text, string line)
		{
			if (string.IsNullOrWhiteSpace(line))
				return;
			if (text.Length > 0)
				text.Append(Environment.NewLine);
			text.Append(line);
		}
	}
}
