/*
 * Holds a fixed table of country master data and answers two lookups against it: from an internal
 * country number to its display name, and from a display name back to that number. The table lives
 * in one static dictionary, keyed by the same number that each entry also carries in NummerIntern.
 * Nothing fills it until the first lookup. Both public methods call CheckInitialization before
 * touching the dictionary, and that call builds all entries on the first run. Each entry also
 * carries an ISO-style code, a currency code and name, an EU-membership flag, a euro flag, a
 * dialling prefix and a tax-identifier label with a short form. The lookups in this class read
 * only the name and the number; the other fields are there for callers that get hold of the
 * entries some other way.
 */
namespace Vallalia.Util
{
	using System;
	using System.Collections.Generic;
	#region VallaliaMenueLaender
	/// <summary>
	/// Klasse mit statisch bereitgestellten Liste der Länderstammdaten die für Winkungze benötigt werden.
	/// </summary>
	public static class VallaliaMenueLaender
	{
		#region Private Eigenschaften
		/// <summary>
		/// Liste der wichtigeren Länder.
		/// </summary>
		private static Dictionary<uint, VallaliaMenueLand> laender;
		#endregion Private Eigenschaften

		#region Public Methoden
		/// <summary>
		/// Bezeichnungen im Ländermenü.
		/// </summary>
		/// <param name="landesNummer">Landesnummer im vallalia Standard.</param>
		/// <returns>Liefert die Beschreibung des aktuell bezeichneten Landes.</returns>
		[CLSCompliant(false)]
		public static string GetLandesBezeichnung(uint landesNummer)
		{
			// The dictionary stays null until CheckInitialization has run once. Skipping this call
			// on a fresh process would make the ContainsKey below throw a NullReferenceException
			// instead of returning a result.
			CheckInitialization();
			// Starts out as the empty string, and stays that way for any number that is not a key.
			// Callers therefore get "" rather than null or an exception for an unknown number, and
			// must test for that themselves.
			string rValue = string.Empty;
			// Guarding the indexer with ContainsKey keeps a missing key from raising
			// KeyNotFoundException. The keys run without gaps from 0 to 180. For example, 2 yields
			// "Schweiz" and 181 yields "". The cost is two hash lookups for a hit, one for a miss.
			if (laender.ContainsKey(landesNummer))
			{
				// Returns the stored name unchanged. Multi-word names keep U+00A0 between their
				// words (for example entry 9), so a caller that passes this text back into
				// GetLandesNummer compares the very same characters.
				rValue = laender[landesNummer].Bezeichnung;
			}
			// A single exit point: the value is either the name found above or the empty default.
			return rValue;
		}

		/// <summary>
		/// Landesnummer im vallalia Standard zu Landesname im Ländermenü.
		/// </summary>
		/// <param name="landesName">Landesname im Ländermenü.</param>
		/// <returns>Liefert die Nummer des aktuell bezeichneten Landes.</returns>
		[CLSCompliant(false)]
		public static uint GetLandesNummer(string landesName)
		{
			// Same precondition as in GetLandesBezeichnung. Without it, enumerating laender.Values
			// below would dereference null on the first call.
			CheckInitialization();
			// Zero is both the fallback for "no match" and the real number of Deutschland (entry
			// 0). A caller looking only at the result cannot tell an unmatched name from a match
			// on Deutschland.
			uint rValue = 0;
			// Null, empty or whitespace-only input returns 0 at once and never reaches the
			// comparison. So x.Bezeichnung.Equals is never called with a null argument from this
			// method.
			if (!string.IsNullOrWhiteSpace(landesName))
			{
				// This is a linear scan over all 181 entries, because the dictionary is keyed by
				// number and not by name. A name near the end of the enumeration needs up to 181
				// comparisons per call.
				foreach (VallaliaMenueLand x in laender.Values)
				{
					// The comparison uses the thread's current culture and ignores case, so
					// "deutschland" and "DEUTSCHLAND" both match entry 0. Names that are stored
					// with U+00A0 only match input carrying the same character under that
					// culture's rules. Every entry sets Bezeichnung, so the receiver of Equals is
					// never null here.
					if (x.Bezeichnung.Equals(landesName, StringComparison.CurrentCultureIgnoreCase))
					{
						// Returns the number stored in the entry, not the dictionary key. The two
						// coincide for every entry built in CheckInitialization, so either one
						// would give the same value today.
						rValue = x.NummerIntern;
						// Stops at the first entry the enumeration yields. Should two entries ever
						// share a name, the one returned would depend on the dictionary's
						// enumeration order, not on its key.
						break;
					}
				}
			}
			// Returns the matched number, or 0 when the input was blank or nothing matched (see
			// the default above).
			return rValue;
		}
		#endregion Public Methoden

