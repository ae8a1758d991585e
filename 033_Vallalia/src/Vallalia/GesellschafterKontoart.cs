/*
 * Kind of partner account, one exclusive value per account. Members 1 to 17 cover settlement
 * accounts, special business income and expenses, loans, capital, withdrawals, deposits, fees and
 * annual results. The Kke-prefixed members 18 to 39 cover equity and debt items, 40 to 42 cover
 * bonus and profit shares, and 43 onward cover further accounts. Numbers are explicit up to
 * KontoVermögen = 46 and implicit after it.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum GesellschafterKontoart {
		/// <summary>
		/// Unbekannt (0) has no Description and is the default of an unset field.
		/// </summary>
		Unbekannt = 0,
		[Description("Verrechnung Forderung")]
		VerrechnungForderung = 1,
		[Description("Verechnung Verbindlichkeiten")]
		VerechnungVerbindlichkeiten = 2,
		[Description("Sonderbetriebeinnahmen")]
		Sonderbetriebeinnahmen = 3,
		[Description("Sonderbetriebsausgaben")]
		Sonderbetriebsausgaben = 4,
		[Description("Gesellschafter Darlehen")]
		GesellschafterDarlehen = 5,
		/// <summary>
		/// Beteiligung through Einlagen have no Description, unlike their neighbours.
		/// </summary>
		Beteiligung = 6,
		Festkapital = 7,
		VariablesKapital = 8,
		Entnahmen = 9,
		Einlagen = 10,
		[Description("Tätigkeitsvergütung")]
		Taetigkeitsverguetung = 11,
		Darlehensverzinsung = 12,
		[Description("Gebrauchsüberlassung")]
		Gebrauchsueberlassung = 13,
		[Description("Sonstige Vergütungen")]
		SonstigeVerguetungen = 14,
		Restanteil = 15,
		[Description("Jahresüberschuss")]
		Jahresueberschuss = 16,
		Jahresfehlbetrag = 17,
		[Description("Kommanditkapital")]
		KkeKommanditkapital = 18,
		[Description("Verlustvortragskonto")]
		KkeVerlustvortragskonto = 19,
		[Description("Gesellschafterdarlehen als Eigenkapital")]
		KkeGesellschafterAlsEigenkapital = 20,
		[Description("steuerlicher Ausgleichsposten")]
		KkeSteuerlicherAusgleichsposten = 21,
		[Description("Gewinn-/Verlustvortrag i. S. des § 264c Abs. 2 HGB")]
		KkeGewinnVerlustvortrag = 22,
		[Description("Genussrechtskapital mit EK-Charakter")]
		KkeGenussrechtskapital = 23,
		[Description("Nachrangiges Kapital (EK-Charakter)")]
		KkeNachrangigesKapital = 24,
		[Description("Einlagen stiller Gesellschafter mit EK-Charakter")]
		KkeEinlagenStillerGesellschafter = 25,
		[Description("Gewinnrücklagen/Ergebnisrücklagen")]
		KkeGewinnErgebnisruecklagen = 26,
		[Description("nicht eingeforderte austehende Einlagen")]
		KkeNichtEingeforderteAustehendeEinlagen = 27,
		[Description("Anteile an den Rücklagen")]
		KkeAnteileAnDenRuecklagen = 28,
		[Description("Währungsumrechnungsdifferenzen")]
		KkeWaehrungsumrechnungsdifferenz = 29,
		/// <summary>
		/// The two [Aktivseite] members, 30 and 31, pair with 24 and 25, which carry the same
		/// Descriptions without that suffix.
		/// </summary>
		[Description("Nachrangiges Kapital [Aktivseite]")]
		KkeNachrangigesKapitalAktiv = 30,
		[Description("Einlagen stiller Gesellschafter mit EK-Charakter [Aktivseite]")]
		KkeEinlagenStillerGesellschafterAktiv = 31,
		[Description("Ausstehende Einlagen nicht eingefordert")]
		KkeAusstehendeEinlagenNichtEingefordert = 32,
		[Description("Dotationskapital")]
		KkeDotationskapital = 33,
		[Description("Darlehen mit FK-Charakter")]
		KkeDarlehenMitFkCharakter = 34,
		[Description("Forderungen")]
		KkeForderungenFk = 35,
		[Description("Verrechnungskonto Einzahlungsverpflichtungen")]
		KkeVerrechnungskontoEinzahlungsverpflichtungen = 36,
		[Description("ausstehende Einlagen eingefordert")]
		KkeAusstehendeEinlagenEingefordert = 37,
		[Description("Andere")]
		KkeAndere = 38,
		[Description("Bilanzgewinn / Bilanzverlust i. S. des § 264c Abs. 2 HGB")]
		KkeBilanzgewinnVerlust = 39,
		Tantieme = 40,
		[Description("Anteile an der Rücklagenveränderung")]
		AnteileAnRuecklVeraend = 41,
		[Description("Anteil am restlichen Jahres- bzw. Bilanzergebnis")]
		AnteilAmRestlJahresBilanzErg = 42,
		/// <summary>
		/// Bankkonto through KontoVermögen are pinned to 43 to 46; the next members count on from
		/// 46.
		/// </summary>
		Bankkonto = 43, // guess: numbers appended for 095 GesellschafterKontouebersichtForm
		KontoSondervergütung = 44, // guess
		KontoSondersteuerposten = 45, // guess
		KontoVermögen = 46, // guess
		/// <summary>
		/// A member without an initialiser takes the previous value plus one, so
		/// EigenverguetungOhneBetrag is 47 and VorabOhneBetrag is 53. Inserting or reordering a
		/// line here renumbers every later member and so changes any number already stored.
		/// </summary>
		EigenverguetungOhneBetrag, // guess: appended for 025
		GewinnvorabOhneBetrag, // guess: appended for 025
		HaftendeOhneBetrag, // guess: appended for 025
		KapitalOhneBetrag, // guess: appended for 025
		RuecklageOhneBetrag, // guess: appended for 025
		VerlustvorabOhneBetrag, // guess: appended for 025
		VorabOhneBetrag, // guess: appended for 025
	}
}
