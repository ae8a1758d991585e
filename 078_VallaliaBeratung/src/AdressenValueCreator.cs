/*
 * Builds the address and salutation texts for a Baustein from its address data. Line breaks come
 * from the Baustein's CurrentZeilenumbruch. StrassePostfach and PlzOrt both ask the Baustein's
 * UsePostfach whether a post office box or the street address applies, so the two lines agree when
 * they are used together. Adresse builds a full address block and takes its last line from PlzOrt.
 * The Briefanrede helpers replace each asterisk with the person's name.
 */
using System;

using Vallalia.Common;
using Vallalia.Stamm;
using Vallalia.Personen;

using Vallalia.Beratung.Objects;

namespace Vallalia.Beratung
{
	public static class AdressenValueCreator
	{
		#region Umbruch abfragen und sonstige Standardschreibweisen
		/// <summary>
		/// Joins the title (only if set), the full name, Branche (only if set), the street line and
		/// the postal code/town line. Every part except the last ends with the Baustein's line
		/// break. The street comes straight from StrasseNr, and PlzOrt is called with isPersKonto
		/// false.
		/// </summary>
		internal static string Adresse(Baustein baustein, BausteinAdresse adresse, BausteinAnschrift anschr)
		{
			string retValue = string.Empty;

			if (!string.IsNullOrEmpty(adresse.PersonTitel1))
				retValue = adresse.PersonTitel1 + baustein.CurrentZeilenumbruch();

			retValue = retValue + adresse.PersonFullName(true) + baustein.CurrentZeilenumbruch();

			if (!string.IsNullOrEmpty(adresse.PersonBranche))
				retValue = retValue + adresse.PersonBranche + baustein.CurrentZeilenumbruch();

			retValue = retValue + anschr.StrasseNr + baustein.CurrentZeilenumbruch();
			retValue = retValue + PlzOrt(baustein, anschr, false);

			return retValue;
		}

		/// <summary>
		/// Joins the trimmed PersonName, PersonVorname and PersonBranche with one space between the
		/// non-empty parts, so empty parts add no extra spaces. Example: name ' Nord ', an empty
		/// Vorname and Branche 'Bau' give 'Nord Bau'.
		/// </summary>
		internal static string Firma(Baustein baustein, BausteinAdresse adresse)
		{
			string retValue = "";

			string FirmaZeile1 = string.Concat(new string[] { 
				adresse.PersonName
				}).Trim();

			string FirmaZeile2 = string.Concat(new string[] { 
				adresse.PersonVorname
				}).Trim();

			string FirmaZeile3 = string.Concat(new string[] {
				adresse.PersonBranche
				}).Trim();

			if (!string.IsNullOrEmpty(FirmaZeile1))
				retValue += FirmaZeile1;

			if (!string.IsNullOrEmpty(FirmaZeile2))
			{
				if (!string.IsNullOrEmpty(retValue))
					retValue += " ";

				retValue += FirmaZeile2;
			}

			if (!string.IsNullOrEmpty(FirmaZeile3))
			{
				if (!string.IsNullOrEmpty(retValue))
					retValue += " ";

				retValue += FirmaZeile3;
			}

			return retValue;
		}

		/// <summary>
		/// Briefanrede mit Sonderzeichen ersetzen.
		/// </summary>
		/// <param name="adresse"></param>
		/// <param name="briefanrede2"></param>
		/// <returns></returns>
		public static string Briefanrede(Baustein baustein, bool briefanrede2, BausteinAdresse adresse)
		{
			// Picks PersonBriefanrede or PersonBriefanrede2 and passes it to the string overload,
			// which does the asterisk substitution.
			if (!briefanrede2)
				return Briefanrede(baustein, adresse.PersonBriefanrede, adresse);
			else
				return Briefanrede(baustein, adresse.PersonBriefanrede2, adresse);
		}

		/// <summary>
		/// Briefanrede mit Sonderzeichen ersetzen.
		/// </summary>
		/// <param name="briefanrede"></param>
		/// <param name="adresse"></param>
		/// <returns></returns>
		internal static string Briefanrede(Baustein baustein, string briefanrede, BausteinAdresse adresse)
		{
			// Every asterisk is replaced by PersonName. Example: 'Guten Tag *' with PersonName
			// 'Nord' becomes 'Guten Tag Nord'. Text without an asterisk is returned unchanged.
			if (briefanrede.Contains("*"))
				return briefanrede.Replace("*", adresse.PersonName);
			else
				return briefanrede;
		}

		/// <summary>
		/// Briefanrede mit Sonderzeichen ersetzen.
		/// </summary>
		/// <param name="briefanrede"></param>
		/// <param name="adresse"></param>
		/// <returns></returns>
		internal static string Briefanrede(Baustein baustein, string briefanrede, Vallalia.Stamm.Adresse adresse)
		{
			// Applies the same rule as the BausteinAdresse overload, but takes the name from the
			// Stamm Adresse's Name.
			if (briefanrede.Contains("*"))
				return briefanrede.Replace("*", adresse.Name);
			else
				return briefanrede;
		}

		/// <summary>
		/// Gibt Strasse oder Postfach zurück.
		/// </summary>
		/// <param name="baustein"></param>
		/// <param name="adr"></param>
		/// <param name="isPersKonto"></param>
		/// <returns></returns>
		internal static string StrassePostfach(Baustein baustein, BausteinAnschrift adr, bool isPersKonto)
		{
			// Returns the post office box line only when UsePostfach agrees and VbAdresse exists.
			// In every other case, including a missing VbAdresse, it falls back to StrasseNr.
			if (baustein.UsePostfach(adr, isPersKonto))
			{
				if (adr.VbAdresse != null)
					return adr.LandPostfachBezeichnung + " " + adr.VbAdresse.Postfach;
			}

			return adr.StrasseNr;
		}

		/// <summary>
		/// Gibt PLZ und Ort bzw.PLZ und Postfachort zurück, je nachdem ob Postfach oder nicht.
		/// </summary>
		/// <param name="baustein"></param>
		/// <param name="adr"></param>
		/// <param name="isPersKonto"></param>
		/// <returns></returns>
		internal static string PlzOrt(Baustein baustein, BausteinAnschrift adr, bool isPersKonto)
		{
			// Uses the same UsePostfach decision as StrassePostfach to pick the box postal code or
			// the normal one. The town is then joined on through PrependText with a space.
			if (baustein.UsePostfach(adr, isPersKonto))
				return adr.VbPostleitzahlPostfach + Common.Strings.PrependText(adr.Ort, " ");
			else
				return adr.Postleitzahl + Common.Strings.PrependText(adr.Ort, " ");
		}
		#endregion Umbruch abfragen und sonstige Standardschreibweisen
	}
}
