/*
 * Wraps one balance-sheet posting and its chart of accounts for depreciation handling. It exposes
 * the posting's display fields and amounts, and sorts the posting into depreciation cases by the
 * Funktion of the Sachkonto on either side. Konto and GegenKonto are set by the caller after
 * construction. Until then the account-number properties return empty strings and every
 * classification flag is false. GetNettobetrag checks the flags in a fixed priority order to
 * decide which side's amount to return and whether to keep its sign. Only BearbeitungsStatus
 * raises PropertyChanged; the other setters do not notify.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using Vallalia;


namespace Vallalia.Rechnungswesen
{

	/// <summary>
	/// Afabuchung einer Bilanzbuchung
	/// </summary>
	[Serializable]
	public sealed class AfaBuchungBilanz : INotifyPropertyChanged
	{
		/// <summary>
		/// The event is excluded from serialization so attached handlers are not written out with
		/// the object; a deserialized instance starts with no subscribers.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Both accounts stay null until their setters are called. The flags below read them as
		/// Sachkonto, so an account of any other type never matches a function check.
		/// </summary>
		private Konto konto;
		private Konto gegenkonto;
		private BuchungBilanzBase buchungBase;
		private Kontenplan kontenplan;

		private bool keineAnlagVerknuepfung;

		private AfaWgBuchungsart selectedBuchungsart;

		private AfaBuchungsZiel afabuchungsziel;

		/// <summary>
		/// A non-null value marks the posting as already booked; IsGebuchtHb, IsGebuchtSb and
		/// IsKorrektur are derived only from these two references.
		/// </summary>
		private AfaBuchung existingAfabuchung;
		private AfaBuchungEStG existingAfabuchungEstG;


		private long umbuchungQuellWirtschaftsgutId;

		/// <summary>
		/// These three values are only stored and returned here; the net amount calculation in this
		/// class does not read them.
		/// </summary>
		private decimal manBetrag;
		private decimal abgangRbw;
		private bool inclusiveAbgangsMonat;

		private AfaBuchungBilanzStatusEnum bearbeitungsStatus;

		/// <summary>
		/// Both arguments are required and throw ArgumentNullException when null, because nearly
		/// every property dereferences the base posting and the account-number properties
		/// dereference the chart of accounts.
		/// </summary>
		public AfaBuchungBilanz(
			BuchungBilanzBase buchungBase,
			Kontenplan kontenplan)
		{
			if (buchungBase == null)
				throw new ArgumentNullException("buchungBase");
			if (kontenplan == null)
				throw new ArgumentNullException("kontenplan");

			this.buchungBase = buchungBase;
			this.kontenplan = kontenplan;
		}

		public BuchungBilanzBase BasisBuchung
		{
			get { return buchungBase; }
		}

		public Kontenplan Kontenplan { get { return kontenplan; } }

		

		public AfaWgBuchungsart SelectedBuchungsart
		{
			get { return selectedBuchungsart; }
			set { selectedBuchungsart = value; }
		}


		public Konto Konto
		{
			get { return konto; }
			set { konto = value; }
		}

		/// <summary>
		/// A Sachkonto number is resolved through the chart of accounts number, so the same account
		/// can show different numbers in different charts; other account types return their own
		/// Nummer.
		/// </summary>
		public string Kontonummer
		{
			get
			{
				if (konto == null)
					return String.Empty;
				else
				{
					Sachkonto sk = konto as Sachkonto;
					if (sk != null)
						return sk.GetKontonummer(kontenplan.Nummer);
					else
						return konto.Nummer;
				}
			}
		}

		public string GegenKontonummer
		{
			get
			{
				if (gegenkonto == null)
					return String.Empty;
				else
				{
					Sachkonto sk = gegenkonto as Sachkonto;
					if (sk != null)
						return sk.GetKontonummer(kontenplan.Nummer);
					else
						return gegenkonto.Nummer;
				}
			}
		}


		public Konto GegenKonto
		{
			get { return gegenkonto; }
			set { gegenkonto = value; }
		}

		public long Erfassungsnummer
		{
			get { return buchungBase.Nummer; }
		}

		/// <summary>
		/// For a sub-posting the main posting number comes first, so main posting 12 with own
		/// number 15 displays as "12 / 15"; without a main posting only the own number is shown.
		/// </summary>
		public string ErfNrDisplay
		{
			get
			{
				if (buchungBase.HauptBuchung != null)
					return string.Format(CultureInfo.CurrentCulture, "{0} / {1}", buchungBase.HauptBuchung.Nummer, buchungBase.Nummer);
				else
					return this.Erfassungsnummer.ToString();
			}
		}

		public string SollHaben
		{
			get
			{
				// Any value other than Soll is reported as "H".
				if (buchungBase.SollHaben != SollHabenKennzeichen.Soll)
				{
					return "H";
				}
				else
				{
					return "S";
				}
			}
		}

		public string Erfassungstext
		{
			get
			{
				return buchungBase.Zusatztext;
			}
		}

		public string Belegnummer
		{
			get { return buchungBase.Belegnummer; }
		}

		public DateTime Buchungsdatum
		{
			get { return buchungBase.Belegdatum; }
		}

		public bool KeineAnlagVerknuepfung
		{
			get { return keineAnlagVerknuepfung; }
			set { keineAnlagVerknuepfung = value; }
		}

		/// <summary>
		/// Each side is checked on its own, so one Sachkonto with one of the six disposal-related
		/// functions is enough even when the other account is null or not a Sachkonto.
		/// </summary>
		public bool IsAnlagenAbgang
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto != null)
				{
					if (skKonto.Funktion == Kontenfunktionen.Abbau_Anlagevermoegen
						|| skKonto.Funktion == Kontenfunktionen.Abbau_GWG_Pool
						|| skKonto.Funktion == Kontenfunktionen.Zusammenfassung_ausserh_Mindestwerte_endete
						|| skKonto.Funktion == Kontenfunktionen.Zusammenfassung_ausserh_Mindestwerte_laeuft
						|| skKonto.Funktion == Kontenfunktionen.Zusammenfassung_ausserh_Mindestwerte_begann
						|| skKonto.Funktion == Kontenfunktionen.Abgang_Sammelposten_MP
						)
						return true;
				}
				if (Gskonto != null)
				{
					if (Gskonto.Funktion == Kontenfunktionen.Abbau_Anlagevermoegen
						|| Gskonto.Funktion == Kontenfunktionen.Abbau_GWG_Pool
						|| Gskonto.Funktion == Kontenfunktionen.Zusammenfassung_ausserh_Mindestwerte_endete
						|| Gskonto.Funktion == Kontenfunktionen.Zusammenfassung_ausserh_Mindestwerte_laeuft
						|| Gskonto.Funktion == Kontenfunktionen.Zusammenfassung_ausserh_Mindestwerte_begann
						|| Gskonto.Funktion == Kontenfunktionen.Abgang_Sammelposten_MP
						)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Both sides must be Sachkonto, and the pair must be Investitionsabzugsbetrag with its
		/// Aufloesung counterpart, in either order.
		/// </summary>
		public bool IsIAB
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto); 

				if (skKonto == null || Gskonto == null)
				{
					return false;
				}

				if ( (skKonto.Funktion == Kontenfunktionen.Investitionsabzugsbetrag && Gskonto.Funktion == Kontenfunktionen.Aufloesung_Investitionsabzugsbetrag)
					|| (skKonto.Funktion == Kontenfunktionen.Aufloesung_Investitionsabzugsbetrag && Gskonto.Funktion == Kontenfunktionen.Investitionsabzugsbetrag))
				{
					return true;
				}

				return false;
			}
		}

		public bool IsLeistungsAfa
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto == null || Gskonto == null)
				{
					return false;
				}

				// Both sides must be Sachkonto, but only one of them needs BilanzAfa or
				// Planmaessige_AfA.
				if (skKonto.Funktion == Kontenfunktionen.BilanzAfa || skKonto.Funktion == Kontenfunktionen.Planmaessige_AfA || Gskonto.Funktion == Kontenfunktionen.Planmaessige_AfA || Gskonto.Funktion == Kontenfunktionen.BilanzAfa)
				{
					return true;
				}
				
				return false;
			}
		}

		/// <summary>
		/// Like IsAnlagenAbgang, each side is tested independently against the eight gain-related
		/// functions, so a single matching Sachkonto is sufficient.
		/// </summary>
		public bool IsErloes
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto != null)
				{
					if (skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_EStG_34
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_EStG_35
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_SolmeRex_34
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_SolmeRex_35
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_SoPo_MP
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_SoPo_WA
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Zuschreibung
						|| skKonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Zuschreibung_Bewertungsabschlaege)
						return true;
				}
				if (Gskonto != null)
				{
					if (Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_EStG_34
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_EStG_35
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_SolmeRex_34
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_AV_SolmeRex_35
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_SoPo_MP
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Abgang_SoPo_WA
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Zuschreibung
						|| Gskonto.Funktion == Kontenfunktionen.Erloese_Buchgewinn_Zuschreibung_Bewertungsabschlaege)
						return true;
				}
				return false;
			}
		}

		public bool IsGwgPool
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto != null && skKonto.Funktion == Kontenfunktionen.PoolGWG)
				{
					return true;
				}
				if (Gskonto != null && Gskonto.Funktion == Kontenfunktionen.PoolGWG)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Direction matters here: only a Konto with Anlagen_im_Bau against a GegenKonto with
		/// Anlagen_im_Bau or PoolGWG counts, never the reverse.
		/// </summary>
		public bool IsUmbuchung
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto == null || Gskonto == null)
					return false;

				if (skKonto.Funktion == Kontenfunktionen.Anlagen_im_Bau)
				{
					if (Gskonto.Funktion == Kontenfunktionen.Anlagen_im_Bau || Gskonto.Funktion == Kontenfunktionen.PoolGWG)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Umbuchung von nicht im Neukonto geführtem Wirtschaftsgut
		/// </summary>
		public long UmbuchungQuellWirtschaftsgutId
		{
			get { return umbuchungQuellWirtschaftsgutId; }
			set { umbuchungQuellWirtschaftsgutId = value; }
		}

		public bool IsManuelleAfa
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				// Unlike IsZuschreibung and the checks after it, this test needs only one side to
				// be a Sachkonto.
				if ((Gskonto != null && Gskonto.Funktion == Kontenfunktionen.ManuelleAbschreibung) || (skKonto != null && skKonto.Funktion == Kontenfunktionen.ManuelleAbschreibung))
				{
					return true;
				}
				return false;
			}
		}

		public bool IsZuschreibung
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto == null || Gskonto == null)
					return false;

				if (skKonto.Funktion == Kontenfunktionen.Zuschreibung || Gskonto.Funktion == Kontenfunktionen.Zuschreibung)
				{
					return true;
				}
				return false;
			}
		}
		
		public bool IsKorrekturBilmog
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto == null || Gskonto == null)
					return false;

				if (skKonto.Funktion == Kontenfunktionen.KorrekturBilMoG || Gskonto.Funktion == Kontenfunktionen.KorrekturBilMoG)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsUebertragungWg
		{
			get
			{
				Sachkonto skKonto = (konto as Sachkonto);
				Sachkonto Gskonto = (gegenkonto as Sachkonto);

				if (skKonto == null || Gskonto == null)
					return false;

				if (skKonto.Funktion == Kontenfunktionen.Buchung_mit_AfA_Besonderheit || Gskonto.Funktion == Kontenfunktionen.Buchung_mit_AfA_Besonderheit)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsGebuchtHb
		{
			get { return existingAfabuchung != null; }
		}

		public bool IsGebuchtSb
		{
			get { return existingAfabuchungEstG != null; }
		}

		/// <summary>
		/// A posting counts as a correction only when it was booked before in at least one of the
		/// two existing bookings and the base posting reports a change.
		/// </summary>
		public bool IsKorrektur
		{
			get { return (existingAfabuchung != null || existingAfabuchungEstG != null) && buchungBase.Changed; }
		}


		public AfaBuchung ExistingAfabuchung
		{
			get { return existingAfabuchung; }
			set { existingAfabuchung = value; }
		}

		public AfaBuchungEStG ExistingAfabuchungEstG
		{
			get { return existingAfabuchungEstG; }
			set { existingAfabuchungEstG = value; }
		}

		/// <summary>
		/// The raw amounts pass through from the base posting unchanged; GetNettobetrag chooses
		/// between them and decides on the sign.
		/// </summary>
		public decimal GegenkontoBetrag
		{
			get { return buchungBase.BetragGegenkonto; }
		}
		public decimal KontoBetrag
		{
			get { return buchungBase.BetragKonto; }
		}

		public decimal Betrag
		{
			get { return buchungBase.Betrag; }
		}

		public decimal ManBetrag
		{
			get { return manBetrag; }
			set { manBetrag = value; }
		}

		public decimal AbgangRbw
		{
			get { return abgangRbw; }
			set { abgangRbw = value; }
		}

		/// <summary>
		/// Only the GegenKonto is inspected. If it is Anlagen_im_Bau or PoolGWG the asset account
		/// is taken to be the contra side; otherwise the Konto side is assumed, even when Konto is
		/// null.
		/// </summary>
		public WoIstAnlagkonto WoIstAnlagKonto
		{
			get
			{
				if (gegenkonto != null && gegenkonto is Sachkonto && (((Sachkonto)gegenkonto).Funktion == Kontenfunktionen.Anlagen_im_Bau || ((Sachkonto)gegenkonto).Funktion == Kontenfunktionen.PoolGWG))
				{
					return WoIstAnlagkonto.ImGegenkonto;
				}
				return WoIstAnlagkonto.ImKonto;
			}
		}
		
		public AfaBuchungsZiel AfaBuchungsziel
		{
			get { return afabuchungsziel; }
			set { afabuchungsziel = value; }
		}

		public decimal GetNettobetrag()
		{
			return this.GetBilanzBuchungNettobetrag();
		}

		public long ParentWgId { get; set; }


		public bool InclusiveAbgangsMonat
		{
			get { return inclusiveAbgangsMonat; }
			set { inclusiveAbgangsMonat = value; }
		}

		/// <summary>
		/// The first matching flag wins, so a posting that fits several categories is handled by
		/// the earliest branch. Most branches return the amount of the side that holds the asset
		/// account, as decided by WoIstAnlagKonto.
		/// </summary>
		private decimal GetBilanzBuchungNettobetrag()
		{
			Sachkonto skKonto = (konto as Sachkonto);
			Sachkonto Gskonto = (gegenkonto as Sachkonto);

			// IsIAB guarantees that both accounts are Sachkonto, so the Funktion reads in this
			// branch cannot dereference null.
			if (this.IsIAB)
			{
				if (skKonto.Funktion == Kontenfunktionen.Eigenkapital && buchungBase.SollHaben == SollHabenKennzeichen.Soll)
				{
					if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
						return Math.Abs(GegenkontoBetrag);
					else
						return Math.Abs(KontoBetrag);
				}
				else if (Gskonto.Funktion == Kontenfunktionen.Eigenkapital && buchungBase.SollHaben == SollHabenKennzeichen.Haben)
				{
					if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
						return Math.Abs(GegenkontoBetrag);
					else
						return Math.Abs(KontoBetrag);
				}
				else if (skKonto.Funktion == Kontenfunktionen.Investitionsabzugsbetrag && Gskonto.Funktion == Kontenfunktionen.Aufloesung_Investitionsabzugsbetrag)
				{
					// For the Investitionsabzugsbetrag and Aufloesung pair the total posting
					// amount is returned as it is, keeping its sign.
					return this.Betrag;
				}
				else if (skKonto.Funktion == Kontenfunktionen.Aufloesung_Investitionsabzugsbetrag && Gskonto.Funktion == Kontenfunktionen.Investitionsabzugsbetrag)
				{
					return this.Betrag;
				}
				else
				{
					throw new Exception("Ein negativer IAB kann nicht bearbeitet werden.");
				}
			}
			else if (this.IsLeistungsAfa)
			{
				// The asset side's amount is made positive: a GegenKonto with PoolGWG and
				// BetragGegenkonto of -250 yields 250.
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
					return Math.Abs(GegenkontoBetrag);
				else
					return Math.Abs(KontoBetrag);
			}
			else if (this.IsErloes)
			{
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
					return Math.Abs(GegenkontoBetrag);
				else
					return Math.Abs(KontoBetrag);
			}
			else if (this.IsGwgPool)
			{
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
					return Math.Abs(GegenkontoBetrag);
				else
					return Math.Abs(KontoBetrag);
			}
			else if (this.IsZuschreibung)
			{
				// The sign is kept only when Anlagen_im_Bau is posted Soll on the contra side or
				// Haben on the Konto side; every other case returns the absolute amount.
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
				{
					if (Gskonto.Funktion == Kontenfunktionen.Anlagen_im_Bau && buchungBase.SollHaben == SollHabenKennzeichen.Soll)
						return GegenkontoBetrag;
					else
						return Math.Abs(GegenkontoBetrag);
				}
				else
				{
					if (skKonto.Funktion == Kontenfunktionen.Anlagen_im_Bau && buchungBase.SollHaben == SollHabenKennzeichen.Haben)
						return KontoBetrag;
					else
						return Math.Abs(KontoBetrag);
				}
			}
			else if (this.IsKorrekturBilmog)
			{
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
				{
					if (Gskonto.Funktion == Kontenfunktionen.Anlagen_im_Bau && buchungBase.SollHaben == SollHabenKennzeichen.Soll)
						return GegenkontoBetrag;
					else
						return Math.Abs(GegenkontoBetrag);
				}
				else
				{
					if (skKonto.Funktion == Kontenfunktionen.Anlagen_im_Bau && buchungBase.SollHaben == SollHabenKennzeichen.Haben)
						return KontoBetrag;
					else
						return Math.Abs(KontoBetrag);
				}
			}
			else if (this.IsUebertragungWg)
			{
				// In this branch the amount comes from the side opposite the Anlagen_im_Bau
				// account. If neither side is Anlagen_im_Bau, the result is zero.
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
				{
					if (Gskonto.Funktion == Kontenfunktionen.Anlagen_im_Bau)
						return KontoBetrag;
					else
						return decimal.Zero;
				}
				else
				{
					if (skKonto.Funktion == Kontenfunktionen.Anlagen_im_Bau)
					{
						// On the Konto side, Haben returns the absolute contra amount and Soll
						// returns it signed, so a Soll contra amount of -80 stays -80.
						if (buchungBase.SollHaben == SollHabenKennzeichen.Haben)
							return Math.Abs(GegenkontoBetrag);
						else if (buchungBase.SollHaben == SollHabenKennzeichen.Soll)
							return GegenkontoBetrag;
					}
					return decimal.Zero;
				}
			}
			else if (this.IsManuelleAfa)
			{
				// Manual depreciation takes the signed amount of the side opposite the asset
				// account. With only the Konto side as a Sachkonto, the GegenKonto amount is
				// returned.
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
					return KontoBetrag;
				else
					return GegenkontoBetrag;
			}
			else
			{
				// No category matched. WoIstAnlagKonto yields ImGegenkonto only for a Sachkonto
				// contra, so Gskonto is non-null in this branch, while skKonto may still be null
				// and is checked.
				if (this.WoIstAnlagKonto == WoIstAnlagkonto.ImGegenkonto)
				{
					// An Anlagen_im_Bau contra posted Haben, or Konto side posted Soll below, is
					// made positive; all other combinations return the side's amount with its
					// sign.
					if (Gskonto.Funktion == Kontenfunktionen.Anlagen_im_Bau && buchungBase.SollHaben == SollHabenKennzeichen.Haben)
						return Math.Abs(GegenkontoBetrag);
					else
						return GegenkontoBetrag;
				}
				else
				{
					if (skKonto != null && skKonto.Funktion == Kontenfunktionen.Anlagen_im_Bau && buchungBase.SollHaben == SollHabenKennzeichen.Soll)
						return Math.Abs(KontoBetrag);
					else
						return KontoBetrag;
				}
			}
		}

		/// <summary>
		/// The event fires only on an actual change, so setting the current value again raises
		/// nothing.
		/// </summary>
		public AfaBuchungBilanzStatusEnum BearbeitungsStatus
		{
			get { return bearbeitungsStatus; }
			set
			{
				if (bearbeitungsStatus != value)
				{
					bearbeitungsStatus = value;
					OnPropertyChanged("BearbeitungsStatus");
				}
			}
		}
		
		/// <summary>
		/// Raises PropertyChanged with the given name, and does so only when at least one handler
		/// is attached.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
