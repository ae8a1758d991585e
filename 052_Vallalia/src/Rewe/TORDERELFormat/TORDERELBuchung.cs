/*
 * Builds one booking object from a row that has already been split into columns, with properties
 * that follow the row's column order. The constructor converts each column through
 * TORDERELFormatManager helpers and stops as soon as the row runs out of columns, so a short row
 * leaves every later member at its default. Belegdatum holds only day and month and needs a year.
 * That year comes from vorgabeJahr when von and bis lie in the same calendar year, and otherwise
 * GetVorgabeJahr works it out for each row. Attributes on each property record its column
 * position, header text and length limit. A second group of hidden properties holds processing
 * state that the constructor never fills.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rewe.TORDERELFormat
{
	/// <summary>
	/// The debugger shows Konto, Gegenkonto, Umsatz and the raw BU key. ToString below also
	/// includes SollHaben. Clone relies on MemberwiseClone, so Serializable and ICloneable both act
	/// on the same set of backing fields.
	/// </summary>
	[Serializable, System.Diagnostics.DebuggerDisplay("{_konto}-{_gegenkonto}-{_umsatz}-{_buschl}")]
	public class TORDERELBuchung : ICloneable
	{
		#region  Felder für das Format

		/// <summary>
		/// Backing fields for field positions 1 to 89, one per column read by the constructor. Any
		/// column the row does not reach keeps the type default: null for strings, 0 for the
		/// numeric types.
		/// </summary>
		private decimal _umsatz;
		private string _sollhaben;
		private string _wkzu;
		private float _kurs;
		private decimal _bumsatz;
		private string _wkzbu;
		private uint _konto;
		private uint _gegenkonto;
		private string _buschl;
		/// <summary>
		/// Belegdatum stores only day and month. The year comes from the constructor's vorgabeJahr
		/// or from GetVorgabeJahr, depending on the von–bis range.
		/// </summary>
		private TORDERELDateTimeTTMM _belegdatum;
		private string _beleg1;
		private string _beleg2;
		private decimal _skonto;
		private string _buchungstext;
		private short _postensperre;
		private string _divadressnummer;
		private short _geschpartnerbank;
		private short _sachverhalt;
		private short _zinssperre;
		private string _beleglink;
		private string _beleginfoart1;
		private string _beleginfoinhalt1;
		private string _beleginfoart2;
		private string _beleginfoinhalt2;
		private string _beleginfoart3;
		private string _beleginfoinhalt3;
		private string _beleginfoart4;
		private string _beleginfoinhalt4;
		private string _beleginfoart5;
		private string _beleginfoinhalt5;
		private string _beleginfoart6;
		private string _beleginfoinhalt6;
		private string _beleginfoart7;
		private string _beleginfoinhalt7;
		private string _beleginfoart8;
		private string _beleginfoinhalt8;
		private string _kost1;
		private string _kost2;
		private string _kostmenge;
		private string _eulandundustid;
		private decimal _eusteuersatz;
		private string _abwversteuerungsart;
		private short _sachverhaltlul;
		private short _funktionsergaenzlul;
		private short _bu49Hauptfunkttyp;
		private short _bu49Hauptfunktnummer;
		private short _bu49Funkttyp;
		private string _zusatzinfoart1;
		private string _zusatzinfoinhalt1;
		private string _zusatzinfoart2;
		private string _zusatzinfoinhalt2;
		private string _zusatzinfoart3;
		private string _zusatzinfoinhalt3;
		private string _zusatzinfoart4;
		private string _zusatzinfoinhalt4;
		private string _zusatzinfoart5;
		private string _zusatzinfoinhalt5;
		private string _zusatzinfoart6;
		private string _zusatzinfoinhalt6;
		private string _zusatzinfoart7;
		private string _zusatzinfoinhalt7;
		private string _zusatzinfoart8;
		private string _zusatzinfoinhalt8;
		private string _zusatzinfoart9;
		private string _zusatzinfoinhalt9;
		private string _zusatzinfoart10;
		private string _zusatzinfoinhalt10;
		private string _zusatzinfoart11;
		private string _zusatzinfoinhalt11;
		private string _zusatzinfoart12;
		private string _zusatzinfoinhalt12;
		private string _zusatzinfoart13;
		private string _zusatzinfoinhalt13;
		private string _zusatzinfoart14;
		private string _zusatzinfoinhalt14;
		private string _zusatzinfoart15;
		private string _zusatzinfoinhalt15;
		private string _zusatzinfoart16;
		private string _zusatzinfoinhalt16;
		private string _zusatzinfoart17;
		private string _zusatzinfoinhalt17;
		private string _zusatzinfoart18;
		private string _zusatzinfoinhalt18;
		private string _zusatzinfoart19;
		private string _zusatzinfoinhalt19;
		private string _zusatzinfoart20;
		private string _zusatzinfoinhalt20;
		private uint _stueck;
		private decimal _gewicht;

		#endregion

		#region  Konstruktor

		/// <summary>
		/// Konstruktor der TORDERELBuchung
		/// </summary>
		/// <param name="zeile">Array mit dem Inhalt je Spalte</param>
		/// <param name="vorgabeJahr">Jahr, dass im Kopf des Torderel-Exports gegeben ist</param>
		public TORDERELBuchung(string[] zeile, int vorgabeJahr, DateTime von, DateTime bis)
		{
			// nur bei brachbaren zeilen
			if (zeile == null || zeile.Length < 10)
				return;

			// konversion und zuweisung der felder

			_umsatz = TORDERELFormatManager.GetValueAsDecimal(zeile[0]);
			// Columns 0 to 9 are read with no length checks because the guard above returns for
			// any array shorter than 10. A null or short row still produces an object, but every
			// member stays at its default and Belegdatum is never assigned.
			_sollhaben = TORDERELFormatManager.GetValueAsString(zeile[1]);
			_wkzu = TORDERELFormatManager.GetValueAsString(zeile[2]);
			_kurs = TORDERELFormatManager.GetValueAsFloat(zeile[3]);
			_bumsatz = TORDERELFormatManager.GetValueAsDecimal(zeile[4]);
			_wkzbu = TORDERELFormatManager.GetValueAsString(zeile[5]);
			_konto = TORDERELFormatManager.GetValueAsUint(zeile[6]);
			_gegenkonto = TORDERELFormatManager.GetValueAsUint(zeile[7]);
			_buschl = TORDERELFormatManager.GetValueAsString(zeile[8]);
			
			// When the period lies within one calendar year, the header year is trusted for every
			// row. A period that crosses a year boundary needs a year decided per row, because a
			// TTMM date alone cannot tell December of one year from January of the next.
			if (von.Year == bis.Year)
			{
				_belegdatum = TORDERELFormatManager.GetValueAsDatevdatetimettmm(zeile[9], vorgabeJahr);
			}
			else
			{
				// The parameter is overwritten here, so the year passed by the caller is ignored
				// for periods that span two calendar years. For example, with von 2023-12-01, bis
				// 2024-02-29 and a date column "1503", GetVorgabeJahr returns 2024.
				vorgabeJahr = GetVorgabeJahr(zeile[9], von, bis);

				_belegdatum = TORDERELFormatManager.GetValueAsDatevdatetimettmm(zeile[9], vorgabeJahr);
			}

			// From here on, each guard returns as soon as the row holds no further column. For
			// example, a row of exactly 10 entries stops here with only columns 0–9 set, and a row
			// of 14 entries sets everything through Buchungstext (index 13) and returns at the
			// next guard.
			if (zeile.Length <= 10)
				return;

			_beleg1 = TORDERELFormatManager.GetValueAsString(zeile[10]);

			if (zeile.Length <= 11)
				return;

			_beleg2 = TORDERELFormatManager.GetValueAsString(zeile[11]);

			if (zeile.Length <= 12)
				return;

			_skonto = TORDERELFormatManager.GetValueAsDecimal(zeile[12]);

			if (zeile.Length <= 13)
				return;

			_buchungstext = TORDERELFormatManager.GetValueAsString(zeile[13]);

			// optionale felder
			if (zeile.Length <= 14)
				return;

			// Postensperre, Geschäftspartnerbank, Sachverhalt and Zinssperre are converted to
			// short. Their values come from the TORDERELFormatManager helper, and each column is
			// still read only if the row reaches it.
			_postensperre = TORDERELFormatManager.GetValueAsShort(zeile[14]);

			if (zeile.Length <= 15)
				return;

			_divadressnummer = TORDERELFormatManager.GetValueAsString(zeile[15]);

			if (zeile.Length <= 16)
				return;

			_geschpartnerbank = TORDERELFormatManager.GetValueAsShort(zeile[16]);

			if (zeile.Length <= 17)
				return;

			_sachverhalt = TORDERELFormatManager.GetValueAsShort(zeile[17]);

			if (zeile.Length <= 18)
				return;

			_zinssperre = TORDERELFormatManager.GetValueAsShort(zeile[18]);

			if (zeile.Length <= 19)
				return;

			_beleglink = TORDERELFormatManager.GetValueAsString(zeile[19]);

			// The Beleginfo columns are read in pairs, and each guard tests the index of the
			// second column of the pair. For example, a row of 21 entries sets Beleglink (index
			// 19), but neither art1 nor inhalt1, even though index 20 exists.
			if (zeile.Length <= 21)
				return;

			_beleginfoart1 = TORDERELFormatManager.GetValueAsString(zeile[20]);
			_beleginfoinhalt1 = TORDERELFormatManager.GetValueAsString(zeile[21]);

			if (zeile.Length <= 23)
				return;

			_beleginfoart2 = TORDERELFormatManager.GetValueAsString(zeile[22]);
			_beleginfoinhalt2 = TORDERELFormatManager.GetValueAsString(zeile[23]);

			if (zeile.Length <= 25)
				return;

			_beleginfoart3 = TORDERELFormatManager.GetValueAsString(zeile[24]);
			_beleginfoinhalt3 = TORDERELFormatManager.GetValueAsString(zeile[25]);

			if (zeile.Length <= 27)
				return;

			_beleginfoart4 = TORDERELFormatManager.GetValueAsString(zeile[26]);
			_beleginfoinhalt4 = TORDERELFormatManager.GetValueAsString(zeile[27]);

			if (zeile.Length <= 29)
				return;

			_beleginfoart5 = TORDERELFormatManager.GetValueAsString(zeile[28]);
			_beleginfoinhalt5 = TORDERELFormatManager.GetValueAsString(zeile[29]);

			if (zeile.Length <= 31)
				return;

			_beleginfoart6 = TORDERELFormatManager.GetValueAsString(zeile[30]);
			_beleginfoinhalt6 = TORDERELFormatManager.GetValueAsString(zeile[31]);

			if (zeile.Length <= 33)
				return;

			_beleginfoart7 = TORDERELFormatManager.GetValueAsString(zeile[32]);
			_beleginfoinhalt7 = TORDERELFormatManager.GetValueAsString(zeile[33]);

			if (zeile.Length <= 35)
				return;

			_beleginfoart8 = TORDERELFormatManager.GetValueAsString(zeile[34]);
			_beleginfoinhalt8 = TORDERELFormatManager.GetValueAsString(zeile[35]);

			// KOST1 and KOST2 are guarded as a pair in the same way. A row of 37 entries therefore
			// leaves both null, although index 36 is present.
			if (zeile.Length <= 37)
				return;

			_kost1 = TORDERELFormatManager.GetValueAsString(zeile[36]);
			_kost2 = TORDERELFormatManager.GetValueAsString(zeile[37]);

			if (zeile.Length <= 38)
				return;

			_kostmenge = TORDERELFormatManager.GetValueAsString(zeile[38]);

			if (zeile.Length <= 39)
				return;

			_eulandundustid = TORDERELFormatManager.GetValueAsString(zeile[39]);

			if (zeile.Length <= 40)
				return;

			_eusteuersatz = TORDERELFormatManager.GetValueAsDecimal(zeile[40]);

			if (zeile.Length <= 41)
				return;

			_abwversteuerungsart = TORDERELFormatManager.GetValueAsString(zeile[41]);

			if (zeile.Length <= 42)
				return;

			_sachverhaltlul = TORDERELFormatManager.GetValueAsShort(zeile[42]);

			if (zeile.Length <= 43)
				return;

			_funktionsergaenzlul = TORDERELFormatManager.GetValueAsShort(zeile[43]);

			if (zeile.Length <= 44)
				return;

			_bu49Hauptfunkttyp = TORDERELFormatManager.GetValueAsShort(zeile[44]);

			if (zeile.Length <= 45)
				return;

			_bu49Hauptfunktnummer = TORDERELFormatManager.GetValueAsShort(zeile[45]);

			if (zeile.Length <= 46)
				return;

			_bu49Funkttyp = TORDERELFormatManager.GetValueAsShort(zeile[46]);

			// Zusatzinformationen
			if (zeile.Length <= 86)
				return;

			// The twenty Zusatzinformation pairs (indices 47–86) are all-or-nothing. The guard
			// above returns unless the row has at least 87 entries, so a row of, say, 60 entries
			// stops after BU49FunktTyp with every Zusatzinformation member null.
			_zusatzinfoart1 = TORDERELFormatManager.GetValueAsString(zeile[47]);
			_zusatzinfoinhalt1 = TORDERELFormatManager.GetValueAsString(zeile[48]);

			_zusatzinfoart2 = TORDERELFormatManager.GetValueAsString(zeile[49]);
			_zusatzinfoinhalt2 = TORDERELFormatManager.GetValueAsString(zeile[50]);

			_zusatzinfoart3 = TORDERELFormatManager.GetValueAsString(zeile[51]);
			_zusatzinfoinhalt3 = TORDERELFormatManager.GetValueAsString(zeile[52]);

			_zusatzinfoart4 = TORDERELFormatManager.GetValueAsString(zeile[53]);
			_zusatzinfoinhalt4 = TORDERELFormatManager.GetValueAsString(zeile[54]);

			_zusatzinfoart5 = TORDERELFormatManager.GetValueAsString(zeile[55]);
			_zusatzinfoinhalt5 = TORDERELFormatManager.GetValueAsString(zeile[56]);

			_zusatzinfoart6 = TORDERELFormatManager.GetValueAsString(zeile[57]);
			_zusatzinfoinhalt6 = TORDERELFormatManager.GetValueAsString(zeile[58]);

			_zusatzinfoart7 = TORDERELFormatManager.GetValueAsString(zeile[59]);
			_zusatzinfoinhalt7 = TORDERELFormatManager.GetValueAsString(zeile[60]);

			_zusatzinfoart8 = TORDERELFormatManager.GetValueAsString(zeile[61]);
			_zusatzinfoinhalt8 = TORDERELFormatManager.GetValueAsString(zeile[62]);

			_zusatzinfoart9 = TORDERELFormatManager.GetValueAsString(zeile[63]);
			_zusatzinfoinhalt9 = TORDERELFormatManager.GetValueAsString(zeile[64]);

			_zusatzinfoart10 = TORDERELFormatManager.GetValueAsString(zeile[65]);
			_zusatzinfoinhalt10 = TORDERELFormatManager.GetValueAsString(zeile[66]);

			_zusatzinfoart11 = TORDERELFormatManager.GetValueAsString(zeile[67]);
			_zusatzinfoinhalt11 = TORDERELFormatManager.GetValueAsString(zeile[68]);

			_zusatzinfoart12 = TORDERELFormatManager.GetValueAsString(zeile[69]);
			_zusatzinfoinhalt12 = TORDERELFormatManager.GetValueAsString(zeile[70]);

			_zusatzinfoart13 = TORDERELFormatManager.GetValueAsString(zeile[71]);
			_zusatzinfoinhalt13 = TORDERELFormatManager.GetValueAsString(zeile[72]);

			_zusatzinfoart14 = TORDERELFormatManager.GetValueAsString(zeile[73]);
			_zusatzinfoinhalt14 = TORDERELFormatManager.GetValueAsString(zeile[74]);

			_zusatzinfoart15 = TORDERELFormatManager.GetValueAsString(zeile[75]);
			_zusatzinfoinhalt15 = TORDERELFormatManager.GetValueAsString(zeile[76]);

			_zusatzinfoart16 = TORDERELFormatManager.GetValueAsString(zeile[77]);
			_zusatzinfoinhalt16 = TORDERELFormatManager.GetValueAsString(zeile[78]);

			_zusatzinfoart17 = TORDERELFormatManager.GetValueAsString(zeile[79]);
			_zusatzinfoinhalt17 = TORDERELFormatManager.GetValueAsString(zeile[80]);

			_zusatzinfoart18 = TORDERELFormatManager.GetValueAsString(zeile[81]);
			_zusatzinfoinhalt18 = TORDERELFormatManager.GetValueAsString(zeile[82]);

			_zusatzinfoart19 = TORDERELFormatManager.GetValueAsString(zeile[83]);
			_zusatzinfoinhalt19 = TORDERELFormatManager.GetValueAsString(zeile[84]);

			_zusatzinfoart20 = TORDERELFormatManager.GetValueAsString(zeile[85]);
			_zusatzinfoinhalt20 = TORDERELFormatManager.GetValueAsString(zeile[86]);

			if (zeile.Length <= 87)
				return;

			// Stück and Gewicht go back to per-column guards: a row of 88 entries sets Stueck but
			// leaves Gewicht at 0.
			_stueck = TORDERELFormatManager.GetValueAsUint(zeile[87]);

			if (zeile.Length <= 88)
				return;

			_gewicht = TORDERELFormatManager.GetValueAsDecimal(zeile[88]);

			if (zeile.Length <= 89)
				return;
			// Indices 89 to 119 are read without per-column guards. A row with 90 to 119 entries
			// throws IndexOutOfRangeException at the first missing index, and the empty catch
			// swallows it. Properties assigned before the throw keep their values and the rest
			// stay at their defaults. For example, with 95 entries, ZahlWeise through
			// Auftragsnummer (89–94) are set and Buchungstyp onwards stay default. A conversion
			// exception from any helper ends the block in the same way.
			try
			{
				// These are auto-properties rather than backing fields, so they are set only here
				// or by a caller, never before this point in the constructor.
				ZahlWeise = TORDERELFormatManager.GetValueAsShort(zeile[89]);
				Forderungsart = TORDERELFormatManager.GetValueAsString(zeile[90]);
				Veranlagungsjahr = TORDERELFormatManager.GetValueAsInt(zeile[91]);
				// The date columns in this block carry their own four-digit year and go through
				// the TTMMJJJJ helper. Unlike Belegdatum, they need no year inference.
				ZugeordneteFaelligkeit = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[92]);
				Skontotyp = TORDERELFormatManager.GetValueAsByte(zeile[93]);
				Auftragsnummer = TORDERELFormatManager.GetValueAsString(zeile[94]);
				Buchungstyp = TORDERELFormatManager.GetValueAsString(zeile[95]);
				UStSchluesselAnzahlungen = TORDERELFormatManager.GetValueAsByte(zeile[96]);
				EuMitgliedstaatAnzahlungen = TORDERELFormatManager.GetValueAsString(zeile[97]);
				SachverhaltLuLAnzahlungen = TORDERELFormatManager.GetValueAsShort(zeile[98]);
				EuSteuersatzAnzahlungen = TORDERELFormatManager.GetValueAsDecimal(zeile[99]);
				ErloeskontoAnzahlungen = TORDERELFormatManager.GetValueAsInt(zeile[100]);
				HerkunftKz = TORDERELFormatManager.GetValueAsString(zeile[101]);
				Leerfeld = TORDERELFormatManager.GetValueAsString(zeile[102]);
				KostDatum = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[103]);
				SepaMandatsreferenz = TORDERELFormatManager.GetValueAsString(zeile[104]);
				Skontosperre = TORDERELFormatManager.GetValueAsByte(zeile[105]);
				Gesellschaftername = TORDERELFormatManager.GetValueAsString(zeile[106]);
				Beteiligtennummer = TORDERELFormatManager.GetValueAsShort(zeile[107]);
				Identifikationsnummer = TORDERELFormatManager.GetValueAsString(zeile[108]);
				Zeichnernummer = TORDERELFormatManager.GetValueAsString(zeile[109]);
				PostensperreBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[110]);
				BezeichnungSolBilSachverhalt = TORDERELFormatManager.GetValueAsString(zeile[111]);
				KennzeichenSoBilBuchung = TORDERELFormatManager.GetValueAsByte(zeile[112]);
				Festschreibung = TORDERELFormatManager.GetValueAsByte(zeile[113]);
				Leistungsdatum = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[114]);
				DatumZuordSteuerperiode = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[115]);
				Faelligkeit = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[116]);
				Generalumkehr = TORDERELFormatManager.GetValueAsString(zeile[117]);
				Steuersatz = TORDERELFormatManager.GetValueAsDecimal(zeile[118]);
				Land = TORDERELFormatManager.GetValueAsString(zeile[119]);
			}
			catch
			{
			}
		}
		#endregion

		#region  Member ICloneable

		/// <summary>
		/// MemberwiseClone makes a shallow copy. Reference-typed members such as the Dokumente list
		/// are shared by the original and the copy, so adding a document to one list shows up in
		/// both. Strings are immutable, so copies of them behave independently.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		/// <summary>
		/// Picks the year for a TTMM or TTMMJJJJ date column when the von–bis period spans two
		/// calendar years. An eight-character value supplies its own year. Otherwise the day and
		/// month are placed in von's year, and the result is bis's year if that date falls outside
		/// von–bis, else von's year.
		/// </summary>
		private int GetVorgabeJahr(string datumsTeil, DateTime von, DateTime bis)
		{
			// Stays 0 when the value is not eight characters long or its last four characters do
			// not parse. Either case sends control into the fallback below.
			int jahr = 0;

			// For an eight-character value such as "15032024", characters 4–7 ("2024") give the
			// year directly, and von and bis play no part.
			if (datumsTeil.Length == 8)
				int.TryParse(datumsTeil.Substring(4, 4), out jahr);

			// A parsed year of 0 (for example, "15030000") is treated the same as having no year.
			if (jahr == 0)
			{
				int tag;
				// For values longer than three characters, characters 2–3 are parsed. For
				// three-character values, characters 1–2 are parsed, covering days written with
				// one digit, such as "503". A value shorter than three characters makes Substring
				// throw, and a TryParse failure leaves 0.
				int.TryParse(datumsTeil.Length > 3 ? datumsTeil.Substring(2, 2) : datumsTeil.Substring(1, 2), out tag);
				int monat;
				int.TryParse(datumsTeil.Length > 3 ? datumsTeil.Substring(0, 2) : datumsTeil.Substring(0, 1), out monat);
				// The digits parsed into tag become the month argument and those in monat become
				// the day argument. So "1503" yields 15 March and "503" yields 5 March of von's
				// year. A zero or out-of-range part makes the DateTime constructor throw
				// ArgumentOutOfRangeException, which is not caught here or in the calling
				// constructor.
				DateTime jmt = new DateTime(von.Year, tag, monat);
				// Example: von 2023-12-01 and bis 2024-02-29 with "1503" gives 2023-03-15, which
				// lies before von, so 2024 is returned. With "1012" the date is 2023-12-10, which
				// lies inside the period, so 2023 is returned.
				if (jmt < von || jmt > bis)
					jahr = bis.Year;
				else
					jahr = von.Year;
			}

			return jahr;
		}

		#region  Properties

		#region  Pflichtfelder - (in Klammern die Feldnummern)

		/// <summary>
		/// Every FieldOrder value is one more than the zeile index the constructor reads for that
		/// property: Umsatz is 1 from index 0 and Land is 120 from index 119. Keep the two in step
		/// when moving a column. Only Umsatz, Konto, Gegenkonto and Belegdatum carry
		/// Required(true).
		/// </summary>
		[Required(true)]
		[MaxLength(13)]
		[HeaderDescription("Umsatz (ohne Soll/Haben-Kz)")]
		[FieldOrder(1)]
		public decimal Umsatz
		{
			get { return _umsatz; }
			set { _umsatz = value; }
		}

		/// <summary>
		/// The setter accepts any string. No check against MaxLength or the allowed key values
		/// happens in this class.
		/// </summary>
		[MaxLength(1)]
		[HeaderDescription("Soll/Haben-Kennzeichen")]
		[FieldOrder(2)]
		public string SollHaben
		{
			get { return _sollhaben; }
			set { _sollhaben = value; }
		}

		[MaxLength(3)]
		[HeaderDescription("WKZ Umsatz")]
		[FieldOrder(3)]
		public string WKZU
		{
			get { return _wkzu; }
			set { _wkzu = value; }
		}

		/// <summary>
		/// Kurs is held as float, while the amount fields Umsatz, Bumsatz and Skonto use decimal.
		/// </summary>
		[MaxLength(11)]
		[HeaderDescription("Kurs")]
		[FieldOrder(4)]
		public float Kurs
		{
			get { return _kurs; }
			set { _kurs = value; }
		}

		[MaxLength(13)]
		[HeaderDescription("Basis-Umsatz")]
		[FieldOrder(5)]
		public decimal Bumsatz
		{
			get { return _bumsatz; }
			set { _bumsatz = value; }
		}

		[MaxLength(3)]
		[HeaderDescription("WKZ Basis-Umsatz")]
		[FieldOrder(6)]
		public string WKZBU
		{
			get { return _wkzbu; }
			set { _wkzbu = value; }
		}

		[Required(true)]
		[MaxLength(9)]
		[HeaderDescription("Konto")]
		[FieldOrder(7)]
		public uint Konto
		{
			get { return _konto; }
			set { _konto = value; }
		}

		[Required(true)]
		[MaxLength(9)]
		[HeaderDescription("Gegenkonto (ohne BU-Schlüssel)")]
		[FieldOrder(8)]
		public uint Gegenkonto
		{
			get { return _gegenkonto; }
			set { _gegenkonto = value; }
		}

		/// <summary>
		/// Of the property getters, only this one changes the stored value on the way out.
		/// </summary>
		[MaxLength(2)]
		[HeaderDescription("BU-Schlüssel")]
		[FieldOrder(9)]
		public string BUSchl
		{
			get
			{
				// Null, "0" and "00" all read back as an empty string, so a key parsed as "0"
				// looks the same as a missing key to any reader of BUSchl. The backing field keeps
				// the raw value, and ToString prints that raw value.
				if (_buschl == null || _buschl.Equals("0") || _buschl.Equals("00"))
				{
					return string.Empty;
				}

				return _buschl;
			}
			set { _buschl = value; }
		}

		/// <summary>
		/// MaxLength 4 matches the day-month form. The year lives inside the TORDERELDateTimeTTMM
		/// value built by the constructor and is not part of this length.
		/// </summary>
		[Required(true)]
		[MaxLength(4)]
		[HeaderDescription("Belegdatum")]
		[FieldOrder(10)]
		public TORDERELDateTimeTTMM Belegdatum
		{
			get { return _belegdatum; }
			set { _belegdatum = value; }
		}

		[MaxLength(36)]
		[HeaderDescription("Belegfeld 1")]
		[FieldOrder(11)]
		public string Beleg1
		{
			get { return _beleg1; }
			set { _beleg1 = value; }
		}

		[MaxLength(12)]
		[HeaderDescription("Belegfeld 2")]
		[FieldOrder(12)]
		public string Beleg2
		{
			get { return _beleg2; }
			set { _beleg2 = value; }
		}

		[MaxLength(11)]
		[HeaderDescription("Skonto")]
		[FieldOrder(13)]
		public decimal Skonto
		{
			get { return _skonto; }
			set { _skonto = value; }
		}

		[MaxLength(60)]
		[HeaderDescription("Buchungstext")]
		[FieldOrder(14)]
		public string Buchungstext
		{
			get { return _buchungstext; }
			set { _buchungstext = value; }
		}

		[MaxLength(1)]
		[HeaderDescription("Postensperre")]
		[FieldOrder(15)]
		public short Postensperre
		{
			get { return _postensperre; }
			set { _postensperre = value; }
		}

		[MaxLength(9)]
		[HeaderDescription("Diverse Adressnummer")]
		[FieldOrder(16)]
		public string DivAdressnummer
		{
			get { return _divadressnummer; }
			set { _divadressnummer = value; }
		}

		[MaxLength(3)]
		[HeaderDescription("Geschäftspartnerbank")]
		[FieldOrder(17)]
		public short GeschPartnerBank
		{
			get { return _geschpartnerbank; }
			set { _geschpartnerbank = value; }
		}

		[MaxLength(2)]
		[HeaderDescription("Sachverhalt")]
		[FieldOrder(18)]
		public short Sachverhalt
		{
			get { return _sachverhalt; }
			set { _sachverhalt = value; }
		}

		[MaxLength(1)]
		[HeaderDescription("Zinssperre")]
		[FieldOrder(19)]
		public short Zinssperre
		{
			get { return _zinssperre; }
			set { _zinssperre = value; }
		}

		/// <summary>
		/// Beleglink also drives FehlendesDokument below: a link of two or more non-blank
		/// characters means a document is expected.
		/// </summary>
		[MaxLength(210)]
		[HeaderDescription("Beleglink")]
		[FieldOrder(20)]
		public string Beleglink
		{
			get { return _beleglink; }
			set { _beleglink = value; }
		}

		/// <summary>
		/// The eight Beleginfo type/content pairs take positions 21–36, and the constructor fills
		/// each pair together or not at all.
		/// </summary>
		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 1")]
		[FieldOrder(21)]
		public string BeleginfoArt1
		{
			get { return _beleginfoart1; }
			set { _beleginfoart1 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 1")]
		[FieldOrder(22)]
		public string BeleginfoInhalt1
		{
			get { return _beleginfoinhalt1; }
			set { _beleginfoinhalt1 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 2")]
		[FieldOrder(23)]
		public string BeleginfoArt2
		{
			get { return _beleginfoart2; }
			set { _beleginfoart2 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 2")]
		[FieldOrder(24)]
		public string BeleginfoInhalt2
		{
			get { return _beleginfoinhalt2; }
			set { _beleginfoinhalt2 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 3")]
		[FieldOrder(25)]
		public string BeleginfoArt3
		{
			get { return _beleginfoart3; }
			set { _beleginfoart3 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 3")]
		[FieldOrder(26)]
		public string BeleginfoInhalt3
		{
			get { return _beleginfoinhalt3; }
			set { _beleginfoinhalt3 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 4")]
		[FieldOrder(27)]
		public string BeleginfoArt4
		{
			get { return _beleginfoart4; }
			set { _beleginfoart4 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 4")]
		[FieldOrder(28)]
		public string BeleginfoInhalt4
		{
			get { return _beleginfoinhalt4; }
			set { _beleginfoinhalt4 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 5")]
		[FieldOrder(29)]
		public string BeleginfoArt5
		{
			get { return _beleginfoart5; }
			set { _beleginfoart5 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 5")]
		[FieldOrder(30)]
		public string BeleginfoInhalt5
		{
			get { return _beleginfoinhalt5; }
			set { _beleginfoinhalt5 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 6")]
		[FieldOrder(31)]
		public string BeleginfoArt6
		{
			get { return _beleginfoart6; }
			set { _beleginfoart6 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 6")]
		[FieldOrder(32)]
		public string BeleginfoInhalt6
		{
			get { return _beleginfoinhalt6; }
			set { _beleginfoinhalt6 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 7")]
		[FieldOrder(33)]
		public string BeleginfoArt7
		{
			get { return _beleginfoart7; }
			set { _beleginfoart7 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 7")]
		[FieldOrder(34)]
		public string BeleginfoInhalt7
		{
			get { return _beleginfoinhalt7; }
			set { _beleginfoinhalt7 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Beleginfo - Art 8")]
		[FieldOrder(35)]
		public string BeleginfoArt8
		{
			get { return _beleginfoart8; }
			set { _beleginfoart8 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Beleginfo - Inhalt 8")]
		[FieldOrder(36)]
		public string BeleginfoInhalt8
		{
			get { return _beleginfoinhalt8; }
			set { _beleginfoinhalt8 = value; }
		}

		[MaxLength(36)]
		[HeaderDescription("KOST1 - Kostenstelle")]
		[FieldOrder(37)]
		public string Kost1
		{
			get { return _kost1; }
			set { _kost1 = value; }
		}

		[MaxLength(36)]
		[HeaderDescription("KOST2 - Kostenstelle")]
		[FieldOrder(38)]
		public string Kost2
		{
			get { return _kost2; }
			set { _kost2 = value; }
		}

		[MaxLength(12)]
		[HeaderDescription("Kost-Menge")]
		[FieldOrder(39)]
		public string KostMenge
		{
			get { return _kostmenge; }
			set { _kostmenge = value; }
		}

		[MaxLength(15)]
		[HeaderDescription("EU-Land u. UStID")]
		[FieldOrder(40)]
		public string EULandundUStID
		{
			get { return _eulandundustid; }
			set { _eulandundustid = value; }
		}

		[MaxLength(5)]
		[HeaderDescription("EU-Steuersatz")]
		[FieldOrder(41)]
		public decimal EUSteuersatz
		{
			get { return _eusteuersatz; }
			set { _eusteuersatz = value; }
		}

		[MaxLength(1)]
		[HeaderDescription("Abw. Versteuerungsart")]
		[FieldOrder(42)]
		public string AbwVersteuerungsArt
		{
			get { return _abwversteuerungsart; }
			set { _abwversteuerungsart = value; }
		}

		[MaxLength(2)]
		[HeaderDescription("Sachverhalt L+L")]
		[FieldOrder(43)]
		public short SachverhaltLuL
		{
			get { return _sachverhaltlul; }
			set { _sachverhaltlul = value; }
		}

		[MaxLength(3)]
		[HeaderDescription("Funktionsergänzung L+L")]
		[FieldOrder(44)]
		public short FunktionsergaenzLuL
		{
			get { return _funktionsergaenzlul; }
			set { _funktionsergaenzlul = value; }
		}

		[MaxLength(1)]
		[HeaderDescription("BU 49 Hauptfunktionstyp")]
		[FieldOrder(45)]
		public short BU49HauptfunktTyp
		{
			get { return _bu49Hauptfunkttyp; }
			set { _bu49Hauptfunkttyp = value; }
		}

		[MaxLength(2)]
		[HeaderDescription("BU 49 Hauptfunktionsnummer")]
		[FieldOrder(46)]
		public short BU49HauptfunktNummer
		{
			get { return _bu49Hauptfunktnummer; }
			set { _bu49Hauptfunktnummer = value; }
		}

		[MaxLength(3)]
		[HeaderDescription("BU 49 Funktionsergänzung")]
		[FieldOrder(47)]
		public short BU49FunktTyp
		{
			get { return _bu49Funkttyp; }
			set { _bu49Funkttyp = value; }
		}

		/// <summary>
		/// The twenty Zusatzinformation pairs take positions 48–87. The constructor sets all of
		/// them or none of them.
		/// </summary>
		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 1")]
		[FieldOrder(48)]
		public string ZusatzInfoArt1
		{
			get { return _zusatzinfoart1; }
			set { _zusatzinfoart1 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 1")]
		[FieldOrder(49)]
		public string ZusatzInfoInhalt1
		{
			get { return _zusatzinfoinhalt1; }
			set { _zusatzinfoinhalt1 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 2")]
		[FieldOrder(50)]
		public string ZusatzInfoArt2
		{
			get { return _zusatzinfoart2; }
			set { _zusatzinfoart2 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 2")]
		[FieldOrder(51)]
		public string ZusatzInfoInhalt2
		{
			get { return _zusatzinfoinhalt2; }
			set { _zusatzinfoinhalt2 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 3")]
		[FieldOrder(52)]
		public string ZusatzInfoArt3
		{
			get { return _zusatzinfoart3; }
			set { _zusatzinfoart3 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 3")]
		[FieldOrder(53)]
		public string ZusatzInfoInhalt3
		{
			get { return _zusatzinfoinhalt3; }
			set { _zusatzinfoinhalt3 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 4")]
		[FieldOrder(54)]
		public string ZusatzInfoArt4
		{
			get { return _zusatzinfoart4; }
			set { _zusatzinfoart4 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 4")]
		[FieldOrder(55)]
		public string ZusatzInfoInhalt4
		{
			get { return _zusatzinfoinhalt4; }
			set { _zusatzinfoinhalt4 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 5")]
		[FieldOrder(56)]
		public string ZusatzInfoArt5
		{
			get { return _zusatzinfoart5; }
			set { _zusatzinfoart5 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 5")]
		[FieldOrder(57)]
		public string ZusatzInfoInhalt5
		{
			get { return _zusatzinfoinhalt5; }
			set { _zusatzinfoinhalt5 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 6")]
		[FieldOrder(58)]
		public string ZusatzInfoArt6
		{
			get { return _zusatzinfoart6; }
			set { _zusatzinfoart6 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 6")]
		[FieldOrder(59)]
		public string ZusatzInfoInhalt6
		{
			get { return _zusatzinfoinhalt6; }
			set { _zusatzinfoinhalt6 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 7")]
		[FieldOrder(60)]
		public string ZusatzInfoArt7
		{
			get { return _zusatzinfoart7; }
			set { _zusatzinfoart7 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 7")]
		[FieldOrder(61)]
		public string ZusatzInfoInhalt7
		{
			get { return _zusatzinfoinhalt7; }
			set { _zusatzinfoinhalt7 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 8")]
		[FieldOrder(62)]
		public string ZusatzInfoArt8
		{
			get { return _zusatzinfoart8; }
			set { _zusatzinfoart8 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 8")]
		[FieldOrder(63)]
		public string ZusatzInfoInhalt8
		{
			get { return _zusatzinfoinhalt8; }
			set { _zusatzinfoinhalt8 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 9")]
		[FieldOrder(64)]
		public string ZusatzInfoArt9
		{
			get { return _zusatzinfoart9; }
			set { _zusatzinfoart9 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 9")]
		[FieldOrder(65)]
		public string ZusatzInfoInhalt9
		{
			get { return _zusatzinfoinhalt9; }
			set { _zusatzinfoinhalt9 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 10")]
		[FieldOrder(66)]
		public string ZusatzInfoArt10
		{
			get { return _zusatzinfoart10; }
			set { _zusatzinfoart10 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 10")]
		[FieldOrder(67)]
		public string ZusatzInfoInhalt10
		{
			get { return _zusatzinfoinhalt10; }
			set { _zusatzinfoinhalt10 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 11")]
		[FieldOrder(68)]
		public string ZusatzInfoArt11
		{
			get { return _zusatzinfoart11; }
			set { _zusatzinfoart11 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 11")]
		[FieldOrder(69)]
		public string ZusatzInfoInhalt11
		{
			get { return _zusatzinfoinhalt11; }
			set { _zusatzinfoinhalt11 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 12")]
		[FieldOrder(70)]
		public string ZusatzInfoArt12
		{
			get { return _zusatzinfoart12; }
			set { _zusatzinfoart12 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 12")]
		[FieldOrder(71)]
		public string ZusatzInfoInhalt12
		{
			get { return _zusatzinfoinhalt12; }
			set { _zusatzinfoinhalt12 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 13")]
		[FieldOrder(72)]
		public string ZusatzInfoArt13
		{
			get { return _zusatzinfoart13; }
			set { _zusatzinfoart13 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 13")]
		[FieldOrder(73)]
		public string ZusatzInfoInhalt13
		{
			get { return _zusatzinfoinhalt13; }
			set { _zusatzinfoinhalt13 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 14")]
		[FieldOrder(74)]
		public string ZusatzInfoArt14
		{
			get { return _zusatzinfoart14; }
			set { _zusatzinfoart14 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 14")]
		[FieldOrder(75)]
		public string ZusatzInfoInhalt14
		{
			get { return _zusatzinfoinhalt14; }
			set { _zusatzinfoinhalt14 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 15")]
		[FieldOrder(76)]
		public string ZusatzInfoArt15
		{
			get { return _zusatzinfoart15; }
			set { _zusatzinfoart15 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 15")]
		[FieldOrder(77)]
		public string ZusatzInfoInhalt15
		{
			get { return _zusatzinfoinhalt15; }
			set { _zusatzinfoinhalt15 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 16")]
		[FieldOrder(78)]
		public string ZusatzInfoArt16
		{
			get { return _zusatzinfoart16; }
			set { _zusatzinfoart16 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 16")]
		[FieldOrder(79)]
		public string ZusatzInfoInhalt16
		{
			get { return _zusatzinfoinhalt16; }
			set { _zusatzinfoinhalt16 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 17")]
		[FieldOrder(80)]
		public string ZusatzInfoArt17
		{
			get { return _zusatzinfoart17; }
			set { _zusatzinfoart17 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 17")]
		[FieldOrder(81)]
		public string ZusatzInfoInhalt17
		{
			get { return _zusatzinfoinhalt17; }
			set { _zusatzinfoinhalt17 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 18")]
		[FieldOrder(82)]
		public string ZusatzInfoArt18
		{
			get { return _zusatzinfoart18; }
			set { _zusatzinfoart18 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 18")]
		[FieldOrder(83)]
		public string ZusatzInfoInhalt18
		{
			get { return _zusatzinfoinhalt18; }
			set { _zusatzinfoinhalt18 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 19")]
		[FieldOrder(84)]
		public string ZusatzInfoArt19
		{
			get { return _zusatzinfoart19; }
			set { _zusatzinfoart19 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 19")]
		[FieldOrder(85)]
		public string ZusatzInfoInhalt19
		{
			get { return _zusatzinfoinhalt19; }
			set { _zusatzinfoinhalt19 = value; }
		}

		[MaxLength(20)]
		[HeaderDescription("Zusatzinformation - Art 20")]
		[FieldOrder(86)]
		public string ZusatzInfoArt20
		{
			get { return _zusatzinfoart20; }
			set { _zusatzinfoart20 = value; }
		}

		[MaxLength(210)]
		[HeaderDescription("Zusatzinformation- Inhalt 20")]
		[FieldOrder(87)]
		public string ZusatzInfoInhalt20
		{
			get { return _zusatzinfoinhalt20; }
			set { _zusatzinfoinhalt20 = value; }
		}

		/// <summary>
		/// Only four properties carry EmptyIfDefaultValue: Stueck, Gewicht, ZahlWeise and
		/// SachverhaltLuLAnzahlungen. The other numeric fields, such as Skonto or Postensperre,
		/// lack this mark even when they hold 0.
		/// </summary>
		[EmptyIfDefaultValue]
		[MaxLength(8)]
		[HeaderDescription("Stück")]
		[FieldOrder(88)]
		public uint Stueck
		{
			get { return _stueck; }
			set { _stueck = value; }
		}

		[EmptyIfDefaultValue]
		[MaxLength(11)]
		[HeaderDescription("Gewicht")]
		[FieldOrder(89)]
		public decimal Gewicht
		{
			get { return _gewicht; }
			set { _gewicht = value; }
		}

		/// <summary>
		/// From here to Land the values are auto-properties filled inside the constructor's try
		/// block. Any of them can be left at default by an exception from an earlier index.
		/// </summary>
		[EmptyIfDefaultValue]
		[MaxLength(2)]
		[HeaderDescription("ZwahlWeise")]
		[FieldOrder(90)]
        public short ZahlWeise { get; set; }

		[MaxLength(10)]
		[HeaderDescription("Forderungsart")]
		[FieldOrder(91)]
        public string Forderungsart { get; set; }

		[MaxLength(4)]
		[HeaderDescription("Veranlagungsjahr")]
		[FieldOrder(92)]
        public int Veranlagungsjahr { get; set; }

		[MaxLength(8)]
		[HeaderDescription("Zugeordnete Fälligkeit")]
		[FieldOrder(93)]
        public TORDERELDateTimeTTMMJJJJ ZugeordneteFaelligkeit { get; set; }

		[MaxLength(1)]
		[HeaderDescription("Skontotyp")]
		[FieldOrder(94)]
        public byte Skontotyp { get; set; }

		[MaxLength(30)]
		[HeaderDescription("Auftragsnummer")]
		[FieldOrder(95)]
        public string Auftragsnummer { get; set; }

		[MaxLength(2)]
		[HeaderDescription("Buchungstyp")]
		[FieldOrder(96)]
        public string Buchungstyp { get; set; }

		[MaxLength(2)]
		[HeaderDescription("UStSchluesselAnzahlungen")]
		[FieldOrder(97)]
        public byte UStSchluesselAnzahlungen { get; set; }

		[MaxLength(2)]
		[HeaderDescription("EU-Mitgliedstaat (Anzahlungen)")]
		[FieldOrder(98)]
        public string EuMitgliedstaatAnzahlungen { get; set; }

		[EmptyIfDefaultValue]
		[MaxLength(3)]
		[HeaderDescription("Sachverhalt L+L (Anzahlungen)")]
		[FieldOrder(99)]
        public short SachverhaltLuLAnzahlungen { get; set; }

		[MaxLength(5)]
		[HeaderDescription("EU-Steuersatz (Anzahlungen)")]
		[FieldOrder(100)]
        public decimal EuSteuersatzAnzahlungen { get; set; }

		[MaxLength(8)]
		[HeaderDescription("Erlöskonto (Anzahlungen)")]
		[FieldOrder(101)]
        public int ErloeskontoAnzahlungen { get; set; }

		[MaxLength(2)]
		[HeaderDescription("Herkunft-Kz")]
		[FieldOrder(102)]
        public string HerkunftKz { get; set; }

		/// <summary>
		/// Leerfeld is read from index 102 like every other column. Its content is stored as given
		/// and not forced empty.
		/// </summary>
		[MaxLength(36)]
		[HeaderDescription("Leerfeld")]
		[FieldOrder(103)]
        public string Leerfeld { get; set; }

		[MaxLength(8)]
		[HeaderDescription("KOST-Datum")]
		[FieldOrder(104)]
        public TORDERELDateTimeTTMMJJJJ KostDatum { get; set; }

		[MaxLength(35)]
		[HeaderDescription("SEPA-Mandatsreferenz")]
		[FieldOrder(105)]
        public string SepaMandatsreferenz { get; set; }

		[MaxLength(1)]
		[HeaderDescription("Skontosperre")]
		[FieldOrder(106)]
        public byte Skontosperre { get; set; }

		[MaxLength(76)]
		[HeaderDescription("Gesellschaftername")]
		[FieldOrder(107)]
        public string Gesellschaftername { get; set; }

		[MaxLength(4)]
		[HeaderDescription("Beteiligtennummer")]
		[FieldOrder(108)]
        public short Beteiligtennummer { get; set; }

		[MaxLength(11)]
		[HeaderDescription("Identifikationsnummer")]
		[FieldOrder(109)]
        public string Identifikationsnummer { get; set; }

		[MaxLength(20)]
		[HeaderDescription("Zeichnernummer")]
		[FieldOrder(110)]
        public string Zeichnernummer { get; set; }

		[MaxLength(8)]
		[HeaderDescription("Postensperre bis")]
		[FieldOrder(111)]
        public TORDERELDateTimeTTMMJJJJ PostensperreBis { get; set; }

		[MaxLength(30)]
		[HeaderDescription("Bezeichnung SoBil-Sachverhalt")]
		[FieldOrder(112)]
        public string BezeichnungSolBilSachverhalt { get; set; }

		[MaxLength(2)]
		[HeaderDescription("Kennzeichen SoBilBuchung")]
		[FieldOrder(113)]
        public byte KennzeichenSoBilBuchung { get; set; }

		[MaxLength(1)]
		[HeaderDescription("Festschreibung")]
		[FieldOrder(114)]
        public byte Festschreibung { get; set; }

		[MaxLength(8)]
		[HeaderDescription("Leistungsdatum")]
		[FieldOrder(115)]
        public TORDERELDateTimeTTMMJJJJ Leistungsdatum { get; set; }

		[MaxLength(8)]
		[HeaderDescription("Datum Zuord. Steuerperiode")]
		[FieldOrder(116)]
        public TORDERELDateTimeTTMMJJJJ DatumZuordSteuerperiode { get; set; }

		[MaxLength(8)]
		[HeaderDescription("Fälligkeit")]
		[FieldOrder(117)]
        public TORDERELDateTimeTTMMJJJJ Faelligkeit { get; set; }

		[MaxLength(1)]
		[HeaderDescription("Generalumkehr")]
		[FieldOrder(118)]
        public string Generalumkehr { get; set; }

		[MaxLength(5)]
		[HeaderDescription("Steuersatz")]
		[FieldOrder(119)]
        public decimal Steuersatz { get; set; }

		[MaxLength(2)]
		[HeaderDescription("Land")]
		[FieldOrder(120)]
        public string Land { get; set; }

		#endregion

		#region Felder für die Programminterne Verarbeitung

		/// <summary>
		/// From here on, the properties are not row columns: they have no FieldOrder and the
		/// constructor never assigns them. Their attributes hide them from data binding, property
		/// grids and IntelliSense.
		/// </summary>
		[System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string Fehler { get; set; }

		[System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string Hinweise { get; set; }

        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Erfassungsnummer { get; set; }

		/// <summary>
		/// Text, wenn Interimskonto statt Konto verwendet wurde
		/// </summary>
        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string InterimskontoVerwendet { get; set; }

        /// <summary>
        /// Defaults to false for every new or parsed booking. MemberwiseClone copies its current
        /// value.
        /// </summary>
        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool KontoPosGedreht { get; set; }

        /// <summary>
        /// Starts out null after construction. FehlendesDokument treats null and an empty list
        /// alike.
        /// </summary>
        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public List<TORDERELDokument> Dokumente { get; set; }

		/// <summary>
		/// FehlendesDokument is the only member in this group marked Bindable(true). It has no
		/// setter and is recomputed on every read from Beleglink and Dokumente.
		/// </summary>
		[System.ComponentModel.Bindable(true), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool FehlendesDokument
		{
			get
			{
				// A null, blank or one-character link means no document is expected. For example,
				// Beleglink "x" or "  " yields false whatever Dokumente holds.
				if (string.IsNullOrWhiteSpace(Beleglink) || Beleglink.Length <= 1)
					return false;

				// With a usable link, the document counts as missing only when no documents are
				// attached. One entry in Dokumente is enough to return false.
				if (Dokumente == null || Dokumente.Count == 0)
					return true;
				return false;
			}
		}
        
        /// <summary>
        /// The three ExChanged strings are never set by the constructor or by any other member of
        /// this class, and none of them feed into ToString.
        /// </summary>
        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string ExChangedKonto { get; set; }

        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string ExChangedGegenKonto { get; set; }

        [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string ExChangedSteuerschluessel { get; set; }

        #endregion

		/// <summary>
		/// The format uses the raw fields, so a BU key of "0" or "00" prints as stored even though
		/// BUSchl hides it. For example, Konto 1200, Gegenkonto 8400, "S", Umsatz 119.00 and key
		/// "0" give "1200-8400-S-119.00-0".
		/// </summary>
		[System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			return string.Format("{0}-{1}-{2}-{3}-{4}", _konto, _gegenkonto, _sollhaben, _umsatz, _buschl);
		}
		#endregion  Properties
	}
}
