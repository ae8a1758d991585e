using System;
using System.Text.RegularExpressions;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Zerlegt eine Straßenangabe mit Hausnummer ("Hauptstraße 12a", "Am Ring 3-5") in Straße, Hausnummer und
	/// Hausnummerzusatz. Die Hausnummer ist die letzte Zahl am Ende der Angabe; der Zusatz sind ein Buchstabe
	/// und/oder ein Bereich ("-5", "/2") dahinter.
	/// </summary>
	public sealed class ConvertedStrasse
	{
		private static readonly Regex Muster = new Regex(
			@"^(?<strasse>.+?)\s*(?<nummer>\d+)\s*(?<zusatz>[A-Za-z]?(?:\s*[-/]\s*\d+\s*[A-Za-z]?)?)\s*$",
			RegexOptions.CultureInvariant);

		private ConvertedStrasse(string strasse, string hausnummer, string hausnummerzusatz, bool isValid)
		{
			Strasse = strasse;
			Hausnummer = hausnummer;
			Hausnummerzusatz = hausnummerzusatz;
			IsValid = isValid;
		}

		/// <summary>Die Straße ohne Hausnummer (bei einer ungültigen Zerlegung die ganze Angabe).</summary>
		public string Strasse { get; }

		/// <summary>Die Hausnummer (nur Ziffern); null, wenn keine gefunden wurde.</summary>
		public string Hausnummer { get; }

		/// <summary>Der Zusatz zur Hausnummer; null, wenn es keinen gibt.</summary>
		public string Hausnummerzusatz { get; }

		/// <summary>Ob die Angabe in eine Straße mit Buchstaben und eine Hausnummer zerlegt wurde.</summary>
		public bool IsValid { get; }

		/// <summary>
		/// Zerlegt die Straßenangabe <paramref name="strasseNr"/>.
		/// </summary>
		public static ConvertedStrasse Convert(string strasseNr)
		{
			string text = (strasseNr ?? string.Empty).Trim();
			Match match = Muster.Match(text);
			if (!match.Success)
				return new ConvertedStrasse(text, null, null, false);

			string strasse = match.Groups["strasse"].Value.Trim();
			bool hatBuchstaben = false;
			foreach (char c in strasse)
			{
				if (char.IsLetter(c))
				{
					hatBuchstaben = true;
					break;
				}
			}
			if (!hatBuchstaben)
				return new ConvertedStrasse(text, null, null, false);

			string zusatz = Regex.Replace(match.Groups["zusatz"].Value, @"\s+", string.Empty);
			return new ConvertedStrasse(strasse, match.Groups["nummer"].Value, zusatz.Length == 0 ? null : zusatz, true);
		}
	}
}