		#region Private Methoden
		/// <summary>
		/// Prüft, ob alle benötigten Informationen vorhanden sind.
		/// </summary>
		private static void CheckInitialization()
		{
			// Builds the table only while the field is still null. Every later call skips the
			// whole block and costs just this comparison. Nothing in the class ever resets the
			// field, so the table is built at most once per successful completion.
			if (laender == null)
			{
				// Entries are collected in a local dictionary and published to laender only after
				// the last Add. A later call therefore never sees a half-filled table. If two
				// threads reach this point together, each builds its own table and the later
				// assignment wins; both tables hold the same data.
				Dictionary<uint, VallaliaMenueLand> tempLaender;
				// Created with no initial capacity, so it grows as the 181 Add calls come in.
				// Passing a capacity would change only allocation, not lookup results.
				tempLaender = new Dictionary<uint, VallaliaMenueLand>();
				
				#region "Zusammenstellung der Ländervarianten für mehrsprachigen Auftritt
				// Each entry is added under a key equal to its own NummerIntern. Dictionary.Add
				// throws ArgumentException on a repeated key. Such an exception would escape
				// before the assignment at the end, leave laender null, and so make every later
				// lookup rebuild the table and throw again. New entries therefore need a key not
				// used yet. Entry 0 is Deutschland, which is also the value GetLandesNummer
				// returns on no match.
				tempLaender.Add(0, new VallaliaMenueLand()
					{
						Bezeichnung = "Deutschland",
						Kennung = "DE",
						WaehrungKuerzel = "EUR",
						WaehrungBezeichnung = "Euro",
						EGLand = true,
						Vorwahl = "+49",
						HatEuro = true,
						NummerIntern = 0,
						OrdnungsMerkmalBesteuerung = "Umsatzsteuer-Identifikazionsnummer",
						KurzFormOrdnungsMerkmal = "USt-IdNr."
					});
				// EGLand and HatEuro are both true here and in entry 0. The tax label differs from
				// entry 0 in spelling and in its short form, because each country carries its own
				// label text.
				tempLaender.Add(1, new VallaliaMenueLand()
				{
					Bezeichnung = "Österreich",
					Kennung = "AT",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+43",
					HatEuro = true,
					NummerIntern = 1,
					OrdnungsMerkmalBesteuerung = "Umsatzsteueridentifikationsnummer",
					KurzFormOrdnungsMerkmal = "UID-Nr."
				});
				// First entry with EGLand false. Its currency code CHF also appears in entry 174,
				// so the currency code is not a unique key. Both tax label fields are empty
				// strings here, not null.
				tempLaender.Add(2, new VallaliaMenueLand()
				{
					Bezeichnung = "Schweiz",
					Kennung = "CH",
					WaehrungKuerzel = "CHF",
					WaehrungBezeichnung = "Schweizer\u00A0Franken",
					EGLand = false,
					Vorwahl = "+41",
					HatEuro = false,
					NummerIntern = 2,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// The long tax label is set but the short form is left empty. Callers that display
				// KurzFormOrdnungsMerkmal must handle an empty value even for entries with EGLand
				// true.
				tempLaender.Add(3, new VallaliaMenueLand()
				{
					Bezeichnung = "Frankreich",
					Kennung = "FR",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+33",
					HatEuro = true,
					NummerIntern = 3,
					OrdnungsMerkmalBesteuerung = "le\u00A0numéro\u00A0d'identification\u00A0à\u00A0la\u00A0taxe\u00A0sur\u00A0la\u00A0valeur\u00A0ajoutée",
					KurzFormOrdnungsMerkmal = ""
				});
				// Carries the same long tax label text as entry 3. The two entries differ in name,
				// code, prefix and number.
				tempLaender.Add(4, new VallaliaMenueLand()
				{
					Bezeichnung = "Luxemburg",
					Kennung = "LU",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+352",
					HatEuro = true,
					NummerIntern = 4,
					OrdnungsMerkmalBesteuerung = "le\u00A0numéro\u00A0d'identification\u00A0à\u00A0la\u00A0taxe\u00A0sur\u00A0la\u00A0valeur\u00A0ajoutée",
					KurzFormOrdnungsMerkmal = ""
				});
				// EGLand and HatEuro are true. Both tax label fields are filled, the short one
				// with a value different from the long label's wording.
				tempLaender.Add(5, new VallaliaMenueLand()
				{
					Bezeichnung = "Niederlande",
					Kennung = "NL",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+31",
					HatEuro = true,
					NummerIntern = 5,
					OrdnungsMerkmalBesteuerung = "BTW-identificatienummer",
					KurzFormOrdnungsMerkmal = "OB-Nummer"
				});
				// The long label joins two language variants in one string, and so does the short
				// form. Like every multi-word value in the table, it separates its words with
				// U+00A0 so that a display does not break the line inside the label.
				tempLaender.Add(6, new VallaliaMenueLand()
				{
					Bezeichnung = "Belgien",
					Kennung = "BE",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+32",
					HatEuro = true,
					NummerIntern = 6,
					OrdnungsMerkmalBesteuerung = "le\u00A0numéro\u00A0d'identification\u00A0à\u00A0la\u00A0taxe\u00A0sur\u00A0la\u00A0valeur\u00A0ajoutée\u00A0BTW\u00A0-\u00A0identificienummer",
					KurzFormOrdnungsMerkmal = "No.TVA\u00A0BTW-Nr."
				});
				// EGLand true with HatEuro false and currency DKK. EU membership and euro use are
				// stored as independent flags, so neither can be inferred from the other.
				tempLaender.Add(7, new VallaliaMenueLand()
				{
					Bezeichnung = "Dänemark",
					Kennung = "DK",
					WaehrungKuerzel = "DKK",
					WaehrungBezeichnung = "Dänische\u00A0Kronen",
					EGLand = true,
					Vorwahl = "+45",
					HatEuro = false,
					NummerIntern = 7,
					OrdnungsMerkmalBesteuerung = "momsregistreringsnummer",
					KurzFormOrdnungsMerkmal = "SE-Nr."
				});
				// Another entry with EGLand true and HatEuro false. Its currency name contains
				// U+00A0 between the two words.
				tempLaender.Add(8, new VallaliaMenueLand()
				{
					Bezeichnung = "Polen",
					Kennung = "PL",
					WaehrungKuerzel = "PLN",
					WaehrungBezeichnung = "Polnische\u00A0Zloty",
					EGLand = true,
					Vorwahl = "+48",
					HatEuro = false,
					NummerIntern = 8,
					OrdnungsMerkmalBesteuerung = "Numer\u00A0identyfikacji\u00A0podatkowej",
					KurzFormOrdnungsMerkmal = "NIP"
				});
				// The name itself contains U+00A0. A lookup through GetLandesNummer must therefore
				// supply that same character between the two words to find entry 9.
				tempLaender.Add(9, new VallaliaMenueLand()
				{
					Bezeichnung = "Tschechische\u00A0Republik",
					Kennung = "CZ",
					WaehrungKuerzel = "CZK",
					WaehrungBezeichnung = "Tschechische\u00A0Krone",
					EGLand = true,
					Vorwahl = "+42",
					HatEuro = false,
					NummerIntern = 9,
					OrdnungsMerkmalBesteuerung = "danove\u00A0identifikacni\u00A0cislo",
					KurzFormOrdnungsMerkmal = "DIC"
				});
				// EGLand and HatEuro are true. The short tax label contains a U+00A0 like the
				// other multi-word values.
				tempLaender.Add(10, new VallaliaMenueLand()
				{
					Bezeichnung = "Griechenland",
					Kennung = "GR",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+30",
					HatEuro = true,
					NummerIntern = 10,
					OrdnungsMerkmalBesteuerung = "Arithmos\u00A0Forologikou\u00A0Mitroou\u00A0FPA",
					KurzFormOrdnungsMerkmal = "A.ö\u00A0.M"
				});
				// Euro entry with a four-character prefix value and a tax label whose short form
				// is upper case.
				tempLaender.Add(11, new VallaliaMenueLand()
				{
					Bezeichnung = "Finnland",
					Kennung = "FI",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+358",
					HatEuro = true,
					NummerIntern = 11,
					OrdnungsMerkmalBesteuerung = "Arvonlisâvero-nummer",
					KurzFormOrdnungsMerkmal = "ALV-NRO"
				});
				// EGLand true, HatEuro false, currency GBP. Both the name and the currency name
				// use U+00A0 between their words.
				tempLaender.Add(12, new VallaliaMenueLand()
				{
					Bezeichnung = "Vereinigtes\u00A0Königreich",
					Kennung = "GB",
					WaehrungKuerzel = "GBP",
					WaehrungBezeichnung = "Pfund\u00A0Sterling",
					EGLand = true,
					Vorwahl = "+44",
					HatEuro = false,
					NummerIntern = 12,
					OrdnungsMerkmalBesteuerung = "value\u00A0added\u00A0tax\u00A0identification\u00A0number",
					KurzFormOrdnungsMerkmal = "VAT\u00A0Reg.No."
				});
				// Shares its long tax label text with entry 12, but has its own short form and
				// HatEuro true.
				tempLaender.Add(13, new VallaliaMenueLand()
				{
					Bezeichnung = "Irland",
					Kennung = "IE",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+353",
					HatEuro = true,
					NummerIntern = 13,
					OrdnungsMerkmalBesteuerung = "value\u00A0added\u00A0tax\u00A0identification\u00A0number",
					KurzFormOrdnungsMerkmal = "VAT\u00A0No"
				});
				// Euro entry. Its long label is the text of another language, as with entries 3, 4
				// and 15; the table stores labels in whatever language each entry was given.
				tempLaender.Add(14, new VallaliaMenueLand()
				{
					Bezeichnung = "Italien",
					Kennung = "IT",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+39",
					HatEuro = true,
					NummerIntern = 14,
					OrdnungsMerkmalBesteuerung = "il\u00A0numero\u00A0di\u00A0registrazione\u00A0IVA",
					KurzFormOrdnungsMerkmal = "P.IVA"
				});
				// Euro entry with the longest single-language tax label among entries 0 to 17. It
				// is stored as one string with U+00A0 between words.
				tempLaender.Add(15, new VallaliaMenueLand()
				{
					Bezeichnung = "Portugal",
					Kennung = "PT",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+351",
					HatEuro = true,
					NummerIntern = 15,
					OrdnungsMerkmalBesteuerung = "o\u00A0número\u00A0de\u00A0identificacao\u00A0para\u00A0efeitos\u00A0do\u00A0imposto\u00A0sobre\u00A0o\u00A0valor\u00A0acrescentado",
					KurzFormOrdnungsMerkmal = "NIPC"
				});
				// EGLand true, HatEuro false. The long tax label ends with a parenthesised part
				// that belongs to the same string.
				tempLaender.Add(16, new VallaliaMenueLand()
				{
					Bezeichnung = "Schweden",
					Kennung = "SE",
					WaehrungKuerzel = "SEK",
					WaehrungBezeichnung = "schwedische\u00A0Krone",
					EGLand = true,
					Vorwahl = "+46",
					HatEuro = false,
					NummerIntern = 16,
					OrdnungsMerkmalBesteuerung = "Registreringsnummer\u00A0för\u00A0mervärdesskatt\u00A0(Momsnummer)",
					KurzFormOrdnungsMerkmal = "MomsNr."
				});
				// The last euro entry among the low numbers. Of all entries, only 0, 1, 3, 4, 5,
				// 6, 10, 11, 13, 14, 15 and 17 set HatEuro to true.
				tempLaender.Add(17, new VallaliaMenueLand()
				{
					Bezeichnung = "Spanien",
					Kennung = "ES",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = true,
					Vorwahl = "+34",
					HatEuro = true,
					NummerIntern = 17,
					OrdnungsMerkmalBesteuerung = "el\u00A0número\u00A0de\u00A0identificación\u00A0a\u00A0efectos\u00A0del\u00A0Impuesto\u00A0sobre\u00A0el\u00A0Valor\u00A0Anadido",
					KurzFormOrdnungsMerkmal = "N.IVA"
				});
				// Second entry with EGLand false, after entry 2. Like entry 2 it leaves both tax
				// label fields empty.
				tempLaender.Add(18, new VallaliaMenueLand()
				{
					Bezeichnung = "Norwegen",
					Kennung = "NO",
					WaehrungKuerzel = "NOK",
					WaehrungBezeichnung = "norwegische\u00A0Krone",
					EGLand = false,
					Vorwahl = "+47",
					HatEuro = false,
					NummerIntern = 18,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Starts a run of entries, 19 to 24, that all have EGLand true and HatEuro false,
				// each with its own currency code.
				tempLaender.Add(19, new VallaliaMenueLand()
				{
					Bezeichnung = "Litauen",
					Kennung = "LT",
					WaehrungKuerzel = "LTL",
					WaehrungBezeichnung = "Litas",
					EGLand = true,
					Vorwahl = "+370",
					HatEuro = false,
					NummerIntern = 19,
					OrdnungsMerkmalBesteuerung = "Pridetines\u00A0vertes\u00A0mo-kescio\u00A0moketojo\u00A0kodas",
					KurzFormOrdnungsMerkmal = "PVM\u00A0moketojo\u00A0kodas"
				});
				// The long label is stored exactly as written, including its internal U+00A0 runs,
				// and the short form is empty. Its text is not parsed anywhere in this class.
				tempLaender.Add(20, new VallaliaMenueLand()
				{
					Bezeichnung = "Lettland",
					Kennung = "LV",
					WaehrungKuerzel = "LVL",
					WaehrungBezeichnung = "Lats",
					EGLand = true,
					Vorwahl = "+371",
					HatEuro = false,
					NummerIntern = 20,
					OrdnungsMerkmalBesteuerung = "pievienot\u00A0a\u00A0sv\u00A0e\u00A0rt\u00A0i\u00A0bas\u00A0nodok\u00A0l\u00A0a\u00A0re\u00A0g\u00A0istr\u00A0a\u00A0cijas\u00A0numurs\u00A0re\u00A0g\u00A0istr\u00A0a\u00A0cijas\u00A0numurs\u00A0PVN\u00A0re\u00A0g\u00A0istr\u00A0a\u00A0cijas\u00A0numurs",
					KurzFormOrdnungsMerkmal = ""
				});
				// EGLand true with only the long tax label filled; the short form is an empty
				// string.
				tempLaender.Add(21, new VallaliaMenueLand()
				{
					Bezeichnung = "Ungarn",
					Kennung = "HU",
					WaehrungKuerzel = "HUF",
					WaehrungBezeichnung = "Forint",
					EGLand = true,
					Vorwahl = "+36",
					HatEuro = false,
					NummerIntern = 21,
					OrdnungsMerkmalBesteuerung = "közösségi\u00A0adószám",
					KurzFormOrdnungsMerkmal = ""
				});
				// EGLand true, HatEuro false. Both tax label fields are filled, and the long one
				// contains a hyphen inside a word.
				tempLaender.Add(22, new VallaliaMenueLand()
				{
					Bezeichnung = "Estland",
					Kennung = "EE",
					WaehrungKuerzel = "EEK",
					WaehrungBezeichnung = "estnische\u00A0Krone",
					EGLand = true,
					Vorwahl = "+372",
					HatEuro = false,
					NummerIntern = 22,
					OrdnungsMerkmalBesteuerung = "Käibemaksukohustuslase\u00A0registreeri-misnumber",
					KurzFormOrdnungsMerkmal = "KMKR-number"
				});
				// EGLand true with only the long label set. As with every label, the value is
				// stored as given and used by nothing in this class.
				tempLaender.Add(23, new VallaliaMenueLand()
				{
					Bezeichnung = "Slowenien",
					Kennung = "SI",
					WaehrungKuerzel = "SIT",
					WaehrungBezeichnung = "Tolar",
					EGLand = true,
					Vorwahl = "+386",
					HatEuro = false,
					NummerIntern = 23,
					OrdnungsMerkmalBesteuerung = "dav\u00A0c\u00A0na\u00A0številka",
					KurzFormOrdnungsMerkmal = ""
				});
				// The last entry of the block 0 to 24 in which every entry except 2 and 18 has
				// EGLand true. From entry 25 on, only entries 59 and 111 set EGLand true again.
				tempLaender.Add(24, new VallaliaMenueLand()
				{
					Bezeichnung = "Slowakei",
					Kennung = "SK",
					WaehrungKuerzel = "SKK",
					WaehrungBezeichnung = "slowakische\u00A0Krone",
					EGLand = true,
					Vorwahl = "+421",
					HatEuro = false,
					NummerIntern = 24,
					OrdnungsMerkmalBesteuerung = "Dan\u00A0z\u00A0pridanej\u00A0hodnoty",
					KurzFormOrdnungsMerkmal = "DPH"
				});
				// Start of a long run of non-EU entries. Each of them has EGLand and HatEuro false
				// and empty strings in both tax label fields, unless a comment on that entry says
				// otherwise.
				tempLaender.Add(25, new VallaliaMenueLand()
				{
					Bezeichnung = "Andorra",
					Kennung = "AD",
					WaehrungKuerzel = "ADP",
					WaehrungBezeichnung = "Peseta",
					EGLand = false,
					Vorwahl = "+376",
					HatEuro = false,
					NummerIntern = 25,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// The name uses U+00A0 twice. A caller searching by name has to reproduce both
				// occurrences.
				tempLaender.Add(26, new VallaliaMenueLand()
				{
					Bezeichnung = "Vereinigte\u00A0Arabische\u00A0Emirate",
					Kennung = "AE",
					WaehrungKuerzel = "AED",
					WaehrungBezeichnung = "Dirham",
					EGLand = false,
					Vorwahl = "+971",
					HatEuro = false,
					NummerIntern = 26,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(27, new VallaliaMenueLand()
				{
					Bezeichnung = "Afghanistan",
					Kennung = "AF",
					WaehrungKuerzel = "AFA",
					WaehrungBezeichnung = "Afghani",
					EGLand = false,
					Vorwahl = "+93",
					HatEuro = false,
					NummerIntern = 27,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(28, new VallaliaMenueLand()
				{
					Bezeichnung = "Albanien",
					Kennung = "AL",
					WaehrungKuerzel = "ALL",
					WaehrungBezeichnung = "Lek",
					EGLand = false,
					Vorwahl = "+355",
					HatEuro = false,
					NummerIntern = 28,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(29, new VallaliaMenueLand()
				{
					Bezeichnung = "Armenien",
					Kennung = "AM",
					WaehrungKuerzel = "AMD",
					WaehrungBezeichnung = "armenischer\u00A0Dram",
					EGLand = false,
					Vorwahl = "+374",
					HatEuro = false,
					NummerIntern = 29,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(30, new VallaliaMenueLand()
				{
					Bezeichnung = "Niederländische\u00A0Antillen",
					Kennung = "AN",
					WaehrungKuerzel = "ANG",
					WaehrungBezeichnung = "Gulden",
					EGLand = false,
					Vorwahl = "+599",
					HatEuro = false,
					NummerIntern = 30,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(31, new VallaliaMenueLand()
				{
					Bezeichnung = "Angola",
					Kennung = "AO",
					WaehrungKuerzel = "AON",
					WaehrungBezeichnung = "New\u00A0Kwanza",
					EGLand = false,
					Vorwahl = "+244",
					HatEuro = false,
					NummerIntern = 31,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(32, new VallaliaMenueLand()
				{
					Bezeichnung = "Argentinien",
					Kennung = "AR",
					WaehrungKuerzel = "ARS",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+54",
					HatEuro = false,
					NummerIntern = 32,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(33, new VallaliaMenueLand()
				{
					Bezeichnung = "Australien",
					Kennung = "AU",
					WaehrungKuerzel = "AUD",
					WaehrungBezeichnung = "australischer\u00A0Dollar",
					EGLand = false,
					Vorwahl = "+61",
					HatEuro = false,
					NummerIntern = 33,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(34, new VallaliaMenueLand()
				{
					Bezeichnung = "Aruba",
					Kennung = "AW",
					WaehrungKuerzel = "AWF",
					WaehrungBezeichnung = "Aruba\u00A0Franc",
					EGLand = false,
					Vorwahl = "+297",
					HatEuro = false,
					NummerIntern = 34,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(35, new VallaliaMenueLand()
				{
					Bezeichnung = "Aserbaidschan",
					Kennung = "AZ",
					WaehrungKuerzel = "AZM",
					WaehrungBezeichnung = "Aserbaidschan-Manat",
					EGLand = false,
					Vorwahl = "+994",
					HatEuro = false,
					NummerIntern = 35,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(36, new VallaliaMenueLand()
				{
					Bezeichnung = "Bosnien-Herzegowina",
					Kennung = "BA",
					WaehrungKuerzel = "BAK",
					WaehrungBezeichnung = "Convertible\u00A0Mark",
					EGLand = false,
					Vorwahl = "+387",
					HatEuro = false,
					NummerIntern = 36,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// The prefix here has four digits after the plus sign. Prefix lengths across the
				// table range from one digit (+1, +7) to six (+441481), so code reading Vorwahl
				// cannot assume a fixed length.
				tempLaender.Add(37, new VallaliaMenueLand()
				{
					Bezeichnung = "Barbados",
					Kennung = "BB",
					WaehrungKuerzel = "BBD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+1246",
					HatEuro = false,
					NummerIntern = 37,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(38, new VallaliaMenueLand()
				{
					Bezeichnung = "Bangladesh",
					Kennung = "BD",
					WaehrungKuerzel = "BDT",
					WaehrungBezeichnung = "Taka",
					EGLand = false,
					Vorwahl = "+880",
					HatEuro = false,
					NummerIntern = 38,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(39, new VallaliaMenueLand()
				{
					Bezeichnung = "Bulgarien",
					Kennung = "BG",
					WaehrungKuerzel = "BGL",
					WaehrungBezeichnung = "Lew",
					EGLand = false,
					Vorwahl = "+359",
					HatEuro = false,
					NummerIntern = 39,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(40, new VallaliaMenueLand()
				{
					Bezeichnung = "Bahrain",
					Kennung = "BH",
					WaehrungKuerzel = "BHD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+973",
					HatEuro = false,
					NummerIntern = 40,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(41, new VallaliaMenueLand()
				{
					Bezeichnung = "Burundi",
					Kennung = "BI",
					WaehrungKuerzel = "BIF",
					WaehrungBezeichnung = "Franc",
					EGLand = false,
					Vorwahl = "+257",
					HatEuro = false,
					NummerIntern = 41,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(42, new VallaliaMenueLand()
				{
					Bezeichnung = "Bermudas",
					Kennung = "BM",
					WaehrungKuerzel = "BMD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+1441",
					HatEuro = false,
					NummerIntern = 42,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(43, new VallaliaMenueLand()
				{
					Bezeichnung = "Brunei",
					Kennung = "BN",
					WaehrungKuerzel = "BND",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+673",
					HatEuro = false,
					NummerIntern = 43,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(44, new VallaliaMenueLand()
				{
					Bezeichnung = "Bolivien",
					Kennung = "BO",
					WaehrungKuerzel = "BOB",
					WaehrungBezeichnung = "Boliviano",
					EGLand = false,
					Vorwahl = "+591",
					HatEuro = false,
					NummerIntern = 44,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(45, new VallaliaMenueLand()
				{
					Bezeichnung = "Brasilien",
					Kennung = "BR",
					WaehrungKuerzel = "BRR",
					WaehrungBezeichnung = "Real",
					EGLand = false,
					Vorwahl = "+55",
					HatEuro = false,
					NummerIntern = 45,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(46, new VallaliaMenueLand()
				{
					Bezeichnung = "Bahamas",
					Kennung = "BS",
					WaehrungKuerzel = "BSD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+1242",
					HatEuro = false,
					NummerIntern = 46,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(47, new VallaliaMenueLand()
				{
					Bezeichnung = "Bhutan",
					Kennung = "BT",
					WaehrungKuerzel = "BTR",
					WaehrungBezeichnung = "Rupie",
					EGLand = false,
					Vorwahl = "+975",
					HatEuro = false,
					NummerIntern = 47,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(48, new VallaliaMenueLand()
				{
					Bezeichnung = "Botswana",
					Kennung = "BW",
					WaehrungKuerzel = "BWP",
					WaehrungBezeichnung = "Pula",
					EGLand = false,
					Vorwahl = "+267",
					HatEuro = false,
					NummerIntern = 48,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(49, new VallaliaMenueLand()
				{
					Bezeichnung = "Weißrussland",
					Kennung = "BY",
					WaehrungKuerzel = "BYR",
					WaehrungBezeichnung = "Rubel",
					EGLand = false,
					Vorwahl = "+375",
					HatEuro = false,
					NummerIntern = 49,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(50, new VallaliaMenueLand()
				{
					Bezeichnung = "Belize",
					Kennung = "BZ",
					WaehrungKuerzel = "BZD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+501",
					HatEuro = false,
					NummerIntern = 50,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Vorwahl "+1" also belongs to entry 161. Vorwahl is not unique in this table, so
				// it cannot serve as a key for finding an entry.
				tempLaender.Add(51, new VallaliaMenueLand()
				{
					Bezeichnung = "Kanada",
					Kennung = "CA",
					WaehrungKuerzel = "CAD",
					WaehrungBezeichnung = "kanadischer\u00A0Dollar",
					EGLand = false,
					Vorwahl = "+1",
					HatEuro = false,
					NummerIntern = 51,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Kennung has three letters here, while the other entries use two. Vorwahl "+258"
				// is repeated in entry 117.
				tempLaender.Add(52, new VallaliaMenueLand()
				{
					Bezeichnung = "Karibische\u00A0Inseln",
					Kennung = "CBI",
					WaehrungKuerzel = "XCD",
					WaehrungBezeichnung = "East\u00A0Carribean\u00A0Dollar",
					EGLand = false,
					Vorwahl = "+258",
					HatEuro = false,
					NummerIntern = 52,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(53, new VallaliaMenueLand()
				{
					Bezeichnung = "Chile",
					Kennung = "CL",
					WaehrungKuerzel = "CLP",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+56",
					HatEuro = false,
					NummerIntern = 53,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(54, new VallaliaMenueLand()
				{
					Bezeichnung = "China",
					Kennung = "CN",
					WaehrungKuerzel = "CNY",
					WaehrungBezeichnung = "Yuan",
					EGLand = false,
					Vorwahl = "+86",
					HatEuro = false,
					NummerIntern = 54,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(55, new VallaliaMenueLand()
				{
					Bezeichnung = "Kolumbien",
					Kennung = "CO",
					WaehrungKuerzel = "COP",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+57",
					HatEuro = false,
					NummerIntern = 55,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(56, new VallaliaMenueLand()
				{
					Bezeichnung = "Costa\u00A0Rica",
					Kennung = "CR",
					WaehrungKuerzel = "CRC",
					WaehrungBezeichnung = "Colon",
					EGLand = false,
					Vorwahl = "+506",
					HatEuro = false,
					NummerIntern = 56,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(57, new VallaliaMenueLand()
				{
					Bezeichnung = "Kuba",
					Kennung = "CU",
					WaehrungKuerzel = "CUP",
					WaehrungBezeichnung = "kubanischer\u00A0Peso",
					EGLand = false,
					Vorwahl = "+53",
					HatEuro = false,
					NummerIntern = 57,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(58, new VallaliaMenueLand()
				{
					Bezeichnung = "Kap\u00A0Verde",
					Kennung = "CV",
					WaehrungKuerzel = "CVE",
					WaehrungBezeichnung = "Escudo",
					EGLand = false,
					Vorwahl = "+238",
					HatEuro = false,
					NummerIntern = 58,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// One of only two entries above 24 with EGLand true; the other is 111. HatEuro is
				// false, and both tax label fields are empty even though EGLand is set.
				tempLaender.Add(59, new VallaliaMenueLand()
				{
					Bezeichnung = "Zypern",
					Kennung = "CY",
					WaehrungKuerzel = "CYP",
					WaehrungBezeichnung = "Pfund",
					EGLand = true,
					Vorwahl = "+357",
					HatEuro = false,
					NummerIntern = 59,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(60, new VallaliaMenueLand()
				{
					Bezeichnung = "Djibouti",
					Kennung = "DJ",
					WaehrungKuerzel = "DJF",
					WaehrungBezeichnung = "Franc",
					EGLand = false,
					Vorwahl = "+253",
					HatEuro = false,
					NummerIntern = 60,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Another four-digit prefix after the plus sign, like entries 37, 42, 46, 87, 107
				// and 156.
				tempLaender.Add(61, new VallaliaMenueLand()
				{
					Bezeichnung = "Dominikanische\u00A0Republik",
					Kennung = "DO",
					WaehrungKuerzel = "DOP",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+1809",
					HatEuro = false,
					NummerIntern = 61,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(62, new VallaliaMenueLand()
				{
					Bezeichnung = "Algerien",
					Kennung = "DZ",
					WaehrungKuerzel = "DZD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+213",
					HatEuro = false,
					NummerIntern = 62,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(63, new VallaliaMenueLand()
				{
					Bezeichnung = "Ecuador",
					Kennung = "EC",
					WaehrungKuerzel = "ECS",
					WaehrungBezeichnung = "Sucre",
					EGLand = false,
					Vorwahl = "+593",
					HatEuro = false,
					NummerIntern = 63,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(64, new VallaliaMenueLand()
				{
					Bezeichnung = "Ägypten",
					Kennung = "EG",
					WaehrungKuerzel = "EGP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+20",
					HatEuro = false,
					NummerIntern = 64,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(65, new VallaliaMenueLand()
				{
					Bezeichnung = "Eritrea",
					Kennung = "ER",
					WaehrungKuerzel = "ERN",
					WaehrungBezeichnung = "Nakfa",
					EGLand = false,
					Vorwahl = "+291",
					HatEuro = false,
					NummerIntern = 65,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(66, new VallaliaMenueLand()
				{
					Bezeichnung = "Äthiopien",
					Kennung = "ET",
					WaehrungKuerzel = "ETB",
					WaehrungBezeichnung = "Birr",
					EGLand = false,
					Vorwahl = "+251",
					HatEuro = false,
					NummerIntern = 66,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(67, new VallaliaMenueLand()
				{
					Bezeichnung = "Fiji",
					Kennung = "FJ",
					WaehrungKuerzel = "FJD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+679",
					HatEuro = false,
					NummerIntern = 67,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(68, new VallaliaMenueLand()
				{
					Bezeichnung = "Falkland\u00A0Inseln",
					Kennung = "FK",
					WaehrungKuerzel = "FKP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+500",
					HatEuro = false,
					NummerIntern = 68,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(69, new VallaliaMenueLand()
				{
					Bezeichnung = "Georgien",
					Kennung = "GE",
					WaehrungKuerzel = "GEL",
					WaehrungBezeichnung = "Lari",
					EGLand = false,
					Vorwahl = "+995",
					HatEuro = false,
					NummerIntern = 69,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(70, new VallaliaMenueLand()
				{
					Bezeichnung = "Ghana",
					Kennung = "GH",
					WaehrungKuerzel = "GHC",
					WaehrungBezeichnung = "Cedi",
					EGLand = false,
					Vorwahl = "+233",
					HatEuro = false,
					NummerIntern = 70,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(71, new VallaliaMenueLand()
				{
					Bezeichnung = "Gibraltar",
					Kennung = "GI",
					WaehrungKuerzel = "GIP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+350",
					HatEuro = false,
					NummerIntern = 71,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(72, new VallaliaMenueLand()
				{
					Bezeichnung = "Gambia",
					Kennung = "GM",
					WaehrungKuerzel = "GMD",
					WaehrungBezeichnung = "Dalasi",
					EGLand = false,
					Vorwahl = "+220",
					HatEuro = false,
					NummerIntern = 72,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(73, new VallaliaMenueLand()
				{
					Bezeichnung = "Guinea",
					Kennung = "GN",
					WaehrungKuerzel = "GNF",
					WaehrungBezeichnung = "Franc",
					EGLand = false,
					Vorwahl = "+224",
					HatEuro = false,
					NummerIntern = 73,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(74, new VallaliaMenueLand()
				{
					Bezeichnung = "Guatemala",
					Kennung = "GT",
					WaehrungKuerzel = "GTQ",
					WaehrungBezeichnung = "Quetzal",
					EGLand = false,
					Vorwahl = "+502",
					HatEuro = false,
					NummerIntern = 74,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(75, new VallaliaMenueLand()
				{
					Bezeichnung = "Guinea-Bissau",
					Kennung = "GW",
					WaehrungKuerzel = "GWP",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+245",
					HatEuro = false,
					NummerIntern = 75,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(76, new VallaliaMenueLand()
				{
					Bezeichnung = "Guyana",
					Kennung = "GY",
					WaehrungKuerzel = "GYD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+592",
					HatEuro = false,
					NummerIntern = 76,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(77, new VallaliaMenueLand()
				{
					Bezeichnung = "Hong\u00A0Kong",
					Kennung = "HK",
					WaehrungKuerzel = "HKD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+852",
					HatEuro = false,
					NummerIntern = 77,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(78, new VallaliaMenueLand()
				{
					Bezeichnung = "Honduras",
					Kennung = "HN",
					WaehrungKuerzel = "HNL",
					WaehrungBezeichnung = "Lempira",
					EGLand = false,
					Vorwahl = "+504",
					HatEuro = false,
					NummerIntern = 78,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(79, new VallaliaMenueLand()
				{
					Bezeichnung = "Kroatien",
					Kennung = "HR",
					WaehrungKuerzel = "HRK",
					WaehrungBezeichnung = "Kuna",
					EGLand = false,
					Vorwahl = "+385",
					HatEuro = false,
					NummerIntern = 79,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(80, new VallaliaMenueLand()
				{
					Bezeichnung = "Haiti",
					Kennung = "HT",
					WaehrungKuerzel = "HTG",
					WaehrungBezeichnung = "Gourde",
					EGLand = false,
					Vorwahl = "+509",
					HatEuro = false,
					NummerIntern = 80,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(81, new VallaliaMenueLand()
				{
					Bezeichnung = "Indonesien",
					Kennung = "ID",
					WaehrungKuerzel = "IDR",
					WaehrungBezeichnung = "Rupie",
					EGLand = false,
					Vorwahl = "+62",
					HatEuro = false,
					NummerIntern = 81,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(82, new VallaliaMenueLand()
				{
					Bezeichnung = "Israel",
					Kennung = "IL",
					WaehrungKuerzel = "ILS",
					WaehrungBezeichnung = "Schekel",
					EGLand = false,
					Vorwahl = "+972",
					HatEuro = false,
					NummerIntern = 82,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(83, new VallaliaMenueLand()
				{
					Bezeichnung = "Indien",
					Kennung = "IN",
					WaehrungKuerzel = "INR",
					WaehrungBezeichnung = "indische\u00A0Rupie",
					EGLand = false,
					Vorwahl = "+91",
					HatEuro = false,
					NummerIntern = 83,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(84, new VallaliaMenueLand()
				{
					Bezeichnung = "Irak",
					Kennung = "IQ",
					WaehrungKuerzel = "IQD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+964",
					HatEuro = false,
					NummerIntern = 84,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(85, new VallaliaMenueLand()
				{
					Bezeichnung = "Iran",
					Kennung = "IR",
					WaehrungKuerzel = "IRR",
					WaehrungBezeichnung = "Rial",
					EGLand = false,
					Vorwahl = "+98",
					HatEuro = false,
					NummerIntern = 85,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(86, new VallaliaMenueLand()
				{
					Bezeichnung = "Island",
					Kennung = "IS",
					WaehrungKuerzel = "ISK",
					WaehrungBezeichnung = "isländische\u00A0Krone",
					EGLand = false,
					Vorwahl = "+354",
					HatEuro = false,
					NummerIntern = 86,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Kennung and WaehrungKuerzel do not share their first two letters here. Code that
				// needs one of these values must read its own field instead of deriving it from
				// the other.
				tempLaender.Add(87, new VallaliaMenueLand()
				{
					Bezeichnung = "Jamaica",
					Kennung = "JA",
					WaehrungKuerzel = "JMD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+1876",
					HatEuro = false,
					NummerIntern = 87,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(88, new VallaliaMenueLand()
				{
					Bezeichnung = "Jordanien",
					Kennung = "JO",
					WaehrungKuerzel = "JOD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+962",
					HatEuro = false,
					NummerIntern = 88,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(89, new VallaliaMenueLand()
				{
					Bezeichnung = "Japan",
					Kennung = "JP",
					WaehrungKuerzel = "JPY",
					WaehrungBezeichnung = "Yen",
					EGLand = false,
					Vorwahl = "+81",
					HatEuro = false,
					NummerIntern = 89,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(90, new VallaliaMenueLand()
				{
					Bezeichnung = "Kenia",
					Kennung = "KE",
					WaehrungKuerzel = "KES",
					WaehrungBezeichnung = "Schilling",
					EGLand = false,
					Vorwahl = "+254",
					HatEuro = false,
					NummerIntern = 90,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(91, new VallaliaMenueLand()
				{
					Bezeichnung = "Kirgisistan",
					Kennung = "KG",
					WaehrungKuerzel = "KGS",
					WaehrungBezeichnung = "Kirgisistan-Som",
					EGLand = false,
					Vorwahl = "+996",
					HatEuro = false,
					NummerIntern = 91,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(92, new VallaliaMenueLand()
				{
					Bezeichnung = "Kambodscha",
					Kennung = "KH",
					WaehrungKuerzel = "KHR",
					WaehrungBezeichnung = "Riel",
					EGLand = false,
					Vorwahl = "+855",
					HatEuro = false,
					NummerIntern = 92,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(93, new VallaliaMenueLand()
				{
					Bezeichnung = "Komoren",
					Kennung = "KM",
					WaehrungKuerzel = "KMF",
					WaehrungBezeichnung = "Franc",
					EGLand = false,
					Vorwahl = "+2697",
					HatEuro = false,
					NummerIntern = 93,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Kennung "KR" here, while entry 131 uses "RK". Both entries carry Vorwahl "+82",
				// which shows again that Vorwahl does not identify an entry on its own.
				tempLaender.Add(94, new VallaliaMenueLand()
				{
					Bezeichnung = "Nordkorea",
					Kennung = "KR",
					WaehrungKuerzel = "KPW",
					WaehrungBezeichnung = "Won",
					EGLand = false,
					Vorwahl = "+82",
					HatEuro = false,
					NummerIntern = 94,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(95, new VallaliaMenueLand()
				{
					Bezeichnung = "Kuwait",
					Kennung = "KW",
					WaehrungKuerzel = "KWD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+965",
					HatEuro = false,
					NummerIntern = 95,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Prefix value with a four-digit part. The assignment is written without a space
				// before the value, which makes no difference to the stored string.
				tempLaender.Add(96, new VallaliaMenueLand()
				{
					Bezeichnung = "Cayman\u00A0Islands",
					Kennung = "KY",
					WaehrungKuerzel = "KYD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl ="+1345",
					HatEuro = false,
					NummerIntern = 96,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Vorwahl "+7" is shared with entry 134.
				tempLaender.Add(97, new VallaliaMenueLand()
				{
					Bezeichnung = "Kasachstan",
					Kennung = "KZ",
					WaehrungKuerzel = "KZT",
					WaehrungBezeichnung = "Tenge",
					EGLand = false,
					Vorwahl = "+7",
					HatEuro = false,
					NummerIntern = 97,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(98, new VallaliaMenueLand()
				{
					Bezeichnung = "Laos",
					Kennung = "LA",
					WaehrungKuerzel = "LAK",
					WaehrungBezeichnung = "Kip",
					EGLand = false,
					Vorwahl = "+856",
					HatEuro = false,
					NummerIntern = 98,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(99, new VallaliaMenueLand()
				{
					Bezeichnung = "Libanon",
					Kennung = "LB",
					WaehrungKuerzel = "LBP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+961",
					HatEuro = false,
					NummerIntern = 99,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(100, new VallaliaMenueLand()
				{
					Bezeichnung = "Liberia",
					Kennung = "LR",
					WaehrungKuerzel = "LRD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+231",
					HatEuro = false,
					NummerIntern = 100,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(101, new VallaliaMenueLand()
				{
					Bezeichnung = "Sri\u00A0Lanka",
					Kennung = "LK",
					WaehrungKuerzel = "LKR",
					WaehrungBezeichnung = "Rupie",
					EGLand = false,
					Vorwahl = "+94",
					HatEuro = false,
					NummerIntern = 101,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(102, new VallaliaMenueLand()
				{
					Bezeichnung = "Lesotho",
					Kennung = "LS",
					WaehrungKuerzel = "LSL",
					WaehrungBezeichnung = "Loti",
					EGLand = false,
					Vorwahl = "+266",
					HatEuro = false,
					NummerIntern = 102,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(103, new VallaliaMenueLand()
				{
					Bezeichnung = "Libyen",
					Kennung = "LY",
					WaehrungKuerzel = "LYD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+218",
					HatEuro = false,
					NummerIntern = 103,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(104, new VallaliaMenueLand()
				{
					Bezeichnung = "Moldavien",
					Kennung = "MD",
					WaehrungKuerzel = "MDL",
					WaehrungBezeichnung = "Moldau-Leu",
					EGLand = false,
					Vorwahl = "+373",
					HatEuro = false,
					NummerIntern = 104,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(105, new VallaliaMenueLand()
				{
					Bezeichnung = "Madagaskar",
					Kennung = "MG",
					WaehrungKuerzel = "MGA",
					WaehrungBezeichnung = "Madagaskar-Franc",
					EGLand = false,
					Vorwahl = "+261",
					HatEuro = false,
					NummerIntern = 105,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(106, new VallaliaMenueLand()
				{
					Bezeichnung = "Mazedonien",
					Kennung = "MK",
					WaehrungKuerzel = "MKD",
					WaehrungBezeichnung = "Denar",
					EGLand = false,
					Vorwahl = "+389",
					HatEuro = false,
					NummerIntern = 106,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Kennung "MH" and WaehrungKuerzel "MAD" do not share their first letters. As with
				// entry 87, each field has to be read on its own.
				tempLaender.Add(107, new VallaliaMenueLand()
				{
					Bezeichnung = "Marokko",
					Kennung = "MH",
					WaehrungKuerzel = "MAD",
					WaehrungBezeichnung = "Dirham",
					EGLand = false,
					Vorwahl = "+1664",
					HatEuro = false,
					NummerIntern = 107,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(108, new VallaliaMenueLand()
				{
					Bezeichnung = "Mongolei",
					Kennung = "MN",
					WaehrungKuerzel = "MNT",
					WaehrungBezeichnung = "Tugrik",
					EGLand = false,
					Vorwahl = "+976",
					HatEuro = false,
					NummerIntern = 108,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(109, new VallaliaMenueLand()
				{
					Bezeichnung = "Macau",
					Kennung = "MO",
					WaehrungKuerzel = "MOP",
					WaehrungBezeichnung = "Pataca",
					EGLand = false,
					Vorwahl = "+853",
					HatEuro = false,
					NummerIntern = 109,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(110, new VallaliaMenueLand()
				{
					Bezeichnung = "Mauritanien",
					Kennung = "MR",
					WaehrungKuerzel = "MRO",
					WaehrungBezeichnung = "Ouguiya",
					EGLand = false,
					Vorwahl = "+222",
					HatEuro = false,
					NummerIntern = 110,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// The second entry above 24 with EGLand true, alongside 59. It likewise has
				// HatEuro false and empty tax labels.
				tempLaender.Add(111, new VallaliaMenueLand()
				{
					Bezeichnung = "Malta",
					Kennung = "MT",
					WaehrungKuerzel = "MTL",
					WaehrungBezeichnung = "maltesische\u00A0Lira",
					EGLand = true,
					Vorwahl = "+356",
					HatEuro = false,
					NummerIntern = 111,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(112, new VallaliaMenueLand()
				{
					Bezeichnung = "Mauritius",
					Kennung = "MU",
					WaehrungKuerzel = "MUR",
					WaehrungBezeichnung = "Rupee",
					EGLand = false,
					Vorwahl = "+230",
					HatEuro = false,
					NummerIntern = 112,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(113, new VallaliaMenueLand()
				{
					Bezeichnung = "Malediven",
					Kennung = "MV",
					WaehrungKuerzel = "MVR",
					WaehrungBezeichnung = "Rufiyaa",
					EGLand = false,
					Vorwahl = "+960",
					HatEuro = false,
					NummerIntern = 113,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(114, new VallaliaMenueLand()
				{
					Bezeichnung = "Malawi",
					Kennung = "MW",
					WaehrungKuerzel = "MWK",
					WaehrungBezeichnung = "Kwacha",
					EGLand = false,
					Vorwahl = "+265",
					HatEuro = false,
					NummerIntern = 114,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(115, new VallaliaMenueLand()
				{
					Bezeichnung = "Mexiko",
					Kennung = "MX",
					WaehrungKuerzel = "MXP",
					WaehrungBezeichnung = "mexikanischer\u00A0Peso",
					EGLand = false,
					Vorwahl = "+52",
					HatEuro = false,
					NummerIntern = 115,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(116, new VallaliaMenueLand()
				{
					Bezeichnung = "Malaysia",
					Kennung = "MY",
					WaehrungKuerzel = "MYR",
					WaehrungBezeichnung = "Ringgit",
					EGLand = false,
					Vorwahl = "+60",
					HatEuro = false,
					NummerIntern = 116,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(117, new VallaliaMenueLand()
				{
					Bezeichnung = "Mozambique",
					Kennung = "MZ",
					WaehrungKuerzel = "MZM",
					WaehrungBezeichnung = "Metical",
					EGLand = false,
					Vorwahl = "+258",
					HatEuro = false,
					NummerIntern = 117,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(118, new VallaliaMenueLand()
				{
					Bezeichnung = "Namibia",
					Kennung = "NA",
					WaehrungKuerzel = "NAD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+264",
					HatEuro = false,
					NummerIntern = 118,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(119, new VallaliaMenueLand()
				{
					Bezeichnung = "Nigeria",
					Kennung = "NG",
					WaehrungKuerzel = "NGN",
					WaehrungBezeichnung = "Naira",
					EGLand = false,
					Vorwahl = "+234",
					HatEuro = false,
					NummerIntern = 119,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(120, new VallaliaMenueLand()
				{
					Bezeichnung = "Nicaragua",
					Kennung = "NI",
					WaehrungKuerzel = "NIO",
					WaehrungBezeichnung = "Cordoba\u00A0Oro",
					EGLand = false,
					Vorwahl = "+505",
					HatEuro = false,
					NummerIntern = 120,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(121, new VallaliaMenueLand()
				{
					Bezeichnung = "Nepal",
					Kennung = "NP",
					WaehrungKuerzel = "NPR",
					WaehrungBezeichnung = "Rupee",
					EGLand = false,
					Vorwahl = "+977",
					HatEuro = false,
					NummerIntern = 121,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(122, new VallaliaMenueLand()
				{
					Bezeichnung = "Neuseeland",
					Kennung = "NZ",
					WaehrungKuerzel = "NZD",
					WaehrungBezeichnung = "neuseeländischer\u00A0Dollar",
					EGLand = false,
					Vorwahl = "+64",
					HatEuro = false,
					NummerIntern = 122,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(123, new VallaliaMenueLand()
				{
					Bezeichnung = "Oman",
					Kennung = "OM",
					WaehrungKuerzel = "OMR",
					WaehrungBezeichnung = "Rial",
					EGLand = false,
					Vorwahl = "+968",
					HatEuro = false,
					NummerIntern = 123,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(124, new VallaliaMenueLand()
				{
					Bezeichnung = "Panama",
					Kennung = "PA",
					WaehrungKuerzel = "PAB",
					WaehrungBezeichnung = "Balboa",
					EGLand = false,
					Vorwahl = "+507",
					HatEuro = false,
					NummerIntern = 124,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(125, new VallaliaMenueLand()
				{
					Bezeichnung = "Peru",
					Kennung = "PE",
					WaehrungKuerzel = "PEN",
					WaehrungBezeichnung = "Nuevo\u00A0Sol",
					EGLand = false,
					Vorwahl = "+51",
					HatEuro = false,
					NummerIntern = 125,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(126, new VallaliaMenueLand()
				{
					Bezeichnung = "Papua\u00A0Neu\u00A0Guinea",
					Kennung = "PG",
					WaehrungKuerzel = "PGK",
					WaehrungBezeichnung = "Kina",
					EGLand = false,
					Vorwahl = "+675",
					HatEuro = false,
					NummerIntern = 126,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(127, new VallaliaMenueLand()
				{
					Bezeichnung = "Philippinen",
					Kennung = "PH",
					WaehrungKuerzel = "PHP",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+63",
					HatEuro = false,
					NummerIntern = 127,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(128, new VallaliaMenueLand()
				{
					Bezeichnung = "Pakistan",
					Kennung = "PK",
					WaehrungKuerzel = "PKR",
					WaehrungBezeichnung = "Rupie",
					EGLand = false,
					Vorwahl = "+92",
					HatEuro = false,
					NummerIntern = 128,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(129, new VallaliaMenueLand()
				{
					Bezeichnung = "Paraguay",
					Kennung = "PY",
					WaehrungKuerzel = "PYG",
					WaehrungBezeichnung = "Guarani",
					EGLand = false,
					Vorwahl = "+595",
					HatEuro = false,
					NummerIntern = 129,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(130, new VallaliaMenueLand()
				{
					Bezeichnung = "Katar",
					Kennung = "QA",
					WaehrungKuerzel = "QAR",
					WaehrungBezeichnung = "Rial",
					EGLand = false,
					Vorwahl = "+974",
					HatEuro = false,
					NummerIntern = 130,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Name "Korea" with Vorwahl "+82", the same value as entry 94. A name search for
				// "Korea" finds only this entry, because Equals compares whole strings and does
				// not match "Nordkorea".
				tempLaender.Add(131, new VallaliaMenueLand()
				{
					Bezeichnung = "Korea",
					Kennung = "RK",
					WaehrungKuerzel = "KRW",
					WaehrungBezeichnung = "Won",
					EGLand = false,
					Vorwahl = "+82",
					HatEuro = false,
					NummerIntern = 131,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Vorwahl "+265" is repeated from entry 114.
				tempLaender.Add(132, new VallaliaMenueLand()
				{
					Bezeichnung = "Malaga",
					Kennung = "RM",
					WaehrungKuerzel = "MGF",
					WaehrungBezeichnung = "Franc",
					EGLand = false,
					Vorwahl = "+265",
					HatEuro = false,
					NummerIntern = 132,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(133, new VallaliaMenueLand()
				{
					Bezeichnung = "Rumänien",
					Kennung = "RO",
					WaehrungKuerzel = "ROL",
					WaehrungBezeichnung = "Leu",
					EGLand = false,
					Vorwahl = "+40",
					HatEuro = false,
					NummerIntern = 133,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(134, new VallaliaMenueLand()
				{
					Bezeichnung = "Russland",
					Kennung = "RU",
					WaehrungKuerzel = "RUB",
					WaehrungBezeichnung = "Rubel",
					EGLand = false,
					Vorwahl = "+7",
					HatEuro = false,
					NummerIntern = 134,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(135, new VallaliaMenueLand()
				{
					Bezeichnung = "Ruanda",
					Kennung = "RW",
					WaehrungKuerzel = "RWF",
					WaehrungBezeichnung = "Ruanda\u00A0Franc",
					EGLand = false,
					Vorwahl = "+250",
					HatEuro = false,
					NummerIntern = 135,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(136, new VallaliaMenueLand()
				{
					Bezeichnung = "Saudi-Arabien",
					Kennung = "SA",
					WaehrungKuerzel = "SAR",
					WaehrungBezeichnung = "Riyal",
					EGLand = false,
					Vorwahl = "+966",
					HatEuro = false,
					NummerIntern = 136,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// A further example where the prefix and codes stand as given; nothing in this
				// class checks them against any standard list.
				tempLaender.Add(137, new VallaliaMenueLand()
				{
					Bezeichnung = "Seborga",
					Kennung = "SB",
					WaehrungKuerzel = "SBL",
					WaehrungBezeichnung = "Luigino",
					EGLand = false,
					Vorwahl = "+221",
					HatEuro = false,
					NummerIntern = 137,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(138, new VallaliaMenueLand()
				{
					Bezeichnung = "Seychellen",
					Kennung = "SC",
					WaehrungKuerzel = "SCR",
					WaehrungBezeichnung = "Rupie",
					EGLand = false,
					Vorwahl = "+248",
					HatEuro = false,
					NummerIntern = 138,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(139, new VallaliaMenueLand()
				{
					Bezeichnung = "Sudan",
					Kennung = "SD",
					WaehrungKuerzel = "SDP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+249",
					HatEuro = false,
					NummerIntern = 139,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(140, new VallaliaMenueLand()
				{
					Bezeichnung = "Singapur",
					Kennung = "SG",
					WaehrungKuerzel = "SGD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+65",
					HatEuro = false,
					NummerIntern = 140,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(141, new VallaliaMenueLand()
				{
					Bezeichnung = "St.\u00A0Helena",
					Kennung = "SH",
					WaehrungKuerzel = "SHP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+290",
					HatEuro = false,
					NummerIntern = 141,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(142, new VallaliaMenueLand()
				{
					Bezeichnung = "Sierra\u00A0Leone",
					Kennung = "SL",
					WaehrungKuerzel = "SLL",
					WaehrungBezeichnung = "Leone",
					EGLand = false,
					Vorwahl = "+232",
					HatEuro = false,
					NummerIntern = 142,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Kennung "SO" differs from the first two letters of currency code "SBD". The
				// fields are independent strings.
				tempLaender.Add(143, new VallaliaMenueLand()
				{
					Bezeichnung = "Solomon\u00A0Inseln",
					Kennung = "SO",
					WaehrungKuerzel = "SBD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+677",
					HatEuro = false,
					NummerIntern = 143,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(144, new VallaliaMenueLand()
				{
					Bezeichnung = "Somali",
					Kennung = "SP",
					WaehrungKuerzel = "SOS",
					WaehrungBezeichnung = "Shilling",
					EGLand = false,
					Vorwahl = "+252",
					HatEuro = false,
					NummerIntern = 144,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(145, new VallaliaMenueLand()
				{
					Bezeichnung = "Surinam",
					Kennung = "SR",
					WaehrungKuerzel = "SRG",
					WaehrungBezeichnung = "Gulden",
					EGLand = false,
					Vorwahl = "+597",
					HatEuro = false,
					NummerIntern = 145,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(146, new VallaliaMenueLand()
				{
					Bezeichnung = "Sao\u00A0Tome/Principe",
					Kennung = "ST",
					WaehrungKuerzel = "STD",
					WaehrungBezeichnung = "Dobra",
					EGLand = false,
					Vorwahl = "+239",
					HatEuro = false,
					NummerIntern = 146,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(147, new VallaliaMenueLand()
				{
					Bezeichnung = "El\u00A0Salvador",
					Kennung = "SV",
					WaehrungKuerzel = "SVC",
					WaehrungBezeichnung = "Colon",
					EGLand = false,
					Vorwahl = "+503",
					HatEuro = false,
					NummerIntern = 147,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(148, new VallaliaMenueLand()
				{
					Bezeichnung = "Syrien",
					Kennung = "SY",
					WaehrungKuerzel = "SYP",
					WaehrungBezeichnung = "Pfund",
					EGLand = false,
					Vorwahl = "+963",
					HatEuro = false,
					NummerIntern = 148,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(149, new VallaliaMenueLand()
				{
					Bezeichnung = "Swaziland",
					Kennung = "SZ",
					WaehrungKuerzel = "SZL",
					WaehrungBezeichnung = "Lilangeni",
					EGLand = false,
					Vorwahl = "+268",
					HatEuro = false,
					NummerIntern = 149,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(150, new VallaliaMenueLand()
				{
					Bezeichnung = "Thailand",
					Kennung = "TH",
					WaehrungKuerzel = "THB",
					WaehrungBezeichnung = "Baht",
					EGLand = false,
					Vorwahl = "+66",
					HatEuro = false,
					NummerIntern = 150,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(151, new VallaliaMenueLand()
				{
					Bezeichnung = "Tadschikistan",
					Kennung = "TJ",
					WaehrungKuerzel = "TJR",
					WaehrungBezeichnung = "Somoni",
					EGLand = false,
					Vorwahl = "+992",
					HatEuro = false,
					NummerIntern = 151,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(152, new VallaliaMenueLand()
				{
					Bezeichnung = "Turkmenistan",
					Kennung = "TM",
					WaehrungKuerzel = "TMM",
					WaehrungBezeichnung = "Turkmenistan-Manat",
					EGLand = false,
					Vorwahl = "+993",
					HatEuro = false,
					NummerIntern = 152,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(153, new VallaliaMenueLand()
				{
					Bezeichnung = "Tunesien",
					Kennung = "TN",
					WaehrungKuerzel = "TND",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+216",
					HatEuro = false,
					NummerIntern = 153,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(154, new VallaliaMenueLand()
				{
					Bezeichnung = "Tonga",
					Kennung = "TO",
					WaehrungKuerzel = "TOP",
					WaehrungBezeichnung = "Pa'anga",
					EGLand = false,
					Vorwahl = "+676",
					HatEuro = false,
					NummerIntern = 154,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(155, new VallaliaMenueLand()
				{
					Bezeichnung = "Türkei",
					Kennung = "TR",
					WaehrungKuerzel = "TRL",
					WaehrungBezeichnung = "türkische\u00A0Lira",
					EGLand = false,
					Vorwahl = "+90",
					HatEuro = false,
					NummerIntern = 155,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(156, new VallaliaMenueLand()
				{
					Bezeichnung = "Trinidad\u00A0und\u00A0Tobago",
					Kennung = "TT",
					WaehrungKuerzel = "TTD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+1868",
					HatEuro = false,
					NummerIntern = 156,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(157, new VallaliaMenueLand()
				{
					Bezeichnung = "Taiwan",
					Kennung = "TW",
					WaehrungKuerzel = "TWD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+886",
					HatEuro = false,
					NummerIntern = 157,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(158, new VallaliaMenueLand()
				{
					Bezeichnung = "Vereinigte\u00A0Republik\u00A0Tansania",
					Kennung = "TZ",
					WaehrungKuerzel = "TZS",
					WaehrungBezeichnung = "Shilling",
					EGLand = false,
					Vorwahl = "+255",
					HatEuro = false,
					NummerIntern = 158,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(159, new VallaliaMenueLand()
				{
					Bezeichnung = "Ukraine",
					Kennung = "UA",
					WaehrungKuerzel = "UAH",
					WaehrungBezeichnung = "Hryvnia",
					EGLand = false,
					Vorwahl = "+380",
					HatEuro = false,
					NummerIntern = 159,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(160, new VallaliaMenueLand()
				{
					Bezeichnung = "Uganda",
					Kennung = "UG",
					WaehrungKuerzel = "UGS",
					WaehrungBezeichnung = "Schilling",
					EGLand = false,
					Vorwahl = "+256",
					HatEuro = false,
					NummerIntern = 160,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Shares Vorwahl "+1" with entry 51. The name uses U+00A0.
				tempLaender.Add(161, new VallaliaMenueLand()
				{
					Bezeichnung = "Vereinigte\u00A0Staaten",
					Kennung = "US",
					WaehrungKuerzel = "USD",
					WaehrungBezeichnung = "US-Dollar",
					EGLand = false,
					Vorwahl = "+1",
					HatEuro = false,
					NummerIntern = 161,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(162, new VallaliaMenueLand()
				{
					Bezeichnung = "Uruguay",
					Kennung = "UY",
					WaehrungKuerzel = "UYP",
					WaehrungBezeichnung = "Peso",
					EGLand = false,
					Vorwahl = "+598",
					HatEuro = false,
					NummerIntern = 162,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(163, new VallaliaMenueLand()
				{
					Bezeichnung = "Venezuela",
					Kennung = "VE",
					WaehrungKuerzel = "VEB",
					WaehrungBezeichnung = "Bolivar",
					EGLand = false,
					Vorwahl = "+58",
					HatEuro = false,
					NummerIntern = 163,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(164, new VallaliaMenueLand()
				{
					Bezeichnung = "Vietnam",
					Kennung = "VN",
					WaehrungKuerzel = "VND",
					WaehrungBezeichnung = "Dong",
					EGLand = false,
					Vorwahl = "+84",
					HatEuro = false,
					NummerIntern = 164,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(165, new VallaliaMenueLand()
				{
					Bezeichnung = "Vanuatu",
					Kennung = "VU",
					WaehrungKuerzel = "VUV",
					WaehrungBezeichnung = "Vatu",
					EGLand = false,
					Vorwahl = "+678",
					HatEuro = false,
					NummerIntern = 165,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(166, new VallaliaMenueLand()
				{
					Bezeichnung = "Samoa",
					Kennung = "WS",
					WaehrungKuerzel = "WST",
					WaehrungBezeichnung = "Tala",
					EGLand = false,
					Vorwahl = "+684",
					HatEuro = false,
					NummerIntern = 166,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(167, new VallaliaMenueLand()
				{
					Bezeichnung = "Jemen",
					Kennung = "YE",
					WaehrungKuerzel = "YER",
					WaehrungBezeichnung = "Rial",
					EGLand = false,
					Vorwahl = "+967",
					HatEuro = false,
					NummerIntern = 167,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Vorwahl "+381" is also carried by entry 179.
				tempLaender.Add(168, new VallaliaMenueLand()
				{
					Bezeichnung = "Jugoslavien",
					Kennung = "YU",
					WaehrungKuerzel = "YUN",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+381",
					HatEuro = false,
					NummerIntern = 168,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(169, new VallaliaMenueLand()
				{
					Bezeichnung = "Südafrika",
					Kennung = "ZA",
					WaehrungKuerzel = "ZAR",
					WaehrungBezeichnung = "Rand",
					EGLand = false,
					Vorwahl = "+27",
					HatEuro = false,
					NummerIntern = 169,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(170, new VallaliaMenueLand()
				{
					Bezeichnung = "Zaire",
					Kennung = "ZR",
					WaehrungKuerzel = "ZRN",
					WaehrungBezeichnung = "New\u00A0Zaire",
					EGLand = false,
					Vorwahl = "+243",
					HatEuro = false,
					NummerIntern = 170,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Kennung "ZU" while the currency code begins with "UZ". Lookups in this class
				// never read Kennung, so its value affects only callers that use the entries
				// directly.
				tempLaender.Add(171, new VallaliaMenueLand()
				{
					Bezeichnung = "Usbekistan",
					Kennung = "ZU",
					WaehrungKuerzel = "UZS",
					WaehrungBezeichnung = "Usbekistan-Sum",
					EGLand = false,
					Vorwahl = "+998",
					HatEuro = false,
					NummerIntern = 171,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(172, new VallaliaMenueLand()
				{
					Bezeichnung = "Sambia",
					Kennung = "ZM",
					WaehrungKuerzel = "ZMK",
					WaehrungBezeichnung = "Kwacha",
					EGLand = false,
					Vorwahl = "+260",
					HatEuro = false,
					NummerIntern = 172,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(173, new VallaliaMenueLand()
				{
					Bezeichnung = "Simbabwe",
					Kennung = "ZW",
					WaehrungKuerzel = "ZWD",
					WaehrungBezeichnung = "Dollar",
					EGLand = false,
					Vorwahl = "+263",
					HatEuro = false,
					NummerIntern = 173,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// WaehrungKuerzel and WaehrungBezeichnung are the same as in entry 2. A lookup by
				// currency would find more than one entry.
				tempLaender.Add(174, new VallaliaMenueLand()
				{
					Bezeichnung = "Fürstentum\u00A0Liechtenstein",
					Kennung = "FL",
					WaehrungKuerzel = "CHF",
					WaehrungBezeichnung = "Schweizer\u00A0Franken",
					EGLand = false,
					Vorwahl = "+423",
					HatEuro = false,
					NummerIntern = 174,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// The currency name uses an underscore rather than U+00A0 between its parts.
				// Display code that expects U+00A0 separators will see an underscore here.
				tempLaender.Add(175, new VallaliaMenueLand()
				{
					Bezeichnung = "Republique\u00A0de\u00A0Cote\u00A0d'Ivoire",
					Kennung = "CI",
					WaehrungKuerzel = "XOF",
					WaehrungBezeichnung = "CFA_Franc",
					EGLand = false,
					Vorwahl = "+225",
					HatEuro = false,
					NummerIntern = 175,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Longest Vorwahl in the table, at six digits after the plus sign. Entries 177 and
				// 178 use prefixes of the same length.
				tempLaender.Add(176, new VallaliaMenueLand()
				{
					Bezeichnung = "Guernsey",
					Kennung = "GG",
					WaehrungKuerzel = "GGP",
					WaehrungBezeichnung = "Guernsey-Pfund",
					EGLand = false,
					Vorwahl = "+441481",
					HatEuro = false,
					NummerIntern = 176,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(177, new VallaliaMenueLand()
				{
					Bezeichnung = "Isle\u00A0of\u00A0Man",
					Kennung = "IM",
					WaehrungKuerzel = "IMP",
					WaehrungBezeichnung = "Isle-of-Man-Pfund",
					EGLand = false,
					Vorwahl = "+441624",
					HatEuro = false,
					NummerIntern = 177,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				tempLaender.Add(178, new VallaliaMenueLand()
				{
					Bezeichnung = "Jersey",
					Kennung = "JE",
					WaehrungKuerzel = "JEP",
					WaehrungBezeichnung = "Jersey-Pfund",
					EGLand = false,
					Vorwahl = "+441534",
					HatEuro = false,
					NummerIntern = 178,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// Shares Vorwahl "+381" with entry 168. Both entries stay in the table with
				// distinct keys and names.
				tempLaender.Add(179, new VallaliaMenueLand()
				{
					Bezeichnung = "Serbien",
					Kennung = "RS",
					WaehrungKuerzel = "RSD",
					WaehrungBezeichnung = "Dinar",
					EGLand = false,
					Vorwahl = "+381",
					HatEuro = false,
					NummerIntern = 179,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				// The last entry, key 180, so valid numbers run from 0 to 180 inclusive. HatEuro
				// is a stored flag, not derived from WaehrungKuerzel: this entry carries EUR while
				// HatEuro is false. Code that needs euro status should read HatEuro, not compare
				// the currency code.
				tempLaender.Add(180, new VallaliaMenueLand()
				{
					Bezeichnung = "Montenegro",
					Kennung = "MS",
					WaehrungKuerzel = "EUR",
					WaehrungBezeichnung = "Euro",
					EGLand = false,
					Vorwahl = "+382",
					HatEuro = false,
					NummerIntern = 180,
					OrdnungsMerkmalBesteuerung = "",
					KurzFormOrdnungsMerkmal = ""
				});
				#endregion "Zusammenstellung der Ländervarianten für mehrsprachigen Auftritt

				// Publishes the finished table in a single reference assignment. From here on, the
				// null check above fails and no further builds occur. If any Add above had thrown,
				// execution would not reach this line and laender would stay null.
				laender = tempLaender;
			}
		}
		#endregion Private Methoden
	}
	#endregion VallaliaMenueLaender
}
