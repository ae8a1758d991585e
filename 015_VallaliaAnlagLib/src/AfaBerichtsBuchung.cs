/*
 * Turns one depreciation posting into a single serializable record for reports. The posting comes
 * either from the commercial-balance source (AfaBuchung) or from the tax-balance source
 * (AfaBuchungEStG). The constructor requires exactly one source, then InitMembers copies its
 * values into private fields, skipping or zeroing some of them by posting type, and records which
 * balance they came from. Most values are exposed as plain get/set properties, and several figures
 * are never filled here and stay at their defaults until callers set them. A small list of reasons
 * for acquisition-cost deductions is kept free of duplicates and rendered as one text line per
 * reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	/// Being Serializable, every field below is written out, including both source references; only
	/// the lazily built converter is excluded and is rebuilt on first use after deserialization.
	/// </summary>
	[Serializable]
	public class AfaBerichtsBuchung
	{
		/// <summary>
		/// Exactly one source must be non-null: both null or both set throws ArgumentException. The
		/// reason list is created before InitMembers runs, because InitMembers may append the first
		/// reason to it.
		/// </summary>
		public AfaBerichtsBuchung(AfaBuchung bHb, AfaBuchungEStG bEst)
		{
			if (bHb == null && bEst == null)
				throw new ArgumentException("Es dürfen nicht bHb UND bEst null sein");

			if (bHb != null && bEst != null)
				throw new ArgumentException("Einer von beiden Parametern muss null sein");

			gruendeAbzugsbetrag = new List<AfaGrundAhkAbzug>();

			buchEst = bEst;
			buchHb = bHb;

			InitMembers();
		}

		/// <summary>
		/// The branch is chosen by buchEst: a tax posting sets ba to Steuerbilanz, otherwise the
		/// commercial posting is read and ba becomes Handelsbilanz. Any value skipped for a posting
		/// type keeps its default of zero.
		/// </summary>
		private void InitMembers()
        {
			if (buchEst != null)
            {
				ba = BetrachtungBilanz.Steuerbilanz;
				_abgang = buchEst.Abgang;
				_aufwandErloes = buchEst.AufwandErtrag;

				// For KorrekturAHK postings the residual book value of a disposal is not taken
				// over and stays 0.
				if (buchEst != null && buchEst.AfaBuchungsart != AfaWgBuchungsart.KorrekturAHK)
				{
					_abgangRestbuchwert = buchEst.AbgangRestbuchwert;
				}
				_abschreibungsart = buchEst.Abschreibungsart;
				_aendBetriebsprueferAHK = buchEst.AendBetriebsprueferAHK;
				_aendBetriebsprueferRN = buchEst.AendBetriebsprueferRN;
				_afaAbgaengeWj = buchEst.AfaAbgaengeWj;
				_afaBeginnWj = buchEst.AfaBeginnWj;
				_afaBuchungsart = buchEst.AfaBuchungsart;
				_afaEndeWj = buchEst.AfaEndeWj;
				_afaKum = buchEst.AfaKum;

				// Current depreciation is taken only for types other than Abgang, Aktivierung,
				// AbschreibungZusatz, Erhoehung and Nachaktivierung. For those types it stays 0,
				// so AfaLfdAAfa then holds only the unscheduled part.
				if (buchEst != null && buchEst.AfaBuchungsart != AfaWgBuchungsart.Abgang &&
					buchEst.AfaBuchungsart != AfaWgBuchungsart.Aktivierung &&
					buchEst.AfaBuchungsart != AfaWgBuchungsart.AbschreibungZusatz &&
					buchEst.AfaBuchungsart != AfaWgBuchungsart.Erhoehung &&
					buchEst.AfaBuchungsart != AfaWgBuchungsart.Nachaktivierung)
				{
					_afaLaufend = buchEst.AfaLaufend;
				}

				// A Sonderafa posting reports no current depreciation, so this zeroes the value
				// copied just above, going through the property setter.
				if (buchEst != null && buchEst.AfaBuchungsart == AfaWgBuchungsart.Sonderafa)
					AfaLaufend = 0;

				_aHK = buchEst.AHK;
				// AhkImAnschaffungsjahr starts equal to AHK, since both are read from the same
				// source value.
				_ahkImAnschaffungsjahr = buchEst.AHK;

				// In the tax view only a non-negative deduction amount is taken over; a negative
				// one leaves both deduction fields at 0. The Zuschuss share is filled only when
				// the reason is Zuschuss: an amount of 500 with reason Zuschuss sets both fields
				// to 500, while any other reason sets only AHKAbzugsbetrag to 500.
				if (buchEst.AHKAbzugsbetrag >= 0)
				{
					_aHKAbzugsbetrag = buchEst.AHKAbzugsbetrag;
					if (buchEst.GrundAhkAbzug == AfaGrundAhkAbzug.Zuschuss)
					{
						_ahkAbzugsbetragZuschuss = buchEst.AHKAbzugsbetrag;
					}
				}
				_aHKAlternativ = buchEst.AHKAlternativ;
				_aHKUrspruenglich = buchEst.AHKUrspruenglich;
				_anzahlKorrektur = buchEst.AnzahlKorrektur;
				_ausserPlanAfA = buchEst.AusserPlanAfA;
				_buchungsdatum = buchEst.Buchungsdatum;
				_buchungsherkunft = buchEst.Buchungsherkunft;
				_buchungstext = buchEst.Buchungstext;
				_buchwertAktuell = buchEst.BuchwertAktuell;
				_degAbschreibungsSatz = buchEst.DegAbschreibungsSatz;
				_erfassungsnummer = buchEst.Erfassungsnummer;
				_gesamtleistung = buchEst.Gesamtleistung;
				_iAB = buchEst.IAB;
				_iABBetragRGM = buchEst.IABBetragRGM;
				_iABGrundRGM = buchEst.IABGrundRGM;
				_jahresleistung = buchEst.Jahresleistung;
				_korrekturBilMoG = buchEst.KorrekturBilMoG;
				_monateRestnutzung = buchEst.MonateRestnutzung;
				_restbuchwertBeginnWj = buchEst.RestbuchwertBeginnWj;
				_restbuchwertEndeW = buchEst.RestbuchwertEndeW;
				_restleistung = buchEst.Restleistung;
				_sAfaKum = buchEst.SAfaKum;
				_sAfaLfd = buchEst.SAfaLfd;
				_sonderafaGebucht = buchEst.SonderafaGebucht;
				_sonderafaGesamt = buchEst.SonderafaGesamt;
				_sonderafaRest = buchEst.SonderafaRest;
				_sonderafaStichtag = buchEst.SonderafaStichtag;
				// Only the tax branch fills ZeitraumEst; for a commercial posting it stays 0.
				this.ZeitraumEst = buchEst.ZeitraumEst;
				_teilwertAktMonat = buchEst.TeilwertAktMonat;

				// The transfer amount is taken only for KorrekturAHK and AbschreibungZusatz; every
				// other type leaves Umbuchung at 0.
				if (buchEst.AfaBuchungsart == AfaWgBuchungsart.KorrekturAHK
					|| buchEst.AfaBuchungsart == AfaWgBuchungsart.AbschreibungZusatz)
				{
					_umbuchung = buchEst.Umbuchung;
				}

				_zeitraumNummer = buchEst.ZeitraumNummer;

				// Additions are taken for these six types. The commercial branch checks the same
				// list but without AbschreibungZusatz.
				if (buchEst.AfaBuchungsart == AfaWgBuchungsart.Aktivierung
					|| buchEst.AfaBuchungsart == AfaWgBuchungsart.AbschreibungZusatz ||
					buchEst.AfaBuchungsart == AfaWgBuchungsart.Sonderafa ||
					buchEst.AfaBuchungsart == AfaWgBuchungsart.ErhoehungZeitgleichMitEntwicklung ||
					buchEst.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
					buchEst.AfaBuchungsart == AfaWgBuchungsart.Erhoehung)
				{
					_zugang = buchEst.Zugang;
				}

				_zuschreibungenWj = buchEst.ZuschreibungenWj;
				id = buchEst.Id;

				// For partial disposals and Sonderabschreibung the original acquisition cost is
				// also kept as AhkHistAbgang; otherwise that value stays 0.
				if (buchEst.AfaBuchungsart == AfaWgBuchungsart.TeilAbgang ||
					buchEst.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
				{
					ahkHistAbgang = buchEst.AHKUrspruenglich;
				}

				// Seeds the reason list with at most one entry. It adds the source's own reason,
				// or BetriebsveraeusserungImJahr when the source has Kein and the posting is a
				// Zuschreibung. Kein with any other type leaves the list empty, so GrundAhkAbzug
				// returns an empty string.
				if (buchEst.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
				{
					if (buchEst.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
					{
						gruendeAbzugsbetrag.Add(AfaGrundAhkAbzug.BetriebsveraeusserungImJahr);
					}
				}
				else
				{
					gruendeAbzugsbetrag.Add(buchEst.GrundAhkAbzug);
				}

				_afaKumUmbuchung = buchEst.AfaKumUmbuchung;
			}
			else
			{
				// This branch mirrors the tax branch with three differences: the deduction amount
				// is copied even when negative, ZeitraumEst is not set, and AbschreibungZusatz
				// postings take no Zugang.
				ba = BetrachtungBilanz.Handelsbilanz;
				_abgang = buchHb.Abgang;
				_aufwandErloes = buchHb.AufwandErtrag;

				if (buchHb != null && buchHb.AfaBuchungsart != AfaWgBuchungsart.KorrekturAHK)
				{
					_abgangRestbuchwert = buchHb.AbgangRestbuchwert;
				}
				_abschreibungsart = buchHb.Abschreibungsart;
				_aendBetriebsprueferAHK = buchHb.AendBetriebsprueferAHK;
				_aendBetriebsprueferRN = buchHb.AendBetriebsprueferRN;
				_afaAbgaengeWj = buchHb.AfaAbgaengeWj;
				_afaBeginnWj = buchHb.AfaBeginnWj;
				_afaBuchungsart = buchHb.AfaBuchungsart;
				_afaEndeWj = buchHb.AfaEndeWj;
				_afaKum = buchHb.AfaKum;

				if (buchHb != null && buchHb.AfaBuchungsart != AfaWgBuchungsart.Abgang &&
					buchHb.AfaBuchungsart != AfaWgBuchungsart.Aktivierung &&
					buchHb.AfaBuchungsart != AfaWgBuchungsart.AbschreibungZusatz &&
					buchHb.AfaBuchungsart != AfaWgBuchungsart.Erhoehung &&
					buchHb.AfaBuchungsart != AfaWgBuchungsart.Nachaktivierung)
				{
					_afaLaufend = buchHb.AfaLaufend;
				}

				if (buchHb != null && buchHb.AfaBuchungsart == AfaWgBuchungsart.Sonderafa)
					AfaLaufend = 0;
				_aHK = buchHb.AHK;
				_ahkImAnschaffungsjahr = buchHb.AHK;
				// Copied without the non-negative check of the tax branch, so a negative amount is
				// kept; the Zuschuss share still depends only on the reason.
				_aHKAbzugsbetrag = buchHb.AHKAbzugsbetrag;
				if (buchHb.GrundAhkAbzug == AfaGrundAhkAbzug.Zuschuss)
				{
					_ahkAbzugsbetragZuschuss = buchHb.AHKAbzugsbetrag;
				}
				_aHKAlternativ = buchHb.AHKAlternativ;
				_aHKUrspruenglich = buchHb.AHKUrspruenglich;
				_anzahlKorrektur = buchHb.AnzahlKorrektur;
				_ausserPlanAfA = buchHb.AusserPlanAfA;
				_buchungsdatum = buchHb.Buchungsdatum;
				_buchungsherkunft = buchHb.Buchungsherkunft;
				_buchungstext = buchHb.Buchungstext;
				_buchwertAktuell = buchHb.BuchwertAktuell;
				_degAbschreibungsSatz = buchHb.DegAbschreibungsSatz;
				_erfassungsnummer = buchHb.Erfassungsnummer;
				_gesamtleistung = buchHb.Gesamtleistung;
				_iAB = buchHb.IAB;
				_iABBetragRGM = buchHb.IABBetragRGM;
				_iABGrundRGM = buchHb.IABGrundRGM;
				_jahresleistung = buchHb.Jahresleistung;
				_korrekturBilMoG = buchHb.KorrekturBilMoG;
				_monateRestnutzung = buchHb.MonateRestnutzung;
				_restbuchwertBeginnWj = buchHb.RestbuchwertBeginnWj;
				_restbuchwertEndeW = buchHb.RestbuchwertEndeW;
				_restleistung = buchHb.Restleistung;
				_sAfaKum = buchHb.SAfaKum;
				_sAfaLfd = buchHb.SAfaLfd;
				_sonderafaGebucht = buchHb.SonderafaGebucht;
				_sonderafaGesamt = buchHb.SonderafaGesamt;
				_sonderafaRest = buchHb.SonderafaRest;
				_sonderafaStichtag = buchHb.SonderafaStichtag;
				_teilwertAktMonat = buchHb.TeilwertAktMonat;

				if (buchHb.AfaBuchungsart == AfaWgBuchungsart.KorrekturAHK
					|| buchHb.AfaBuchungsart == AfaWgBuchungsart.AbschreibungZusatz)
				{
					_umbuchung = buchHb.Umbuchung;
				}

				_zeitraumNummer = buchHb.ZeitraumNummer;

				// Five types here; AbschreibungZusatz is the one absent compared with the tax
				// branch, so its Zugang stays 0.
				if (buchHb.AfaBuchungsart == AfaWgBuchungsart.Aktivierung
					|| buchHb.AfaBuchungsart == AfaWgBuchungsart.Sonderafa ||
					buchHb.AfaBuchungsart == AfaWgBuchungsart.ErhoehungZeitgleichMitEntwicklung ||
					buchHb.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
					buchHb.AfaBuchungsart == AfaWgBuchungsart.Erhoehung)
				{
					_zugang = buchHb.Zugang;
				}

				_zuschreibungenWj = buchHb.ZuschreibungenWj;
				id = buchHb.Id;

				if (buchHb.AfaBuchungsart == AfaWgBuchungsart.TeilAbgang ||
					buchHb.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
				{
					ahkHistAbgang = buchHb.AHKUrspruenglich;
				}

				// Same seeding rule for the reason list as in the tax branch.
				if (buchHb.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
				{
					if (buchHb.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
					{
						gruendeAbzugsbetrag.Add(AfaGrundAhkAbzug.BetriebsveraeusserungImJahr);
					}
				}
				else
				{
					gruendeAbzugsbetrag.Add(buchHb.GrundAhkAbzug);
				}
				_afaKumUmbuchung = buchHb.AfaKumUmbuchung;
			}
		}
		/// <summary>
		/// Source postings are kept as references; the constructor check guarantees that exactly
		/// one of them is non-null.
		/// </summary>
		private AfaBuchungEStG buchEst;
		private AfaBuchung buchHb;
		/// <summary>
		/// Balance view of the copied values, set once in InitMembers and exposed read-only through
		/// Buchungsart.
		/// </summary>
		private BetrachtungBilanz ba;



		/// <summary>
		/// Despite its name this returns the balance view (Handelsbilanz or Steuerbilanz), not the
		/// posting type, which is AfaBuchungsart.
		/// </summary>
		public BetrachtungBilanz Buchungsart { get { return ba; } }

		/// <summary>
		/// Built on first use, because the backing field is not serialized and is null again after
		/// deserialization; GrundAhkAbzug uses it to turn each reason into a string.
		/// </summary>
		private DescriptiveEnumConverter Converter { get { return converter ?? (converter = new DescriptiveEnumConverter(typeof(AfaGrundAhkAbzug))); } }
		/// <summary>
		/// The setter is internal, so only code in this assembly can change the id copied from the
		/// source.
		/// </summary>
		public Int64 Id { get { return id; } internal set { id = value; } }

		public virtual DateTime Buchungsdatum { get { return _buchungsdatum; } set { _buchungsdatum = value; } }

		public virtual AfaWgBuchungsart AfaBuchungsart { get { return _afaBuchungsart; } set { _afaBuchungsart = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AHKUrspruenglich { get { return _aHKUrspruenglich; } set { _aHKUrspruenglich = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AHK { get { return _aHK; } set { _aHK = value; } }

		[DisplayFormat("0.00")] public virtual decimal AhkImAnschaffungsjahr { get { return _ahkImAnschaffungsjahr; } set { _ahkImAnschaffungsjahr = value; } }
		/// <summary>
		/// Not filled from the source; it stays 0 until a caller sets it.
		/// </summary>
		[DisplayFormat("0.00")] public virtual decimal AhkEndeWj { get { return _ahkEndeWj; } set { _ahkEndeWj = value; } }

		[DisplayFormat("0.00")]
		public virtual decimal RestbuchwertBeginnWj { get { return _restbuchwertBeginnWj; } set { _restbuchwertBeginnWj = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal Zugang { get { return _zugang; } set { _zugang = value; } }
		/// <summary>
		/// Not filled from the source; it stays 0 until a caller sets it.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Fremdkapitalzinsen { get { return _fremdkapitalzinsen; } set { _fremdkapitalzinsen = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal Abgang { get { return _abgang; } set { _abgang = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AfaLaufend { get { return _afaLaufend; } set { _afaLaufend = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AfaKum { get { return _afaKum; } set { _afaKum = value; } }
		[DisplayFormat("0.")]
		public virtual decimal AHKAbzugsbetrag { get { return _aHKAbzugsbetrag; } set { _aHKAbzugsbetrag = value; } }
		[DisplayFormat("0.")]
		public virtual decimal AHKAbzugsbetragZuschuss { get { return _ahkAbzugsbetragZuschuss; } set { _ahkAbzugsbetragZuschuss = value; } }
		[DisplayFormat("0.")]
		public virtual decimal AHKAlternativ { get { return _aHKAlternativ; } set { _aHKAlternativ = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal ZuschreibungenWj { get { return _zuschreibungenWj; } set { _zuschreibungenWj = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AfaAbgaengeWj { get { return _afaAbgaengeWj; } set { _afaAbgaengeWj = value; } }
		/// <summary>
		/// Not filled from the source; it stays 0 until a caller sets it.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal LfdAfaAnteilZugaenge { get { return _lfdAfaAnteilZugaenge; } set { _lfdAfaAnteilZugaenge = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal RestbuchwertEndeW { get { return _restbuchwertEndeW; } set { _restbuchwertEndeW = value; } }
		[DisplayFormat("0.")]
		public virtual int MonateRestnutzung { get { return _monateRestnutzung; } set { _monateRestnutzung = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AendBetriebsprueferAHK { get { return _aendBetriebsprueferAHK; } set { _aendBetriebsprueferAHK = value; } }
		[DisplayFormat("0.")]
		public virtual int AendBetriebsprueferRN { get { return _aendBetriebsprueferRN; } set { _aendBetriebsprueferRN = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal SonderafaGesamt { get { return _sonderafaGesamt; } set { _sonderafaGesamt = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal SonderafaGebucht { get { return _sonderafaGebucht; } set { _sonderafaGebucht = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal SonderafaRest { get { return _sonderafaRest; } set { _sonderafaRest = value; } }
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime SonderafaStichtag { get { return _sonderafaStichtag; } set { _sonderafaStichtag = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal Umbuchung { get { return _umbuchung; } set { _umbuchung = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AfaBeginnWj { get { return _afaBeginnWj; } set { _afaBeginnWj = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal AfaEndeWj { get { return _afaEndeWj; } set { _afaEndeWj = value; } }
		[DisplayFormat("0.")]
		public virtual int Erfassungsnummer { get { return _erfassungsnummer; } set { _erfassungsnummer = value; } }
		[DisplayFormat("0.")]
		public virtual int ZeitraumNummer { get { return _zeitraumNummer; } set { _zeitraumNummer = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal IAB { get { return _iAB; } set { _iAB = value; } }
		public virtual AfaIABGrundRGM IABGrundRGM { get { return _iABGrundRGM; } set { _iABGrundRGM = value; } }
		[DisplayFormat("0.")]
		public virtual decimal IABBetragRGM { get { return _iABBetragRGM; } set { _iABBetragRGM = value; } }
		[DisplayFormat("0.")]
		public virtual int AnzahlKorrektur { get { return _anzahlKorrektur; } set { _anzahlKorrektur = value; } }
		public virtual ArtenAfa Abschreibungsart { get { return _abschreibungsart; } set { _abschreibungsart = value; } }
		[DisplayFormat("0.00")]
		public virtual decimal DegAbschreibungsSatz { get { return _degAbschreibungsSatz; } set { _degAbschreibungsSatz = value; } }
		public virtual Buchungsarten Buchungsherkunft { get { return _buchungsherkunft; } set { _buchungsherkunft = value; } }
		[DisplayFormat("0.")]
		public virtual int ZeitraumEst { get { return _zeitraumEst; } set { _zeitraumEst = value; } }
		[DisplayFormat("0.")]
		public virtual decimal AbgangRestbuchwert { get { return _abgangRestbuchwert; } set { _abgangRestbuchwert = value; } }
		public virtual string Buchungstext { get { return _buchungstext; } set { _buchungstext = value; } }
		[DisplayFormat("0.")]
		public virtual decimal BuchwertAktuell { get { return _buchwertAktuell; } set { _buchwertAktuell = value; } }
		public virtual bool TeilwertAktMonat { get { return _teilwertAktMonat; } set { _teilwertAktMonat = value; } }
		[DisplayFormat("0.")]
		public virtual decimal Jahresleistung { get { return _jahresleistung; } set { _jahresleistung = value; } }
		[DisplayFormat("0.")]
		public virtual decimal Gesamtleistung { get { return _gesamtleistung; } set { _gesamtleistung = value; } }
		[DisplayFormat("0.")]
		public virtual decimal Restleistung { get { return _restleistung; } set { _restleistung = value; } }
		[DisplayFormat("0.")]
		public virtual decimal SAfaLfd { get { return _sAfaLfd; } set { _sAfaLfd = value; } }
		[DisplayFormat("0.")]
		public virtual decimal SAfaKum { get { return _sAfaKum; } set { _sAfaKum = value; } }
		[DisplayFormat("0.")]
		public virtual decimal KorrekturBilMoG { get { return _korrekturBilMoG; } set { _korrekturBilMoG = value; } }
		[DisplayFormat("0.")]
		public virtual decimal AusserPlanAfA { get { return _ausserPlanAfA; } set { _ausserPlanAfA = value; } }

		[DisplayFormat("0.")]
		public decimal AhkHistAbgang { get { return ahkHistAbgang; } set { ahkHistAbgang = value; } }

		/// <summary>
		/// AfaKumVorjahr, BuchwertEndeVorjahr, both EStAnteil values, GewinnVerlust, DtErloesErtrag
		/// and TeilVollabgangKuerzel are not filled from the source and keep their defaults until a
		/// caller sets them.
		/// </summary>
		[DisplayFormat("0.")]
		public decimal AfaKumVorjahr { get { return afakumVorjahr; } set { afakumVorjahr = value; } }
		[DisplayFormat("0.")]
		public decimal BuchwertEndeVorjahr { get { return _buchwertEndeVorjahr; } set { _buchwertEndeVorjahr = value; } }

		[DisplayFormat("0.")]
		public decimal EStAnteilProzent { get { return estAnteilProzent; } set { estAnteilProzent = value; } }
		[DisplayFormat("0.")]
		public decimal EStAnteilBetrag { get { return estAnteilBetrag; } set { estAnteilBetrag = value; } }
		[DisplayFormat("0.")]
		public decimal AufwandErloes { get { return _aufwandErloes; } set { _aufwandErloes = value; } }

		[DisplayFormat("0.")]
		public decimal GewinnVerlust { get { return _gewinnVerlust; } set { _gewinnVerlust = value; } }
		
		public DateTime DtErloesErtrag { get { return _dtErloesErtrag; } set { _dtErloesErtrag = value; } }
		/// <summary>
		/// Read-only sum of current and unscheduled depreciation, e.g. 1200 + 300 = 1500. It reads
		/// the fields directly, so overrides of the AfaLaufend or AusserPlanAfA getters do not
		/// affect it.
		/// </summary>
		public decimal AfaLfdAAfa { get { return _afaLaufend + _ausserPlanAfA; } }
		public string TeilVollabgangKuerzel { get { return _teilVollabgangKuerzel; } set { _teilVollabgangKuerzel = value; } }
		/// <summary>
		/// Renders the reason list as text, one converted reason per line in list order, with each
		/// line ending in a newline. Two reasons give two lines; an empty list yields string.Empty.
		/// </summary>
		public string GrundAhkAbzug
		{
			get
			{
				// The builder is created only when a first reason exists, which is how an empty
				// list is told apart from a non-empty one below.
				StringBuilder builder = null;

				foreach (AfaGrundAhkAbzug grund in gruendeAbzugsbetrag)
				{
					if (builder == null)
					{
						builder = new StringBuilder();
					}

					builder.AppendLine(Converter.ConvertToString(grund));
				}

				if (builder == null)
				{
					return string.Empty;
				}

				return builder.ToString();
			}
		}

		/// <summary>
		/// These reduction and assessment figures are not filled from the source; they stay 0 until
		/// a caller sets them.
		/// </summary>
		public decimal GeminderteAhkUebertragWg { get { return geminderteAhkUebertragWg; } set { geminderteAhkUebertragWg = value; } }
		public decimal MinderungAhkAusUebertragWg { get { return minderungAhkAusUebertragWg; } set { minderungAhkAusUebertragWg = value; } }
		public decimal GeminderteAhkSumme { get { return geminderteAhkSumme; } set { geminderteAhkSumme = value; } }
		public decimal GeminderteAhkSummeZuschuesse { get { return geminderteAhkSummeZuschuesse; } set { geminderteAhkSummeZuschuesse = value; } }
		public decimal GeminderteAhkSummeZuschuesseVorjahre { get { return geminderteAhkSummeZuschuesseVorjahre; } set { geminderteAhkSummeZuschuesseVorjahre = value; } }
		public decimal SummeAHKMinderungen { get { return summeAhkMinderungen; } set { summeAhkMinderungen = value; } }
		public decimal Bemessungsgrundlage { get { return bemessungsgrundlage; } set { bemessungsgrundlage = value; } }
		public int AbzuschreibendeMonate { get { return abzuschreibendeMonate; } set { abzuschreibendeMonate = value; } }
		public decimal AfaKumUmbuchung { get { return _afaKumUmbuchung; } set { _afaKumUmbuchung = value; } }
		public decimal SonstAenderungenAhkZumVorjahr { get { return sonstAenderungenAhkZumVorjahr; } set { sonstAenderungenAhkZumVorjahr = value; } }

		public decimal AhkAbgangKorrekturDurchTeilabgang
		{
			get { return ahkAbgangKorrekturDurchTeilabgang; }
			set { ahkAbgangKorrekturDurchTeilabgang = value; }
		}

		#region Methoden
		/// <summary>
		/// Appends a reason only if it is not yet present, keeping the list free of duplicates; the
		/// order of insertion decides the line order in GrundAhkAbzug.
		/// </summary>
		public void AddGrundAhkAbzugsbetrag(AfaGrundAhkAbzug grund)
		{
			if (!gruendeAbzugsbetrag.Contains(grund))
				gruendeAbzugsbetrag.Add(grund);
		}

		/// <summary>
		/// Removes the old reason if present and appends the new one if missing, so the new reason
		/// moves to the end of the list. When the old reason is absent this behaves like
		/// AddGrundAhkAbzugsbetrag. Passing the same value twice removes it and appends it again at
		/// the end.
		/// </summary>
		internal void ReplaceGrundAhkAbzugsbetrag(AfaGrundAhkAbzug afaGrundAhkAbzugtoReplace, AfaGrundAhkAbzug afaGrundAhkAbzug)
		{
			if (gruendeAbzugsbetrag.Contains(afaGrundAhkAbzugtoReplace))
			{
				gruendeAbzugsbetrag.Remove(afaGrundAhkAbzugtoReplace);
			}

			if (!gruendeAbzugsbetrag.Contains(afaGrundAhkAbzug))
			{
				gruendeAbzugsbetrag.Add(afaGrundAhkAbzug);
			}
		}

		/// <summary>
		/// After clearing, GrundAhkAbzug returns string.Empty until a reason is added again.
		/// </summary>
		internal void ClearGruendeAhkAbzugsbetrag()
		{
			gruendeAbzugsbetrag.Clear();
		}
		#endregion Methoden

		#region Private Member
		/// <summary>
		/// Backing fields for the properties. InitMembers writes them directly, bypassing any
		/// overriding setters, except AfaLaufend and ZeitraumEst, which it sets through their
		/// properties.
		/// </summary>
		private DateTime _buchungsdatum;
		private AfaWgBuchungsart _afaBuchungsart;
		private decimal _aHKUrspruenglich;
		private decimal _aHK;
		private decimal _restbuchwertBeginnWj;
		private decimal _zugang;
		private decimal _abgang;
		private decimal _afaLaufend;
		private decimal _afaKum;
		private decimal _aHKAbzugsbetrag;
		private decimal _ahkAbzugsbetragZuschuss;
		private decimal _aHKAlternativ;
		private decimal _zuschreibungenWj;
		private decimal _afaAbgaengeWj;
		private decimal _restbuchwertEndeW;
		private int _monateRestnutzung;
		private decimal _aendBetriebsprueferAHK;
		private int _aendBetriebsprueferRN;
		private decimal _sonderafaGesamt;
		private decimal _sonderafaGebucht;
		private decimal _sonderafaRest;
		private DateTime _sonderafaStichtag;
		private decimal _umbuchung;
		private decimal _afaBeginnWj;
		private decimal _afaEndeWj;
		private int _erfassungsnummer;
		private int _zeitraumNummer;
		private decimal _iAB;
		private AfaIABGrundRGM _iABGrundRGM;
		private decimal _iABBetragRGM;
		private int _anzahlKorrektur;
		private ArtenAfa _abschreibungsart;
		private decimal _degAbschreibungsSatz;
		private Buchungsarten _buchungsherkunft;
		private int _zeitraumEst;
		private decimal _abgangRestbuchwert;
		private string _buchungstext;
		private decimal _buchwertAktuell;
		private bool _teilwertAktMonat;
		private decimal _jahresleistung;
		private decimal _gesamtleistung;
		private decimal _restleistung;
		private decimal _sAfaLfd;
		private decimal _sAfaKum;
		private decimal _korrekturBilMoG;
		private decimal _ausserPlanAfA;

		long id;

		private decimal ahkHistAbgang;
		private decimal afakumVorjahr;

		private decimal _ahkImAnschaffungsjahr;
		private decimal _ahkEndeWj;

		decimal _aufwandErloes;

		private decimal estAnteilProzent;
		private decimal estAnteilBetrag;

		private decimal _gewinnVerlust;
		
		private DateTime _dtErloesErtrag;

		private string _teilVollabgangKuerzel;

		/// <summary>
		/// Excluded from serialization and read only through Converter, which rebuilds it whenever
		/// it is null.
		/// </summary>
		[NonSerialized]
		[Obsolete("Eigenschaft Converter verwenden")]
		private DescriptiveEnumConverter converter;

		/// <summary>
		/// The list instance is created once in the constructor. It is changed in place only by
		/// InitMembers and the three methods above, which keep it free of duplicates.
		/// </summary>
		private readonly List<AfaGrundAhkAbzug> gruendeAbzugsbetrag;

		private decimal geminderteAhkUebertragWg;
		private decimal geminderteAhkSumme;
		private decimal geminderteAhkSummeZuschuesse;
		private decimal bemessungsgrundlage;
		private int abzuschreibendeMonate;
		private decimal summeAhkMinderungen;

		private decimal _fremdkapitalzinsen;
		private decimal _lfdAfaAnteilZugaenge;
		private decimal _afaKumUmbuchung;
		private decimal _buchwertEndeVorjahr;
		private decimal ahkAbgangKorrekturDurchTeilabgang;
		private decimal minderungAhkAusUebertragWg;
		private decimal geminderteAhkSummeZuschuesseVorjahre;
		private decimal sonstAenderungenAhkZumVorjahr;
		#endregion Private Member

	}
}
