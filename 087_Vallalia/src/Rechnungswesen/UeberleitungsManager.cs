/*
 * Builds a reconciliation between the Bilanz and BilanzST values of one fiscal year. The manager
 * first makes sure both value sets are loaded in the GliederungCalculator. It then adds one
 * HilfsPosition for each XBRL position of the client's category, with a HilfsKonto for each of its
 * accounts. Last, it attaches the balance bookings of the year and the prior year to every
 * matching account, once for Handelsbilanz and once for Steuerbilanz. The entry step reads the
 * positions and the kontoVerdichteteKonten map, so LoadPosAndKonten must run first. The map lives
 * on the manager and carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vallalia.Rechnungswesen.Xbrl;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	public sealed class UeberleitungsManager
	{
		/// <summary>
		/// Maps an account id to the ids of the accounts condensed into it, so a booking on one of
		/// those accounts also counts for this account. Entries are added at most once per id and
		/// never removed, so they persist across LoadHilfslisten calls on the same instance.
		/// </summary>
		private readonly Dictionary<long, List<long>> kontoVerdichteteKonten = new Dictionary<long, List<long>>();

		private readonly string laufwerk;

		private readonly long mandantKontenrahmen;

		private readonly Mandant mandant;
		private readonly DateTime stichtag;
		private readonly XbrlPositionen xbrlpos;

		private readonly Wirtschaftsjahr zeitraum;
		private readonly GliederungCalculator.Gliederungswerte gliederungswerte;

		public UeberleitungsManager
		(
			string laufwerk,
			Mandant mandant,
			long mandantKontenrahmen,
			Wirtschaftsjahr zeitraum,
			DateTime stichtag,
			GliederungCalculator.Gliederungswerte gliederungswerte,
			XbrlPositionen xbrlPos)
		{
			// Only reference inputs are checked; stichtag and mandantKontenrahmen are taken as
			// given.
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben", "laufwerk");

			if(mandant == null)
				throw new ArgumentNullException("mandant");
			
			if(zeitraum == null)
				throw new ArgumentNullException("zeitraum");

			if(gliederungswerte == null)
				throw new ArgumentNullException("gliederungswerte");

			if (xbrlPos == null)
				throw new ArgumentNullException("xbrlPos");

			this.mandantKontenrahmen = mandantKontenrahmen;
			this.mandant = mandant;
			this.zeitraum = zeitraum;
			this.gliederungswerte = gliederungswerte;
			this.laufwerk = laufwerk;
			this.xbrlpos = xbrlPos;
			this.stichtag = stichtag;
		}

		/// <summary>
		/// Covers the whole fiscal year from Beginndatum to Endedatum and is created anew on each
		/// read. CalZrSb differs only in using KontenwertArt.BilanzST.
		/// </summary>
		private GliederungCalculator.CalcZeitraum CalZrHb
		{
			get { return new GliederungCalculator.CalcZeitraum(zeitraum.Beginndatum, zeitraum.Endedatum, KontenwertArt.Bilanz); }
		}

		private GliederungCalculator.CalcZeitraum CalZrSb
		{
			get { return new GliederungCalculator.CalcZeitraum(zeitraum.Beginndatum, zeitraum.Endedatum, KontenwertArt.BilanzST); }
		}

		public UeberleitungsRechnung LoadHilfslisten()
		{
			// Creates a calculator and a pool just for this call and disposes both when it
			// returns; the other overload lets callers share them.
			using(var gcalc = new GliederungCalculator(laufwerk, gliederungswerte.BaseGliederung))
			using(var mp = new ManagerPool(laufwerk))
				return LoadHilfslisten(gcalc, mp);
		}

		public UeberleitungsRechnung LoadHilfslisten(GliederungCalculator gcalc, ManagerPool mp)
		{
			var ueb = new UeberleitungsRechnung(mandant, zeitraum);
			// The steps run in this order: XBRL positions, both calculator loads, positions and
			// accounts, then entries, because each later step reads what the earlier one filled.
			if(!xbrlpos.IsInitialized)
				xbrlpos.Init(mp);

			if(!gcalc.IsLoaded(CalZrHb)) gcalc.Load(CalZrHb, mp, stichtag);
			if(!gcalc.IsLoaded(CalZrSb)) gcalc.Load(CalZrSb, mp, stichtag);

			LoadPosAndKonten(mp, gcalc, ueb);

			LoadErfassungenPG(ueb, BuchungBilanzTypen.Handelsbilanz, gcalc, mp);
			LoadErfassungenPG(ueb, BuchungBilanzTypen.Steuerbilanz, gcalc, mp);

			return ueb;
		}

		private void LoadErfassungenPG
			(
				UeberleitungsRechnung ueb,
				BuchungBilanzTypen bilanzTyp,
				GliederungCalculator gcalc,
				ManagerPool
					mp)
		{
			var erfList = new Dictionary<long, BuchungBilanz>();

			var pgErflist = new Dictionary<long, BuchungBilanz>();

			using(var mgr = new BuchungBilanzManager(mp))
			{
				if(!mandant.WirtschaftsjahreLoaded)
					mp.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);

				// The prior fiscal year is the one that contains the day before this year starts;
				// for example, a start of 1 January looks up 31 December. If no year is found, the
				// id is 0 and no prior-year bookings are loaded.
				var prevWj = mandant.FindWirtschaftsjahr(this.zeitraum.Beginndatum.AddDays(-1d));
				long prevWjId = prevWj != null ? prevWj.Id : 0;

				var listHb = mgr.LoadBuchungenBilanz(mandant.Id, this.zeitraum.Id, bilanzTyp, null, false, false);
				pgErflist = prevWjId != 0 ? mgr.LoadBuchungenBilanz(mandant.Id, prevWjId, bilanzTyp, null, false, false) : new Dictionary<long, BuchungBilanz>();

				// Both years go into one dictionary keyed by booking Id, so an Id that occurs in
				// both years makes Add throw.
				foreach (var erf in listHb.Values)
					erfList.Add(erf.Id, erf);

				if (pgErflist.Count > 0)
				{
					foreach(var pgerf in pgErflist.Values)
						erfList.Add(pgerf.Id, pgerf);
				}

				// Every booking is tested against every account of every position, so one booking
				// can produce entries on several accounts when its account and contra account both
				// appear.
				foreach(var hpos in ueb.Positionen)
					foreach(var hkonto in hpos.Konten)
						foreach(var b in erfList.Values)
						{
							var je = new UeberleitungsRechnung.HilfsErfassung();

							List<Int64> verdichteteKonten;

                            // If the account has no condensed accounts, an empty list is used so
                            // the Contains checks below just fail.
                            if (!kontoVerdichteteKonten.TryGetValue(hkonto.Konto.Id, out verdichteteKonten))
                            {
                                verdichteteKonten = new List<Int64>();
                            }

                            // A booking matches when its account or contra account is this account
                            // or one of the accounts condensed into it.
                            if (hkonto.Konto.Id == b.KontoId || hkonto.Konto.Id == b.GKontoId || verdichteteKonten.Contains(b.KontoId) || verdichteteKonten.Contains(b.GKontoId))
							{
                                // Bookings of the two excluded kinds never produce an entry, even
                                // when they match.
                                if (b.Ueberleitungsart != BuchungUeberleitungsarten.ErgebnisOrtungErsatzbuchung
									&& b.Ueberleitungsart != BuchungUeberleitungsarten.FachlicheKonsolidierung)
								{
									// Hilfserfassung sammelt nur echte Bilanzierungkorrekturen

									je.KontonummerKontenplan = hkonto.KontonummerKontenplan;

									var shk = b.SollHaben;
									je.FromHB = bilanzTyp == BuchungBilanzTypen.Handelsbilanz;
									// A match through the contra account flips the side. For
									// example, a booking of Soll 100 whose GKontoId is this
									// account is recorded as BetragHaben 100. If both KontoId and
									// GKontoId match, the flip still applies.
									if( hkonto.Konto.Id == b.GKontoId || verdichteteKonten.Contains(b.GKontoId))
										switch(shk)
										{
											case SollHabenKennzeichen.Soll:
												shk = SollHabenKennzeichen.Haben;
												break;

											case SollHabenKennzeichen.Haben:
												shk = SollHabenKennzeichen.Soll;
												break;
										}
									if(shk == SollHabenKennzeichen.Haben) je.BetragHaben = b.Betrag;
									else
										je.BetragSoll = b.Betrag;

									// A prior-year booking keeps its amount in BetragSoll or
									// BetragHaben and also copies it into the matching Vorjahr
									// field.
									if (b.WirtschaftsjahrId != this.zeitraum.Id)
									{
										je.Vorjahr = true;

										if (shk == SollHabenKennzeichen.Haben) je.BetragHabenVorjahr = b.Betrag;
										else
											je.BetragSollVorjahr = b.Betrag;
									}

                                    // Once any matching Umgliederung booking is seen, the account
                                    // stays flagged; nothing resets the flag.
                                    if (b.Ueberleitungsart == BuchungUeberleitungsarten.Umgliederung)
									{
										hkonto.isUmgliederung = true;
									}

									// Datum, Zeitraumsnummer and Art are not set here and keep
									// their default values.
									je.Buchungstyp = b.Typ;
									je.Nummer = b.Nummer;
									je.Text = b.Zusatztext;
									je.UberleitungArt = b.Ueberleitungsart;

									// Only the balance type chosen decides the list.
									if (bilanzTyp == BuchungBilanzTypen.Handelsbilanz) hkonto.AddHandelbilanz(je);
									else if(bilanzTyp == BuchungBilanzTypen.Steuerbilanz) hkonto.AddSteuerbilanz(je);
								}
							}
						}
			}
		}

		private void LoadPosAndKonten(ManagerPool mp, GliederungCalculator gcalc, UeberleitungsRechnung ueb)
		{
			if(!mandant.MandantRechtsformLoaded)
				mp.GetManager<MandantManager>().LoadRechtsform(mandant);

			// The legal form in effect on the reporting date decides the XBRL category used below.
			var rechtsform = mandant.FindRechtsform(this.stichtag);

			var xcat = XbrlValuesManager.GetCategory(
				GliederungCalculator.CreateXbrlPseudo(laufwerk, xbrlpos, rechtsform,
													  XbrlPrograms.EBilanz,
													  this.stichtag));
			// An unknown category falls back to GAAP, so a category is always chosen.
			if(xcat == XBRLCategoryTypes.Unknown) xcat = XBRLCategoryTypes.GAAP;

			foreach(var xpos in xbrlpos)
				if(xpos.Xbrl.CategoryType == xcat || xpos.Xbrl.CategoriesToo.Contains(xcat))
				{
					// Gliederung begrenzt auf Bilanz und GuV
					if(xpos.Xbrl.IsBereichBilanz || xpos.Xbrl.IsBereichGuv || xpos.Xbrl.SectionType == XBRLSections.EmbeddedNonNumeric)
					{
						if(!xpos.Xbrl.IsBereichSteuerlicheGewinne_OneOf)
						{
							var hpos = new UeberleitungsRechnung.HilfsPosition();
							hpos.Position = xpos;
							hpos.Handelsbilanz = gcalc.GetWert(this.stichtag, CalZrHb, xpos);
							hpos.Steuerbilanz = gcalc.GetWert(this.stichtag, CalZrSb, xpos);

							// Positions with neither an HB nor an SB value are skipped unless they
							// are abstract, so abstract positions stay in the list even when they
							// are empty.
							if(!hpos.Steuerbilanz.HasValue && !hpos.Handelsbilanz.HasValue && !xpos.Xbrl.IsAbstract)
							{
								continue;
							}

							// AddPosition uses Dictionary.Add, so two qualifying positions with
							// the same XBRL name would make it throw.
							ueb.AddPosition(xpos, hpos);

							foreach(var kto in xpos.KontenAll)
							{
								var hkonto = new UeberleitungsRechnung.HilfsKonto();
								hkonto.Konto			= kto;
								// The JAB name is preferred and the Fibu name is the fallback; for
								// a Sachkonto both choices are made again below, using the
								// client's chart of accounts.
								hkonto.Bezeichnung		= !String.IsNullOrEmpty(kto.BezeichnungJAB) ? kto.BezeichnungJAB : kto.BezeichnungFibu;
								hkonto.Handelsbilanz	= gcalc.GetWertKonto(this.stichtag, CalZrHb, xpos, kto.Id);
								hkonto.Steuerbilanz		= gcalc.GetWertKonto(this.stichtag, CalZrSb, xpos, kto.Id);

								var skto = kto as Sachkonto;
								if(skto != null)
								{
									hkonto.KontonummerKontenplan = skto.GetKontonummer(this.mandantKontenrahmen);
									hkonto.Bezeichnung = !String.IsNullOrEmpty(skto.GetKontoBezeichnungJAB(this.mandantKontenrahmen, false)) ? skto.GetKontoBezeichnungJAB(this.mandantKontenrahmen, false) : skto.GetKontoBezeichnungFibu(this.mandantKontenrahmen, false);
								}

								hpos.AddKonto(hkonto);

								// The condensed accounts are looked up only when the calculator
								// uses them, and only once per account id, even when the account
								// sits under several positions.
								if(!kontoVerdichteteKonten.ContainsKey(kto.Id) && gcalc.UseVerdichtungskonto)
								{
									List<Sachkonto> contList;
									if(gcalc.GetKontenFromVerdichtungskonto(kto.MandantId, kto.Id, out contList))
                                        kontoVerdichteteKonten.Add(kto.Id, contList.Select(x => x.Id).ToList());
								}
							}
						}
					}
				}
		}
	}

	/// <summary>
	/// Holds the positions twice: in a dictionary keyed by XBRL name for lookup, and in a list that
	/// keeps the order in which they were added.
	/// </summary>
	public class UeberleitungsRechnung
	{
		private readonly Mandant mandant;

		private readonly Dictionary<XBRLName, HilfsPosition> positionenDict = new Dictionary<XBRLName, HilfsPosition>();
		private readonly List<HilfsPosition>		  positionenList = new List<HilfsPosition>();
		private readonly Wirtschaftsjahr wirtschaftsjahr;

		internal UeberleitungsRechnung(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
		{
			if(mandant == null)
				throw new ArgumentNullException("mandant");

			if(wirtschaftsjahr == null)
				throw new ArgumentNullException("wirtschaftsjahr");

			this.mandant			= mandant;
			this.wirtschaftsjahr	= wirtschaftsjahr;
		}

		public Mandant Mandant
		{
			get { return this.mandant; }
		}

		public Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return this.wirtschaftsjahr; }
		}

		internal bool AddPosition(XbrlPosition pos, HilfsPosition hppos)
		{
			// The dictionary is filled first, so a duplicate key throws before the list changes
			// and both stay in step; when it succeeds, the method returns true.
			this.positionenDict.Add(pos.Xbrl, hppos);
			this.positionenList.Add(hppos);

			return true;
		}

		public HilfsPosition FindPosition(XBRLName xn)
		{
			HilfsPosition pos;
			// Returns null when no position has that name.
			this.positionenDict.TryGetValue(xn, out pos);

			return pos;
		}

		/// <summary>
		/// Gibt alle Erfassungen der Liste zurück.
		/// </summary>
		public IEnumerable<HilfsErfassung> GetAllErfassungen()
		{
			// Yields entries position by position and account by account, with the Handelsbilanz
			// entries of each account before its Steuerbilanz entries.
			foreach(var hpos in this.positionenList)
				foreach(var hk in hpos.Konten)
				{
					foreach(var hkeh in hk.ErfassungenHandelsbilanz)
					{
						yield return hkeh;
					}

					foreach(var hkes in hk.ErfassungenSteuerbilanz)
					{
						yield return hkes;
					}
				}
		}

    public ReadOnlyCollection<HilfsPosition> Positionen
		{ get { return this.positionenList.AsReadOnly(); } }

    /// <summary>
    /// Swaps in the given object on every HilfsKonto whose account has the same Id. Entries reach
    /// their account only through HilfsKonto, so they see the new object as well.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateKonto(Konto konto)
		{
			if (konto == null)
				throw new ArgumentNullException ("konto");

			// da Konto ein Referenztyp ist muss eh nur die Konto-Eigenschaft der Erfassung
			// aktualisiert werden die ja im selben Speicherbereich stehen.
			foreach (var hpos in positionenList) 
			{
				foreach (var hkonto in hpos.Konten)
					if(hkonto.Konto != null && hkonto.Konto.Id == konto.Id)
						hkonto.Konto = konto;
			}
		}

		#region Nested HilfsPosition
		public sealed class HilfsPosition
		{
			private readonly List<HilfsKonto> konten = new List<HilfsKonto>();

			public XbrlPosition					Position { get; internal set; }
			public decimal?						Handelsbilanz { get; set; }
			public decimal?						Steuerbilanz { get; set; }

			public ReadOnlyCollection<HilfsKonto>	Konten { get { return konten.AsReadOnly(); } }

			/// <summary>
			/// A missing value counts as 0; for example, HB 500 and SB null give 500.
			/// </summary>
			public decimal						DifferenzBilanzHB { get { return (Handelsbilanz ?? 0m) - (Steuerbilanz ?? 0m); } }

			internal void AddKonto(HilfsKonto hkkonto)
			{
				// Sets the back-reference, so each account knows its position.
				hkkonto.Position = this;
				konten.Add(hkkonto);
			}
		}
		#endregion Nested HilfsPosition

		#region Nested HilfsKonto
		public sealed class HilfsKonto
		{
			private readonly List<HilfsErfassung> handelsbilanz   = new List<HilfsErfassung>();
			private readonly List<HilfsErfassung> steuerbilanz   = new List<HilfsErfassung>();

			private Konto konto;

			public HilfsPosition Position
			{
				get; internal set;
			}

			public Konto Konto
			{
				get { return this.konto; }
				internal set { this.konto = value; }
			}

			public bool isUmgliederung
			{
				get; internal set;
			}

			public String KontonummerKontenplan
			{
				get; internal set;
			}

			public decimal? Handelsbilanz
			{
				get; internal set;
			}

			public decimal? Steuerbilanz
			{
				get; internal set;
			}

			public String Bezeichnung
			{
				get; internal set;
			}

			public ReadOnlyCollection<HilfsErfassung> ErfassungenSteuerbilanz { get { return steuerbilanz.AsReadOnly(); } }
			public ReadOnlyCollection<HilfsErfassung> ErfassungenHandelsbilanz { get { return handelsbilanz.AsReadOnly(); } }

			internal bool AddHandelbilanz(HilfsErfassung erf)
			{
				// Sets the entry's back-reference to this account before it is stored.
				erf.Konto = this;
				handelsbilanz.Add(erf);

				return true;
			}


			internal bool AddSteuerbilanz(HilfsErfassung erf)
			{
				erf.Konto = this;
				steuerbilanz.Add(erf);

				return true;
			}

			public IEnumerable<HilfsErfassung> GetErfassungen()
			{
				foreach (var erf in ErfassungenHandelsbilanz)
					yield return erf;

				foreach (var erf in ErfassungenSteuerbilanz)
					yield return erf;
			}
		}
		#endregion Nested HilfsKonto

		#region Nested HilfsErfassung
		public sealed class HilfsErfassung
		{
			public HilfsKonto								Konto { get; internal set; }
			public String								KontonummerKontenplan { get; set; }
			public decimal								BetragHaben { get; set; }
			public decimal								BetragSoll { get; set; }
			public bool									Vorjahr { get; set; }
			public decimal								BetragHabenVorjahr { get; set; }
			public decimal								BetragSollVorjahr { get; set; }
			/// <summary>
			/// Non-zero only for Handelsbilanz entries of kind Ueberleitet, as Soll minus Haben of
			/// the prior year; for example, HabenVorjahr 100 gives -100.
			/// </summary>
			public decimal								BetragWertanpassungVorjahr
			{
				get
				{
					return !FromHB
							   ? decimal.Zero
							   : (UberleitungArt != BuchungUeberleitungsarten.Ueberleitet
									  ? decimal.Zero
									  : (BetragSollVorjahr - BetragHabenVorjahr));
				}
			}
			public decimal								BetragWertanpassung
			{
				get
				{
					return !FromHB
							   ? decimal.Zero
							   : (UberleitungArt != BuchungUeberleitungsarten.Ueberleitet
									  ? decimal.Zero
									  : (BetragSoll - BetragHaben));
				}
			}
			/// <summary>
			/// Same rule as BetragWertanpassung, but for kind Umgliederung: Soll 0 and Haben 40
			/// give -40.
			/// </summary>
			public decimal								BetragUmgliederung
			{
				get
				{
					return !FromHB
							   ? decimal.Zero
							   : (UberleitungArt != BuchungUeberleitungsarten.Umgliederung ? decimal.Zero : (BetragSoll - BetragHaben));
				}
			}

			public BuchungBilanzTypen				Buchungstyp { get; internal set; }
			public long									Nummer { get; set; }
			public bool									FromHB { get; set; }
			public DateTime								Datum { get; set; }
			public String								Text { get; set; }
			public UInt32								Zeitraumsnummer { get; set; }
			public Util.VallaliaErfType							Art { get; set; }
			public BuchungUeberleitungsarten					UberleitungArt { get; set; }
		}
		#endregion Nested HilfsErfassung
	}
}
