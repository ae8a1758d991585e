/*
 * Describes the partner capital accounts of group 8, split into Eigenkapital and Fremdkapital, for
 * each E-Bilanz version. Each entry carries a number, a label, the liability types it allows, its
 * partner and client account mappings and one XBRL key per liability type. GetKontoart and
 * GetKontenarten first call CreateKontenarten, which builds a version's entries once from the two
 * iterator methods, Eigenkapital first. It stores them in two static dictionaries keyed by
 * version: one as an ordered list, one indexed by number. Some entries exist only for certain
 * version values, so the set of entries and their sort numbers differ between versions, while
 * Invalid and four aggregate entries are built once in the static constructor and never join the
 * per-version lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen.KKE
{
	/// <summary>
	/// Ermittelt die Type eines bzw. die möglichen Konten innerhalb der Kontonummerngruppe 8.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Nummer} - {Bezeichnung}")]
	public struct KKEKontenarten : IEquatable<KKEKontenarten>
	{
		/// <summary>
		/// Gibt alle nicht definierten Konten zurück.
		/// </summary>
		public static readonly KKEKontenarten Invalid;

		/// <summary>
		/// Sollte nicht direkt verwendet werden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly KKEKontenarten AlleEigenkapital;

		/// <summary>
		/// Sollte nicht direkt verwendet werden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly KKEKontenarten AlleEigenkapitalVollTeil;

		/// <summary>
		/// Sollte nicht direkt verwendet werden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly KKEKontenarten AlleFremdkapital;

		/// <summary>
		/// Sollte nicht direkt verwendet werden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly KKEKontenarten AlleFremdkapitalVollTeil;

		/// <summary>
		/// Cache of each version's complete list, in the order the two iterator methods yield the
		/// entries. CreateKontenarten fills it, and GetKontenarten hands out the same instance on
		/// every later call.
		/// </summary>
		private static readonly Dictionary<EBilanzVersionen, ReadOnlyCollection<KKEKontenarten>> kontenarten = new Dictionary<EBilanzVersionen, ReadOnlyCollection<KKEKontenarten>>();

		/// <summary>
		/// Number-to-entry index over the same entries as kontenarten, written in the same
		/// CreateKontenarten call. Both dictionaries therefore always hold the same versions.
		/// GetKontoart relies on this when it uses the indexer right after CreateKontenarten.
		/// </summary>
		private static readonly Dictionary<EBilanzVersionen, Dictionary<int, KKEKontenarten>> kontenartenNr = new Dictionary<EBilanzVersionen, Dictionary<int, KKEKontenarten>>();

		/// <summary>
		/// Sollte nicht direkt verwendet werden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static KKEKontenarten Festkapital;

		/// <summary>
		/// Sollte nicht direkt verwendet werden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static KKEKontenarten Kommanditkapital;

		/// <summary>
		/// Positive for the per-version entries (101 to 124 for Eigenkapital, 201 to 205 for
		/// Fremdkapital), negative for the four aggregates, and 0 in Invalid.
		/// </summary>
		private readonly int nummer;
		private readonly string bezeichnung;
		/// <summary>
		/// All entries allow both liability types except Kommanditkapital and the two
		/// silent-partner entries 118 and 119, which allow Teilhafter only.
		/// </summary>
		private readonly ReadOnlyCollection<GesellschafterHaftungsart> haftungsart;
		/// <summary>
		/// Empty for Festkapital, Variables Kapital, the entries 120, 121 and 124, and the
		/// aggregates, because they pass null here.
		/// </summary>
		private readonly ReadOnlyCollection<GesellschafterKontoart> gesellschafterKonten;
		/// <summary>
		/// Only Festkapital and Variables Kapital set this pair of names, and both of them have an
		/// empty GesellschafterKonten list; every other entry leaves it null.
		/// </summary>
		private readonly KeyValuePair<string, string>? gesellschafterKontenIndizes;
		/// <summary>
		/// Empty for the entries 120, 121, 122 and 124 and for the aggregates. Entry 105 is the
		/// only one with two client mappings.
		/// </summary>
		private readonly ReadOnlyCollection<MandantKontozuordnungen> mandantKonten;
		private readonly bool isFremdkapital;
		/// <summary>
		/// Holds the enum's zero value for the aggregates and for Invalid.
		/// </summary>
		private readonly EBilanzVersionen ebilanzVersion;
		/// <summary>
		/// Holds one key per allowed liability type. Entries restricted to Teilhafter have no
		/// Vollhafter key, so a lookup by Vollhafter misses for them.
		/// </summary>
		private readonly Dictionary<GesellschafterHaftungsart, XbrlKeyKke> xbrlKeys;
		/// <summary>
		/// Position inside its group, not the account number: counted up from 101 (Eigenkapital) or
		/// 201 (Fremdkapital) in yield order, so an entry that exists only for some versions shifts
		/// every later one. The aggregates use 0.
		/// </summary>
		private readonly int sortNummer;
		/// <summary>
		/// Computed once in the constructor. Invalid is the default struct, which skips the
		/// constructor, so its value stays 0.
		/// </summary>
		private readonly int hashCode;
		/// <summary>
		/// Only this constructor sets it to true, so Invalid and the result of a failed lookup
		/// report false.
		/// </summary>
		private readonly bool isValid;

		/// <summary>
		/// Any of the array parameters may be null and then yields an empty collection. The arrays
		/// are copied into new lists, so later changes to the caller's arrays do not reach the
		/// instance.
		/// </summary>
		private KKEKontenarten(int nummer, string bezeichnung, GesellschafterHaftungsart[] haftungsart, bool isFremdkapital, GesellschafterKontoart[] gesellschafterKonten, KeyValuePair<string, string>? gesellschafterKontenIndizes, MandantKontozuordnungen[] mandantKonten, EBilanzVersionen ebilanzVersion, KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>[] xbrlKeys, int sortNummer)
		{
			this.nummer = nummer;
			this.bezeichnung = bezeichnung;
			this.haftungsart = new List<GesellschafterHaftungsart>(haftungsart ?? new GesellschafterHaftungsart[0]).AsReadOnly();
			this.isFremdkapital = isFremdkapital;
			this.gesellschafterKonten = new List<GesellschafterKontoart>(gesellschafterKonten ?? new GesellschafterKontoart[0]).AsReadOnly();
			this.gesellschafterKontenIndizes = gesellschafterKontenIndizes;
			this.mandantKonten = new List<MandantKontozuordnungen>(mandantKonten ?? new MandantKontozuordnungen[0]).AsReadOnly();
			this.ebilanzVersion = ebilanzVersion;
			this.sortNummer = sortNummer;

			// Filled entry by entry with Add, which throws if the same liability type appears
			// twice in xbrlKeys.
			this.xbrlKeys = new Dictionary<GesellschafterHaftungsart, XbrlKeyKke>();
			foreach (var kvp in xbrlKeys ?? new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>[0])
			{
				this.xbrlKeys.Add(kvp.Key, kvp.Value);
			}

			// Example: version value 6 and number 124 give 60124. The aggregates are built with
			// version 0, so they hash to their own negative numbers, such as -101. Because all
			// shown numbers stay below 10000, distinct version and number pairs get distinct
			// hashes. This matches Equals, which compares the same two fields.
			this.hashCode = ((int)ebilanzVersion) * 10000 + nummer;
			// Marks instances built here as real; the default struct value keeps false.
			isValid = true;
		}

		/// <summary>
		/// Gibt die Kontonummer zurück.
		/// </summary>
		public int Nummer => nummer;

		/// <summary>
		/// Gibt eine Beschreibung eines Konto zurück.
		/// </summary>
		public string Bezeichnung => bezeichnung;

		/// <summary>
		/// Gibt zurück auf welche Haftungsart das Konto angewendet werden darf.
		/// </summary>
		public ReadOnlyCollection<GesellschafterHaftungsart> Haftungsart => haftungsart;

		/// <summary>
		/// Welches Konto wird für das Gesellschafter angewendet.
		/// </summary>
		public ReadOnlyCollection<GesellschafterKontoart> GesellschafterKonten => gesellschafterKonten;

		/// <summary>
		/// Name für ein Konto
		/// </summary>
		public KeyValuePair<string, string>? GesellschafterKontenindizes => gesellschafterKontenIndizes;
		/// <summary>
		/// Gibt zurück welches Konto auf der Businesslogikseite ausgelesen werden soll
		/// </summary>
		public ReadOnlyCollection<MandantKontozuordnungen> MandantKonten => mandantKonten;

		/// <summary>
		/// Ist es ein Fremdkapitalkonto
		/// </summary>
		public bool IsFremdkapital
		{
			// True for the numbers 201 to 205 and for the aggregates -201 and -202.
			get
			{
				return isFremdkapital;
			}
		}

		/// <summary>
		/// Für welche EbilanzVersion gibt es das Konto.
		/// </summary>
		public EBilanzVersionen EBilanzVersion => ebilanzVersion;

		/// <summary>
		/// Die Xbrl Keys für ein bestimmtes Konto.
		/// </summary>
		public Dictionary<GesellschafterHaftungsart, XbrlKeyKke> XbrlKeys => xbrlKeys;

		/// <summary>
		/// Interne Benutzung zum Sortieren der Konten.
		/// </summary>
		internal int SortNummer => sortNummer;

		/// <summary>
		/// False only for the default value, which is what Invalid holds and what GetKontoart
		/// returns for an unknown number.
		/// </summary>
		public bool IsValid => isValid;

		/// <summary>
		/// Returns null for Invalid, because the default struct never sets bezeichnung.
		/// </summary>
		public override string ToString()
		{
			return Bezeichnung;
		}

		public override int GetHashCode()
		{
			return hashCode;
		}

		public override bool Equals(object obj)
		{
			// Only a boxed KKEKontenarten can be equal; null or any other type gives false.
			return obj is KKEKontenarten && Equals((KKEKontenarten)obj);
		}

		public bool Equals(KKEKontenarten other)
		{
			// Other fields are ignored, so two instances with the same version and number are
			// equal. Every default value, Invalid included, equals every other default value, so a
			// lookup miss compares equal to Invalid.
			return ebilanzVersion == other.ebilanzVersion && nummer == other.nummer;
		}

		/// <summary>
		/// Runs once, before the type is first used. It builds only Invalid and the aggregates;
		/// CreateKontenarten builds the per-version entries lazily.
		/// </summary>
		static KKEKontenarten()
		{
			// The parameterless struct constructor leaves every field at its default: number 0, a
			// null label, null collections and IsValid false.
			Invalid = new KKEKontenarten();

			// The aggregates get the enum's zero value as version and 0 as sort number. They are
			// never added to the per-version dictionaries, so GetKontoart and GetKontenarten never
			// return them. In this entry both liability types map to the same XBRL key.
			AlleEigenkapital = new KKEKontenarten(-101, "Alle Eigenkapital", new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter }, false, null, null, null, 0, new[] {
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalAlleKontenarten),
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalAlleKontenarten),
			}, 0);

			// Unlike AlleEigenkapital, each liability type maps to its own XBRL key.
			AlleEigenkapitalVollTeil = new KKEKontenarten(-102, "Alle Eigenkapital (Vollhafter/Teilhafter)", new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter }, false, null, null, null, 0, new[] {
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterAlleEigenkapitalkonten),
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterAlleEigenkapitalkonten),
			}, 0);

			// Built like AlleEigenkapital, with one key shared by both liability types, but marked
			// as Fremdkapital.
			AlleFremdkapital = new KKEKontenarten(-201, "Alle Fremdkapital", new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter }, true, null, null, null, 0, new[] {
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalAlleKontenarten),
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalAlleKontenarten),
			}, 0);

			// Splits the keys per liability type, like AlleEigenkapitalVollTeil, but for
			// Fremdkapital.
			AlleFremdkapitalVollTeil = new KKEKontenarten(-202, "Alle Fremdkapital (Vollhafter/Teilhafter)", new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter }, true, null, null, null, 0, new[] {
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalVollhafterAlleFremdkapitalkonten),
				new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalTeilhafterAlleFremdkapitalkonten),
			}, 0);
		}

		/// <summary>
		/// Returns the entry with this number for the given version. For a number that does not
		/// exist in that version it returns the default value, which equals Invalid and has IsValid
		/// false; the aggregates' negative numbers are never found here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static KKEKontenarten GetKontoart(EBilanzVersionen ebilanzVersion, int nummer)
		{
			// Creates the version's dictionaries if needed, so the indexer below always finds the
			// version key.
			CreateKontenarten(ebilanzVersion);
			KKEKontenarten result;
			// The bool from TryGetValue is ignored; on a miss result keeps its default value.
			kontenartenNr[ebilanzVersion].TryGetValue(nummer, out result);
			return result;
		}

		/// <summary>
		/// Returns the shared read-only list for the version: the Eigenkapital entries first, then
		/// the Fremdkapital entries, each in yield order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ReadOnlyCollection<KKEKontenarten> GetKontenarten(EBilanzVersionen ebilanzVersion)
		{
			CreateKontenarten(ebilanzVersion);
			ReadOnlyCollection<KKEKontenarten> result;
			// After CreateKontenarten this lookup always finds the version.
			kontenarten.TryGetValue(ebilanzVersion, out result);
			return result;
		}

		/// <summary>
		/// Builds a version's entries at most once; every later call returns at the ContainsKey
		/// check.
		/// </summary>
		private static void CreateKontenarten(EBilanzVersionen ebilanzVersion)
		{
			if (kontenarten.ContainsKey(ebilanzVersion))
			{
				return;
			}

			var kontenartenList = new List<KKEKontenarten>();
			// AddRange runs each iterator to its end. As a side effect this also reassigns the
			// static Festkapital and Kommanditkapital fields.
			kontenartenList.AddRange(CreateKontenartenEigenkapital(ebilanzVersion));
			kontenartenList.AddRange(CreateKontenartenFremdkapital(ebilanzVersion));

			var kontenartenLocal = new ReadOnlyCollection<KKEKontenarten>(kontenartenList);

			var kontenartenNrLocal = new Dictionary<int, KKEKontenarten>();
			foreach (var kontenart in kontenartenList)
			{
				// Add throws if a number repeats. The two "Verrechnungskonto
				// Einzahlungsverpflichtungen" entries use different numbers: 123 is yielded for
				// version values 3 and above, and 203 for version values 2 and below. So for any
				// version exactly one of them appears.
				kontenartenNrLocal.Add(kontenart.Nummer, kontenart);
			}

			// Both dictionaries are written only after the whole build has succeeded. If an
			// exception occurs earlier, neither dictionary holds the version, and the next call
			// starts the build again.
			kontenarten.Add(ebilanzVersion, kontenartenLocal);
			kontenartenNr.Add(ebilanzVersion, kontenartenNrLocal);
		}

		/// <summary>
		/// Iterator that runs only while it is enumerated. Its yield order sets both the list order
		/// and the sort numbers.
		/// </summary>
		private static IEnumerable<KKEKontenarten> CreateKontenartenEigenkapital(EBilanzVersionen ebilanzVersion)
		{
			// The pre-increment below gives the first entry sort number 101.
			int sortNr = 100;

			// Assigns the static Festkapital field while yielding. It therefore refers to the
			// entry of the version built most recently, not to the version a caller asked for.
			// Before any build it holds the default value.
			yield return Festkapital = new KKEKontenarten(
					101,
					"Festkapital",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					null,
					new KeyValuePair<string, string>("KontenIndizesFestkapital", "KontoFestkapital"),
					new[] { MandantKontozuordnungen.KkeFestkapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterFestkapital),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterFestkapital),
					},
					++sortNr
				);

			// Same assignment pattern for Kommanditkapital. This entry allows Teilhafter only and
			// has a single XBRL key.
			yield return Kommanditkapital = new KKEKontenarten(
					117,
					"Kommanditkapital",
					new[] { GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeKommanditkapital, },
					null,
					new[] { MandantKontozuordnungen.KkeKommanditkapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterKommanditkapital)
					},
					++sortNr
				);

			// Like Festkapital, Variables Kapital has no partner account list but carries the pair
			// of index names instead.
			yield return new KKEKontenarten(
					102,
					"Variables Kapital",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					null,
					new KeyValuePair<string, string>("KontenIndizesVariablesKapital", "KontoVariablesKapital"),
					new[] { MandantKontozuordnungen.KkeVariablesKapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterVariablesKapital),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterVariablesKapital),
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					103,
					"Verlustvortragskonto",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeVerlustvortragskonto, },
					null,
					new[] { MandantKontozuordnungen.KkeVerlustvortragskonto },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterVerlustvortragskonto),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterVerlustvortragskonto)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					104,
					"Gesellschafterdarlehen als Eigenkapital",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeGesellschafterAlsEigenkapital, },
					null,
					new[] { MandantKontozuordnungen.KkeGesellschafterdarlehenAlsEigenkapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterGesellschafterdarlehen),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterGesellschafterdarlehenKommanditist)
					},
					++sortNr
				);

			// The entries 120, 121 and 124 carry neither partner nor client mappings, only XBRL
			// keys.
			yield return new KKEKontenarten(
					120,
					"verrechneter nicht durch Vermögenseinlagen gedeckter Verlustanteil",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					null,
					null,
					null,
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					121,
					"verrechnete nicht durch Vermögenseinlagen gedeckte Entnahmen",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					null,
					null,
					null,
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist)
					},
					++sortNr
				);

			// Yielded only for version values 6 and above. When present it takes sort number 108,
			// and every later Eigenkapital entry moves up by one.
			if ((int)ebilanzVersion >= 6)
			{
				yield return new KKEKontenarten(
						124,
						"verrechnete nicht durch Vermögenseinlagen gedeckte Abfindungen an ausgeschiedene Gesellschafter",
						new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
						false,
						null,
						null,
						null,
						ebilanzVersion,
						new[]
						{
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene),
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene)
						},
						++sortNr
					);
			}

			// For version values 3 and above, Verrechnungskonto Einzahlungsverpflichtungen is
			// listed here as Eigenkapital 123; for 2 and below it appears as Fremdkapital 203
			// instead. Example: for version 6 it sorts as 109, for versions 3 to 5 as 108.
			if ((int)ebilanzVersion >= 3)
			{
				yield return new KKEKontenarten(
						123,
						"Verrechnungskonto Einzahlungsverpflichtungen",
						new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
						false,
						new[] { GesellschafterKontoart.KkeVerrechnungskontoEinzahlungsverpflichtungen },
						null,
						new[] { MandantKontozuordnungen.KkeVerrechnungskontoEinzahlungsverpflichtungen },
						ebilanzVersion,
						new[]
						{
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen),
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen)
						},
						++sortNr
					);
			}

			// Sorts as 110 for version values 6 and above, as 109 for 3 to 5 and as 108 for 2 and
			// below. It is the only entry with two partner and two client mappings.
			yield return new KKEKontenarten(
					105,
					"Jahresüberschuss/-fehlbetrag i. S. des § 264c Abs. 2 HGB",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.Jahresueberschuss, GesellschafterKontoart.Jahresfehlbetrag },
					null,
					new[] { MandantKontozuordnungen.KkeJahresueberschuss, MandantKontozuordnungen.KkeJahresfehlbetrag },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG),
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					106,
					"steuerlicher Ausgleichsposten",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeSteuerlicherAusgleichsposten, },
					null,
					new[] { MandantKontozuordnungen.KkeSteuerlicherAusgleichsposten },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterSteuerlicherAusgleichsposten),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					107,
					"Gewinn-/Verlustvortrag i. S. des § 264c Abs. 2 HGB",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeGewinnVerlustvortrag, },
					null,
					new[] { MandantKontozuordnungen.KkeGewinnVerlustvortrag },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG)
					},
					++sortNr
				);

			// Has a partner mapping but no client mapping.
			yield return new KKEKontenarten(
					122,
					"Bilanzgewinn / Bilanzverlust (Bilanz) i. S. des § 264c Abs. 2 HGB",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeBilanzgewinnVerlust, },
					null,
					null,
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG),
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					108,
					"Genussrechtskapital mit EK-Charakter",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeGenussrechtskapital },
					null,
					new[] { MandantKontozuordnungen.KkeGenussrechtskapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					109,
					"Nachrangiges Kapital (EK-Charakter)",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeNachrangigesKapital },
					null,
					new[] { MandantKontozuordnungen.KkeNachrangigesKapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalEigenkapitalCharakter),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalEigenkapitalCharakter)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					110,
					"Gewinnrücklagen/Ergebnisrücklagen",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeGewinnErgebnisruecklagen },
					null,
					new[] { MandantKontozuordnungen.KkeGewinnErgebnisRuecklagen },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					111,
					"nicht eingeforderte ausstehende Einlage",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter },
					false,
					new[] { GesellschafterKontoart.KkeNichtEingeforderteAustehendeEinlagen },
					null,
					new[] { MandantKontozuordnungen.KkeNichtEingeforderteAustehendeEinlagen },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten),
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					112,
					"Anteile an den Rücklagen",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeAnteileAnDenRuecklagen },
					null,
					new[] { MandantKontozuordnungen.KkeAnteileAnDenRuecklagen },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterAnteileRuecklagen),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterAnteileRuecklagen)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					113,
					"Währungsumrechnungsdifferenz",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeWaehrungsumrechnungsdifferenz },
					null,
					new[] { MandantKontozuordnungen.KkeWaehrungsumrechnungsdifferenz },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					114,
					"Nachrangiges Kapital (Aktivseite)",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeNachrangigesKapitalAktiv },
					null,
					new[] { MandantKontozuordnungen.KkeNachrangigesKapitalAktiv },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalAktivseite),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalAktivseite)
					},
					++sortNr
				);

			// Yielded only for version values 4 and below. Where it is left out, Dotationskapital
			// and the two silent-partner entries each sort one lower.
			if ((int)ebilanzVersion <= 4)
			{
				yield return new KKEKontenarten(
						115,
						"ausstehende Einlagen nicht eingefordert",
						new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
						false,
						new[] { GesellschafterKontoart.KkeAusstehendeEinlagenNichtEingefordert },
						null,
						new[] { MandantKontozuordnungen.KkeAusstehendeEinlagenNichtEingefordert },
						ebilanzVersion,
						new[]
						{
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterAusstehendeEinlagenNichtEingefordert),
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterAusstehendeEinlagenNichtEingefordert)
						},
						++sortNr
					);
			}

			yield return new KKEKontenarten(
					116,
					"Dotationskapital",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeDotationskapital },
					null,
					new[] { MandantKontozuordnungen.KkeDotationskapital },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.EigenkapitalVollhafterDotationskapital),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterDotationskapital)
					},
					++sortNr
				);

			// Entries 118 and 119 allow Teilhafter only, each with a single XBRL key.
			yield return new KKEKontenarten(
					118,
					"Einlagen stiller Gesellschafter (EK-Charakter)",
					new[] { GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeEinlagenStillerGesellschafter },
					null,
					new[] { MandantKontozuordnungen.KkeEinlagenStillerGesellschafter },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter)
					},
					++sortNr
				);

			yield return new KKEKontenarten(
					119,
					"Einlagen stiller Gesellschafter (Aktivseite)",
					new[] { GesellschafterHaftungsart.Teilhafter, },
					false,
					new[] { GesellschafterKontoart.KkeEinlagenStillerGesellschafterAktiv },
					null,
					new[] { MandantKontozuordnungen.KkeEinlagenStillerGesellschafterAktiv },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite)
					},
					++sortNr
				);
		}

		/// <summary>
		/// Same scheme as the Eigenkapital iterator, with sort numbers counted from 201; every
		/// entry here is marked as Fremdkapital.
		/// </summary>
		private static IEnumerable<KKEKontenarten> CreateKontenartenFremdkapital(EBilanzVersionen ebilanzVersion)
		{
			int sortNr = 200;

			yield return new KKEKontenarten(
					201,
					"Darlehen mit FK-Charakter",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					true,
					new[] { GesellschafterKontoart.KkeDarlehenMitFkCharakter, },
					null,
					new[] { MandantKontozuordnungen.KkeDarlehenMitFkCharakter },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalVollhafterDarlehenFremdkapitalcharakter),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalTeilhafterDarlehenFremdkapitalcharakter),
					},
					++sortNr);

			yield return new KKEKontenarten(
					202,
					"Forderungen",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					true,
					new[] { GesellschafterKontoart.KkeForderungenFk, },
					null,
					new[] { MandantKontozuordnungen.KkeForderungenFk, },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalVollhafterForderungen),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalTeilhafterForderungen),
					},
					++sortNr);

			// Yielded only for version values 2 and below. Example: for version 2, the entries
			// 203, 204 and 205 sort as 203, 204 and 205; for version 3 and above, 204 sorts as 203
			// and 205 as 204.
			if ((int)ebilanzVersion <= 2)
			{
				yield return new KKEKontenarten(
						203,
						"Verrechnungskonto Einzahlungsverpflichtungen",
						new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
						true,
						new[] { GesellschafterKontoart.KkeVerrechnungskontoEinzahlungsverpflichtungen },
						null,
						new[] { MandantKontozuordnungen.KkeVerrechnungskontoEinzahlungsverpflichtungen },
						ebilanzVersion,
						new[]
						{
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen),
							new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen)
						},
						++sortNr);
			}

			yield return new KKEKontenarten(
					204,
					"ausstehende Einlagen eingefordert",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					true,
					new[] { GesellschafterKontoart.KkeAusstehendeEinlagenEingefordert },
					null,
					new[] { MandantKontozuordnungen.KkeAusstehendeEinlagenEingefordert },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalVollhafterAusstehendeEinlagenEingefordert),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalTeilhafterAusstehendeEinlagenEingefordert)
					},
					++sortNr);

			yield return new KKEKontenarten(
					205,
					"andere",
					new[] { GesellschafterHaftungsart.Vollhafter, GesellschafterHaftungsart.Teilhafter, },
					true,
					new[] { GesellschafterKontoart.KkeAndere, },
					null,
					new[] { MandantKontozuordnungen.KkeAndere, },
					ebilanzVersion,
					new[]
					{
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Vollhafter, XbrlKeyKke.FremdkapitalVollhafterAndere),
						new KeyValuePair<GesellschafterHaftungsart, XbrlKeyKke>(GesellschafterHaftungsart.Teilhafter, XbrlKeyKke.FremdkapitalTeilhafterAndere),
					},
					++sortNr);
		}
	}
}
