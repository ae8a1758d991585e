/*
 * Collects the working state for one AfaBuchungBilanz of a Mandant within a Wirtschaftsjahr. It
 * holds the selection values, option lists and messages that callers fill through the
 * Add/Set/Clear methods and then read back. The messages also decide whether EnableOkButton allows
 * confirming. Two dictionaries keep the Hb and Sb booking lists of each Wirtschaftsgut id; the
 * query methods search them by date range, booking type and list position. New Wirtschaftsgut or
 * GWG-Pool drafts are built from the fiscal year and the booking, and change notification is
 * raised only for SelectedBuchungsart and only while RaisePropertyChanged is set.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Stellt das Objekt zur Verfügung, in welchem die einzelnen Anlagengüter gehalten werden (Containerobjekt ?)
	/// </summary>
	[Serializable()]
	public class AfaBuchungBilanzContainer : System.ComponentModel.INotifyPropertyChanged
	{
		#region Events

		/// <summary>
		/// The event's delegate field is excluded from serialization, so a deserialized instance
		/// starts with no subscribers; OnPropertyChanged copes with that through the
		/// null-conditional invoke.
		/// </summary>
		[field: NonSerialized()]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion Events

		#region Fields

		private AfaBuchungBilanz buchungBilanz;
		/// <summary>
		/// mandantId is never 0 after the public constructor runs, because that constructor rejects
		/// 0.
		/// </summary>
		private long mandantId = 0, wirtschaftsgutId = 0;

		/// <summary>
		/// Kept free of duplicates only when filled through AddMoeglicheBuchungsart;
		/// SetMoeglicheBuchungsarten copies its input as given.
		/// </summary>
		private readonly List<AfaWgBuchungsart> moeglicheBuchungsarten;
		/// <summary>
		/// Filled by AddAfaPosKontoWg without any duplicate check; callers can test first with
		/// ExistsPosition (by PosGuid) or ExistsKonto (by Sachkonto Id).
		/// </summary>
		private readonly List<AfaPosKtoWg> wgAuswahl;
		private Wirtschaftsjahr wirtschaftsjahr;

		private Sachkonto anlagevermoegenSachkonto;

		private string suchText;

		private bool isNewGwgPool;

		/// <summary>
		/// Messages collected here feed GetAfaWebNachrichten, HasAfaWebnachrichten and
		/// EnableOkButton, so a single Fehler entry blocks the OK button until ClearAfaWebMeldungen
		/// runs.
		/// </summary>
		private readonly List<AfaWebMessage> informationen;
		private Wirtschaftsgut newCreatedGwgPool;

		private readonly List<AfaWebGesetzAfaArt> moeglicheAfaArten;

		private bool buchen = false;

		private long selectedWirtschaftsgutId = 0;
		private long selectedPosId = 0;

		/// <summary>
		/// Filled and refreshed only through AddHbBuchungen; all Hb lookups below key on the
		/// Wirtschaftsgut id, and an id with no entry behaves like an empty history.
		/// </summary>
		private readonly Dictionary<long, List<AfaBuchung>> dictWgHbBuchungen; // Bilanzbuchung - WgId
		/// <summary>
		/// Sb counterpart of dictWgHbBuchungen, filled by AddSbBuchungen and read by the Sb lookups
		/// and by IsMergableEinlage for Steuerbilanz.
		/// </summary>
		private readonly Dictionary<long, List<AfaBuchungEStG>> dictWgSbBuchungen; // Bilanzbuchung - WgId

		private bool buchungAbgeschlossen = false;

		private long selWgParentWgId = 0;
		private long selAfaArtId = 0;
		private long selAfaArtHbId = 0;

		private long mandNr = 0;
		private string mandBez = string.Empty;

		private Wirtschaftsgut newCreatedWg;

		private AfaPosKtoWg selectesPosktoWg;

		private bool saveNewWg;

		/// <summary>
		/// False by default, so SelectedBuchungsart changes stay silent until a caller sets
		/// RaisePropertyChanged to true.
		/// </summary>
		private bool raisePropertyChanged;

		private bool baManSel;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates the readonly collections; the public constructor chains to this one so the lists
		/// and dictionaries always exist before any argument check runs.
		/// </summary>
		private AfaBuchungBilanzContainer()
		{
			this.moeglicheBuchungsarten = new List<AfaWgBuchungsart>();
			this.wgAuswahl = new List<AfaPosKtoWg>();
			informationen = new List<AfaWebMessage>();
			this.moeglicheAfaArten = new List<AfaWebGesetzAfaArt>();
			this.dictWgHbBuchungen = new Dictionary<long, List<AfaBuchung>>();
			this.dictWgSbBuchungen = new Dictionary<long, List<AfaBuchungEStG>>();
		}

		public AfaBuchungBilanzContainer(long mandantId, AfaBuchungBilanz buchungBilanz, Wirtschaftsjahr wirtschaftsjahr)
			: this()
		{
			// The three checks reject a missing Mandant, booking or fiscal year, so later members
			// can use buchungBilanz and wirtschaftsjahr without null checks.
			if (mandantId == 0) { throw new ArgumentException("Kein Mandant angegeben"); }
			if (buchungBilanz == null) { throw new ArgumentNullException("buchungBilanz"); }
			if (wirtschaftsjahr == null) { throw new ArgumentNullException("wirtschaftsjahr"); }

			this.mandantId = mandantId;
			this.buchungBilanz = buchungBilanz;
			this.wirtschaftsjahr = wirtschaftsjahr;
		}

		public bool RaisePropertyChanged
		{
			get => this.raisePropertyChanged;
			set => this.raisePropertyChanged = value;
		}

		public bool BaManSel
		{
			get => this.baManSel;
			set => this.baManSel = value;
		}

		#endregion Constructors

		#region Properties

		public AfaPosKtoWg SelectedPosKtoWg { get => this.selectesPosktoWg; set => this.selectesPosktoWg = value; }

		public string MandBez { get => this.mandBez; set => this.mandBez = value; }
		public long MandNr { get => this.mandNr; set => this.mandNr = value; }

		/// <summary>
		/// Flag, ob die Buchung für den gleichen WiJI abgeschlossen wurde
		/// </summary>
		public bool BuchungAbeschlossen { get => this.buchungAbgeschlossen; set => this.buchungAbgeschlossen = value; }

		public bool Buchen { get => this.buchen; set => this.buchen = value; }

		public bool SaveNewWg { get => this.saveNewWg; set => this.saveNewWg = value; }

		/// <summary>
		/// True only when a Wirtschaftsjahr is present and its AbschlussBilanz has a length of
		/// exactly 2.
		/// </summary>
		public bool IsBilmog => this.wirtschaftsjahr != null && this.wirtschaftsjahr.AbschlussBilanz.Length == 2;

		/// <summary>
		/// Gibt die BuchungBilanz zurück
		/// </summary>
		public AfaBuchungBilanz AfaBuchungBilanz => this.buchungBilanz;

		/// <summary>
		/// Gibt die MandantId zurück
		/// </summary>
		public long MandantId => this.mandantId;

		private long WirtschaftsgutId { get => this.wirtschaftsgutId; set => this.wirtschaftsgutId = value; }

		/// <summary>
		/// Gibt die Wirtschaftsjahr Instanz zurück
		/// </summary>
		public Wirtschaftsjahr Wirtschaftsjahr => this.wirtschaftsjahr;

		/// <summary>
		/// Konto and GegenKonto read straight through to the wrapped booking, so they reflect later
		/// changes to it.
		/// </summary>
		public Konto Konto => this.buchungBilanz.Konto;

		public Konto GegenKonto => this.buchungBilanz.GegenKonto;

		/// <summary>
		/// Wenn false isType Stammdaten.Wirtschaftsgut
		/// </summary>
		public bool UseKontoModus => this.AnlagevermoegenSachkonto == null;

		public Sachkonto AnlagevermoegenSachkonto { get => this.anlagevermoegenSachkonto; set => this.anlagevermoegenSachkonto = value; }

		public AfaWgBuchungsart SelectedBuchungsart
		{
			get => this.buchungBilanz.SelectedBuchungsart;
			set
			{
				// Writes and notifies only when the value really differs, so setting the same
				// Buchungsart again raises nothing.
				if (this.buchungBilanz.SelectedBuchungsart != value)
				{
					this.buchungBilanz.SelectedBuchungsart = value;
					this.OnPropertyChanged("SelectedBuchungsart");
				}
			}
		}

		public List<AfaWgBuchungsart> MoeglicheBuchungsarten => this.moeglicheBuchungsarten;

		public List<AfaPosKtoWg> MoeglichePkw => this.wgAuswahl;

		public string SuchText { get => this.suchText; set => this.suchText = value; }

		public bool IsNewGwgPool { get => this.isNewGwgPool; set => this.isNewGwgPool = value; }

		public Wirtschaftsgut NewCreatedGwgPool => this.newCreatedGwgPool;

		public bool IsNewWgCreated => this.newCreatedWg != null;
		public Wirtschaftsgut NewCreatedWg { get => this.newCreatedWg; set => this.newCreatedWg = value; }

		public long SelWgId { get => this.selectedWirtschaftsgutId; set => this.selectedWirtschaftsgutId = value; }
		public long SelPosId { get => this.selectedPosId; set => this.selectedPosId = value; }

		public long SelWgParentWgId { get => this.selWgParentWgId; set => this.selWgParentWgId = value; }

		public long SelAfaArtId { get => this.selAfaArtId; set => this.selAfaArtId = value; }

		public long SelAfaArtHbId { get => this.selAfaArtHbId; set => this.selAfaArtHbId = value; }

		#endregion Properties

		#region Methods

		public bool IsNewGwgCreated => this.newCreatedGwgPool != null;
		public void CreateNewGwgPool(long wgNummer)
		{
			// The pool's Anschaffungsdatum is the first day of the Wirtschaftsjahr, unlike
			// CreateNewWirtschaftsgut, which takes the booking date.
			this.newCreatedGwgPool = new Wirtschaftsgut
			{
				GrStueckDaten = new WgGrStueckDaten(),
				GebDaten = new WgGebDaten(),
				KfzDaten = new WgKfzDaten(),
				Zustand = AfaWgZustand.Neu,
				WgBeweglichkeit = AfaWgBeweglichkeit.beweglich,
				Nummer = wgNummer,
				Changed = false,
				Anschaffungsdatum = this.Wirtschaftsjahr.Beginndatum,
			};
			//	Datum für das GWG sollen die Daten auf Monatsbasis gelten: 01.01.20xx
			//	Datum für den GWG-Pool sollen die Daten auf Jahresbasis gelten: 01.01.20xx

			if (this.Wirtschaftsjahr.Beginndatum.Year == this.Wirtschaftsjahr.Endedatum.Year)
			{
				this.newCreatedGwgPool.Bezeichnung = $"GWG-Pool {this.Wirtschaftsjahr.Beginndatum.Year}";
			}
			else
			{
				this.newCreatedGwgPool.Bezeichnung = $"GWG-Pool {this.Wirtschaftsjahr.Beginndatum.Year}/{this.Wirtschaftsjahr.Endedatum.Year}";
			}
		}

		public void CreateNewWirtschaftsgut(long wgNummer)
		{
			// Replaces any earlier draft; IsNewWgCreated turns true from here on.
			this.newCreatedWg = new Wirtschaftsgut
			{
				GrStueckDaten = new WgGrStueckDaten(),
				GebDaten = new WgGebDaten(),
				KfzDaten = new WgKfzDaten(),
				Zustand = AfaWgZustand.Neu,
				WgBeweglichkeit = AfaWgBeweglichkeit.beweglich,
				Nummer = wgNummer,
				Changed = false,
			};
			//	Datum für das GWG sollen die Daten auf Monatsbasis gelten: 01.01.20xx
			//	Datum für den GWG-Pool sollen die Daten auf Jahresbasis gelten: 01.01.20xx
			this.newCreatedWg.Anschaffungsdatum = this.buchungBilanz.Buchungsdatum;
			// Depreciation starts on the first of the acquisition month; for example, a booking
			// dated the 17th of a month gives a BeginnAbschreibung on the 1st of that same month.
			this.newCreatedWg.BeginnAbschreibung = new DateTime(this.newCreatedWg.Anschaffungsdatum.Year, this.newCreatedWg.Anschaffungsdatum.Month, 1);

			this.newCreatedWg.Bezeichnung = this.buchungBilanz.Erfassungstext;
		}

		public List<AfaWebGesetzAfaArt> MoeglicheAfaArten => moeglicheAfaArten;

		public void AddMoeglicheAfaArt(AfaWebGesetzAfaArt awg)
		{
			// Deduplicates by AfaartId, so a second object with the same id is dropped even when
			// its other fields differ, and the first one added wins.
			if (!this.moeglicheAfaArten.Exists((AfaWebGesetzAfaArt f) => f.AfaartId == awg.AfaartId))
			{
				this.moeglicheAfaArten.Add(awg);
			}
		}

		public void AddMoeglicheBuchungsart(AfaWgBuchungsart buchungsart)
		{
			if (!this.moeglicheBuchungsarten.Contains(buchungsart))
			{
				this.moeglicheBuchungsarten.Add(buchungsart);
			}
		}

		public AfaWebGesetzAfaArt FindAfaWebGesetz(long afaartId)
		{
			if (afaartId == 0) { return null; }
			// Id 0 returns null at once; any other id gives the first match or null.
			return this.moeglicheAfaArten.Find((AfaWebGesetzAfaArt find) => find.AfaartId == afaartId);
		}

		public void ClearAfaPosKontoWg()
		{
			this.wgAuswahl.Clear();
		}

		public void AddAfaPosKontoWg(AfaPosKtoWg apkw)
		{
			this.wgAuswahl.Add(apkw);
		}

		public bool ExistsPosition(AfaPosKtoWg apkw)
		{
			// Matches on PosGuid alone, so two entries with different Sachkonten but the same
			// PosGuid count as the same position.
			return this.wgAuswahl.Exists((AfaPosKtoWg find) => apkw.PosGuid.Equals(find.PosGuid));
		}

		public bool ExistsKonto(AfaPosKtoWg apkw)
		{
			// An entry without a Sachkonto never matches, so the result is false whenever apkw
			// itself has no Sachkonto.
			return this.wgAuswahl.Exists((AfaPosKtoWg find) => apkw.Sachkonto != null && find.Sachkonto != null && apkw.Sachkonto.Id == find.Sachkonto.Id);
		}
		public void SetMoeglicheBuchungsarten(IEnumerable<AfaWgBuchungsart> buchungsarten)
		{
			// Replaces the whole list in place; the instance returned by MoeglicheBuchungsarten
			// stays the same and shows the new content.
			this.moeglicheBuchungsarten.Clear();
			foreach (AfaWgBuchungsart buchart in buchungsarten)
			{
				this.moeglicheBuchungsarten.Add(buchart);
			}
		}

		//---------------------------------
		// ADD-WebNachricht
		//---------------------------------

		public bool HasAfaWebnachrichten => this.informationen.Count > 0;
		public string GetAfaWebNachrichten()
		{
			string returnValue = string.Empty;

			foreach (AfaWebMessage awm in informationen)
			{
				// Each text is followed by a line break, including the last one; with no messages
				// the result is an empty string.
				returnValue += awm.Text + Environment.NewLine;
			}

			return returnValue;
		}
		public void AddAfaWebMeldung(AfaWebMessage meldung)
		{
			this.informationen.Add(meldung);
		}
		public void ClearAfaWebMeldungen()
		{
			this.informationen.Clear();
		}
		public bool EnableOkButton
		{
			get
			{
				// Only messages of type Fehler disable the button; any other message type leaves
				// it enabled.
				return !this.informationen.Exists((AfaWebMessage find) => find.MessageTyp == AfaWebMessage.AfaWebMessageTyp.Fehler);
			}
		} // ADD -- WebNachricht

		//---------------------------------
		// ADD-Wg-Buchungen
		//---------------------------------

		public Dictionary<long, List<AfaBuchung>> GetAllHbBuchungen()
		{
			return dictWgHbBuchungen;
		}
		public Dictionary<long, List<AfaBuchungEStG>> GetAllSbBuchungen()
		{
			return dictWgSbBuchungen;
		}
		public void AddHbBuchungen(long wgId, List<AfaBuchung> buchungen)
		{
			// ExistingAfabuchung is taken only while it is still null: the first list that
			// contains an entry whose BilanzBuchungId equals the BasisBuchung Id sets it, and
			// later calls keep that value. If no such entry exists, it stays null and the next
			// call tries again.
			if (this.buchungBilanz.ExistingAfabuchung == null)
			{
				this.buchungBilanz.ExistingAfabuchung = buchungen.Find((AfaBuchung find) => this.buchungBilanz.BasisBuchung.Id == find.BilanzBuchungId);
			}
			// A known id has its existing list cleared and refilled in place, so references
			// obtained earlier through GetAllHbBuchungen see the new entries; an unknown id stores
			// the caller's list object itself.
			if (this.dictWgHbBuchungen.ContainsKey(wgId))
			{
				this.dictWgHbBuchungen[wgId].Clear();
				this.dictWgHbBuchungen[wgId].AddRange(buchungen);
			}
			else
			{
				this.dictWgHbBuchungen.Add(wgId, buchungen);
			}
		}

		public void AddSbBuchungen(long wgId, List<AfaBuchungEStG> buchungen)
		{
			// Same rule as AddHbBuchungen: ExistingAfabuchungEstG is set from the first list that
			// holds an entry matching the BasisBuchung Id and is not changed afterwards.
			if (this.buchungBilanz.ExistingAfabuchungEstG == null)
			{
				this.buchungBilanz.ExistingAfabuchungEstG = buchungen.Find((AfaBuchungEStG find) => this.buchungBilanz.BasisBuchung.Id == find.BilanzBuchungId);
			}

			if (this.dictWgSbBuchungen.ContainsKey(wgId))
			{
				this.dictWgSbBuchungen[wgId].Clear();
				this.dictWgSbBuchungen[wgId].AddRange(buchungen);
			}
			else
			{
				this.dictWgSbBuchungen.Add(wgId, buchungen);
			}
		}

		public bool ExistBuchungHbImZeitraum(long wgId, DateTime beginn, DateTime ende)
		{
			// Id 0 and ids without a list return false; both bounds are inclusive, and entries
			// marked Geloescht still count.
			if (wgId == 0) { return false; }

			if (!dictWgHbBuchungen.TryGetValue(wgId, out List<AfaBuchung> hbBuchungen))
			{
				return false;
			}

			return hbBuchungen.Exists(find => beginn <= find.Buchungsdatum && find.Buchungsdatum <= ende);
		}

		public bool ExistBuchungSbImZeitraum(long wgId, DateTime beginn, DateTime ende)
		{
			if (wgId == 0) { return false; }

			if (!dictWgSbBuchungen.TryGetValue(wgId, out List<AfaBuchungEStG> sbBuchungen))
			{
				return false;
			}

			return sbBuchungen.Exists(find => beginn <= find.Buchungsdatum && find.Buchungsdatum <= ende);
		}

		/// <summary>
		/// Bezieht sich nur auf die Einlage
		/// </summary>
		public bool IsMergableEinlage(BuchungBilanzTypen ba, long wgId)
		{
			// Anlagevermoegen is never mergeable. For Steuerbilanz only the Sb list is looked up
			// and for Handelsbilanz only the Hb list; any other type leaves both lists null and
			// ends false.
			if (ba == BuchungBilanzTypen.Anlagevermoegen)
			{
				return false;
			}

			List<AfaBuchung> buchungenhb = null;
			List<AfaBuchungEStG> buchungenSb = null;

			if (ba == BuchungBilanzTypen.Steuerbilanz)
			{
				if (this.dictWgSbBuchungen.TryGetValue(wgId, out buchungenSb))
				{
					AfaBuchungEStG abSb = GetAnschaffungsbuchungSb(buchungenSb);
					// An acquisition booking with an Id above 0 blocks merging. A missing
					// acquisition booking, or one with Id 0 or below, passes on to the final
					// check.
					if (abSb != null)
					{
						if (abSb.Id > 0)
						{
							return false;
						}
					}
				}
			}
			else if (ba == BuchungBilanzTypen.Handelsbilanz)
			{
				if (this.dictWgHbBuchungen.TryGetValue(wgId, out buchungenhb))
				{
					AfaBuchung abHb = GetAnschaffungsbuchungHb(buchungenhb);
					if (abHb != null)
					{
						if (abHb.Id > 0)
						{
							return false;
						}
					}
				}
			}

			// The final check searches all dates for a GewinnerhöhenderEntnahme in whichever list
			// was loaded above; for Steuerbilanz the Hb list is null, so only the Sb entries
			// decide.
			return this.CheckHasBuchung(buchungenhb, buchungenSb, DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.GewinnerhöhenderEntnahme, AfaBuchungsZiel.HandelsSteueBilanz);
		}

		public AfaBuchung GetAnschaffungsbuchungHb(long wgId)
		{
			if (this.dictWgHbBuchungen.TryGetValue(wgId, out List<AfaBuchung> buchungenhb))
			{
				return GetAnschaffungsbuchungHb(buchungenhb);
			}
			return null;
		}
		private AfaBuchung GetAnschaffungsbuchungHb(List<AfaBuchung> buchungenHb)
		{
			foreach (AfaBuchung buchung in buchungenHb)
			{
				// Returns the first entry in list order with one of these five types, not the
				// earliest by date, and does not skip entries marked Geloescht.
				if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang || buchung.AfaBuchungsart == AfaWgBuchungsart.Eigenverbrauch ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Teilwert_Ohne_VoA || buchung.AfaBuchungsart == AfaWgBuchungsart.Enstnominechtung_1204 ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.GewinnerhöhenderEntnahme)
				{
					return buchung;
				}
			}

			return null;
		}

		public AfaBuchungEStG GetAnschaffungsbuchungSb(long wgId)
		{
			if (this.dictWgSbBuchungen.TryGetValue(wgId, out List<AfaBuchungEStG> buchungenSb))
			{
				return GetAnschaffungsbuchungSb(buchungenSb);
			}
			return null;
		}

		private AfaBuchungEStG GetAnschaffungsbuchungSb(List<AfaBuchungEStG> buchungenSb)
		{
			foreach (AfaBuchungEStG buchung in buchungenSb)
			{
				if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang || buchung.AfaBuchungsart == AfaWgBuchungsart.Eigenverbrauch ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Teilwert_Ohne_VoA || buchung.AfaBuchungsart == AfaWgBuchungsart.Enstnominechtung_1204 ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.GewinnerhöhenderEntnahme)
				{
					return buchung;
				}
			}

			return null;
		}

		public AfaBuchung GetLetzteBuchungHb(long wgId, DateTime vorDatum)
		{
			if (this.dictWgHbBuchungen.TryGetValue(wgId, out List<AfaBuchung> buchungenhb))
			{
				return GetLetzteBuchungHb(buchungenhb, vorDatum);
			}

			return null;
		}

		private AfaBuchung GetLetzteBuchungHb(List<AfaBuchung> buchungenHb, DateTime vorDatum)
		{
			if (buchungenHb == null) { return null; }

			AfaBuchung letzteBuchung = null;
			int aktuellerIndex = 0;
			foreach (AfaBuchung hbBuchung in buchungenHb)
			{
				// vorDatum is cut to midnight, so an entry on that day with a later time is
				// excluded. Because aktuellerIndex only grows while the list is walked in order,
				// the result is the last qualifying entry by position rather than by date. For
				// example, with A on Jan 1, B deleted on Mar 5 and C on Feb 10, a vorDatum of Mar
				// 1 returns C.
				if (hbBuchung.Buchungsdatum <= vorDatum.Date && buchungenHb.IndexOf(hbBuchung) >= aktuellerIndex && !hbBuchung.Geloescht)
				{
					letzteBuchung = hbBuchung;
					aktuellerIndex = buchungenHb.IndexOf(hbBuchung);
				}
			}

			return letzteBuchung;
		}

		public AfaBuchungEStG GetLetzteBuchungSb(long wgId, DateTime vorDatum)
		{
			if (dictWgSbBuchungen.TryGetValue(wgId, out List<AfaBuchungEStG> buchungenSb))
			{
				return GetLetzteBuchungSb(buchungenSb, vorDatum);
			}

			return null;
		}

		private AfaBuchungEStG GetLetzteBuchungSb(List<AfaBuchungEStG> buchungenSb, DateTime vorDatum)
		{
			if (buchungenSb == null) { return null; }

			AfaBuchungEStG letzteBuchung = null;
			int aktuellerIndex = 0;
			foreach (AfaBuchungEStG sbBuchung in buchungenSb)
			{
				// Same selection as the Hb version: the last entry by position that is not
				// Geloescht and is dated on or before the truncated vorDatum.
				if (sbBuchung.Buchungsdatum <= vorDatum.Date && buchungenSb.IndexOf(sbBuchung) >= aktuellerIndex && !sbBuchung.Geloescht)
				{
					letzteBuchung = sbBuchung;
					aktuellerIndex = buchungenSb.IndexOf(sbBuchung);
				}
			}

			return letzteBuchung;
		}

		private bool CheckHasBuchung(List<AfaBuchung> buchungenhb, List<AfaBuchungEStG> buchungenSb, DateTime von, DateTime bis,
									 AfaWgBuchungsart buchungsart, AfaBuchungsZiel zielBilanz)
		{
			bool returnValue = false;

			// With HandelsSteueBilanz and a non-null Hb list, the Hb entries are searched first; a
			// hit ends the method without looking at the Sb list.
			if (buchungenhb != null && zielBilanz == AfaBuchungsZiel.HandelsSteueBilanz || zielBilanz == AfaBuchungsZiel.Handelsbilanz)
			{
				// Both date bounds are inclusive, and the booking type must match exactly.
				returnValue = buchungenhb.Exists(find => von <= find.Buchungsdatum && find.Buchungsdatum <= bis && find.AfaBuchungsart == buchungsart);
			}

			if (returnValue)
			{
				return returnValue;
			}

			if (buchungenSb != null && zielBilanz == AfaBuchungsZiel.HandelsSteueBilanz || zielBilanz == AfaBuchungsZiel.Steuerbilanz)
			{
				returnValue = buchungenSb.Exists(find => von <= find.Buchungsdatum && find.Buchungsdatum <= bis && find.AfaBuchungsart == buchungsart);
			}

			return returnValue;
		}

		public bool IsDatuminZeitraum(DateTime dt)
		{
			if (this.Wirtschaftsjahr == null) { return false; }

			// Both ends are inclusive and compared with their time parts, so a time on the last
			// day later than the time stored in Endedatum falls outside.
			if (dt >= this.Wirtschaftsjahr.Beginndatum && dt <= this.Wirtschaftsjahr.Endedatum)
			{
				return true;
			}

			return false;
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Returns before anything is raised while notifications are switched off; this is the
			// only path that raises PropertyChanged.
			if (!this.raisePropertyChanged) { return; }
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		#endregion Methods
	}
}
